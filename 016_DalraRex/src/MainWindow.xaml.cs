using MahApps.Metro.Controls;

namespace DalraRex
{
    /// <summary>
    /// The main window App.xaml's StartupUri names: hosts WPF_ProcessingIMViewModel (verification, U-ledger rates, planning allocation rates).
    /// The view model is set in MainWindow.ViewModel.cs, which builds with the main view model.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            SetViewModel();
        }

        partial void SetViewModel();
    }
}
