// The dialog's state as the agency page sets it before the view model loads (DBTSViewModel
// OpenUpdateForm): the WinModification state that shows add, modify or view.
namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    public partial class ModifyOrAddDBTS
    {
        public void UpdateAndAdd(ElraDor.ResourceDic.Windows.WinModificationState state)
        {
            WinState = state;
        }
    }
}
