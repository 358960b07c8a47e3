using System.Windows;
using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The window its callers open with ConfirmFlagViewModel as its DataContext.
    /// </summary>
    public partial class WPF_ConfirmFlag : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_ConfirmFlag()
        {
            InitializeComponent();
            DataContext = new ConfirmFlagViewModel();
        }

    }
}
