/*
 * Holds the bindable state of a customs-declaration screen built on ScreenViewModel: visibility
 * flags, query inputs, paging numbers, selection maps, quick-filter indexes and grid columns. Most
 * setters store the value and then raise a change notification, so bound controls refresh. Several
 * properties that hold dictionaries or collections only store the new reference and announce
 * nothing. Changing CargoOrProduct is the one setter with wider effects: it turns both edition
 * switches off, empties SelectedDC, calls RebuildCargoColumns and then CargoOrProductQuery, and
 * finally starts DeselectAll as a task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MiroMex;
using Entities.CustomsDeclaration;
using TelriRix.Model;
using ElraDor.ViewModel;
using ElraDor.WPFControl;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationOverdueViewModel : ScreenViewModel
    {
        /// <summary>
        /// Readonly, so it can only be assigned during construction and keeps that instance for the
        /// life of the view model.
        /// </summary>
        private readonly CustomerDeclarationQuery customerDeclarationQuery;
        private System.Windows.Visibility ltTextVisibility;
        private System.Windows.Visibility matchingDocumentVisibility;
        private System.Windows.Visibility bgdEditVisibility;
        private string iconPath;
        private System.Windows.Visibility dataVisibility;
        private System.Windows.Visibility btnDataConfirmVisibilityValue;
        private Inquire cargoOrProductValue;
        private ObservableCollection<CustomsDeclarationForExport> customsDeclarationsCollection;
        /// <summary>
        /// Static, so this one collection is shared by every instance of the view model. It is a
        /// separate field from the per-instance customsDeclarationsCollection behind
        /// CustomsDeclarationsCollection.
        /// </summary>
        public static ObservableCollection<CustomsDeclarationForExport> _CustomsDeclarationsCollection;
        private Dictionary<string, CustomsDeclarationForWuxx> selectedCustomsDeclarations;
        private Dictionary<string, string> cargoColumnMap;
        /// <summary>
        /// Backs SelectedDC. CargoOrProduct clears this map, so it must be assigned before that
        /// setter runs, or the Clear call throws a NullReferenceException.
        /// </summary>
        private Dictionary<string, CustomsDeclarationForExport> exportDeclarationMap;
        private ObservableCollection<ListBoxItemClickWPF> itemBuffer;
        private int currentPage;
        private int pageCurrent;
        private int pageSize;
        private int nMaxValue;
        private IList<int> pageSizeChoices;
        private string comboBoxQueryText;
        private string sortExpression;
        private bool isEnabledProduct;
        private bool isEnabledCargo;
        private bool isWaiting;
        private string queryBgdNo;
        private bool isRemind;
        private string filterText;
        private string showDataCurrentNumValue;
        private System.Windows.Visibility wuxxBaVisibility;
        private int listBoxTypeItemIndex;
        private string quickYqlxValue;
        private int lastSelectedIndex;
        private string quickBaztValue;
        private int listBoxSbStateItemIndex;
        private string quickSbztValue;
        private string declarationSorting;
        private ObservableCollection<QueryCondition> queryConditions;
        private string pendingQueryText;

        public System.Windows.Visibility LtTextShow
        {
            get { return ltTextVisibility; }
            // The string passed to RaisePropertyChanged must match the property name exactly for
            // bindings to refresh. Renaming a property here means changing its string too,
            // including spellings such as "Visibily" below.
            set { ltTextVisibility = value; RaisePropertyChanged("LtTextShow"); }
        }

        public System.Windows.Visibility MatchingDocumentVisibily
        {
            get { return matchingDocumentVisibility; }
            set
            {
                matchingDocumentVisibility = value; RaisePropertyChanged("MatchingDocumentVisibily");
            }
        }

        public System.Windows.Visibility BgdEditVisibily
        {
            get { return bgdEditVisibility; }
            set
            {
                bgdEditVisibility = value; RaisePropertyChanged("BgdEditVisibily");
            }
        }

        public string IconPath
        {
            get { return iconPath; }
            set
            {
                iconPath = value; RaisePropertyChanged("IconPath");
            }
        }


        public System.Windows.Visibility EmptyFilterVisibility
        {
            // The backing field has a different name from the property, but the notification below
            // uses the property name, which is the name that bindings listen for.
            get { return dataVisibility; }
            set
            {
                dataVisibility = value; RaisePropertyChanged("EmptyFilterVisibility");
            }
        }

        public System.Windows.Visibility btnDataConfirmVisibility
        {
            get { return btnDataConfirmVisibilityValue; }
            set
            {
                btnDataConfirmVisibilityValue = value; RaisePropertyChanged("btnDataConfirmVisibility");
            }
        }

        #region  查询条件
        /// <summary>
        /// Stores the new choice without raising its own notification, then resets the dependent
        /// state.
        /// </summary>
        public Inquire CargoOrProduct
        {
            get { return cargoOrProductValue; }
            set
            {
                cargoOrProductValue = value;
                // Both edition switches go off on every change of choice, even when the same value
                // is assigned again.
                IsEnabledProduct = false;
                IsEnabledCargo = false;
                // Emptied before the columns are rebuilt and the query runs, so no entry selected
                // under the previous choice is still in the map while they run.
                SelectedDC.Clear();
                RebuildCargoColumns();
                CargoOrProductQuery();
                // Started as a separate task and not awaited, so it may still be running after the
                // setter returns. Code that reads the selection right after setting CargoOrProduct
                // cannot rely on DeselectAll having finished.
                Task.Factory.StartNew(new Action(DeselectAll));
            }
        }
        #endregion

        /// <summary>
        /// 报关单数据集
        /// </summary>
        public ObservableCollection<CustomsDeclarationForExport> CustomsDeclarationsCollection
        {
            get { return customsDeclarationsCollection; }
            set
            {
                customsDeclarationsCollection = value;
                RaisePropertyChanged("CustomsDeclarationsCollection");
            }
        }

        public ObservableCollection<DataGridColumn> GridColumn
        {
            get
            {
                // Returns the public field _gridColumn. Code that assigns that field directly,
                // instead of going through this setter, raises no notification, and the grid keeps
                // its old columns.
                return _gridColumn;
            }
            set { _gridColumn = value; RaisePropertyChanged("GridColumn"); }
        }

        private ObservableCollection<DataGridColumn> staticColumns;
        private ObservableCollection<DataGridColumn> dynamicColumns;
        public ObservableCollection<DataGridColumn> _gridColumn;

        public Dictionary<string, CustomsDeclarationForWuxx> SelectedCustomsDeclarationsCollection
        {
            get { return selectedCustomsDeclarations; }
            set
            {
                // Only the reference is stored and no notification is raised, so bindings are not
                // told when a new dictionary is assigned.
                selectedCustomsDeclarations = value;
            }
        }

        public Dictionary<string, string> CargoColumns
        {
            get
            {
                return cargoColumnMap;
            }
            // As with the other dictionary properties, assigning a new map is silent.
            set { cargoColumnMap = value; }
        }

        /// <summary>
        /// 当前选中单证项
        /// </summary>
        public Dictionary<string, CustomsDeclarationForExport> SelectedDC
        {
            get { return exportDeclarationMap; }
            set
            {
                exportDeclarationMap = value;
            }
        }


        private bool isAllSelected;
        /// <summary>
        /// 全选
        /// </summary>
        public bool IsAllSelected
        {
            get { return isAllSelected; }
            set
            {
                // This only records the flag and notifies. It does not itself change SelectedDC or
                // any row.
                isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }


        private ListBoxItemClickWPF cargoFilterItem;

        private ListBoxItemClickWPF allFilterItem;

        private ListBoxItemClickWPF stateFilterItem;

        private ListBoxItemClickWPF resetFilterItem;

        private ListBoxItemClickWPF allFilterItem2;

        private ListBoxItemClickWPF exportFilterItem;

        private Dictionary<string, string> headerLabels;
        private Dictionary<string, string> filterLabels;

        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return itemBuffer; }
            set
            {
                // Assigning a new collection is not announced. The ObservableCollection itself
                // still reports items added to or removed from the instance already bound.
                itemBuffer = value;
            }
        }

        //查询名称
        public string DeclarationSorting
        {
            get { return declarationSorting; }
            set
            {
                declarationSorting = value;
            }
        }

        /// <summary>
        /// 当前页数
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            // Unlike PageCurrent, this page number raises no notification, and the two are kept in
            // separate fields, so setting one does not change the other.
            set { currentPage = value; }
        }

        /// <summary>
        /// 页编号
        /// </summary>
        public int PageCurrent
        {
            get { return pageCurrent; }
            set
            {
                // Bound counterpart of CurrentPage: changing it refreshes the bound controls.
                pageCurrent = value;
                RaisePropertyChanged("PageCurrent");
            }
        }

        /// <summary>
        /// 每页显示的记录数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                RaisePropertyChanged("PageSize");
            }
        }

        /// <summary>
        /// 总记录数
        /// </summary>
        public int NMax
        {
            get { return nMaxValue; }
            set
            {
                nMaxValue = value;
                RaisePropertyChanged("NMax");
            }
        }

        public IList<int> PageSizeList
        {
            get { return pageSizeChoices; }
            set { pageSizeChoices = value; RaisePropertyChanged("PageSizeList"); }
        }

        #region 单证查询

        #region "查询条件绑定项"

        /// <summary>
        /// 查询条件绑定
        /// </summary>
        public ObservableCollection<QueryCondition> QueryConditions
        {
            get { return queryConditions; }
            set
            {
                // Silent setter. Changes inside the bound collection are still reported by the
                // ObservableCollection, but replacing the whole collection is not.
                queryConditions = value;
            }
        }

        /// <summary>
        /// 查询列表绑定项
        /// </summary>
        public string ComboBoxQueryText
        {
            get { return comboBoxQueryText; }
            set
            {
                comboBoxQueryText = value;
                RaisePropertyChanged("ComboBoxQueryText");
            }
        }

        /// <summary>
        /// 查询内容绑定项
        /// </summary>
        public string TextBoxQueryText
        {
            // Backed by the field named sortExpression, although the property holds the query text
            // typed by the user.
            get { return sortExpression; }
            set
            {
                sortExpression = value;
                RaisePropertyChanged("TextBoxQueryText");
            }
        }

        /// <summary>
        /// 货物版开关
        /// </summary>
        public bool IsEnabledProduct
        {
            get { return isEnabledProduct; }
            set
            {
                // Each switch is raised on its own. Setting one does not affect the other, and
                // CargoOrProduct turns both off.
                isEnabledProduct = value;
                RaisePropertyChanged("IsEnabledProduct");
            }
        }

        /// <summary>
        /// 集装箱版开关
        /// </summary>
        public bool IsEnabledCargo
        {
            get { return isEnabledCargo; }
            set
            {
                isEnabledCargo = value;
                RaisePropertyChanged("IsEnabledCargo");
            }
        }

        /// <summary>
        /// 显示图片
        /// </summary>
        public bool WaitImg
        {
            get { return isWaiting; }
            set
            {
                // Bound by name "WaitImg", so the notification string must stay in step with the
                // property name.
                isWaiting = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        /// <summary>
        /// 报关单编号查询文本框绑定类
        /// </summary>
        public string QueryBgdNo
        {
            get { return queryBgdNo; }
            set { queryBgdNo = value; RaisePropertyChanged("QueryBgdNo"); }
        }

        #endregion
        /// <summary>
        /// 预警消息提示
        /// </summary>
        public bool IsRemind
        {
            get { return isRemind; }
            set { isRemind = value; RaisePropertyChanged("IsRemind"); }
        }

        public string ShowDataCurrentNum
        {
            get { return showDataCurrentNumValue; }
            set { showDataCurrentNumValue = value; RaisePropertyChanged("ShowDataCurrentNum"); }
        }

        #endregion

        /// <summary>
        /// Public field with no change notification, starting at 0; a new value written here
        /// reaches no binding unless something else raises a notification.
        /// </summary>
        public int rowsSum = 0;//报文查询的行数


        public Visibility WuxxBAVisibily
        {
            get { return wuxxBaVisibility; }
            set { wuxxBaVisibility = value; RaisePropertyChanged("WuxxBAVisibily"); }
        }

        private System.Action onRefresh;

        public int ListBoxTypeItemIndex
        {
            get { return listBoxTypeItemIndex; }
            // Passes the property as an expression rather than a string literal, so the notified
            // name comes from the property itself and cannot drift from it when the property is
            // renamed.
            set { listBoxTypeItemIndex = value; RaisePropertyChanged(() => ListBoxTypeItemIndex); }
        }

        public string QuickYQLX
        {
            get { return quickYqlxValue; }
            set { quickYqlxValue = value; RaisePropertyChanged(() => QuickYQLX); }
        }

        public int ListBoxStateItemIndex
        {
            get { return lastSelectedIndex; }
            // Backed by the field named lastSelectedIndex. The Sb state index below has its own
            // separate field.
            set { lastSelectedIndex = value; RaisePropertyChanged(() => ListBoxStateItemIndex); }
        }

        public string QuickBAZT
        {
            get { return quickBaztValue; }
            set { quickBaztValue = value; RaisePropertyChanged(() => QuickBAZT); }
        }

        public int ListBoxSbStateItemIndex
        {
            get { return listBoxSbStateItemIndex; }
            // Independent of ListBoxStateItemIndex: the two quick-filter indexes are stored and
            // notified separately.
            set { listBoxSbStateItemIndex = value; RaisePropertyChanged(() => ListBoxSbStateItemIndex); }
        }

        public string QuickSBZT
        {
            get { return quickSbztValue; }
            // Holds the selected Sb state value next to its index above. The two are set through
            // separate properties, so one changes without the other.
            set { quickSbztValue = value; RaisePropertyChanged(() => QuickSBZT); }
        }
    }
}
