/*
 * Handles the export, email and print commands of the risk-warning notice views, and picks its
 * behaviour from the MenuTag string. Export and email first count the entries in the selected-item
 * dictionary that belongs to the current tag. They stop with a message when that count is zero.
 * Export then opens an RCDataExport window, or hands the notice tag to ExportData. Email checks
 * the SMTP settings, rebuilds a temp folder and sends on a background task whose continuation
 * returns to the caller's synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using System.Security.Cryptography;
using Entities;
using Entities.WM;
using Entities.WM.RiskControlEntities;
using Entities.MatchingDocuments;
using ETRIMP_ControlLibrary;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;
using DDIT.OnlineDeclare;
using ETRIMP_IntegrationPlatWPF;
using ETRIMP_IntegrationPlatWPF.RiskControl.View;
using CylaVio;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.RiskControl.eMail;
using System.Timers;
namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
        /// <summary>
        /// 风险预警处置通知单（类继承了viewmodel父类）
        /// </summary>
    public partial class InvoiceNotificationViewModel:RCBaseViewModel
    {
        /// <summary>
        /// Only the four invoice tags are checked for an empty selection. The "wpf_yjcz_tzd" tag
        /// goes straight to ExportData with count still 0, and a tag not listed here falls through
        /// every branch and does nothing.
        /// </summary>
        private void ExportComm(object obj)
        {
            int count = 0;

            if (MenuTag == "wpf_yjcz_invoice_cs" || MenuTag == "wpf_yjcz_invoice" || MenuTag == "wpf_yjcs_invoice_cs" || MenuTag == "wpf_yjcs_invoice")
            {
                if (MenuTag == "wpf_yjcz_invoice") count = SelectedDC.Count;
                else if (MenuTag == "wpf_yjcz_invoice_cs") count = SelectedyscDC.Count;
                else if (MenuTag == "wpf_yjcs_invoice_cs") count = (int)SelectedYscHzdDC.Count;
                else if (MenuTag == "wpf_yjcs_invoice") count = SelectedDC.Count;

                if (count == 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show("未选定任何数据(请点击选择项左边的空白处)。");
                    return;
                }
            }

            if (MenuTag == "wpf_yjcz_invoice_cs")
            {
                RCDataExport win = new RCDataExport();
                // obj is expected to be the calling window; for any other object the as cast gives
                // null and the export window opens without an owner.
                win.Owner = obj as System.Windows.Window;
                ((RCDataExportViewModel)win.DataContext).WPF_DataExport(count, true, IsExpand, null, win);

                return;
            }


            if (MenuTag == "wpf_yjcz_invoice")
            {
                RCDataExport win = new RCDataExport();
                win.Owner = obj as System.Windows.Window;
                ((RCDataExportViewModel)win.DataContext).WPF_DataExport(count, true, IsExpand, null, win);

                return;
            }

            if (MenuTag == "wpf_yjcz_tzd")
            {
                ExportData(obj);

                return;
            }

            // The three invoice branches make the same call with the count worked out above, so 5
            // rows selected under "wpf_yjcs_invoice" gives WPF_DataExport(5, true, IsExpand, null,
            // win).
            if (MenuTag == "wpf_yjcs_invoice_cs" || MenuTag == "wpf_yjcs_invoice")
            {
                RCDataExport win = new RCDataExport();
                win.Owner = obj as System.Windows.Window;
                ((RCDataExportViewModel)win.DataContext).WPF_DataExport(count, true, IsExpand, null, win);

                return;
            }
        }
        /// <summary>
        /// 发送电子邮件
        /// </summary>
        private void SendMail()
        {
         
                int count = 0;

                // Unlike ExportComm, a tag outside these four leaves count at 0, so the message
                // below blocks emailing from any other menu.
                if (MenuTag == "wpf_yjcz_invoice_cs" || MenuTag == "wpf_yjcz_invoice" || MenuTag == "wpf_yjcs_invoice_cs" || MenuTag == "wpf_yjcs_invoice")
                {
                    if (MenuTag == "wpf_yjcz_invoice") count = SelectedDC.Count;
                    else if (MenuTag == "wpf_yjcz_invoice_cs") count = SelectedyscDC.Count;
                    else if (MenuTag == "wpf_yjcs_invoice_cs") count = SelectedYscHzdDC.Count;
                    else if (MenuTag == "wpf_yjcs_invoice") count = SelectedDC.Count;
                }

                //如果没有选定项，则弹出提示消息
                if (count <= 0)
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show("未选定任何数据(请点击选择项左边的空白处)。");
                    return;
                }

                bool? result = ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show("确定要发送电子邮件？", ETRIMP_MessageBoxCaption.Information, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
                // Only an explicit false from the dialog cancels; a null result carries on to
                // sending.
                if (result == false) return;

            SendEmailBusiness bizSendEmail = new SendEmailBusiness(1);

                // All four mail settings must be non-empty. The check runs before the busy flag is
                // raised, so returning here leaves WaitImgEmail untouched.
                if (string.IsNullOrEmpty(bizSendEmail.SmtpServer) || string.IsNullOrEmpty(bizSendEmail.SenderAddress) || string.IsNullOrEmpty(bizSendEmail.SenderPassword) || string.IsNullOrEmpty(bizSendEmail.SmtpPort))
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show("未设定发送电邮地址，请先在基础数据-》系统邮箱设定中配置。");
                    return;
                }

                Boolean isCheck = true;
                // The flag is set before the folder work and cleared only in the continuation, so
                // the busy indicator covers preparation and the whole send.
                WaitImgEmail = true;
                string tempPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EmailTemp");
                List<SendEmailModel> ssList = new List<SendEmailModel>();

                // The folder is emptied by deleting and recreating it. If either step throws, the
                // error is swallowed and sending still goes ahead with whatever folder state is
                // left.
                if (Directory.Exists(tempPath))
                {
                    try
                    {
                        Directory.Delete(tempPath, true);
                        Directory.CreateDirectory(tempPath);
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    Directory.CreateDirectory(tempPath);
                }

                StringBuilder Msg = new StringBuilder();

            // Only the "wpf_yjcz_invoice" menu sends the kp_tzd selection from SelectedDC; the yjcz
            // check menu sends SelectedyscDC, and every other menu sends SelectedYscHzdDC.
            Action action = delegate
                {
                    // These tests lower-case MenuTag, whereas the count above compares it exactly
                    // as written.
                    if (MenuTag.ToLower() == "wpf_yjcz_invoice")
                    {
                        // The output directory is read from the configuration inside the task, on
                        // the background thread.
                        ssList = bizSendEmail.DoBusiness<kp_tzd>(Isbatch: false, SelectedData: SelectedDC.Values.ToList(), FilePath: (string)((ConfigurationModel)FormsDataOfflefix.WPFGetConfigInfo()).DirectoryName, Sender: "120");
                    }
                    else if (MenuTag.ToLower() == "wpf_yjcz_invoice_cs")
                    {
                        ssList = bizSendEmail.DoBusiness<kp_tzd>(Isbatch: false, SelectedData: SelectedyscDC.Values.Cast<ParentClass>().ToList(), FilePath: (string)((ConfigurationModel)FormsDataOfflefix.WPFGetConfigInfo()).DirectoryName, Sender: "120");
                    }
                    else
                    {
                        ssList = bizSendEmail.DoBusiness<ParentClass>(Isbatch: false, SelectedData: SelectedYscHzdDC.Values.ToList(), FilePath: (string)((ConfigurationModel)FormsDataOfflefix.WPFGetConfigInfo()).DirectoryName, Sender: "120");
                    }
                };
            // The work runs on a background task and this method returns at once; the continuation
            // drops the business object, clears the busy indicator and reports a failure, so ssList
            // and Msg are not read here after sending.
            Task fask = Task.Factory.StartNew(action).ContinueWith(t =>
            {
                // The continuation runs on the synchronization context captured when SendMail ran,
                // so SendMail must be called from the UI thread for the flag and message box to be
                // updated there.
                bizSendEmail = null;
                WaitImgEmail = false;
                if (t.IsFaulted && t.Exception != null)
                {
                    // GetBaseException unwraps the AggregateException, so the message shows the
                    // innermost error raised by DoBusiness.
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show("发送电子邮件失败：" + t.Exception.GetBaseException().Message);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());

        }

        private void ExportSelectedTzd()
        {
                // With no current item nothing is exported; a current item that is not a kp_tzd
                // makes the cast below throw.
                if (SelectItem != null)
                {
                    kp_tzd selectTz = (kp_tzd)SelectItem;

                    // Only the notice's bgd_no is passed on, and GetTzdData does the lookup and
                    // export from it.
                    GetTzdData(selectTz.bgd_no);
                }
        }
        private void PrintSelectedTzd()
        {
            // No selection check is made here; PrintTzd is called whatever the current item is.
            PrintTzd();
        }
    }
}
