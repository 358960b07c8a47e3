/*
 * Sets up the view model for a screen that shows declaration rows in a data grid with paging,
 * search and column grouping. The constructor creates its collections, its business-logic helpers
 * and its paging state. Outside the designer, it then loads entity properties and the declaration
 * list, and picks the check table, entity and table names from the current declaration system
 * type. Most properties store a field and raise a change notification, either through
 * NotifyPropertyChanged or through RaisePropertyChanged, keyed by a HiddenString or
 * HiddenStrings.Get value. Assigning EntityName reloads table data, and IsDeclare reads and writes
 * through DetailCollectingViewModel.instance instead of a local field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using ElraDor.Helper;
using ETRIMP_ControlLibrary;
using Entities;
using DetailEntities;
using DetailEntities.SC;
using TorvoNix;
using ElraDor.WPFControl;
using System.Collections.ObjectModel;
using ETRIMP_BusinessLogic;
using System.Windows.Controls.Primitives;
using System.Data.OleDb;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using StringResources;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 应税服务附加税
    /// </summary>
    public partial class TaxableServicesViewModel : ObservableObject
    {
        #region 构造函数
        //构造函数
        public TaxableServicesViewModel()
        {
            #region 初始化对象
            // Runs before the explicit assignments below, so any of these fields that it sets are
            // overwritten by them.
            InitializeFields();

            SelectedDCLeftShow = new Dictionary<string, ColumnTemp>();
            // The three helpers must exist before ShareBizLogics and HasZeroTaxRate run further
            // down, because those calls receive this view model and dataBizLogic; creating them
            // later would hand those calls unset fields.
            this.dataBizLogic = new DataBizLogic();
            this.detailCollectionBizLogic = new DetailCollectionBizLogic();
            this.commonXmlManager = new CommonXmlManager();
            #endregion

            // Writing the field directly means no YMWidth change notification is raised during
            // construction.
            ymWidth = 180;
            // Writes the field, not the EntityName property, so no ShowNewTableData load runs
            // while the collections below are still unset.
            entityName = (string)HiddenString(4694);
            itemNameList = new List<string>();
            entityXml = new Dictionary<string, Dictionary<string, object>>();
            declarationsCollection = new ObservableCollection<Selected>();
            selectedDictionary = new Dictionary<string, Selected>();
            gridColumnsCollection = new ObservableCollection<DataGridColumn>();
            declarationColumns = new Dictionary<string, string>();
            importanceCommanCollectionItem = new ColumnTemp();
            columnsDecalre = new ObservableCollection<ColumnTemp>();
            searchItem = (string)HiddenString(5078);
            searchWatermark = (string)HiddenString(5094);

            // The click item is built here because AddRemoveClickHandler, below, wires its remove
            // event to OnRemoveItemClick.
            listBoxItemClick = new ListBoxItemClickWPF((String)HiddenString(5112));
            listBoxItemClickCollection = new ObservableCollection<ListBoxItemClickWPF>();
            // Hidden keeps the layout space of the click items while they are not shown, unlike
            // Collapsed.
            clickItemsVisibility = Visibility.Hidden;
            keyList = new List<string>();
            KssbWhere = string.Empty;

            // Paging starts on page 1 with 200 rows per page; totalPage is not assigned here.
            currentPage = 1;
            pageSize = 200;
            pageList = new List<int>();

            ShareBizLogics(this);
            // Stores the zero-rate check in the public field, bypassing IsHaveZeroTaxRate, so no
            // notification fires for it.
            isHaveZeroTaxRate = HasZeroTaxRate(dataBizLogic);
            AddRemoveClickHandler(listBoxItemClick, new ListBoxItemClickWPF.RemoveClickHandle(this.OnRemoveItemClick));

            // In the designer the constructor stops here: no data is loaded, none of the names
            // below are set, and instance is not assigned.
            if (!IsNotInDesignMode())
            {
                return;
            }
            LoadEntityPropertyOnStart();
            // GetDacalreList receives IsDeclare, which is true whenever
            // DetailCollectingViewModel.instance is null.
            GetDacalreList(IsDeclare);

            // A non-default declaration system type hides the SC form and uses one set of check,
            // entity and table keys; the default type uses a second set and hides the column-int
            // area instead.
            if (GlobalSystemParam.CurrentSBVersionType != default(DeclareSystemType))
            {
                SCFormVisibily = Visibility.Collapsed;
                CheckTable = (string)HiddenString(4614);
                // CheckTable is set before EntityName because the EntityName setter immediately
                // calls ShowNewTableData; TableName is assigned only after that call returns.
                EntityName = (string)HiddenString(4614);
                TableName = (string)HiddenString(4636);
            }
            else
            {
                CheckTable = (string)HiddenString(4694);
                // The same order as the other branch: CheckTable first, then EntityName, which
                // triggers the table load, then TableName.
                EntityName = (string)HiddenString(4694);
                TableName = (string)HiddenString(4712);
                ColumnIntVisibility = Visibility.Collapsed;
            }
            // Assigned last, so code reading instance sees a view model whose names are already
            // chosen; each new non-design construction replaces the reference.
            instance = this;
        }
        #endregion

        #region 字段
        private System.Windows.Visibility btnNoSortVisibility;
        private string checkTable;
        private bool isAllSelectedLeftShow;
        private readonly TorvoNix.DataBizLogic dataBizLogic;
        private readonly DradaZo.DetailCollectionBizLogic detailCollectionBizLogic;
        private readonly ETRIMP_Common.CommonXmlManager commonXmlManager;
        private DetailEntities.Selected selectItem;
        private string groupByCurrentNum;
        private int ymWidth;
        private string showDataCurrentNum;
        private System.Windows.Visibility columnIntVisibility;
        private System.Windows.Visibility scFormVisibily;
        /// <summary>
        /// Public field, so the map can be replaced or filled without any change notification.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, Entities.ColumnTemp> SelectedDCLeftShow;
        private string entityName;
        private System.Collections.Generic.List<string> itemNameList;
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, object>> entityXml;
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>> entityAttribute;
        private System.Collections.ObjectModel.ObservableCollection<DetailEntities.Selected> declarationsCollection;
        private System.Collections.Generic.Dictionary<string, DetailEntities.Selected> selectedDictionary;
        private System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.DataGridColumn> gridColumnsCollection;
        private System.Collections.Generic.Dictionary<string, string> declarationColumns;
        private Entities.ColumnTemp importanceCommanCollectionItem;
        private int importanceCommanCollectionIndex;
        private System.Collections.ObjectModel.ObservableCollection<Entities.ColumnTemp> columnsDecalre;
        /// <summary>
        /// Public field backing IsHaveZeroTaxRate; writing it directly skips the notification that
        /// the property raises.
        /// </summary>
        public bool isHaveZeroTaxRate;
        private bool isAllSelected;//全选
        private bool waitImg;
        private string searchItem;
        private string searchWatermark;
        private System.Windows.Visibility searchVis;
        private string queryBgdNo;
        /// <summary>
        /// Static reference to a constructed view model, set at the end of the constructor only
        /// outside design mode.
        /// </summary>
        public static TaxableServicesViewModel instance;

        private System.Windows.Visibility clickItemsVisibility;
        private ElraDor.WPFControl.ListBoxItemClickWPF listBoxItemClick;
        private System.Collections.ObjectModel.ObservableCollection<ElraDor.WPFControl.ListBoxItemClickWPF> listBoxItemClickCollection;
        private System.Collections.Generic.List<string> keyList;
        public bool IsKssbFlag;
        /// <summary>
        /// Set to an empty string in the constructor, not null.
        /// </summary>
        public string KssbWhere;
        private int currentPage;
        private int pageSize;
        private int totalPage;

        /// <summary>
        /// Page numbers, created empty in the constructor and not filled there.
        /// </summary>
        private System.Collections.Generic.IList<int> pageList;

        private string tableName;

        private string currentValue;
        #endregion

        #region 公共属性


        public string CheckTable
        {
            get
            {
                return checkTable;
            }
            set
            {
                checkTable = value;
                NotifyPropertyChanged(this, HiddenString(5398));
            }
        }
        /// <summary>
        /// 左侧界面所有条目全选
        /// </summary>
        public bool IsAllSelectedLeftShow
        {
            get
            {
                return isAllSelectedLeftShow;
            }
            set
            {
                isAllSelectedLeftShow = value;
                NotifyPropertyChanged(this, HiddenString(6196));
            }
        }
        public DetailEntities.Selected SelectItem
        {
            get
            {
                return selectItem;
            }
            set
            {
                selectItem = value;
                NotifyPropertyChanged(this, HiddenString(3192));
            }
        }
        /// <summary>
        /// 是否有零税率
        /// </summary>
        public bool IsHaveZeroTaxRate
        {
            get
            {
                return isHaveZeroTaxRate;
            }
            set
            {
                isHaveZeroTaxRate = value;
                NotifyPropertyChanged(this, HiddenString(40830));
            }
        }
        /// <summary>
        /// 默认SB页面关联信息可见行
        /// </summary>
        public Visibility SCFormVisibily
        {
            get
            {
                return scFormVisibily;
            }
            set
            {
                scFormVisibily = value;
                NotifyPropertyChanged(this, HiddenString(40868));
            }
        }
        /// <summary>
        /// 上移下移的可见性
        /// </summary>
        public System.Windows.Visibility BtnNOSortVisibility
        {
            get
            {
                return btnNoSortVisibility;
            }
            set
            {
                btnNoSortVisibility = value;
                NotifyPropertyChanged(this, HiddenString(3706));
            }
        }

        /// <summary>
        /// 分组后的字符串
        /// </summary>
        public string GroupByCurrentNum
        {
            get
            {
                return groupByCurrentNum;
            }
            set
            {
                groupByCurrentNum = value;
                NotifyPropertyChanged(this, HiddenString(5296));
            }
        }
        public int YMWidth
        {
            get
            {
                return ymWidth;
            }
            set
            {
                ymWidth = value;
                NotifyPropertyChanged(this, HiddenString(3174));
            }
        }
        /// <summary>
        /// 数据显示的条数字符串
        /// </summary>
        public string ShowDataCurrentNum
        {
            get
            {
                return showDataCurrentNum;
            }
            set
            {
                showDataCurrentNum = value;
                NotifyPropertyChanged(this, HiddenString(5334));
            }
        }
        /// <summary>
        /// 智能输出栏
        /// </summary>
        public Visibility ColumnIntVisibility
        {
            get
            {
                return columnIntVisibility;
            }
            set
            {
                columnIntVisibility = value;
                NotifyPropertyChanged(this, HiddenString(6022));
            }
        }

        //表名
        public String EntityName
        {
            get
            {
                return entityName;
            }
            set
            {
                entityName = value;
                // Every assignment, even of the same value, reloads table data, and no change
                // notification is raised for EntityName itself.
                ShowNewTableData();
            }
        }
        //xml文件中的表名
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get
            {
                return entityXml;
            }
            set
            {
                // Stores the dictionary without notification, so a binding sees a replacement only
                // when it reads the property again.
                entityXml = value;
            }
        }
        //xml文件中的表名的属性
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get
            {
                return entityAttribute;
            }
            set
            {
                // Stores the dictionary without notification; the constructor does not assign this
                // field explicitly.
                entityAttribute = value;
            }
        }

        //datagrid中的Item
        public String TableName
        {
            get
            {
                return tableName;
            }
            set
            {
                // Plain store with no notification and no reload, unlike EntityName.
                tableName = value;
            }
        }

        public ObservableCollection<DetailEntities.Selected> DeclarationsCollection
        {
            get
            {
                return declarationsCollection;
            }
            set
            {
                // value.Count is read before anything else, so assigning null throws a
                // NullReferenceException.
                if (value.Count == 0)
                {
                    var emptyCollection = new ObservableCollection<Selected>();
                    emptyCollection.Add(new hwcksb_info());
                    declarationsCollection = emptyCollection;
                }
                declarationsCollection = value;
                // Notifies through RaisePropertyChanged with a HiddenStrings.Get key, instead of
                // NotifyPropertyChanged like most properties here.
                RaisePropertyChanged(HiddenStrings.Get(5422));
            }
        }

        public ObservableCollection<DataGridColumn> GridColumnsCollection
        {
            get
            {
                return gridColumnsCollection;
            }
            set
            {
                // Replacing the column collection raises no notification.
                gridColumnsCollection = value;
            }
        }

        public Dictionary<string, string> DeclarationColumns
        {
            get
            {
                return declarationColumns;
            }
            set
            {
                // Replacing this map raises no notification.
                declarationColumns = value;
            }
        }

        public ColumnTemp ImportanceCommanCollectionItem
        {
            get
            {
                return importanceCommanCollectionItem;
            }
            set
            {
                importanceCommanCollectionItem = value;
                // The item and ImportanceCommanCollectionIndex are stored separately; nothing here
                // keeps them in step.
                NotifyPropertyChanged(this, HiddenString(5470));
            }
        }
        public int ImportanceCommanCollectionIndex
        {
            get
            {
                return importanceCommanCollectionIndex;
            }
            set
            {
                importanceCommanCollectionIndex = value;
                NotifyPropertyChanged(this, HiddenString(5534));
            }
        }
        public ObservableCollection<ColumnTemp> ColumnsDecalre
        {
            get
            {
                return columnsDecalre;
            }
            set
            {
                columnsDecalre = value;
                // Recomputes the group-count text from the new collection's size, so 5 columns
                // fill the format with 5. GroupByCurrentNum raises its own notification before
                // this property's, and a null value throws here on Count.
                GroupByCurrentNum = string.Format(HiddenStrings.Get(5600), columnsDecalre.Count);
                RaisePropertyChanged(HiddenStrings.Get(5612));
            }
        }

        /// <summary>
        /// 是否是新建税费
        /// </summary>
        public bool IsDeclare
        {
            get
            {
                // With no DetailCollectingViewModel instance this returns true; otherwise the flag
                // is read from that instance through GetNeedIdfa.
                return null == DetailCollectingViewModel.instance || GetNeedIdfa(DetailCollectingViewModel.instance);
            }
            set
            {
                // The value is stored only when the other view model exists, but the notification
                // is raised either way, so a later read can still return true after false was
                // assigned.
                if (null != DetailCollectingViewModel.instance)
                {
                    SetNeedIdfa(DetailCollectingViewModel.instance, value);
                }
                NotifyPropertyChanged(this, HiddenString(3940));
            }
        }
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsAllSelected
        {
            get
            {
                return isAllSelected;
            }
            set
            {
                isAllSelected = value;
                NotifyPropertyChanged(this, HiddenString(5644));
            }
        }

        /// <summary>
        /// 等待刷新数据
        /// </summary>
        public bool WaitImg
        {
            get
            {
                return waitImg;
            }
            set
            {
                waitImg = value;
                // Raised through the same NotifyPropertyChanged path as the other simple flags, so
                // bindings refresh as soon as the wait state changes.
                NotifyPropertyChanged(this, HiddenString(202));
            }
        }
        /// <summary>
        /// 搜索框
        /// </summary>
        public string SearchItem
        {
            get
            {
                return searchItem;
            }
            set
            {
                searchItem = value;
                NotifyPropertyChanged(this, HiddenString(5674));
            }
        }

        /// <summary>
        /// 搜索框备注
        /// </summary>
        public string SearchWatermark
        {
            get
            {
                return searchWatermark;
            }
            set
            {
                searchWatermark = value;
                NotifyPropertyChanged(this, HiddenString(5740));
            }
        }

        /// <summary>
        /// 显示隐藏搜索框
        /// </summary>
        public Visibility SearchVis
        {
            get
            {
                return searchVis;
            }
            set
            {
                searchVis = value;
                NotifyPropertyChanged(this, HiddenString(5774));
            }
        }
        /// <summary>
        /// 申报编号
        /// </summary>
        public string QueryBgdNo
        {
            get
            {
                return queryBgdNo;
            }
            set
            {
                queryBgdNo = value;
                NotifyPropertyChanged(this, HiddenString(5796));
            }
        }
        #endregion
    }
}
