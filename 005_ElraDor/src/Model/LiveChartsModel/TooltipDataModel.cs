/*
 * Turns a LiveCharts TooltipData into tooltip rows plus a header label. The main constructor maps
 * each data point to a DataModel through CreateDataModel, which formats the point's value with
 * FormatValue. It then picks the row belonging to the sender series as CurrentModel, and
 * UpdateLabel reads an axis label for the first point. StringFormat must be set before the rows
 * are built, because FormatValue reads it.
 */
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using System.Collections.Generic;
using System.Linq;

namespace ElraDor.Model.LiveChartsModel
{
    public class TooltipDataModel
    {
        public TooltipData Data { get; set; }

        public string Label { get; set; }

        public List<DataModel> Values { get; set; }

        public DataModel CurrentModel { get; set; }

        public string StringFormat { get; private set; }

        public TooltipDataModel()
        {
        }

        public TooltipDataModel(TooltipData data, bool isFormat = false, string stringFormat = null)
        {
            Data = data;
            StringFormat = stringFormat;
            Values = Data.Points.Select(point => CreateDataModel(point, isFormat)).ToList();
            if (Values != null)
            {
                // Stays null when no point belongs to the sender series.
                CurrentModel = Values.FirstOrDefault(IsSenderSeries);
            }
            UpdateLabel();
        }

        public TooltipDataModel(TooltipData data, string stringFormat) : this(data, false, stringFormat)
        {
        }

        private DataModel CreateDataModel(DataPointViewModel point, bool isFormat)
        {
            DataModel model = new DataModel();
            model.Title = point.Series.Title;
            model.Percentage = point.ChartPoint.Participation;
            model.SeriesViewModel = point.Series;
            model.ChartPoint = point.ChartPoint;
            model.Value = FormatValue(point.ChartPoint.Instance, isFormat);
            return model;
        }

        /// <summary>
        /// Only a double or an ObservableValue instance yields a number; any other instance gives
        /// null. A non-empty StringFormat wins first. Otherwise isFormat false gives plain
        /// ToString, and isFormat true defers to YFormatter depending on the selection mode.
        /// </summary>
        private string FormatValue(object value, bool isFormat = false)
        {
            double? number = null;
            if (value is double)
            {
                number = (double)value;
            }
            else
            {
                ObservableValue observable = value as ObservableValue;
                if (observable != null)
                {
                    number = observable.Value;
                }
            }

            if (!number.HasValue)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(StringFormat))
            {
                // For example, a format of "{0:N1}" turns 3.14159 into "3.1".
                return string.Format(StringFormat, number.Value);
            }

            if (!isFormat)
            {
                // Uses the current culture's number formatting.
                return number.Value.ToString();
            }

            TooltipSelectionMode mode = Data.SelectionMode;
            // Shared-X modes format the point's value with the Y formatter.
            if (Data.YFormatter != null
                && (mode == TooltipSelectionMode.SharedXInSeries || mode == TooltipSelectionMode.SharedXValues))
            {
                return Data.YFormatter(number.Value);
            }

            // With isFormat true, a missing YFormatter leaves the row's Value null.
            if (Data.YFormatter == null)
            {
                return null;
            }

            if (mode == TooltipSelectionMode.SharedYInSeries || mode == TooltipSelectionMode.SharedYValues)
            {
                return Data.YFormatter(number.Value);
            }

            // Reached when a YFormatter exists but the mode is neither a shared-X nor a shared-Y
            // mode, so Value is null.
            return null;
        }

        /// <summary>
        /// The label comes only from the first point. Shared-X modes index the X axis labels by the
        /// point's X, and every other mode indexes the Y axis labels by its Y.
        /// </summary>
        private void UpdateLabel()
        {
            if (Data.Points == null || Data.Points.Count == 0)
            {
                return;
            }

            DataPointViewModel point = Data.Points.First();
            // The cast throws InvalidCastException if the series view's model is not a
            // SeriesAlgorithm.
            SeriesAlgorithm algorithm = (SeriesAlgorithm)point.ChartPoint.SeriesView.Model;
            TooltipSelectionMode mode = Data.SelectionMode;

            if (mode == TooltipSelectionMode.SharedXValues || mode == TooltipSelectionMode.SharedXInSeries)
            {
                IList<string> xLabels = algorithm.CurrentXAxis.Labels;
                if (xLabels == null || xLabels.Count == 0)
                {
                    // With no axis labels, Label keeps whatever value it already had.
                    return;
                }

                // The cast truncates toward zero, so X = 2.7 selects label index 2, and -0.5
                // becomes 0.
                int xIndex = (int)point.ChartPoint.X;
                if (xIndex >= 0 && xIndex < xLabels.Count)
                {
                    Label = xLabels[xIndex];
                }
                else
                {
                    // An index outside the labels clears Label rather than leaving a stale one.
                    Label = null;
                }
                return;
            }

            IList<string> yLabels = algorithm.CurrentYAxis.Labels;
            if (yLabels == null || yLabels.Count == 0)
            {
                return;
            }

            int yIndex = (int)point.ChartPoint.Y;
            if (yIndex >= 0 && yIndex < yLabels.Count)
            {
                Label = yLabels[yIndex];
            }
            else
            {
                Label = null;
            }
        }

        private bool IsSenderSeries(DataModel model)
        {
            // The object casts force a reference comparison, so only the very same series instance
            // matches, regardless of any == overload.
            return (object)model.ChartPoint.SeriesView == (object)Data.SenderSeries;
        }
    }
}
