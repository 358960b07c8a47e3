using System.Windows;
using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The window its callers open with RevocationViewModel as its DataContext.
    /// </summary>
    public partial class WPF_Revocation : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_Revocation()
        {
            InitializeComponent();
            DataContext = new RevocationViewModel();
        }

    }
}
