using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Model.LiveChartsModel;
using LiveCharts;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common.Charts
{
    /// <summary>
    /// Interaction logic for PieTooltip1.xaml
    /// </summary>
    public class PieTooltip1 : System.Windows.Controls.UserControl, LiveCharts.Wpf.IChartTooltip, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PieTooltip1"/> class.
        /// </summary>
        public PieTooltip1()
        {
            this.InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// The data
        /// </summary>
        private LiveCharts.Wpf.TooltipData data;

        /// <summary>
        /// The PropertyChanged event handler.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// The data model
        /// </summary>
        private ElraDor.Model.LiveChartsModel.TooltipDataModel dataModel;

        /// <summary>
        /// 是否已经初始化
        /// </summary>
        private bool initialized;
        private string stringFormat;
        private bool isFormat;

        /// <summary>
        /// 格式化字符串
        /// </summary>
        /// <value>
        /// The string format.
        /// </value>
        public string StringFormat
        {
            get { return stringFormat; }
            set { stringFormat = value; }
        }


        /// <summary>
        /// 是否需要格式化
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is format; otherwise, <c>false</c>.
        /// </value>
        public bool IsFormat
        {
            get { return isFormat; }
            set { isFormat = value; }
        }
        
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler original = this.propertyChanged;
                PropertyChangedEventHandler compare;
                PropertyChangedEventHandler updated;
                do
                {
                    compare = original;
                    updated = (PropertyChangedEventHandler)Delegate.Combine(compare, value);
                }
                while ((original = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, updated, compare)) != compare);
            }

            remove
            {
                PropertyChangedEventHandler original = this.propertyChanged;
                PropertyChangedEventHandler compare;
                PropertyChangedEventHandler updated;
                do
                {
                    compare = original;
                    updated = (PropertyChangedEventHandler)Delegate.Remove(compare, value);
                }
                while ((original = System.Threading.Interlocked.CompareExchange(ref this.propertyChanged, updated, compare)) != compare);
            }
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data.</value>
        public LiveCharts.Wpf.TooltipData Data
        {
            get { return this.data; }

            set
            {
                this.data = value;
                this.DataModel = new ElraDor.Model.LiveChartsModel.TooltipDataModel(data, IsFormat, StringFormat);
                this.OnPropertyChanged("Data");
            }
        }

        /// <summary>
        /// Gets or sets the data model.
        /// </summary>
        /// <value>
        /// The data model.
        /// </value>
        public ElraDor.Model.LiveChartsModel.TooltipDataModel DataModel
        {
            get { return this.dataModel; }
            set
            {
                this.dataModel = value;
                OnPropertyChanged("DataModel");
            }
        }

        /// <summary>
        /// Gets or sets the selection mode.
        /// </summary>
        /// <value>The selection mode.</value>
        public TooltipSelectionMode? SelectionMode { get; set; }

        /// <summary>
        /// Called when property changes.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if ((this.initialized == false))
            {
                this.initialized = true;
                System.Uri resourceLocater = new System.Uri("/ETRIMP_IntegrationPlatWPF;component/RiskControl/View/UserControl/Common/Charts" +
                        "/PieTooltip1.xaml", System.UriKind.Relative);
                System.Windows.Application.LoadComponent(this, resourceLocater);
            }
        }
        
        /// <summary>
        /// Connect
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this.initialized = true;
        }
    }
}
