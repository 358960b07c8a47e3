/*
 * Command handlers for the exemption tax view model: each one picks the record to act on, calls
 * the platform processing service or opens a modal window, and sends its screen updates to the UI
 * thread through the application dispatcher. Updates posted with BeginInvoke run on the UI thread
 * in the order they were posted, so wait, result and end-of-wait actions appear in sequence. The
 * handlers share currentRecord, which some of them refresh from SelectedDataItem before use.
 * Printing is a chain: GetGDUrlPrint navigates to a URL, the browser's DocumentCompleted handler
 * starts a thread, and that thread posts a screenshot after a delay.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows;
using ElraDor.WPFWindow;
using System.Threading;
using System.Threading.Tasks;
using Entities.YCSBEntities;


namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel : ObservableObject
    {
        /// <summary>
        /// 申单小图标单击查询
        /// </summary>
        private void Cmd_XiaodanLook()
        {
            WebCommAddEntity webCommAdd = null;
            // The wait indicator is only queued here; the 80 ms sleep then blocks the calling
            // thread before the service request is built.
            App.Current.Dispatcher.BeginInvoke(new Action(BeginIconQueryWait));
            Thread.Sleep(80);

            try
            {
                // When the tax API web service is unavailable, nothing is sent and the method
                // posts no further UI actions.
                if (App.HasTaxAPIWebService())
                {
                    Dictionary<string, object> resultreceipt;

                    webCommAdd = new WebCommAddEntity();
                    webCommAdd.Method = "querydqdeclaresb";
                    webCommAdd.UnitID = GlobalSystemParam.XTTSAISettings.qyId.Trim();
                    // UnitID keeps the whole trimmed qyId, while UnitIDList splits it on commas
                    // without trimming each entry, so "A, B" gives "A" and " B".
                    webCommAdd.UnitIDList = GlobalSystemParam.XTTSAISettings.qyId.Split(',');
                    webCommAdd.RandomNum = currentRecord.WDDID;
                    webCommAdd.MsgType = currentRecord.MSG_TYPE;
                    webCommAdd.Code = CommonEnum.SelnoLixAIMsgCode.kjgsqdcx.ToString();
                    webCommAdd.Info = "通知嘻嘻小图标回执";//UI线程推送消息
                    webCommAdd.Wddh = currentRecord.WDDH;
                    resultreceipt = _platformProcessing.XtaiInstantMessaging("postMultipleUserOrder", webCommAdd);
                    // Success depends only on whether the reply has a "result" key; the value
                    // under that key is not checked.
                    if (resultreceipt.ContainsKey("result"))
                    {
                        App.Current.Dispatcher.BeginInvoke(new Action(ShowIconQuerySucceeded));
                    }
                    else
                    {
                        App.Current.Dispatcher.BeginInvoke(new Action(ShowIconQueryFailed));
                    }
                    // This is posted after the success or failure message, so the wait ends after
                    // that message has been queued.
                    App.Current.Dispatcher.BeginInvoke(new Action(EndIconQueryWait));
                }
            }
            catch (Exception ex)
            {
                // The message box is shown on this thread; the error end-wait and the requery are
                // queued afterwards, in that order.
                ex.ShowTipMsgBox("获取测试化自动申报链接项失败。失败原因：");
                App.Current.Dispatcher.BeginInvoke(new Action(EndIconQueryWaitOnError));
                App.Current.Dispatcher.BeginInvoke(new Action(RequeryAfterIconQueryError));
            }
        }

        /// <summary>
        /// 海关申报返回
        /// </summary>
        private void Cmd_GDQuery()
        {
            App.Current.Dispatcher.BeginInvoke(new Action(BeginDeclarationReturnWait));
            Thread.Sleep(80);

            try
            {
                // The closure carries this view model and the service result into the dispatcher
                // action, so the UI thread sees the same dictionary.
                DeclareResultClosure queryResult = new DeclareResultClosure();
                queryResult.Owner = this;
                queryResult.Result = new Dictionary<string, object>();
                // The exact message type "changluSp" selects the changluSp upload mode; any other
                // value, including null, selects MDTQuery.
                if (currentRecord.MSG_TYPE == "changluSp")
                {
                    queryResult.Result = _platformProcessing.DQUploadSbData(currentRecord.WDDID.ToString(), CommonEnum.UploadEnum.changluSp.ToString());
                }
                else
                {
                    queryResult.Result = _platformProcessing.DQUploadSbData(currentRecord.WDDID.ToString(), CommonEnum.UploadEnum.MDTQuery.ToString());
                }

                if (queryResult.Result.ContainsKey("result"))
                {
                    // On success the closure both ends the wait and shows the result, which is why
                    // no separate end-wait is posted here.
                    App.Current.Dispatcher.BeginInvoke(new Action(queryResult.EndWaitAndShowResult));
                }
                else
                {
                    App.Current.Dispatcher.BeginInvoke(new Action(ShowDeclarationReturnFailed));
                }
            }
            catch (Exception ex)
            {
                ex.ShowTipMsgBox("海关申报返回失败。失败原因：");
                App.Current.Dispatcher.BeginInvoke(new Action(EndDeclarationReturnWait));
                App.Current.Dispatcher.BeginInvoke(new Action(RequeryAfterDeclarationReturn));
            }
        }

        public void GetGDUrlPrint()
        {
            App.Current.Dispatcher.BeginInvoke(new Action(BeginScreenshotPrintWait));

            try
            {
                PrintUrlClosure printUrl = new PrintUrlClosure();
                printUrl.Owner = this;
                printUrl.Url = GlobalSystemParam.GDPrintUrl;
                printUrl.Url = string.Format(printUrl.Url, GlobalSystemParam.Token)
                    .Replace("OLD_1", "NEW_1")
                    .Replace("OLD_2", "NEW_2")
                    .Replace("OLD_3", "NEW_3")
                    .Replace("OLD_4", "NEW_4")
                    .Replace("OLD_5", "NEW_5")
                    .Replace("OLD_6", "NEW_6");
                printUrl.Url = string.Concat(GlobalSystemParam.GDPrintServer, printUrl.Url);

                // Navigation is queued on the UI thread, and the browser's DocumentCompleted event
                // later leads to ddd.
                App.Current.Dispatcher.BeginInvoke(new Action(printUrl.Navigate));
            }
            catch (Exception ex)
            {
                ex.ShowTipMsgBox("海关申报返回失败。失败原因：");
            }
        }

        private void wb1_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // Each completed document load starts a separate thread, so several loads lead to
            // several delayed screenshots.
            System.Threading.Thread thread = new System.Threading.Thread(ddd);

            thread.Start();
        }

        public void ddd()
        {
            try
            {
                // The 20-second wait happens on the worker thread, and only the screenshot is
                // posted to the UI thread.
                Thread.Sleep(20000);

                App.Current.Dispatcher.BeginInvoke(new Action(PrintScreenshot));
            }
            catch (Exception ex)
            {
                ex.ShowTipMsgBox("海关申报返回失败。失败原因：");
            }
        }

        private void Cmd_Execute()
        {
            RunOnlineQuery();
        }

        private void Cmd_ConfirmDeclaration()
        {
            // A current selection replaces currentRecord; with no selection, the record used
            // earlier stays in place.
            if (SelectedDataItem != null)
            {
                currentRecord = SelectedDataItem;
            }
            if (currentRecord == null)
            {
                return;
            }

            if (App.HasTaxAPIWebService())
            {
                WinConfirmDeclaration winConfirmDeclaration = new WinConfirmDeclaration();
                ((WinConfirmDeclarationViewModel)winConfirmDeclaration.DataContext).SelectedDataItem = currentRecord;
                // MDTQuery refreshes only when the dialog returns true; false or null skip it.
                if (winConfirmDeclaration.ShowDialog() == true)
                {
                    MDTQuery();
                }
            }
            else
            {
                bool? result = ETRIMP_MessageBoxWPF.Show((MahApps.Metro.Controls.MetroWindow)null, "确定继续吗？",
                    ETRIMP_MessageBoxCaption.Tip, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
                if (result == true)
                {
                    // After the user confirms with OK, the declaration without the tax API runs on
                    // a thread-pool task.
                    Task.Factory.StartNew(new Action(() => DeclareWithoutTaxApi()));
                }
            }
        }

        /// <summary>
        /// 小图标回执单查
        /// </summary>
        private void Cmd_XiaodanReceiptLook()
        {
            // EnsureCurrentRecord gates both calls, which run in order: the icon receipt query
            // first, then the online query.
            if (EnsureCurrentRecord())
            {
                RunXiaodanLook();
                MDTOnlineQuery();
            }
        }

        /// <summary>
        /// 发送海关回执单查请求
        /// </summary>
        private void Cmd_GDQueryhzdsend()
        {
            if (EnsureCurrentRecord())
            {
                // Same gate as the receipt look-up; the declaration return query runs before the
                // MDTQuery refresh.
                RunGDQuery();
                MDTQuery();
            }
        }

        /// <summary>
        /// 海关回执单查
        /// </summary>
        private void Cmd_GDQueryhzd()
        {
            MDTQuery();
        }

        private static void Cmd_YZQFK()
        {
            try
            {
                WinYZQFK win = new WinYZQFK();
                // The owner is the currently active window, or null when no window is active.
                win.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(r => r.IsActive);
                ((WinYZQFKViewModel)win.DataContext).TheYzqFkTypeEnum = CommonEnum.YZQFKTypeEnum.放行指令;
                ((WinYZQFKViewModel)win.DataContext).Initial();
                ((WinYZQFKViewModel)win.DataContext).YZQFK();

                win.ShowDialog();
            }
            catch (Exception ex)
            {
                ex.ShowTipMsgBox("易仓放行指令窗口打开失败。失败原因：");
            }
        }

        /// <summary>
        /// 海关单证上传
        /// </summary>
        private void Cmd_GDSeafiledUpload()
        {
            try
            {
                WinSignUpload signUpload = new WinSignUpload();
                // The dialog's view model receives SbYm and loads its data before the window is
                // shown.
                signUpload.Owner = App.Current.Windows.Cast<Window>().FirstOrDefault(r => r.IsActive);

                ((WinSignUploadViewModel)signUpload.DataContext).sbym = this.SbYm;
                ((WinSignUploadViewModel)signUpload.DataContext).LoadData();

                signUpload.ShowDialog();

                // MDTQuery runs once the dialog closes, whatever the dialog result.
                MDTQuery();
            }
            catch (Exception ex)
            {
                ex.ShowTipMsgBox("海关单证上传返回失败。失败原因：");
            }
        }

        private void Cmd_StartTask()
        {
            if (SelectedDataItem != null)
            {
                currentRecord = SelectedDataItem;
            }
            // Same record choice as Cmd_ConfirmDeclaration; the exemption work then runs on a
            // background task, so this handler returns at once.
            if (currentRecord != null)
            {
                Task.Factory.StartNew(new Action(() => RunUnitedAgentExemptionTax()));
            }
        }
    }
}
