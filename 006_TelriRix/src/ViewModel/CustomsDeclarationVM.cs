/*
 * Holds the state behind a customs-declaration list screen: visibility flags for toolbar buttons
 * and panels, the main grid's rows and columns, the selection, sidebar filter items, paging values
 * and top-of-screen query text. Most properties store into a private field and then call
 * RaisePropertyChanged with the property's name, so WPF bindings refresh. A few (the column maps,
 * SelectedDC, ListBoxItems, QueryConditions, DeclarationSorting, CurrentPage) only store the
 * value, so replacing them does not notify the view. The CargoOrProduct setter is the one property
 * with side effects: it chains a selection reset, a column rebuild, a requery and a background
 * reset in a fixed order.
 */
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using Entities.CustomsDeclaration;
using MiroMex;
using TelriRix.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace TelriRix.ViewModel
{
  public partial class CustomsDeclarationVM : ScreenViewModel
  {
    #region 字段
    /// <summary>
    /// Readonly, so it is assigned only at its declaration or in a constructor and never replaced
    /// afterwards.
    /// </summary>
    private readonly CustomerDeclarationQuery customerDeclarationQuery;

    /// <summary>
    /// 当前
    /// </summary>
    public static CustomsDeclarationVM instance = null;

    private Visibility ltTextVisibility;


    /// <summary>
    /// Starts false, the default for bool.
    /// </summary>
    private bool isLoaded;

    public Visibility LtTextShow
    {
      // The string passed to RaisePropertyChanged must match the property name exactly, or bound
      // controls never refresh; this holds for every notifying setter below.
      set
      {
        ltTextVisibility = value;
        this.RaisePropertyChanged("LtTextShow");
      }
      get { return ltTextVisibility; }
    }
    /// <summary>
    /// 匹配单证Visibility
    /// </summary>
    private Visibility matchingDocumentVisibility;
    /// <summary>
    /// 匹配单证Visibility
    /// </summary>
    public Visibility MatchingDocumentVisibily
    {
      // The notified name keeps the spelling "Visibily" so that it matches the property; renaming
      // one without the other silently breaks the binding.
      set
      {
        matchingDocumentVisibility = value;
        this.RaisePropertyChanged("MatchingDocumentVisibily");
      }
      get { return matchingDocumentVisibility; }
    }
    /// <summary>
    /// 查看详情
    /// </summary>
    private Visibility detailVisibility;
    /// <summary>
    /// 查看详情
    /// </summary>
    public Visibility DetailVisibily
    {
      set
      {
        detailVisibility = value;

        this.RaisePropertyChanged("DetailVisibily");
      }
      get { return detailVisibility; }
    }
    private Visibility invoiceVisibility;

    public Visibility InvoiceVisibility
    {
      set
      {

        invoiceVisibility = value;
        this.RaisePropertyChanged("InvoiceVisibility");
      }
      get { return invoiceVisibility; }
    }
    /// <summary>
    /// 报关单编辑
    /// </summary>
    private Visibility bgdEditVisibility;
    /// <summary>
    /// 报关单编辑
    /// </summary>
    public Visibility BgdEditVisibily
    {
      set
      {
        bgdEditVisibility = value;
        this.RaisePropertyChanged("BgdEditVisibily");
      }
      get { return bgdEditVisibility; }
    }
    /// <summary>
    /// 报关单模板
    /// </summary>
    private Visibility bgdTemplateVisibility;
    /// <summary>
    /// 报关单模板
    /// </summary>
    public Visibility BgdTemplateVisibily
    {
      set
      {
        bgdTemplateVisibility = value;
        this.RaisePropertyChanged("BgdTemplateVisibily");
      }
      get { return bgdTemplateVisibility; }
    }
    /// <summary>
    /// 导出按钮
    /// </summary>
    private Visibility bgdDownVisibility;
    /// <summary>
    /// 导出按钮
    /// </summary>
    public Visibility BgdDownVisibily
    {
      set
      {
        bgdDownVisibility = value;
        this.RaisePropertyChanged("BgdDownVisibily");
      }
      get { return bgdDownVisibility; }
    }
    /// <summary>
    /// 出口自主申报
    /// </summary>
    private Visibility isAscVisibility;
    /// <summary>
    /// 出口自主申报
    /// </summary>
    public Visibility IsASCVisibility
    {
      set
      {
        isAscVisibility = value;
        this.RaisePropertyChanged("IsASCVisibility");
      }
      get { return isAscVisibility; }
    }
    /// <summary>
    /// 导出舱单按钮Visibility
    /// </summary>
    private Visibility exportBsBtnVisibility;
    public Visibility ExportBSBtnVisibility
    {
      set
      {
        exportBsBtnVisibility = value;
        this.RaisePropertyChanged("ExportBSBtnVisibility");
      }
      get { return exportBsBtnVisibility; }
    }
    private Visibility visibilityPpFlag;
    public Visibility VisibilityPPFlag
    {
      set
      {
        visibilityPpFlag = value;
        this.RaisePropertyChanged("VisibilityPPFlag");
      }
      get { return visibilityPpFlag; }
    }
    /// <summary>
    /// 图片地址
    /// </summary>
    private string iconPath;
    /// <summary>
    /// 图片地址
    /// </summary>
    public string IconPath
    {
      set
      {
        iconPath = value;
        this.RaisePropertyChanged("IconPath");
      }
      get { return iconPath; }
    }
    /// <summary>
    /// 过滤器为空
    /// </summary>
    private Visibility emptyFilterVisibility;
    /// <summary>
    /// 过滤器为空
    /// </summary>
    public Visibility EmptyFilterVisibility
    {
      set
      {
        emptyFilterVisibility = value;
        this.RaisePropertyChanged("EmptyFilterVisibility");
      }
      get { return emptyFilterVisibility; }
    }
    /// <summary>
    /// 数据确认按钮
    /// </summary>
    private Visibility dataConfirmButtonVisibility;
    /// <summary>
    /// 数据确认按钮
    /// </summary>
    public Visibility btnDataConfirmVisibility
    {
      // Property and notification both use the lowercase name btnDataConfirmVisibility, which the
      // XAML binding must match exactly.
      set
      {
        dataConfirmButtonVisibility = value;
        this.RaisePropertyChanged("btnDataConfirmVisibility");
      }
      get { return dataConfirmButtonVisibility; }
    }
    /// <summary>
    /// AI报关单
    /// </summary>
    private Visibility aiCustomsDlVisibility;

    /// <summary>
    /// AI报关单
    /// </summary>
    public Visibility AICustomsDLVisibility
    { 
        set
      {
        aiCustomsDlVisibility = value;
        this.RaisePropertyChanged("AICustomsDLVisibility");
      }
      get { return aiCustomsDlVisibility; }
    }
    /// <summary>
    /// 产品/货物模型
    /// </summary>
    private Model.Inquire inquireMode;
    /// <summary>
    /// 产品/货物模型
    /// </summary>
    public Model.Inquire CargoOrProduct
    {
      // Order matters: the mode is stored first, so every later step sees the new value, and the
      // change notification is raised last.
      set
      {
        inquireMode = value;
        // Both enable flags drop to false whenever the mode changes, even when the same value is
        // assigned again.
        IsEnabledProduct = false;
        IsEnabledCargo = false;
        // The current SelectedDC dictionary is passed in before the grid is rebuilt and requeried,
        // so selections from the previous mode are not carried into the new data.
        ClearSelectedDC(SelectedDC);
        // Columns are rebuilt before the query runs, so rows for the new mode arrive in a grid
        // already laid out for them.
        BuildGridColumns2();
        CargoOrProductQuery();
        // ResetSelectionAndFilter is handed to StartTask with the factory from GetTaskFactory, so
        // it may finish after this setter returns and after the notification below has been
        // raised.
        StartTask(GetTaskFactory(), new Action(ResetSelectionAndFilter));
        this.RaisePropertyChanged("CargoOrProduct");
      }
      get { return inquireMode; }
    }
    /// <summary>
    /// 主列表数据
    /// </summary>
    private ObservableCollection<CustomsDeclarationForExport> customsDeclarations;
    /// <summary>
    /// 主列表数据
    /// </summary>
    public ObservableCollection<CustomsDeclarationForExport> CustomsDeclarationsCollection
    {

      // Replacing the whole collection raises a notification; adding or removing rows relies on
      // ObservableCollection's own change events instead.
      get { return customsDeclarations; }
      set
      {
        customsDeclarations = value;
        this.RaisePropertyChanged("CustomsDeclarationsCollection");
      }
    }
    /// <summary>
    /// 主列表第一选中行
    /// </summary>
    private CustomsDeclarationForExport selectedCustomsDeclaration;
    /// <summary>
    /// 主列表第一选中行
    /// </summary>
    public CustomsDeclarationForExport CustomsDeclarationsSelectedItem
    {
      // Holds one row only; multi-row selection is kept separately in SelectedDC, keyed by string.
      set
      {
        selectedCustomsDeclaration = value;
        this.RaisePropertyChanged("CustomsDeclarationsSelectedItem");
      }
      get { return selectedCustomsDeclaration; }
    }
    /// <summary>
    /// Two column sets kept side by side, one per grid layout, while GridColumn exposes whichever
    /// collection is currently bound.
    /// </summary>
    private ObservableCollection<DataGridColumn> declarationGridColumns;
    private ObservableCollection<DataGridColumn> cargoGridColumns;
    /// <summary>
    /// 主列表绑定下拉列
    /// </summary>
    public ObservableCollection<DataGridColumn> _gridColumn;
    /// <summary>
    /// 主列表绑定下拉列
    /// </summary>
    public ObservableCollection<DataGridColumn> GridColumn
    {
      get {
        return _gridColumn; }
      set
      {
        _gridColumn = value;
        this.RaisePropertyChanged("GridColumn");
      }
    }
    /// <summary>
    /// 报关单转客户端的匹配字段
    /// </summary>
    private Dictionary<string, string> cargoLookup;
    /// <summary>
    /// 报关单转客户端的匹配字段
    /// </summary>
    public Dictionary<string, string> CustomsDeclarationColumns
    {
      // The setter swaps the dictionary without notifying, so views read the new map only the next
      // time they ask for it.
      get { return cargoLookup; }
      set { cargoLookup = value; }
    }

    /// <summary>
    /// 货物转客户端的匹配字段
    /// </summary>
    private Dictionary<string, string> cargoColumns;
    /// <summary>
    /// 货物转客户端的匹配字段
    /// </summary>
    public Dictionary<string, string> CargoColumns
    {
      get { return cargoColumns; }
      set { cargoColumns = value; }
    }
    /// <summary>
    /// 选中的记录行---用于ALV转出口操作
    /// </summary>
    private Dictionary<string, CustomsDeclarationForExport> declarationsById;
    /// <summary>
    /// 选中的记录行---用于ALV转出口操作
    /// </summary>
    public Dictionary<string, CustomsDeclarationForExport> SelectedDC
    {
      // Plain store with no notification; the CargoOrProduct setter passes this dictionary to
      // ClearSelectedDC on every mode change.
      set { declarationsById = value; }
      get { return declarationsById; }
    }
    /// <summary>
    /// 是否是全选
    /// </summary>
    private bool isAllSelected;
    /// <summary>
    /// 是否是全选
    /// </summary>
    public bool IsAllSelected
    {
      set
      {
        isAllSelected = value;
        this.RaisePropertyChanged("IsAllSelected");
      }
      get { return isAllSelected; }
    }

    /// <summary>
    /// Six references to sidebar items; the two "current" fields are separate slots, and setting
    /// one leaves the other unchanged.
    /// </summary>
    private ListBoxItemClickWPF dateFilterItem;
    private ListBoxItemClickWPF cargoListItem;
    private ListBoxItemClickWPF stateFilterItem;
    private ListBoxItemClickWPF brokerItem;
    private ListBoxItemClickWPF currentListBoxItem;
    private ListBoxItemClickWPF currentListBoxItem2;
    /// <summary>
    /// Two string-to-string maps that sit alongside CustomsDeclarationColumns and CargoColumns but
    /// are not exposed through any property here.
    /// </summary>
    private Dictionary<string, string> filterValues;
    private Dictionary<string, string> productColumnMap;
   
    #region 侧边栏和分页查询字段
    /// <summary>
    /// 侧边栏查询方式
    /// </summary>
    private ObservableCollection<ListBoxItemClickWPF> listBoxItems;

    /// <summary>
    /// Replacing the collection does not notify; changing its contents does, because it is an
    /// ObservableCollection.
    /// </summary>
    public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
    {
      set { listBoxItems = value; }
      get { return listBoxItems; }
    }

    private List<string> listCKDate;
    /// <summary>
    /// 报关单排序方式
    /// </summary>
    private string declarationSortKey;

    /// <summary>
    /// No notification, so a new sort key only takes effect where code reads it, not through a
    /// binding update.
    /// </summary>
    public string DeclarationSorting
    {
      get { return declarationSortKey; }
      set { declarationSortKey = value; }
    }
    /// <summary>
    /// 当前页码
    /// </summary>
    private int currentPage;
    /// <summary>
    /// 当前页码
    /// </summary>
    public int CurrentPage
    {
      // Writes currentPage, a field separate from PageCurrent's pageIndex; setting one page value
      // never changes the other, and this one raises no notification.
      set { currentPage = value; }
      get { return currentPage; }
    }
    private int pageIndex;
    /// <summary>
    /// 当前页数
    /// </summary>
    public int PageCurrent
    {
      // Notifies "PageCurrent", so a bound pager control updates when the page index is set from
      // code.
      set
      {
        pageIndex = value;
        this.RaisePropertyChanged("PageCurrent");
      }
      get { return pageIndex; }
    }
    private int pageLength;
    /// <summary>
    /// 每页显示多少条
    /// </summary>
    public int PageSize
    {
      // The page length is stored as given; no check here keeps it positive or limits it to the
      // values in PageSizeList.
      set
      {
        pageLength = value;
        this.RaisePropertyChanged("PageSize");
      }
      get { return pageLength; }
    }

    private int maxRows;
    /// <summary>
    /// 数据量
    /// </summary>
    public int NMax
    {
      // NMax records the total row count; it is stored independently of PageSize and PageCurrent,
      // so any page count has to be derived elsewhere from these values.
      set
      {
        maxRows = value;
        this.RaisePropertyChanged("NMax");
      }
      get
      {
        return maxRows;
      }
    }

    private IList<int> pageSizeOptions;

    public IList<int> PageSizeList
    {
      get
      {
        return pageSizeOptions;
      }
      // Replacing the list notifies, but changing items in it does not, because an IList<int>
      // raises no collection events of its own.
      set
      {
        pageSizeOptions = value;
        this.RaisePropertyChanged("PageSizeList");
      }
    }
    /// <summary>
    /// 查询条数“rows+x”
    /// </summary>
    public int rowsSum = 0;

    /// <summary>
    /// 顶部查询的Collection，用于绑定查询方式
    /// </summary>
    private ObservableCollection<QueryCondition> queryConditionList;

    public ObservableCollection<QueryCondition> QueryConditions
    {
      get { return queryConditionList; }
      // Stores without notifying; bindings keep the old collection until they read QueryConditions
      // again.
      set { queryConditionList = value; }
    }

    private string comboQueryText;
    /// <summary>
    /// 顶部下拉选择文本
    /// </summary>
    public string ComboBoxQueryText
    {
      get { return comboQueryText; }
      // Holds the text of the chosen query option and the search text below holds the typed value;
      // each notifies on its own, so setting one does not re-run anything by itself.
      set
      {
        comboQueryText = value;
        this.RaisePropertyChanged("ComboBoxQueryText");
      }
    }

    private string filterText;
    /// <summary>
    /// 顶部输入搜索文本
    /// </summary>
    public string TextBoxQueryText
    {
      get { return filterText; }
      set
      {
        filterText = value;
        this.RaisePropertyChanged("TextBoxQueryText");
      }
    }
    #endregion
    /// <summary>
    /// 是否是产品
    /// </summary>
    private bool isEnabledProduct;

    public bool IsEnabledProduct
    {
      get
      {
        return isEnabledProduct;
      }
      set
      {
        isEnabledProduct = value;
        this.RaisePropertyChanged("IsEnabledProduct");
      }
    }

    private bool isEnabledCargo;
    /// <summary>
    /// Plain fields with no property wrappers here, so changing them raises no notification.
    /// </summary>
    private bool isQuerying;
    private CustomsDeclarationImportVM importViewModel;
    private object activeTabTag;
    private string queryBgdNo;
    private bool isDataChanged;
    private string declarationFilter;
    private CustomsDeclarationOverdueViewModel overdueViewModel;
    private ExportBrokerCertificationViewModel brokerCertificationViewModel;
    private string inquireText;
    private Visibility infoDetectVisibility;
    private decimal totalAmount;
    private Visibility welviZoPanelVisibility;
    private YcustomsDeclarationVM ycustomsDeclarationVM;
    private WelviZoCkmxInfoVM welviZoCkmxInfoVM;
    private object pendingState;
    private int listCKDateItemIndex;
    private string quickCKRQ;
    private int listBoxTypeItemIndex;
    private string filterKey;
    private int listBoxStateItemIndex;
    private string quickSBZT;
    private int listBoxCheckStateItemIndex;
    private string quickJCZT;
    private string copyRight;
    private Visibility invoiceServerVisibility;
    private Visibility filterVisibility;
    private Visibility detailServerVisibility;
    private Visibility downloadServerVisibility;
    /// <summary>
    /// Starts false, so the default sort direction is descending until this flag is set.
    /// </summary>
    private bool isSortAscending;
    private string lastQuery;
    #endregion
  }
}
