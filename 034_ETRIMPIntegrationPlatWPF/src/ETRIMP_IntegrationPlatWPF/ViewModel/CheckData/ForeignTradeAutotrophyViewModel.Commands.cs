// The jump commands' handlers of the foreign-trade self-run page (piece .JumpCommands binds them, no piece
// declares them): the same targets as the agency and produce pages (BeiAnForm).
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAutotrophyViewModel
    {
        private void OpenBgdApplicationCommandMethod()
        {
            BeiAnForm.CompleteFormBgd();
        }

        private void OpenZzsfpApplicationCommandMethod()
        {
            BeiAnForm.CompleteFormZZSFP();
        }

        private void OpenCkfpApplicationCommandMethod()
        {
            BeiAnForm.CompleteFormCKFP();
        }

        private void OpenMxcjApplicationCommandMethod(object page)
        {
            // A null command parameter is passed on as an empty string. Any other value is passed
            // as its ToString text, so a page parameter of 2 arrives as "2".
            BeiAnForm.CompleteFormMXCJ(page == null ? string.Empty : page.ToString());
        }

        private void OpenMatchingDocumentsMethod()
        {
            BeiAnForm.CompleteFormMatchingDocuments();
        }

        private void OpenDetailCollectingMethod()
        {
            BeiAnForm.CompleteFormDetailCollecting();
        }

        private void OpenMxcjApplicationHhcbCommandMethod()
        {
            BeiAnForm.CompleteFormMXCJHHCB();
        }

        private void OpenExportInvoiceExceptionDataCommandMethod()
        {
            // Unlike the other handlers here, this one does not call BeiAnForm. It delegates to
            // ShowOtherTableErrorInfoWindow on this view model.
            ShowOtherTableErrorInfoWindow();
        }

        private void OpenHhcbDetailsCommandMethod(Window window)
        {
            // The window received as the command parameter is forwarded unchanged, and this
            // handler does no null check of its own.
            BeiAnForm.CompleteFormHhcbDetails(window);
        }
    }
}
