/*
 * Backs a WPF feedback window: bindable fields and properties raise change notifications for the
 * view, and each command wraps a method of this class in a RelayCommand, most of them receiving
 * the Window passed as the command parameter. The constructor seeds defaults first, then calls
 * LoadData, then YZSBFeedBackCommon with a fresh PlatformProcessing, and finally uses the
 * declaration way to decide whether FK download is enabled and which tab is selected. Command
 * getters build a new RelayCommand on every read. LoadData fills the account and dispatch texts
 * only when the business layer returns data with a non-empty SEND_UNIT_INSIDE_NO.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Input;
using ETRIMP_ControlLibrary;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using TalviFen;
using DalraRex.Model;
using Entities.YCSBEntities;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// 通关反馈
    /// </summary>
    public partial class TradeFeedbackViewModel : ObservableObject
    {
        /// <summary>
        /// Source of the record that LoadData shows on the page.
        /// </summary>
        private readonly YZQFeedbackLogic bizLogic;
        private readonly BizLogic bizLogic2;
        private string feedbackMessage;
        /// <summary>
        /// Set to 60 by the constructor.
        /// </summary>
        private int countDown;
        /// <summary>
        /// Not created in the constructor, so it stays null until assigned.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Created empty in the constructor, so bindings start with an empty list rather than null.
        /// </summary>
        private ObservableCollection<TryCalculateEntity> tryCalcEntity;
        private string textMessage;
        private string queryText;
        private string sbYm;
        private bool isRefresh;
        private string localSbym;
        private bool isDownLoading;
        private string fkxxText;
        private string ztText;
        private Visibility progressBarVisibility;
        private Visibility borderThicknessVisibility;
        private bool getDataToJlsbVisibility;
        private Visibility ztVisibility;
        private bool isOk;
        private Window currentWindow;
        /// <summary>
        /// 当前状态
        /// </summary>
        public bool IsHavingNow;
        /// <summary>
        /// 反馈Max单号
        /// </summary>
        public string FeedBackMaxSb_no = "";
        private string feedBackSb_ym;
        private string collectSbym;
        private bool collectIsCheck;
        private bool collectFeedBackFlyOut;
        private int szchxCount;
        private int hxbgdCount;
        private string result;
        private int tabSelectIndex;
        private bool processMerIsEnable;
        private int selectIndex;
        private bool fkDownloadIsEnable;
        private string icoming;
        private string declarationDate;
        private string startBookNo;
        private string endBookNo;
        private string feedbackCode;
        private decimal totalAmount;
        private string queryNo;
        private string queryType;
        private string queryRemark;
        private DataSet feedbackDataSet;
        /// <summary>
        /// Created empty in the constructor, keyed by string.
        /// </summary>
        private Dictionary<string, Declare> declareDict;
        /// <summary>
        /// Sized to three slots in the constructor; every slot is null until assigned.
        /// </summary>
        private object[] queryParams;
        private object[] exportParams;
        private bool isInitFeedbackLog;
        private string filePath;
        public string SBPath;
        public int ckbainfoCount;
        public bool errflag;

        #region 页面绑定属性
        /// <summary>
        /// 试算结果
        /// </summary>
        public ObservableCollection<TryCalculateEntity> TryCalcEntity { get => tryCalcEntity; set { tryCalcEntity = value; RaisePropertyChanged("TryCalcEntity"); } }
        /// <summary>
        /// 状态消息
        /// </summary>
        public string TextMessage
        {
            // Unlike most properties here, the setter uses nameof, so renaming the property keeps
            // the notification name in step.
            get => textMessage;
            set
            {
                textMessage = value;
                RaisePropertyChanged(nameof(TextMessage));
            }
        }

        /// <summary>
        /// 查询文本
        /// </summary>
        public string QueryText { get => queryText; set { queryText = value; RaisePropertyChanged("QueryText"); } }
        /// <summary>
        /// 申报编号
        /// </summary>
        public string SbYm { get => sbYm; set { sbYm = value; RaisePropertyChanged("SbYm"); } }
        /// <summary>
        /// 是否刷新
        /// </summary>
        public bool IsRefresh { get => isRefresh; set { isRefresh = value; RaisePropertyChanged("IsRefresh"); } }
        /// <summary>
        /// 申报单号
        /// </summary>
        public string LocalSbym { get => localSbym; set { localSbym = value; RaisePropertyChanged("LocalSbym"); } }
        /// <summary>
        /// 数据获取中
        /// </summary>
        public bool IsDownLoading { get => isDownLoading; set { isDownLoading = value; RaisePropertyChanged("IsDownLoading"); } }

        /// <summary>
        /// 加载文本提示
        /// </summary>
        public string FkxxText { get => fkxxText; set { fkxxText = value; RaisePropertyChanged("FkxxText"); } }

        /// <summary>
        /// 账册编号
        /// </summary>
        public string ZtText { get => ztText; set { ztText = value; RaisePropertyChanged("ZtText"); } }
        /// <summary>
        /// 进度条显示
        /// </summary>
        public Visibility ProgressBarVisibility { get => progressBarVisibility; set { progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); } }
        /// <summary>
        /// 蒙版显示
        /// </summary>
        public Visibility BorderThicknessVisibility { get => borderThicknessVisibility; set { borderThicknessVisibility = value; this.RaisePropertyChanged<Visibility>(() => this.BorderThicknessVisibility); } }
        /// <summary>
        /// 数据获取按钮是否显示
        /// </summary>
        public bool GetDataToJlsbVisibility { get => getDataToJlsbVisibility; set { getDataToJlsbVisibility = value; this.RaisePropertyChanged<bool>(() => this.GetDataToJlsbVisibility); } }

        /// <summary>
        /// 账套错误提示
        /// </summary>
        public Visibility ZtVisibility { get => ztVisibility; set { ztVisibility = value; RaisePropertyChanged("ZtVisibility"); } }

        /// <summary>
        /// Ok
        /// </summary>
        public bool IsOk { get => isOk; set { isOk = value; RaisePropertyChanged("IsOk"); } }

        /// <summary>
        /// 申报单号(外部调取用)
        /// </summary>
        public string FeedBackSb_ym { get => feedBackSb_ym; set { feedBackSb_ym = value; RaisePropertyChanged("FeedBackSb_ym"); } }
        /// <summary>
        /// 查询CKBAINFO的申报编号
        /// </summary>
        public string CollectSbym { get => collectSbym; set { collectSbym = value; RaisePropertyChanged("CollectSbym"); } }
        /// <summary>
        /// 是否已勾选
        /// </summary>
        public bool CollectIsCheck { get => collectIsCheck; set { collectIsCheck = value; RaisePropertyChanged("CollectIsCheck"); } }
        /// <summary>
        /// CKBAINFO浮窗
        /// </summary>
        public bool CollectFeedBackFlyOut { get => collectFeedBackFlyOut; set { collectFeedBackFlyOut = value; RaisePropertyChanged("CollectFeedBackFlyOut"); } }
        /// <summary>
        /// 反馈运维数量
        /// </summary>
        public int numSzchx { get => szchxCount; set { szchxCount = value; RaisePropertyChanged("numSzchx"); } }
        /// <summary>
        /// 未反馈申报数量
        /// </summary>
        public int numHxbgd { get => hxbgdCount; set { hxbgdCount = value; RaisePropertyChanged("numHxbgd"); } }

        /// <summary>
        /// 页面状态反馈
        /// </summary>
        public string Result { get => result; set { result = value; RaisePropertyChanged("Result"); } }
        /// <summary>
        /// TabControl选中索引
        /// </summary>
        public int TabSelectIndex { get => tabSelectIndex; set { tabSelectIndex = value; this.RaisePropertyChanged<int>(() => this.TabSelectIndex); } }

        /// <summary>
        /// 处理请求是否可用
        /// </summary>
        public bool ProcessMerIsEnable { get => processMerIsEnable; set { processMerIsEnable = value; RaisePropertyChanged("ProcessMerIsEnable"); } }

        /// <summary>
        /// 通用TabControl选中索引
        /// </summary>
        public int SelectIndex { get => selectIndex; set { selectIndex = value; RaisePropertyChanged("SelectIndex"); } }

        /// <summary>
        /// FK模块请求是否可用
        /// </summary>
        public bool FKDownloadIsEnable { get => fkDownloadIsEnable; set { fkDownloadIsEnable = value; RaisePropertyChanged("FKDownloadIsEnable"); } }

        /// <summary>
        /// 文件选择
        /// </summary>
        public string FilePath { get => filePath; set { filePath = value; RaisePropertyChanged("FilePath"); } }
        /// <summary>
        /// 通关查询专用
        /// </summary>
        private DataSet tgdataset;

        #endregion

        #region 构造函数(初始化变量)
        /// <summary>
        /// Most defaults go straight to backing fields and raise no notification, while QueryText,
        /// FeedBackSb_ym, FkxxText, Result and FKDownloadIsEnable go through their setters. A view
        /// bound later still reads the current field values when the binding is set up.
        /// </summary>
        public TradeFeedbackViewModel()
        {
            bizLogic = new YZQFeedbackLogic();
            bizLogic2 = new BizLogic();
            countDown = 60;
            feedbackDataSet = new DataSet();
            this.declareDict = new Dictionary<string, Declare>();
            // Fixed lengths: three query slots here and seven export slots below, each null until
            // filled.
            this.queryParams = new object[3];
            QueryText = "通关反馈查询";
            exportParams = new object[7];
            SBPath = "";
            FeedBackSb_ym = "";
            feedbackCode = string.Empty;
            sbYm = string.Empty;
            ztText = string.Empty;
            // The account-error hint starts hidden.
            ztVisibility = Visibility.Hidden;
            isOk = true;
            FkxxText = string.Empty;                                                  //加载文本提示
            // OneSystem selects "来自运维模块"; any other version type selects "来自海关单一管理系统".
            icoming = ((GlobalSystemParam.CurrentSBVersionType ==
                CommonEnum.DeclareSystemType.OneSystem) ?
                "来自运维模块" : "来自海关单一管理系统");
            declarationDate = string.Empty;
            localSbym = string.Empty;             //申报编号
            startBookNo = string.Empty;//本次起始账册编号
            endBookNo = string.Empty;//本次结束账册编号
            queryNo = string.Empty;
            queryType = "";
            queryRemark = "";
            tryCalcEntity = new ObservableCollection<TryCalculateEntity>();
            // Starts checked, so the CKBAINFO option is on unless the user clears it.
            collectIsCheck = true;//CKBAINFO默认勾选
            collectSbym = "";
            // Both the mask and the progress bar start hidden.
            borderThicknessVisibility = Visibility.Hidden;//默认蒙版不显示
            progressBarVisibility = Visibility.Hidden;//默认进度条不显示
            //初始化反馈日志
            isInitFeedbackLog = true;
            filePath = "";
            // Starts true; the verify command sets it to false before opening the small window.
            errflag = true;
            processMerIsEnable = true;
            Result = "通关反馈窗口初始化, 查询当前单号进行联网核查";
            // This default is overwritten through the property a few lines below, which also sends
            // the notification.
            fkDownloadIsEnable = true; //FK模块请求预设可用
            // Runs after the empty defaults are set, so its values replace them. When no data
            // comes back, or SEND_UNIT_INSIDE_NO is empty, LocalSbym, FkxxText and ZtText stay
            // empty.
            LoadData();
            // Called only after LoadData has filled the page fields.
            YZSBFeedBackCommon(new PlatformProcessing());
            // YWShipping enables FK download and leaves SelectIndex at 0. Every other way disables
            // it and switches the general tab control to index 1.
            if (GlobalSystemParam.DeclarationWays == CommonEnum.DeclarationWays.YWShipping)
            {
                FKDownloadIsEnable = true;
            }
            else
            {
                FKDownloadIsEnable = false;
                SelectIndex = 1;
            }

        }
        #endregion
        #region 申报文件选择

        /// <summary>
        /// 文件框只读
        /// </summary>
        public ICommand TextChangedCommand
        {
            get
            {
                // The action is empty, so executing this command changes no state.
                return new RelayCommand(() =>
                {
                });
            }
        }
        /// <summary>
        /// 浏览需要导出的数据
        /// </summary>
        public ICommand BrowseDataImportPathCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // This is the Windows Forms dialog, because System.Windows.Forms is the
                    // namespace imported here, limited to .xlsx workbooks.
                    OpenFileDialog sfileDialog = new OpenFileDialog
                    {
                        Filter = @"Excel工作簿(*.xlsx)|*.xlsx"

                    };
                    // The dialog result is ignored. On cancel, FileName keeps its current value,
                    // which is an empty string for a newly created dialog, so FeedBackSb_ym
                    // becomes "".
                    sfileDialog.ShowDialog();
                    FeedBackSb_ym = sfileDialog.FileName;
                    // SBPath is reset to empty each time a new file is chosen.
                    SBPath = "";
                });
            }
        }
        #endregion
        #region 命令定义
        /// <summary>
        /// 校验
        /// </summary>
        public ICommand btnVerifyDirectory
        {
            get
            {
                return new RelayCommand<Window>((win) =>
                {
                    // Cleared before the small window is created, so the window receives this same
                    // instance with errflag already false.
                    errflag = false;
                    var FeedbackClass = new TradeFeedbackWin.TradeFeedbackSmallWin(this);
                    FeedbackClass.ShowStatus();
                });
            }
        }

        /// <summary>
        /// 查询单号
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                // The Window parameter is handed unchanged to ExecuteQueryCommand.
                return new RelayCommand<Window>((win) =>
                {
                    ExecuteQueryCommand(win);
                });
            }
        }
        /// <summary>
        /// 通用关闭窗体事件(其他窗体用)
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new RelayCommand<Window>((win) =>
                {
                    // A null command parameter throws NullReferenceException here.
                    win.Close();
                });
            }
        }
        /// <summary>
        /// Behaves the same as CloseCommand: it closes the Window passed as the parameter.
        /// </summary>
        public ICommand CancelCommand2
        {
            get
            {
                return new RelayCommand<Window>((win) =>
                {
                    win.Close();
                });
            }
        }
        /// <summary>
        /// 自动反馈
        /// </summary>
        public ICommand ExtractDataFirst
        {
            get
            {
                // Passes the window to ExtractDataLast, although the command itself is named
                // ExtractDataFirst.
                return new RelayCommand<Window>((win) =>
                {
                    ExtractDataLast(win);

                });
            }
        }
        /// <summary>
        /// 自动反馈
        /// </summary>
        public ICommand ExtractData
        {
            get
            {
                // Passes the window to ExtractDataSetover; both extract commands carry the same
                // "自动反馈" summary.
                return new RelayCommand<Window>((win) =>
                {
                    ExtractDataSetover(win);

                });
            }
        }

        #endregion
        #region 加载数据(运维界面传入)
        /// <summary>
        /// 装载数据
        /// </summary>
        public void LoadData()
        {

            //将运维模块的数据显示在页面上
            var data = bizLogic.GetFeedBackData();
            // A null result leaves every page field at its constructor default.
            if (data != null)
            {
                //运维申报号的账号账册
                var ztcpbh = data.SEND_UNIT_INSIDE_NO;
                // The record is shown only when SEND_UNIT_INSIDE_NO has text. A record with only
                // INSIDE_NO set is not displayed.
                if (!string.IsNullOrEmpty(ztcpbh))
                {
                    // DISPATCH_ID is converted to its string form for display as the local number.
                    this.LocalSbym = data.DISPATCH_ID.ToString();
                    this.FkxxText = GetFkxxCode();
                    // The leading "" forces string concatenation. For example, SEND_UNIT_INSIDE_NO
                    // "A1" and INSIDE_NO "B2" give "A1 / B2", and a null INSIDE_NO gives "A1 / ".
                    this.ZtText = "" + data.SEND_UNIT_INSIDE_NO + " / " + data.INSIDE_NO;
                }
            }
        }
        #endregion
    }
}
