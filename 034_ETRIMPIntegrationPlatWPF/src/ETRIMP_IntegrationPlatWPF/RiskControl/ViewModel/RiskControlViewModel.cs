/*
 * Holds the state and commands behind the risk-control workspace, shared through one static
 * instance that MethodNew can replace. The constructor picks the home page from the declare-system
 * version and the user right, sets the matching menu visibility, starts template setup in the
 * background and then loads the home-page pending counts. Pages are kept in WorkSpaceItemsSource.
 * Most commands open dialogs, a browser window, attachments or the index-analysis page. For
 * purchasing, GetGlyyCount runs on a worker task, fills GlyhCountEntity and decides
 * IsBuyRightNowVisible. LoadHistoryDts loads records on a worker task and hands every UI change to
 * the dispatcher, as AddFjOperateInfo also does.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.RiskControl.Model;
using ETRIMP_IntegrationPlatWPF.RiskControl.RCUI;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer;
using Entities.WM.RiskControlEntities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DeclareSystemType = ETRIMP_Common.CommonEnum.DeclareSystemType;
using UserRights = ETRIMP_Common.CommonEnum.UserRights;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{

    /// <summary>
    /// 风险管控页面的ViewModel
    /// </summary>
    public partial class RiskControlViewModel : ObservableObject
    {

        /// <summary>
        /// RiskControlViewModel的实例，提供视图使用
        /// </summary>
        public static RiskControlViewModel Instence = new RiskControlViewModel();

        /// <summary>
        /// Used only by InitMB, which calls it from a background task.
        /// </summary>
        private readonly PlatformProcessing BLO_Platform = new PlatformProcessing();
        /// <summary>
        /// 风险管控模块的新模式
        /// </summary>
        private bool _IsNewModule = false;

        /// <summary>
        /// 企业联络员权限标识，不可删
        /// </summary>
        public bool isWZF = false;

        /// <summary>
        /// 获取关联号数量的接口是否正常
        /// </summary>
        public bool IsWebInfGetGlyyCountNormal = true;

        /// <summary>
        /// Is 风险管控 New Module
        /// </summary>
        internal bool IsNewModule
        {
            get { return _IsNewModule; }
            // Setting through the property notifies bindings. The constructor writes _IsNewModule
            // directly, so the first value is set without any notification.
            set
            {
                _IsNewModule = value;
                RaisePropertyChanged("IsNewModule");
            }
        }

        /// <summary>
        /// 首页指数分析按钮是否可见
        /// </summary>
        private bool _IsIndexAnalysisBtnVisible = true;
        /// <summary>
        /// 首页指数分析按钮是否可见
        /// </summary>
        public bool IsIndexAnalysisBtnVisible
        {
            get { return _IsIndexAnalysisBtnVisible; }
            // The setter is private, so only code in this class can change the button's
            // visibility.
            private set
            {
                _IsIndexAnalysisBtnVisible = value;
                RaisePropertyChanged("IsIndexAnalysisBtnVisible");
            }
        }

        /// <summary>
        /// 风险管控业务逻辑
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic = new RiskControlBizLogic();


        /// <summary>
        /// TabSelectionChangedCommand returns early while this is null. IndexAnalysisCommand adds
        /// its new page through it.
        /// </summary>
        private RCBaseViewModel _BaseViewModel;
        /// <summary>
        /// ViewModel基类，页面添加到WorkSpaceItemsSource的时候需要将RCBaseViewModel的实例添加到WorkSpaceItemsSource
        /// </summary>
        public RCBaseViewModel BaseViewModel
        {
            get { return _BaseViewModel; }
            set { _BaseViewModel = value; RaisePropertyChanged("BaseViewModel"); }
        }

        /// <summary>
        /// Holds whatever page the workspace binding marks as selected. Nothing in this class reads
        /// it.
        /// </summary>
        private RCBaseViewModel _SelectedWorkSpaceItem;
        /// <summary>
        /// 工作区中当前选中的页面
        /// </summary>
        public RCBaseViewModel SelectedWorkSpaceItem
        {
            get { return _SelectedWorkSpaceItem; }
            set { _SelectedWorkSpaceItem = value; RaisePropertyChanged("SelectedWorkSpaceItem"); }
        }

        private bool _FJDownloadLoading;
        /// <summary>
        /// 附件下载中（显示等待）
        /// </summary>
        public bool FJDownloadLoading
        {
            get { return _FJDownloadLoading; }
            set { _FJDownloadLoading = value; RaisePropertyChanged("FJDownloadLoading"); }
        }

        /// <summary>
        /// 下载页面所选记录的附件（法规、方案或一般附件）到导出目录
        /// </summary>
        public void DownLoadFj(string fjname, FjType fjType, RCBaseViewModel viewModel)
        {
            // Maps the attachment kind to the type text passed on. For example, FjType.FG gives
            // "法规", FjType.FA gives "方案", and every other value gives an empty string. The
            // download itself is delegated to the given page's LoadFileFromCloud.
            string type = fjType == FjType.FG ? "法规" : fjType == FjType.FA ? "方案" : string.Empty;
            viewModel.LoadFileFromCloud(type, fjname);
        }

        /// <summary>
        /// The constructor adds exactly one home page to this collection, and the choice depends on
        /// IsNewModule.
        /// </summary>
        private ObservableCollection<RCBaseViewModel> _WorkSpaceItemsSource = new ObservableCollection<RCBaseViewModel>();
        /// <summary>
        /// 风险管控工作区内容，所有风险管控页面都绑定这个
        /// </summary>
        public ObservableCollection<RCBaseViewModel> WorkSpaceItemsSource
        {
            get
            {
                return _WorkSpaceItemsSource;
            }
            set
            {
                _WorkSpaceItemsSource = value;
                RaisePropertyChanged("WorkSpaceItemsSource");
            }
        }

        /// <summary>
        /// The count xmhtYq.
        /// </summary>
        private decimal _countXmhtYq;

        /// <summary>
        /// The count kphzYq.
        /// </summary>
        private decimal _countKphzYq;

        /// <summary>
        /// Gets or sets the count xmhtYq.
        /// </summary>
        /// <value>The count xmhtYq.</value>
        public decimal CountXmhtYq
        {
            get { return _countXmhtYq; }
            set
            {
                _countXmhtYq = value;
                RaisePropertyChanged("CountXmhtYq");
                // CountSumYq has no backing field or setter, so every change to one of its addends
                // must announce it here. Without this, the home-page total would stay stale.
                RaisePropertyChanged("CountSumYq");
            }
        }

        /// <summary>
        /// Gets or sets the count kphzYq.
        /// </summary>
        /// <value>The count kphzYq.</value>
        public decimal CountKphzYq
        {
            get { return _countKphzYq; }
            set
            {
                // Raises CountSumYq for the same reason as CountXmhtYq does.
                _countKphzYq = value; RaisePropertyChanged("CountKphzYq"); RaisePropertyChanged("CountSumYq");
            }
        }

        /// <summary>
        /// 首页待申报合计
        /// </summary>
        public decimal CountSumYq
        {
            // Computed on each read, for example CountKphzYq 3 plus CountXmhtYq 2 gives 5.
            get { return CountKphzYq + CountXmhtYq; }
        }


        /// <summary>
        /// 无申报进出口资质角色，显示企业首页的Visibility
        /// </summary>
        private Visibility _WMVisibility = Visibility.Collapsed;
        /// <summary>
        /// 无申报进出口资质角色，显示企业首页的Visibility
        /// </summary>
        public Visibility WMVisibility
        {
            get { return _WMVisibility; }
            set
            {
                _WMVisibility = value;
                RaisePropertyChanged("WMVisibility");
            }
        }

        /// <summary>
        /// 无申报进出口资质角色，显示企业首页的Visibility
        /// </summary>
        private Visibility _SCVisibility = Visibility.Collapsed;
        /// <summary>
        /// 无申报进出口资质角色，显示企业首页的Visibility
        /// </summary>
        public Visibility SCVisibility
        {
            get { return _SCVisibility; }
            set
            {
                _SCVisibility = value;
                RaisePropertyChanged("SCVisibility");
            }
        }

        /// <summary>
        /// 底部的版权文字
        /// </summary>
        private Visibility _LtTextShow;
        /// <summary>
        /// 底部的版权文字
        /// </summary>
        public Visibility LtTextShow
        {
            // Defaults to Visibility.Visible, the enum's zero value, unless the constructor
            // collapses it for one area code.
            get { return _LtTextShow; }
            set
            {
                _LtTextShow = value;
                RaisePropertyChanged("LtTextShow");
            }
        }

        /// <summary>
        /// Gets or sets the count finish.
        /// </summary>
        /// <value>The count finish.</value>
        public int CountFinish
        {
            // Backed by _countFinish, which is declared further down with the other counters.
            get { return _countFinish; }
            set { _countFinish = value; RaisePropertyChanged("CountFinish"); }
        }

        /// <summary>
        /// Gets or sets the count total.
        /// </summary>
        /// <value>The count total.</value>
        public int CountTotal
        {
            // AddFjOperateInfo raises this by one for each entity it adds.
            get { return _countTotal; }
            set { _countTotal = value; RaisePropertyChanged("CountTotal"); }
        }

        /// <summary>
        /// Rows are appended only on the dispatcher thread by AddFjOperateInfo, and
        /// OpenFilePathCommand receives single items from it.
        /// </summary>
        private ObservableCollection<FjOperateEntity> _FjOperateCollection = new ObservableCollection<FjOperateEntity>();
        /// <summary>
        /// Gets or sets the FjOperateCollection.
        /// </summary>
        public ObservableCollection<FjOperateEntity> FjOperateCollection
        {
            get { return _FjOperateCollection; }
            set { _FjOperateCollection = value; RaisePropertyChanged("FjOperateCollection"); }
        }

        /// <summary>
        /// 显示日志PopUpIsOpen
        /// </summary>
        private bool _showLogIsOpen;
        /// <summary>
        /// 显示日志PopUpIsOpen
        /// </summary>
        public bool ShowLogIsOpen
        {
            get { return _showLogIsOpen; }
            set { _showLogIsOpen = value; RaisePropertyChanged("ShowLogIsOpen"); }
        }

        /// <summary>
        /// 存储企业菜单空间是否展示
        /// </summary>
        private Visibility _CpxxMenuVisibility;
        /// <summary>
        /// 存储企业菜单空间是否展示
        /// </summary>
        public Visibility CpxxMenuVisibility
        {
            get { return _CpxxMenuVisibility; }
            set { _CpxxMenuVisibility = value; RaisePropertyChanged("CpxxMenuVisibility"); }
        }
        /// <summary>
        /// 企业联络员权限存储Visibility变化
        /// </summary>
        private Visibility _WZFVisibility = Visibility.Collapsed;
        /// <summary>
        /// 企业联络员权限存储Visibility变化
        /// </summary>
        public Visibility WZFVisibility
        {
            get { return _WZFVisibility; }
            set { _WZFVisibility = value; RaisePropertyChanged("WZFVisibility"); }
        }

        /// <summary>
        /// 风险管控模块的新模式
        /// </summary>
        private Visibility _isNewModuleVisibility = Visibility.Collapsed;
        /// <summary>
        /// 风险管控模块的新模式
        /// </summary>
        public Visibility IsNewModuleVisibility
        {
            get { return _isNewModuleVisibility; }
            set
            {
                _isNewModuleVisibility = value;
                RaisePropertyChanged("IsNewModuleVisibility");
            }
        }

        /// <summary>
        /// Gets or sets the count ok.
        /// </summary>
        /// <value>The count ok.</value>
        public int CountOk
        {
            get { return _countOk; }
            set { _countOk = value; RaisePropertyChanged("CountOk"); }
        }

        /// <summary>
        /// Gets or sets the count under.
        /// </summary>
        /// <value>The count under.</value>
        public int CountUnder
        {
            get { return _countUnder; }
            set { _countUnder = value; RaisePropertyChanged("CountUnder"); }
        }


        /// <summary>
        /// Gets or sets the count total email.
        /// </summary>
        /// <value>The count total email.</value>
        public int CountTotalEmail
        {
            get { return _countTotalEmail; }
            set { _countTotalEmail = value; RaisePropertyChanged("CountTotalEmail"); }
        }

        /// <summary>
        /// 关联更多功能和最近的申报
        /// </summary>
        private GlyhCountEntity _glyhCountEntity = new GlyhCountEntity();
        /// <summary>
        /// 关联更多功能和最近的申报
        /// </summary>
        public GlyhCountEntity GlyhCountEntity
        {
            // GetGlyyCount changes this object's properties in place instead of assigning a new
            // one, so no GlyhCountEntity change notification comes from that method.
            get { return _glyhCountEntity; }
            set { _glyhCountEntity = value; RaisePropertyChanged("GlyhCountEntity"); }
        }

        /// <summary>
        /// 存储查看申报详情实体
        /// </summary>
        private ObservableCollection<Entities.WM.RiskControlEntities.ghs> _DeclarationsCollection = new ObservableCollection<Entities.WM.RiskControlEntities.ghs>();
        /// <summary>
        /// 存储查看申报详情实体
        /// </summary>
        public ObservableCollection<Entities.WM.RiskControlEntities.ghs> DeclarationsCollection
        {
            // LoadHistoryDts copies new rows into this existing collection rather than replacing
            // it, so bindings keep the same instance.
            get { return _DeclarationsCollection; }
            set { _DeclarationsCollection = value; RaisePropertyChanged("DeclarationsCollection"); }
        }

        /// <summary>
        /// 显示等待图片
        /// </summary>
        private bool _waitImg;
        /// <summary>
        /// 显示等待图片
        /// </summary>
        public bool WaitImg
        {
            // LoadHistoryDts sets this to true before its query and back to false after success,
            // error or exception.
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        /// <summary>
        /// 存储更多关联详情面板是否展示
        /// </summary>
        private Visibility _detailVisibility = Visibility.Collapsed;
        /// <summary>
        /// 存储更多关联详情面板是否展示
        /// </summary>
        public Visibility DetailVisibility
        {
            get { return _detailVisibility; }
            set { _detailVisibility = value; RaisePropertyChanged("DetailVisibility"); }
        }

        /// <summary>
        /// 存储BuyRightNow显示的字段判断以前的是否有电子化的申报号记录(true表示没有就显示免费马上购买按钮)
        /// </summary>
        private bool _isBuyRightNowVisible = false;
        /// <summary>
        /// 存储BuyRightNow显示的字段判断以前的是否有电子化的申报号记录(true表示没有就显示免费马上购买按钮)
        /// </summary>
        public bool IsBuyRightNowVisible
        {
            // GetGlyyCount only ever sets this to true, either when no total exists or when usage
            // reaches 70 percent.
            get { return _isBuyRightNowVisible; }
            set { _isBuyRightNowVisible = value; RaisePropertyChanged("IsBuyRightNowVisible"); }
        }

        private string _copyright = string.Empty;
        /// <summary>
        /// 版权信息
        /// </summary>
        public string CopyRight
        {
            get { return _copyright; }
            set { _copyright = value; RaisePropertyChanged("CopyRight"); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        private RiskControlViewModel()
        {
            CopyRight = "COPYRIGHT_PREFIX" + GlobalSystemParam.CopyRight + "COPYRIGHT_SUFFIX";

            // Only in the 金仓版 version are the WM home parts shown, and the new module is enabled
            // just for the logistics-company and enterprise-liaison roles. Other roles keep the
            // initial false.
            if (GlobalSystemParam.CurrentSBVersionType == DeclareSystemType.金仓版)
            {
                WMVisibility = Visibility.Visible;
                SCVisibility = Visibility.Collapsed;
                if (GlobalSystemParam.UserRight == UserRights.物流企业 || GlobalSystemParam.UserRight == UserRights.企业联络员)
                {
                    _IsNewModule = true;
                }
            }
            else
            {
                WMVisibility = Visibility.Collapsed;
                SCVisibility = Visibility.Visible;
                _IsNewModule = false;
            }

            // The two branches are exact opposites. The new module shows the chart home page with
            // the company menu hidden, and the old module shows the classic home page with the
            // menu shown. In both cases XVisibility is false on the home tab.
            if (IsNewModule)
            {
                WorkSpaceItemsSource.Add(new HomePageChartsViewModel() { XVisibility = false, Header = "首页" });
                CpxxMenuVisibility = Visibility.Collapsed;
                IsNewModuleVisibility = Visibility.Visible;
            }
            else
            {
                WorkSpaceItemsSource.Add(new HomePageViewModel() { XVisibility = false, Header = "首页" });
                CpxxMenuVisibility = Visibility.Visible;
                IsNewModuleVisibility = Visibility.Collapsed;
            }

            // InitMB only queues work and returns at once. LoadNoticeInfo runs synchronously, so
            // constructing the instance waits for its queries.
            InitMB();

            LoadNoticeInfo();//加载首页待申报数量

            // Only this area code hides the footer text; every other code leaves LtTextShow at its
            // default.
            if (GlobalSystemParam.TheAreaCode == "AREA_CODE")
            {
                LtTextShow = Visibility.Collapsed;
            }

            // The liaison role sets isWZF, loads the online area list into the global parameters
            // synchronously during construction, and shows the liaison-only UI.
            if (GlobalSystemParam.UserRight == UserRights.企业联络员)
            {
                isWZF = true;
                GlobalSystemParam.OnlineAreaCodeList = new InterfaceClassLibrary().GetOnlineAreas();
                WZFVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 重新创建实例
        /// </summary>
        public static void MethodNew()
        {
            // Runs the whole constructor again, including its queries. References to the old
            // instance taken before this call still point to the old object, while _fjLocker is
            // static and stays shared.
            Instence = new RiskControlViewModel();
        }

        /// <summary>
        /// 点击顶部的按钮切换视图
        /// </summary>
        public RelayCommand<ExCommandParameter> TabSelectionChangedCommand
        {
            get
            {
                // The getter builds a new command object on every read.
                return new RelayCommand<ExCommandParameter>(e =>
                {
                    var Args = e.EventArgs as RoutedEventArgs;

                    // Selection-changed events also bubble up from controls nested inside the
                    // tabs. Only an event raised by a DefinedTabControl itself goes on to refresh.
                    if (Args.OriginalSource.GetType() != typeof(DefinedTabControl)) return;
                    if (BaseViewModel == null) return;

                    // Refreshes only a page that has AsEntity set or is the classic home page.
                    // Clearing DeclarationsCollection first keeps old rows from showing until
                    // RefreshUI reloads them.
                    if (BaseViewModel.AsEntity != null || BaseViewModel.GetType() == typeof(HomePageViewModel))
                    {
                        BaseViewModel.DeclarationsCollection.Clear();
                        BaseViewModel.RefreshUI();
                    }
                });
            }
        }
        /// <summary>
        /// 下载日志点击
        /// </summary>
        public RelayCommand<object> BtnOption_OnClick
        {
            get
            {
                // The parameter becomes the dialog owner when it is a Window; otherwise "as"
                // yields null and the dialog has no owner. Any exception is logged, not rethrown.
                return new RelayCommand<object>(b =>
                {
                    try
                    {
                        ETRIMP_IntegrationPlatWPF.RiskControl.View.UpDownLoadLog updateLog = new ETRIMP_IntegrationPlatWPF.RiskControl.View.UpDownLoadLog();
                        updateLog.Owner = b as Window;
                        ((UpDownLoadLogViewModel)updateLog.DataContext).LoadLogData();

                        // ShowDialog blocks until the window closes, which is why the log data is
                        // loaded before it.
                        updateLog.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "下载日志点击");
                    }
                });
            }
        }

        /// <summary>
        /// 下载日志点击
        /// </summary>
        public RelayCommand<object> ShowLogCommand
        {
            get
            {
                // Runs the same steps as BtnOption_OnClick and logs under the same label.
                return new RelayCommand<object>(b =>
                {
                    try
                    {
                        ETRIMP_IntegrationPlatWPF.RiskControl.View.UpDownLoadLog updateLog = new ETRIMP_IntegrationPlatWPF.RiskControl.View.UpDownLoadLog();
                        updateLog.Owner = b as Window;
                        ((UpDownLoadLogViewModel)updateLog.DataContext).LoadLogData();

                        updateLog.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "下载日志点击");
                    }
                });
            }
        }

        /// <summary>
        /// 打开附件命令
        /// </summary>
        public ICommand OpenFilePathCommand
        {
            get
            {
                return new RelayCommand<FjOperateEntity>(fj =>
                {
                    try
                    {
                        // A null item or an empty path does nothing, so OpenFile is only called
                        // with a non-empty path.
                        if (fj == null)
                        {
                            return;
                        }
                        if (!string.IsNullOrEmpty(fj.FilePath))
                        {
                            CommonFunctions.OpenFile(fj.FilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "打开附件命令");
                    }
                });
            }
        }

        /// <summary>
        /// 打开电子邮箱日志
        /// </summary>
        public ICommand ShowEmailLogCommand
        {
            get
            {
                // Opens the customer log window, which reads shared state from
                // UpdownLoadLogViewModel.instance instead of a fresh data context. No try/catch
                // surrounds it, unlike the other log commands.
                return new RelayCommand<Window>(b =>
                {
                    ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer.UpDownLoadLog updateLog = new ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer.UpDownLoadLog();
                    updateLog.Owner = b;
                    // Always starts on the first tab. The state list goes to index 2 when
                    // StrtingLogCollection has entries, otherwise to 1 when FailLogCollection has
                    // entries, and otherwise keeps its previous index.
                    UpdownLoadLogViewModel.instance.TabSelectIndex = 0;
                    if (UpdownLoadLogViewModel.instance.StrtingLogCollection.Count > 0)
                    {
                        UpdownLoadLogViewModel.instance.ListBoxStateItemIndex = 2;
                    }
                    else if (UpdownLoadLogViewModel.instance.FailLogCollection.Count > 0)
                    {
                        UpdownLoadLogViewModel.instance.ListBoxStateItemIndex = 1;
                    }
                    updateLog.ShowDialog();
                });
            }
        }

        /// <summary>
        /// 续费网站命令
        /// </summary>
        public ICommand RenewCommand
        {
            get
            {
                return new RelayCommand<object>(b =>
                {
                    ElraDor.WPFWindow.WinWebBrowser webBrowser = new ElraDor.WPFWindow.WinWebBrowser();
                    webBrowser.HTMLSource = ("https://renew.example/r/form?key=YOUR_FORM_KEY");
                    // The owner is the first active window, or null if none is active. Show is
                    // non-modal, so the command returns while the browser stays open.
                    webBrowser.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(c => c.IsActive);
                    webBrowser.Title = ("续费");
                    webBrowser.Height = 500;
                    webBrowser.LoadingImg = LoadingImg.这一条;
                    webBrowser.Show();
                });
            }
        }

        /// <summary>
        /// 购买按钮点击事件
        /// </summary>
        public ICommand BtnPaymentCommand
        {
            get
            {
                // GetGlyyCount runs on a thread-pool task, so the click returns at once. Its
                // results reach the UI only through the property notifications it raises.
                return new RelayCommand<object>(b => { Task.Factory.StartNew(new Action(() => { GetGlyyCount(); })); });
            }
        }

        /// <summary>
        /// 显示更多详情
        /// </summary>
        public ICommand ShowGlyhCommand
        {
            get
            {
                return new RelayCommand<object>(b =>
                {

                    // Acts as a toggle: a second click only hides the panel and does not reload
                    // the history.
                    if (DetailVisibility == Visibility.Visible)
                    {
                        DetailVisibility = Visibility.Collapsed;
                        return;
                    }

                    DetailVisibility = Visibility.Visible;

                    LoadHistoryDts();
                });
            }
        }


        /// <summary>
        /// 点击购买弹窗关闭按钮（X）
        /// </summary>
        public ICommand PaymentPopupClosedCommand
        {
            get
            {
                return new RelayCommand<object>(b =>
                {
                    // Only hides the panel; rows already in DeclarationsCollection stay loaded.
                    DetailVisibility = Visibility.Collapsed;
                });
            }
        }

        /// <summary>
        /// 打开指数分析页面
        /// </summary>
        public ICommand IndexAnalysisCommand
        {
            get
            {
                return new RelayCommand<object>(b =>
                {
                    // Each click creates another IndexAnalysisViewModel and hands it to the
                    // current page's AddMenu.
                    var devm = BaseViewModel;
                    IndexAnalysisViewModel ivm = new IndexAnalysisViewModel() { Header = "指数分析" };
                    devm.AddMenu(ivm);
                });
            }
        }

        #region 方法重载

        /// <summary>
        /// Inits the mb.
        /// </summary>
        public void InitMB()
        {
            // Fire-and-forget: the caller neither waits for the task nor sees its exceptions.
            Task.Factory.StartNew(() =>
            {
                // Builds the fixed two-entry parameter array that BLO_Platform.InitMB receives.
                string[] stpmc = new string[2];
                stpmc[0] = "MB_PARAM_1";
                stpmc[1] = "MB_PARAM_2";
                BLO_Platform.InitMB(stpmc);
            });
        }

        #endregion

        /// <summary>
        /// 电子邮箱总报关数量
        /// </summary>
        private int _countTotalEmail = 0;

        /// <summary>
        /// 成功数量
        /// </summary>
        private int _countOk = 0;
        /// <summary>
        /// 失败数量
        /// </summary>
        private int _countUnder = 0;


        /// <summary>
        ///完成记录数量
        /// </summary>
        private int _countFinish = 0;

        /// <summary>
        /// 总数数量
        /// </summary>
        private int _countTotal = 0;

        /// <summary>
        /// 同时操作
        /// </summary>
        private static object _fjLocker = new object();

        /// <summary>
        /// 增加附加操作信息
        /// </summary>
        /// <param name="entity"></param>
        public void AddFjOperateInfo(FjOperateEntity entity)
        {
            // addInvoke only holds the delegate passed to Invoke. Dispatcher.Invoke is
            // synchronous, so this method returns only after the entity is added and CountTotal
            // has been raised, whatever thread calls it.
            bool gotLock = false;
            Action addInvoke = null;

            (Application.Current.Dispatcher).Invoke(addInvoke = new Action(() =>
            {
                // Monitor.Enter with a ref flag lets finally release the lock only if it was
                // actually taken. The lock is static, so it is shared by every instance,
                // including ones replaced by MethodNew. It is taken and released on the
                // dispatcher thread only, so no caller waits on the dispatcher while holding it.
                try
                {
                    System.Threading.Monitor.Enter(_fjLocker, ref gotLock);
                    FjOperateCollection.Add(entity);
                    // Example: two calls from any threads add two rows and raise CountTotal by 2,
                    // in the order the dispatcher runs them.
                    CountTotal = CountTotal + 1;
                }
                finally
                {
                    if (gotLock) System.Threading.Monitor.Exit(_fjLocker);
                }
            }));
        }

        /// <summary>
        /// 获取关联更多功能和最近的申报数量
        /// </summary>
        public void GetGlyyCount()
        {
            // A successful reply carries the key "result", whose value is parsed as JSON. The four
            // totals and remainders are read through CommonFunctions.ToInt. A reply without that
            // key only sets IsWebInfGetGlyyCountNormal to false.
            var dic = _bizLogic.QueryWebRecordCntByGlyh();
            JObject job;
            if (dic.ContainsKey("result"))
            {
                job = (JObject)JObject.Parse(dic["result"].ToString());
                GlyhCountEntity.TotalZsCount = CommonFunctions.ToInt(job["total_gl"].ToString());
                GlyhCountEntity.SyZsCount = CommonFunctions.ToInt(job["sy_gl"].ToString());

                GlyhCountEntity.TotalZrCount = CommonFunctions.ToInt(job["total_qz"].ToString());
                GlyhCountEntity.SyZrCount = CommonFunctions.ToInt(job["sy_qz"].ToString());

                // Used count is total minus remaining, clamped at zero. For example, total_gl 10
                // and sy_gl 4 give 6, while total 3 and remaining 5 give 0 instead of -2.
                int et = (int)(GlyhCountEntity.TotalZsCount - GlyhCountEntity.SyZsCount > 0 ? GlyhCountEntity.TotalZsCount - GlyhCountEntity.SyZsCount : 0);
                GlyhCountEntity.UsedZsCount = et;

                int et2 = (int)(GlyhCountEntity.TotalZrCount - GlyhCountEntity.SyZrCount > 0 ? GlyhCountEntity.TotalZrCount - GlyhCountEntity.SyZrCount : 0);
                GlyhCountEntity.UsedZrCount = et2;

                // A zero or negative total shows the buy button and returns before the division
                // below, so no division by zero can occur.
                if (GlyhCountEntity.TotalZsCount <= 0)
                {
                    IsBuyRightNowVisible = true;//展示免费马上购买按钮
                    return;
                }

                // The ratio is rounded to two places before the 0.7 test. For example, 7 used of
                // 10 gives 0.7 and shows the button, while 2 of 3 gives 0.67 and leaves it
                // untouched.
                var et4 = Math.Round((double)GlyhCountEntity.UsedZsCount / (double)GlyhCountEntity.TotalZsCount, 2); // 使用百分比
                if (et4 >= 0.7) //使用比例达到0.7时展示购买按钮
                {
                    IsBuyRightNowVisible = true;//展示免费马上购买按钮
                    return;
                }
            }
            else
            {
                // Nothing in this method sets the flag back to true, so a later successful call
                // leaves it false.
                IsWebInfGetGlyyCountNormal = false; //防止请求的时候提示请求超时情况
            }
        }

        /// <summary>
        /// 加载首页待申报数量
        /// </summary>
        public void LoadNoticeInfo()
        {
            // Runs on the calling thread. The constructor calls it, so the constructor waits for
            // both queries.
            CountXmhtYq = _bizLogic.GetTotalNumer(TotolType.XmhtYq);
            string kpSql = _bizLogic.GetKpHzYqDataSql(); // a hidden query read as "" finds no overdue notice
            // Null query text is handled the same as empty: QueryData is skipped and the count
            // ends as 0.
            var res = string.IsNullOrEmpty(kpSql) ? new List<kp_tzd>() : _bizLogic.QueryData<kp_tzd>(kpSql);
            // Captured once, so every record is measured against the same instant.
            var nowTime = new { now = DateTime.Now };//现在時間

            //查询首页超时数据条数
            var res_qs = res.ToList().Where(c => ((nowTime.now - Convert.ToDateTime(c.kptzdrq)).Days + 1) > GlobalSystemParam.KpRevortDeadLine);

            // Going through the property also raises CountSumYq, so the home-page total follows.
            CountKphzYq = Convert.ToDecimal(res_qs.Count());
        }

        /*****************************以下是购买续费部分*********************************/

        /// <summary>
        /// 展示历史记录数据
        /// </summary>
        private void LoadHistoryDts()
        {
            // Everything runs on a worker task, and each UI change is sent to the dispatcher.
            // Exceptions are logged and the wait image is cleared, so the spinner does not stay
            // on.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // BeginInvoke(...).Wait() holds the worker until the UI thread has shown the
                    // wait image, so it appears before the query starts.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();//显示加载图片
                    var zs = new ObservableCollection<ghs>();
                    var dic = _bizLogic.QueryWebAllGlyh();

                    // An "errorMessages" key shows a warning popup in the lower right with that
                    // text, and DeclarationsCollection keeps its previous rows.
                    if (dic.ContainsKey("errorMessages"))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(
                            () =>
                            {
                                WinLowerRightMsg msgWindow = new WinLowerRightMsg(true);
                                LowerRightMsgViewModel msgViewModel = new LowerRightMsgViewModel();
                                msgViewModel.Text = "请查看在线申报卡数量是否能满足日常使用！";
                                msgViewModel.Title = "MSG_TITLE";
                                msgViewModel.ExplainText = dic["errorMessages"].ToString();
                                msgViewModel.ShowState = ShowState.Warning;
                                msgViewModel.IsEnableClick = false;
                                msgWindow.DataContext = msgViewModel;
                                msgWindow.Show();
                            }));
                    }
                    else
                    {
                        // The "result" value is cast to a dictionary of ghs keyed by string, and
                        // its values are ordered newest AddTime first.
                        zs = new ObservableCollection<ghs>(((Dictionary<string, ghs>)dic["result"]).Values.OrderByDescending(c => c.AddTime));
                        int xh = 1;
                        // Numbers the rows in sorted order starting at "1". Three records added at
                        // t3, t2 and t1, with t3 the newest, get xh "1", "2" and "3".
                        zs.ToList().ForEach(c =>
                        {
                            c.xh = xh.ToString();
                            xh++;
                        });

                        Application.Current.Dispatcher.Invoke(new Action(
                            () =>
                            {
                                // The copy runs on the UI thread because DeclarationsCollection is
                                // bound to the view.
                                DataGridQuickUpdate.CopyCollection(DeclarationsCollection, zs);
                            }));
                    }

                    // Reached after both the error popup and a successful copy, so the wait image
                    // is cleared in either case.
                    Application.Current.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            WaitImg = false;
                        }));
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "展示查看申报数量数据");
                    Application.Current.Dispatcher.Invoke(new Action(
                        () =>
                        {
                            WaitImg = false;
                        }));
                }
            });

        }

    }
}
