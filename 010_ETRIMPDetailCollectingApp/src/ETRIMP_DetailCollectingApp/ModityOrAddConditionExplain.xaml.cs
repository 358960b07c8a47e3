using ElraDor.ResourceDic.Windows;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// WM situation-note add/modify window (its XAML stands nowhere; the detail-collection screen opens it with an InsertQksmViewModel as DataContext).
    /// </summary>
    public partial class ModityOrAddConditionExplain : WinModification
    {
        public ModityOrAddConditionExplain()
        {
            InitializeComponent();
            DataContext = new ETRIMP_DetailCollectingApp.ViewModel.InsertQksmViewModel(); // the opener (DetailCollectingViewModel.OpenModifyWindow) reads its view model from the window
        }
    }
}
