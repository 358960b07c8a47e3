using System.Windows;
using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The window its callers open with SubTotalViewModel as its DataContext.
    /// </summary>
    public partial class WPF_Subtotal : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_Subtotal()
        {
            InitializeComponent();
            DataContext = new SubTotalViewModel();
        }

    }
}
