/*
 * Holds the bindable state of a WPF screen that lists export customs declarations
 * (CustomsDeclarationForExport), for a view model class whose declaration is split across several
 * source files. It keeps button and panel visibilities, the grid's row collection and swappable
 * column sets, the selection dictionary, paging figures, query text and filter indexes. Most
 * setters store the value and then raise a change notification whose property name comes from
 * LookupString or CryptoHelper.DecryptPayloadText, so bound controls refresh. Setters written as a
 * plain assignment raise nothing. CargoOrProduct is the one setter with side effects: it clears
 * the selection, rebuilds the columns, re-runs the query and queues a selection reset.
 */
using System;
using MiroMex;
using TelriRix.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using Entities.CustomsDeclaration;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace TelriRix.ViewModel
{

    public partial class WelviZoCkmxInfoVM : ScreenViewModel
    {

        /// <summary>
        /// 客户端
        /// </summary>
        private readonly CustomerDeclarationQuery customerDeclarationQuery;

        #region 字段定义
        /// <summary>
        /// Static, so every instance shares this one slot and callers can reach it through the type
        /// name.
        /// </summary>
        public static WelviZoCkmxInfoVM instance;
        // 处理中 
        private Visibility textShowVisibility;

        private bool filterActive;

        private Visibility _matchingDocumentVisibily;
        // 详情管理
        private Visibility detailVisibility;
        // 发票附件管理
        private Visibility invoiceVisibility;
        // 报关单附件上传
        private Visibility bgdEditVisibility;
        // 报关单附件下载
        private Visibility bgdDownVisibility;
        private Visibility exportBsBtnVisibility;// 生成报文附件
        private Visibility visibilityPpFlag;// 品牌申请
        /// <summary>
        /// Backing field for IconPath, the image path of a button.
        /// </summary>
        private string iconPath;
        private Visibility emptyFilterVisibility;
        /// <summary>
        /// 获取或设置按钮的图片地址
        /// </summary>
        public string IconPath
        {
            // The setter assigns the field before notifying, so a control that re-reads the getter
            // on the notification gets the new path.
            get => iconPath;
            set
            {
                iconPath = value;
                RaisePropertyChangedByName(this, LookupString(172));
            }
        }
        /// <summary>
        /// Backing field for the lowercase-named property btnDataConfirmVisibility. The field and
        /// property names differ only by the trailing 2 and the case of the first letter.
        /// </summary>
        private Visibility btnDataConfirmVisibility2;
        private Visibility aiCustomsDlVisibility;

        #region >>>字段
        /// <summary>
        /// Backing field for CargoOrProduct. Assigning through the property, not this field, is
        /// what triggers the column rebuild and the re-query.
        /// </summary>
        private Inquire cargoOrProduct;
        // 货物及装载申报状态列表(主表)
        private ObservableCollection<CustomsDeclarationForExport> customsDeclarationsCollection;
        // 选中的报关单(主表)
        private CustomsDeclarationForExport customsDeclarationsSelectedItem;
        // ListColumns的动态切换
        private ObservableCollection<DataGridColumn> baseGridColumns;
        // ListColumns的动态切换
        private ObservableCollection<DataGridColumn> alternateGridColumns;
        // 动态变换列
        public ObservableCollection<DataGridColumn> _gridColumn;
        // 报关单界面的Key
        private Dictionary<string, string> customsDeclarationColumns;
        // 货物及装载Excel的Key
        private Dictionary<string, string> cargoColumns;
        // 选中行的报关单对象
        private Dictionary<string, CustomsDeclarationForExport> selectedDc;

        // 全选是否选中
        private bool isAllSelected;

        private ListBoxItemClickWPF listBoxItemA;
        private ListBoxItemClickWPF dateFilterItem;
        private ListBoxItemClickWPF listBoxItemC;
        private ListBoxItemClickWPF checkStateFilterItem;
        private ListBoxItemClickWPF currentItem;
        private ListBoxItemClickWPF listBoxItemF;
        private Dictionary<string, string> productColumns;
        private Dictionary<string, string> checkStateColumns;

        #region >>分页字段定义
        /// <summary>
        /// Items shown in the ListBoxItems list box.
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> listBoxItems;
        /// <summary>
        /// Two page-number fields exist. CurrentPage's setter raises no notification, while
        /// PageCurrent's setter does.
        /// </summary>
        private int currentPage;// 当前页
        private int pageCurrent;// 当前页
        private int pageSize;// 每页显示记录数
        /// <summary>
        /// Total record count exposed through NMax.
        /// </summary>
        private int nMax;// 总条数
        private IList<int> pageSizeList;// 弹出框
        #endregion

        #region >>string

        // welviZo.Controls.ComboBoxHelper用于查询grid中数据的combox控件
        private string comboBoxQueryText;
        // welviZo.Controls.ComboBoxHelper用于查询grid中数据的textbox控件
        private string textBoxQueryText;
        // 排序
        private string declarationSorting;
        #endregion
        #region >>int

        private int listBoxTypeItemIndex;
        private int listBoxStateItemIndex;
        private int listBoxCheckStateItemIndex;
        #endregion
        #region >>bool
        // 产品信息报关单字段
        private bool isEnabledProduct;
        private bool isEnabledCargo;
        #endregion
        #region >>List

        // 查询条件
        private ObservableCollection<QueryCondition> queryConditions;
        #endregion
        // 报关单已选中的tag字段
        private object selectTag;
        private bool waitImg;
        private string pendingFilterText;
        private bool isBusy;
        private string bgdNoFilter;
        private int recordCount;
        private List<string> selectedKeys;
        private string statusMessage;
        private Visibility waitVisibility;

        /// <summary>
        /// 总数
        /// </summary>
        public int rowsSum;

        private decimal totalAmount;
        private Visibility summaryVisibility;
        private string selectedQueryKey;
        #endregion
        #endregion

        /// <summary>
        /// Each Visibility property below follows the same pattern: assign the field, then notify
        /// with the name returned by LookupString(n), each property using its own n. The name
        /// string is not derived from the property itself, so renaming a property leaves its
        /// notification name unchanged.
        /// </summary>
        public Visibility LtTextShow// 处理中
        {
            get => textShowVisibility;
            set
            {
                textShowVisibility = value;
                RaisePropertyChangedByName(this, LookupString(23332));
            }
        }

        /// <summary>
        /// Raises its notification under the name from LookupString(120).
        /// </summary>
        public Visibility MatchingDocumentVisibily
        {
            get => _matchingDocumentVisibily;
            set
            {
                _matchingDocumentVisibily = value;
                RaisePropertyChangedByName(this, LookupString(120));
            }
        }

        /// <summary>
        /// The property is spelled DetailVisibily while its field is detailVisibility; any binding
        /// has to use the property spelling.
        /// </summary>
        public Visibility DetailVisibily
        {
            get => detailVisibility;
            set
            {
                detailVisibility = value;
                RaisePropertyChangedByName(this, LookupString(23356));
            }
        }
        public Visibility InvoiceVisibility
        {
            get => invoiceVisibility;
            set
            {
                invoiceVisibility = value;
                RaisePropertyChangedByName(this, LookupString(23388));
            }
        }
        /// <summary>
        /// Shows or hides the customs-declaration attachment upload control; the property name is
        /// spelled Visibily.
        /// </summary>
        public Visibility BgdEditVisibily
        {
            get => bgdEditVisibility;
            set
            {
                bgdEditVisibility = value;
                RaisePropertyChangedByName(this, LookupString(23426));
            }
        }
        /// <summary>
        /// Shows or hides the customs-declaration attachment download control; the property name is
        /// spelled Visibily.
        /// </summary>
        public Visibility BgdDownVisibily
        {
            get => bgdDownVisibility;
            set
            {
                bgdDownVisibility = value;
                RaisePropertyChangedByName(this, LookupString(23460));
            }
        }
        public Visibility ExportBSBtnVisibility
        {
            get => exportBsBtnVisibility;
            set
            {
                exportBsBtnVisibility = value;
                RaisePropertyChangedByName(this, LookupString(23494));
            }
        }
        public Visibility VisibilityPPFlag
        {
            get => visibilityPpFlag;
            set
            {
                visibilityPpFlag = value;
                RaisePropertyChangedByName(this, LookupString(23540));
            }
        }

        /// <summary>
        /// Notifies under the name from LookupString(192).
        /// </summary>
        public Visibility EmptyFilterVisibility
        {
            get => emptyFilterVisibility;
            set
            {
                emptyFilterVisibility = value;
                RaisePropertyChangedByName(this, LookupString(192));
            }
        }
        /// <summary>
        /// The public property starts with a lowercase letter, unlike its neighbours, so any
        /// binding must use this exact casing.
        /// </summary>
        public Visibility btnDataConfirmVisibility
        {
            get => btnDataConfirmVisibility2;
            set
            {
                btnDataConfirmVisibility2 = value;
                RaisePropertyChangedByName(this, LookupString(238));
            }
        }
        /// <summary>
        /// Notifies under the name from LookupString(23576).
        /// </summary>
        public Visibility AICustomsDLVisibility
        {
            get => aiCustomsDlVisibility;
            set
            {
                aiCustomsDlVisibility = value;
                RaisePropertyChangedByName(this, LookupString(23576));
            }
        }
        #region >>属性
        /// <summary>
        /// 报关单or货物
        /// </summary>
        public Inquire CargoOrProduct
        {
            // Changing the mode resets dependent state in a fixed order. The field is set first,
            // so any of the following calls that reads CargoOrProduct sees the new mode.
            get => cargoOrProduct;
            set
            {
                cargoOrProduct = value;
                // Both copy buttons are disabled because the selection they act on is cleared on
                // the next lines.
                IsEnabledProduct = false;
                IsEnabledCargo = false;
                // Empties the shared selection dictionary, so selections made under the previous
                // mode are not kept.
                ClearSelectedDictionary(SelectedDC);
                // Columns are rebuilt before the query runs, so the new rows land in a grid whose
                // columns match the new mode.
                BuildGridColumns();
                CargoOrProductQuery();
                // ResetSelection is queued through StartNewTask with the factory from
                // GetTaskFactory instead of being called inline, so the setter can return before
                // it runs.
                StartNewTask(GetTaskFactory(), new Action(ResetSelection));
            }
        }

        /// <summary>
        /// 报关单界面datagrid绑定
        /// </summary>
        public ObservableCollection<CustomsDeclarationForExport> CustomsDeclarationsCollection
        {
            // The grid's rows. Replacing the whole collection raises a notification; adding or
            // removing items in the existing ObservableCollection notifies through the
            // collection's own events instead.
            get => customsDeclarationsCollection;
            set
            {
                customsDeclarationsCollection = value;
                // Uses base.RaisePropertyChanged with a name from CryptoHelper.DecryptPayloadText
                // rather than RaisePropertyChangedByName.
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(290));
            }
        }

        /// <summary>
        /// 选中的报关单
        /// </summary>
        public CustomsDeclarationForExport CustomsDeclarationsSelectedItem
        {
            get => customsDeclarationsSelectedItem;
            set
            {
                // Holds the single row the grid currently marks as selected; this is separate from
                // the multi-row SelectedDC dictionary.
                customsDeclarationsSelectedItem = value;
                RaisePropertyChangedByName(this, LookupString(23622));
            }
        }

        /// <summary>
        /// 切换列
        /// </summary>
        public ObservableCollection<DataGridColumn> GridColumn
        {
            // Whichever column set is assigned here is what the grid displays, for example
            // baseGridColumns or alternateGridColumns.
            get
            {
                return _gridColumn;
            }
            set
            {
                _gridColumn = value;
                // Notifies only when the whole column collection is replaced.
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(352));
            }
        }
        #endregion

        /// <summary>
        /// 获取报关单界面Key，包括显示的ColumnName、ColumnId和Width
        /// </summary>
        public Dictionary<string, string> CustomsDeclarationColumns
        {
            // Plain get/set with no notification, so controls already bound do not see a
            // replacement dictionary.
            get => customsDeclarationColumns;
            set => customsDeclarationColumns = value;
        }

        /// <summary>
        /// 获取货物及装载Excel导入导出Key，包括界面显示的和Excel中的除去系统编码
        /// </summary>
        public Dictionary<string, string> CargoColumns
        {
            // The setter is written before the getter on one line. It raises no notification.
            set => cargoColumns = value; get => cargoColumns;
        }

        /// <summary>
        /// 获取批量对应的报关单
        /// </summary>
        public Dictionary<string, CustomsDeclarationForExport> SelectedDC
        {
            // Holds the rows chosen for batch actions, keyed by string. This same instance is what
            // the CargoOrProduct setter passes to ClearSelectedDictionary.
            get => selectedDc;
            set => selectedDc = value;
        }

        #region >>是与否
        /// <summary>
        /// 是否选中全部
        /// </summary>
        public bool IsAllSelected
        {
            // Bound to the select-all checkbox. Setting it only stores the flag and notifies; it
            // does not itself change SelectedDC.
            get => isAllSelected;
            set
            {
                isAllSelected = value;
                RaisePropertyChangedByName(this, LookupString(376));
            }
        }
        /// <summary>
        /// 产品ListBoxItems
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            // No notification is raised, so replacing the collection after binding is not seen by
            // the view.
            get => listBoxItems;
            set => listBoxItems = value;
        }
        #endregion


        #region partial V2
        /// <summary>
        /// 排序
        /// </summary>
        public string DeclarationSorting
        {
            // Sort expression, stored as plain text without notification.
            get => declarationSorting;
            set => declarationSorting = value;
        }

        /// <summary>
        /// 获取或设置当前所在页码
        /// </summary>
        public int CurrentPage
        {
            // Stored without notification; PageCurrent is the notifying page number.
            get => currentPage;
            set => currentPage = value;
        }

        /// <summary>
        /// 获取或设置当前所在页码
        /// </summary>
        public int PageCurrent
        {
            // Notifies under the name from LookupString(406), so a pager bound to it refreshes
            // when the page changes.
            get => pageCurrent;
            set
            {
                pageCurrent = value;
                RaisePropertyChangedByName(this, LookupString(406));
            }
        }
        /// <summary>
        /// 获取或设置每页显示记录数
        /// </summary>
        public int PageSize
        {
            // Records per page. It notifies on change so the pager's display follows it.
            get => pageSize;
            set
            {
                pageSize = value;
                RaisePropertyChangedByName(this, LookupString(432));
            }
        }
        /// <summary>
        /// 获取或设置总条数
        /// </summary>
        public int NMax
        {
            // Total record count. With PageSize it determines the page count, for example 45
            // records at 20 per page gives 3 pages.
            get => nMax;
            set
            {
                nMax = value;
                RaisePropertyChangedByName(this, LookupString(452));
            }
        }
        /// <summary>
        /// 获取每页显示记录数弹出框
        /// </summary>
        public IList<int> PageSizeList
        {
            // The choices offered for page size, notified through base.RaisePropertyChanged.
            get => pageSizeList;
            set
            {
                pageSizeList = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(464));
            }
        }
        #endregion
        #region >>属性
        /// <summary>
        /// 查询条件列表
        /// </summary>
        public ObservableCollection<QueryCondition> QueryConditions
        {
            // The list of query conditions. Replacing it raises no notification.
            get => queryConditions;
            set => queryConditions = value;
        }

        /// <summary>
        /// conditionInfo的TextBox绑定属性
        /// </summary>
        public string ComboBoxQueryText
        {
            // Notifies under LookupString(492).
            get => comboBoxQueryText;
            set
            {
                comboBoxQueryText = value;
                RaisePropertyChangedByName(this, LookupString(492));
            }
        }

        /// <summary>
        /// conditionInfo的ComboBox绑定属性
        /// </summary>
        public string TextBoxQueryText
        {
            // Notifies under LookupString(530).
            get => textBoxQueryText;
            set
            {
                textBoxQueryText = value;
                RaisePropertyChangedByName(this, LookupString(530));
            }
        }
        #endregion

        /// <summary>
        /// 列表选择类型Index
        /// </summary>
        public int ListBoxTypeItemIndex
        {
            // These three index properties hold the selected position in the type, state and
            // check-state filter lists, and each notifies under its own looked-up name.
            get => listBoxTypeItemIndex;
            set
            {
                listBoxTypeItemIndex = value;
                RaisePropertyChangedByName(this, LookupString(23688));
            }
        }

        /// <summary>
        /// 列表选择状态Index
        /// </summary>
        public int ListBoxStateItemIndex
        {
            get => listBoxStateItemIndex;
            set
            {
                listBoxStateItemIndex = value;
                RaisePropertyChangedByName(this, LookupString(608));
            }
        }
        /// <summary>
        /// 列表选择审核状态Index
        /// </summary>
        public int ListBoxCheckStateItemIndex
        {
            get => listBoxCheckStateItemIndex;
            set
            {
                listBoxCheckStateItemIndex = value;
                RaisePropertyChangedByName(this, LookupString(23732));
            }
        }

        #region >>bool
        /// <summary>
        /// 是否启用货物信息复制按钮
        /// </summary>
        public bool IsEnabledProduct
        {
            // Reset to false by the CargoOrProduct setter whenever the mode changes.
            get => isEnabledProduct;
            set
            {
                isEnabledProduct = value;
                RaisePropertyChangedByName(this, LookupString(654));
            }
        }

        /// <summary>
        /// 是否启用产品信息复制按钮
        /// </summary>
        public bool IsEnabledCargo
        {
            // Reset to false alongside IsEnabledProduct when CargoOrProduct changes.
            get => isEnabledCargo;
            set
            {
                isEnabledCargo = value;
                RaisePropertyChangedByName(this, LookupString(23788));
            }
        }

        /// <summary>
        /// Flag for showing the waiting image while work is in progress; it notifies under
        /// LookupString(690).
        /// </summary>
        public bool WaitImg
        {
            get => waitImg;
            set
            {
                waitImg = value;
                RaisePropertyChangedByName(this, LookupString(690));
            }
        }
        #endregion
        /// <summary>
        /// 报关单已选中的tag
        /// </summary>
        public object SelectTag
        {
            // Typed as object, so any tag value can be stored; the setter notifies under
            // LookupString(23820).
            get => selectTag;
            set
            {
                selectTag = value;
                RaisePropertyChangedByName(this, LookupString(23820));
            }
        }
    }
}
