using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The main window's view model: the verification, U-ledger rate and planning allocation rate screens.
    /// </summary>
    public partial class MainWindow
    {
        partial void SetViewModel()
        {
            DataContext = new WPF_ProcessingIMViewModel();
        }
    }
}
