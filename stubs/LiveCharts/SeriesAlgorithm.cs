// Stand-in for the LiveCharts library, which no registry here serves: only what this suite uses.
// The layout state of one series: the axes it is currently drawn against.
namespace LiveCharts
{
    public class SeriesAlgorithm
    {
        public AxisCore CurrentXAxis { get; set; }

        public AxisCore CurrentYAxis { get; set; }
    }
}
