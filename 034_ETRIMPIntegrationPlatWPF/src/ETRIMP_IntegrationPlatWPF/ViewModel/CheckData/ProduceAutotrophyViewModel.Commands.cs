// The produce page's command handlers (piece .JumpCommandsAndFiles binds them, no piece declares them): the jump targets
// the other check pages use (BeiAnForm), the declare-overview/detail buttons (piece .OpenApplications's bodies), and the
// call proxies and fields pieces .JumpCommandsAndFiles/.OpenApplications use and declare nowhere.
using System.Collections.Generic;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.Model;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ProduceAutotrophyViewModel
    {
        /// <summary>seconds left for the VAT-declaration download poll (NsbVatDetail; reset to 300 after each run)</summary>
        private int countdownSeconds = 300;

        /// <summary>the one-second countdown timer of NsbVatDetail</summary>
        private System.Timers.Timer countdownTimer;

        /// <summary>the declaration details the check gathered (ShowDeclareTheDetails shows them when the list is empty)</summary>
        private List<DetailsModel> declarationDetails = new List<DetailsModel>();

        private void OpenBgdApplicationCommandMethod()
        {
            BeiAnForm.CompleteFormBgd();
        }

        private void OpenCkfpApplicationCommandMethod()
        {
            BeiAnForm.CompleteFormCKFP();
        }

        private void OpenMxcjApplicationCommandMethod(object page)
        {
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

        private void OpenExportInvoiceExceptionDataCommandMethod()
        {
            BeiAnForm.CompleteFormOpenExportInvoiceExceptionData();
        }

        /// <summary>申报概览 clicked: the single-detail export button shows</summary>
        private void T6l6X2KIl1i()
        {
            ShowDeclareTheDetail();
        }

        /// <summary>申报明细 clicked: the details export button shows</summary>
        private void YuS6XJ6YR9W()
        {
            ShowDeclareTheDetails();
        }

        /// <summary>申报明细导出</summary>
        private void KcJ649ttZZR()
        {
            PFileenCommand1();
        }

        /// <summary>shows a message dialog over a window (piece .OpenApplications's failure actions)</summary>
        private static void ShowMessageDialog(MetroWindow window, string title, string message)
        {
            DialogManager.ShowMessageAsync(window, title, message);
        }

        /// <summary>the main window, as the dialogs' owner</summary>
        private static MetroWindow GetMainWindow()
        {
            return (MetroWindow)Application.Current.MainWindow;
        }

        /// <summary>the platform's declaration page (Sbym)</summary>
        private static object GetPlatformSbym(IntegrationPlatViewModel platform)
        {
            return platform.Sbym;
        }

        // Backing fields of piece .PageProperties's detail list and export-button visibilities (.OpenApplications reads them).
        private System.Collections.ObjectModel.ObservableCollection<DetailsModel> detailsCollection = new System.Collections.ObjectModel.ObservableCollection<DetailsModel>();
        private Visibility declareTheDetailsExportVisibility = Visibility.Collapsed;
        private Visibility declareTheDetailExportVisibility = Visibility.Collapsed;
    }
}
