/*
 * Sends invoice notification emails and submits invoice data in the background, showing progress
 * and result toasts in the lower right of the screen. For email, a recipient list is loaded from
 * an XML report under the application folder and sent on a task. A continuation then reports
 * success or failure, using details collected in a shared StringBuilder. Submission starts from a
 * button on its own thread, and WaitImg blocks a second click while it runs. It picks one action
 * by flag priority and then reloads the query. Every UI change goes through Dispatcher.Invoke
 * because the work runs off the UI thread.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ETRIMP_IntegrationPlatWPF.RiskControl.eMail;
using ElraDor.ViewModel;
using System.Collections.Generic;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{

    /// <summary>
    /// 发票超时通知
    /// </summary>
    public partial class InvoiceNotificationViewModel : RCBaseViewModel
    {
        /// <summary>
        /// Application base folder; report paths are built by plain string concatenation, so this
        /// value is expected to end with a path separator.
        /// </summary>
        string dir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Shows the "sending" toast; Dispatcher.Invoke blocks the caller until the window has been
        /// shown on the UI thread.
        /// </summary>
        void RunMsg()
        {
            Action action =
            delegate()
            {
                ElraDor.WPFWindow.WinLowerRightMsg WinMsg;
                LowerRightMsgViewModel msg;
                msg = new ElraDor.ViewModel.LowerRightMsgViewModel();
            
                msg.Title = "发送邮件";
                msg.Text = "正在发送。。。。。";
                WinMsg = new ElraDor.WPFWindow.WinLowerRightMsg(true);

                WinMsg.DataContext = msg;
                msg.ShowState = ElraDor.ViewModel.ShowState.Show;
                WinMsg.Show();
            };
            System.Windows.Application.Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        public void EventExportYunYing()
        {
            string filepath = dir + "Reports\\PayInvoice.xml";
            SendEmailBusiness sendEmailBLL = new SendEmailBusiness();
            List<SendEmailModel> listSendEmailModel = new List<SendEmailModel>();
            StringBuilder Msg = new StringBuilder();
            // Result flag written by the worker task and read by its continuation. It stays false
            // if loading or sending throws, because ContinueWith without options runs whether or
            // not the task faulted.
            bool iDa = false;

            RunMsg();

            System.Threading.Tasks.Task.Factory.StartNew(
                delegate
                {
                    iDa = LoadSendEmailList(filepath, listSendEmailModel, Msg);
                    // A successful load that yields an empty list leaves iDa true, so the success
                    // toast is shown although nothing was sent.
                    if (iDa) //发送邮件配置验证
                    {
                        if (listSendEmailModel.Count > 0)
                        {
                            //发送邮件功能
                            iDa = sendEmailBLL.Send(listSendEmailModel, Msg);
                        }
                    }
                    // Any exception from this cleanup is swallowed, so it cannot change the result
                    // that the continuation reports.
                    try
                    {
                        System.IO.Directory.Delete(filepath, true);
                    }
                    catch (Exception) { }
                }).ContinueWith(
                delegate(Task task)
                {
                    //关闭运行提示
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(
                    delegate
                    {
                        ElraDor.WPFWindow.WinLowerRightMsg WinMsg = null;

                        ElraDor.ViewModel.LowerRightMsgViewModel msg;

                        // The window's DataContext is cast to LowerRightMsgViewModel, so this
                        // relies on the window constructor supplying that view model.
                        if (iDa)
                        {
                            WinMsg = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                            msg = (ElraDor.ViewModel.LowerRightMsgViewModel)WinMsg.DataContext;

                            msg.Title = "发送邮件";
                            msg.Text = "邮件发送成功！";
                        }
                        else
                        {
                            // On failure, the window is opened with false when messages were
                            // collected and with true when none were. Either way, the detail panel
                            // shows the Msg text, which may be empty.
                            if (Msg.Length > 0)
                            {
                                WinMsg = new ElraDor.WPFWindow.WinLowerRightMsg(false);
                            }
                            else
                            {
                                WinMsg = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                            }
                            msg = (ElraDor.ViewModel.LowerRightMsgViewModel)WinMsg.DataContext;

                            msg.Title = "发送邮件";
                            msg.Text = "邮件发送失败！";
                            msg.IsEnableClick = false;
                            msg.ShowState = ElraDor.ViewModel.ShowState.ShowDetail;
                            msg.Detail = Msg.ToString();
                        }
                        // The email busy flag is cleared only after the outcome is known, on the
                        // UI thread.
                        this.WaitImgEmail = false;
                        WinMsg.Show();
                    }), new object[0]);
                });

        }

        /// <summary>
        /// 入口是提交按钮
        /// </summary>
        public void EventButtonClickTiJiaoYiYunChangEx()
        {

            // Reentry guard, so a click is ignored while a submission is still running.
            if (WaitImg)
                return;


            // Set before the thread starts so that the guard is already closed when this handler
            // returns.
            WaitImg = true;

            Thread RunthreadExplre = new Thread(SubmitDatas);
            RunthreadExplre.Start();

        }

        /// <summary>
        /// 显示运行提示
        /// </summary>
        static void ShowSubmitMsg()
        {
            // The toast disables clicking while processing runs; the method is static because it
            // uses no instance state.
            Action action =
            delegate()
            {
                ElraDor.WPFWindow.WinLowerRightMsg WinMsg;
                LowerRightMsgViewModel msg;
                WinMsg = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                msg = new ElraDor.ViewModel.LowerRightMsgViewModel();

                msg.Text = "正在处理。。。";
                msg.Title = "提示";
                msg.ShowState = ElraDor.ViewModel.ShowState.Show;
                msg.IsEnableClick = false;
                WinMsg.DataContext = msg;
                WinMsg.Show();
            };
            System.Windows.Application.Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// 设置等待状态
        /// </summary>
        void SetWaitImg(bool value)
        {
            // Blocks the worker thread until WaitImg has been set on the UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(
            delegate
            {
                WaitImg = value;
            }));
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        void RefreshData()
        {
            // QueryData runs on the UI thread after checkboxes are cleared; WaitImg is reset
            // first, so the busy state ends before reloading.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(
            delegate
            {
                WaitImg = false;
                ClearCheckBox();
                QueryData();
            }));
        }

        /// <summary>
        /// 提交数据
        /// </summary>
        public void SubmitDatas()
        {
            try
            {

                // Flags are checked in priority order: all documents, then single document, then
                // timeout. Only the first true flag's branch runs, and the timeout branch does not
                // set the busy state again.
                if (IsCreateallDoc)
                {
                    SetWaitImg(true);
                    ShowSubmitMsg();
                    RefreshData();
                }
                else
                {

                    if (IsCreateDoc)
                    {
                        SetWaitImg(true);
                        ShowSubmitMsg();
                        RefreshData();
                    }
                    else
                    {

                        if (IsTimeout)
                        {
                            ShowSubmitMsg();
                            RefreshData();
                        }
                    }
                }
                // Always releases the busy state, even when no flag was set or RefreshData has
                // already cleared it.
                SetWaitImg(false);
            }
            catch (Exception ex)
            {
                // On any exception the busy state is released first so the button works again. The
                // full exception text is then shown in an error box on the UI thread.
                SetWaitImg(false);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(
                delegate
                {
                    ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, ex.ToString(), ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.错误, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Error, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                }));
            }
        }
    }

}
