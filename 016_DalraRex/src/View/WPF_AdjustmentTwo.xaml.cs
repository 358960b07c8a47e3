using System.Windows;
using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The window its callers open with AdjustTwoViewModel as its DataContext.
    /// </summary>
    public partial class WPF_AdjustmentTwo : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_AdjustmentTwo()
        {
            InitializeComponent();
            DataContext = new AdjustTwoViewModel();
        }

    }
}
