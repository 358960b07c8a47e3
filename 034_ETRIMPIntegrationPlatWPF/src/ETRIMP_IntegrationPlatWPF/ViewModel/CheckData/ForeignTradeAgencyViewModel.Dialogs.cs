/*
 * Dialog helpers and record selectors for the foreign-trade agency check view model.
 * OpenWinDateOfDeclaration asks the user for an issue date and batch number, then writes the
 * confirmed values both to the shared IntegrationPlatViewModel.instance and to this object's
 * DateOfIssue and Batch. The two IsXDetailOfCurrentBatch predicates compare records against those
 * two properties, so they only match once the dialog has set them. The static accessors take
 * object and cast it to a fixed entity type, so any other argument type throws
 * InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using DetailEntities.WM;
using ElraDor.WPFWindow;
using ETRIMP_IntegrationPlatWPF.Model;
using Entities.MatchingDocuments;

namespace ETRIMP_IntegrationPlatWPF.ViewModel.CheckData
{
    public partial class ForeignTradeAgencyViewModel : CheckDataBase
    {

        /// <summary>
        /// Seeds the modal dialog with today's date in "yy_MM_dd" form and the current Batch, and
        /// reads both back after the user confirms.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenWinDateOfDeclaration()
        {
            DateOfDeclarationViewModel _winDateOfDeclarationVM;
            string date;
            _winDateOfDeclarationVM = new DateOfDeclarationViewModel();
            DateTime currDateTime;
            currDateTime = DateTime.Now;
            date = currDateTime.ToString("yy_MM_dd");
            _winDateOfDeclarationVM.NowDateTime = date;
            _winDateOfDeclarationVM.NowNum = Batch;
            WinDateOfDeclaration newWinDateOfDeclaration;
            newWinDateOfDeclaration = new WinDateOfDeclaration();
            newWinDateOfDeclaration.Owner = Application.Current.MainWindow;
            newWinDateOfDeclaration.DataContext = _winDateOfDeclarationVM;
            newWinDateOfDeclaration.ShowDialog();
            // DialogResult is a nullable bool, so closing the window without confirming leaves
            // null, which also takes this cancel path.
            if((newWinDateOfDeclaration).DialogResult != true )
            {
                // The token is static on CheckDataBase, so cancelling here signals every operation
                // sharing it; progress is reset so the main window shows no stale state.
                CheckDataBase.CancellationToken.Cancel();
                (IntegrationPlatViewModel.instance).ProgressValue = 0d;
                (IntegrationPlatViewModel.instance).ProgressMessage = "";
                (IntegrationPlatViewModel.instance).IsRapidDeclarationDateOfIssueWM = false;
                return;
            };
            string dateOfIssue = _winDateOfDeclarationVM.NowDateTime;
            (IntegrationPlatViewModel.instance).DateOfIssue = dateOfIssue;
            DateOfIssue = dateOfIssue;
            // Pads a short batch number, so "3" becomes "03"; "12" or longer values stay
            // unchanged.
            string batch = _winDateOfDeclarationVM.NowNum.PadLeft(2, '0');
            (IntegrationPlatViewModel.instance).Sbpc = batch;
            Batch = batch;
            (IntegrationPlatViewModel.instance).IsRapidDeclarationDateOfIssueWM = false;
        }

        /// <summary>
        /// Shows the rearrangement window modally with no data context set here and ignores its
        /// result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OpenWinNumberRearrangement()
        {
            WinNumberRearrangement newWinNumberRearrangement;
            newWinNumberRearrangement = new WinNumberRearrangement();
            newWinNumberRearrangement.Owner = Application.Current.MainWindow;
            newWinNumberRearrangement.ShowDialog();
        }

        /// <summary>
        /// Static error box telling the user their current permission does not include this
        /// function; it touches no view model state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowNoPermissionMessage()
        {
            ETRIMP_MessageBoxWPF.Show(null, "你现在的权限无此功能", ETRIMP_MessageBoxCaption.ErrorMessage, 
            ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
        }

        /// <summary>
        /// Relies on the window setting its own DataContext to a WinInvoiceExplainViewModel; it
        /// passes Cx16o2sBY1g as the list before showing the dialog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenWinInvoiceExplainDialog()
        {
            WinInvoiceExplain newWinInvoiceExplain;
            newWinInvoiceExplain = new WinInvoiceExplain();
            newWinInvoiceExplain.Owner = Application.Current.MainWindow;
            ((newWinInvoiceExplain).DataContext as WinInvoiceExplainViewModel).WinCauseDescriptionList = Cx16o2sBY1g;
            ((newWinInvoiceExplain).DataContext as WinInvoiceExplainViewModel).StringMesBoxShow("打开发票学员");
            newWinInvoiceExplain.ShowDialog();
        }

        /// <summary>
        /// Same as OpenWinInvoiceExplainDialog except for the prompt text passed to
        /// StringMesBoxShow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenWinInvoiceExplainFormDock()
        {
            WinInvoiceExplain newWinInvoiceExplain;
            newWinInvoiceExplain = new WinInvoiceExplain();
            newWinInvoiceExplain.Owner = Application.Current.MainWindow;
            ((newWinInvoiceExplain).DataContext as WinInvoiceExplainViewModel).WinCauseDescriptionList = Cx16o2sBY1g;
            ((newWinInvoiceExplain).DataContext as WinInvoiceExplainViewModel).StringMesBoxShow("请选择编制单位");
            newWinInvoiceExplain.ShowDialog();
        }

        /// <summary>
        /// Rejects xsddm codes "9034" and "9039", then needs zsxlh to equal DateOfIssue and jgbh to
        /// equal Batch by exact string comparison, so jgbh "3" fails against Batch "03".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsExportDetailOfCurrentBatch(ExportDetailDeclarationEntity b)
        {
            if((b).xsddm == "9034")
            {
                return false;
            };
            if((b).xsddm == "9039")
            {
                return false;
            };
            if((b).zsxlh != DateOfIssue)
            {
                return false;
            };
            return (b).jgbh == Batch;
        }

        /// <summary>
        /// Same filter as the export predicate, but the batch is compared against spbm instead of
        /// jgbh.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsPurchaseDetailOfCurrentBatch(PurchaseDetailDeclarationEntity b)
        {
            if((b).xsddm == "9034")
            {
                return false;
            };
            if((b).xsddm == "9039")
            {
                return false;
            };
            if((b).zsxlh != DateOfIssue)
            {
                return false;
            };
            return (b).spbm == Batch;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvtNo(object b)
        {
            return (((ExportDetailDeclarationEntity)b).gnr_invt_no);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetDeclarationItemKey(object b)
        {
            // Trims spxh and pads it to three digits before appending, so spxh " 7 " gives bgd_no
            // followed by "007"; longer values are not cut.
            return (((ExportDetailDeclarationEntity)b).bgd_no) + ((((ExportDetailDeclarationEntity)b).spxh).Trim().PadLeft(3, '0'));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceKey(object b)
        {
            // Joins fp_dm and fp_no with no separator between them.
            return ((((Invoice)b).fp_dm) + ((((Invoice)b).fp_no)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static DateTime ToDateTime(object b)
        {
            // Unboxes the argument, so a null argument throws NullReferenceException and a
            // non-DateTime value throws InvalidCastException.
            return ((DateTime)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetInvoiceNo(object b)
        {
            return (((Invoice)b).fp_no);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetEdocId(object b)
        {
            return (((ExportDetailDeclarationEntity)b).edoc_id);
        }
    }
}
