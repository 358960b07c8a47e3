using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// SC no-receipt add/modify window (its XAML stands nowhere; the detail-collection screen opens it with an AddUpdSCBnshInfoViewModel as DataContext).
    /// </summary>
    public partial class ModifyOrAddSCCantExchange : WinModification
    {
        public ModifyOrAddSCCantExchange()
        {
            InitializeComponent();
            DataContext = new ETRIMP_DetailCollectingApp.ViewModel.AddUpdSCBnshInfoViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window
        }
    }
}
