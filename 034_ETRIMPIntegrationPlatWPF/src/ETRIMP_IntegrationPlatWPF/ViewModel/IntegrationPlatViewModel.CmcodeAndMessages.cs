/*
 * Keeps the main view model's indicators current and opens its pop-up windows. It compares the
 * current and newest car-number system version texts to show or hide the update prompt, and shows
 * a reminder when the overdue count is above zero. It also stores messages fetched from the
 * server, sets the pending-process badge count on the UI thread and shows a notification when both
 * pending work and newly stored messages exist. The remaining members open windows or an external
 * application, and switch the main content to the message centre. Both version checks read shared
 * values from GlobalSystemParam.
 */
using ETRIMP_BusinessLogic;
using ElraDor.WPFWindow;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using ElraDor.LogTools;
using LogHelper = ElraDor.LogTools.LogHelper;
using ETRIMP_IntegrationPlatWPF.Helper;
using ETRIMP_IntegrationPlatWPF.Model;
using EvmeBex;
using Entities;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        /// <summary>
        /// 更新车次系统
        /// </summary>

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public void UpdateCmcodeVersion()
        {
            //显示当前系统内的车次系统版本                     
            SlwkVersion = GlobalSystemParam.CurrCmCodeVesion;
            // Identical version texts skip the component comparison and always hide the prompt.
            if (GlobalSystemParam.CurrCmCodeVesion == GlobalSystemParam.NewCmCodeVesion)
            {
                UpdateCmcodeVisibility = Visibility.Hidden;
                return;
            }
            // Dot-separated components are compared numerically where both parse as numbers, so
            // "10" sorts after "9"; other components fall back to string comparison.
            if (CompareVersionText(GlobalSystemParam.CurrCmCodeVesion, GlobalSystemParam.NewCmCodeVesion) < 0)
            {
                // The prompt appears only when the current version sorts strictly before the
                // newest one.
                UpdateCmcodeVisibility = Visibility.Visible;
            }
            else
            {
                // Equal or newer versions hide the prompt, including texts that differ only in
                // trailing zero components, e.g. "2" versus "2.0".
                UpdateCmcodeVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Returns a negative, zero or positive result, like CompareTo. Example: "1.9" versus
        /// "1.10": the first components are 1 and 1, which are equal. The second components are 9
        /// and 10, so the method returns -1 and "1.9" counts as older.
        /// </summary>
        private static int CompareVersionText(string a, string b)
        {
            // A null text becomes the empty string, which splits into one empty component that
            // then fails numeric parsing.
            string[] x = (a ?? "").Split('.');
            string[] y = (b ?? "").Split('.');
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                // Missing components are treated as "0" so versions of different lengths can still
                // be compared.
                string p = i < x.Length ? x[i] : "0";
                string q = i < y.Length ? y[i] : "0";
                long m, n;
                // The comparison is numeric only when both components parse as long. Otherwise, as
                // with "10" versus "x", it falls back to culture-sensitive string.Compare.
                int c = long.TryParse(p, out m) && long.TryParse(q, out n) ? m.CompareTo(n) : string.Compare(p, q);
                // The first differing component decides the result. Later components are never
                // examined.
                if (c != 0) return c;
            }
            return 0;
        }
        /// <summary>
        /// 判断是否有逾期退单
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public void UpdateOverdueBgdRemind()
        {
            //查询逾期退单数量,如果有显示提示
            OverdueBgdCount = jMh6LcM46EN.QueryOverdueCount();
            // Zero or a negative count collapses the reminder, so it takes no layout space. The
            // version prompt uses Hidden instead.
            if (OverdueBgdCount > 0)
            {
                OverdueBgdRemindVisibility = Visibility.Visible;
            }
            else
            {
                OverdueBgdRemindVisibility = Visibility.Collapsed;
            }
        }

        #region 全员应急演练

        /// <summary>
        /// 全员应急演练
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private void AllEmergencyDrilling(object b, EventArgs c)
        {
            // The callback passed to OpenApplication is the delegate cached in
            // _onOpenedApplicationExited.
            Action action = null;
            try
            {
                var apppath = "jsdzsapp";
                // The delegate is created only on first use, so every launch passes the same
                // delegate instance.
                if (_onOpenedApplicationExited == null)
                    _onOpenedApplicationExited = OnOpenedApplicationExited;
                action = _onOpenedApplicationExited;

                instance.OpenApplication(apppath, action);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here. QueryMessageList logs the full
                // exception text instead.
                LogHelper.WriteLog("RunningAllEmergencyDrilling", ex.Message);
            }
        }
        #endregion

        #region 预警下气泡事件
        /// <summary>
        /// 预警下气泡事件
        /// </summary>
        public Visibility FramVisibility2
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _framVisibility2;
            }
            set
            {
                _framVisibility2 = value;
                // The change notification is raised on every set, even when the value is
                // unchanged.
                OnPropertyChanged("FramVisibility2");
            }
        }
        #endregion

        #region 去工作区平台
        /// <summary>
        /// 去工作区平台
        /// </summary>
        public ICommand ServicesCommand
        {
            // Every read of the property builds a new RelayCommand around OpenWorkRegion.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return new RelayCommand(OpenWorkRegion); }
        }
        #endregion

        #region 车次系统人工检测升级

        /// <summary>
        /// 弹出车次系统人工检测弹出框
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private static void WinLowerRightMsgGrantTrigger()
        {
            // The window is shown modelessly, with a Warning state and auto-close turned off, so
            // it stays until the user dismisses it.
            WinLowerRightMsg win = new WinLowerRightMsg(true);
            LowerRightMsgViewModel viewModel = new LowerRightMsgViewModel
            {
                Title = "检测到系统正在准备更新！",
                ExplainText = "",
                Text = "系统更新会自动停止您正在使用的您使用的系统模块",
                ShowState = ShowState.Warning,
                IsAutoClose = false
            };
            win.DataContext = viewModel;
            win.Show();
        }
        #endregion

        #region
        /// <summary>
        /// 弹出车次系统人工检测弹出框
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private void WinLowerRightMsgManual()
        {
            // The update prompt is made visible here without any version comparison, unlike in
            // UpdateCmcodeVersion.
            UpdateCmcodeVisibility = Visibility.Visible;
            WinLowerRightMsg win = new WinLowerRightMsg(false);
            LowerRightMsgViewModel viewModel = new LowerRightMsgViewModel
            {
                Title = "检测到系统正在准备更新！",
                ExplainText = "",
                Text = "系统更新会自动停止您正在使用的您使用的系统模块",
                ShowState = ShowState.Information,
                IsAutoClose = false
            };
            win.DataContext = viewModel;
            win.Show();
        }
        #endregion
        /// <summary>
        /// 弹出提示信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private void ShowMessageWin()
        {
            LowerRightMsgNotifyMsgViewModel viewModel = new LowerRightMsgNotifyMsgViewModel
            {
                IconStatus = IconType.Information,
                Title = "系统消息",
            };
            // When MsgCount is null, the concatenation adds nothing and only the leading text
            // remains.
            viewModel.FirstText = "您目前有" + MsgCount;
            WinLowerRightMsgNotifyMsg win = new WinLowerRightMsgNotifyMsg(true);
            viewModel.VerticalPosition = "Top";
            viewModel.HorizontalPosition = "Right";
            // Each call builds a fresh view model, so every window gets its own OpenNotifyMsg
            // subscription.
            viewModel.ClickEvent += new EventHandler(OpenNotifyMsg);
            win.DataContext = viewModel;
            win.Show();
        }


        #region 查询消息列表

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private void QueryMessageList()
        {
            string code = "";
            try
            {
                IsFirstLogin = true;
                // A null result leaves code empty. Any other result, string or not, is converted
                // with ToString.
                object result = _codeTableLogic.GetUserRightRoleCodesBylogincode(GlobalSystemParam.CurrentLoginCode);
                if (result is string)
                {
                    code = result.ToString();
                }
                else if (null != result)
                {
                    code = result.ToString();
                }
                System.Collections.Generic.Dictionary<string, object> CallCntList = null;
                // The system-type argument is "1" for HighSpeedRail and "2" for every other
                // declare system type.
                CallCntList = new PlatformProcessing().GetMsgWithServer(code, GlobalSystemParam.TheAreaCode, GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.HighSpeedRail ? "1" : "2");

                int result1 = 0;
                if (CallCntList != null && CallCntList.Any())
                {
                    // Only the first dictionary entry is checked. Its value is stored only when
                    // its key is "0", and a value that is not a List<push_msg> throws and ends in
                    // the catch below.
                    if (CallCntList.First().Key == "0")
                    {
                        // The number returned by the insert later decides whether the notification
                        // window opens.
                        result1 = c2l6LOjAqb6.InsertNsbInfo((List<push_msg>)CallCntList.First().Value);
                    }
                }
                object processCount = _codeTableLogic.GetNumOfWaitingProcess(GlobalSystemParam.CurrentLoginCode);
                // A non-numeric count makes Convert.ToInt32 throw, so the catch logs it and
                // MsgCount keeps its old value.
                if (processCount != null && Convert.ToInt32(processCount.ToString()) > 0)
                {
                    // The badge is capped, so a count of 150 shows as 99.
                    if (Convert.ToInt32(processCount.ToString()) > 99)
                    {
                        // MsgCount is set through the dispatcher so the change happens on the UI
                        // thread, and Invoke waits until it is done.
                        App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            MsgCount = 99;
                        }));
                    }
                    else
                    {
                        App.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            MsgCount = Convert.ToInt32(processCount.ToString());
                        }));
                    }
                    // The notification opens only when pending work exists and at least one
                    // message was inserted. Inserted messages with a zero pending count raise no
                    // window.
                    if (result1 > 0)
                    {
                        App.Current.Dispatcher.Invoke(new Action(ShowMessageWin));
                    }
                }
                else
                {
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // A missing or zero count sets MsgCount to null instead of 0.
                        MsgCount = null;
                    }));
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is logged.
                LogHelper.WriteLog(LogType.ExceptionLog, "IntegrationPlatViewModel.cs/QueryMessageList", "通知消息条数", LogResult.End, ex.ToString());
            }
        }
        #endregion

        #region 退出 联系我们


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private static void WizardDirectoryWiznrd()
        {
            WizardDirectoryWindow w = new WizardDirectoryWindow();
            // Setting the owner to the main window keeps the dialog tied to that window.
            // ShowDialog then blocks until the dialog is closed.
            w.Owner = Application.Current.MainWindow;
            w.ShowDialog();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private static void OpenWinUpdateLog()
        {
            WinUpdateLog w = new WinUpdateLog();
            w.Owner = Application.Current.MainWindow;
            w.ShowDialog();
        }
        #endregion

        #region 数据通知消息中心


        /// <summary>
        /// 消息中心
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private void MessageRemind(ContentControl b)
        {
            // The shared MessageViewModel.instance is placed in the given control, and Mainstate
            // records that the message view is active.
            b.Content = MessageViewModel.instance;
            Mainstate = ETRIMP_IntegrationPlatWPF.Model.MainState.Msg;
        }


        #endregion
    }
}
