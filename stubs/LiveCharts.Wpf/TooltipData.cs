// Stand-in for the LiveCharts.Wpf library, which no registry here serves: only what this suite uses.
// What a chart hands its tooltip: the points under the pointer, the series that raised it, how points
// are selected and how the axis values are formatted.
using System;
using System.Collections.Generic;

namespace LiveCharts.Wpf
{
    public class TooltipData
    {
        public List<DataPointViewModel> Points { get; set; }

        public Series SenderSeries { get; set; }

        public TooltipSelectionMode SelectionMode { get; set; }

        public Func<double, string> XFormatter { get; set; }

        public Func<double, string> YFormatter { get; set; }
    }

    /// <summary>One point shown in a tooltip, with the series it belongs to.</summary>
    public class DataPointViewModel
    {
        public SeriesViewModel Series { get; set; }

        public ChartPoint ChartPoint { get; set; }
    }

    /// <summary>What a tooltip shows of a series.</summary>
    public class SeriesViewModel
    {
        public string Title { get; set; }
    }

    /// <summary>A control a chart can use as its tooltip.</summary>
    public interface IChartTooltip
    {
        TooltipData Data { get; set; }

        TooltipSelectionMode? SelectionMode { get; set; }
    }
}
