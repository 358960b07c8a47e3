/*
 * Exports and e-mails the checked rows of this view model, choosing which selection dictionary to
 * read from the tab named by SelectTag. ExportData counts the checked rows for the current tab and
 * stops when there are none. Otherwise it opens a modal export dialog fed by FormatExportContent,
 * or hands the 进口数据统计汇总表 tab to CommonExport. CommonExport2Email runs a similar count check, asks
 * for confirmation and checks the mail settings, then sends one mail per checked row on a
 * background task. For each sent mail it moves attachments into a scratch folder, sends a receipt
 * and persists the mail; a continuation then reports the outcome on the UI thread, cleans the
 * folder and clears WaitImgEmail.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using Entities.WM.RiskControlEntities;
using EvmeBex;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 部署查询ViewModel
    /// </summary>
    public partial class InvoiceNotificationHZQueryViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 导出正式
        /// </summary>
        /// <param name="parameter"></param>
        private void ExportData(object parameter)
        {
            // inner holds the number of checked rows and is passed to the export dialog; it stays
            // 0 for any tab whose rows are not counted below.
            int inner = 0;
            // Only these four tabs must have a selection before exporting. 预算汇总 passes this gate
            // but has no counting branch, so inner stays 0 and the user gets the select-content
            // prompt.
            if (SelectTag.ToString().Equals("验货") || SelectTag.ToString().Equals("进境") || SelectTag.ToString().Equals("预审汇总") || SelectTag.ToString().Equals("预算汇总"))
            {
                if (SelectTag.ToString().Equals("进境"))
                {
                    inner = CommonFuntion.GetSelectCountCommon(SelectedDC);
                }
                else if (SelectTag.ToString().Equals("验货"))
                {
                    inner = CommonFuntion.GetSelectCountCommon(SelectedyscDC);
                }
                else if (SelectTag.ToString().Equals("预审汇总"))
                {
                    inner = CommonFuntion.GetSelectCountCommon(SelectedDC);
                }
                if (inner == 0)
                {
                    ETRIMP_MessageBoxWPF.Show(null, "请选择打印内容！", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    // Returning here means no export dialog is created for an empty selection.
                    return;
                }
            }
            // The three dialog cases are built the same way and differ only in which selection
            // produced inner. Any other tag, including 检查, reaches default.
            switch (SelectTag.ToString())
            {
                //进境指令类型
                case "进境":
                    var fw = new WPF_Export();
                    // If parameter is not a Window, the as-cast yields null and the dialog opens
                    // without an owner.
                    fw.Owner = parameter as Window;
                    ((ExportViewModel)fw.DataContext).WPF_DataExport(inner, (s) => FormatExportContent(s), null);
                    ((ExportViewModel)fw.DataContext).CurrentWindow = fw;
                    // ShowDialog is modal, so this method does not return until the user closes
                    // the export window.
                    fw.ShowDialog();
                    break;
                case "预审汇总":
                    var fw1 = new WPF_Export();
                    fw1.Owner = parameter as Window;
                    ((ExportViewModel)fw1.DataContext).WPF_DataExport(inner, (s) => FormatExportContent(s), null);
                    ((ExportViewModel)fw1.DataContext).CurrentWindow = fw1;
                    fw1.ShowDialog();
                    break;
                //验货指令通知单
                case "验货":
                    var fw2 = new WPF_Export();
                    fw2.Owner = parameter as Window;
                    ((ExportViewModel)fw2.DataContext).WPF_DataExport(inner, (s) => FormatExportContent(s), null);
                    ((ExportViewModel)fw2.DataContext).CurrentWindow = fw2;
                    fw2.ShowDialog();
                    break;
                default:
                    // Only this tag is routed to CommonExport; every other unmatched tag does
                    // nothing.
                    if (SelectTag.ToString().Equals("进口数据统计汇总表")) 
                    {
                        CommonExport(parameter);
                    }
                    break;
            }
        }

        /// <summary>
        /// 导出到邮件
        /// </summary>
        private void CommonExport2Email()
        {
            // t counts checked rows in the dictionary that matches the tab. Tabs not listed keep 0
            // and are stopped by the check below, so no mail goes out for them.
            int t = 0;

            switch (SelectTag.ToString())
            {
                case "进境":
                    t = CommonFuntion.GetSelectCountCommon(SelectedDC);
                    break;
                case "验货":
                    t = CommonFuntion.GetSelectCountCommon(SelectedyscDC);
                    break;
                case "检查":
                    t = CommonFuntion.GetSelectCountCommon(SelectedYscHzdDC);
                    break;
                case "预算汇总":
                    t = CommonFuntion.GetSelectCountCommon(SelectedDC);
                    break;
            }

            if (t == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, "请选择打印内容！", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            bool? confirm = ETRIMP_MessageBoxWPF.Show(null, "确定发送邮件吗？", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
            // Only an explicit OK (true) goes on to send; Cancel or a null result from the dialog
            // stops here.
            if (confirm != true)
            {
                return;
            }

            // One settings object with the 进口随附单据通知 mail type is shared by every send, receipt and
            // transaction on the background task; the continuation flushes and disposes it after
            // all items.
            var _sendEmail = new SendEmailProcessing(CommonEnum.EmailType.进口随附单据通知);

            // All four fields must be non-empty. A missing host, user, password or sender address
            // stops here, before any folder work or sending.
            if (string.IsNullOrEmpty(_sendEmail.SmtpHost) || string.IsNullOrEmpty(_sendEmail.UserName) || string.IsNullOrEmpty(_sendEmail.Password) || string.IsNullOrEmpty(_sendEmail.SenderAddress))
            {
                ETRIMP_MessageBoxWPF.Show(null, "邮箱配置不完整！", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            bool isSuccese = true;
            // WaitImgEmail is raised on the calling thread and cleared only at the end of the
            // continuation, after the result message box has been closed.
            WaitImgEmail = true;

            // Attachments are gathered in a folder under the application base directory; it is
            // emptied before sending and removed again in the continuation.
            string tempFiles = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "设计单位附件下载");

            List<EmailModel> emailModels = new List<EmailModel>();

            if (Directory.Exists(tempFiles))
            {
                // Deleting and recreating empties the folder of files from a previous run. If
                // either call throws, the exception is swallowed and sending goes ahead with the
                // folder as it is.
                try
                {
                    Directory.Delete(tempFiles, true);
                    Directory.CreateDirectory(tempFiles);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                Directory.CreateDirectory(tempFiles);
            }

            // Msg collects per-row failure lines and any exception messages; whether it is empty
            // at the end decides which message the user sees.
            StringBuilder Msg = new StringBuilder();

            // Sending runs on a thread-pool task, so the same selection dictionaries are read and
            // EmailSetModel is written from a worker thread.
            Task.Factory.StartNew(() =>
            {
                switch (SelectTag.ToString())
                {
                    case "进境":
                        // The mail template is looked up by note type 11 for this tab. A null
                        // result, or one that is not a NoteEmailSetModel, makes the first checked
                        // row throw, which ends the whole task; rows already sent stay sent.
                        EmailSetModel = EmailManager.GetEmailSetModelByNoteType(11) as NoteEmailSetModel;
                        foreach (var item in SelectedDC)
                        {
                            if (item.Value.IsSelect)
                            {
                                var email = new NoteEmailModel();
                                email.Initial();

                                // Each mail model is built from the row value, the shared
                                // settings, this view model and the row key, then shaped by the
                                // template.
                                EmailModel eItem = email.ToEmailModel(item.Value, _sendEmail, this, item.Key);
                                if (EmailSetModel != null)
                                {
                                    EmailManager.ConvertWithEmailSetModel(EmailSetModel,eItem);
                                }
                                else
                                {
                                    throw new Exception("邮件模板(" + item.Value.GetType().Name + ")不存在！");
                                }

                                // The receipt, file transfer and persistence steps below run only
                                // when the mail itself was sent. A false result skips the item
                                // and records it in Msg.
                                bool bN = SendEmailManager.SendEmail(_sendEmail, eItem);//发送邮件
                                // The failure line names the row key, so a row with key K that
                                // fails adds one line 邮件(K)发送失败！ and the loop moves on to the next
                                // row.
                                if (!bN) Msg.AppendLine("邮件(" + item.Key + ")发送失败！");
                                if (!isSuccese) break;
                                if (bN)
                                {
                                    // Transfer, receipt, persistence and the pause run inside the
                                    // transaction helper together with _sendEmail; the second
                                    // delegate given to it disposes this item's submitted files.
                                    FuntionHelper.TxManager.Transaction(_sendEmail, () =>
                                    {
                                        TaskEmailHelper.TransferEmailSubmitFile(eItem, tempFiles);
                                        if (!isSuccese) return;
                                        SendEmailManager.SendReceipt(_sendEmail, eItem);//发送回执
                                        if (!isSuccese) return;
                                        TaskEmailHelper.PersistenceEmailModel(eItem);
                                        // Every row that gets this far waits 5000 ms on the worker
                                        // thread, so three sent rows add at least 15 seconds to
                                        // the run.
                                        Thread.Sleep(5000);
                                        emailModels.Add(eItem);
                                    }, () =>
                                    {
                                        TaskEmailHelper.DisposeSubmitFile(eItem, true);
                                    });
                                }
                            }
                        }
                        break;
                    case "验货":
                        // Same per-row flow as the 进境 case, but over SelectedyscDC with note type
                        // 13.
                        EmailSetModel = EmailManager.GetEmailSetModelByNoteType(13) as NoteEmailSetModel;
                        foreach (var item in SelectedyscDC)
                        {
                            if (item.Value.IsSelect)
                            {
                                var email = new NoteEmailModel();
                                email.Initial();

                                EmailModel eItem = email.ToEmailModel(item.Value, _sendEmail, this, item.Key);
                                if (EmailSetModel != null)
                                {
                                    EmailManager.ConvertWithEmailSetModel(EmailSetModel, eItem);
                                }
                                else
                                {
                                    throw new Exception("邮件模板(" + item.Value.GetType().Name + ")不存在！");
                                }
                                bool bN = SendEmailManager.SendEmail(_sendEmail, eItem);//发送邮件
                                if (!bN) Msg.AppendLine("邮件(" + item.Key + ")发送失败！");
                                if (!isSuccese) break;
                                if (bN)
                                {
                                    FuntionHelper.TxManager.Transaction(_sendEmail, () =>
                                    {
                                        TaskEmailHelper.TransferEmailSubmitFile(eItem, tempFiles);
                                        if (!isSuccese) return;
                                        SendEmailManager.SendReceipt(_sendEmail, eItem);//发送回执
                                        if (!isSuccese) return;
                                        TaskEmailHelper.PersistenceEmailModel(eItem);
                                        Thread.Sleep(5000);
                                        emailModels.Add(eItem);
                                    }, () =>
                                    {
                                        TaskEmailHelper.DisposeSubmitFile(eItem, true);
                                    });
                                }
                            }
                        }
                        break;
                    case "预算汇总":
                        // Same per-row flow over SelectedDC with note type 14.
                        EmailSetModel = EmailManager.GetEmailSetModelByNoteType(14) as NoteEmailSetModel;
                        foreach (var item in SelectedDC)
                        {
                            if (item.Value.IsSelect)
                            {
                                var email = new NoteEmailModel();
                                email.Initial();

                                EmailModel eItem = email.ToEmailModel(item.Value, _sendEmail, this, item.Key);
                                if (EmailSetModel != null)
                                {
                                    EmailManager.ConvertWithEmailSetModel(EmailSetModel, eItem);
                                }
                                else
                                {
                                    throw new Exception("邮件模板(" + item.Value.GetType().Name + ")不存在！");
                                }
                                bool bN = SendEmailManager.SendEmail(_sendEmail, eItem);//发送邮件
                                if (!bN) Msg.AppendLine("邮件(" + item.Key + ")发送失败！");
                                if (!isSuccese) break;
                                if (bN)
                                {
                                    FuntionHelper.TxManager.Transaction(_sendEmail, () =>
                                    {
                                        TaskEmailHelper.TransferEmailSubmitFile(eItem, tempFiles);
                                        if (!isSuccese) return;
                                        SendEmailManager.SendReceipt(_sendEmail, eItem);//发送回执
                                        if (!isSuccese) return;
                                        TaskEmailHelper.PersistenceEmailModel(eItem);
                                        Thread.Sleep(5000);
                                        emailModels.Add(eItem);
                                    }, () =>
                                    {
                                        TaskEmailHelper.DisposeSubmitFile(eItem, true);
                                    });
                                }
                            }
                        }
                        break;
                    case "检查":
                        // Same per-row flow over SelectedYscHzdDC with note type 15.
                        EmailSetModel = EmailManager.GetEmailSetModelByNoteType(15) as NoteEmailSetModel;
                        foreach (var item in SelectedYscHzdDC)
                        {
                            if (item.Value.IsSelect)
                            {
                                var email = new NoteEmailModel();
                                email.Initial();

                                EmailModel eItem = email.ToEmailModel(item.Value, _sendEmail, this, item.Key);
                                if (EmailSetModel != null)
                                {
                                    EmailManager.ConvertWithEmailSetModel(EmailSetModel, eItem);
                                }
                                else
                                {
                                    throw new Exception("邮件模板(" + item.Value.GetType().Name + ")不存在！");
                                }
                                bool bN = SendEmailManager.SendEmail(_sendEmail, eItem);//发送邮件
                                if (!bN) Msg.AppendLine("邮件(" + item.Key + ")发送失败！");
                                if (!isSuccese) break;
                                if (bN)
                                {
                                    FuntionHelper.TxManager.Transaction(_sendEmail, () =>
                                    {
                                        TaskEmailHelper.TransferEmailSubmitFile(eItem, tempFiles);
                                        if (!isSuccese) return;
                                        SendEmailManager.SendReceipt(_sendEmail, eItem);//发送回执
                                        if (!isSuccese) return;
                                        TaskEmailHelper.PersistenceEmailModel(eItem);
                                        Thread.Sleep(5000);
                                        emailModels.Add(eItem);
                                    }, () =>
                                    {
                                        TaskEmailHelper.DisposeSubmitFile(eItem, true);
                                    });
                                }
                            }
                        }

                        break;
                    default:
                        break;
                }

            }).ContinueWith(s =>
            {
                // The continuation runs whether the task finished or faulted. A fault carries an
                // AggregateException whose inner messages are joined with line breaks and appended
                // after any send-failure lines.
                if (s.Exception != null)
                {
                    var aa = s.Exception as AggregateException;
                    Msg.Append(string.Join("\r\n", aa.InnerExceptions.Select(a => a.Message).ToArray()));
                }
                // The shared settings object is flushed and disposed only here, after every send
                // and receipt on the task has finished.
                _sendEmail.Flush();
                _sendEmail.Dispose();
                // The message box must be shown on the UI thread. Invoke is synchronous, so the
                // cleanup and the WaitImgEmail reset below wait until the user closes it.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // For example, with two rows sent and one failed, Msg holds a single line
                    // naming the failed key and that line is shown. 发送成功 appears only when nothing
                    // failed and nothing threw.
                    if (Msg.Length == 0)
                    {
                        ETRIMP_MessageBoxWPF.Show(null, "发送成功！", ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    }
                    else
                    {
                        ETRIMP_MessageBoxWPF.Show(null, Msg.ToString(), ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                    }
                }));
                if (tempFiles != null)
                {
                    try
                    {
                        // The scratch folder's files go first, then the emptied folder. Errors in
                        // this cleanup are ignored, so WaitImgEmail is still reset.
                        FileHelper.DeleteFile(tempFiles, true);
                        FileHelper.DeleteEmptyFolder(tempFiles);
                    }
                    catch (Exception ex){}
                }
                // This reset runs on the worker thread, not through the dispatcher.
                WaitImgEmail = false;
            });
        }

    }
}
