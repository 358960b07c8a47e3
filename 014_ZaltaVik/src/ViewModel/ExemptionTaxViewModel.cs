/*
 * Holds the bound state of a WPF screen that lists declaration records: query and sort strings,
 * paging values, a date range, search text, status dropdown data, dynamic DataGrid columns with
 * their row collection, and visibility flags for buttons and checks. Most setters store the value
 * and then call RaisePropertyChanged with a name obtained from HiddenString. sWhere,
 * DeclarationProgressSorting, BtnVisibilyJT, DeclarationProgressColumns and
 * IsHaveDeclareTheScreenshots raise nothing. The constructor runs its set-up helpers in a fixed
 * order, configures two one-second DispatcherTimers, and then sets visibility flags from
 * ConfigFlag, DetecZCSB and the report check state. The two command properties create their
 * RelayCommand on first read and cache it.
 */
using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using OnlineDeclarationAppAppBizLogic;
using Entities.YCSBEntities;

namespace ZaltaVik.ViewModel
{
    public partial class ExemptionTaxViewModel : ObservableObject
    {
        /// <summary>
        /// 申报处理任务业务逻辑类
        /// </summary>
        private readonly DeclarationProgressBizLogic _declarationProgressBizLogic = new DeclarationProgressBizLogic();

        /// <summary>
        /// 企业信息综合评估打分专用类 -windows服务有个参考
        /// </summary>
        private static readonly IntelligentBussinessInformationCheckScore _informationCheckScore = new IntelligentBussinessInformationCheckScore();

        /// <summary>
        /// 智能报表审核专用类 -windows服务有个参考
        /// </summary>
        private static readonly IntelligentReportDataCheckLogic _reportDataCheckLogic = new IntelligentReportDataCheckLogic();

        /// <summary>
        /// Unlike the two static checkers above, which all instances share, this logic object is
        /// created anew for each view model instance.
        /// </summary>
        private FlzlLogic _flzlLogic = new FlzlLogic();

        /// <summary>
        /// 申报审核处理平台类
        /// </summary>
        public readonly PlatformProcessing _platformProcessing = new PlatformProcessing();

        /// <summary>
        /// 主体数据刷新间隔
        /// </summary>
        private int _refreshStatusTime = 60;

        /// <summary>
        /// 主体数据刷新定时器
        /// </summary>
        private DispatcherTimer _refreshTimer = new DispatcherTimer();

        /// <summary>
        /// 状态刷新间隔
        /// </summary>
        private int _statusCheckTime = 1;

        /// <summary>
        /// 状态刷新定时器
        /// </summary>
        private DispatcherTimer _statusTimer = new DispatcherTimer();


        #region -- 操作区主体数据查询

        /// <summary>
        /// 操作区中列表主体数据的查询条件
        /// </summary>
        private string _sWhere;

        /// <summary>
        /// 操作区中列表主体数据的查询条件
        /// </summary>
        public string sWhere     
        {     
             // Plain get/set with no change notification, so a binding to this property is not
             // told when the value changes.
             get { return this._sWhere; }
             set { this._sWhere = value; }
        }

        /// <summary>
        /// 操作区中列表主体数据的排序条件
        /// </summary>
        private string _declarationProgressSorting;

        /// <summary>
        /// 操作区中列表主体数据的排序条件
        /// </summary>
        public string DeclarationProgressSorting     
        {     
             // Like sWhere, it raises no notification; the constructor writes the default sort
             // string here through HiddenString.
             get { return this._declarationProgressSorting; }
             set { this._declarationProgressSorting = value; }
        }

        #endregion


        #region -- 操作区内按钮相关

        /// <summary>
        /// 操作区内所有按钮的显示隐藏控制
        /// </summary>
        private Visibility _btnVisibilyJT = Visibility.Collapsed;

        /// <summary>
        /// 操作区内所有按钮的显示隐藏控制
        /// </summary>
        public Visibility BtnVisibilyJT
        {
            // The setter raises no notification, so a bound control only sees a new value when it
            // reads the property again.
            get { return _btnVisibilyJT; }
            set { _btnVisibilyJT = value; }
        }

        #endregion


        #region -- 操作区时间控件

        /// <summary>
        /// 操作区时间控件的title
        /// </summary>
        private string _mtssbymText = HiddenString(39678);

        /// <summary>
        /// 操作区时间控件的title
        /// </summary>
        public string MTSSbymText
        {
            get { return _mtssbymText; }
            set 
            { 
                // The field is stored first so that a listener reading the property during the
                // notification gets the new text; the notified name comes from HiddenString rather
                // than a literal.
                _mtssbymText = value;
                RaisePropertyChanged(HiddenString(39364));
            }
        }

        /// <summary>
        /// 操作区时间范围待转换的TabTZ字段
        /// </summary>
        private string _tabTZName = "";

        /// <summary>
        /// 操作区时间范围待转换的TabTZ字段
        /// </summary>
        public string TabTZName
        {
            get { return _tabTZName; }
            set 
            { 
                // The field is stored before the notification, in the same order as the other
                // notifying setters.
                _tabTZName = value;
                RaisePropertyChanged(HiddenString(41252));
            }
        }

        /// <summary>
        /// 操作区时间范围保存的企业申报日期或缴款日期
        /// </summary>
        private string sbYm = "";

        /// <summary>
        /// 操作区时间范围保存的企业申报日期或缴款日期
        /// </summary>
        public string SbYm   
        {   
             get { return this.sbYm; }   
             set 
             {
                // Keeps the chosen declaration or payment date as a string, then notifies
                // bindings.
                sbYm = value;
                RaisePropertyChanged(HiddenString(148));
             } 
        }

        /// <summary>
        /// 操作区申报状态下拉框的数据源
        /// </summary>
        private Dictionary<string, string> _statusDic = new Dictionary<string, string>();

        /// <summary>
        /// 操作区申报状态下拉框的数据源
        /// </summary>
        public Dictionary<string, string> StatusDic     
        {     
             get { return this._statusDic; }
             set
             {
                 // Replacing the whole dictionary is what notifies the dropdown; adding entries to
                 // the existing dictionary raises nothing.
                 this._statusDic = value;
                 this.RaisePropertyChanged(HiddenString(39390));
             }
        }

        /// <summary>
        /// 操作区申报状态下拉框选中的值
        /// </summary>
        private string _stateSelected = YcsbSHStatusEnum.全部.ToString();

        /// <summary>
        /// 操作区申报状态下拉框选中的值
        /// </summary>
        public string StateSelected
        {
            get { return _stateSelected; }
            set 
            { 
                // The default is the ToString of the 全部 enum member, so the selection starts as
                // that member's name.
                _stateSelected = value;
                RaisePropertyChanged(HiddenString(37846));
            }
        }

        /// <summary>
        /// 操作区申报状态下拉框选中的index
        /// </summary>
        private int _stateSelectedIndex;

        /// <summary>
        /// 操作区申报状态下拉框选中的index
        /// </summary>
        public int StateSelectedIndex
        {
            get { return _stateSelectedIndex; }
            set 
            { 
                // The index is kept separately from StateSelected; this setter does not update
                // StateSelected.
                _stateSelectedIndex = value;
                RaisePropertyChanged(HiddenString(39412));
            }
        }

        /// <summary>
        /// 操作区申报时间还是缴款时间下拉框的状态
        /// </summary>
        private bool _isPreDeclarationCheck = true;

        /// <summary>
        /// 操作区申报时间还是缴款时间下拉框的状态
        /// </summary>
        public bool IsPreDeclarationCheck
        {
            get { return _isPreDeclarationCheck; }
            set 
            { 
                // True selects the declaration-date mode and false the payment-date mode; true is
                // the starting state.
                this._isPreDeclarationCheck = value;
                RaisePropertyChanged(HiddenString(37512));
            }
        }

        /// <summary>
        /// 操作区DataGrid列头查询条件和Header对应的数据源
        /// </summary>
        private Dictionary<string, string> _declarationProgressColumns = new Dictionary<string, string>();

        /// <summary>
        /// 操作区DataGrid列头查询条件和Header对应的数据源
        /// </summary>
        public Dictionary<string, string> DeclarationProgressColumns 
        {
            // The setter raises no notification, so bindings only see entries that are already in
            // the dictionary when they first read it.
            get { return this._declarationProgressColumns; }
            set { this._declarationProgressColumns = value; }
        }

        /// <summary>
        /// DataGrid动态列
        /// </summary>
        private ObservableCollection<DataGridColumn> _dataGridColumns = new ObservableCollection<DataGridColumn>();

        /// <summary>
        /// DataGrid动态列
        /// </summary>
        public ObservableCollection<DataGridColumn> DataGridColumns
        {
            get { return _dataGridColumns; }
            set 
            { 
                // Swapping in a new collection raises the notification; Add or Remove on the
                // current collection is reported through the collection's own events instead.
                _dataGridColumns = value;
                RaisePropertyChanged(HiddenString(39452));
            }
        }

        /// <summary>
        /// 操作区DataGrid数据绑定进行绑定
        /// </summary>
        private ObservableCollection<YcsblshInfo> _dataGridCollection = new ObservableCollection<YcsblshInfo>();

        /// <summary>
        /// 操作区DataGrid数据绑定进行绑定
        /// </summary>
        public ObservableCollection<YcsblshInfo> DataGridCollection   
        {
            get { return _dataGridCollection; }
            set 
            { 
                // Assigning a new collection notifies the grid; rows added to the existing
                // collection reach the grid through ObservableCollection events.
                this._dataGridCollection = value;
                this.RaisePropertyChanged(HiddenString(39486));
            } 
        }

        /// <summary>
        /// 操作区DataGrid选中的当前数据
        /// </summary>
        private YcsblshInfo _selectedDataItem = new YcsblshInfo();

        /// <summary>
        /// 操作区DataGrid选中的当前数据
        /// </summary>
        public YcsblshInfo SelectedDataItem
        {
            get { return _selectedDataItem; }
            set
            {
                // Starts as an empty YcsblshInfo rather than null, so reading it before any row is
                // selected does not return null.
                _selectedDataItem = value;
                RaisePropertyChanged(HiddenString(39526));
            }
        }

        /// <summary>
        /// 当前处理的数据
        /// </summary>
        private YcsblshInfo _currentDataItem = new YcsblshInfo();


        /// <summary>
        /// 当前页
        /// </summary>
        private int _pageCurrent;

        /// <summary>
        /// 当前页
        /// </summary>
        public int PageCurrent
        {
            get { return _pageCurrent; }
            set
            {
                // The page number starts at the int default of 0 until something assigns it.
                _pageCurrent = value;
                RaisePropertyChanged(HiddenString(37760));
            }
        }


        /// <summary>
        /// 每页显示条数
        /// </summary>
        private int _pageSize = 200;

        /// <summary>
        /// 每页显示条数
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                // The default of 200 is one of the values PageSizeList fills itself with, so the
                // dropdown has a matching entry at start.
                _pageSize = value;
                RaisePropertyChanged(HiddenString(37786));
            }
        }


        /// <summary>
        /// 数据总条数
        /// </summary>
        private int _nMax;

        /// <summary>
        /// 数据总条数
        /// </summary>
        public int NMax
        {
            get { return _nMax; }
            set
            {
                // Holds the total record count, separate from the number of rows currently in
                // DataGridCollection.
                _nMax = value;
                RaisePropertyChanged(HiddenString(37806));
            }
        }


        /// <summary>
        /// 每页显示条数下拉菜单
        /// </summary>
        private IList<int> _pageSizeList = new List<int>();

        /// <summary>
        /// 每页显示条数下拉菜单
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                // Filled lazily on first read with 50, 100, 200, 300 and 500. If the setter later
                // assigns an empty list, the next read adds those same five values to that list.
                if (_pageSizeList.Count == 0)
                {
                    _pageSizeList.Add(50);
                    _pageSizeList.Add(100);
                    _pageSizeList.Add(200);
                    _pageSizeList.Add(300);
                    _pageSizeList.Add(500);
                }
                return _pageSizeList;
            }
            set
            {
                // A non-empty list assigned here is returned as is, and the defaults are not added
                // to it.
                _pageSizeList = value;
                RaisePropertyChanged(HiddenString(37818));
            }
        }

        /// <summary>
        /// datagrid的等待圈
        /// </summary>
        private bool _waitImg;

        /// <summary>
        /// datagrid的等待圈
        /// </summary>
        public bool WaitImg
        {
            get { return _waitImg; }
            set
            {
                // Bound to the grid's busy indicator; it starts false because it is a bool field
                // with no initialiser.
                this._waitImg = value;
                RaisePropertyChanged(HiddenString(33794));
            }
        }

        /// <summary>
        /// 操作区申报或缴款开始时间
        /// </summary>
        private DateTime? _sDate = DateTime.Now;

        /// <summary>
        /// 操作区申报或缴款开始时间
        /// </summary>
        public DateTime? SDate
        {
            get { return _sDate; }
            set 
            { 
                // Nullable, so a cleared date picker can store null; both ends of the range start
                // at the time of construction.
                _sDate = value;
                RaisePropertyChanged(HiddenString(39562));
            }
        }

        /// <summary>
        /// 操作区申报或缴款结束时间
        /// </summary>
        private DateTime? _eDate = DateTime.Now;

        /// <summary>
        /// 操作区申报或缴款结束时间
        /// </summary>
        public DateTime? EDate
        {
            get { return _eDate; }
            set 
            { 
                // Has the same default as SDate, so at start the range begins and ends at the
                // moment the view model was created.
                _eDate = value;
                RaisePropertyChanged(HiddenString(39576));
            }
        }

        /// <summary>
        /// 操作区查询的内容(纳税人识别号、纳税人名称、随机码)
        /// </summary>
        private string _searchContent = HiddenString(632);

        /// <summary>
        /// 操作区查询的内容(纳税人识别号、纳税人名称、随机码)
        /// </summary>
        public string SearchContent
        {
            get { return _searchContent; }
            set
            {
                // The starting text comes from HiddenString rather than being empty.
                _searchContent = value;
                RaisePropertyChanged(HiddenString(39590));
            }
        }

        /// <summary>
        /// 操作区查询按钮的enable状态
        /// </summary>
        private bool _searchEnable = true;

        /// <summary>
        /// 操作区查询按钮的enable状态
        /// </summary>
        public bool SearchEnable
        {
            get { return _searchEnable; }
            set
            {
                // Starts enabled; the view model can turn the button off while work is running.
                this._searchEnable = value;
                RaisePropertyChanged(HiddenString(39620));
            }
        }

        /// <summary>
        /// 操作区刷新按钮的enable状态
        /// </summary>
        private bool _refreshEnable = true;

        /// <summary>
        /// 操作区刷新按钮的enable状态
        /// </summary>
        public bool RefreshEnable
        {
            get { return _refreshEnable; }
            set
            {
                // Starts enabled, like the search button.
                this._refreshEnable = value;
                RaisePropertyChanged(HiddenString(39648));
            }
        }

        /// <summary>
        /// 申报预检是否通过控制
        /// </summary>
        private Visibility _detectJQVisibility = Visibility.Collapsed;

        /// <summary>
        /// 申报预检是否通过控制
        /// </summary>
        public Visibility DetectJQVisibility
        {
            get { return _detectJQVisibility; }
            set 
            { 
                // Collapsed by default; the constructor switches it to Visible only when
                // ConfigFlag returns true.
                _detectJQVisibility = value;
                RaisePropertyChanged(HiddenString(42728));
            }
        }

        /// <summary>
        /// 电子底单是否上传控制
        /// </summary>
        private Visibility _dqUploadVisibility = Visibility.Collapsed;

        /// <summary>
        /// 电子底单是否上传控制
        /// </summary>
        public Visibility DQUploadVisibility
        {
            get { return _dqUploadVisibility; }
            set 
            { 
                // Collapsed by default; the constructor switches it to Visible only when DetecZCSB
                // returns true.
                _dqUploadVisibility = value;
                RaisePropertyChanged(HiddenString(42768));
            }
        }

        /// <summary>
        /// 上传切片是否已经申报控制
        /// </summary>
        private bool _isHaveDeclareTheScreenshots;

        /// <summary>
        /// 上传切片是否已经申报控制
        /// </summary>
        public bool IsHaveDeclareTheScreenshots
        {
            get { return _isHaveDeclareTheScreenshots; }
            set
            {
                // Only a true value changes BtnVisibilyJT, which becomes Visible. Setting false
                // leaves the buttons as they are, and this property raises no notification of its
                // own.
                _isHaveDeclareTheScreenshots = value;
                if (_isHaveDeclareTheScreenshots)
                {
                    BtnVisibilyJT = Visibility.Visible;
                }
            }
        }

        #endregion


        #region -- ExemptionTaxViewModel

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExemptionTaxViewModel()
        {
            // The set-up helpers run before anything below, so the column map, the status
            // dictionary and the defaults exist before the timers and flags are set.
            TSFMViewModelInit();
            InitializeControls();
            SetDataGridColumns();//操作区DataGrid列头的查询条件和Header对应
            SetStatusDic();//操作区申报状态下拉框的数据源绑定
            // The default sort is assigned before SetDefualtValue runs.
            DeclarationProgressSorting = HiddenString(39702); //操作区主体数据的默认排序条件
            SetDefualtValue();

            //设置定时器
            _refreshTimer.Interval = new TimeSpan(0, 0, 0, 1);
            // Both timers tick every second regardless of _refreshStatusTime (60) and
            // _statusCheckTime (1). The constructor only wires up Tick handlers and never calls
            // Start.
            _refreshTimer.Tick += new EventHandler(RefreshTimer_Tick);
            _statusTimer.Interval = new TimeSpan(0, 0, 0, 1);
            _statusTimer.Tick += new EventHandler(StatusTimer_Tick);

            // Each flag is only ever raised to Visible here and is never collapsed again, so a
            // false result keeps the Collapsed default.
            if (ConfigFlag())
            {
                DetectJQVisibility = Visibility.Visible;
            }
            //电子底单是否零申报已上传
            if (DetecZCSB())
            {
                DQUploadVisibility = Visibility.Visible;
            }

            // The state string decides the screenshot flag. If it is longer than 5 characters and
            // starts with the HiddenString value, the flag is set. If it is shorter than 5
            // characters and the area code matches, the flag is also set. A string of exactly 5
            // characters matches neither branch, so the flag stays false.
            string checkState = _reportDataCheckLogic.GetCheckState();
            if (checkState.Length > 5 && checkState.Substring(0, 5).Equals(HiddenString(42808)))
            {
                IsHaveDeclareTheScreenshots = true;
            }
            else if (checkState.Length < 5 && GlobalSystemParam.TheAreaCode.Equals(HiddenString(42822)))
            {
                IsHaveDeclareTheScreenshots = true;
            }
        }

        #endregion


        #region 申报可疑点(存疑问题)检查

        /// <summary>
        /// Stays null until CheckDoubtfulPoint is first read.
        /// </summary>
        private RelayCommand _checkDoubtfulPointCommand;

        /// <summary>
        /// 申报可疑点(存疑问题)检查
        /// </summary>
        public RelayCommand CheckDoubtfulPoint
        {
            get
            {
                // The ?? assignment builds the command once; every later read returns the same
                // instance bound to ExecuteCheckDoubtfulPoint.
                return this._checkDoubtfulPointCommand ?? (this._checkDoubtfulPointCommand = new RelayCommand(new Action(this.ExecuteCheckDoubtfulPoint)));
            }
        }

        #endregion



        #region  官方申报

        /// <summary>
        /// Stays null until ToOfficialDeclaration is first read.
        /// </summary>
        private RelayCommand _toOfficialDeclarationCommand;

        /// <summary>
        ///  官方申报
        /// </summary>
        public RelayCommand ToOfficialDeclaration
        {
            get
            {
                // Uses the same lazy, cached pattern as CheckDoubtfulPoint and wraps
                // ExecuteToOfficialDeclaration.
                return this._toOfficialDeclarationCommand ?? (this._toOfficialDeclarationCommand = new RelayCommand(new Action(this.ExecuteToOfficialDeclaration)));
            }
        }

        #endregion


        #region PDF防伪验证
        
        /// <summary>
        /// A RelayCommand field that starts as null.
        /// </summary>
        private RelayCommand _pdfFangWeiViewCommand;

        #endregion


        #region 度量审核

        /// <summary>
        /// A RelayCommand field that starts as null, like the other command fields.
        /// </summary>
        private RelayCommand _dlshCommand;

        #endregion


        #region 风险纳税人提示

        /// <summary>
        /// A RelayCommand field that starts as null, like the other command fields.
        /// </summary>
        private RelayCommand _fxnsrtsCommand;

        #endregion



        #region WebBrower

        /// <summary>
        /// A public Windows Forms WebBrowser held by this WPF view model; it is null until
        /// something assigns it.
        /// </summary>
        public System.Windows.Forms.WebBrowser webBrowser1;

        #endregion
    }
}
