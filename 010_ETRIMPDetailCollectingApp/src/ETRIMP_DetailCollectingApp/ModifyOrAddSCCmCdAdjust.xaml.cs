using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// SC commodity-code adjustment add/modify window (its XAML stands nowhere; the detail-collection
    /// screen opens it with an AddUpdSCCmdyInfoViewModel as DataContext).
    /// </summary>
    public partial class ModifyOrAddSCCmCdAdjust : WinModification
    {
        public ModifyOrAddSCCmCdAdjust()
        {
            InitializeComponent();
            DataContext = new ETRIMP_DetailCollectingApp.ViewModel.AddUpdSCCmdyInfoViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window
        }
    }
}
