/*
 * Holds the bindable state of a WPF screen built on ObservableObject. That state covers visibility
 * flags, collections of shyd_fk records, the selected record and its preview text, tip text and
 * query inputs. Each setter stores its field and then raises PropertyChanged with the property's
 * name. The constructor publishes itself through the static instance field, picks which areas are
 * shown from the global declaration-system type and _ydType, and then calls InitializeData.
 * Switching TabSelectedIndex ties the pieces together: it rewrites TipText, clears selection state
 * and, when a tab's panel is collapsed, selects that tab's first record, which in turn refreshes
 * SelectTextShow.
 */
using ElraDor.Interactivity;
using IntelligentReportDataCheckLogic = DradaZo.IntelligentReportDataCheckLogic;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ElraDor.Helper;
using OnlineDeclarationAppAppBizLogic;
using Entities.YCSBEntities;
using System.Collections.ObjectModel;
using DetailEntities.SC;
using DetailEntities.WM;
using System.Windows.Controls;
using System.Data;
using ETRIMP_BusinessLogic;
using ZaltaVik.Model;

using ETRIMP_Common;

namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// 可疑点录入界面
    /// </summary>
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        /// <summary>
        /// 保存对象
        /// </summary>
        public static DoubtfulPointInfoViewModel instance;
        /// <summary>
        /// 备案申报业务实体
        /// </summary>
        public YcsblshInfo ycsblshInfo = new YcsblshInfo();
        /// <summary>
        /// 业务主键
        /// </summary>
        public string ycsb_id = "";
        /// <summary>
        /// 执行后台JAVA智能分值计算
        /// </summary>
        private static readonly IntelligentBussinessInformationCheckScore ReportDataCheckBussinessTask = new IntelligentBussinessInformationCheckScore();
        /// <summary>
        /// 执行后台JAVA智能报文规范计算
        /// </summary>
        private static readonly IntelligentReportDataCheckLogic ReportDataCheckLogic = new IntelligentReportDataCheckLogic();
        /// <summary>
        /// 审批进度查询
        /// </summary>
        private DeclarationProgressBizLogic _progressBizLogic = new DeclarationProgressBizLogic();
        /// <summary>
        /// 平台处理类
        /// </summary>
        public readonly PlatformProcessing _platformProcessing = new PlatformProcessing();
        /// <summary>
        /// 当前要申报的指令类型
        /// </summary>
        public YDType _ydType;
        /// <summary>
        /// 参考文件xml处理类
        /// </summary>
        CommonXmlManager _xmlManager = new CommonXmlManager();
        /// <summary>
        /// 审核结论界面呈现控制
        /// </summary>
        private System.Windows.Visibility firVis;
        /// <summary>
        /// 审核结论界面呈现控制
        /// </summary>
        public System.Windows.Visibility FirVis
        {
            // With no assignment, the backing field holds Visible, because Visible is the zero
            // value of System.Windows.Visibility.
            get { return firVis; }
            set
            {
                firVis = value;
                // The string passed to RaisePropertyChanged must match the property name exactly,
                // or bound controls will not refresh.
                RaisePropertyChanged("FirVis");
            }
        }

        /// <summary>
        /// 审核意见界面呈现控制
        /// </summary>
        private System.Windows.Visibility secVis;
        /// <summary>
        /// 审核意见界面呈现控制
        /// </summary>
        public System.Windows.Visibility SecVis
        {
            // The TabSelectedIndex setter reads this for tab 2: only while it is Collapsed does
            // switching to that tab auto-select the first item of ColumnsQksmDataqk2.
            get { return secVis; }
            set
            {
                secVis = value;
                RaisePropertyChanged("SecVis");
            }
        }
        /// <summary>
        /// 文件存放相对路径
        /// </summary>
        public string fk_path = "";
        /// <summary>
        /// 拟处理意见模式枚举
        /// </summary>
        Dictionary<string, string> _FKColumns = new Dictionary<string, string>();
        /// <summary>
        /// 拟处理意见模式枚举
        /// </summary>
        public Dictionary<string, string> FKColumns
        {
            // Replacing the dictionary raises no change notification, so a binding keeps showing
            // the old instance's content until it is refreshed another way.
            set { _FKColumns = value; }
            get { return _FKColumns; }
        }
        /// <summary>
        /// 当前文件列表
        /// </summary>
        private ObservableCollection<shyd_fk> _shfkList = new ObservableCollection<shyd_fk>();
        /// <summary>
        /// 当前文件列表
        /// </summary>
        public ObservableCollection<shyd_fk> shfkList
        {
            set
            {
                // Assigning a new collection swaps the whole list and notifies once; adding or
                // removing items inside the ObservableCollection is announced by the collection
                // itself instead.
                _shfkList = value;
                this.RaisePropertyChanged("shfkList");
            }
            get
            {
                return _shfkList;
            }
        }

        /// <summary>
        /// 当前开展问询问卷调查选中的文件
        /// </summary>
        private shyd_fk _feedBackDataSelectItem;

        /// <summary>
        /// 当前开展问询问卷调查选中的文件
        /// </summary>
        public shyd_fk FeedBackDataSelectItem
        {
            set
            {
                // The field is stored even when null, but only a non-null record copies its
                // DataItemText into SelectTextShow, so clearing the selection leaves the previous
                // preview text in place.
                this._feedBackDataSelectItem = value;
                if (_feedBackDataSelectItem != null)
                {
                    // Setting SelectTextShow here raises its notification before
                    // FeedBackDataSelectItem's own, so the preview text changes first.
                    SelectTextShow = (string)_feedBackDataSelectItem.DataItemText;
                }
                this.RaisePropertyChanged("FeedBackDataSelectItem");
            }
            get
            {
                return _feedBackDataSelectItem;
            }
        }
        /// <summary>
        /// 选中节点预览
        /// </summary>
        private string selectTextShow;
        /// <summary>
        /// 选中节点预览
        /// </summary>
        public string SelectTextShow
        {
            get { return selectTextShow; }
            set
            {
                // Also written indirectly whenever FeedBackDataSelectItem is set to a non-null
                // record, including when a tab switch auto-selects one.
                selectTextShow = value;
                this.RaisePropertyChanged("SelectTextShow");
            }
        }
        /// <summary>
        /// 列表选择项
        /// </summary>
        private shyd_fk information;
        /// <summary>
        /// 列表选择项
        /// </summary>
        public shyd_fk Information
        {
            set
            {
                // Independent of FeedBackDataSelectItem: setting this record does not change
                // SelectTextShow.
                information = value;
                this.RaisePropertyChanged("Information");
            }
            get
            {
                return information;
            }
        }
        /// <summary>
        /// 是否存在要调入的文件图标闪烁
        /// </summary>
        bool waitIMG = false;
        /// <summary>
        /// 是否存在要调入的文件图标闪烁
        /// </summary>
        public bool WaitImg
        {
            get { return waitIMG; }
            set
            {
                // The backing flag starts false, so nothing is flagged until a caller sets it.
                waitIMG = value;
                this.RaisePropertyChanged("WaitImg");
            }
        }
        /// <summary>
        /// 是否显示提示信息
        /// </summary>
        public bool IsShowMessageText;

        /// <summary>
        /// 范围选择植物体之间通关信息体 S类
        /// </summary>
        System.Windows.Visibility sCVisibility;

        /// <summary>
        /// 范围选择植物体之间通关信息体 S类
        /// </summary>
        public System.Windows.Visibility SCVisibility
        {
            get { return sCVisibility; }
            set
            {
                // Stays at its default Visible unless the constructor finds the importer system
                // type and collapses it.
                sCVisibility = value;
                this.RaisePropertyChanged("SCVisibility");
            }
        }

        /// <summary>
        /// 用于少量数据页防止报错的Grid的Visible
        /// </summary>
        System.Windows.Visibility qksmPageVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 用于少量数据页防止报错的Grid的Visible
        /// </summary>
        public System.Windows.Visibility QksmPageVisibility
        {
            get { return qksmPageVisibility; }
            set
            {
                // Starts Collapsed through the field initializer, and the constructor does not
                // change it.
                qksmPageVisibility = value;
                this.RaisePropertyChanged("QksmPageVisibility");
            }
        }
        /// <summary>
        /// 查询所选类型
        /// </summary>
        private int selectcommboxIndex = 1;
        /// <summary>
        /// 查询所指的业务
        /// </summary>
        public int SelectCommboxIndex
        {
            set
            {
                // The backing field starts at 1 rather than 0, so the initial selection is not the
                // first entry.
                selectcommboxIndex = value;
                this.RaisePropertyChanged("SelectCommboxIndex");
            }
            get
            {
                return selectcommboxIndex;
            }
        }
        /// <summary>
        /// 可疑点文件列表
        /// </summary>
        private ObservableCollection<shyd_fk> _doubtfulPointList = new ObservableCollection<shyd_fk>();
        /// <summary>
        /// 必录项不全LT服务篮子查看需要案件编号
        /// </summary>
        string queryBGDNO = string.Empty;
        /// <summary>
        /// 必录项不全LT服务篮子查看需要案件编号
        /// </summary>
        public string QueryBgdNo
        {
            get { return queryBGDNO; }
            set
            {
                // Starts as an empty string, not null, so readers can test its length without a
                // null check.
                queryBGDNO = value;
                this.RaisePropertyChanged("QueryBgdNo");
            }
        }
        #region 添加布控功能

        /// <summary>
        /// 添加布控命令是否可用
        /// </summary>
        System.Windows.Visibility qksmCommandVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 添加布控命令是否可用
        /// </summary>
        public System.Windows.Visibility QksmCommandVisibility
        {
            get { return qksmCommandVisibility; }
            set
            {
                // Initially Collapsed; the constructor switches it to Visible only for a
                // non-importer system type when _ydType is not YDType.WZF.
                qksmCommandVisibility = value;
                this.RaisePropertyChanged("QksmCommandVisibility");
            }
        }
        /// <summary>
        /// 布控所需数据
        /// </summary>
        private ObservableCollection<shyd_fk> _columnsQksmData = new ObservableCollection<shyd_fk>();
        /// <summary>
        /// 布控所需数据
        /// </summary>
        public ObservableCollection<shyd_fk> ColumnsQksmData
        {
            set
            {
                // For tab 1 with FirVis Collapsed, TabSelectedIndex reads element 0 of this
                // collection. It must then hold at least one record, since indexing an empty
                // collection throws ArgumentOutOfRangeException.
                _columnsQksmData = value;
                this.RaisePropertyChanged("ColumnsQksmData");
            }
            get
            {
                return _columnsQksmData;
            }
        }
        /// <summary>
        /// 布控所需数据
        /// </summary>
        private ObservableCollection<shyd_fk> _columnsQksmDataqk2 = new ObservableCollection<shyd_fk>();
        /// <summary>
        /// 布控所需数据
        /// </summary>
        public ObservableCollection<shyd_fk> ColumnsQksmDataqk2
        {
            set
            {
                // The tab 2 counterpart of ColumnsQksmData: element 0 is read when SecVis is
                // Collapsed, so the collection must not be empty at that moment.
                _columnsQksmDataqk2 = value;
                this.RaisePropertyChanged("ColumnsQksmDataqk2");
            }
            get
            {
                return _columnsQksmDataqk2;
            }
        }
        /// <summary>
        /// 出口明细申报数据
        /// </summary>
        private ObservableCollection<ExportDetailDeclarationEntity> _exportDetailList = new ObservableCollection<ExportDetailDeclarationEntity>();
        /// <summary>
        /// 是否全选文件
        /// </summary>
        private bool isAllSelected = false;
        /// <summary>
        /// 是否全选文件
        /// </summary>
        public bool IsAllSelected
        {
            set
            {
                // The TabSelectedIndex setter forces this back to false on every tab change,
                // raising a notification each time.
                isAllSelected = value;
                this.RaisePropertyChanged("IsAllSelected");

            }
            get
            {
                return isAllSelected;
            }
        }
        /// <summary>
        /// 需要布控的常用文件
        /// </summary>
        private Dictionary<string, shyd_fk> _selectDC = new Dictionary<string, shyd_fk>();

        /// <summary>
        /// 需要布控的常用文件
        /// </summary>
        public Dictionary<string, shyd_fk> SelectedDC
        {
            set
            {
                // Like FKColumns, replacing this dictionary raises no notification; records are
                // keyed by string, so one key maps to at most one shyd_fk.
                _selectDC = value;
            }
            get
            {
                return _selectDC;
            }
        }
        /// <summary>
        /// 添加布控备注信息
        /// </summary>
        string queryBankongText = string.Empty;
        /// <summary>
        /// 添加布控备注信息
        /// </summary>
        public string QksmText
        {
            get { return queryBankongText; }
            set
            {
                // Starts empty and is held in the field queryBankongText.
                queryBankongText = value;
                this.RaisePropertyChanged("QksmText");
            }
        }
        /// <summary>
        /// 页面功能提示文字
        /// </summary>
        string tipText = "";
        /// <summary>
        /// 页面功能提示文字
        /// </summary>
        public string TipText
        {
            set
            {
                // Mostly written by the TabSelectedIndex setter, which sets one message for tab 1
                // and a different one for tab 2.
                tipText = value;
                this.RaisePropertyChanged("TipText");
            }
            get
            {
                return tipText;
            }
        }
        /// <summary>
        /// 提示文字显示控制
        /// </summary>
        int tabSelectedIndex = 1;
        /// <summary>
        /// 提示文字显示控制
        /// </summary>
        public int TabSelectedIndex
        {
            set
            {
                // The field is stored first so that the later checks in this setter, which read
                // tabSelectedIndex, already see the new tab.
                tabSelectedIndex = value;
                // Values other than 1 and 2 leave TipText unchanged; for example, 0 keeps whatever
                // text the previous tab set.
                if (value == 1)
                {
                    TipText = "请将查询必录项数据拖入对应的边栏，只能拖入一个文件。";
                }
                else if (value == 2)
                {
                    TipText = "请将查询必录项数据拖入对应的边栏，可拖入多个文件，性能最多50个。";
                }
                // A tab change resets the select-all flag and the row check boxes, so a selection
                // made on one tab does not carry over to the other.
                IsAllSelected = false;
                ClearCheckBox();
                if (tabSelectedIndex == 1)
                {
                    // When tab 1's panel flag FirVis is Collapsed, its first record is selected
                    // automatically, which also updates SelectTextShow; with FirVis Visible the
                    // current selection is kept.
                    if (FirVis == System.Windows.Visibility.Collapsed)
                        FeedBackDataSelectItem = ColumnsQksmData[0];
                }
                else if (tabSelectedIndex == 2)
                {
                    // Same rule for tab 2, driven by SecVis and ColumnsQksmDataqk2.
                    if (SecVis == System.Windows.Visibility.Collapsed)
                        FeedBackDataSelectItem = ColumnsQksmDataqk2[0];
                }
                // Raised last, after TipText, IsAllSelected and possibly FeedBackDataSelectItem
                // have already sent their own notifications.
                this.RaisePropertyChanged("TabSelectedIndex");
            }
            get
            {
                return tabSelectedIndex;
            }
        }
        #endregion
        /// <summary>
        /// 备案查单界面调入要素功能控制
        /// </summary>
        System.Windows.Visibility bJVisibily = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 备案查单界面调入要素功能控制
        /// </summary>
        public System.Windows.Visibility BJVisibily
        {
            get { return bJVisibily; }
            set
            {
                // Starts Collapsed; the raised name uses the same BJVisibily spelling as the
                // property, and bindings must match it.
                bJVisibily = value;
                this.RaisePropertyChanged("BJVisibily");
            }
        }
        /// <summary>
        /// 是否进口商版本
        /// </summary>
        private bool isImporter = GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.IMPORTER;
        /// <summary>
        /// 业务类型 0：申报 1：服务
        /// </summary>
        string OPRTYPE = (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.IMPORTER) ? "0" : "1";
        /// <summary>
        /// 单证标识
        /// </summary>
        private string YCSB_SSZB_FLAG = string.Empty;
        /// <summary>
        /// 报表名称
        /// </summary>
        private string ReportName = string.Empty;
        /// <summary>
        /// 申报编号
        /// </summary>
        private string _declareNo = string.Empty;
        /// <summary>
        /// 申报类型
        /// </summary>
        private string _declareType = string.Empty;
        /// <summary>
        /// 合计金额
        /// </summary>
        private decimal _totalAmount;
        /// <summary>
        /// 文件名称
        /// </summary>
        private string _fileName = string.Empty;
        /// <summary>
        /// 文件路径
        /// </summary>
        private string _filePath = "";
        /// <summary>
        /// 提示信息
        /// </summary>
        private string _messageText = "";
        /// <summary>
        /// 申报状态数据
        /// </summary>
        private DataSet _statusDataSet = new DataSet();
        /// <summary>
        /// 要素页面展示模式
        /// </summary>
        private Dictionary<string, Declare> _elementDeclares = new Dictionary<string, Declare>();
        /// <summary>
        /// 报表参数
        /// </summary>
        private object[] _reportParameters = new object[3];
        /// <summary>
        /// 打印参数
        /// </summary>
        private object[] _printParameters = new object[7];
        /// <summary>
        /// 错误标识
        /// </summary>
        public bool errflag = true;
        /// <summary>
        /// 错误信息
        /// </summary>
        private string _errorMessage = string.Empty;
        /// <summary>
        /// 是否已加载
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// 导出数据
        /// </summary>
        private DataSet _exportDataSet;
        #region construct
        /// <summary>
        /// Field initializers run before this body, including isImporter and OPRTYPE, which is "0"
        /// for the importer system type and "1" otherwise.
        /// </summary>
        public DoubtfulPointInfoViewModel()
        {
            // The static instance always refers to the most recently constructed view model; a
            // second construction replaces the first.
            instance = this;

            // Importer systems collapse SCVisibility and leave QksmCommandVisibility at its
            // initial Collapsed. Other systems keep SCVisibility Visible and choose
            // QksmCommandVisibility from _ydType.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.IMPORTER)
            {
                SCVisibility = System.Windows.Visibility.Collapsed;
            }
            else if (_ydType == YDType.WZF)
            {
                // The constructor does not assign _ydType before this comparison, so the branch
                // taken depends on the value the field holds at construction.
                QksmCommandVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                QksmCommandVisibility = System.Windows.Visibility.Visible;
            }
            // Called last, after instance and the visibility flags have been assigned.
            InitializeData();
        }
        #endregion
        /// <summary>
        /// 文本失去焦点
        /// </summary>
        public ICommand TextLostFocusCommand
        {
            // Each read of a command property builds a new RelayCommand around the handler, so two
            // reads return different command objects.
            get { return new RelayCommand(new Action(TextLostFocus)); }
        }
        /// <summary>
        /// 选择项改变
        /// </summary>
        public ICommand SelectionChangedCommand
        {
            // The generic RelayCommand passes the command parameter, typed as ExCommandParameter,
            // on to SelectionChanged.
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(SelectionChanged)); }
        }
        /// <summary>
        /// 导出
        /// </summary>
        public ICommand BtnExport
        {
            // The command parameter is expected to be a Window, which is handed to ExportReport.
            get { return new RelayCommand<Window>(new Action<Window>(ExportReport)); }
        }
        /// <summary>
        /// 打印
        /// </summary>
        public ICommand BtnPrint
        {
            // As with export, the Window given as the command parameter is passed to PrintReport.
            get { return new RelayCommand<Window>(new Action<Window>(PrintReport)); }
        }
        /// <summary>
        /// 案件编号查询
        /// </summary>
        public ICommand btnBgdQuery_Click
        {
            // Non-generic RelayCommand: QueryBgd is invoked without receiving the command
            // parameter.
            get { return new RelayCommand(new Action(QueryBgd)); }
        }
        /// <summary>
        /// 添加布控
        /// </summary>
        public ICommand QksmCommand
        {
            // Wraps AddQksm the same way, with no parameter.
            get { return new RelayCommand(new Action(AddQksm)); }
        }
    }
}
