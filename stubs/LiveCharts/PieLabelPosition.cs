// Stand-in for the LiveCharts library, which no registry here serves: only what this suite uses.
// Where a pie slice's label is placed.
namespace LiveCharts
{
    public enum PieLabelPosition
    {
        InsideSlice
    }
}
