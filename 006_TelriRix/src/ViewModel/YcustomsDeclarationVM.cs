/*
 * Holds the bindable state of a customs declaration screen view model. It has visibility switches
 * for panels and buttons, the declaration row collection and its grid columns, a map of selected
 * rows, and paging, query and filter fields. Most setters store the new value and then call
 * RaisePropertyChanged with the property's own name, so WPF bindings refresh. The CargoOrProduct
 * setter is the one with side effects: it resets the enable flags, clears SelectedDC and calls
 * BuildDataGridColumns and CargoOrProductQuery in that order. It then starts ClearSelection on a
 * background task.
 */
#region NameSpance
using ETRIMP_ControlLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.ResourceDic.Helper;
using Microsoft.Reporting.WinForms;
using Entities.CustomsDeclaration;
using ElraDor.WPFControl;
using TelriRix.Model;
using MiroMex;
using ETRIMP_Common;
using System.Windows.Forms;
using System.Timers;
using DDIT.OnlineDeclare;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
#endregion NameSpance
namespace TelriRix.ViewModel
{
    public partial class YcustomsDeclarationVM : ScreenViewModel
    {
        /// <summary>
        /// Readonly, so it can only be assigned in a field initializer or a constructor of this
        /// class.
        /// </summary>
        private readonly CustomerDeclarationQuery customerDeclarationQuery;
        /// <summary>
        /// Static, so all instances share this single slot, and whichever code last assigns it
        /// decides what other code reaches through it.
        /// </summary>
        public static YcustomsDeclarationVM instance = null; //当前对象实例 
        #region//属性
        #region //LtTextShow提示文字
        private Visibility ltTextShowVisibility;
        public Visibility LtTextShow
        {
            get { return ltTextShowVisibility; }
            // The notification is raised even when the value is unchanged. The string must match
            // the property name exactly, or bindings on LtTextShow will not refresh.
            set { ltTextShowVisibility = value; RaisePropertyChanged("LtTextShow"); }
        }
        #endregion //LtTextShow提示文字
        #region//是否显示底单匹配
        private bool isBusy;
        private Visibility matchingDocumentVisibility;
        /// <summary>
        /// The property name is spelled "Visibily", and the notification string repeats that
        /// spelling. Renaming one without the other silently breaks any binding.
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
                RaisePropertyChanged("MatchingDocumentVisibily");
            }
        }
        #endregion
        #region//是否显示明细清单
        private Visibility detailVisibility;
        /// <summary>
        /// Same "Visibily" spelling as the property name; the raised name and the XAML binding path
        /// must stay identical.
        /// </summary>
        public Visibility DetailVisibily
        {
            get
            {
                return detailVisibility;
            }
            set
            {
                detailVisibility = value;
                RaisePropertyChanged("DetailVisibily");
            }
        }
        #endregion
        #region//是否显示发票编辑
        private Visibility invoiceVisibility;
        public Visibility InvoiceVisibility
        {
            get
            {
                return invoiceVisibility;
            }
            set
            {
                invoiceVisibility = value;
                RaisePropertyChanged("InvoiceVisibility");
            }
        }
        #endregion
        #region//是否显示底单编辑
        private Visibility bgdEditVisibility;
        /// <summary>
        /// The raised name repeats the "Visibily" spelling of this property, not the field name.
        /// </summary>
        public Visibility BgdEditVisibily
        {
            get
            {
                return bgdEditVisibility;
            }
            set
            {
                bgdEditVisibility = value;
                RaisePropertyChanged("BgdEditVisibily");
            }
        }
        #endregion
        #region//是否显示底单下载
        private Visibility bgdDownVisibility;
        /// <summary>
        /// Keep the raised string "BgdDownVisibily" in step with the property name if either is
        /// changed.
        /// </summary>
        public Visibility BgdDownVisibily
        {
            get
            {
                return bgdDownVisibility;
            }
            set
            {
                bgdDownVisibility = value;
                RaisePropertyChanged("BgdDownVisibily");
            }
        }
        #endregion
        #region //是否显示按钮
        private Visibility exportBsBtnVisibility;
        public Visibility ExportBSBtnVisibility
        {
            get
            {
                return exportBsBtnVisibility;
            }
            set
            {
                exportBsBtnVisibility = value;
                // The raised name uses the property's capitalization "BSBtn", not the field's
                // "BsBtn", because bindings match on the property name.
                RaisePropertyChanged("ExportBSBtnVisibility");
            }
        }
        #endregion//是否显示按钮
        #region//是否显示CCBSFLAG
        private Visibility visibilityPpFlag;
        public Visibility VisibilityPPFlag
        {
            get
            {
                return visibilityPpFlag;
            }
            set
            {
                visibilityPpFlag = value;
                // The notification string follows the property spelling VisibilityPPFlag; the
                // field name visibilityPpFlag plays no part in binding.
                RaisePropertyChanged("VisibilityPPFlag");
            }
        }
        #endregion

        #region 货主产品切换时显示图标
        private string iconPath; //图标路径
        /// <summary>
        /// 图标路径
        /// </summary>
        public string IconPath
        {
            get { return iconPath; }
            set { iconPath = value; RaisePropertyChanged("IconPath"); }
        }
        #endregion 货主产品切换时显示图标
        #region 查询为空时显示
        private Visibility emptyFilterVisibility;
        /// <summary>
        /// 查询为空时显示
        /// </summary>
        public Visibility EmptyFilterVisibility
        {
            get { return emptyFilterVisibility; }
            set { emptyFilterVisibility = value; RaisePropertyChanged("EmptyFilterVisibility"); }
        }
        #endregion

        #region 申报凭证浏览是否显示
        private Visibility dataConfirmButtonVisibility;
        /// <summary>
        /// 申报凭证浏览是否显示
        /// </summary>
        public Visibility btnDataConfirmVisibility
        {
            get { return dataConfirmButtonVisibility; }
            // The property name starts with a lowercase "btn", and the raised string must keep
            // that exact casing.
            set { dataConfirmButtonVisibility = value; RaisePropertyChanged("btnDataConfirmVisibility"); }
        }
        #endregion 申报凭证浏览是否显示

        #region 申报数据补充
        private Visibility aiCustomsDlVisibility;
        /// <summary>
        /// 申报数据补充，智能清单下载是否显示标志
        /// </summary>
        public Visibility AICustomsDLVisibility
        {
            get { return aiCustomsDlVisibility; }
            set { aiCustomsDlVisibility = value; RaisePropertyChanged("AICustomsDLVisibility"); }
        }
        #endregion 申报数据补充

        #region//切换货主
        #region //切换货主控件
        private Inquire cargoOrProduct;
        /// <summary>
        /// 申报凭证转换数据货主产品
        /// </summary>
        public Inquire CargoOrProduct
        {
            get { return cargoOrProduct; }
            // Each assignment resets dependent state before loading data. Both enable flags go
            // false, the selection map is emptied, columns are rebuilt, and only then does
            // CargoOrProductQuery run. SelectedDC must already be assigned, because Clear is
            // called on it directly.
            set
            {
                cargoOrProduct = value;
                IsEnabledProduct = false;
                IsEnabledCargo = false;
                SelectedDC.Clear();
                BuildDataGridColumns();
                CargoOrProductQuery();
                Action a = new Action(ClearSelection);
                // StartNew queues ClearSelection on the thread pool and the setter returns without
                // waiting. ClearSelection can therefore finish after the setter has returned and
                // after the query has run.
                Task.Factory.StartNew(a);
            }
        }
        #endregion//切换货主控件
        #endregion
        #region //申报凭证的数据集
        /// <summary>
        /// 申报凭证的数据集
        /// </summary>
        private ObservableCollection<CustomsDeclarationForExport> customsDeclarations;
        public ObservableCollection<CustomsDeclarationForExport> CustomsDeclarationsCollection
        {
            get { return customsDeclarations; }
            set
            {
                customsDeclarations = value;
                // The notification name comes from passing a lambda that names the property to
                // ControlHelper.GetMemberName, not from a string literal as in the other setters.
                base.RaisePropertyChanged(ControlHelper.GetMemberName(() => CustomsDeclarationsCollection));
            }
        }
        #endregion
        #region//申报凭证的选择行数据
        private CustomsDeclarationForExport selectedCustomsDeclaration;
        #endregion
        #region//gridcolumn的动态生成
        private ObservableCollection<DataGridColumn> customsGridColumns;
        private ObservableCollection<DataGridColumn> productGridColumns;
        /// <summary>
        /// 出口提单选择行数据列
        /// </summary>
        public CustomsDeclarationForExport CustomsDeclarationsSelectedItem
        {
            get { return selectedCustomsDeclaration; }
            set { selectedCustomsDeclaration = value; RaisePropertyChanged("CustomsDeclarationsSelectedItem"); }
        }
        /// <summary>
        /// 展示数据库中检索到的数据
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumn
        {
            get
            {
                return _gridColumn;
            }
            set
            {
                // _gridColumn is also a public field, so code that writes the field directly
                // bypasses this notification and bound grids keep the old columns.
                _gridColumn = value;
                base.RaisePropertyChanged(ControlHelper.GetMemberName(() => GridColumn));
            }
        }
        private Dictionary<string, string> customsColumnMap;
        /// <summary>
        /// The setter raises no notification, so replacing the dictionary is not seen by existing
        /// bindings; only code that reads it afterwards gets the new map.
        /// </summary>
        public Dictionary<string, string> CustomsDeclarationColumns
        {
            get { return customsColumnMap; }
            set { customsColumnMap = value; }
        }
        private Dictionary<string, string> cargoColumnMap;
        /// <summary>
        /// Like CustomsDeclarationColumns, assigning a new map here does not notify the view.
        /// </summary>
        public Dictionary<string, string> CargoColumns
        {
            get { return cargoColumnMap; }
            set { cargoColumnMap = value; }
        }
        #endregion
        #region //申报凭证选择项
        /// <summary>
        /// 申报凭证选择项
        /// </summary>
        private Dictionary<string, CustomsDeclarationForExport> selectedDeclarationMap;
        /// <summary>
        /// No notification on assignment. The CargoOrProduct setter clears this same instance in
        /// place, so keeping one instance matters to code that holds a reference to it.
        /// </summary>
        public Dictionary<string, CustomsDeclarationForExport> SelectedDC
        {
            get { return selectedDeclarationMap; }
            set
            {

                selectedDeclarationMap = value;
            }
        }
        #endregion
        #region //是否全选申报凭证列表
        /// <summary>
        /// 是否全选申报凭证列表
        /// </summary>
        private bool _IsAllSelected;
        public bool IsAllSelected
        {
            get { return _IsAllSelected; }
            // Only the flag itself notifies; nothing in this setter changes the per-row selection
            // or SelectedDC.
            set { _IsAllSelected = value; RaisePropertyChanged("IsAllSelected"); }
        }
        #endregion
        #region//分页的后台代码
        /// <summary>
        /// This public field backs GridColumn, so writing it directly skips the property's change
        /// notification.
        /// </summary>
        public ObservableCollection<DataGridColumn> _gridColumn;
        private ListBoxItemClickWPF filterItem;
        private ListBoxItemClickWPF stateItem;
        private ListBoxItemClickWPF checkStateItem;
        private ListBoxItemClickWPF cargoListItem;
        private ListBoxItemClickWPF bgdNoFilterItem;
        private ListBoxItemClickWPF documentListItem;
        private Dictionary<string, string> typeLookup;
        private Dictionary<string, string> stateLookup;
        private ObservableCollection<ListBoxItemClickWPF> listBoxItemList;
        public ObservableCollection<ElraDor.WPFControl.ListBoxItemClickWPF> ListBoxItems
        {
            get { return listBoxItemList; }
            set { listBoxItemList = value; }
        }
        /// <summary>
        /// 排序方向
        /// </summary>
        private string declarationSortingValue;
        /// <summary>
        /// Stored without notification, so bindings are not refreshed when the sort direction
        /// changes.
        /// </summary>
        public string DeclarationSorting
        {
            get { return declarationSortingValue; }
            set { declarationSortingValue = value; }
        }
        /// <summary>
        /// 当前页码
        /// </summary>
        private int currentPageIndex;
        /// <summary>
        /// CurrentPage and PageCurrent use separate backing fields, so setting one does not change
        /// the other. Only PageCurrent raises a notification.
        /// </summary>
        public int CurrentPage
        {
            get { return currentPageIndex; }
            set { currentPageIndex = value; }
        }
        /// <summary>
        /// 当前页码
        /// </summary>
        private int pageCurrentValue;
        public int PageCurrent
        {
            get { return pageCurrentValue; }
            // Raises "PageCurrent" on every set, unlike CurrentPage, which stores silently.
            set { pageCurrentValue = value; RaisePropertyChanged("PageCurrent"); }
        }
        /// <summary>
        /// 页大小
        /// </summary>
        private int pageSizeValue;
        public int PageSize
        {
            get { return pageSizeValue; }
            // Raises "PageSize" on every set, even when the size is unchanged.
            set { pageSizeValue = value; RaisePropertyChanged("PageSize"); }
        }
        /// <summary>
        /// 当前页显示按钮个数
        /// </summary>
        private int maxRowCount;
        public int NMax
        {
            get { return maxRowCount; }
            // The public name NMax differs from its backing field maxRowCount; bindings use
            // "NMax".
            set { maxRowCount = value; RaisePropertyChanged("NMax"); }
        }

        /// <summary>
        /// 每页展示条数集
        /// </summary>
        private IList<int> pageSizeOptions;
        public IList<int> PageSizeList
        {
            get { return pageSizeOptions; }
            // Only assigning a new list raises PageSizeList. The declared type IList<int> carries
            // no collection-change events, so edits made in place reach the view only if the
            // assigned object supplies them.
            set { pageSizeOptions = value; RaisePropertyChanged("PageSizeList"); }
        }
        #endregion
        #region//查询条件属性
        /// <summary>
        /// 查询条件集
        /// </summary>
        private ObservableCollection<QueryCondition> queryConditionList;
        public ObservableCollection<QueryCondition> QueryConditions
        {
            get { return queryConditionList; }
            // The ObservableCollection reports added and removed conditions, but assigning a whole
            // new collection raises nothing, so bindings stay on the old instance.
            set { queryConditionList = value; }
        }
        /// <summary>
        /// 查询条件
        /// </summary>
        private string comboBoxQueryValue;
        public string ComboBoxQueryText
        {
            get { return comboBoxQueryValue; }
            // Holds the selected query condition text; each set notifies "ComboBoxQueryText".
            set { comboBoxQueryValue = value; RaisePropertyChanged("ComboBoxQueryText"); }
        }
        /// <summary>
        /// 文本框内容
        /// </summary>
        private string textBoxQueryValue;
        public string TextBoxQueryText
        {
            get { return textBoxQueryValue; }
            // Holds the free-text search input; each set notifies "TextBoxQueryText".
            set { textBoxQueryValue = value; RaisePropertyChanged("TextBoxQueryText"); }
        }
        #region//报关类型下拉框
        /// <summary>
        /// 报关类型选择项
        /// </summary>
        private int listBoxTypeIndex;
        public int ListBoxTypeItemIndex
        {
            get { return listBoxTypeIndex; }
            // An index into the type list, not a value, so its meaning depends on the order of the
            // bound items.
            set { listBoxTypeIndex = value; RaisePropertyChanged("ListBoxTypeItemIndex"); }
        }
        #endregion
        #endregion
        #region//状态查询属性
        /// <summary>
        /// 流程状态选择项
        /// </summary>
        private int listBoxStateIndex;
        public int ListBoxStateItemIndex
        {
            get { return listBoxStateIndex; }
            // Also an index, tied to the order of the bound state items.
            set { listBoxStateIndex = value; RaisePropertyChanged("ListBoxStateItemIndex"); }
        }
        /// <summary>
        /// 校核意见选择项
        /// </summary>
        private int _ListBoxCheckStateItemIndex;
        public int ListBoxCheckStateItemIndex
        {
            get { return _ListBoxCheckStateItemIndex; }
            // Backing field uses the underscore naming of _IsAllSelected; the raised name still
            // matches the property.
            set { _ListBoxCheckStateItemIndex = value; RaisePropertyChanged("ListBoxCheckStateItemIndex"); }
        }
        #endregion
        #region//边界状态
        /// <summary>
        /// 产品数据补充状态
        /// </summary>
        private bool productEnabled;
        public bool IsEnabledProduct
        {
            get { return productEnabled; }
            // Set to false by the CargoOrProduct setter on every assignment.
            set { productEnabled = value; RaisePropertyChanged("IsEnabledProduct"); }
        }
        /// <summary>
        /// 是否货主添加
        /// </summary>
        private bool cargoEnabled;
        public bool IsEnabledCargo
        {
            get { return cargoEnabled; }
            // Also forced to false whenever CargoOrProduct is assigned.
            set { cargoEnabled = value; RaisePropertyChanged("IsEnabledCargo"); }
        }
        #endregion
        #region //动态加载图片--开启关闭
        private bool showWaitImage;
        public bool WaitImg
        {
            get { return showWaitImage; }
            // Raises "WaitImg" on each set, so a view can show or hide a wait image from this
            // flag.
            set { showWaitImage = value; RaisePropertyChanged("WaitImg"); }
        }
        #endregion
        #region //标识CellTag
        private object selectTagValue;
        public object SelectTag
        {
            get { return selectTagValue; }
            // Typed as object, so any value can be stored and bound without conversion.
            set { selectTagValue = value; RaisePropertyChanged("SelectTag"); }
        }
        #endregion
        #region//查询与汇总状态
        private string searchKeyword;
        private bool hasChanges;
        private string lastQueryBgdNo;
        private int totalCount;
        private List<string> selectedIdList;
        private string declarationNumberFilter;
        private Visibility summaryVisibility;
        /// <summary>
        /// A public field rather than a property. WPF data binding cannot target it, and assigning
        /// it raises no notification.
        /// </summary>
        public int rowsSum;
        private decimal totalAmount;
        private Visibility loadingVisibility;
        private bool isExpanded;
        private string filterText;
        #endregion
        #endregion
    }
}
