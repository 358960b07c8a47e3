/*
 * A view model behind a declaration dialog that runs a background chain of three steps: a business
 * check through DeclareBusinessLogic_ZGRD, then PrepareDeclareData, then Declare_ZGRD. It turns
 * each result into bound UI state: ErrorText, the progress indicator, two fly-out panels and two
 * button visibilities. The steps share closure variables and one CancellationTokenSource.
 * Cancelling that source is how a failed step stops the steps after it. The _isDeclaring flag
 * makes a second click a no-op until the chain ends, and other commands cancel it, open the output
 * folder or switch to other applications.
 */
using DradaZo;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;
using MahApps.Metro.Controls;
using ElraDor.Helper;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class FTCSDataDeclareViewModel : ObservableObject
    {
        #region 构造函数
        /// <summary>
        /// Seeds the declaration date with the current moment and starts with the progress
        /// indicator hidden and no error or export text. IsHaveUpLoad starts true, though
        /// StartDeclare resets it on every run anyway.
        /// </summary>
        public FTCSDataDeclareViewModel()
        {
            this.SqDate = DateTime.Now;
            TabName = (String)System.Windows.Application.Current.Resources["BusinessOperationName_HGSB"];
            ProgressBarVisibility = Visibility.Collapsed;
            ExportDriectoryText = "";
            ErrorText = "";
            IsHaveUpLoad = true;
            IsHaveUpLoadMsg = string.Empty;
            // The instance passes itself to InitializationWindow, a member of this partial class.
            InitializationWindow(this);
        }
        IntelligentReportDataCheckLogic IntelligentReportDataCheckLogicT = new IntelligentReportDataCheckLogic();
        DeclarationDataLogic _declarationDataLogic = new DeclarationDataLogic(new EvmeBex.DataOperate());
        CloudBackupLogic _cloudBackupLogic = new CloudBackupLogic();

        private readonly ETRIMP_BusinessLogic.PlatformProcessing proce = new ETRIMP_BusinessLogic.PlatformProcessing();
        /// <summary>
        /// 操作名称
        /// </summary>
        private string _tabName;
        /// <summary>
        /// 取消token
        /// </summary>
        public CancellationTokenSource CancellationToken;

        /// <summary>
        /// Caller-filled ids handed unchanged to both DeclareBusinessLogic_ZGRD and Declare_ZGRD.
        /// An empty list is passed through as is.
        /// </summary>
        public List<string> DeclareDataIdList = new List<string>();
        #endregion
        #region property
        /// <summary>
        /// 等待进度框是否显示
        /// </summary>
        private Visibility _progressBarVisibility;
        public string TabName
        {
            get { return _tabName; }
            set { _tabName = value; }
        }

        /// <summary>
        /// 等待进度框显示与否
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                _progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 报关单是否生成
        /// </summary>
        private bool _flyPanelSuccessIsOpen;
        public bool FlyPanelSuccessIsOpen
        {
            get { return _flyPanelSuccessIsOpen; }
            set
            {
                _flyPanelSuccessIsOpen = value;
                this.RaisePropertyChanged("FlyPanelSuccessIsOpen");
            }
        }
        /// <summary>
        /// 远程报关是否成功
        /// </summary>
        private bool _flyPanelDeclareIsOpen;
        public bool FlyPanelDeclareIsOpen
        {
            get { return _flyPanelDeclareIsOpen; }
            set
            {
                _flyPanelDeclareIsOpen = value;
                this.RaisePropertyChanged("FlyPanelDeclareIsOpen");
            }
        }

        private string _exportDircetoryText;
        /// <summary>
        /// 导出文件存放文件夹路径
        /// </summary>
        public string ExportDriectoryText
        {
            get { return _exportDircetoryText; }

            set
            {
                _exportDircetoryText = value;
                this.RaisePropertyChanged("ExportDriectoryText");
            }
        }
        /// <summary>
        /// 报关单文件路径（文件夹+文件名）
        /// </summary>
        private string _sbPath;
        /// <summary>
        /// Unlike most properties here, it raises no change notification. It is written on the UI
        /// thread from element 3 of the Declare_ZGRD result.
        /// </summary>
        public string SbPath
        {
            get { return _sbPath; }
            set
            {
                _sbPath = value;
            }
        }
        private string _errorText;
        public string ErrorText
        {
            get { return _errorText; }
            set { _errorText = value; this.RaisePropertyChanged("ErrorText"); }
        }
        private DateTime SqDateT;
        /// <summary>
        /// The date reaches both logic calls only as a "yyyy-MM-dd" string, so any time-of-day part
        /// is dropped.
        /// </summary>
        public DateTime SqDate { get { return SqDateT; } set { SqDateT = value; this.RaisePropertyChanged("SqDate"); } }
        /// <summary>
        /// 生成报关单按钮显示与否
        /// </summary>
        private Visibility _zxsbVisibility;

        /// <summary>
        /// In the Web mode this starts collapsed for each result, and becomes visible only when
        /// Declare_ZGRD reports true in element 4.
        /// </summary>
        public Visibility ZxsbVisibility
        {
            get { return _zxsbVisibility; }

            set
            {
                _zxsbVisibility = value;
                this.RaisePropertyChanged("ZxsbVisibility");
            }
        }
        private Visibility _ycsbVisibility;

        public Visibility YcsbVisibility
        {
            get { return _ycsbVisibility; }

            set
            {
                _ycsbVisibility = value;
                this.RaisePropertyChanged("YcsbVisibility");
            }
        }
        #endregion

        #region command

        /// <summary>
        /// A new RelayCommand is built on each read of the property; the command keeps no state of
        /// its own.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(
                    b =>
                    {
                        // The source stays null until the first StartDeclare, so cancelling before
                        // any run is skipped.
                        if (CancellationToken != null)
                        {
                            CancellationToken.Cancel();
                        }

                        // Setting DialogResult on a WPF window opened with ShowDialog closes it.
                        b.DialogResult = false;

                    });
            }
        }

        public ICommand OpenDeclarationPathCommand
        {
            get
            {
                return new RelayCommand<Window>(
                    b =>
                    {
                        // The window is closed before the folder check, so it closes whether or
                        // not a folder opens.
                        b.DialogResult = false;
                        // Only a path naming an existing directory is handed to the shell; any
                        // other value opens nothing.
                        if (!string.IsNullOrEmpty(SbPath) && Directory.Exists(SbPath))
                        {
                            Process.Start(SbPath);
                        }
                    });
            }
        }


        public ICommand RemoteDeclarationCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    var remoteDeclarationPath = DradaZo.SysLogic.GetRemoteDeclarationPath();
                    // The action runs as a callback of OpenApplication, which receives the
                    // application name from resources.
                    ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.OpenApplication((String)Application.Current.Resources["EntertainmentName_YCSB"], (Action)(() =>
                    {
                        WindowSwitcher.Do("Remote", "ChagneRemoteDate");

                    }));

                });
            }
        }
        public ICommand ViewDetailsCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ETRIMP_IntegrationPlatWPF.ViewModel.IntegrationPlatViewModel.instance.OpenApplication((String)Application.Current.Resources["EntertainmentName_HGJKZX"], (Action)(
                      () =>
                      {
                          WindowSwitcher.Do("FTCS", "FTCSDelareWare");
                      }));
                });
            }
        }
        /// <summary>
        /// 生成报关单
        /// </summary>
        public ICommand DeclarationCommand
        {
            get
            {
                return new RelayCommand<MetroWindow>(b =>
                {
                    try
                    {
                        // Re-entry guard: while a chain is running, further clicks return without
                        // starting another.
                        if (_isDeclaring)
                            return;

                        StartDeclare();
                    }
                    catch (Exception e)
                    {
                        // Only exceptions escaping StartDeclare land here; the flag is cleared so
                        // the next click can start again.
                        _isDeclaring = false;
                        CommonFunctions.WriteExceptionLog(e, (String)Application.Current.Resources["ErrorInformation_SBDCYCWZ"]);
                    }
                });
            }
        }

        private bool _isDeclaring;

        /// <summary>
        /// Only the scheduling of the tasks runs on the calling thread; the three steps run as
        /// tasks. Every path that reaches the end of the last step clears _isDeclaring.
        /// </summary>
        private void StartDeclare()
        {
            try
            {
                _isDeclaring = true;
                IsHaveUpLoad = true;
                IsHaveUpLoadMsg = string.Empty;
                object[] businessResult = null;
                object[] declareResult = null;
                bool declareFlag = false;
                string declareText = "";
                ProgressBarVisibility = Visibility.Visible;
                // A fresh source per run, so a cancel from an earlier run cannot stop this one.
                CancellationToken = new CancellationTokenSource();

                // The token only stops the task if cancelled before it starts. Once running, the
                // business call is not interrupted. Its result array is read by index later: [0]
                // success flag, [1] either an error message or the List<Declare>, [2] a value
                // passed on as a string.
                var t = Task.Factory.StartNew(() => businessResult = _declarationDataLogic.DeclareBusinessLogic_ZGRD(SqDate.ToString("yyyy-MM-dd"), SbType.HGJK, true, DeclareDataIdList), CancellationToken.Token);
                var t1 = t.ContinueWith(b =>
                {
                    //判断是否为业务录入，检查出错退出
                    if (b.IsFaulted || businessResult == null || !(bool)businessResult[0])
                    {
                        // A faulted task leaves businessResult null, so the message falls back to
                        // the ErrorText resource.
                        if (b.IsFaulted)
                            CommonFunctions.WriteExceptionLog(b.Exception, (String)Application.Current.Resources["DeclareException"]);
                        string businessError = businessResult != null ? businessResult[1].ToString() : (string)Application.Current.Resources["ErrorText"];
                        Application.Current.Dispatcher.Invoke(new Action(() => ErrorText = businessError), new object[] { });
                        _isDeclaring = false;
                        ProgressBarVisibility = Visibility.Collapsed;
                        // Cancelling here cancels both later continuations, which were created
                        // with this same token, so neither runs after a failed check.
                        CancellationToken.Cancel();
                    }
                }, CancellationToken.Token);
                // declareFlag and declareText are captured locals. PrepareDeclareData fills them
                // by ref before the final step reads them.
                var t2 = t1.ContinueWith(a => PrepareDeclareData(ref declareFlag, ref declareText), CancellationToken.Token);
                t2.ContinueWith(a =>
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ProgressBarVisibility = Visibility.Collapsed;
                        FlyPanelDeclareIsOpen = true;
                    }), new object[] { });
                    // Blocks the worker thread for 2000 ms after the declare panel opens, so
                    // Declare_ZGRD starts at least two seconds after the panel is shown.
                    Thread.Sleep(2000);

                    // The result array is read by index: [0] bool, [1] StringBuilder of export
                    // info, [2] DataTable, [3] the path stored into SbPath, [4] a bool that drives
                    // button visibility in the Web mode.
                    declareResult = _declarationDataLogic.Declare_ZGRD(SbType.HGJK, ((List<ETRIMP_BusinessLogic.Declare>)businessResult[1]), "", SqDate.ToString("yyyy-MM-dd"), businessResult[2].ToString(), _sbPath, declareFlag, declareText, (string)Application.Current.Resources["BusinessOperationName_SB"], DeclareDataIdList, IsHaveUpLoad, IsHaveUpLoadMsg);

                    if (declareResult != null)
                    {
                        bool result = (bool)declareResult[0];
                        StringBuilder exportInfo = (StringBuilder)declareResult[1];
                        DataTable declareTable = (DataTable)declareResult[2];
                        // A false value in element 0 leads to the branch that shows export info
                        // and the success panel. A true value leads to the error branch below.
                        if (!result)
                        {
                            Action action = new Action(() =>
                            {
                                ExportDriectoryText = exportInfo.ToString();
                                FlyPanelSuccessIsOpen = true;
                                SbPath = (string)declareResult[3];
                                // Worked cases. Any non-Web mode gives Ycsb collapsed and Zxsb
                                // visible. Web with element 4 true gives both visible. Web with
                                // element 4 false gives both collapsed.
                                if (GlobalSystemParam.DeclarationWays != DeclarationWays.Web)
                                {
                                    YcsbVisibility = Visibility.Collapsed;
                                    ZxsbVisibility = Visibility.Visible;
                                }
                                else
                                {
                                    ZxsbVisibility = Visibility.Collapsed;
                                    if ((bool)declareResult[4])
                                    {
                                        YcsbVisibility = Visibility.Visible;
                                        ZxsbVisibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        YcsbVisibility = Visibility.Collapsed;
                                    }
                                }
                            });
                            // The UI update is awaited synchronously; only after it returns does
                            // the backup run, still on the worker thread.
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, action);
                            //一站式平台自动备份导出文件
                            _cloudBackupLogic.SbAutoCloudBackData();
                        }
                        else
                        {
                            // The export text gathered by Declare_ZGRD is discarded, and only the
                            // generic ErrorText resource is shown.
                            exportInfo.Clear();
                            Action action = new Action(() =>
                            {
                                ErrorText = (string)Application.Current.Resources["ErrorText"];
                                ProgressBarVisibility = Visibility.Collapsed;
                                FlyPanelDeclareIsOpen = false;
                            });
                            Application.Current.Dispatcher.Invoke(action, new object[] { });
                            _isDeclaring = false;
                            CancellationToken.Cancel();
                        }
                    }
                    else
                    {
                        Action action = new Action(() =>
                        {
                            ErrorText = (string)Application.Current.Resources["ErrorText"];
                            ProgressBarVisibility = Visibility.Collapsed;
                            FlyPanelDeclareIsOpen = false;
                        });
                        Application.Current.Dispatcher.Invoke(action, new object[] { });
                        _isDeclaring = false;
                        CancellationToken.Cancel();
                    }
                    // Reached on all three result paths, success included, where the token is
                    // never cancelled.
                    _isDeclaring = false;
                }, CancellationToken.Token);

            }
            catch (Exception e)
            {
                // Covers only exceptions thrown while the chain is being set up. Failures inside
                // the continuations are not seen by this handler.
                CancellationToken.Cancel();
                _isDeclaring = false;
                CommonFunctions.WriteExceptionLog(e, (String)Application.Current.Resources["DeclareException"]);
            }
        }
        /// <summary>
        /// Public fields without change notification. StartDeclare resets them to true and empty
        /// before each run and passes them to Declare_ZGRD.
        /// </summary>
        public bool IsHaveUpLoad = true;
        public string IsHaveUpLoadMsg;
        #endregion


    }
}
