// Stand-in for the LiveCharts library, which no registry here serves: only what this suite uses.
// Which points a tooltip shows.
namespace LiveCharts
{
    public enum TooltipSelectionMode
    {
        SharedXValues,
        SharedYValues,
        SharedXInSeries,
        SharedYInSeries
    }
}
