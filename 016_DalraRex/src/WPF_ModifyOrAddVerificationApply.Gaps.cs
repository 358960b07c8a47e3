using System.Windows;
using ElraDor.ResourceDic.Windows;

namespace DalraRex
{
    /// <summary>
    /// What PIMVerificationViewModel.ExportAndSummary sets on the verification apply window before showing it (as on its twin
    /// WPF_ModifyOrAddVerificationImportAdjust).
    /// </summary>
    public partial class WPF_ModifyOrAddVerificationApply
    {
        public Visibility AdjustTypeVisibility { get; set; }

        /// <summary>Sets whether the window adds or modifies a record (the save/continue buttons follow WinState).</summary>
        public void ModifyState(WinModificationState state)
        {
            WinState = state;
        }
    }
}
