using ElraDor.ResourceDic.Helper;

namespace TelriRix.ViewModel
{
    public partial class ExportAgentProveConfirmVM
    {
        /// <summary>
        /// Last step of the agent-proof checks, entered from .4 CheckCmcodeFirst (nothing left to
        /// correct) and .12 SelectCmcodeOnClick (corrected codes saved): marks the checked
        /// declarations (.7 UpdataFlag), shows the finish flyout and moves to step 3, as the
        /// no-finding path of the other version's type check (.WPF, left out) does. This version
        /// has no tax-type rule data to check against, so no finding is raised here.
        /// </summary>
        public void CheckCmcodeType()
        {
            this.UpdataFlag();
            this.SelectItemState = ItemState.DeterminationWarehouse;
            IsCheckFinishFlyoutOpen = true;
            this.SelectedIndex = 3;
            this.SelectItemState = ItemState.DeterminationWarehouse;
        }
    }
}
