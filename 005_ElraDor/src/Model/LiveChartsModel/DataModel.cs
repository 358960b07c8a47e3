/*
 * Holds one tooltip row for a chart point: its series title, formatted value, participation share
 * and references back to the point and series.
 */
using LiveCharts;
using LiveCharts.Wpf;

namespace ElraDor.Model.LiveChartsModel
{
    public class DataModel
    {
        public ChartPoint ChartPoint { get; set; }

        public string Title { get; set; }

        public string Value { get; set; }

        public double Percentage { get; set; }

        public SeriesViewModel SeriesViewModel { get; set; }

        public DataModel()
        {
        }
    }
}
