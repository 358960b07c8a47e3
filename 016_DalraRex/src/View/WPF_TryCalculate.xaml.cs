using System.Windows;
using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The window its callers open with TryCalculateViewModel as its DataContext.
    /// </summary>
    public partial class WPF_TryCalculate : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_TryCalculate()
        {
            InitializeComponent();
            DataContext = new TryCalculateViewModel();
        }

    }
}
