using System.Windows;
using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The window its callers open with AdjustmentStatisticalViewModel as its DataContext.
    /// </summary>
    public partial class WPF_AdjustmentStatistical : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_AdjustmentStatistical()
        {
            InitializeComponent();
            DataContext = new AdjustmentStatisticalViewModel();
        }

    }
}
