namespace TelriRix.ViewModel
{
    // The smallest part of the agent-proof confirmation view model that its opener
    // (CustomsDeclarationVM.13 OpenAgentProveConfirm via .14 InitializeExportAgentProveConfirm) calls,
    // while the pieces .2-.15 are left out (see TelriRix.csproj): the window opens with the selected
    // declarations handed over in _customsDeclarationCopy (ExportAgentProveConfirmVM.cs) but runs no check.
    // Delete this file when ExportAgentProveConfirmVM.2.cs, which holds the real Initail, comes in.
    public partial class ExportAgentProveConfirmVM
    {
        public void Initail()
        {
        }
    }
}
