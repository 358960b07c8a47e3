/*
 * Holds the bindable state for a WPF screen view model that shows kjdl_info records in a DataGrid
 * with generated columns, paging, row selection, quick filter texts and list selection indexes.
 * Each public property wraps one private field, and most setters store the value and then raise
 * PropertyChanged so bound controls refresh. Six of them store only: CustomsDeclarationColumns,
 * SelectedDC, ListBoxItems, DeclarationSorting, CurrentPage and ListCKDate. The class derives from
 * ScreenViewModel, which supplies RaisePropertyChanged in both its string form and its expression
 * form.
 */
namespace TelriRix.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using ElraDor.ViewModel;
    using ElraDor.WPFControl;
    using MiroMex;
    using Entities.CustomsDeclaration;

    /// <summary>
    /// 报检放行单的查询与审布
    /// </summary>
    public partial class ExportBrokerCertificationViewModel : ScreenViewModel
    {
        #region 变量

        /// <summary>
        /// 是否显示出境备案界面
        /// </summary>
        private Visibility exportBcVisibility;

        /// <summary>
        /// 显示数据的文本框是否显示 可视化
        /// </summary>
        private Visibility ltTextShowVisibility;

        /// <summary>
        /// 筛选的空的panel是否可见
        /// </summary>
        private Visibility emptyFilterVisibility;

        /// <summary>
        /// 显示筛选的ListBox是否可见
        /// </summary>
        private Visibility filterVisibility;

        /// <summary>
        /// 报检放行单的查询实体
        /// </summary>
        private readonly CustomerDeclarationQuery customerDeclarationQuery;

        /// <summary>
        /// 报检放行单的集合
        /// </summary>
        private ObservableCollection<kjdl_info> customsDeclarations;

        /// <summary>
        /// 动态生成的列
        /// </summary>
        public ObservableCollection<DataGridColumn> _gridColumn;

        /// <summary>
        /// 界面要显示的列名
        /// </summary>
        private Dictionary<string, string> columnMap;

        /// <summary>
        /// 保存在界面上被选中的集合
        /// </summary>
        private Dictionary<string, kjdl_info> declarationsByNumber;

        /// <summary>
        /// 保存当前页中选中的is否全选
        /// </summary>
        private bool isAllSelected;

        /// <summary>
        /// One of seven ListBoxItemClickWPF references kept as plain private fields. No property
        /// wraps any of them, so replacing one raises no notification and only code inside the
        /// class can reach it.
        /// </summary>
        private ListBoxItemClickWPF ShipmentStatusItem;

        private ListBoxItemClickWPF PendingStatusItem;

        private ListBoxItemClickWPF ClearedStatusItem;

        private ListBoxItemClickWPF RejectedStatusItem;

        private ListBoxItemClickWPF ExpiredStatusItem;

        private ListBoxItemClickWPF DeclarationNoItem;

        private ListBoxItemClickWPF QueryTextItem;

        /// <summary>
        /// This and checkLabels are string-to-string maps with no accessor property. They stay null
        /// until the class assigns them.
        /// </summary>
        private Dictionary<string, string> queryLabels;

        private Dictionary<string, string> checkLabels;

        /// <summary>
        /// 状态列表
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> listBoxItemCollection;

        /// <summary>
        /// 当前选中的页码
        /// </summary>
        private int currentPageIndex;

        /// <summary> 
        /// 当前页数 
        /// </summary>
        private int pageCurrentNumber;

        /// <summary> 
        /// 显示记录数 
        /// </summary>
        private int pageSizeValue;

        /// <summary> 
        /// 总记录数 
        /// </summary>
        private int nMaxValue;

        /// <summary> 
        /// 显示记录数 
        /// </summary>
        private IList<int> pageSizeOptions;

        /// <summary>
        /// 筛选文本框里的文本
        /// </summary>
        private string textBoxQueryText;

        /// <summary>
        /// 声报状态列表选择的序号
        /// </summary>
        private int listBoxSbStateItemIndex;

        /// <summary>
        /// 筛选文本框快签状态默认值
        /// </summary>
        private string quickSbZt;

        /// <summary>
        /// 放行列表选择的序号
        /// </summary>
        private int listBoxQrStateItemIndex;

        /// <summary>
        /// 筛选文本框快签放行默认值
        /// </summary>
        private string quickQrZt;

        /// <summary>
        /// 检疫类型列表选择的序号
        /// </summary>
        private int defaultCheckState;

        /// <summary>
        /// 筛选文本框快签类型默认值
        /// </summary>
        private string quickSplx;

        /// <summary>
        /// 出口日期列表
        /// </summary>
        private List<string> listCkDate;

        /// <summary>
        /// 出口日期列表选择的序号
        /// </summary>
        private int listCkDateItemIndex;

        /// <summary>
        /// 筛选文本框快签出口日期默认值
        /// </summary>
        private string quickCkrq;

        /// <summary>
        /// 检查状态列表选择的序号
        /// </summary>
        private int dateSelection;

        /// <summary>
        /// 筛选文本框快签检查状态默认值
        /// </summary>
        private string quickJczt;

        /// <summary>
        /// 筛选列名
        /// </summary>
        private string comboBoxQueryText;

        /// <summary>
        /// 查询单证号
        /// </summary>
        private string queryDlzmNo;

        /// <summary>
        /// A public field rather than a property, so assigning it raises no change notification,
        /// unlike QueryDlzmNo, which notifies on every set.
        /// </summary>
        public string QueryNumber;

        /// <summary>
        /// 显示加载界面
        /// </summary>
        private bool isWaiting;

        /// <summary>
        /// 底部查询条数
        /// </summary>
        private string showDataCurrentNum;

        /// <summary>
        /// 审布界面dataGrid默认的排序列
        /// </summary>
        private string declarationSorting;

        /// <summary>
        /// Unlike textBoxQueryText and comboBoxQueryText, this text has no wrapping property, so
        /// nothing can bind to it and changes to it are not announced.
        /// </summary>
        private string pendingQueryText;

        #endregion

        #region 属性

        /// <summary>
        /// 显示出境备案的界面是否可见
        /// </summary>
        public Visibility ExportBCVisibility
        {
            get
            {
                // Returns the field as stored, with no lazy setup. Visibility.Visible is the
                // enum's zero value, so this and the other three Visibility fields read as Visible
                // until a setter first runs.
                return this.exportBcVisibility;
            }

            set
            {
                // The field is written before the notification so that handlers reading the
                // property during the event see the new value, not the old one.
                this.exportBcVisibility = value;
                // The name passed here must match the property name exactly. If the string and the
                // property drift apart, listeners are told about a property that does not exist,
                // and bound controls keep the stale value.
                this.RaisePropertyChanged("ExportBCVisibility");
            }
        }

        /// <summary>
        /// 显示数据的文本框是否显示
        /// </summary>
        public Visibility LtTextShow
        {
            get
            {
                return this.ltTextShowVisibility;
            }

            set
            {
                this.ltTextShowVisibility = value;
                this.RaisePropertyChanged("LtTextShow");
            }
        }

        /// <summary>
        /// 筛选的空的panel是否可见
        /// </summary>
        public Visibility EmptyFilterVisibility
        {
            get
            {
                return this.emptyFilterVisibility;
            }

            set
            {
                this.emptyFilterVisibility = value;
                this.RaisePropertyChanged("EmptyFilterVisibility");
            }
        }

        /// <summary>
        /// 显示筛选的ListBox是否可见
        /// </summary>
        public Visibility QrZtListBoxVisibility
        {
            get
            {
                // QrZtListBoxVisibility is backed by filterVisibility, so a change here is what
                // the ListBox field comment describes, whatever the property name suggests.
                return this.filterVisibility;
            }

            set
            {
                this.filterVisibility = value;
                this.RaisePropertyChanged("QrZtListBoxVisibility");
            }
        }

        /// <summary>
        /// 报检放行单的集合
        /// </summary>
        public ObservableCollection<kjdl_info> CustomsDeclarationsCollection
        {
            get
            {
                return this.customsDeclarations;
            }

            set
            {
                // Only replacing the whole collection goes through this setter. Adding or removing
                // items on the existing ObservableCollection raises its own CollectionChanged
                // event without calling this code.
                this.customsDeclarations = value;
                this.RaisePropertyChanged("CustomsDeclarationsCollection");
            }
        }

        /// <summary>
        /// 动态生成的列
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumn
        {
            get
            {
                // _gridColumn is also a public field. Code that assigns the field directly skips
                // the GridColumn setter and its notification, so a bound view would keep showing
                // the previous column set.
                return this._gridColumn;
            }

            set
            {
                this._gridColumn = value;
                this.RaisePropertyChanged("GridColumn");
            }
        }

        /// <summary>
        /// 报检放行单要显示的列
        /// </summary>
        public Dictionary<string, string> CustomsDeclarationColumns
        {
            get
            {
                return this.columnMap;
            }

            set
            {
                // No notification is raised, so a view bound to CustomsDeclarationColumns only
                // picks up a new map when it reads the property again.
                this.columnMap = value;
            }
        }

        /// <summary>
        /// 保存当前页选中的DC集合
        /// </summary>
        public Dictionary<string, kjdl_info> SelectedDC
        {
            get
            {
                // SelectedDC is backed by declarationsByNumber, a Dictionary keyed by string.
                // Adding or removing entries notifies nothing, and a bound view does not see those
                // changes.
                return this.declarationsByNumber;
            }

            set
            {
                this.declarationsByNumber = value;
            }
        }

        /// <summary>
        /// 保存当前页中选中的is否全选
        /// </summary>
        public bool IsAllSelected
        {
            get
            {
                return this.isAllSelected;
            }

            set
            {
                // The notification fires on every assignment, even when the new value equals the
                // current one, because the setter does not compare the two.
                this.isAllSelected = value;
                this.RaisePropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// 属性ListBoxItem
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get
            {
                return this.listBoxItemCollection;
            }

            set
            {
                // Replacing the collection is silent, but item changes inside the existing
                // ObservableCollection are still reported through CollectionChanged.
                this.listBoxItemCollection = value;
            }
        }

        /// <summary>
        /// 审布界面dataGrid默认的排序列
        /// </summary> 
        public string DeclarationSorting
        {
            get
            {
                return this.declarationSorting;
            }

            set
            {
                // DeclarationSorting has no notification, so a new sort column only takes effect
                // where code reads this property after the assignment.
                this.declarationSorting = value;
            }
        }

        /// <summary> 
        /// 当前页码 1..n
        /// </summary> 
        public int CurrentPage
        {
            get
            {
                return this.currentPageIndex;
            }

            set
            {
                // CurrentPage and PageCurrent use separate fields. Setting one never changes the
                // other, and only PageCurrent notifies, so code that changes pages must keep both
                // in step itself.
                this.currentPageIndex = value;
            }
        }

        /// <summary> 
        /// 当前页数 
        /// </summary> 
        public int PageCurrent
        {
            get
            {
                return this.pageCurrentNumber;
            }

            set
            {
                this.pageCurrentNumber = value;
                this.RaisePropertyChanged("PageCurrent");
            }
        }

        /// <summary> 
        /// 显示记录数 
        /// </summary> 
        public int PageSize
        {
            get
            {
                return this.pageSizeValue;
            }

            set
            {
                // No range check is made. Zero or a negative size is stored and announced as
                // given, so any paging arithmetic that divides by PageSize depends on the caller
                // passing a positive value.
                this.pageSizeValue = value;
                this.RaisePropertyChanged("PageSize");
            }
        }

        /// <summary> 
        /// 总记录数 
        /// </summary> 
        public int NMax
        {
            get
            {
                return this.nMaxValue;
            }

            set
            {
                // NMax accepts any int, including zero for an empty result. It is announced on
                // every set, so page counts derived from NMax and PageSize can be recomputed by
                // listeners.
                this.nMaxValue = value;
                this.RaisePropertyChanged("NMax");
            }
        }

        /// <summary>
        /// 显示记录条数
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                return this.pageSizeOptions;
            }

            set
            {
                // The notification covers only replacement of the list. Edits made inside the
                // IList instance are announced only if the assigned instance is itself observable.
                this.pageSizeOptions = value;
                this.RaisePropertyChanged("PageSizeList");
            }
        }

        /// <summary>
        /// 筛选文本框里的文本
        /// </summary>
        public string TextBoxQueryText
        {
            get
            {
                return this.textBoxQueryText;
            }

            set
            {
                // Null and empty strings are stored unchanged. Any trimming or treating blank text
                // as "no filter" has to happen where the text is consumed.
                this.textBoxQueryText = value;
                this.RaisePropertyChanged("TextBoxQueryText");
            }
        }

        /// <summary>
        /// 声报状态列表选择的序号
        /// </summary>
        public int ListBoxSBStateItemIndex
        {
            get
            {
                return this.listBoxSbStateItemIndex;
            }

            set
            {
                this.listBoxSbStateItemIndex = value;
                this.RaisePropertyChanged("ListBoxSBStateItemIndex");
            }
        }

        /// <summary>
        /// 筛选文本框快签状态默认值
        /// </summary>
        public string QuickSBZT
        {
            get
            {
                return this.quickSbZt;
            }

            set
            {
                this.quickSbZt = value;
                // The expression form names the property through a lambda rather than a string
                // literal. A symbol rename therefore updates the argument too, which the
                // string-based setters in this class do not get. QuickSBZT, QuickQRZT, QuickSPLX,
                // QuickCKRQ and QuickJCZT all use this form.
                this.RaisePropertyChanged(() => this.QuickSBZT);
            }
        }

        /// <summary>
        /// 放行列表选择的序号
        /// </summary>
        public int ListBoxQRStateItemIndex
        {
            get
            {
                return this.listBoxQrStateItemIndex;
            }

            set
            {
                this.listBoxQrStateItemIndex = value;
                this.RaisePropertyChanged("ListBoxQRStateItemIndex");
            }
        }

        /// <summary>
        /// 筛选文本框快签放行值
        /// </summary>
        public string QuickQRZT
        {
            get
            {
                return this.quickQrZt;
            }

            set
            {
                this.quickQrZt = value;
                this.RaisePropertyChanged(() => this.QuickQRZT);
            }
        }

        /// <summary>
        /// 检疫类型列表选择的序号
        /// </summary>
        public int ListBoxTypeItemIndex
        {
            get
            {
                // ListBoxTypeItemIndex is backed by defaultCheckState, while
                // ListBoxCheckStateItemIndex uses dateSelection. The field names do not follow the
                // property names, so use the properties when reading these indexes.
                return this.defaultCheckState;
            }

            set
            {
                this.defaultCheckState = value;
                this.RaisePropertyChanged("ListBoxTypeItemIndex");
            }
        }

        /// <summary>
        /// 筛选文本框快签类型组合值
        /// </summary>
        public string QuickSPLX
        {
            get
            {
                return this.quickSplx;
            }

            set
            {
                this.quickSplx = value;
                this.RaisePropertyChanged(() => this.QuickSPLX);
            }
        }

        /// <summary>
        /// 出口日期列表
        /// </summary>
        public List<string> ListCKDate
        {
            get
            {
                return this.listCkDate;
            }

            set
            {
                // A plain List<string> with no notification. Neither replacing it nor adding dates
                // through the List API tells bound controls to refresh.
                this.listCkDate = value;
            }
        }

        /// <summary>
        /// 出口日期列表选择的序号
        /// </summary>
        public int ListCKDateItemIndex
        {
            get
            {
                return this.listCkDateItemIndex;
            }

            set
            {
                // Every selection index in this class is an int field that starts at 0 until a
                // setter assigns it. No bounds check against the related list is made here.
                this.listCkDateItemIndex = value;
                this.RaisePropertyChanged("ListCKDateItemIndex");
            }
        }


        /// <summary>
        /// 筛选文本框快签出境日期值
        /// </summary>
        public string QuickCKRQ
        {
            get
            {
                return this.quickCkrq;
            }

            set
            {
                this.quickCkrq = value;
                this.RaisePropertyChanged(() => this.QuickCKRQ);
            }
        }

        /// <summary>
        /// 检查状态列表选择的序号
        /// </summary>
        public int ListBoxCheckStateItemIndex
        {
            get
            {
                // ListBoxCheckStateItemIndex is backed by dateSelection, not by a date-related
                // property. It shares nothing with ListCKDateItemIndex, which uses
                // listCkDateItemIndex.
                return this.dateSelection;
            }

            set
            {
                this.dateSelection = value;
                this.RaisePropertyChanged("ListBoxCheckStateItemIndex");
            }
        }

        /// <summary>
        /// 筛选文本框快签检查状态值
        /// </summary>
        public string QuickJCZT
        {
            get
            {
                return this.quickJczt;
            }

            set
            {
                this.quickJczt = value;
                this.RaisePropertyChanged(() => this.QuickJCZT);
            }
        }

        /// <summary>
        /// 筛选的文本框里的文本
        /// </summary>
        public string ComboBoxQueryText
        {
            get
            {
                return this.comboBoxQueryText;
            }

            set
            {
                // The comboBoxQueryText field holds the filter column name according to its own
                // comment. The property passes the value through unchanged in both directions.
                this.comboBoxQueryText = value;
                this.RaisePropertyChanged("ComboBoxQueryText");
            }
        }

        /// <summary>
        /// 查询单证号
        /// </summary>
        public string QueryDlzmNo
        {
            get
            {
                return this.queryDlzmNo;
            }

            set
            {
                // QueryDlzmNo and the public QueryNumber field are independent. Assigning one
                // leaves the other untouched.
                this.queryDlzmNo = value;
                this.RaisePropertyChanged("QueryDlzmNo");
            }
        }

        /// <summary>
        /// 显示加载界面
        /// </summary>
        public bool WaitImg
        {
            get
            {
                return this.isWaiting;
            }

            set
            {
                // WaitImg is false until first set. A caller that sets it true before a long
                // operation must set it false again, including on failure paths, or the waiting
                // display stays up.
                this.isWaiting = value;
                this.RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// 底部查询条数
        /// </summary>
        public string ShowDataCurrentNum
        {
            get
            {
                return this.showDataCurrentNum;
            }

            set
            {
                // ShowDataCurrentNum is stored as text, not as a number, so any count must be
                // formatted by the caller before assignment. Each set is announced even if the
                // text is unchanged.
                this.showDataCurrentNum = value;
                this.RaisePropertyChanged("ShowDataCurrentNum");
            }
        }

        #endregion
    }
}
