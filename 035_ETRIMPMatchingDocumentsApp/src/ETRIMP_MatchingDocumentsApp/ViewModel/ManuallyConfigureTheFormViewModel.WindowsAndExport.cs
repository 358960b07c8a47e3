/*
 * Holds the dialog, filter and export handlers of the manual form-matching view model, plus static
 * adapter helpers that cast untyped arguments to concrete types. Data loading runs on a worker
 * thread (oThread) or on task-factory tasks, and any UI-bound work is sent back through the
 * application dispatcher. The cancel handlers share one teardown order: clear the submit flyout
 * flag, set DialogResult, abort a live worker thread, reset the state via ResetZdpdState, then
 * return TheCurrentMatchingType to MTS_ZDPD_SD. Export first opens a flyout and runs
 * ExportZdpdErrors in the background, after which the produced file can be opened through
 * ExcelHelper.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_MatchingDocumentsApp.Model;
using ZalraRel;
using Entities;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

#endregion

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    ///     结果  ViewModel
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Runs once per AppDomain before the type is first used, so every instance shares a single
        /// matchingDocumentBizLogic.
        /// </summary>
        static ManuallyConfigureTheFormViewModel()
        {
            matchingDocumentBizLogic = new MatchingDocumentBizLogic();
        }

        #region 方法

        /// <summary>true 选择了全部
        /// </summary>
        private void UpdateAllSelectedState()
        {
            // Counts items that are not selected. A count of zero, together with a positive
            // CountModifyNewModels result, means every item is checked. For example, 3 models that
            // are all selected with a count of 3 turn the header box on.
            if (matchingModels.Count(e => !IsModifyNewSelected(e)) == 0 && CountModifyNewModels(matchingModels) > 0)
            {
                IsAllSelectedZdpd = true;
            }
            else if (matchingModels.Count(e => IsModifyNewSelected(e)) < CountModifyNewModels(matchingModels))
            {
                // If fewer items are selected than CountModifyNewModels reports, the header box is
                // cleared. Any other combination leaves IsAllSelectedZdpd as it was.
                IsAllSelectedZdpd = false;
            }
        }

        private void StartNewImageLoad()
        {
            // Turns the wait indicator on before the task starts. It is turned off only inside the
            // dispatcher callback.
            WaitNewImg = true;
            StartTaskAction(GetTaskFactory(), new Action(() =>
            {
                // Items bound to the UI must be changed on the dispatcher thread, so the task only
                // queues this work there. ToList takes a snapshot, so each item is given the
                // current isNewModifyLoaded value.
                InvokeOnDispatcher(GetDispatcher(GetApplicationCurrent()), new Action(() =>
                {
                    CollectionNew.ToList().ForEach(e => SetModifyNewSelected(e, isNewModifyLoaded));
                    WaitNewImg = false;
                }), new object[0]);
            }));
        }

        /// <summary>过滤 报关单
        /// </summary>
        private void ValidateBgdInput()
        {
            try
            {
                BgdErrorText = "";
                // An empty input resets the filter to show everything.
                if (string.IsNullOrEmpty(bgdInput))
                {
                    UpdateBgdFilter("");
                }
                // Filtering starts only at 4 or more characters, so "1234" filters while "123"
                // does not.
                if (bgdInput.Length >= 4)
                {
                    UpdateBgdFilter(bgdInput);
                }
                if (!string.IsNullOrEmpty(bgdInput) && bgdInput.Length < 4)
                {
                    // Inputs of 1 to 3 characters close the suggestion list instead of filtering
                    // it.
                    IsBottomListOpenBgd = false;
                }

                // Runs after the branches above, so it sees the filter state they set.
                ApplyBgdChangeText(bgdInput);
            }
            catch (Exception exception)
            {
                // Every failure in the filter path is logged with a resource string instead of
                // being rethrown to the UI.
                LogException(exception, GetResourceString(18942));
            }
        }

        /// <summary>过滤 发票单
        /// </summary>
        private void ValidateFpInput()
        {
            try
            {
                FpErrorText = "";
                // Follows the same 4-character threshold and branch order as the
                // customs-declaration filter, but drives the invoice list and its own flags.
                if (string.IsNullOrEmpty(fpInput))
                {
                    UpdateFpFilter("");
                }
                if (fpInput.Length >= 4)
                {
                    UpdateFpFilter(fpInput);
                }
                if (!string.IsNullOrEmpty(fpInput) && fpInput.Length < 4)
                {
                    IsBottomListOpenFp = false;
                }
                FpChangeTextComb(fpInput);
            }
            catch (Exception exception)
            {
                LogException(exception, GetResourceString(18942));
            }
        }

        /// <summary>跳转到 厂商维护界面
        /// </summary>
        private static void OpenSupplierMaintainWindow()
        {
            WPF_SupplierMaintain supplierMaintain = new WPF_SupplierMaintain();
            // Uses the first active application window as owner. If no window is active,
            // FirstOrDefault yields null.
            SetWindowOwner(supplierMaintain, ((IEnumerable)GetAppWindows(GetApplicationCurrent()))
                .Cast<Window>().FirstOrDefault(e => IsWindowActive(e)));
            // ShowDialog blocks until the maintenance window closes.
            supplierMaintain.ShowDialog();
        }

        /// <summary>清空列表 并启动数据获取线程
        /// </summary>
        /// <param name="e"></param>
        private void InitializeWindowAndThread(MetroWindow e)
        {
            // Stops early when the date range is invalid, so no list is cleared and no wait flyout
            // opens.
            if (!ValidateDateRange())
            {
                return;
            }
            IsOpenFlyOutWait = true;
            // Empties the candidates, both detail lists and Hhcblist, and unchecks all
            // commodities, so nothing from an earlier run is left when the thread fills them.
            ClearNewModels(matchingModels);
            ClearExportDetails(ExportDetailssZdpd);
            ClearImportDetails(ImportDetailssZdpd);
            ClearExportDetails(Hhcblist);
            SetCommodityAllSelected(GetCommodityViewModelInstance(), false);
            if (GlobalSystemParam.CAGJCompanyUsing)
            {
                // A maxStackSize of 0 gives the default stack size. A new thread is created only
                // under CAGJCompanyUsing; otherwise StartThread receives whatever oThread already
                // holds.
                oThread = new Thread(ThreadZdpd, 0);
            }
            StartThread(oThread, e);
        }

        /// <summary>取消平台数据获取 并关闭窗口
        /// </summary>
        /// <param name="e"></param>
        private void CancelAndClose(Window e)
        {
            IsOpenFlyoutsSubmitNewZdpdOnlyOne = false;
            // IsTaskCannel is set only while a task is loading, so the loader can tell a cancel
            // from a normal close.
            if (IsTaskLoad)
            {
                IsTaskCannel = true;
            }
            else
            {
                IsTaskCannel = false;
            }
            e.DialogResult = false;
            // The thread is aborted only if it exists and is alive, and the field is then cleared
            // so a later start creates a fresh thread.
            if (oThread != null && IsThreadAlive(oThread))
            {
                AbortThread(oThread);
                oThread = null;
            }
            ResetZdpdState();
            TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
        }

        /// <summary>返回数据的关闭事件
        /// </summary>
        /// <param name="e"></param>
        private void CloseIfNoNewItems(Window e)
        {
            // The submit flyout stays open while new items remain, and closes only when
            // CollectionNew is empty.
            if (!CollectionNew.Any())
            {
                IsOpenFlyoutsSubmitNewZdpdOnlyOne = false;
            }
            IsTaskCannel = false;
            e.DialogResult = false;
        }

        /// <summary>打开导出窗口 并导出数据
        /// </summary>
        /// <param name="e"></param>
        private void ShowExportFlyout(Window e)
        {
            // Export runs only when an export path is configured; otherwise nothing happens.
            if (!string.IsNullOrEmpty(GetDataExportPath()))
            {
                IsOpenFlyOutExport = true;
                // ExportZdpdErrors runs on a task-factory task, so the dialog stays responsive
                // while the flyout is shown.
                StartTaskAction(GetTaskFactory(), new Action(ExportInBackground));
            }
        }

        private void ExportInBackground()
        {
            ExportZdpdErrors();
        }

        /// <summary>打开导出的文件
        /// </summary>
        /// <param name="e"></param>
        private void ExportToDirectory(Window e)
        {
            OpenExcelFile(ExcelHelper, ExportDriectoryText);
        }

        /// <summary>取消之后的关闭窗口状态 显示 值
        /// </summary>
        private void ResetExportState()
        {
            // Clears the path and disables clicking, so the old file cannot be opened. The result
            // flyout is shown with the status from resource 19478 and the result picture hidden.
            ExportDriectoryText = "";
            IsEnableClick = false;
            IsOpenFlyOutZdpdResult = true;
            ResultPic = Visibility.Collapsed;
            ExportStatus = GetResourceString(19478);
            IsOpenFlyOutExport = false;
        }

        /// <summary>取消打开目录之后
        /// </summary>
        private void ClearOpenExcelPath()
        {
            OpenExcelPath = "";
        }

        /// <summary>修改页面的关闭
        /// </summary>
        /// <param name="e"></param>
        private void HandleExportCancel(Window e)
        {
            IsOpenFlyoutsSubmitNewZdpdOnlyOne = false;
            e.DialogResult = false;
            // Sets ExportCannelBool rather than IsTaskCannel, then follows the same thread
            // teardown and reset order as CancelAndClose.
            ExportCannelBool = true;
            if (oThread != null && IsThreadAlive(oThread))
            {
                AbortThread(oThread);
                oThread = null;
            }
            ResetZdpdState();
            TheCurrentMatchingType = MatchingType.MTS_ZDPD_SD;
        }

        /// <summary>查看导出日志 回车
        /// </summary>
        private void ResetAutoEvent()
        {
            // Closes the export-result flyout, then passes autoEvent to SignalWaitHandle if it
            // exists, so code waiting on that event is not left blocked.
            IsOpenFlyOutZdpdExportResult = false;
            if (autoEvent != null)
            {
                SignalWaitHandle(autoEvent);
            }
        }

        /// <summary>查看的文件
        /// </summary>
        /// <param name="e"></param>
        private void WatchTheFile(Window e)
        {
            OpenExcelFile(ExcelHelper, OpenExcelPath);
        }

        #endregion

        /// <summary>
        /// The adapters below cast object arguments to concrete types, so passing the wrong type
        /// throws InvalidCastException.
        /// </summary>
        internal static object GetCurrentAppDomain()
        {
            return AppDomain.CurrentDomain;
        }

        internal static object GetSetupInformation(object e)
        {
            return ((AppDomain)e).SetupInformation;
        }

        internal static object GetApplicationBase(object e)
        {
            return ((AppDomainSetup)e).ApplicationBase;
        }

        /// <summary>
        /// Maps an integer id to text through CryptoHelper.DecryptResourceString. All log and
        /// status texts in this file are fetched this way.
        /// </summary>
        internal static string GetResourceString(int e)
        {
            return Formatting.CryptoHelper.DecryptResourceString(e);
        }

        internal static object ConcatStrings(object e, object o)
        {
            return string.Concat((string)e, (string)o);
        }

        /// <summary>
        /// The second argument must be a char array of separators.
        /// </summary>
        internal static string[] SplitString(object e, object o)
        {
            return ((string)e).Split((char[])o);
        }

        internal static void CallSetFlglCodeInfo(object e)
        {
            ((PlatformProcessing)e).SetFlglCodeInfo();
        }

        internal static void SetBusinessTypeCode(object e, object o)
        {
            ((BusinessTypeCode)e).ywlxcode = (string)o;
        }

        internal static void SetBusinessTypeName2(object e, object o)
        {
            ((BusinessTypeCode)e).ywlxname = (string)o;
        }

        internal static Visibility GetForeignServiceVisibility()
        {
            return GlobalSystemParam.ForeignServiceVisibility;
        }

        internal static object GetOptionNodeValue(object e, object o)
        {
            return ((OptionXmlCommon)e).GetNodeValue((string)o);
        }

        internal static void NotifyPropertyChanged(object e, object o)
        {
            ((ObservableObject)e).RaisePropertyChanged((string)o);
        }

        internal static object GetBgd(object e)
        {
            return ((MatchingModifyNewModel)e).Bgd;
        }

        internal static object GetBusinessTypeName(object e)
        {
            return ((BusinessTypeCode)e).ywlxname;
        }

        internal static void SetDeclarationType(object e, object o)
        {
            ((NewMatchingBgdModel)e).hwlx = (string)o;
        }

        internal static int GetStringLength(object e)
        {
            return ((string)e).Length;
        }

        internal static bool IsNullOrEmptyString(object e)
        {
            return string.IsNullOrEmpty((string)e);
        }
    }
}
