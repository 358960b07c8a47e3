using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The commodity code and exchange rate check window its callers (AdjustmentViewModel.SelectionAndPopups, AdjustTwoViewModel.InsertAll) open with CmdyCodeCheckViewModel as its DataContext.
    /// </summary>
    public partial class WPF_CmdyCodeCheck : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_CmdyCodeCheck()
        {
            InitializeComponent();
            DataContext = new CmdyCodeCheckViewModel();
        }
    }
}
