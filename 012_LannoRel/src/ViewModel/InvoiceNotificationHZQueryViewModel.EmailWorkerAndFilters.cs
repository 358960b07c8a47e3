/*
 * Background workers and match predicates for the invoice notification query view model.
 * SendEmailWorker prepares attachments in a temporary folder, sends the emails, deletes the folder
 * and then reports the outcome on the UI thread. SelectedRecordsWorker builds SQL from the keys in
 * owner.SelectedDC, runs it through owner._bizDataLogic, and marshals busy flags, messages and
 * errors back through Application.Current.Dispatcher. Both workers take their inputs and keep
 * their results in public fields, which must be set before a work method runs, and they reach back
 * into owner for shared state such as SelectedDC, WaitImg and WaitImgEmail.
 */
using Entities;
using Entities.WM.RiskControlEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using LannoRel.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZQueryViewModel : ObservableObject
    {
        private sealed class SendEmailWorker
        {
            public SendEmailProcessing _sendEmail;
            public bool isSuccese;
            public string tempFiles;
            public List<EmailModel> emailModels;
            public StringBuilder Msg;
            public InvoiceNotificationHZQueryViewModel owner;

            /// <summary>
            /// The Task parameter matches a continuation signature and is ignored. The result
            /// window must be created on the UI thread, so the call is marshalled with a
            /// synchronous Invoke.
            /// </summary>
            public void OnSendEmailCompleted(Task task)
            {
                Application.Current.Dispatcher.Invoke(new Action(ShowSendEmailResult), new object[0]);
            }

            public void SendEmail()
            {
                // If preparation succeeds but emailModels is empty, no send happens and isSuccese
                // stays true, so the success message is still shown.
                isSuccese = owner.PrepareEmailAttachments(tempFiles, emailModels, Msg);
                if (isSuccese && emailModels.Count > 0)
                {
                    isSuccese = _sendEmail.Send(emailModels, Msg);
                }
                // The temporary folder is deleted recursively whether preparation or sending
                // succeeded. A failed delete is swallowed so that it cannot overturn the result
                // already in isSuccese.
                try
                {
                    Directory.Delete(tempFiles, true);
                }
                catch (Exception)
                {
                }
            }

            public void ShowSendEmailResult()
            {
                WinLowerRightMsg msgWin;
                if (!isSuccese)
                {
                    // The constructor argument depends only on whether Msg has text. In both cases
                    // the window is shown in the Error state with Msg as its explanation.
                    if (Msg.Length > 0)
                    {
                        msgWin = new WinLowerRightMsg(false);
                    }
                    else
                    {
                        msgWin = new WinLowerRightMsg(true);
                    }
                    LowerRightMsgViewModel msgVM = (LowerRightMsgViewModel)msgWin.DataContext;
                    msgVM.Title = "";
                    msgVM.Text = "";
                    msgVM.IsEnableClick = false;
                    msgVM.ShowState = ShowState.Error;
                    msgVM.ExplainText = Msg.ToString();
                }
                else
                {
                    msgWin = new WinLowerRightMsg(true);
                    LowerRightMsgViewModel msgVM = (LowerRightMsgViewModel)msgWin.DataContext;
                    msgVM.Title = "";
                    msgVM.Text = "";
                }
                // The email busy flag is cleared before the window appears, on success and failure
                // alike.
                owner.WaitImgEmail = false;
                msgWin.Show();
            }
        }

        private sealed class KpTzdGoodsFilter
        {
            public string nsrmc;

            /// <summary>
            /// Matches items whose nsrmc equals the stored value by ordinary string equality, so a
            /// null stored value matches only null.
            /// </summary>
            public bool IsSameTaxpayer(Kp_Tzd_Ghs i)
            {
                return i.nsrmc == nsrmc;
            }
        }

        private sealed class KpTzdGoodsVMFilter
        {
            public string nsrmc;

            public bool IsSameTaxpayer(Kp_Tzd_Ghs i)
            {
                return i.nsrmc == nsrmc;
            }
        }

        private sealed partial class SelectedRecordsWorker
        {
            public List<string> list;
            public StringBuilder str;
            public string whereSql;
            public InvoiceNotificationHZQueryViewModel owner;

            public void ProcessSelectedWithCheck()
            {
                try
                {
                    StatusErrorContext errorContext = new StatusErrorContext();
                    errorContext.owner = this;
                    errorContext.errorText = new StringBuilder();
                    // The cast to kp_tzd throws for any other ParentClass value, and the outer
                    // catch turns that into OnCheckedProcessError.
                    foreach (KeyValuePair<string, ParentClass> item in owner.SelectedDC)
                    {
                        str.Append(string.Format("", item.Key));
                        kp_tzd record = (kp_tzd)item.Value;
                        if (record.zt != "")
                        {
                            continue;
                        }
                        errorContext.errorText.Append(string.Format("", record.kp_tzd_code));
                    }
                    // If any record failed the zt check, its errors are shown and no SQL runs.
                    if (errorContext.errorText.Length > 0)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(errorContext.ShowStatusError), new object[0]);
                    }
                    else
                    {
                        // Waiting on the dispatcher operation makes sure WaitImg is already set
                        // before the database work starts.
                        Application.Current.Dispatcher.BeginInvoke(new Action(ShowWaiting), new object[0]).Wait();
                        Thread.Sleep(80);
                        // Remove shortens str in place, so the second statement also gets the
                        // shortened text. If str is empty, Remove(-1, 1) throws and the catch
                        // reports the error.
                        list.Add(owner._bizDataLogic.GetUserDefineSql("", "", str.Remove(str.Length - 1, 1).ToString()));
                        list.Add(owner._bizDataLogic.GetUserDefineSql("", "", str.ToString()));
                        bool success = owner._bizDataLogic.UserDefineExecute(list);
                        if (success)
                        {
                            // Invoke is synchronous, so ShowProcessedMessage reads
                            // SelectedDC.Count before the Clear on the next line empties it.
                            Application.Current.Dispatcher.Invoke(new Action(ShowProcessedMessage), new object[0]);
                            owner.SelectedDC.Clear();
                        }
                        // Runs whether or not the execute succeeded.
                        Application.Current.Dispatcher.Invoke(new Action(AfterCheckedProcess), new object[0]);
                    }
                }
                catch (Exception ex)
                {
                    Application.Current.Dispatcher.Invoke(new Action(OnCheckedProcessError), new object[0]);
                    LogHelper.WriteLog(ex, "");
                }
            }

            public void ProcessSelected()
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(BeforeProcess), new object[0]).Wait();
                    Thread.Sleep(80);
                    foreach (KeyValuePair<string, ParentClass> item in owner.SelectedDC)
                    {
                        str.Append(string.Format("", item.Key));
                    }
                    // TrimEnd removes every trailing comma, not just one.
                    whereSql = str.ToString().TrimEnd(new char[] { ',' });
                    list.Add(owner._bizDataLogic.GetUserDefineSql("", "", whereSql));
                    list.Add(owner._bizDataLogic.GetUserDefineSql("", "", whereSql));
                    // The execute result is ignored here, so OnProcessDone and AfterProcess run
                    // even when it reports failure.
                    owner._bizDataLogic.UserDefineExecute(list);
                    Application.Current.Dispatcher.Invoke(new Action(OnProcessDone), new object[0]);
                    Application.Current.Dispatcher.Invoke(new Action(AfterProcess), new object[0]);
                }
                catch (Exception ex)
                {
                    // The UI is notified before the exception is logged.
                    Application.Current.Dispatcher.Invoke(new Action(OnProcessError), new object[0]);
                    LogHelper.WriteLog(ex, "");
                }
            }

            private void ShowWaiting()
            {
                owner.WaitImg = true;
            }

            private void ShowProcessedMessage()
            {
                WinLowerRightMsg msgWin = new WinLowerRightMsg(true);
                // Unlike ShowSendEmailResult, this builds a fresh view model and assigns it as the
                // window's DataContext.
                LowerRightMsgViewModel msgVM = new LowerRightMsgViewModel();
                msgVM.Title = "";
                msgVM.Text = "";
                msgVM.ShowState = ShowState.Success;
                msgVM.IsEnableClick = false;
                msgVM.ExplainText = string.Concat("", owner.SelectedDC.Count, "");
                msgWin.DataContext = msgVM;
                msgWin.Show();
            }
        }
    }
}
