using MahApps.Metro.Controls;
using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The main window App.xaml's StartupUri names: hosts WPF_ProcessingIMViewModel (verification, U-ledger rates, planning allocation rates).
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new WPF_ProcessingIMViewModel();
        }
    }
}
