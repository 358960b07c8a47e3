/*
 * Part of the integration platform's view model: it refreshes the screen, shows notices, reads
 * audit feedback and prints the feedback report. A timer's Elapsed event is routed onto the UI
 * dispatcher so the refresh tick runs on the UI thread. ReadAuditDataList picks the export-declare
 * (SC) or other (WM) feedback reader, which loads rows through _checkScore and numbers each row.
 * Each reader then swaps shfkList on the dispatcher and selects the first row. PrintFeedbackReport
 * uses that same shfkList, together with report parameters and extra tables, to fill an RDLC
 * template in a print dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.Reporting.WinForms;
using DetailEntities.SC;
using ETRIMP_Common;
using ETRIMP_ControlLibrary;
using ElraDor;
using ElraDor.AppWindow;
using ElraDor.Helper;
using WelveLio;
using DradaZo;
using Entities;
using Entities.YCSBEntities;
using DDIT.OnlineDeclare;
using System.ServiceModel;
using System.Web.UI;
using System.Threading;

using EnterpriceCheck = WelriVel.EnterpriceCheck;
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        #region 公共属性
        /// <summary>
        /// 界面获取实时绑定的值
        /// </summary>
        public bool ShowMsg
        {
            // Backed by a plain field; setting it raises no property-change notification.
            get { return _showMsg; }
            set { _showMsg = value; }
        }
        public string PlatVersion
        {
            get { return KsM6Lgy763Q; }
            set
            {
                KsM6Lgy763Q = value;
                RaisePropertyChanged("CurrentPlatVersion");
            }
        }
        #endregion

        private void InvokeRefreshOnDispatcher()
        {
            // Dispatcher.Invoke is synchronous, so the calling thread waits until RefreshTimerTick
            // has finished on the UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(RefreshTimerTick));
        }

        private void RefreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the refresh is
            // marshalled to the dispatcher rather than touching bound UI state here.
            InvokeRefreshOnDispatcher();
        }

        /// <summary>
        /// 关闭申报和审核界面
        /// </summary>
        /// <param name="windows"></param>
        public static void CloseDetailAndOnline(List<string> windows)
        {
            // The try wraps the whole loop, so the first window that fails to close stops the loop
            // and the remaining names are not processed.
            try
            {
                foreach (string windowName in windows)
                {
                    AppWindowLogic.CloseApplicationWindow(windowName);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "关闭界面异常");
            }
        }

        /// <summary>
        /// 弹出消息框
        /// </summary>
        public void OpenNotifyMsg(object sender, EventArgs e)
        {
            // Its signature fits an EventHandler, so it can be attached to an event directly.
            WinNotifyMsg notifyMsg;
            notifyMsg = new WinNotifyMsg();
            notifyMsg.Owner = System.Windows.Application.Current.MainWindow;
            // ShowDialog is modal with the main window as owner, so the caller is blocked until
            // the notice is closed.
            notifyMsg.ShowDialog();
        }

        /// <summary>
        /// 监测是否需要更新
        /// </summary>
        /// <returns></returns>
        private bool LoadeNeedToUpdateStatus()
        {
            try
            {
                EnterpriceCheck provider = new EnterpriceCheck();
                // Arguments are days, hours, minutes, seconds and milliseconds, giving an interval
                // of 30.5 seconds.
                TimeSpan interval = new TimeSpan(0, 0, 0, 30, 500);

                provider.Do = EnterpriceCheck.CheckNeedUpdate;

                return provider.ExecuteRepeat(interval);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "检查版本更新");
                // When the check throws, the method reports that an update is needed.
                return true;
            }
        }

        /// <summary>
        /// 弹出消息提醒框
        /// </summary>
        private void ShowLowerRightMsgRemind()
        {
            try
            {
                LowerRightMsgRemindViewModel notifyMsgModel = new LowerRightMsgRemindViewModel();
                notifyMsgModel.MsgRemindVis = Visibility.Visible;
                notifyMsgModel.MsgCloseVis = Visibility.Collapsed;
                WinLowerRightMsgRemind remindWindow = new WinLowerRightMsgRemind();
                remindWindow.DataContext = notifyMsgModel;
                remindWindow.Show();
                // The timer closes the reminder window automatically after 5000 ms.
                System.Timers.Timer tempTimer = new System.Timers.Timer();
                tempTimer.Interval = 5000;
                tempTimer.Elapsed += delegate
                {
                    // Closing the timer in its own handler stops the default auto-reset from
                    // firing again.
                    tempTimer.Close();
                    // Elapsed runs off the UI thread, so the close goes through the window's own
                    // dispatcher.
                    remindWindow.Dispatcher.Invoke(new Action(remindWindow.Close));
                };
                tempTimer.Start();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "提醒消息框");
            }
        }

        #region 申报审核中获取数据
        /// <summary>
        /// 读取规范化名称数据到本地缓存中
        /// </summary>
        public void LoadDataColumns()//获取规范化名称数据
        {
            Dictionary<string, Dictionary<string, string>> dic = _checkScore.LoadEntitiesDictionary("spdm.SBDBSPID", "DataCode");
            if (_dataCodeByText != null)
            {
                // The existing dictionary is cleared and refilled rather than replaced, so any
                // code holding a reference to it sees the new contents.
                _dataCodeByText.Clear();
            }
            else
            {
                _dataCodeByText = new Dictionary<string, string>();
            }
            if (dic != null)
            {
                foreach (Dictionary<string, string> detail in dic.Values.Where(m => m != null).Where(n => n != null))
                {
                    // Each entry maps display text to code. A repeated DataText makes Add throw,
                    // and an entry lacking either key throws KeyNotFoundException; nothing here
                    // catches either.
                    _dataCodeByText.Add(detail["DataText"], detail["DataCode"]);
                }
            }
        }

        /// <summary>
        /// 读取审核列表来源的审核结果反馈信息
        /// </summary>
        public void ReadAuditDataList(string source)
        {
            // Export-declare mode reads the SC feedback; any other declare type reads the WM
            // feedback.
            if (ETRIMP_Common.CommonEnum.DeclareSystemType.ExportDeclare == ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType)
            {
                ReadSCAuditingFeedbacK(source);
            }
            else
            {
                ReadWMAuditingFeedbacK(source);
            }
        }

        /// <summary>
        /// 读取初审审核系统列表来源的审核结果反馈信息
        /// </summary>
        public void ReadSCAuditingFeedbacK(string source)
        {
            ObservableCollection<shyd_fk> scFeedbackList = new ObservableCollection<shyd_fk>();
            // The empty collection created above is replaced by the read result, which may be
            // null; the null case is covered by the loop guard and the later null check.
            scFeedbackList = _checkScore.YcsbReadSCfk<shyd_fk>(ycsblshInfo.StrRetValue);
            Action refreshAction = () =>
            {
                shfkList = scFeedbackList;
            };

            //记录行号
            int recordRowNumber = 0;
            //处理审核反馈列表上打标
            foreach (var item in scFeedbackList ?? Enumerable.Empty<shyd_fk>())
            {
                // Row numbers start at 1; for example, the third feedback row is tagged with 3.
                recordRowNumber++;
                CommonFunctions.DisposeTag(item, recordRowNumber);
            }

            // The list is assigned on the UI thread because it is bound. Invoke waits for the
            // assignment, so the check below already sees the new list.
            System.Windows.Application.Current.Dispatcher.Invoke(refreshAction);

            if (shfkList != null && shfkList.Count > 0)
            {
                // The first row becomes both the selected item and the detail shown, so the detail
                // panel is filled straight after loading.
                FeedBackDataSelectItem = shfkList[0];
                Information = FeedBackDataSelectItem;
            }
        }


        /// <summary>
        /// 读取复审、核查系统列表来源的审核结果反馈信息
        /// </summary>
        public void ReadWMAuditingFeedbacK(string source)
        {
            // Same flow as the SC reader, but the data comes from YcsbReadWMfk.
            ObservableCollection<shyd_fk> wmFeedbackList = new ObservableCollection<shyd_fk>();
            wmFeedbackList = _checkScore.YcsbReadWMfk<shyd_fk>(ycsblshInfo.StrRetValue);
            Action refreshAction = () =>
            {
                shfkList = wmFeedbackList;
            };

            //记录行号
            int recordRowNumber = 0;
            //处理审核反馈列表上打标
            foreach (var item in wmFeedbackList ?? Enumerable.Empty<shyd_fk>())
            {
                recordRowNumber++;
                CommonFunctions.DisposeTag(item, recordRowNumber);
            }

            System.Windows.Application.Current.Dispatcher.Invoke(refreshAction);

            if (shfkList != null && shfkList.Count > 0)
            {
                FeedBackDataSelectItem = shfkList[0];
                Information = FeedBackDataSelectItem;
            }
        }
        #endregion

        #region 预览和打印反馈
        /// <summary>
        /// 审核反馈单界面打印
        /// </summary>
        public string Print()
        {
            string printMsg = null;//设置打印的消息提示
            try
            {
                // The message text is hidden before printing; PrintFeedbackReport shows it again
                // only when there are no rows to print.
                IsShowMessageText = false;
                printMsg = PrintFeedbackReport();
                return printMsg;
            }
            catch (System.Exception)
            {
                return "您无权限在打印界面中操作，请联系管理员";
            }
        }

        /// <summary>
        /// 打印
        /// 审核反馈单界面打印
        /// </summary>
        private string PrintFeedbackReport()
        {
            try
            {
                string reportTemplateName = "FormFeedbackINPUT.rdlc";

                List<ReportParameter> reportParameters = new List<ReportParameter>();

                reportParameters.Add(new ReportParameter("LOGO2", ETRIMP_Common.SysInformation.SysInfo.SysTitleImg));
                reportParameters.Add(new ReportParameter("LOGO3", ETRIMP_Common.SysInformation.SysInfo.SysSealImg));//印章图片
                // A custom icon, when set, takes priority over the system icon for LOGO1.
                if (!string.IsNullOrEmpty(ETRIMP_Common.SysInformation.SysInfo.CustomIconImg))
                {
                    reportParameters.Add(new ReportParameter("LOGO1", ETRIMP_Common.SysInformation.SysInfo.CustomIconImg));
                }
                else
                {
                    reportParameters.Add(new ReportParameter("LOGO1", ETRIMP_Common.SysInformation.SysInfo.SysIconImg));//审核平台是GZYHDJPTLOGO1.BMP
                }
                // Record holds the row count, and SBDBSPID comes from the first row; both fall
                // back to 0 or empty when the list is null or empty.
                reportParameters.Add(new ReportParameter("Record", (shfkList != null ? shfkList.Count : 0).ToString()));
                reportParameters.Add(new ReportParameter("SBDBSPID", shfkList != null && shfkList.Count > 0 ? shfkList[0].SBDBSPID : string.Empty));
                string kgqText = string.Empty;
                string kgqName = _checkScore.GetKgqName();
                // For example, a name of X produces "关区：[X]".
                kgqText = string.Format("{0}：{1}", "关区", "[" + kgqName + "]");
                reportParameters.Add(new ReportParameter("KGQ", kgqText));
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ExportDeclare)
                {
                    string sealText = string.Empty;
                    string unitName = _checkScore.GetUnitName();
                    // Any flag other than exactly "0", including null, prints the seal text.
                    if (!string.Equals(_checkScore.GetSealFlag(), "0"))
                    {
                        sealText = "管委会印章";
                    }
                    else
                    {
                        sealText = "";
                    }
                    reportParameters.Add(new ReportParameter("UnitName", unitName));
                    reportParameters.Add(new ReportParameter("SealText", sealText));
                }
                //添加商品动态表
                var JCJY = _checkScore.GetYdcodeShydfk();
                // The data sources are matched to the dataset names in SPDM below by position, so
                // both lists must keep the same order: feedback, YdCode, then Xxbq in export mode.
                var datasources = new List<object>();
                datasources.Add(shfkList);
                datasources.Add(JCJY);
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ExportDeclare)
                {
                    //添加端口规范化表
                    var xxbq = _checkScore.GetXxbqFkInfo();
                    datasources.Add(xxbq);
                }
                var SPDM = new List<string>();
                if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.ExportDeclare)
                {
                    SPDM.Add("DataSetExportFeedback");
                    SPDM.Add("DataSetYdCode");
                    SPDM.Add("DataSetXxbq");
                }
                else
                {
                    SPDM.Add("DataSetFeedback");
                    SPDM.Add("DataSetYdCode");
                }
                // The dialog opens only when there are feedback rows; otherwise the message text
                // is shown again and an empty string is returned.
                if (shfkList != null && shfkList.Count > 0)
                {
                    Frm_PrintDialog printDialog = new Frm_PrintDialog();
                    printDialog.PrintReport(reportTemplateName, datasources, SPDM, reportParameters.ToArray(), Convert.ToString(ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType), null);
                    printDialog.ShowDialog();
                    return string.Empty;
                }
                IsShowMessageText = true;
                return "";
            }
            catch (System.Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "打印消息输出错误");
                // Every failure while building or printing the report is logged and returned as
                // this permission message, so Print's own catch is reached only if an exception
                // escapes this handler.
                return "您无权限在打印界面中操作，请联系管理员";
            }
        }
        #endregion
    }   
}
