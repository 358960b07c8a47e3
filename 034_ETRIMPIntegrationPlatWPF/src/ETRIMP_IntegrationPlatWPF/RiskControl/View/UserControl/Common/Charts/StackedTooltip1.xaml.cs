/*
 * LiveCharts tooltip control that binds to itself. Each time the chart assigns Data, it wraps the
 * data in a TooltipDataModel using IsFormat and StringFormat and raises change notifications so
 * the XAML refreshes. The model is built only when Data is assigned, so IsFormat and StringFormat
 * must be set before then to take effect.
 */
using LiveCharts.Wpf;
using System.Linq;
using ElraDor.Model.LiveChartsModel;
using LiveCharts;

#pragma warning disable 1591

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common.Charts
{
    /// <summary>
    /// Interaction logic for StackedTooltip1.xaml
    /// </summary>
    public partial class StackedTooltip1 : System.Windows.Controls.UserControl, IChartTooltip, System.ComponentModel.INotifyPropertyChanged
    {
        private TooltipData _data;
        public StackedTooltip1()
        {
            InitializeComponent();
            // Binding to itself lets the XAML read DataModel and IsPercentageVisible directly, and
            // their setters notify those bindings.
            DataContext = this;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        public string StringFormat { get; set; }
        public bool IsFormat { get; set; }

        private bool isPercentageVisible;

        public bool IsPercentageVisible
        {
            get { return isPercentageVisible; }
            set
            {
                isPercentageVisible = value;
                OnPropertyChanged("IsPercentageVisible");
            }
        }

        public TooltipDataModel DataModel
        {
            get { return dataModel; }
            set
            {
                dataModel = value;
                OnPropertyChanged("DataModel");
            }
        }

        private TooltipDataModel dataModel;

        public TooltipData Data
        {
            get { return _data; }
            set
            {
                _data = value;
                var b = new TooltipDataModel(_data, IsFormat, StringFormat);

                // The percentage display is hidden when every value has Percentage 0 or Values is
                // empty, and shown as soon as any value is nonzero.
                if (b.Values.FirstOrDefault(c => c.Percentage != 0) == null)
                {
                    IsPercentageVisible = false;
                }
                else
                {
                    IsPercentageVisible = true;
                }

                DataModel = b;

                OnPropertyChanged("Data");
            }
        }

        public TooltipSelectionMode? SelectionMode { get; set; }


        /// <summary>
        /// Raises the event only when there are subscribers; a null name means all properties
        /// changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
