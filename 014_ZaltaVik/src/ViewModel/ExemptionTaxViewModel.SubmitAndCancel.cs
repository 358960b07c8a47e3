/*
 * Submits and cancels declarations for the exemption tax screen. SubmitDeclaration and
 * CancelDeclaration pick the record to act on from SelectedDataItem, falling back to the
 * remembered currentRecord, and confirm with the user in a modal dialog. On OK they start
 * RunSubmit or RunCancelStaging on a background task so the UI thread is not held. The small
 * helpers set and clear the WaitImg flag, read the "msg" entry of result dictionaries, where "1"
 * means success, and show message boxes or lower-right notification windows.
 */
#region using
using ElraDor.Helper;
using ElraDor.WPFWindow;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using ElraDor.ViewModel;
using OnlineDeclarationAppAppBizLogic;
using Entities.YCSBEntities;
using System.Web;
using System.Threading.Tasks;
#endregion
namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 免税出口退税
    /// </summary>
    public partial class ExemptionTaxViewModel : ObservableObject
    {
        #region 方法

        private void SubmitDeclaration()
        {
            try
            {
                // A current selection replaces the remembered record; with no selection the
                // previous currentRecord is reused, and if both are null the method returns
                // without any message.
                if (SelectedDataItem != null)
                {
                    currentRecord = SelectedDataItem;
                }

                if (currentRecord != null)
                {
                    // The prompt is formatted with the record's YcsblshNo and the submit label;
                    // the dialog returns bool?, and only an explicit true (OK) continues, while
                    // Cancel or closing the dialog does nothing.
                    bool? result = ETRIMP_MessageBoxWPF.Show(null, String.Format(ExemptionTaxTipsHelper.ExemptionTaxSubmission_ExecuteSubmission, currentRecord.YcsblshNo, ExemptionTaxTipsHelper.Common_SubmitD), ETRIMP_MessageBoxCaption.SystemTip, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
                    if (result == true)
                    {
                        // StartNew queues RunSubmit on a thread-pool thread and returns at once,
                        // so an exception thrown inside RunSubmit is not caught by this try/catch,
                        // which covers only the selection and the dialog.
                        Task.Factory.StartNew(() =>
                        {
                            RunSubmit();
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBizException(ex, OnlineDeclarationExceptionHelper.Exception_SubmitErrer);
            }
        }

        private void CancelDeclaration()
        {
            if (SelectedDataItem != null)
            {
                currentRecord = SelectedDataItem;
            }

            // Unlike submit, cancel requires a non-empty YcsblshNo and stops with a Stop-icon
            // dialog when there is no record or no number.
            if (currentRecord == null || String.IsNullOrEmpty(currentRecord.YcsblshNo))
            {
                ETRIMP_MessageBoxWPF.Show(null, OnlineDeclarationExceptionHelper.Exception_DataSelectRequired, ETRIMP_MessageBoxCaption.SystemTip, ETRIMP_MessageBoxIcon.Stop, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            string errormsg = "";
            // Format fills {0} with YcsblshNo; the extra empty argument has no placeholder and is
            // ignored, so record 123 yields a prompt ending in 123.
            if (String.Equals("", currentRecord.YcsblshState))
            {
                errormsg = String.Format("确定要注销报关单{0}吗？", currentRecord.YcsblshNo, "");
            }
            else
            {
                errormsg = String.Format("确定要注销报关单{0}吗？", currentRecord.YcsblshNo, "");
            }

            bool? result = ETRIMP_MessageBoxWPF.Show(null, errormsg, ETRIMP_MessageBoxCaption.SystemTip, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
            if (result == true)
            {
                // The cancel path has no surrounding try/catch, so failures inside
                // RunCancelStaging surface only through that method's own handling.
                Task.Factory.StartNew(() =>
                {
                    RunCancelStaging();
                });
            }
        }

        /// <summary>
        /// bindValue must be a DataExportVM, otherwise the casts throw InvalidCastException; the
        /// file name and progress bar are reset and the view model gets a reference to its window
        /// before ShowDialog blocks until the window closes.
        /// </summary>
        private static void ShowDataExportWindow(object bindValue)
        {
            var win = new WinDataExport();
            win.BindValue = bindValue;
            var window = win;
            ((DataExportVM)window.BindValue).FileName = "";
            ((DataExportVM)window.BindValue).ProgressVisibility = Visibility.Collapsed;
            ((DataExportVM)window.BindValue).CurrentWindow = window;
            window.ShowDialog();
        }

        /// <summary>
        /// Call this before IsMsgSuccess, because the dictionary indexer there throws
        /// KeyNotFoundException when "msg" is absent.
        /// </summary>
        private static bool HasMsgKey(Dictionary<string, string> e)
        {
            return e.ContainsKey("msg");
        }

        private static bool IsMsgSuccess(Dictionary<string, string> e)
        {
            // Exact, case-sensitive match against "1"; any other value, such as "0" or "", counts
            // as failure.
            return e["msg"].Equals("1");
        }

        private void RunPendingTask()
        {
            RequeryAfterSubmit();
        }

        /// <summary>
        /// Each BeginWait/EndWait pair raises or clears WaitImg around a long operation, and pairs
        /// must match or the wait state stays on.
        /// </summary>
        private void BeginWait1()
        {
            WaitImg = true;
        }

        private void EndWait1()
        {
            WaitImg = false;
        }

        private void RunFollowUpTask()
        {
            RequeryAfterCancel();
        }

        private void BeginWait2()
        {
            WaitImg = true;
        }

        private void EndWait2()
        {
            WaitImg = false;
        }

        private void BeginWait3()
        {
            WaitImg = true;
        }

        private static void ShowStagingCancelledMsg()
        {
            // IsAutoClose is false, so the corner window stays until the user closes it; State is
            // Normal here, while the reject notices below use Opened.
            WinLowerRightMsg e = new WinLowerRightMsg(true);
            LowerRightMsgViewModel o = new LowerRightMsgViewModel();
            o.MsgContext = "注销暂存区成功";
            o.HeadText = "系统提示";
            o.MsgTitle = "";
            o.State = ShowState.Normal;
            o.IsAutoClose = false;
            e.InitializeWindow(o);
            e.ShowWindow();
        }

        private static void ShowCancelStagingFailed()
        {
            ETRIMP_MessageBoxWPF.Show(null, "注销暂存失败！", ETRIMP_MessageBoxCaption.SystemTip, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
        }

        private static void ShowCancelStagingSucceeded()
        {
            ETRIMP_MessageBoxWPF.Show(null, "注销暂存成功！", ETRIMP_MessageBoxCaption.SystemTip, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
        }

        private void EndWait3()
        {
            WaitImg = false;
        }

        private static bool MatchesItem(object item)
        {
            // Delegates directly to IsYcsblshInfo, so an item matches exactly when that check
            // passes.
            return IsYcsblshInfo(item);
        }

        private void BeginWait4()
        {
            WaitImg = true;
        }

        private void ShowRejectSucceededMsgAndEndWait()
        {
            // WaitImg is cleared before the notice is built, so this replaces a separate EndWait
            // call after a successful reject.
            WaitImg = false;
            WinLowerRightMsg e = new WinLowerRightMsg(true);
            LowerRightMsgViewModel o = new LowerRightMsgViewModel();
            o.MsgContext = "初审打回成功，请客户通过【免税出口退税申报】菜单重新申报";
            o.HeadText = "系统提示";
            o.MsgTitle = "";
            o.State = ShowState.Opened;
            o.IsAutoClose = false;
            e.InitializeWindow(o);
            e.ShowWindow();
        }

        private static void ShowRejectSucceededMsg()
        {
            WinLowerRightMsg e = new WinLowerRightMsg(true);
            LowerRightMsgViewModel o = new LowerRightMsgViewModel();
            o.MsgContext = "初审打回成功，请客户通过【免税出口退税申报】菜单重新申报";
            o.HeadText = "系统提示";
            o.MsgTitle = "";
            o.State = ShowState.Opened;
            o.IsAutoClose = false;
            e.InitializeWindow(o);
            e.ShowWindow();
        }

        private void EndWait4()
        {
            WaitImg = false;
        }

        private void EndWait5()
        {
            WaitImg = false;
        }

        private static void ShowRejectSucceededNotice()
        {
            WinLowerRightMsg e = new WinLowerRightMsg(true);
            LowerRightMsgViewModel o = new LowerRightMsgViewModel();
            o.MsgContext = "初审打回成功，请客户通过【免税出口退税申报】菜单重新申报";
            o.HeadText = "系统提示";
            o.MsgTitle = "";
            o.State = ShowState.Opened;
            o.IsAutoClose = false;
            e.InitializeWindow(o);
            e.ShowWindow();
        }

        /// <summary>
        /// Same "msg" presence check as HasMsgKey, applied to cancel results; check it before
        /// IsMsgSuccessOnCancel to avoid a missing-key exception.
        /// </summary>
        private static bool HasMsgKeyOnCancel(Dictionary<string, string> e)
        {
            return e.ContainsKey("msg");
        }

        private static bool IsMsgSuccessOnCancel(Dictionary<string, string> e)
        {
            return e["msg"].Equals("1");
        }

        private void BeginWait5()
        {
            WaitImg = true;
        }

        /// <summary>
        /// Builds the same corner window as the success notices but with empty content and title.
        /// </summary>
        private static void ShowNotice()
        {
            WinLowerRightMsg e = new WinLowerRightMsg(true);
            LowerRightMsgViewModel o = new LowerRightMsgViewModel();
            o.MsgContext = "";
            o.HeadText = "系统提示";
            o.MsgTitle = "";
            o.State = ShowState.Normal;
            o.IsAutoClose = false;
            e.InitializeWindow(o);
            e.ShowWindow();
        }

        #endregion
    }
}
