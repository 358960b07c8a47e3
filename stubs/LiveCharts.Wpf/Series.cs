// Stand-in for the LiveCharts.Wpf library, which no registry here serves: only what this suite uses.
// A series of a chart. No chart renderer is rebuilt: a series holds what the code gives it (title,
// values, label settings, stroke, font) for whatever shows it.
using System;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Definitions.Series;

namespace LiveCharts.Wpf
{
    public abstract class Series : Control, ISeriesView
    {
        protected Series()
        {
            Model = new SeriesAlgorithm { CurrentXAxis = new AxisCore(), CurrentYAxis = new AxisCore() };
        }

        public string Title { get; set; }

        public IChartValues Values { get; set; }

        public SeriesAlgorithm Model { get; set; }

        /// <summary>Whether each point shows its label.</summary>
        public bool DataLabels { get; set; }

        /// <summary>Makes the label text of a point.</summary>
        public Func<ChartPoint, string> LabelPoint { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }
    }

    public class PieSeries : Series
    {
        public PieLabelPosition LabelPosition { get; set; }
    }

    public class LineSeries : Series
    {
        /// <summary>0 draws straight segments between points, 1 the smoothest curve.</summary>
        public double LineSmoothness { get; set; }
    }

    public class ColumnSeries : Series
    {
    }

    public class StackedColumnSeries : Series
    {
    }

    public class StackedRowSeries : Series
    {
    }
}
