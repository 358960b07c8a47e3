// Stand-in for the LiveCharts library, which no registry here serves: only what this suite uses.
// One point of a series: the value it was made from (Instance), its position, its share of its stack
// (Participation, 0..1) and the series it belongs to.
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    public class ChartPoint
    {
        public object Instance { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Participation { get; set; }

        public ISeriesView SeriesView { get; set; }
    }
}
