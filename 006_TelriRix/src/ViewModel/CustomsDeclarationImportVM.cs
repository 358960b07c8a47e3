/*
 * Holds the bindable state of a screen that lists CustomsDeclarationForImport rows in a data grid.
 * That state covers the grid's columns, the selected rows, removable filter items, date options,
 * paging values and quick-query text. Most setters store the value and then raise PropertyChanged
 * with the property's own name so bound controls refresh, while a few plain setters do not. The
 * constructor builds every collection, wires five filter items to one removal handler, captions
 * the date filter from the first date option, sets up columns and paging, and then starts the
 * first data load as a task it does not wait for. Changing CargoOrProduct clears SelectedDC and
 * reruns the column and query steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using TelriRix.Model;

namespace TelriRix.ViewModel
{

    /// <summary>
    /// 进口报关ViewModel
    /// </summary>
    public partial class CustomsDeclarationImportVM : ScreenViewModel
    {
        /// <summary>
        /// Stays at its default, Visibility.Visible, unless the constructor collapses it.
        /// </summary>
        private Visibility matchingDocumentVisibility;
        private string iconPath;
        private Visibility emptyFilterVisibility;
        private Visibility dataConfirmButtonVisibility;
        /// <summary>
        /// The constructor writes this field directly, so the setter's side effects only happen on
        /// later assignments.
        /// </summary>
        private Inquire cargoOrProduct;
        private ObservableCollection<CustomsDeclarationForImport> customsDeclarationsImportCollection;
        /// <summary>
        /// A second column collection, separate from _gridColumn; both start empty.
        /// </summary>
        private ObservableCollection<DataGridColumn> dataGridColumns;
        /// <summary>
        /// Public backing field of GridColumnImport; writing it directly skips the PropertyChanged
        /// notice that the property setter raises.
        /// </summary>
        public ObservableCollection<DataGridColumn> _gridColumn;
        private Dictionary<string, string> customsDeclarationColumns;
        /// <summary>
        /// Selected rows keyed by string; the CargoOrProduct setter empties this on every
        /// assignment.
        /// </summary>
        private Dictionary<string, CustomsDeclarationForImport> selectedDeclarations;
        private bool isAllSelected;
        /// <summary>
        /// Five filter items; the constructor subscribes each one to OnRemoveFilterClick, but only
        /// this date item is put into listBoxItems there.
        /// </summary>
        private ListBoxItemClickWPF jkDateListBoxItem;
        private ListBoxItemClickWPF listBoxItemPrimary;
        private ListBoxItemClickWPF listBoxItemSecondary;
        private ListBoxItemClickWPF listBoxItemTertiary;
        private ListBoxItemClickWPF clickedListBoxItem;
        private Dictionary<string, string> searchFields;
        private Dictionary<string, string> sortOptions;
        private ObservableCollection<ListBoxItemClickWPF> listBoxItems;
        private List<string> listJKDates;
        /// <summary>
        /// Starts at 1 in the constructor, while pageCurrentNumber is left at 0 there; the two are
        /// stored separately and neither setter updates the other.
        /// </summary>
        private int currentPageIndex;
        private int pageCurrentNumber;
        private int pageSizeValue;
        private int maxPageCount;
        private IList<int> pageSizeOptions;
        private string comboBoxQueryText;
        private string textBoxQueryText;
        private int listJKDateSelectedIndex;
        /// <summary>
        /// Starts at 1 in the constructor, while listJKDateSelectedIndex keeps its default of 0.
        /// </summary>
        private int listBoxStateSelectedIndex;
        private bool isProductEnabled;
        private bool isWaitImageShown;
        private string queryBgdNumber;
        private bool isReminderShown;
        private string filterText;
        private string showDataCurrentNumber;
        private string declarationSorting;
        private ObservableCollection<QueryCondition> queryConditions;
        private string pendingQueryText;

        /// <summary>
        /// Set /Get 报关域默认是否隐藏，根据条件显示
        /// </summary>
        public Visibility MatchingDocumentVisibily
        {
            get
            {
                return matchingDocumentVisibility;
            }
            set
            {
                matchingDocumentVisibility = value;
                // The string must match the property name exactly, or bindings on
                // MatchingDocumentVisibily will not refresh; the same holds for every notifying
                // setter in this class.
                this.RaisePropertyChanged("MatchingDocumentVisibily");
            }
        }
        /// <summary>
        /// 图标状态
        /// </summary>
        public string IconPath
        {
            get
            {
                return iconPath;
            }
            set
            {
                iconPath = value;
                this.RaisePropertyChanged("IconPath");
            }
        }

        /// <summary>
        /// 是否还有数据，数据空置地方显示图片
        /// </summary>
        public Visibility EmptyFilterVisibility
        {
            get
            {
                return emptyFilterVisibility;
            }
            set
            {
                emptyFilterVisibility = value;
                this.RaisePropertyChanged("EmptyFilterVisibility");
            }
        }
        /// <summary>
        /// State统计/ProductCargo统计  切换是否可见
        /// </summary>
        public Visibility btnDataConfirmVisibility
        {
            get
            {
                return dataConfirmButtonVisibility;
            }
            set
            {
                dataConfirmButtonVisibility = value;
                this.RaisePropertyChanged("btnDataConfirmVisibility");
            }
        }
        /// <summary>
        /// 产品与货物切换
        /// </summary>
        public Inquire CargoOrProduct
        {
            get
            {
                return cargoOrProduct;
            }
            set
            {
                // The new mode is stored first so the following calls see it. The setter then
                // turns the product flag off, drops the rows selected under the old mode, rebuilds
                // the text columns and reruns the query, all on the calling thread. No equality
                // check is made, so assigning the current value repeats every step, and no
                // PropertyChanged is raised for CargoOrProduct itself.
                cargoOrProduct = value;
                IsEnabledProduct = false;
                SelectedDC.Clear();
                RebuildTextColumns();
                CargoOrProductQuery();
                // ResetSelectionAndFilter is started as a separate task that is not awaited, so it
                // may still be running after the setter returns.
                Task.Factory.StartNew(new Action(ResetSelectionAndFilter));
            }
        }
        /// <summary>
        /// 申报状态集合
        /// </summary>
        public ObservableCollection<CustomsDeclarationForImport> CustomsDeclarationsImportCollection
        {
            get
            {
                return customsDeclarationsImportCollection;
            }
            set
            {
                customsDeclarationsImportCollection = value;
                this.RaisePropertyChanged("CustomsDeclarationsImportCollection");
            }
        }
        /// <summary>
        /// 列表表头
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumnImport
        {
            get
            {
                return _gridColumn;
            }
            set
            {
                _gridColumn = value;
                this.RaisePropertyChanged("GridColumnImport");
            }
        }
        /// <summary>
        /// 呈现的表头
        /// </summary>
        public Dictionary<string, string> CustomsDeclarationColumns
        {
            get
            {
                return customsDeclarationColumns;
            }
            set
            {
                // Plain setter with no change notice, so replacing the dictionary is not reported
                // to bindings; the same goes for SelectedDC, ListJKDate, DeclarationSorting,
                // CurrentPage and QueryConditions.
                customsDeclarationColumns = value;
            }
        }
        /// <summary>
        /// 当前选中的行
        /// </summary>
        public Dictionary<string, CustomsDeclarationForImport> SelectedDC
        {
            get
            {
                return selectedDeclarations;
            }
            set
            {
                selectedDeclarations = value;
            }
        }
        /// <summary>
        /// 表头全选属性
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
                this.RaisePropertyChanged("IsAllSelected");
            }
        }
        /// <summary>
        /// 查询结果表头集合
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItemsImport
        {
            get
            {
                return listBoxItems;
            }
            set
            {
                // Replacing the collection is not announced, but adds and removes on an
                // ObservableCollection raise CollectionChanged. Bound views therefore follow item
                // changes only on the instance they were bound to.
                listBoxItems = value;
            }
        }
        /// <summary>
        /// 备案日期表头集合
        /// </summary>
        public List<string> ListJKDate
        {
            get
            {
                return listJKDates;
            }
            set
            {
                listJKDates = value;
            }
        }
        /// <summary>
        /// 报关单列表排序
        /// </summary>
        public string DeclarationSorting
        {
            get
            {
                return declarationSorting;
            }
            set
            {
                declarationSorting = value;
            }
        }
        /// <summary>
        /// 当前数据呈现的页码
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return currentPageIndex;
            }
            set
            {
                currentPageIndex = value;
            }
        }
        /// <summary>
        /// 当前第几页
        /// </summary>
        public int PageCurrent
        {
            get
            {
                return pageCurrentNumber;
            }
            set
            {
                pageCurrentNumber = value;
                this.RaisePropertyChanged("PageCurrent");
            }
        }
        /// <summary>
        /// 每页显示多少条数据
        /// </summary>
        public int PageSize
        {
            get
            {
                return pageSizeValue;
            }
            set
            {
                pageSizeValue = value;
                this.RaisePropertyChanged("PageSize");
            }
        }
        /// <summary>
        /// 共几页
        /// </summary>
        public int NMax
        {
            get
            {
                return maxPageCount;
            }
            set
            {
                maxPageCount = value;
                this.RaisePropertyChanged("NMax");
            }
        }
        /// <summary>
        /// 每页显示多少行集合
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                return pageSizeOptions;
            }
            set
            {
                pageSizeOptions = value;
                this.RaisePropertyChanged("PageSizeList");
            }
        }
        /// <summary>
        /// 快速查询集合
        /// </summary>
        public ObservableCollection<QueryCondition> QueryConditions
        {
            get
            {
                return queryConditions;
            }
            set
            {
                queryConditions = value;
            }
        }
        /// <summary>
        /// 快速查询combox入库id
        /// </summary>
        public string ComboBoxQueryText
        {
            get
            {
                return comboBoxQueryText;
            }
            set
            {
                comboBoxQueryText = value;
                this.RaisePropertyChanged("ComboBoxQueryText");
            }
        }
        /// <summary>
        /// 查询文本值
        /// </summary>
        public string TextBoxQueryText
        {
            get
            {
                return textBoxQueryText;
            }
            set
            {
                textBoxQueryText = value;
                this.RaisePropertyChanged("TextBoxQueryText");
            }
        }
        /// <summary>
        /// 备案日期条件索引
        /// </summary>
        public int ListJKDateItemIndex
        {
            get
            {
                return listJKDateSelectedIndex;
            }
            set
            {
                listJKDateSelectedIndex = value;
                this.RaisePropertyChanged("ListJKDateItemIndex");
            }
        }
        /// <summary>
        /// 状态统计条件索引
        /// </summary>
        public int ListBoxStateItemIndex
        {
            get
            {
                return listBoxStateSelectedIndex;
            }
            set
            {
                listBoxStateSelectedIndex = value;
                this.RaisePropertyChanged("ListBoxStateItemIndex");
            }
        }
        /// <summary>
        /// 产品标识切换
        /// </summary>
        public bool IsEnabledProduct
        {
            get
            {
                return isProductEnabled;
            }
            set
            {
                isProductEnabled = value;
                this.RaisePropertyChanged("IsEnabledProduct");
            }
        }
        /// <summary>
        /// 任务等待属性
        /// </summary>
        public bool WaitImg
        {
            get
            {
                return isWaitImageShown;
            }
            set
            {
                isWaitImageShown = value;
                this.RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// Notifying property with the same store-then-raise pattern as the ones above, as are
        /// IsRemind and ShowDataCurrentNum.
        /// </summary>
        public string QueryBgdNo
        {
            get
            {
                return queryBgdNumber;
            }
            set
            {
                queryBgdNumber = value;
                this.RaisePropertyChanged("QueryBgdNo");
            }
        }

        public bool IsRemind
        {
            get
            {
                return isReminderShown;
            }
            set
            {
                isReminderShown = value;
                this.RaisePropertyChanged("IsRemind");
            }
        }

        public string ShowDataCurrentNum
        {
            get
            {
                return showDataCurrentNumber;
            }
            set
            {
                showDataCurrentNumber = value;
                this.RaisePropertyChanged("ShowDataCurrentNum");
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public CustomsDeclarationImportVM()
        {
            this.iconPath = "imagelogo/车牌识别.png";
            this.emptyFilterVisibility = Visibility.Hidden;
            this.dataConfirmButtonVisibility = Visibility.Collapsed;
            // Set on the field, not the property, so construction does not clear the selection,
            // rebuild columns or run a query for the initial Product mode.
            this.cargoOrProduct = Inquire.Product;
            this.customsDeclarationsImportCollection = new ObservableCollection<CustomsDeclarationForImport>();
            this.dataGridColumns = new ObservableCollection<DataGridColumn>();
            this._gridColumn = new ObservableCollection<DataGridColumn>();
            this.customsDeclarationColumns = new Dictionary<string, string>();
            this.selectedDeclarations = new Dictionary<string, CustomsDeclarationForImport>();
            // Captions come from GetMessageText by numeric id and are cast to string. The cast
            // throws InvalidCastException if the returned object is something other than a string.
            this.jkDateListBoxItem = new ListBoxItemClickWPF((string)GetMessageText(904));
            this.listBoxItemPrimary = new ListBoxItemClickWPF((string)GetMessageText(916));
            this.listBoxItemSecondary = new ListBoxItemClickWPF((string)GetMessageText(928));
            this.listBoxItemTertiary = new ListBoxItemClickWPF((string)GetMessageText(940));
            this.clickedListBoxItem = new ListBoxItemClickWPF((string)GetMessageText(958));
            this.searchFields = new Dictionary<string, string>();
            this.sortOptions = new Dictionary<string, string>();
            this.listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
            this.listJKDates = new List<string>();
            this.currentPageIndex = 1;
            this.pageSizeOptions = new List<int>();
            // The query texts start as empty strings rather than null.
            this.comboBoxQueryText = "";
            this.textBoxQueryText = "";
            this.listBoxStateSelectedIndex = 1;
            // The matching-document area is collapsed only when the configured declare system type
            // equals the enum's zero value; any other type leaves it at Visibility.Visible.
            if (GlobalSystemParam.CurrentSBVersionType == default(ETRIMP_Common.CommonEnum.DeclareSystemType))
            {
                this.MatchingDocumentVisibily = Visibility.Collapsed;
            }
            // All five items share one removal handler, so removing any of them lands in the same
            // OnRemoveFilterClick.
            jkDateListBoxItem.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveFilterClick);
            listBoxItemSecondary.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveFilterClick);
            listBoxItemPrimary.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveFilterClick);
            listBoxItemTertiary.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveFilterClick);
            clickedListBoxItem.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(OnRemoveFilterClick);
            // LoadDateOptions must run before the next line reads ListJKDate[0]. If the list is
            // still empty at that point, the index throws ArgumentOutOfRangeException and
            // construction fails.
            LoadDateOptions();
            // The caption is the message text followed directly by the first date option, with no
            // separator added here.
            jkDateListBoxItem.ShowText = GetMessageText(970) + ListJKDate[0];
            // Keeps the date item from being added twice if it is already in the list at this
            // point.
            if (!this.ListBoxItemsImport.Contains(jkDateListBoxItem))
            {
                this.ListBoxItemsImport.Add(jkDateListBoxItem);
            }
            // Worked case: with the date item just added, the list holds one item, so Any() is
            // true and the value becomes Visible, replacing the Hidden set earlier.
            this.EmptyFilterVisibility = this.ListBoxItemsImport.Any() ? Visibility.Visible : Visibility.Hidden;
            // These four setup calls run in this order on the constructing thread, before the
            // initial load is started.
            BuildCheckBoxColumn();
            LoadLookupCache();
            RebuildTextColumns();
            InitializePaging();
            // LoadInitialData is started as an unawaited task, typically on a thread-pool thread.
            // The view model is returned to its caller before that work finishes, so the first
            // data may arrive after the view is already bound.
            Task.Factory.StartNew(new Action(LoadInitialData));
        }
    }
}
