using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// The collected-data adjustment window: its openers (PIMVerificationViewModel.CommandMethods) take AdjustCollectBgdDataViemModel from its
    /// DataContext, and that view model steps its Back/Next/Check/Finish buttons (it names the window AdjustSCBgdDataView).
    /// </summary>
    public partial class WPF_AdjustmentTwo : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_AdjustmentTwo()
        {
            InitializeComponent();
            DataContext = new AdjustCollectBgdDataViemModel();
        }
    }
}
