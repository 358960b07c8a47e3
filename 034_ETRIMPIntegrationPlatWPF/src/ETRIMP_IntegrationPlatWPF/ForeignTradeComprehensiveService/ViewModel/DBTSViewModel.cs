/*
 * Holds the bindable state for a WPF screen that lists ParentClass records in a paged DataGrid,
 * with a status list box, company counters, a waiting flag and the column mappings. Each property
 * setter stores its value and, in most cases, raises PropertyChanged under the property's own name
 * so bindings refresh. The constructor first checks Botton_Color, then builds the list box items
 * and assigns a new wtdb_info to AsEntity, which queues InitialCall on the UI dispatcher. Only
 * after that does it publish itself through the static instance field and apply the access-rule
 * settings. The commands wrap the class's OperateBatchModify, OperateAdd, OperateDelete, AddImport
 * and ExportData methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFControl;
using DradaZo;
using Entities;
using Entities.WM.WZFEntities;
using MahApps.Metro.Controls;
using static ETRIMP_Common.CommonEnum;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    /// <summary>
    /// 外贸综合服务企业查询
    /// </summary>
    public partial class DBTSViewModel : ObservableObject
    {
        /// <summary>
        /// Set only at the end of a constructor that passes the Botton_Color check, so it refers to
        /// the most recently built instance that got that far; it stays unset or stale if that
        /// check fails.
        /// </summary>
        public static DBTSViewModel instance;
        #region 属性
        /// <summary>
        /// Starts true and is switched to false by the constructor whenever the current access rule
        /// is not OnlyView.
        /// </summary>
        private bool _wzfsy = true;
        /// <summary>
        /// 外综服试验
        /// </summary>
        public bool WZFSY
        {
            get
            {
                return _wzfsy;
            }
            set
            {
                _wzfsy = value;
                RaisePropertyChanged("WZFSY");
            }
        }

        /// <summary>
        /// Null hides the tooltip; the constructor sets it from the count returned by
        /// XZTSSetGetStatement.
        /// </summary>
        private string _RulesToolTipText;
        public string RulesToolTipText
        {
            get { return _RulesToolTipText; }
            set { _RulesToolTipText = value; RaisePropertyChanged("RulesToolTipText"); }
        }
        #endregion

        #region 参数
        /// <summary>
        /// 平台处理业务逻辑
        /// </summary>
        protected readonly PlatformProcessing _platformLogic = new PlatformProcessing();
        /// <summary>
        /// 报关单业务逻辑
        /// </summary>
        protected readonly WZFBizLogic _bizLogic = new WZFBizLogic();
        /// <summary>
        /// 智能查表业务逻辑
        /// </summary>
        protected readonly IntelligentBussinessInformationCheckScore _bizCheckScoreLogic = new IntelligentBussinessInformationCheckScore();
        /// <summary>
        /// 被选中的DC
        /// </summary>
        protected Dictionary<string, ParentClass> SelectedDC = new Dictionary<string, ParentClass>();
        #endregion

        #region MVVM绑定
        private bool _IsAllSelected;
        public bool IsAllSelected
        {
            get { return _IsAllSelected; }
            set { _IsAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }
        private ParentClass _selectItem;
        public ParentClass SelectItem
        {
            get
            {
                return _selectItem;
            }
            set
            {
                _selectItem = value;
                RaisePropertyChanged("SelectItem");
            }
        }

        private int _TabControlSelectedIndex;
        /// <summary>
        /// A plain public field that raises no change notification, so bindings to it will not
        /// refresh.
        /// </summary>
        public bool IsExtract;
        private int _ShowSumCompanyCount;
        private int _ShowYsbCompanyCount;
        private int _ShowWsbCompanyCount;
        private int _ShowKtqCompanyCount;
        /// <summary>
        /// Holds the baseline that AsEntity compares against, and it is captured lazily. Trace from
        /// a fresh instance: the first set copies the null _AsEntity here, so Temp stays null and
        /// any non-null value queues InitialCall. The second set copies the first value here, and
        /// after that Temp is non-null and never changes again.
        /// </summary>
        private object _AsEntityTemp;
        private object _AsEntity;

        //DataGrid标准列集合
        private ObservableCollection<DataGridColumn> _GridColumnsCollection = new ObservableCollection<DataGridColumn>();
        /// <summary>
        /// DataGid标准列集合
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnsCollection { get => _GridColumnsCollection; set => _GridColumnsCollection = value; }

        public int TabControlSelectedIndex { get => _TabControlSelectedIndex; set { _TabControlSelectedIndex = value; RaisePropertyChanged("TabControlSelectedIndex"); } }
        public int ShowSumCompanyCount { get => _ShowSumCompanyCount; set { _ShowSumCompanyCount = value; RaisePropertyChanged("ShowSumCompanyCount"); } }
        public int ShowYsbCompanyCount { get => _ShowYsbCompanyCount; set { _ShowYsbCompanyCount = value; RaisePropertyChanged("ShowYsbCompanyCount"); } }
        public int ShowWsbCompanyCount { get => _ShowWsbCompanyCount; set { _ShowWsbCompanyCount = value; RaisePropertyChanged("ShowWsbCompanyCount"); } }
        public int ShowKtqCompanyCount { get => _ShowKtqCompanyCount; set { _ShowKtqCompanyCount = value; RaisePropertyChanged("ShowKtqCompanyCount"); } }
        /// <summary>
        /// Raises no PropertyChanged; a reload happens only through InitialCall.
        /// </summary>
        public object AsEntity
        {
            get => _AsEntity;
            set
            {
                if (_AsEntityTemp == null)
                {
                    _AsEntityTemp = _AsEntity;
                }
                _AsEntity = value;
                if (_AsEntity != _AsEntityTemp)
                {
                    // BeginInvoke queues InitialCall to run later on the UI thread instead of
                    // inside the setter. When the constructor assigns AsEntity, the call runs
                    // after the constructor has returned.
                    Application.Current.Dispatcher.BeginInvoke(new Action(InitialCall), new object[0]);
                }
            }
        }
        //DataGrid数据源
        private ObservableCollection<ParentClass> _DeclarationsCollection = new ObservableCollection<ParentClass>();
        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get
            {
                return _DeclarationsCollection;
            }
            set
            {
                // A null value throws here when Count is read, before anything is assigned.
                if (value.Count == 0)
                {
                    ObservableCollection<ParentClass> m_ModelCollection = new ObservableCollection<ParentClass>();
                    _DeclarationsCollection = m_ModelCollection;
                }
                _DeclarationsCollection = value;
                this.RaisePropertyChanged("DeclarationsCollection");
            }
        }

        #region 进等待的
        private bool _WaitImg;
        /// <summary>
        /// 等待画面
        /// </summary>
        public bool WaitImg
        {
            get { return _WaitImg; }
            set { _WaitImg = value; RaisePropertyChanged("WaitImg"); }
        }

        #endregion
        //报关单主界面DataGrid表头与实体类中属性映射关系
        private Dictionary<string, string> _DeclarationColumns = new Dictionary<string, string>();
        public Dictionary<string, string> DeclarationColumns
        {
            get { return _DeclarationColumns; }
            set
            {
                _DeclarationColumns = value;
            }
        }
        //报关单与报关单XML映射关系
        private Dictionary<string, Dictionary<string, object>> _EntityXml = new Dictionary<string, Dictionary<string, object>>();
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return _EntityXml; }
            set
            {
                _EntityXml = value;
            }
        }
        //报关单与报关单属性标记映射关系
        private Dictionary<string, Dictionary<string, string>> _EntityAttribute;
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return _EntityAttribute; }
            set
            {
                _EntityAttribute = value;
            }
        }
        private string _DeclarationSorting;
        public string DeclarationSorting
        {
            get { return _DeclarationSorting; }
            set { _DeclarationSorting = value; }
        }

        //分页当前页数
        private int _PageCurrent = 1;
        public int PageCurrent
        {
            get { return _PageCurrent; }
            set
            {
                _PageCurrent = value;
                this.RaisePropertyChanged("PageCurrent");
            }
        }
        //分页每页显示条数
        private int _PageSize = 200;
        public int PageSize
        {
            get { return _PageSize; }
            set
            {
                _PageSize = value;
                this.RaisePropertyChanged("PageSize");
            }
        }
        //分页总页数
        private int _NMax;
        public int NMax
        {
            get { return _NMax; }
            set
            {
                _NMax = value;
                this.RaisePropertyChanged("NMax");
            }
        }
        //分页每页显示条数集合
        private IList<int> _pageSizeList = new List<int>();
        public IList<int> PageSizeList
        {
            get
            {
                // Filled lazily on the first read. Because the check is Count == 0, a list set to
                // empty is refilled with 50, 100, 200, 300 and 500 on the next read.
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
                _pageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
        }

        /// <summary>
        /// These two items are captioned with the undeclared and declared states.
        /// </summary>
        private ListBoxItemClickWPF wsbitem = new ListBoxItemClickWPF("未申报");
        private ListBoxItemClickWPF ysbitem = new ListBoxItemClickWPF("已申报");

        /// <summary>
        /// The default index of 1 selects the second item.
        /// </summary>
        private int _ListBoxStateItemIndex = 1;
        public int ListBoxStateItemIndex
        {
            get { return _ListBoxStateItemIndex; }
            set
            {
                _ListBoxStateItemIndex = value;
                RaisePropertyChanged("ListBoxStateItemIndex");
            }
        }

        private ObservableCollection<ListBoxItemClickWPF> _ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return _ListBoxItems; }
            set { _ListBoxItems = value; }
        }
        /// <summary>
        /// Hidden keeps the element's layout space while it is invisible, which Collapsed would
        /// not.
        /// </summary>
        private Visibility _EmptyFilterVisibility = Visibility.Hidden;
        public Visibility EmptyFilterVisibility
        {
            get { return _EmptyFilterVisibility; }
            set
            {
                _EmptyFilterVisibility = value;
                RaisePropertyChanged("EmptyFilterVisibility");
            }
        }
        #region 企业审核 相关
        private string _QueryNsrdj_No;
        public string QueryNsrdj_No
        {
            get => _QueryNsrdj_No;
            set { _QueryNsrdj_No = value; RaisePropertyChanged("QueryNsrdj_No"); }
        }

        /// <summary>
        /// 列查询条件集合
        /// </summary>
        private Dictionary<string, string> _ColumnsCollection = new Dictionary<string, string>();
        /// <summary>
        /// A read-only map from each column's query name to its checked flag, loaded lazily.
        /// </summary>
        public Dictionary<string, string> ColumnsCollection
        {
            get
            {
                // If the load gives no usable rows, the map stays empty and the next read loads
                // again.
                if (_ColumnsCollection.Count == 0)
                {
                    // Loads entity dictionaries for the DDTS model with "ISCHECKED" passed as the
                    // second argument.
                    Dictionary<string, Dictionary<string, string>> dicOriginColumnsCollection = _bizCheckScoreLogic.LoadEntitiesDictionary(Model_Enum.DDTS.ToString(), "ISCHECKED");
                    if (dicOriginColumnsCollection != null)
                    {
                        // Keeps only inner dictionaries that contain both a COLUMN_QUERY key and
                        // an ISCHECKED key, so the indexers below cannot miss.
                        var query = dicOriginColumnsCollection.Values.Where(p => p.Keys.Any(k => k == "COLUMN_QUERY"));
                        foreach (var item in query.Where(p => p.Keys.Any(k => k == "ISCHECKED")))
                        {
                            // Dictionary.Add throws ArgumentException if two rows share the same
                            // COLUMN_QUERY value, and no lock guards this lazy load.
                            _ColumnsCollection.Add(item["COLUMN_QUERY"], item["ISCHECKED"]);
                        }
                    }
                }
                return _ColumnsCollection;
            }
        }
        #endregion
        #endregion

        public DBTSViewModel()
        {
            // When Botton_Color returns false, the constructor stops here. No list box items are
            // built, AsEntity is never set, InitialCall is not queued and instance is not updated.
            if (!Botton_Color())
            {
                return;
            }
            Init_ListBoxItems();
            // Assigning a non-null wtdb_info through the setter is what schedules the first
            // InitialCall.
            AsEntity = new wtdb_info();
            instance = this;
            // Users whose access rule is anything other than OnlyView turn off WZFSY and get the
            // tooltip check.
            if (GlobalSystemParam.CurrentAccessRulesType != XTAccessRulesNumber.OnlyView)
            {
                WZFSY = false;
                int i = _bizLogic.XZTSSetGetStatement("", "");
                // A result below 5 clears the tooltip. A result of 5 or more shows the
                // trial-account import-limit notice.
                if (i < 5) { this.RulesToolTipText = null; }
                else { this.RulesToolTipText = "试用账户仅可导入500份报关单, 申请DEMO服务请联系4000-000000!"; }
            }
        }

        #region 命令
        /// <summary>
        /// Each read of a command property builds a new RelayCommand, so the view gets a fresh
        /// instance every time it asks.
        /// </summary>
        public ICommand BtnModifyCommand
        {
            get { return new RelayCommand<object>(OperateBatchModify); }
        }
        public ICommand BtnAddCommand
        {
            get { return new RelayCommand<object>(OperateAdd); }
        }

        public ICommand BtnDeleteCommand
        {
            // The command parameter is a MetroWindow, which is handed straight to OperateDelete.
            get { return new RelayCommand<MetroWindow>(OperateDelete); }
        }

        public ICommand BtnImportCommand
        {
            get { return new RelayCommand<object>(AddImport); }
        }

        /// <summary>
        /// This is virtual so a derived view model can supply its own export command; the parameter
        /// is the owning Window.
        /// </summary>
        public virtual ICommand BtnExportCommand
        {
            get { return new RelayCommand<Window>(ExportData); }
        }
        #endregion

    }
}
