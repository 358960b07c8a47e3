// Stand-in for the LiveCharts library, which no registry here serves: only what this suite uses.
// What a chart knows of one of its series: its title, its values and the algorithm that lays it out.
namespace LiveCharts.Definitions.Series
{
    public interface ISeriesView
    {
        string Title { get; set; }

        IChartValues Values { get; set; }

        SeriesAlgorithm Model { get; set; }
    }
}
