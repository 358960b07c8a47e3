/*
 * Holds the shared state and commands of a WPF view model for risk-control list screens: grid rows
 * and columns, row selection, paging, toolbar button visibility, the detail entity and a flyout
 * editor. Most setters store the value and then raise a change notification under the property's
 * own name so that bindings refresh. QueryDic, GridColumnsCollection, DeclarationColumns,
 * EntityXml, EntityAttribute, DeclarationSorting and ListBoxItems store their value silently. The
 * constructor builds the business-logic objects, sets paging to page 1 with 200 rows, collapses
 * every toolbar button and may compose filters as its last step. Each command getter wraps one of
 * the class's handler methods in a new RelayCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using DradaZo;
using Entities;
using Entities.WM.RiskControlEntities;
using ElraDor.ViewModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class RCBaseViewModel:ObservableObject
    {
        #region 变 量
        protected object snycObject;
        /// <summary>
        /// 业务逻辑 风险控制
        /// </summary>
        protected readonly RiskControlBizLogic _bizLogic;
        /// <summary>
        /// 业务逻辑 平台
        /// </summary>
        protected readonly ETRIMP_BusinessLogic.PlatformProcessing _platformLogic;
        /// <summary>
        /// 已选的条目
        /// </summary>
        protected Dictionary<string, ParentClass> SelectedDC;
        #endregion

        #region 字 段
        /// <summary>
        /// 是否全选
        /// </summary>
        private bool _IsAllSelected;
        /// <summary>
        /// tab一行
        /// </summary>
        private ParentClass _selectItem;
        /// <summary>
        /// Query parameters keyed by name; the constructor starts this empty, and replacing it
        /// through QueryDic raises no notification.
        /// </summary>
        private Dictionary<string, string> _queryDic;
        private ViewModelBase _flyoutViewModel;
        /// <summary>
        /// Reference that AsEntity compares each new value against to decide whether InitialCall
        /// runs; see the setter for how it is filled.
        /// </summary>
        private object _AsEntityCache;
        private object _asEntity;
        private ObservableCollection<DataGridColumn> _gridColumnsCollection;
        private ObservableCollection<ParentClass> _declarationsCollection;
        private string _header;
        private bool _waitImg;
        private string[] _searchContent;
        private string[] _statisticsContent;
        private bool _xVisibility;
        private object _workContent;
        private Visibility _BtnAddVisibility;
        private Visibility _BtnModifyVisibility;
        private Visibility _BtnDeleteVisibility;
        private Visibility _BtnImportVisibility;
        private Visibility _BtnExportVisibility;
        private Visibility _BtnSubEditVisibility;
        private Visibility _BtnSubmitVisibility;
        private Visibility _BtnRevertVisibility;
        private Visibility _BtnGLVisibility;
        /// <summary>
        /// 申报单的后24列 
        /// </summary>
        private Dictionary<string, string> _DeclarationColumns;
        /// <summary>
        /// The constructor starts this empty, while _EntityAttribute below is not initialised there
        /// and stays null until something assigns EntityAttribute.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _EntityXml;
        private Dictionary<string, Dictionary<string, string>> _EntityAttribute;
        string _DeclarationSorting;
        /// <summary>
        /// Paging state: _PageCurrent starts at 1 and _PageSize at 200; _NMax keeps the int default
        /// of 0 until assigned.
        /// </summary>
        private int _PageCurrent;
        private int _PageSize;
        private int _NMax;
        private IList<int> _PageSizeList;
        /// <summary>
        /// 附件类型
        /// </summary>
        protected FjType DownloadFjType;
        /// <summary>
        /// 附件名称
        /// </summary>
        protected string FjName;
        /// <summary>
        /// 备份文件下载长连接控制
        /// </summary>
        protected System.Timers.Timer fjDownloadShowLogTimer;
        private int x = 2;

        private ObservableCollection<ListBoxItemClickWPF> _ListBoxItems;
        private Visibility _EmptyFilterVisibility;
        #endregion

        #region 属 性
        public bool IsAllSelected
        {
            get { return _IsAllSelected; }
            set { _IsAllSelected = value;RaisePropertyChanged("IsAllSelected"); }
        }

        /// <summary>
        /// tab选中的一行
        /// </summary>
        public ParentClass SelectItem
        {
            // Starts null from the constructor, so bindings and handlers must allow for no
            // selected row.
            get { return _selectItem; }
            set { _selectItem = value; RaisePropertyChanged("SelectItem"); }
        }

        public Dictionary<string, string> QueryDic
        {
            get { return _queryDic; }
            // Stores without notifying, so a view bound to the old dictionary keeps showing it
            // after a replacement.
            set { _queryDic = value; }
        }

        public ViewModelBase FlyoutViewModel
        {
            get { return _flyoutViewModel; }
            // The constructor sets this to an InvoiceNotificationCreateViewModel; assigning
            // another view model notifies the view so it can switch the flyout content.
            set { _flyoutViewModel = value; RaisePropertyChanged("FlyoutViewModel"); }
        }
        /// <summary>
        /// 明细详细信息
        /// </summary>
        public object AsEntity
        {
            get { return _asEntity; }
            set
            {
                // The cache is filled only while it is still null, taking whatever _asEntity held
                // before this assignment. Example: starting from null, setting A leaves the cache
                // null and runs InitialCall because A differs from null; setting B then caches A
                // and runs it again; setting C keeps A and runs it; setting A again skips it.
                if (_AsEntityCache == null)
                {
                    _AsEntityCache = _asEntity;
                }
                _asEntity = value;
                System.Action _initializeCachedData = null;
                _initializeCachedData = new System.Action(InitialCall);
                // The comparison is reference equality on object, so an equal but separate
                // instance still counts as a change.
                if (_asEntity != _AsEntityCache)
                {
                    // Dispatcher.Invoke runs InitialCall synchronously on the UI thread. The
                    // setter can therefore be called from a worker thread, blocks until
                    // InitialCall finishes, and needs Application.Current to be non-null.
                    Application.Current.Dispatcher.Invoke(_initializeCachedData, new object[0]);
                }
            }
        }
        public string MenuTag { get; set; }

        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get
            {
                // The setter does not notify, so columns should be added to or removed from this
                // existing ObservableCollection rather than replaced, letting its
                // collection-changed events reach the view.
                return _gridColumnsCollection;
            }

            set
            {
                _gridColumnsCollection = value;
            }
        }

        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get
            {
                return _declarationsCollection;
            }

            set
            {
                // Count is read before anything else, so the value assigned must not be null or
                // the setter throws.
                if (value.Count == 0)
                {
                    ObservableCollection<ParentClass> tempcol = new ObservableCollection<ParentClass>();
                    tempcol.Add(new ghs());
                    _declarationsCollection = tempcol;
                }
                _declarationsCollection = value;
                RaisePropertyChanged("DeclarationsCollection");
            }
        }

        public string Header
        {
            get { return _header; }
            // Notifies on every assignment, even when the text is unchanged.
            set { _header = value;RaisePropertyChanged("Header"); }
        }

        public bool WaitImg
        {
            get { return _waitImg; }
            // Flag for a waiting indicator; it notifies so the view can show or hide it as soon as
            // it changes.
            set { _waitImg = value;RaisePropertyChanged("WaitImg"); }
        }

        public string[] SearchContent
        {
            get { return _searchContent; }
            set { _searchContent = value; RaisePropertyChanged("SearchContent"); }
        }

        public string[] StatisticsContent
        {
            get { return _statisticsContent; }
            set { _statisticsContent = value; RaisePropertyChanged("StatisticsContent"); }
        }

        public bool XVisibility
        {
            get { return _xVisibility; }
            // Set to true by the constructor; despite the name this is a bool rather than a
            // Visibility, so the view needs a converter to bind it to Visibility.
            set {  _xVisibility = value;RaisePropertyChanged("XVisibility"); }
        }

        public object WorkContent
        {
            get { return _workContent; }
            // Notifies on change so a ContentControl bound to this can swap its displayed content.
            set {  _workContent = value;RaisePropertyChanged("WorkContent"); }
        }
        /// <summary>
        /// 新增的按钮
        /// </summary>
        public Visibility BtnAddVisibility
        {
            get
            {
                return _BtnAddVisibility;
            }

            set
            {
                // All nine button visibilities start Collapsed in the constructor; a screen makes
                // a button appear only by setting its property to Visible, which raises the
                // notification the toolbar needs.
                _BtnAddVisibility = value;RaisePropertyChanged("BtnAddVisibility");
            }
        }
        /// <summary>
        /// 修改的按钮
        /// </summary>
        public Visibility BtnModifyVisibility
        {
            get
            {
                return _BtnModifyVisibility;
            }

            set
            {
                _BtnModifyVisibility = value;
                RaisePropertyChanged("BtnModifyVisibility");
            }
        }
        /// <summary>
        /// 删除的按钮
        /// </summary>
        public Visibility BtnDeleteVisibility
        {
            get
            {
                return _BtnDeleteVisibility;
            }

            set
            {
                _BtnDeleteVisibility = value;
                RaisePropertyChanged("BtnDeleteVisibility");
            }
        }
        /// <summary>
        /// 导入的按钮
        /// </summary>
        public Visibility BtnImportVisibility
        {
            get
            {
                return _BtnImportVisibility;
            }

            set
            {
                _BtnImportVisibility = value;
                RaisePropertyChanged("BtnImportVisibility");
            }
        }
        /// <summary>
        /// 导出的按钮
        /// </summary>
        public Visibility BtnExportVisibility
        {
            get
            {
                return _BtnExportVisibility;
            }

            set
            {
                _BtnExportVisibility = value;
                RaisePropertyChanged("BtnExportVisibility");
            }
        }
        /// <summary>
        ///  修改单证操作的修改按钮
        /// </summary>
        public Visibility BtnSubEditVisibility
        {
            get
            {
                return _BtnSubEditVisibility;
            }

            set
            {
                _BtnSubEditVisibility = value;
                RaisePropertyChanged("BtnSubEditVisibility");
            }
        }
        /// <summary>
        /// 修改单证操作的提交按钮
        /// </summary>
        public Visibility BtnSubmitVisibility
        {
            get
            {
                return _BtnSubmitVisibility;
            }

            set
            {
                _BtnSubmitVisibility = value;
                RaisePropertyChanged("BtnSubmitVisibility");
            }
        }
        /// <summary>
        /// 修改单证操作的回退按钮
        /// </summary>
        public Visibility BtnRevertVisibility
        {
            get
            {
                return _BtnRevertVisibility;
            }

            set
            {
                _BtnRevertVisibility = value;
                RaisePropertyChanged("BtnRevertVisibility");
            }
        }
        /// <summary>
        ///  归类按钮
        /// </summary>
        public Visibility BtnGLVisibility
        {
            get
            {
                return _BtnGLVisibility;
            }

            set
            {
                _BtnGLVisibility = value;
                RaisePropertyChanged("BtnGLVisibility");
            }
        }
        /// <summary>
        /// 申报单的后24列 
        /// </summary>
        public Dictionary<string, string> DeclarationColumns
        {
            get
            {
                return _DeclarationColumns;
            }

            set
            {
                // Stored silently, so the dictionary is expected to be filled before the view
                // reads it.
                _DeclarationColumns = value;
            }
        }

        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get
            {
                return _EntityXml;
            }

            set
            {
                // Dictionary of dictionaries keyed by string; replacing it raises no notification.
                _EntityXml = value;
            }
        }

        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get
            {
                return _EntityAttribute;
            }

            set
            {
                // Returns null until assigned, because the constructor never creates this
                // dictionary.
                _EntityAttribute = value;
            }
        }

        public string DeclarationSorting
        {
            get
            {
                return _DeclarationSorting;
            }

            set
            {
                // Stored without notification; only code that reads the property later sees the
                // new sort text.
                _DeclarationSorting = value;
            }
        }

        /// <summary>
        ///当前页
        /// </summary>
        public int PageCurrent
        {
            get
            {
                return _PageCurrent;
            }

            set
            {
                // Notifies so that the pager control and code reading the current page stay in
                // step.
                _PageCurrent = value;RaisePropertyChanged("PageCurrent");
            }
        }
        /// <summary>
        /// 页行数
        /// </summary>
        public int PageSize
        {
            get
            {
                return _PageSize;
            }

            set
            {
                // Default of 200 matches one entry of PageSizeList, so a selector bound to both
                // shows a valid choice on load.
                _PageSize = value;RaisePropertyChanged("PageSize");
            }
        }
        /// <summary>
        /// 最大页数
        /// </summary>
        public int NMax
        {
            get
            {
                return _NMax;
            }

            set
            {
                // Stays 0 until assigned; the pager should treat that as no pages known yet.
                _NMax = value;RaisePropertyChanged("NMax");
            }
        }
        /// <summary>
        /// 页大小
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                // Filled lazily on the first read that finds the list empty. The constructor
                // supplies an empty list, so the first read yields 50, 100, 200, 300 and 500, and
                // a later set to an empty list is refilled the same way. Reading after a set to
                // null throws, because Count is read first.
                if (_PageSizeList.Count == 0)
                {
                    _PageSizeList.Add(50);
                    _PageSizeList.Add(100);
                    _PageSizeList.Add(200);
                    _PageSizeList.Add(300);
                    _PageSizeList.Add(500);
                }
                return _PageSizeList;
            }

            set
            {
                _PageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
        }

        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get
            {
                return _ListBoxItems;
            }

            set
            {
                // Stored without notification; the constructor creates the collection, so items
                // should be added to it in place.
                _ListBoxItems = value;
            }
        }

        public Visibility EmptyFilterVisibility
        {
            get
            {
                return _EmptyFilterVisibility;
            }

            set
            {
                _EmptyFilterVisibility = value;
                // Starts Hidden, which in WPF keeps the element's layout space; Collapsed would
                // remove it.
                RaisePropertyChanged("EmptyFilterVisibility");
            }
        }
        #endregion

        #region 构 造
        public RCBaseViewModel()
        {
            _IsAllSelected = false;
            _xVisibility = true;
            // Each instance creates its own risk-control and platform business-logic objects, and
            // both fields are readonly, so they cannot be swapped later.
            _bizLogic = new RiskControlBizLogic();
            _platformLogic = new ETRIMP_BusinessLogic.PlatformProcessing();
            _PageSize = 200;
            _PageCurrent = 1;
            _PageSizeList = new List<int>();

            // A dedicated object allocated per instance, separate from every collection the view
            // can see.
            snycObject = new object();
            _selectItem = null;
            SelectedDC = new Dictionary<String, ParentClass>();
            _queryDic = new Dictionary<string, string>();
            _flyoutViewModel = new InvoiceNotificationCreateViewModel();
            _gridColumnsCollection = new ObservableCollection<DataGridColumn>();
            // Starts empty, so the first read sees a non-null collection with no rows.
            _declarationsCollection = new ObservableCollection<ParentClass>();

            _BtnAddVisibility = Visibility.Collapsed;
            _BtnDeleteVisibility = Visibility.Collapsed;
            _BtnModifyVisibility = Visibility.Collapsed;
            _BtnImportVisibility = Visibility.Collapsed;
            _BtnExportVisibility = Visibility.Collapsed;
            _BtnSubEditVisibility = Visibility.Collapsed;
            _BtnSubmitVisibility = Visibility.Collapsed;
            _BtnRevertVisibility = Visibility.Collapsed;
            _BtnGLVisibility = Visibility.Collapsed;
            _DeclarationColumns = new Dictionary<string, string>();
            _EntityXml = new Dictionary<string, Dictionary<string, object>>();

            // Initialised to empty so that code reading the attachment name does not meet null.
            FjName = string.Empty;

            _ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
            _EmptyFilterVisibility = Visibility.Hidden;
            // Runs after all fields above are set, so any filters it composes can use the
            // dictionaries and collections already created.
            if (NeedCompositionFilters())
            {
                CompositionCurrentFilters();
            }
        }
        #endregion

        #region 命 令

        public RelayCommand PageCurrentChanged
        {
            get
            {
                // A new RelayCommand is made on every read, so a binding that reads the property
                // again gets a different instance.
                return new RelayCommand(LoadPageData);
            }
        }

        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            // The ExCommandParameter from the grid's event binding is passed straight to
            // DataTransferredOnCommandDataTransfer.
            get { return new RelayCommand<ExCommandParameter>(DataTransferredOnCommandDataTransfer); }
        }

        public System.Windows.Input.ICommand DataGridDoubleClickCommand
        {
            get
            {
                // Exposed as ICommand while the object is a RelayCommand of ExCommandParameter, so
                // the double-click event args reach ChangeAppearance.
                return new RelayCommand<ExCommandParameter>(ChangeAppearance);
            }
        }

        public RelayCommand CheckAll
        {
            // The IsAllSelected setter only stores and notifies; applying select-all to the rows
            // is done by IsAllSelectedChanged when this command fires.
            get { return new RelayCommand(IsAllSelectedChanged); }
        }
        /// <summary>
        /// 查询event
        /// </summary>
        public virtual ICommand BtnQueryCommand
        {
            get
            {
                // The property is virtual, so a derived screen can return its own query command,
                // while this default calls QueryData.
                return new RelayCommand(QueryData);
            }
        }
        #endregion

    }
}
