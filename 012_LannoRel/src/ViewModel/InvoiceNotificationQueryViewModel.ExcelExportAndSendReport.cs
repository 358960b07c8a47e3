/*
 * Handles the export and email commands of the invoice notification query view, branching on the
 * tab named by SelectTag. Both commands first count the rows selected in the collection that
 * belongs to the current tab, and they stop with a prompt when that count is zero. Export opens a
 * modal export window fed with that count, or hands the common tab to CommonExport without a
 * selection check. Sending asks for confirmation and checks the mail settings. It then resets a
 * temporary folder under the application directory and runs the send on a task, with
 * OnSendCompleted chained after it.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using SeldaLix;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using Entities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Text;
using Entities.WM.RiskControlEntities;
using System.Threading.Tasks;
using MahApps.Metro.Controls;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        /// <summary>
        /// These tags are compared with SelectTag.ToString() to pick the tab, and the messages and
        /// folder name below are used exactly as they stand.
        /// </summary>
        private const string TagRiskList = "<export-tag-risk>";
        private const string TagSummaryList = "<export-tag-summary>";
        private const string TagDetailList = "<export-tag-detail>";
        private const string TagLedgerList = "<export-tag-ledger>";
        private const string TagNoExportList = "<export-tag-other>";
        private const string TagCommonExport = "<export-tag-common>";
        private const string NoSelectionMessage = "<no-selection-message>";
        private const string SendEmailConfirmMessage = "<send-email-confirm-message>";
        private const string EmailSettingMessage = "<email-setting-message>";
        private const string EmailTempFolderName = "<email-temp-folder>";

        /// <summary>
        /// 导出Excel方法
        /// </summary>
        /// <param name="p"></param>
        void Excute_ExcelExport(object p)
        {

            // Holds the number of selected rows for the current tab, not an identifier, and the
            // export window receives it as its first argument.
            int TableID = 0;

            // Only these four tags go through the selection guard, while the common tab skips it
            // and goes straight to CommonExport.
            if (SelectTag.ToString() == TagRiskList || SelectTag.ToString() == TagSummaryList
                || SelectTag.ToString() == TagDetailList || SelectTag.ToString() == TagNoExportList)
            {
                if (SelectTag.ToString() == TagSummaryList)
                {
                    // The summary and detail tabs both count SelectedDC, while the risk tab counts
                    // SelectedyscDC.
                    TableID = SelectedDC.Count;
                }
                else if (SelectTag.ToString() == TagRiskList)
                {
                    TableID = SelectedyscDC.Count;
                }
                else if (SelectTag.ToString() == TagDetailList)
                {
                    TableID = SelectedDC.Count;
                }

                // With a count of zero the prompt shows and no export window opens.
                if (TableID == 0)
                {
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, NoSelectionMessage, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                    return;
                }
            }

            if (SelectTag.ToString() == TagRiskList)
            {
                // Owner gets p only when p is a Window, otherwise null. The view model is given
                // the count and CanExportFile, then a reference to its own window, before
                // ShowDialog blocks until that window closes. The summary and detail branches
                // below repeat the same steps.
                WPF_Export wPF_Export = new WPF_Export() { Owner = p as Window };
                ((ExportViewModel)wPF_Export.DataContext).WPF_DataExport(TableID, CanExportFile, null);
                ((ExportViewModel)wPF_Export.DataContext).SetExportWindow(wPF_Export);
                wPF_Export.ShowDialog();
            }
            else if (SelectTag.ToString() == TagSummaryList)
            {
                WPF_Export wPF_Export = new WPF_Export() { Owner = p as Window };
                ((ExportViewModel)wPF_Export.DataContext).WPF_DataExport(TableID, CanExportFile, null);
                ((ExportViewModel)wPF_Export.DataContext).SetExportWindow(wPF_Export);
                wPF_Export.ShowDialog();
            }
            else if (SelectTag.ToString() == TagDetailList)
            {
                WPF_Export wPF_Export = new WPF_Export();
                wPF_Export.Owner = p as Window;
                ((ExportViewModel)wPF_Export.DataContext).WPF_DataExport(TableID, CanExportFile, null);
                ((ExportViewModel)wPF_Export.DataContext).SetExportWindow(wPF_Export);
                wPF_Export.ShowDialog();
            }
            else if (SelectTag.ToString() == TagCommonExport)
            {
                // No count is passed here, so the common export receives only the command
                // parameter.
                CommonExport(p);
            }
        }

        //sends the Email
        private void SendReport()
        {
            // The context carries what the background send needs: the mail processor, the
            // temporary folder path, the email models and a message buffer.
            SendEmailContext context = new SendEmailContext();
            context.Owner = this;
            int count = 0;
            // Unlike export, this guard includes the ledger tab and leaves out the detail tab. Any
            // tag not listed keeps count at 0 and ends at the no-selection prompt.
            if (SelectTag.ToString() == TagRiskList || SelectTag.ToString() == TagSummaryList
                || SelectTag.ToString() == TagLedgerList || SelectTag.ToString() == TagNoExportList)
            {
                if (SelectTag.ToString() == TagSummaryList)
                {
                    count = SelectedDC.Count;
                }
                else if (SelectTag.ToString() == TagRiskList)
                {
                    count = SelectedyscDC.Count;
                }
                else if (SelectTag.ToString() == TagLedgerList)
                {
                    // The ledger tab counts SelectedYscHzdDC.
                    count = SelectedYscHzdDC.Count;
                }
                else if (SelectTag.ToString() == TagNoExportList)
                {
                    count = SelectedDC.Count;
                }
            }

            if (count == 0)
            {
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, NoSelectionMessage, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            bool? result = ETRIMP_MessageBoxWPF.Show((MetroWindow)null, SendEmailConfirmMessage, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
            // Only an explicit OK (true) goes on to send; Cancel or a null result, such as closing
            // the box without choosing, stops here.
            if (result != true)
            {
                return;
            }

            // Mail settings come from a new SendEmailProcessing for the normal email type. If the
            // SMTP server, sender address, sender password or receiver address is null or empty, a
            // settings prompt shows and nothing is sent.
            context._sendEmail = new SendEmailProcessing(EmailType.Normal);
            if (string.IsNullOrEmpty(context._sendEmail.SmtpServer)
                || string.IsNullOrEmpty(context._sendEmail.SenderAddress)
                || string.IsNullOrEmpty(context._sendEmail.SenderPassword)
                || string.IsNullOrEmpty(context._sendEmail.ReceiverAddress))
            {
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, EmailSettingMessage, ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            // Both flags are set on the calling thread before the task starts, and this method
            // never sets WaitImgEmail back.
            context.isSuccese = true;
            WaitImgEmail = true;
            // The temporary folder sits under the application base directory and is emptied by
            // deleting and recreating it, so files from an earlier send are cleared out.
            context.tempFiles = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, EmailTempFolderName);
            context.emailModels = new List<EmailModel>();
            if (Directory.Exists(context.tempFiles))
            {
                // Errors from the delete or the recreate are caught and ignored, and the send
                // still goes ahead.
                try
                {
                    Directory.Delete(context.tempFiles, true);
                    Directory.CreateDirectory(context.tempFiles);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                Directory.CreateDirectory(context.tempFiles);
            }
            context.Msg = new StringBuilder();
            // Send runs as a task started by Task.Factory.StartNew, and ContinueWith runs
            // OnSendCompleted once Send ends, whether it finished or threw. SendReport itself
            // returns at once.
            Task.Factory.StartNew(context.Send).ContinueWith(context.OnSendCompleted);
        }
    }

}
