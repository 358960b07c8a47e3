// The check pages' jump targets (ForeignTradeAgencyViewModel.JumpCommands, ProduceAutotrophyViewModel.JumpCommandsAndFiles,
// ForeignTradeAutotrophyViewModel.JumpCommands call BeiAnForm.CompleteForm*): each opens the program of the
// suite that holds the named documents, as the main window's module pages do (ModulePages.cs).
// Declared nowhere in the first commit; written from the commands' names and comments.
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    internal static class BeiAnForm
    {
        /// <summary>报关单 (customs declarations: 006)</summary>
        public static void CompleteFormBgd()
        {
            IntegrationPlatViewModel.instance.OpenApplication("TelriRix.exe", null);
        }

        /// <summary>出口发票 (export invoices: 012)</summary>
        public static void CompleteFormCKFP()
        {
            IntegrationPlatViewModel.instance.OpenApplication("LannoRel.exe", null);
        }

        /// <summary>增值税专用发票 (purchase VAT invoices: 012)</summary>
        public static void CompleteFormZZSFP()
        {
            IntegrationPlatViewModel.instance.OpenApplication("LannoRel.exe", null);
        }

        /// <summary>明细采集 (detail collecting: 010); the page named by the parameter is chosen there</summary>
        public static void CompleteFormMXCJ(string page)
        {
            IntegrationPlatViewModel.instance.OpenApplication(ConstCompany.DetailCollecting, null);
        }

        /// <summary>明细采集 from the bonded-list (核注清单) ball</summary>
        public static void CompleteFormMXCJHHCB()
        {
            IntegrationPlatViewModel.instance.OpenApplication(ConstCompany.DetailCollecting, null);
        }

        /// <summary>勾稽单证 (matching documents: 035)</summary>
        public static void CompleteFormMatchingDocuments()
        {
            IntegrationPlatViewModel.instance.OpenApplication("ETRIMP_MatchingDocumentsApp.exe", null);
        }

        /// <summary>明细采集 (detail collecting: 010)</summary>
        public static void CompleteFormDetailCollecting()
        {
            IntegrationPlatViewModel.instance.OpenApplication(ConstCompany.DetailCollecting, null);
        }

        /// <summary>异常数据: the other-tables error window over the main window</summary>
        public static void CompleteFormOpenExportInvoiceExceptionData()
        {
            WinOtherTableErrorInfo win = new WinOtherTableErrorInfo();
            win.Owner = Application.Current.MainWindow;
            win.ShowDialog();
        }

        /// <summary>核注清单配比明细: the matching documents program (035), which pairs the bonded lists</summary>
        public static void CompleteFormHhcbDetails(Window owner)
        {
            IntegrationPlatViewModel.instance.OpenApplication("ETRIMP_MatchingDocumentsApp.exe", null);
        }
    }
}
