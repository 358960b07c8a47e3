/*
 * Runs the manual create and cancel actions for customs risk-control invoices on a background
 * worker thread. Each action joins the keys of SelectedDC into a comma-separated list of quoted
 * SQL literals through QuoteKeyLiteral. It fills two mapped SQL templates with that list through
 * GetSclareData and runs both statements in one UserDefineExecute call. Work on the WaitImg busy
 * flag, the lower-right message windows and the QueryData refresh is posted back to the
 * application Dispatcher rather than done on the worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using ElraDor.Helper;
using ElraDor.ViewModel;
using System.Threading;
using System.Windows.Threading;
using ElraDor.WPFControl;
using Entities.WM.RiskControlEntities;
using SeldaLix;
using ETRIMP_Common;
using Entities.PlatFormEntities;
using System.Windows;
using LannoRel.Model;
using ElraDor.WPFWindow;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 海关风控通知-生成发票界面ViewModel
    /// </summary>
    public partial class InvoiceNotificationHZWriteViewModel : ObservableObject
    {
        #region  生成发票
        /// <summary>
        /// 生成海关风控发票
        /// </summary>
        /// <returns></returns>
        public void CreateHZInvoiceManual()
        {
            // The worker lambda captures str and list; str collects keys as 'k1','k2', with a
            // trailing comma.
            StringBuilder str = new StringBuilder();
            List<string> list = new List<string>();
            // IsBackground is set below, so this thread does not keep the process alive when the
            // application exits.
            Thread thread = new Thread(() =>
            {
                try
                {
                    StringBuilder errorStr = new StringBuilder();
                    // Keys are collected for every selected item, even after one fails the check,
                    // and any notice with zt equal to "1" blocks the whole batch.
                    foreach (var dc in SelectedDC)
                    {
                        str.Append(QuoteKeyLiteral(dc.Key)).Append(',');
                        if (((kp_tzd)dc.Value).zt == "1")
                        {
                            // Each blocked notice adds one line, ending in <br/>, to the warning
                            // text.
                            errorStr.Append(string.Format("通知单【{0}】当前状态不能生成发票！<br/>", ((kp_tzd)dc.Value).kp_tzd_no));
                        }
                    }
                    if (errorStr.Length > 0)
                    {
                        Action errorAction = () =>
                        {
                            WinLowerRightMsg lowerMsg = new WinLowerRightMsg(true);
                            LowerRightMsgViewModel msgModel = new LowerRightMsgViewModel();
                            msgModel.ShowState = ShowState.Waring;
                            msgModel.MsgTitle = "海关风控通知生成发票";
                            msgModel.MsgContext = errorStr.ToString();
                            lowerMsg.InitializeWindow(msgModel); lowerMsg.ShowWindow();
                        };
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(errorAction);
                    }
                    else
                    {
                        Action action = () => { WaitImg = true; };
                        // Wait blocks the worker until the dispatcher has set WaitImg, so the busy
                        // indicator is on before the database calls start.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(action).Wait();
                        Thread.Sleep(80);
                        // Remove trims the trailing comma in the builder itself, so the second
                        // template also receives the trimmed list. For example, keys A and B give
                        // 'A','B' to both templates. With no selection, str.Length is 0, Remove
                        // throws, and the catch clears WaitImg and logs the error.
                        list.Add(_bizDataLogic.GetSclareData(SqlMapping.Mapper_Risk["FP-ChoiceOne-Create-Sql"], str.Remove(str.Length - 1, 1).ToString()));
                        list.Add(_bizDataLogic.GetSclareData(SqlMapping.Mapper_Risk["FP-ChoiceTwo-Create-Sql"], str.ToString()));
                        // Both statements go through a single call, and ClearInvoiceData and the
                        // success message run only when it returns true.
                        bool befCreate = _bizDataLogic.UserDefineExecute(list);
                        if (befCreate)
                        {
                            ClearInvoiceData(SelectedDC);
                            Action action1 = () =>
                            {
                                WinLowerRightMsg lowerMsg = new WinLowerRightMsg(true);
                                LowerRightMsgViewModel msgModel = new LowerRightMsgViewModel();
                                msgModel.MsgTitle = "海关风控通知";
                                msgModel.ShowState = ShowState.Information;
                                // The count is read when the dispatcher runs this action, not when
                                // it is posted.
                                msgModel.MsgContext = "操作成功，共处理" + SelectedDC.Count + "条数据！";
                                lowerMsg.InitializeWindow(msgModel); lowerMsg.ShowWindow();
                            };
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(action1);
                        }
                        // This action is posted after action1 at the same priority, so it runs
                        // after the message. It runs whether or not befCreate is true, so the busy
                        // flag is cleared and the grid is requeried in both cases.
                        Action action2 = () =>
                        {
                            WaitImg = false;
                            ClearCheckBox();
                            QueryData();
                        };
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(action2);
                    }
                }
                catch (Exception ex)
                {
                    // A failure shows no message window; the exception is only written to the log.
                    Action action = () => { WaitImg = false; };
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(action);
                    LogHelper.WriteLogError("InvoiceNotificationWriteViewModel-CreateHZInvoiceManual", ex);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 撤销海关风控发票
        /// </summary>
        public void CancelHZInvoiceManual()
        {
            // With an empty selection, no thread is started and nothing happens.
            if (SelectedDC.Count > 0)
            {
                StringBuilder str = new StringBuilder();
                List<string> list = new List<string>();
                string whereSql = string.Empty;
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        Action action = () => { WaitImg = true; };
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(action).Wait();
                        Thread.Sleep(80);
                        // No zt check is made here, so every selected key is included in the
                        // cancel.
                        foreach (var dc in SelectedDC)
                        {
                            str.Append(QuoteKeyLiteral(dc.Key)).Append(',');
                        }
                        // TrimEnd returns a new trimmed string and leaves str unchanged, and both
                        // templates use the same whereSql.
                        whereSql = str.ToString().TrimEnd(',');
                        list.Add(_bizDataLogic.GetSclareData(SqlMapping.Mapper_Risk["FP-ChoiceOne-PreDel-Sql"], whereSql));
                        list.Add(_bizDataLogic.GetSclareData(SqlMapping.Mapper_Risk["FP-ChoiceTwo-PreDel-Sql"], whereSql));
                        // The success message below is posted once this call returns without
                        // throwing.
                        _bizDataLogic.UserDefineExecute(list);
                        Action action1 = () =>
                        {
                            WinLowerRightMsg lowerMsg = new WinLowerRightMsg(true);
                            LowerRightMsgViewModel msgModel = new LowerRightMsgViewModel();
                            msgModel.MsgTitle = "海关风控通知";
                            msgModel.ShowState = ShowState.Information;
                            msgModel.MsgContext = "操作成功，共处理" + SelectedDC.Count + "条数据！";
                            lowerMsg.InitializeWindow(msgModel); lowerMsg.ShowWindow();
                        };
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(action1);
                        // Unlike the create path, this action does not call ClearCheckBox.
                        Action action2 = () =>
                        {
                            WaitImg = false;
                            QueryData();
                        };
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(action2);
                    }
                    catch (Exception ex)
                    {
                        Action action = () => { WaitImg = false; };
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(action);
                        LogHelper.WriteLogError("InvoiceNotificationWriteViewModel-CancelHZInvoiceManual", ex);
                    }
                });
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// 将主键转换为SQL字符串字面量（单引号转义）
        /// </summary>
        private static string QuoteKeyLiteral(object key)
        {
            // Each single quote is doubled and the result is wrapped in quotes, so a key of
            // O'Brien becomes 'O''Brien'.
            return "'" + Convert.ToString(key).Replace("'", "''") + "'";
        }
        #endregion
    }
}
