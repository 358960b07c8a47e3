/*
 * Holds the bindable state of the customer information view: filter list items, per-category
 * customer counts, paging values, grid column definitions and the customer record collection. Most
 * setters raise a change notification so bound controls refresh. The grid's column map is read
 * lazily from a field-comment table, keeping only fields flagged both selectable and shown in this
 * grid. The constructor checks CanLoad, then loads data and publishes itself through the static
 * instance field, and finally uses the access-rules setting and a record count to decide whether
 * WZFSY is cleared and a rules tooltip is set. Commands are properties that wrap handler methods
 * in RelayCommand objects.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using DradaZo;
using Entities;
using Entities.WM.WZFEntities;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class CustomerInfoViewModel :ObservableObject
    {
        /// <summary>
        /// Starts true and stays true unless the constructor gets past both its CanLoad check and
        /// its access-rules check, after which it is set to false.
        /// </summary>
        private bool _wzfsy = true;
        public bool WZFSY
        {
            get { return _wzfsy; }
            set { _wzfsy = value;RaisePropertyChanged("WZFSY"); }
        }
        /// <summary>
        /// Null unless the constructor reaches the record count and finds five or more records, in
        /// which case it holds a fixed prompt text.
        /// </summary>
        private string _rulesToolTipText;
        public string RulesToolTipText
        {
            get { return _rulesToolTipText; }
            set { _rulesToolTipText = value; RaisePropertyChanged("RulesToolTipText"); }
        }
        /// <summary>
        /// 全选按钮
        /// </summary>
        private bool _isAllSelected = false;
        /// <summary>
        /// 全选按钮
        /// </summary>
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {
                _isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }
        /// <summary>
        /// Assigned only after CanLoad passes and LoadData returns, so it keeps its previous value
        /// when construction stops early; each later successful construction overwrites it.
        /// </summary>
        public static CustomerInfoViewModel instance;//指向自己实例的静态引用 
        private ParentClass _selectItem;//选中的客户全部信息或某一条客户的基本信息
        protected readonly ETRIMP_BusinessLogic.PlatformProcessing _platformLogic = new ETRIMP_BusinessLogic.PlatformProcessing();

        protected readonly IntelligentBussinessInformationCheckScore _bizCheckScoreLogic = new IntelligentBussinessInformationCheckScore();
        protected readonly WZFBizLogic _bizLogic = new WZFBizLogic();
        /// <summary>
        /// Keyed by string, so each key maps to at most one customer record.
        /// </summary>
        protected Dictionary<string, khxx_info> SelectedDC = new Dictionary<string, khxx_info>();
        /// <summary>
        /// 选中的客户全部信息或某一条客户的基本信息
        /// </summary>
        public ParentClass SelectItem
        {
            get { return _selectItem; }
            set { _selectItem = value; RaisePropertyChanged("SelectItem"); }
        }
        private int _TabControlSelectedIndex;
        /// <summary>
        /// 控制tabcontrol页面切换
        /// </summary>
        public int TabControlSelectedIndex
        {
            get { return _TabControlSelectedIndex; }
            set { _TabControlSelectedIndex = value; RaisePropertyChanged("TabControlSelectedIndex"); }
        }
        /// <summary>
        /// -1 is the WPF ListBox value for no selection, so both filter lists start with nothing
        /// selected until the view or code sets an index.
        /// </summary>
        private int _listBoxStateItem = -1;
        private int _listBoxYwlxItem = -1;
        /// <summary>
        /// 申报状态的lisbox选择项
        /// </summary>
        public int ListBoxStateItemIndex
        {
            get { return _listBoxStateItem; }
            set { _listBoxStateItem = value; RaisePropertyChanged("ListBoxStateItemIndex"); }
        }
        /// <summary>
        /// 业务类型的lisbox选择项
        /// </summary>
        public int ListBoxYwlxItemIndex
        {
            get { return _listBoxYwlxItem; }
            set { _listBoxYwlxItem = value; RaisePropertyChanged("ListBoxYwlxItemIndex"); }
        }
        /// <summary>
        /// 查询条件的ListBox
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();

        /// <summary>
        /// The setter raises no change notification, so bound views follow the existing collection
        /// through its own add and remove events rather than a replaced instance.
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return _listBoxItems; }
            set { _listBoxItems = value; }
        }
        /// <summary>
        /// 控制“未查询到数据”控件：当为Visibility.Visiable时显示，Visibility.Hidden时隐藏
        /// </summary>
        private Visibility _emptyFilterVisibility = Visibility.Hidden;

        public Visibility EmptyFilterVisibility
        {
            get { return _emptyFilterVisibility; }
            set { _emptyFilterVisibility = value; RaisePropertyChanged("EmptyFilterVisibility"); }
        }
        /// <summary>
        /// Three filter entries created together with the view model, one for each customer
        /// category label.
        /// </summary>
        private ListBoxItemClickWPF _prefilingCustomerItem = new ListBoxItemClickWPF("预备案客户");
        private ListBoxItemClickWPF _entrustCustomerItem = new ListBoxItemClickWPF("委托客户");
        private ListBoxItemClickWPF _inFactoryCustomerItem = new ListBoxItemClickWPF("在厂客户");
        /// <summary>
        /// 登记号资质查询
        /// </summary>
        private string _queryNsrdj_No;
        public string QueryNsrdj_No
        {
            get { return _queryNsrdj_No; }
            set
            {
                _queryNsrdj_No = value; RaisePropertyChanged("QueryNsrdj_No");
            }
        }
        /// <summary>
        /// One counter per customer category plus the total; each public wrapper below notifies the
        /// view when it is set.
        /// </summary>
        private int _showCustomerSumCount;//全部
        private int _showTmsbaCustomerCount;//预备案
        private int _showWtdbCustomerCount;//委托
        private int _showZfdbCustomerCount;//确认（在场）
        private int _showYbjCustomerCount;//作废
        /// <summary>
        /// 全部客户的数量
        /// </summary>
        public int ShowCustomerSumCount
        {
            get { return _showCustomerSumCount; }
            set { _showCustomerSumCount = value;RaisePropertyChanged("ShowCustomerSumCount"); }
        }
        /// <summary>
        /// 预备案客户的数量
        /// </summary>
        public int ShowTmsbaCustomerCount
        {
            get { return _showTmsbaCustomerCount; }
            set { _showTmsbaCustomerCount = value;RaisePropertyChanged("ShowTmsbaCustomerCount"); }
        }      
        /// <summary>
        /// 委托客户的数量
        /// </summary>
        public int ShowWtdbCustomerCount
        {
            get { return _showWtdbCustomerCount; }
            set { _showWtdbCustomerCount = value; RaisePropertyChanged("ShowWtdbCustomerCount");}
        }      
        /// <summary>
        /// 确认（在厂）客户的数量
        /// </summary>
        public int ShowZfdbCustomerCount
        {
            get { return _showZfdbCustomerCount; }
            set { _showZfdbCustomerCount = value; RaisePropertyChanged("ShowZfdbCustomerCount");}
        }        
        /// <summary>
        /// 作废客户的数量
        /// </summary>
        public int ShowYbjCustomerCount
        {
            get { return _showYbjCustomerCount; }
            set { _showYbjCustomerCount = value; RaisePropertyChanged("ShowYbjCustomerCount"); }
        }  
        public Dictionary<string, string> ColumnsCollection
        {
            get
            {
                // Loaded lazily: the query runs only while the map is empty. A null result, or one
                // with no matching fields, leaves it empty, so every later read queries again.
                if (_columnsCollection.Count == 0)
                {
                    //从数据库中读出信息
                    var atts = _bizCheckScoreLogic.LoadEntitiesDictionary(("w"), ("FieldComment"));//读取字段的中文名
                    if (atts != null)
                    {
                        // Both flags are compared as exact strings, so only the text "True"
                        // qualifies; values such as "true" or "1" are dropped.
                        var exportAtts = atts.Values.Where(d => d["IsSelect"] == "True").Where(d => d["InCustomerInfoDataGrid"] == "True");//获取能查询的字段
                        foreach (var exportAtt in exportAtts)
                        {
                            // Keys are field names and values their display comments;
                            // Dictionary.Add throws ArgumentException if the same field name
                            // appears twice in the result.
                            _columnsCollection.Add((exportAtt["FieldName"]), (exportAtt["FieldComment"]));
                        }
                    }
                }
                return _columnsCollection;
            }
        }
        private Dictionary<string, string> _columnsCollection = new Dictionary<string, string>();
        private ObservableCollection<DataGridColumn> _gridColumnsCollection = new ObservableCollection<DataGridColumn>();
        /// <summary>
        /// Like ListBoxItems, replacing this collection raises no notification; changes reach the
        /// view through the collection's own events.
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get { return _gridColumnsCollection; }
            set { _gridColumnsCollection = value; }
        }
        /// <summary>
        /// 申报单列表对象
        /// </summary>
        private ObservableCollection<khxx_info> _declarationsCollection = new ObservableCollection<khxx_info>();
        public ObservableCollection<khxx_info> DeclarationsCollection
        {
            get { return _declarationsCollection; }
            set
            {
                // The value must not be null, since its Count is read first; whatever collection
                // is passed, empty or not, ends up stored and announced to the view.
                if (value.Count == 0)
                {
                   _declarationsCollection = new ObservableCollection<khxx_info>();
                }
                _declarationsCollection = value;
                RaisePropertyChanged("DeclarationsCollection");
            }
        }
        private bool _waitImg = false;

        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }
        /// <summary>
        /// 申报单所在字段
        /// </summary>
        private Dictionary<string, string> _declarationColumns = new Dictionary<string, string>();
        public Dictionary<string, string> DeclarationColumns
        {
            get { return _declarationColumns; }
            set { _declarationColumns = value; }
        }
        /// <summary>
        /// 通过类名获取记录特定实体保存成xml文件的列信息
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _entityXml = new Dictionary<string, Dictionary<string, object>>();
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return _entityXml; }
            set { _entityXml = value; }
        }
        /// <summary>
        /// 从业务关系表读取实体类的属性
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _entityAttribute;
        /// <summary>
        /// Unlike EntityXml, which starts as an empty dictionary, this map has no initializer and
        /// stays null until assigned.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return _entityAttribute; }
            set { _entityAttribute = value; }
        }
        private string _declarationSorting;
        /// <summary>
        /// The setter raises no change notification, so the view is not told when the sorting text
        /// changes.
        /// </summary>
        public string DeclarationSorting
        {
            get { return _declarationSorting; }
            set { _declarationSorting = value; }
        }
        /// <summary>
        /// 当前页
        /// </summary>
        private int _pageCurrent = 1;

        public int PageCurrent
        {
            get
            {
                return _pageCurrent;
            }
            set { _pageCurrent = value; RaisePropertyChanged("PageCurrent"); }
        }

        /// <summary>
        /// The default of 200 is one of the entries in PageSizeList, so a selector bound to both
        /// finds a matching option on first display.
        /// </summary>
        private int _pageSize = 200;
        /// <summary>
        /// 页大小
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; RaisePropertyChanged("PageSize"); }
        }

        private int _nMax;
        /// <summary>
        /// 总条数
        /// </summary>
        public int NMax
        {
            get { return _nMax; }
            set { _nMax = value; RaisePropertyChanged("NMax"); }
        }
        private IList<int> _pageSizeList = new List<int>();
        /// <summary>
        /// 页尺寸可选择项
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                // Filled with 50, 100, 200, 300 and 500 on first read. Because the check is on
                // Count, an empty list assigned later is refilled on the next read, while a
                // non-empty one is kept as given.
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
            set { _pageSizeList = value; RaisePropertyChanged("PageSizeList"); }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public CustomerInfoViewModel()
        {
            // When CanLoad returns false the constructor does nothing else: no data is loaded,
            // instance is not set, WZFSY keeps its default true and RulesToolTipText stays null.
            if (!CanLoad())
            {
                return;
            }
            LoadData();
            // Published only after LoadData has returned, so code reading instance sees a view
            // model whose initial load has already run.
            instance = this;
            // With the zero access-rules type the constructor stops here, leaving WZFSY true and
            // RulesToolTipText null.
            if (GlobalSystemParam.CurrentAccessRulesType == CommonEnum.XTAccessRulesNumber.zero)
            {
                return;
            }
            WZFSY = false;
            // The count for key "p" with an empty second argument decides the tooltip: a count of
            // 4 leaves it null, while 5 or more sets the fixed prompt text.
            var iReturn = _bizLogic.selectRecordCount(("p"), "");
            if (iReturn < 5)
            {
                RulesToolTipText = null;
            }
            else
            {
                RulesToolTipText = "客户提示信息";
            }
        }




        /// <summary>
        /// 导入excel按钮命令
        /// </summary>
        public ICommand BtnImportCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand, so a binding that
                // re-reads the property gets a fresh object wrapping the same handler.
                return new RelayCommand<object>(OnImport);
            }
        }
        /// <summary>
        /// 打印企业、客户信息
        /// </summary>
        public virtual ICommand BtnExportCommand
        {
            get
            {
                // Virtual, so a derived view model can supply its own export command; unlike
                // import, this one is typed to take a Window as its parameter.
                return new RelayCommand<Window>(OnExport);
            }
        }
        /// <summary>
        /// 页码变化命令
        /// </summary>
        public RelayCommand PageCurrentChanged => new RelayCommand(OnPageCurrentChanged);
        /// <summary>
        /// 初始化页面命令
        /// </summary>
        public RelayCommand LoadedCommand => new RelayCommand(OnLoaded);
        /// <summary>
        /// 当单元格内容被修改时更改申报表内容
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated => new RelayCommand<ExCommandParameter>(OnDataGridDeclarationSourceUpdated);
        /// <summary>
        /// 双击客户信息行命令
        /// </summary>
        public ICommand DataGridDoubleClickCommand => new RelayCommand<ExCommandParameter>(OnDataGridDoubleClick);
        /// <summary>
        /// datagrid全选的方法
        /// </summary>
        public RelayCommand CheckAll => new RelayCommand(OnCheckAll);
        /// <summary>
        /// 刷新按钮
        /// </summary>
        public ICommand BtnRefreshCommand => new RelayCommand(OnRefresh);
        /// <summary>
        /// 增加客户
        /// </summary>
        public ICommand BtnAddCommand => new RelayCommand<object>(OnAdd);
        /// <summary>
        /// 修改客户
        /// </summary>
        public ICommand BtnModifyCommand => new RelayCommand<object>(OnModify);
        /// <summary>
        /// 委托客户
        /// </summary>
        public ICommand BtnInfoDetectCommand => new RelayCommand<MetroWindow>(OnInfoDetect);
        /// <summary>
        /// 删除客户
        /// </summary>
        public ICommand BtnDeleteCommand
        {
            get
            {
                // Deletion, like the detect and document-entry commands, is typed to receive a
                // MetroWindow as its command parameter.
                return new RelayCommand<MetroWindow>(OnDelete);
            }
        }
        /// <summary>
        /// 单证信息录入
        /// </summary>
        public ICommand BtnCreatBACommand => new RelayCommand<MetroWindow>(OnCreatBA);
    }
}
