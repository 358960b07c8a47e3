/*
 * Builds email models from a temporary folder, then sends them on a background task and deletes
 * that folder. Afterwards it shows a lower-right notification on the UI thread with the outcome
 * and any collected message text. While the work runs, WaitImgEmail stays true.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.Helper;
using LannoRel.Model;
using System.Windows.Controls;
using ElraDor;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using CylaVio;
using ETRIMP_BusinessLogic;
using Entities;
using System.Data.SqlClient;
using System.Data.Common;
using EvmeBex;
namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationQueryViewModel : ObservableObject
    {
        #region 发送邮件
        /// <summary>
        /// 发送邮
        /// </summary>
        public void SendEmail()
        {
            // The processor's TempFilesPath is the folder that CreateEmailModel and CallDoSend
            // use, and it is deleted once sending ends.
            var _sendEmail = new SendEmailProcessing(CommonHelper.Temp);
            bool isSuccese = false;
            string tempFiles = _sendEmail.TempFilesPath;
            var emailModels = CreateEmailModel(tempFiles);
            // Msg is shared by the background task and the continuation, and its text becomes
            // ExplainText on failure.
            StringBuilder Msg = new StringBuilder();
            WaitImgEmail = true;

            Task.Factory.StartNew(() => 
            { 
                isSuccese = CallDoSend(tempFiles, emailModels, Msg);
                // Send runs only if CallDoSend succeeded and there is at least one model; with
                // zero models, CallDoSend's result alone decides success.
                if ((isSuccese) && (emailModels.Count > 0))
                {
                    isSuccese = _sendEmail.Send(emailModels, Msg);
                }
                try
                {
                    // Deletes recursively, and exceptions are swallowed so a cleanup failure never
                    // changes isSuccese.
                    Directory.Delete(tempFiles, true);
                }
                catch (Exception ex)
                { }
            }).ContinueWith(task =>
            {
                // The continuation is not on the UI thread, so the window is created through the
                // dispatcher.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    WinLowerRightMsg win = null;
                    LowerRightMsgViewModel vm;
                    if (isSuccese)
                    {
                        win = new WinLowerRightMsg(true);
                        vm = (LowerRightMsgViewModel)win.DataContext;
                        vm.Title = "提示！";
                        vm.Text = "发送成功!";
                    }
                    else
                    {
                        // The window's constructor argument depends on whether any message text
                        // was collected.
                        if (Msg.Length > 0)
                        {
                            win = new WinLowerRightMsg(false);
                        }
                        else
                        {
                            win = new WinLowerRightMsg(true);
                        }
                        vm = (LowerRightMsgViewModel)win.DataContext;
                        vm.Title = "提示！";
                        vm.Text = "发送失败!";
                        vm.IsEnableClick = false;
                        vm.ShowState = ShowState.Hide;
                        vm.ExplainText = Msg.ToString();
                    }
                    WaitImgEmail = false;
                    win.Show();
                }));
            });
        }
        #endregion 发送邮件
    }
}
