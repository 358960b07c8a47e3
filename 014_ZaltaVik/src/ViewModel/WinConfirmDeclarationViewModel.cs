/*
 * Runs a WPF confirmation dialog for submitting one declaration record. LoadData stores the record
 * and picks the reminder text from its ZhuanZS value. OKCommand then starts a background task that
 * may run a conversion step first, uploads the data, sends a notification and may set a status.
 * Every outcome ends in ShowTipIndicatesWindow, which returns to the UI thread to close the
 * dialog, hide the progress bar, clear the busy flag and show a corner message. LoadData must run
 * before OKCommand, because the command and the task read SelectedDataItem and _win.
 */
using ETRIMP_BusinessLogic;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using Entities.YCSBEntities;
using Newtonsoft.Json;
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ETRIMP_Common;
using Entities;


namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 确认申报界面
    /// </summary>
    public class WinConfirmDeclarationViewModel : ObservableObject
    {
        /// <summary>
        /// Created in the constructor; provides the conversion call and the status updates that
        /// CommitExitByBusiState makes.
        /// </summary>
        private DeclarationProgressBizLogic declarationProgressBizLogic = null;
        public readonly PlatformProcessing _platformProcessing = null;

        /// <summary>
        /// Set by LoadData. OKCommand and CommitExitByBusiState read it without a null check, so
        /// LoadData has to be called first.
        /// </summary>
        public YcsblshInfo SelectedDataItem;

        private string remindMsg;
        private Visibility progressBarVisibility;
        /// <summary>
        /// True while a submission is running, so the OK handler ignores further clicks.
        /// CommitExitByBusiState sets it, and ShowTipIndicatesWindow clears it on every exit path.
        /// </summary>
        private bool is_CommitFlag;

        /// <summary>
        /// 提示信息
        /// </summary>
        public string RemindMsg
        {
            get { return remindMsg; }
            set { remindMsg = value; RaisePropertyChanged("RemindMsg"); }
        }

        /// <summary>
        /// 进度条
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set { progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }

        /// <summary>
        /// 窗口对象
        /// </summary>
        private Window _win;

        /// <summary>
        /// 构造
        /// </summary>
        public WinConfirmDeclarationViewModel()
        {
            _platformProcessing = new PlatformProcessing();
            RemindMsg = "";
            declarationProgressBizLogic = new DeclarationProgressBizLogic();
            ProgressBarVisibility = Visibility.Hidden;
        }


        /// <summary>
        /// 确定
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>((win) =>
                {
                    // Keeps the window passed as the command parameter so ShowTipIndicatesWindow
                    // can later set its DialogResult from the UI thread.
                    _win = win;
                    if (is_CommitFlag)
                    {
                        return;
                    }
                    #region 根据业务类型提交出口申报
                    // "9610" passes true, so the conversion step runs before the upload. "9710"
                    // passes false and skips it. Any other value starts no task, and the dialog
                    // stays open.
                    if ("9610".Equals(SelectedDataItem.ZhuanZS))
                    {
                        // Runs on a thread-pool task so the network calls do not block the UI.
                        // Every UI change from that task goes through the dispatcher in
                        // ShowTipIndicatesWindow.
                        Task.Factory.StartNew(() => CommitExitByBusiState(true));
                    }
                    else if ("9710".Equals(SelectedDataItem.ZhuanZS))
                    {
                        Task.Factory.StartNew(() => CommitExitByBusiState(false));
                    }
                    #endregion
                });
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>((win) =>
                    {
                        // Setting DialogResult to false closes a window that was shown with
                        // ShowDialog.
                        if (win != null)
                        {
                            win.DialogResult = false;
                        }
                    }
                );
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData(YcsblshInfo entity)
        {
            try
            {
                SelectedDataItem = entity;
                // Only "9610" gets the shorter message. Every other value, including "9710", gets
                // the one that also mentions the notification.
                if ("9610".Equals(SelectedDataItem.ZhuanZS))
                {
                    RemindMsg = "系统将为您生成和发送申报数据，生成的清单数据将发往汉鑫云数据中心。确定要继续申报吗？";
                }
                else
                {
                    RemindMsg = "系统将为您生成和发送申报数据，生成的清单数据将发往汉鑫云数据中心，并向微信和钉钉发送一条途审申报通知信息。确定要继续申报吗？";
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so RemindMsg may stay empty if the entity is null.
                CommonFunctions.WriteExceptionLog(ex, "加载数据出现异常");
            }
        }

        /// <summary>
        /// 根据业务类型进行提交申报
        /// </summary>
        /// <param name="isZhuanZS">是否先转正式申报</param>
        private void CommitExitByBusiState(bool isZhuanZS)
        {
            // The progress bar is set from the background thread through the bound property. The
            // busy flag is set here, not in the command handler.
            is_CommitFlag = true;
            ProgressBarVisibility = Visibility.Visible;

            try
            {
                string errorMsg = string.Empty;
                string returnMsg = string.Empty;
                bool flag = false;

                #region 转正式申报
                if (isZhuanZS)
                {
                    // Returns success as a bool. errorMsg is put in front of the failure text
                    // shown to the user.
                    flag = declarationProgressBizLogic.Zhuan_ZSSB(SelectedDataItem.GUID, SelectedDataItem.ycsblsh_ID, SelectedDataItem.ywlx,
                        SelectedDataItem.tabType, SelectedDataItem.sb_ym, SelectedDataItem.sb_pc, out errorMsg, out returnMsg);
                }
                else
                {
                    // Without conversion the step counts as passed, so the flow goes straight on
                    // to the upload.
                    flag = true;
                }

                if (!flag)
                {
                    ShowTipIndicatesWindow(false, "提示", "申报失败！",
                        (string.IsNullOrEmpty(errorMsg) ? "" : errorMsg) + "转正式申报失败！", ShowState.NonClick);
                    return;
                }
                #endregion

                #region 申报数据
                Dictionary<string, object> result = _platformProcessing.XtaiUploadMXToJaldaza(SelectedDataItem.sb_ym,
                    SelectedDataItem.sb_pc, SelectedDataItem.ycsblsh_ID, "AddDataWebAIXTCommComm");
                // A "msg" key in the result is treated as failure. The record's status is then set
                // to "0" and the dialog closes with a true result.
                if (result.ContainsKey("msg"))
                {
                    declarationProgressBizLogic.UpdYcshlshShzt(SelectedDataItem.ycsblsh_ID, "0");
                    ShowTipIndicatesWindow(true, "提示", "提交失败！", "申报数据上传失败！", ShowState.NonClick);
                    return;
                }
                #endregion

                #region 向微信和钉钉推送消息
                // Builds the notification payload from a separate PlatformProcessing instance. The
                // user name and month are added as extra keys, and the whole dictionary is
                // serialized to JSON as templateMsg.
                Dictionary<string, object> loadingAmt = new PlatformProcessing().XtaiUpdataLoadingAmt(SelectedDataItem.sb_ym, "", EnterpriseExportType.Default);
                loadingAmt.Add("userName", GlobalSystemParam.XTTSAISettings.userName);
                loadingAmt.Add("sbYm", SelectedDataItem.sb_ym);

                WebCommAddDataMsgEntity _webCommAdd = new WebCommAddDataMsgEntity();
                _webCommAdd.extraMsg = "";
                _webCommAdd.templateMsg = JsonConvert.SerializeObject(loadingAmt);

                WebCommAddEntity _webComm = new WebCommAddEntity();
                // The source type and message id are sent as the enum's integer and name strings.
                _webComm.xxly = ((int)SelnoLixAIMsgSourceType.海关数据).ToString();
                _webComm.qyId = GlobalSystemParam.XTTSAISettings.qyId;
                _webComm.yhId = GlobalSystemParam.XTTSAISettings.yhId;
                _webComm.ywId = SelectedDataItem.ycsblsh_ID;
                _webComm.sbYm = SelectedDataItem.sb_ym;
                _webComm.sbPc = SelectedDataItem.sb_pc;
                _webComm.msgId = SelnoLixAIMsgCode.账册变更推送.ToString();
                _webComm.msgNote = _webCommAdd;
                // The business type is always "9610", on both the "9610" and the "9710" paths.
                _webComm.ywType = "9610";

                Dictionary<string, object> result2 = _platformProcessing.XtaiInstantMessaging("SYndcsbSend", _webComm);
                // A failed notification closes the dialog with a false result, even though the
                // data upload already succeeded.
                if (result2.ContainsKey("msg"))
                {
                    ShowTipIndicatesWindow(false, "提示", "提交失败！", "申报通知发送失败！", ShowState.NonClick);
                    return;
                }
                #endregion

                // The status is set to "1" only on the path that skipped conversion.
                if (!isZhuanZS)
                {
                    declarationProgressBizLogic.UpdYcshlshShzt(SelectedDataItem.ycsblsh_ID, "1");
                }
                ShowTipIndicatesWindow(true, "提示", "提交成功！", "申报数据已提交成功！", ShowState.Normal);
            }
            catch (Exception ex)
            {
                // Any exception in the steps above is logged and ends in a failure message, so the
                // busy flag is still reset.
                CommonFunctions.WriteExceptionLog(ex, "9610");
                ShowTipIndicatesWindow(false, "提示", "申报失败！", "提交出现异常", ShowState.NonClick);
            }
        }

        /// <summary>
        /// 关闭窗口并显示提示
        /// </summary>
        /// <param name="dialogResult"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        /// <param name="explainText"></param>
        /// <param name="showState"></param>
        private void ShowTipIndicatesWindow(bool dialogResult, string title, string text, string explainText, ShowState showState)
        {
            // Invoke is synchronous, so the background task waits here until the UI work is
            // finished. DialogResult and the new window must be touched on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (_win != null)
                {
                    _win.DialogResult = dialogResult;
                }
                ProgressBarVisibility = Visibility.Hidden;
                // Clearing the flag here lets OK be pressed again after any result, if the dialog
                // is still open.
                is_CommitFlag = false;

                WinLowerRightMsg win = new WinLowerRightMsg(true)
                {
                    DataContext = new LowerRightMsgViewModel()
                    {
                        Text = text,
                        Title = title,
                        ExplainText = explainText,
                        ShowState = showState,
                        IsEnableClick = false,
                    }
                };
                // Shown without an owner or modal wait, so the message stays visible after the
                // dialog closes.
                win.Show();
            }), new object[0]);
        }
    }
}
