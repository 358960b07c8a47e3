/*
 * Runs a two-stage customs declaration from a WPF dialog. A command starts a background check of
 * the data for SqDate and the ids in DeclareDataIdList, and a chained task performs the
 * declaration itself only if that check succeeds. The stages pass state through _CheckResult,
 * _DeclareResult and _IsDeclaring, and share one CancellationTokenSource, which is cancelled on
 * failure so the later continuations never run. UI-bound properties are mostly set through the
 * application dispatcher. On success, the declare result decides the output text, the folder path
 * and which follow-up panels are visible.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.ViewModel;

using System.Windows;
using System.Windows.Threading;
using static ETRIMP_Common.CommonEnum;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    public partial class FTCSDataDeclareViewModel : ObservableObject
    {
        private readonly IntelligentReportDataCheckLogic fTWarehouseInventoryDataCheckLogic = new IntelligentReportDataCheckLogic();
        /// <summary>
        /// 报关
        /// </summary>
        private readonly DeclarationDataLogic fTWarehouseInventoryDataLogic = new DeclarationDataLogic(new EvmeBex.DataOperate());

        /// <summary>
        /// Its SbAutoCloudBackData is called once after each successful declaration.
        /// </summary>
        private readonly CloudBackupLogic _CloudBackupLogic = new CloudBackupLogic();
        /// <summary>
        /// TabName lable
        /// </summary>
        private string _TabName = "FTCSDataDeclareViewModel";

        public string TabName
        {
            get { return _TabName; }
            set { _TabName = value; }
        }
        /// <summary>
        /// Replaced with a new source at the start of every declaration run; the continuation chain
        /// and CancelCommand both cancel through it, and it is null until the first run.
        /// </summary>
        public System.Threading.CancellationTokenSource CancellationToken;

        /// <summary>
        /// Ids passed unchanged to both the check call and the declare call of a run.
        /// </summary>
        public List<string> DeclareDataIdList = new List<string>();

        /// <summary>
        /// 正在申报
        /// </summary>
        private bool _IsDeclaring;

        /// <summary>
        /// Reset to true, with an empty message, at the start of each run and passed by value to
        /// Declare_ZGRD.
        /// </summary>
        public bool IsHaveUpLoad = true;

        public string IsHaveUpLoadMsg = string.Empty;

        /// <summary>
        /// Check-stage result: element 0 is the success flag, element 1 is the error message on
        /// failure or the List of Declare items on success, and element 2 is a string forwarded to
        /// the declare call.
        /// </summary>
        private object[] _CheckResult;

        /// <summary>
        /// Declare-stage result: element 0 is an error flag, 1 a StringBuilder with the export
        /// text, 3 the declaration folder path and 4 a flag that decides whether the Ycsb panel is
        /// shown.
        /// </summary>
        private object[] _DeclareResult;

        private bool _CancelAutoDeclare;

        private string _DeclareMsg;

        private System.Windows.Visibility _ProgressBarVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set { _ProgressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }

        private bool _FlyPanelSuccessIsOpen = false;
        public bool FlyPanelSuccessIsOpen
        {
            get { return _FlyPanelSuccessIsOpen; }
            set { _FlyPanelSuccessIsOpen = value; RaisePropertyChanged("FlyPanelSuccessIsOpen"); }
        }

        private bool _FlyPanelDeclareIsOpen = false;
        public bool FlyPanelDeclareIsOpen
        {
            get { return _FlyPanelDeclareIsOpen; }
            set { _FlyPanelDeclareIsOpen = value; RaisePropertyChanged("FlyPanelDeclareIsOpen"); }
        }

        private string _ExportDriectoryText = "";
        public string ExportDriectoryText
        {
            get { return _ExportDriectoryText; }
            set { _ExportDriectoryText = value; RaisePropertyChanged("ExportDriectoryText"); }
        }

        /// <summary>
        /// Passed into the declare call and overwritten with the path that call reports after
        /// success; OpenDeclarationPathCommand opens it. Unlike most properties here it raises no
        /// change notification.
        /// </summary>
        private string _SbPath = "";
        public string SbPath
        {
            get { return _SbPath; }
            set { _SbPath = value; }
        }

        private string _ErrorText = "";

        public string ErrorText
        {
            get { return _ErrorText; }
            set { _ErrorText = value; RaisePropertyChanged("ErrorText"); }
        }

        /// <summary>
        /// Formatted as a yyyy-MM-dd string before being passed to both stages.
        /// </summary>
        private DateTime _SqDate = DateTime.Now;
        public DateTime SqDate
        {
            get { return _SqDate; }
            set { _SqDate = value; RaisePropertyChanged("SqDate"); }
        }

        private Visibility _zxsbVisibility;
        public Visibility ZxsbVisibility
        {
            get { return _zxsbVisibility; }
            set { _zxsbVisibility = value; RaisePropertyChanged("ZxsbVisibility"); }
        }

        private Visibility _ycsbVisibility;
        public Visibility YcsbVisibility
        {
            get { return _ycsbVisibility; }
            set { _ycsbVisibility = value; RaisePropertyChanged("YcsbVisibility"); }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(b =>
                {
                    // Null before the first run, hence the check; cancelling keeps continuations
                    // of the current chain that have not started yet from running.
                    if (CancellationToken != null)
                        CancellationToken.Cancel();
                    b.DialogResult = false;
                });
            }
        }

        #region 打开申报文件夹
        public ICommand OpenDeclarationPathCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(b =>
                {
                    // The dialog is closed first, and the folder opens only when SbPath is set and
                    // still exists, so a missing folder just closes the dialog.
                    b.DialogResult = false;
                    if (!string.IsNullOrEmpty(SbPath))
                    {
                        if (Directory.Exists(SbPath))
                        {
                            System.Diagnostics.Process.Start(SbPath);
                        }
                    }
                });
            }
        }
        #endregion

        public ICommand RemoteDeclarationCommand { get { return new RelayCommand(RemoteDeclaration); } }

        #region 查看详细
        /// <summary>
        /// 返回详细界面
        /// </summary>
        public ICommand ViewDetailsCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Opens the application named by ResultMenu, handing it CloseResultWindow as a
                    // callback.
                    ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.OpenApplication(ResultMenu.AppInfo.AppName, new Action(CloseResultWindow));
                });
            }
        }

        private static void CloseResultWindow()
        {
            ElraDor.Helper.ObservableObject.WindowSwitcher.Do("CSDataDeclareResultView", "CloseHomeWindow");
        }
        #endregion

        #region 申报
        /// <summary>
        /// 申报
        /// </summary>
        public ICommand DeclarationCommand
        {
            get
            {
                return new RelayCommand<MahApps.Metro.Controls.MetroWindow>(b =>
                {
                    try
                    {
                        //正在申报时不再申报
                        if (_IsDeclaring)
                        {
                            return;
                        }

                        BeginInvoke();
                    }
                    catch (Exception ex)
                    {
                        // Clears the flag so a failure while starting the run does not block later
                        // attempts.
                        _IsDeclaring = false;
                        CommonFunctions.WriteExceptionLog(ex, "");
                    }
                });
            }
        }
        #endregion

        private void BeginInvoke()
        {
            try
            {
                // Per-run state is reset before the first task starts, because the continuations
                // read these shared fields rather than task results.
                _IsDeclaring = true;
                IsHaveUpLoad = true;
                IsHaveUpLoadMsg = string.Empty;
                _CheckResult = null;
                _DeclareResult = null;
                _CancelAutoDeclare = false;
                _DeclareMsg = "";
                ProgressBarVisibility = System.Windows.Visibility.Visible;
                // A fresh source per run, since the previous one may already be cancelled.
                CancellationToken = new System.Threading.CancellationTokenSource();

                var task = Task.Factory.StartNew(new Action(delegate
                {
                    // The result array is stored in the shared field so the continuations can read
                    // it.
                    _CheckResult = fTWarehouseInventoryDataLogic.DeclareBusinessLogic_ZGRD(SqDate.ToString("yyyy-MM-dd"), SbType.金关电子申报, true, DeclareDataIdList);
                }), CancellationToken.Token);

                var task2 = task.ContinueWith(t =>
                {
                    // This continuation runs whether the check task finished or faulted; only no
                    // fault plus element 0 true counts as success, and then it returns and the
                    // chain goes on.
                    if (!t.IsFaulted && _CheckResult != null && (bool)_CheckResult[0])
                    {
                        return;
                    }
                    if (t.IsFaulted)
                        CommonFunctions.WriteExceptionLog(t.Exception, "申报生成远程申报信息错误！");

                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // A null result, as after an exception in the check, shows the generic
                        // message instead of element 1.
                        ErrorText = _CheckResult != null ? _CheckResult[1].ToString() : "申报过程出错";
                    }));
                    _IsDeclaring = false;
                    ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                    // Cancelling here cancels task3 and the final continuation before they start,
                    // since both were registered with this token, so the declare stage never runs
                    // after a failed check.
                    CancellationToken.Cancel();
                }, CancellationToken.Token);

                // Runs ClearErrorText between the check and the declare stage.
                var task3 = task2.ContinueWith(new Action<Task>(ClearErrorText), CancellationToken.Token);

                task3.ContinueWith(new Action<Task>(DeclareAfterCheck), CancellationToken.Token);
            }
            catch (Exception ex)
            {
                CancellationToken.Cancel();
                _IsDeclaring = false;
                CommonFunctions.WriteExceptionLog(ex, "申报生成远程申报信息错误！");
            }
        }

        /// <summary>
        /// Second stage, run on a pool thread after a successful check: it opens the declare panel,
        /// waits, then calls Declare_ZGRD with the checked Declare list and element 2 of the check
        /// result.
        /// </summary>
        private void DeclareAfterCheck(Task t)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                FlyPanelDeclareIsOpen = true;
            }));
            // Blocks only this background thread, not the UI, for two seconds while the declare
            // panel is shown.
            System.Threading.Thread.Sleep(2000);

            _DeclareResult = fTWarehouseInventoryDataLogic.Declare_ZGRD(SbType.金关电子申报, (List<ETRIMP_BusinessLogic.Declare>)_CheckResult[1], "", SqDate.ToString("yyyy-MM-dd"), _CheckResult[2].ToString(), SbPath, _CancelAutoDeclare, _DeclareMsg, "", DeclareDataIdList, IsHaveUpLoad, IsHaveUpLoadMsg);

            // A null result is handled like an error result: same message, panels closed, flag
            // cleared and token cancelled.
            if (_DeclareResult == null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ErrorText = "申报过程出错";
                    ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                    FlyPanelDeclareIsOpen = false;
                }));
                _IsDeclaring = false;
                CancellationToken.Cancel();
            }
            else
            {
                bool hasError = (bool)_DeclareResult[0];
                StringBuilder sb = (StringBuilder)_DeclareResult[1];
                if (hasError)
                {
                    // The export text is discarded on error, so nothing from a failed run is
                    // shown.
                    sb.Clear();
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ErrorText = "申报过程出错";
                        ProgressBarVisibility = System.Windows.Visibility.Collapsed;
                        FlyPanelDeclareIsOpen = false;
                    }));
                    _IsDeclaring = false;
                    CancellationToken.Cancel();
                }
                else
                {
                    // All success updates run in one synchronous dispatcher call, so the text,
                    // path and panel visibility change together before the backup starts.
                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, (Delegate)new Action(delegate
                    {
                        ExportDriectoryText = sb.ToString();
                        FlyPanelSuccessIsOpen = true;
                        SbPath = (string)_DeclareResult[3];
                        // In the 广州南沙保税申报 mode the Zxsb panel is hidden and the Ycsb panel follows
                        // element 4, so element 4 false hides both; every other mode shows only
                        // Zxsb.
                        if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.广州南沙保税申报)
                        {
                            ZxsbVisibility = System.Windows.Visibility.Collapsed;
                            if ((bool)_DeclareResult[4])
                            {
                                YcsbVisibility = System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                YcsbVisibility = System.Windows.Visibility.Collapsed;
                            }
                        }
                        else
                        {
                            YcsbVisibility = System.Windows.Visibility.Collapsed;
                            ZxsbVisibility = Visibility.Visible;
                        }
                    }));
                    // _IsDeclaring stays true until the backup returns, so a new run cannot start
                    // during it; the token is not cancelled on this path.
                    _CloudBackupLogic.SbAutoCloudBackData();
                    _IsDeclaring = false;
                }
            }
        }
    }
}
