// Code-behind of WinDataExport (the window stood nowhere in this part): the opener hands the view model as BindValue.
using MahApps.Metro.Controls;

namespace ZaltaVik
{
    public partial class WinDataExport : MetroWindow
    {
        public WinDataExport()
        {
            InitializeComponent();
        }

        /// <summary>The view model the window shows (its DataContext).</summary>
        public object BindValue
        {
            get { return DataContext; }
            set { DataContext = value; }
        }
    }
}
