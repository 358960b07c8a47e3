/*
 * Holds the display settings of one chart legend entry as plain get/set properties over private
 * fields: fill and stroke brushes, title, axis labels, unit and values. It has no validation or
 * change notification.
 */
#pragma warning disable CS0108 // 參考項目隱藏繼承的名稱
namespace ElraDor.Model.LiveChartsModel
{
    public class LegendModel
    {
        private System.Windows.Media.Brush fill;
        private System.Windows.Media.Brush stroke;
        private string title;
        private object values;
        private string yLable;
        private string xLable;
        private string unit;

        public System.Windows.Media.Brush Fill { get => fill; set => fill = value; }
        public System.Windows.Media.Brush Stroke { get => stroke; set => stroke = value; }
        public string Title { get => title; set => title = value; }
        /// <summary>
        /// Values is typed object, so readers must cast it back to whatever type the writer stored.
        /// </summary>
        public object Values { get => values; set => values = value; }
        public string YLabel { get => yLable; set => yLable = value; }
        public string XLabel { get => xLable; set => xLable = value; }
        public string Unit { get => unit; set => unit = value; }
    }
}
