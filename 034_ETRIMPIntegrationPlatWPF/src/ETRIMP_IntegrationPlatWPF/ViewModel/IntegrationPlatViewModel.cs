#pragma warning disable 1591

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Media;
    using ElraDor.Helper;

    /// <summary>
    /// 信息展示模块ViewModel
    /// </summary>
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        #region 属性
        /// <summary>
        /// Gets or sets WCF服务宿主
        /// </summary>
        private static ETRIMP_BusinessLogic.WCF.LocalhostServiceHost platformServiceHost;

        /// <summary>
        /// Gets 信息视图模型
        /// </summary>
        public static IntegrationPlatViewModel instance;

        #region 公共配置XML公共类
        /// <summary>
        /// 公共XML公共Model
        /// </summary>
        private ElraDor.Model.OptionXmlCommon optionXml = new ElraDor.Model.OptionXmlCommon();
        #endregion

        /// <summary>
        /// Gets or sets 平台风控
        /// </summary>
        private DradaZo.RiskControlBizLogic riskControlBizLogic = new DradaZo.RiskControlBizLogic();

        #region 对象实例
        /// <summary>
        /// Gets or sets 平台消息处理对象
        /// </summary>
        private ETRIMP_BusinessLogic.PlatformProcessing platformProcessing = new ETRIMP_BusinessLogic.PlatformProcessing();

        /// <summary>
        /// Gets or sets 接口实例化
        /// </summary>
        private ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary interfaceClassLibrary = new ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary();
        #endregion

        #region 零散属性
        /// <summary>
        /// Starts collapsed, so the network indicator stays hidden until something assigns
        /// NetState.
        /// </summary>
        private Visibility netState = Visibility.Collapsed;

        /// <summary>
        /// No initializer, so until assigned this holds Visibility's default value, Visible, unlike
        /// the collapsed fields around it.
        /// </summary>
        private Visibility xTtsVisibility;

        /// <summary>
        /// Starts collapsed, so the large tip box is hidden until YxtsVisibility is set.
        /// </summary>
        private Visibility yxtsVisibility = Visibility.Collapsed;

        /// <summary>
        /// No initializer, so the quick declaration page starts with the default Visible until
        /// assigned.
        /// </summary>
        private Visibility quickDeclarationVisibility;

        /// <summary>
        /// Also defaults to Visible; the year-end settlement button is shown until something sets
        /// YearEndSettlementVisibility.
        /// </summary>
        private Visibility yearEndSettlementVisibility;

        /// <summary>
        /// 是否第一次登录
        /// </summary>
        public bool IsFirstLogin;

        /// <summary>
        /// 年终清算错误数量
        /// </summary>
        private int yearEndSettlementErrorCount;

        /// <summary>
        /// Starts collapsed to match yearEndSettlementErrorCount, which starts at 0; the
        /// YearEndSettlementErrorCount setter changes it with the count.
        /// </summary>
        private Visibility yearEndSettlementErrorCountVisibility = Visibility.Collapsed;

        private ImageSource titleSource;

        private ImageSource titleICONSource;

        /// <summary>
        /// 分数更新标识
        /// </summary>
        public bool IsMarkScore;

        /// <summary>
        /// Gets or sets 检查版本是否成功
        /// </summary>
        private bool isVersionConsistent = true;

        /// <summary>
        /// Null until assigned; no initializer gives it an empty string.
        /// </summary>
        private string identity;

        private string unifiedUserCode;

        /// <summary>
        /// No initializer, so it starts as Visible, which differs from netState's Collapsed; a
        /// comparison between the two before either is assigned sees them as different.
        /// </summary>
        private Visibility lastNetState;

        /// <summary>
        /// 自动更新首次登录标识
        /// </summary>
        public bool IsRapidDeclaration = false;

        /// <summary>
        /// 自动更新首次登录标识
        /// </summary>
        public bool IsRapidDeclarationDateOfIssueWM = false;

        /// <summary>
        /// 自动更新首次登录标识
        /// </summary>
        public bool IsRapidDeclarationDateOfIssueSC = false;

        /// <summary>
        /// Starts as an empty string rather than null, so string operations on it do not need a
        /// null check before the first assignment.
        /// </summary>
        private string customsDeclarationQueue = string.Empty;

        /// <summary>
        /// A public field rather than a property, so changing it raises no change notification and
        /// bindings do not see updates.
        /// </summary>
        public bool IsDeclareDataSuccess;

        /// <summary>
        /// 第一次加载进来的对象
        /// </summary>
        public bool _FristStart = false;

        /// <summary>
        /// 当前模块索引
        /// </summary>
        private Object currentViewAt;
        #endregion

        /// <summary>
        /// 智能审单辅助信息导入导出
        /// </summary>
        private readonly DradaZo.IntelligentReportDataCheckLogic intelligentReportDataCheckLogic = new DradaZo.IntelligentReportDataCheckLogic();

        /// <summary>
        /// 公共XML公共Model
        /// </summary>
        private ElraDor.Model.CustomsOptionXmlModel customsOptionXml = new ElraDor.Model.CustomsOptionXmlModel();

        /// <summary>
        /// 自动下载数据
        /// </summary>
        private AutoMaticDownloadBgd autoMaticDownloadBgd = new AutoMaticDownloadBgd();

        /// <summary>
        /// 分数计算业务
        /// </summary>
        private readonly DradaZo.IntelligentBussinessInformationCheckScore intelligentBussinessInformationCheckScore = new DradaZo.IntelligentBussinessInformationCheckScore();

        /// <summary>
        /// Static, so one token source is shared by every instance of this view model; it stays
        /// null until assigned, and code that reads it must handle null.
        /// </summary>
        public static System.Threading.CancellationTokenSource CancellationToken;

        /// <summary>
        /// Gets or sets 用于查询Detail表的流水号
        /// </summary>
        public Entities.YCSBEntities.YcsblshInfo ycsblshInfo = new Entities.YCSBEntities.YcsblshInfo();

        /// <summary>
        /// Holds a fixed initial string until something replaces it.
        /// </summary>
        private string logo = "LOGO_NAME";

        /// <summary>
        /// 当前用户昵称
        /// </summary>
        private string currentUserNickName = string.Empty;

        /// <summary>
        /// 上次登录用户代码
        /// </summary>
        private string lastAccountName = "LAST_ACCOUNT_NAME";

        /// <summary>
        /// 登录报关行代码
        /// </summary>
        private string orCode;

        /// <summary>
        /// Typed as the ObservableObject base, so any view model deriving from it can be stored
        /// here.
        /// </summary>
        private ElraDor.Helper.ObservableObject messageViewModel;

        /// <summary>
        /// 状态栏：通关未启动
        /// </summary>
        private System.Windows.Visibility ClearanceNIsStart;

        /// <summary>
        /// 状态栏：通关已启动-停止申报
        /// </summary>
        private System.Windows.Visibility ClearanceIsStart;

        /// <summary>
        /// 状态栏：通关已启动-开启申报
        /// </summary>
        private System.Windows.Visibility ClearanceIsStartNStop;

        /// <summary>
        /// 状态栏：检验检疫未启用
        /// </summary>
        private System.Windows.Visibility QuarantineNIsStart;

        /// <summary>
        /// 状态栏：检验检疫已启用
        /// </summary>
        private System.Windows.Visibility QuarantineIsStart;

        /// <summary>
        /// 海关端连接状态组件连接状态显示隐藏
        /// </summary>
        private Visibility vsGatewayState;

        /// <summary>
        /// 平台端连接状态组件连接状态显示隐藏
        /// </summary>
        private Visibility vsPlatformState;

        /// <summary>
        /// No initializer, so it starts as Visible.
        /// </summary>
        private Visibility yearEndSettlementVisibilityBak;

        private Visibility messageTipVisibility = Visibility.Collapsed;

        private Visibility quickDeclarationUploadVisibility;

        private Visibility inspectionCloudVisibility;

        /// <summary>
        /// Gets or sets 消息处理模块实例化
        /// </summary>
        private ElraDor.Helper.ObservableObject messageInstancing;

        /// <summary>
        /// 报关单声明人IC卡名称
        /// </summary>
        private string customsDeclIccardName = string.Empty;

        /// <summary>
        /// No initializer; the progress bar visibility starts as Visible until assigned.
        /// </summary>
        private Visibility progressBarVisibility;

        /// <summary>
        /// Starts at 0.0 as the default double.
        /// </summary>
        private double progressValue;

        /// <summary>
        /// Gets or sets 报关单声明办锁辅助信息集合长度
        /// </summary>
        private int customsDeclarationCount = 100;

        /// <summary>
        /// 启动提示进度条的日志信息
        /// </summary>
        private string startupProgressBarLogInfo = string.Empty;

        /// <summary>
        /// Declared as Object but given an empty ObservableCollection&lt;object&gt;, whereas
        /// currentViewAt is left null, so the two start from different kinds of value.
        /// </summary>
        private Object lastViewAt = new System.Collections.ObjectModel.ObservableCollection<object>();

        /// <summary>
        /// 平台状态
        /// </summary>
        private ETRIMP_IntegrationPlatWPF.Model.MainState serverState;

        /// <summary>
        /// 是否添加风控检查需要标记关封
        /// </summary>
        private int riskControlMarkCount;

        /// <summary>
        /// 是否添加风控检查需要标记关封
        /// </summary>
        private int riskControlCloseMarkCount;

        /// <summary>
        /// Gets or sets 视图模型管理
        /// </summary>
        private ElraDor.Helper.ObservableObject viewModelManagement;

        /// <summary>
        /// 报检业务信息集合
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<DetailEntities.SC.shyd_fk> inspectionInformationCollection = new System.Collections.ObjectModel.ObservableCollection<DetailEntities.SC.shyd_fk>();

        /// <summary>
        ///  平台风控关闭检查标注数据
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> dicClosePlatformRiskControl = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// 商检业务信息实体对象
        /// </summary>
        private DetailEntities.SC.shyd_fk shydFkInformation = null;

        /// <summary>
        /// 当前对象-用于中间件
        /// </summary>
        private DetailEntities.SC.shyd_fk shydFkCentInformation = null;

        /// <summary>
        /// 消息提示-文字
        /// </summary>
        public bool IsShowMessageText = false;

        /// <summary>
        /// 商检业务信息暂存队列
        /// </summary>
        private string inspectionInformationTemplateQueue = string.Empty;

        /// <summary>
        /// Starts collapsed, so the clearance state area is hidden until set.
        /// </summary>
        private Visibility clearanceStateVisibility = Visibility.Collapsed;

        /// <summary>
        /// Starts collapsed, so the quarantine state area is hidden until set.
        /// </summary>
        private Visibility quarantineStateVisibility = Visibility.Collapsed;

        /// <summary>
        /// Starts collapsed, so the platform state area is hidden until set.
        /// </summary>
        private Visibility platformStateVisibility = Visibility.Collapsed;

        /// <summary>
        /// No initializer, so unlike the three state visibilities above it starts as Visible.
        /// </summary>
        private Visibility gatewayStateVisibility;

        /// <summary>
        /// 报关单暂存队列
        /// </summary>
        private string templateQueue = string.Empty;

        /// <summary>
        /// 登录用户名
        /// </summary>
        private string submitLogo = string.Empty;

        /// <summary>
        /// 当前报关行
        /// </summary>
        private Entities.khda_info khda_Info = new Entities.khda_info();

        /// <summary>
        /// Starts collapsed, so the declare button is hidden until set.
        /// </summary>
        private Visibility declareButtonVisibility = Visibility.Collapsed;

        /// <summary>
        /// Starts collapsed, so the upload button is hidden until set.
        /// </summary>
        private Visibility uploadButtonVisibility = Visibility.Collapsed;

        /// <summary>
        /// 登陆次数
        /// </summary>
        private int loginCount;

        /// <summary>
        /// Nullable with an explicit null, so "not yet set" is kept apart from any integer value,
        /// including 0.
        /// </summary>
        private int? versionChecking = null;

        /// <summary>
        /// Gets or sets 设备MAC
        /// </summary>
        private string devMac = string.Empty;

        /// <summary>
        /// The login, main, menu and status panel visibilities have no initializers, so each starts
        /// as Visible until assigned.
        /// </summary>
        private Visibility loginPanelVisibility;

        private Visibility mainPanelVisibility;

        private Visibility menuPanelVisibility;

        private Visibility statusPanelVisibility;

        /// <summary>
        /// Null until a risk control view is created and stored here.
        /// </summary>
        private ETRIMP_IntegrationPlatWPF.RiskControl.View.RiskControl riskControlView;

        /// <summary>
        /// 是否启动了平台自动扫描报关单定时器
        /// </summary>
        private bool isSetPlatformAutoScanCustomsDeclarationTimer;

        /// <summary>
        /// Null until a foreign trade service view is created and stored here.
        /// </summary>
        private ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View.FTCSView ftcsView;

        private string accountCode = string.Empty;

        private string userName;

        /// <summary>
        /// Starts collapsed, so the quick duration display is hidden until set.
        /// </summary>
        private Visibility quickDurationVisibility = Visibility.Collapsed;
        #endregion

        #region 公共属性
        /// <summary>
        /// Gets or sets 网络状态颜色
        /// </summary>
        public Visibility NetState
        {
            get { return this.netState; }
            // The setter does not compare against the old value, so assigning the same value still
            // raises a notification and rebinding happens every time; the other properties here
            // follow the same pattern.
            set
            {
                this.netState = value;
                // The notification is raised after the field is written, so handlers reading
                // NetState already see the new value.
                this.RaisePropertyChanged(() => this.NetState);
            }
        }

        /// <summary>
        /// Gets or sets 小提示框
        /// </summary>
        public Visibility XTtsVisibility
        {
            get { return this.xTtsVisibility; }
            set
            {
                this.xTtsVisibility = value;
                // Like the other setters, the field is assigned before the notification so
                // listeners read the updated visibility.
                this.RaisePropertyChanged(() => this.XTtsVisibility);
            }
        }

        /// <summary>
        /// Gets or sets 大提示框
        /// </summary>
        public Visibility YxtsVisibility
        {
            get { return this.yxtsVisibility; }
            set
            {
                this.yxtsVisibility = value;
                this.RaisePropertyChanged(() => this.YxtsVisibility);
            }
        }

        /// <summary>
        /// Gets or sets 快速申报页面显示
        /// </summary>
        public Visibility QuickDeclarationVisibility
        {
            get { return this.quickDeclarationVisibility; }
            set
            {
                this.quickDeclarationVisibility = value;
                this.RaisePropertyChanged(() => this.QuickDeclarationVisibility);
            }
        }

        /// <summary>
        /// Gets or sets 年终清算按钮显示
        /// </summary>
        public Visibility YearEndSettlementVisibility
        {
            get { return this.yearEndSettlementVisibility; }
            set
            {
                this.yearEndSettlementVisibility = value;
                this.RaisePropertyChanged(() => this.YearEndSettlementVisibility);
            }
        }

        /// <summary>
        /// Gets or sets 年终清算错误数量
        /// </summary>
        public int YearEndSettlementErrorCount
        {
            get { return this.yearEndSettlementErrorCount; }
            set
            {
                // Any int is accepted, including negatives, with no range check.
                this.yearEndSettlementErrorCount = value;
                // The count notification is raised before the badge visibility changes, so a
                // listener on this property can still see the old visibility value.
                this.RaisePropertyChanged(() => this.YearEndSettlementErrorCount);
                // Only a positive count shows the badge: for example, setting 3 makes it Visible,
                // while 0 or -1 collapses it.
                if (this.yearEndSettlementErrorCount > 0)
                {
                    this.YearEndSettlementErrorCountVisibility = Visibility.Visible;
                }
                else
                {
                    // Collapsing on zero or less means the badge hides as soon as the count is
                    // reset to 0.
                    this.YearEndSettlementErrorCountVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Gets or sets 年终清算错误计数显示
        /// </summary>
        public Visibility YearEndSettlementErrorCountVisibility
        {
            get { return this.yearEndSettlementErrorCountVisibility; }
            set
            {
                this.yearEndSettlementErrorCountVisibility = value;
                // Can also be set directly, in which case it may disagree with the count until
                // YearEndSettlementErrorCount is set again.
                this.RaisePropertyChanged(() => this.YearEndSettlementErrorCountVisibility);
            }
        }

        /// <summary>
        /// Gets or sets Ico地址
        /// </summary>
        public ImageSource TitleSource
        {
            get { return this.titleSource; }
            set
            {
                this.titleSource = value;
                this.RaisePropertyChanged(() => this.TitleSource);
            }
        }

        /// <summary>
        /// Gets or sets 标题图片图标地址
        /// </summary>
        public ImageSource TitleICONSource
        {
            get { return this.titleICONSource; }
            set
            {
                this.titleICONSource = value;
                this.RaisePropertyChanged(() => this.TitleICONSource);
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// 信息展示模块ViewModel
        /// </summary>
        public IntegrationPlatViewModel()
        {
            // The path is resolved against the application's base directory, not the current
            // working directory, so it does not change with the directory the process was started
            // from.
            string tempFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP_FILE_NAME");
            // The existence check means nothing is deleted when no file is present at that path.
            if (File.Exists(tempFilePath))
            {
                // Runs before InitializeViewModel, so any file already at this path is gone before
                // initialization starts; if the delete throws, for example because the file is
                // locked, construction stops and initialization does not run.
                File.Delete(tempFilePath);
            }

            // Setup continues here only after the file check and delete have finished.
            this.InitializeViewModel();
        }
        #endregion
    }
}

#pragma warning restore 1591
