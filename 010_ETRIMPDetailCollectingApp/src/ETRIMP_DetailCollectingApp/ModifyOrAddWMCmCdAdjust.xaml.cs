using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// WM commodity-code adjustment add/modify window (its XAML stands nowhere; the detail-collection
    /// screen opens it with an AddUpdCmdyInfoViewModel as DataContext).
    /// </summary>
    public partial class ModifyOrAddWMCmCdAdjust : WinModification
    {
        public ModifyOrAddWMCmCdAdjust()
        {
            InitializeComponent();
            DataContext = new ETRIMP_DetailCollectingApp.ViewModel.AddUpdCmdyInfoViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window
        }
    }
}
