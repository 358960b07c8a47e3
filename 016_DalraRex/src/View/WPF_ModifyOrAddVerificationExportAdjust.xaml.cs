using System.Windows;
using ElraDor.ResourceDic.Windows;

namespace DalraRex
{
    /// <summary>
    /// 增加 修改核销出口调整: the export twin of WPF_ModifyOrAddVerificationImportAdjust; its openers (PIMVerificationViewModel.ExportAndSummary/.QueryAndImport) set AddUpdExportAjustViewModel as its DataContext.
    /// </summary>
    public partial class WPF_ModifyOrAddVerificationExportAdjust : WinModification
    {
        public WPF_ModifyOrAddVerificationExportAdjust()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shown state of the adjustment type field, set by the opener.
        /// </summary>
        public Visibility AdjustTypeVisibility { get; set; }

        /// <summary>
        /// Sets whether the window adds or modifies a record (the window's save/continue buttons follow WinState).
        /// </summary>
        public void ModifyState(WinModificationState state)
        {
            WinState = state;
        }
    }
}
