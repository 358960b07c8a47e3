/*
 * Holds the bindable state behind a query screen for invoice-notification records: query condition
 * fields, paging values, selection state, column and label dictionaries, and busy-indicator flags.
 * Most properties raise change notifications so bound controls refresh, but several plain
 * properties and public fields do not, and replacing them will not update the view. The
 * commodity-code picker writes the chosen item's code back into the cmcode condition. Assigning
 * AsEntity queues OnAsEntityChanged on the UI dispatcher instead of running it inline, so that
 * handler runs only after the setter has returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using WelveLio;
using Microsoft.Win32;
using SeldaLix;

using Entities;
using ElraDor.Helper;
using ElraDor.WPFControl;
using Newtonsoft.Json;
using CylaVio;
using ETRIMP_Common;
using Entities.WM.RiskControlEntities;
using SolriRix;
using Entities.MatchingDocuments;
using Entities.PlatFormEntities;
using ETRIMP_BusinessLogic;



namespace LannoRel.ViewModel
{
    public partial class InvoiceNotificationHZQueryViewModel: ObservableObject
    {
        #region Declaration
        /// <summary>
        /// Plain public field with no change notification, so bindings will not see it change.
        /// </summary>
        public bool IsFirstLoad = false;

        /// <summary>
        /// Static, so one reference is shared by every instance of this view model and stays alive
        /// until it is overwritten.
        /// </summary>
        public static InvoiceNotificationViewModel instance;
        private ReportHelper reportHelper;
        //点击ddlTag中的模糊查询，选中查询的条件的Code值
        private object _selectTag;
        /// <summary>
        /// Raises a change notification on every assignment, even when the new value equals the old
        /// one.
        /// </summary>
        public object SelectTag {

            get { return _selectTag; }
            set {
                _selectTag = value;
            RaisePropertyChanged("SelectTag");
            }
        }

        protected Dictionary<string, ParentClass> SelectedDC;

        /// <summary>
        /// Readonly, so it can only be assigned in a field initializer or a constructor of this
        /// class.
        /// </summary>
        protected readonly InvoiceBizLogic _bizLogic;

        protected readonly InvoiceDataLogic _bizDataLogic;
        //接受传回来的Query查询的参数（条件）
        private Dictionary<string, string> _queryDic;
        /// <summary>
        /// No change notification: swapping in a new dictionary or editing its entries does not
        /// refresh any binding.
        /// </summary>
        public Dictionary<string, string> QueryDic {
            get { return _queryDic; }
            set { _queryDic = value; } 
        }

        private bool _isAllSelected;
        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set 
            { 
                _isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }

        //选择的Item
        private ParentClass _selectItem;
        public ParentClass SelectItem
        {
            get { return _selectItem; }
            set
            {
               _selectItem = value;
                RaisePropertyChanged("SelectItem");
            }
        }

        //路由事件机制用于Query的查询（条件输入),决定是在哪个界面弹出Query
        private bool _routedEvent;
        /// <summary>
        /// Plain flag with no change notification, so a binding reads it only when it first
        /// evaluates.
        /// </summary>
        public bool RoutedEvent {
            get { return _routedEvent; }
            set { _routedEvent = value; }
        }

        public ObservableCollection<kp_tzd_glxx> KpTadData;

        //获取列总和
        public Dictionary<string, decimal> Bgd_noSumQnt = new Dictionary<string, decimal>();

        //当前选择项对应的实体类型(HZD|TZD)
        private TheCurrentEntityType _theCurrentEntityType;
        /// <summary>
        /// No change notification, unlike the busy flags and paging values below.
        /// </summary>
        public TheCurrentEntityType TheCurrentEntityType
        {
            get {return _theCurrentEntityType; }
            set { _theCurrentEntityType = value; }
        }
        //每个实体需要显示的列
        private Dictionary<string, string> _declarationColumns;
        public Dictionary<string, string> DeclarationColumns
        {
            get { return _declarationColumns; }
            set { _declarationColumns = value; }
        }
        //实体包含属性对应的中文名（显示字段的中文标签）
        private Dictionary<string, Dictionary<string, object>> _entityXml;
        /// <summary>
        /// Two-level lookup: the outer string key selects an inner dictionary of string keys to
        /// object values.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return _entityXml; }
            set { _entityXml = value; }
        }
        //Entity对应的属性
        private Dictionary<string, Dictionary<string, string>> _entityAttribute;
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return _entityAttribute; }
            set { _entityAttribute = value; }
        }

        //指示是否显示动画
        bool _waitImg;
        /// <summary>
        /// Raises a notification on every set, so a bound wait animation follows each true or false
        /// assignment.
        /// </summary>
        public bool WaitImg
        {
            get 
            { 
                return _waitImg; 
            }
            set 
            {
                _waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }
        //邮件发送时的等待效果
        bool _waitImgEmail;
        public bool WaitImgEmail
        {
            get
            {
                return _waitImgEmail;
            }
            set
            {
                _waitImgEmail = value;
                RaisePropertyChanged("WaitImgEmail");
            }
        }

        /// <summary>
        /// Holds a comparison reference for AsEntity; the setter fills it only while it is still
        /// null.
        /// </summary>
        object _lastAsEntity;
        object _asEntity;
        /// <summary>
        /// Trace from both fields null: setting A leaves _lastAsEntity null and queues the callback
        /// because A differs from null. Setting B then captures A, and B differs from A, so the
        /// callback is queued again. Setting A after that queues nothing. The comparison is by
        /// reference, and it is made against the first non-null value captured.
        /// </summary>
        public object AsEntity
        {
            get
            {
                return _asEntity;
            }
            set
            {
                if (_lastAsEntity == null)
                {
                    _lastAsEntity = _asEntity;
                }
                _asEntity = value;
                if (_asEntity != _lastAsEntity)
                {
                    // BeginInvoke queues the handler asynchronously on the UI thread.
                    // Application.Current must exist when this runs, or the call throws.
                    Application.Current.Dispatcher.BeginInvoke(new Action(OnAsEntityChanged), new object[0]);
                }
            }
        }

        public ObservableCollection<DataGridColumn> GridColumnsCollection { get; set; }

        private ObservableCollection<ParentClass> _declarationsCollection;
        /// <summary>
        /// The setter reads value.Count, so assigning null throws a NullReferenceException before
        /// anything is stored or notified.
        /// </summary>
        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get {return _declarationsCollection; }
            set
            {
                //为打印的报表指定列
                if (value.Count == 0)
                {
                    ObservableCollection<ParentClass> list = new ObservableCollection<ParentClass>();
                    list.Add(new Entities.WM.RiskControlEntities.ghs());
                    _declarationsCollection = list;
                }
                _declarationsCollection = value;
                RaisePropertyChanged("DeclarationsCollection");
            }
        }

        //声明字段的排序
        private string _declarationSorting;
        /// <summary>
        /// No change notification, so a new sort string takes effect only where it is read again.
        /// </summary>
        public string DeclarationSorting
        {
            get {return _declarationSorting; }
            set{_declarationSorting = value;}

        }

        /// <summary>
        /// Raises a notification on each set and does no range check, so zero or negative pages
        /// pass through unchanged.
        /// </summary>
        private int _pageCurrent;
        public int PageCurrent
        {
            get { return _pageCurrent; }
            set
            { 
                _pageCurrent = value;
                RaisePropertyChanged("PageCurrent");
            }
        }

        private int _pageSize;
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                RaisePropertyChanged("PageSize");
            }
        }

        /// <summary>
        /// No clamping against PageCurrent or PageSize is done here, so any integer is accepted.
        /// </summary>
        private int _nMax;
        public int NMax
        {
            get { return _nMax; }
            set
            {
                _nMax = value;
                RaisePropertyChanged("NMax");
            }
        }
        /// <summary>
        /// Must be assigned before the getter is first read, because the getter dereferences the
        /// backing list.
        /// </summary>
        IList<int> _pageSizeList;
        public IList<int> PageSizeList
        {
            get 
            {
                // An empty list is filled in place with 50, 100, 200, 300 and 500, and no change
                // notification is raised. A fixed-size list such as an array would throw on Add.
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

        private string _invoiceNo;
        private string _graphNo;
        private string _is_hzd;
        private string _is_creationDate;
        private string _is_declarationDate;
        private DateTime? _declarationDateFrom;
        private string _is_declarationDateFrom;
        private DateTime? _declarationDateTo;
        private string _is_declarationDateTo;

        private ColumnTemp _selectedColumnTemp;
        private ObservableCollection<ListBoxItemClickWPF> _columnShowedCollection;
        private Visibility _columnShowedAll;
        private ListBoxItemClickWPF _clickNone;
        private ListBoxItemClickWPF _clickLast;
        private ListBoxItemClickWPF _clickNext;
        private ListBoxItemClickWPF _clickPrev;
        private ListBoxItemClickWPF _clickSearch;
        private ListBoxItemClickWPF _clickCancle;
        private Dictionary<string, string> _declarationColumnDic;
        /// <summary>
        /// Initialized empty so callers can add to it without a null check.
        /// </summary>
        private List<string> _listString = new List<string>();
        private string _tuide;

        private ObservableCollection<kp_tzd> _declarationsSelectedyscCollection;
        private bool _isAllSelectedyscCollection;
        protected Dictionary<string, Entities.WM.RiskControlEntities.kp_tzd> SelectedyscDC;
        public ObservableCollection<kp_tzd> DeclarationsSelectedyscDC;
        /// <summary>
        /// Initialized empty, like _listString and _listExcel.
        /// </summary>
        private List<string> _listExcelintest = new List<string>();

        private ObservableCollection<Kp_Tzd_Ghs> _kp_Tzd_Ghs_List_Cojection;
        private ObservableCollection<Kp_Tzd_Ghs> _kp_Tzd_Ghs_List_S_Correlation;
        private Kp_Tzd_Ghs _selectItem_Kp_Tzd_Ghs;
        private string _kp_Tzd_StatusQuery;

        private ObservableCollection<kp_tzd_glxx> _declarationsSelectedyscCollection2;
        private bool _isAllSelectedyscCollection2;
        protected Dictionary<string, ParentClass> SelectedhzdDC;
        public ObservableCollection<kp_tzd_glxx> DeclarationsSelectedhzdDC;

        private ObservableCollection<Entities.WM.RiskControlEntities.kp_hzd> _declarationsSelectedyscCollectionHzd;
        private bool _isAllSelectedyscCollectionHzd;
        protected Dictionary<string, ParentClass> SelectedYscHzdDC;
        private List<string> _listExcel = new List<string>();
        #endregion

        #region Handle QueryProperty
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }
        private string _kp_tzd_no;
        public string kp_tzd_no
        {
            get { return _kp_tzd_no; }
            set
            {
                _kp_tzd_no = value;
                RaisePropertyChanged("kp_tzd_no");
            }
        }
        private string _nsrdj_no;
        public string nsrdj_no
        {
            get { return _nsrdj_no; }
            set
            {
                _nsrdj_no = value;
                RaisePropertyChanged("nsrdj_no");
            }
        }
        //报关单
        private string _bgd_no;
        public string bgd_no
        {
            get { return _bgd_no; }
            set
            {
                _bgd_no = value;
                RaisePropertyChanged("bgd_no");
            }
        }
        private string _ck_ym;
        public string ck_ym
        {
            get { return _ck_ym; }
            set
            {
                _ck_ym = value;
                RaisePropertyChanged("ck_ym");
            }
        }
        private string _fp_dm;
        public string fp_dm
        {
            get { return _fp_dm; }
            set
            {
                _fp_dm = value;
                RaisePropertyChanged("fp_dm");
            } 
        }
        private string _fp_no;
        public string fp_no
        {
            get { return _fp_no; }
            set
            {
                _fp_no = value;
                RaisePropertyChanged("fp_no");
            }
        }
        private string _cmcode;
        //备案料号
        public string cmcode
        {
            get { return _cmcode; }
            set
            {
                _cmcode = value;
                RaisePropertyChanged("cmcode");
            }
        }
        //料号下拉查询条件
        private ObservableCollection<CommodityCode> _cmcodeCollection;
        public ObservableCollection<CommodityCode> CmcodeCollection
        {
            get { return _cmcodeCollection; }
            set
            {
                _cmcodeCollection = value;
                RaisePropertyChanged("CmcodeCollection");
            }
        }
        //料号下拉查询条件，当前选择项
        private CommodityCode _cmcodeSelectedItem;
        /// <summary>
        /// Keeps cmcode in step with the picker: null clears it, and any other item supplies its
        /// code.
        /// </summary>
        public CommodityCode CmcodeSelectedItem
        {
            get { return _cmcodeSelectedItem; }
            set
            {
                _cmcodeSelectedItem = value;
                if (_cmcodeSelectedItem == null)
                {
                    // Assigning through the property raises the cmcode notification before the
                    // CmcodeSelectedItem notification below.
                    cmcode = String.Empty;
                }
                else
                {
                    // The `as` cast yields null for an item that does not implement IMasterData,
                    // and reading _code on that null throws a NullReferenceException.
                    cmcode = (_cmcodeSelectedItem as IMasterData)._code;
                }
                RaisePropertyChanged("CmcodeSelectedItem");
            }
        }
        #endregion
    }
}
