using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// SC receipt (cksh_info) add/modify window (its XAML stands nowhere; the main screen's modify opens it with an AddUpdSCCkshInfoViewModel).
    /// </summary>
    public partial class ModifyOrAddSCExportForeignExchange : WinModification
    {
        public ModifyOrAddSCExportForeignExchange()
        {
            InitializeComponent();
            DataContext = new ETRIMP_DetailCollectingApp.ViewModel.AddUpdSCCkshInfoViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window
        }
    }
}
