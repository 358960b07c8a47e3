/*
 * Holds the page-level state of a tabbed screen and switches between five sub view models held in
 * fields. The selection is stored in CheckedTable as the name of a TabItems member. On
 * construction and on each CheckTableCommand run, TabChanged first picks the sub view model and
 * sets all ten button visibilities. initColumnTemp then refills the shared search-option list,
 * sets the sub view model's SearchItem to the first entry and, for most tabs, runs its query. Both
 * methods parse CheckedTable themselves, so they always act on the same tab.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;
using ElraDor.Helper;
using Entities;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Each public property setter raises a change notification every time it is assigned, even
    /// when the new value equals the old one.
    /// </summary>
    public class InvoiceNotificationViewModel : ObservableObject
    {
        /// <summary>
        /// Set in the constructor, so it refers to the most recently constructed instance; a second
        /// construction replaces the first.
        /// </summary>
        public static InvoiceNotificationViewModel instance;
        /// <summary>
        /// The member names double as the string values stored in CheckedTable, so renaming a
        /// member also changes the string that selects it.
        /// </summary>
        public enum TabItems
        {
            KPTZSSC,
            KPTZSCX,
            KPTZSHZTX,
            KPTZSHZCX,
            GHSXX
        }
        /// <summary>
        /// The five sub view models are created as field initializers, which run before the
        /// constructor body, so TabChanged can switch between them on first use. Switching tabs
        /// reuses these instances rather than recreating them, so each keeps its own state between
        /// visits.
        /// </summary>
        InvoiceNotificationCreateViewModel _InvoiceNotificationCreateVM = new InvoiceNotificationCreateViewModel();
        public InvoiceNotificationCreateViewModel InvoiceNotificationCreateVM { get { return _InvoiceNotificationCreateVM; } set { _InvoiceNotificationCreateVM = value; RaisePropertyChanged("InvoiceNotificationCreateVM"); } }
        InvoiceNotificationQueryViewModel _InvoiceNotificationQueryVM = new InvoiceNotificationQueryViewModel();
        public InvoiceNotificationQueryViewModel InvoiceNotificationQueryVM { get { return _InvoiceNotificationQueryVM; } set { _InvoiceNotificationQueryVM = value; RaisePropertyChanged("InvoiceNotificationQueryVM"); } }
        InvoiceNotificationHZWriteViewModel _InvoiceNotificationHZWriteVM = new InvoiceNotificationHZWriteViewModel();
        public InvoiceNotificationHZWriteViewModel InvoiceNotificationHZWriteVM { get { return _InvoiceNotificationHZWriteVM; } set { _InvoiceNotificationHZWriteVM = value; RaisePropertyChanged("InvoiceNotificationHZWriteVM"); } }
        InvoiceNotificationHZQueryViewModel _InvoiceNotificationHZQueryVM = new InvoiceNotificationHZQueryViewModel();
        public InvoiceNotificationHZQueryViewModel InvoiceNotificationHZQueryVM { get { return _InvoiceNotificationHZQueryVM; } set { _InvoiceNotificationHZQueryVM = value; RaisePropertyChanged("InvoiceNotificationHZQueryVM"); } }
        InvoiceNotificationGhsViewModel _InvoiceNotificationGhsVM = new InvoiceNotificationGhsViewModel();
        public InvoiceNotificationGhsViewModel InvoiceNotificationGhsVM { get { return _InvoiceNotificationGhsVM; } set { _InvoiceNotificationGhsVM = value; RaisePropertyChanged("InvoiceNotificationGhsVM"); } }
        
        /// <summary>
        /// Starts on the first tab's name, which makes the constructor's first TabChanged show the
        /// KPTZSSC view. Any value assigned must be a TabItems member name or a number, because
        /// both methods pass it to Enum.Parse.
        /// </summary>
        string _checkedTable = TabItems.KPTZSSC.ToString();
        public string CheckedTable { get { return _checkedTable; } set { _checkedTable = value; RaisePropertyChanged("CheckedTable"); } }

        /// <summary>
        /// Always one of the five sub view model fields, chosen by TabChanged; it stays null until
        /// TabChanged first runs.
        /// </summary>
        ObservableObject _currentSubViewModel;
        public ObservableObject CurrentSubViewModel { get { return _currentSubViewModel; } set { _currentSubViewModel = value; RaisePropertyChanged("CurrentSubViewModel"); } }

        /// <summary>
        /// All ten button visibilities start collapsed, and every TabChanged case assigns all ten,
        /// so no visibility carries over from the previous tab.
        /// </summary>
        Visibility _btnRefreshVisibility = Visibility.Collapsed;
        public Visibility BtnRefreshVisibility { get { return _btnRefreshVisibility; } set { _btnRefreshVisibility = value; RaisePropertyChanged("BtnRefreshVisibility"); } }
        Visibility _btnAddVisibility = Visibility.Collapsed;
        public Visibility BtnAddVisibility { get { return _btnAddVisibility; } set { _btnAddVisibility = value; RaisePropertyChanged("BtnAddVisibility"); } }
        Visibility _btnModifyVisibility = Visibility.Collapsed;
        public Visibility BtnModifyVisibility { get { return _btnModifyVisibility; } set { _btnModifyVisibility = value; RaisePropertyChanged("BtnModifyVisibility"); } }
        Visibility _btnDeleteVisibility = Visibility.Collapsed;
        public Visibility BtnDeleteVisibility { get { return _btnDeleteVisibility; } set { _btnDeleteVisibility = value; RaisePropertyChanged("BtnDeleteVisibility"); } }
        Visibility _btnImportVisibility = Visibility.Collapsed;
        public Visibility BtnImportVisibility { get { return _btnImportVisibility; } set { _btnImportVisibility = value; RaisePropertyChanged("BtnImportVisibility"); } }
        Visibility _btnExportVisibility = Visibility.Collapsed;
        public Visibility BtnExportVisibility { get { return _btnExportVisibility; } set { _btnExportVisibility = value; RaisePropertyChanged("BtnExportVisibility"); } }
        Visibility _btnRecoverVisibility = Visibility.Collapsed;
        public Visibility BtnRecoverVisibility { get { return _btnRecoverVisibility; } set { _btnRecoverVisibility = value; RaisePropertyChanged("BtnRecoverVisibility"); } }
        Visibility _btnCreateInvoiceVisibility = Visibility.Collapsed;
        public Visibility BtnCreateInvoiceVisibility { get { return _btnCreateInvoiceVisibility; } set { _btnCreateInvoiceVisibility = value; RaisePropertyChanged("BtnCreateInvoiceVisibility"); } }
        Visibility _btnSendEmailVisibility = Visibility.Collapsed;
        public Visibility BtnSendEmailVisibility { get { return _btnSendEmailVisibility; } set { _btnSendEmailVisibility = value; RaisePropertyChanged("BtnSendEmailVisibility"); } }
        Visibility _btnWriteHzdVisibility = Visibility.Collapsed;
        public Visibility BtnWriteHzdVisibility { get { return _btnWriteHzdVisibility; } set { _btnWriteHzdVisibility = value; RaisePropertyChanged("BtnWriteHzdVisibility"); } }


        /// <summary>
        /// One collection is shared by every tab. It is cleared and refilled rather than replaced,
        /// so anything bound to it sees the change through collection notifications while the
        /// property itself keeps the same instance.
        /// </summary>
        ObservableCollection<ColumnTemp> _searchItemDataSouce = new ObservableCollection<ColumnTemp>();
        public ObservableCollection<ColumnTemp> SearchItemDataSouce { get { return _searchItemDataSouce; } set { _searchItemDataSouce = value; RaisePropertyChanged("SearchItemDataSouce"); } }

        /// <summary>
        /// The try covers only the constructor body; an exception thrown by a sub view model's
        /// field initializer is not caught here.
        /// </summary>
        public InvoiceNotificationViewModel()
        {
            try
            {
                instance = this;
                // TabChanged runs before initColumnTemp, so the view and buttons are switched
                // before the list is refilled and any query runs.
                TabChanged();
                initColumnTemp();
            }
            catch (Exception err)
            {
                CommonFunctions.WriteExceptionLog(err, "InvoiceNewViewModel()");//添加异常日志记录
            }
        }

        /// <summary>
        /// The getter builds a new RelayCommand on each read. The command reads CheckedTable rather
        /// than its argument, so the new tab name must already be stored in CheckedTable before it
        /// runs. Unlike the constructor, it has no try/catch, so a parse or query exception
        /// propagates to the caller.
        /// </summary>
        public RelayCommand<RadioButton> CheckTableCommand
        {
            get
            {
                return new RelayCommand<RadioButton>(b =>
                     {
                         TabChanged();
                         initColumnTemp();
                     });
            }
        }

        /// <summary>
        /// Picks the sub view model and button set for the tab in CheckedTable. Example:
        /// "KPTZSHZCX" selects InvoiceNotificationHZQueryVM and its tag, leaves Refresh and Recover
        /// visible, and collapses the other eight buttons.
        /// </summary>
        private void TabChanged()
        {
            // Enum.Parse is case-sensitive and throws ArgumentException for an unknown name. A
            // numeric string such as "2" parses to KPTZSHZTX. An undefined number such as "9"
            // parses without error but matches no case, so nothing is changed.
            TabItems th=(TabItems)Enum.Parse(typeof(TabItems),CheckedTable);
            switch (th)
            {
                // Refresh is visible on every tab. Of the remaining buttons, this tab shows only
                // Create Invoice.
                case TabItems.KPTZSSC:
                    CurrentSubViewModel = InvoiceNotificationCreateVM;
                    BtnRefreshVisibility = Visibility.Visible;
                    BtnAddVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    BtnDeleteVisibility = Visibility.Collapsed;
                    BtnExportVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                    BtnCreateInvoiceVisibility = Visibility.Visible;
                    BtnRecoverVisibility = Visibility.Collapsed;
                    BtnSendEmailVisibility = Visibility.Collapsed;
                    BtnWriteHzdVisibility = Visibility.Collapsed;
                    break;
                case TabItems.KPTZSCX:
                    CurrentSubViewModel = InvoiceNotificationQueryVM;
                    BtnRefreshVisibility = Visibility.Visible;
                    BtnAddVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    BtnDeleteVisibility = Visibility.Collapsed;
                    BtnExportVisibility = Visibility.Visible;
                    BtnImportVisibility = Visibility.Collapsed;
                    BtnCreateInvoiceVisibility = Visibility.Collapsed;
                    // The query tab holds no recover command (no piece writes one), so its recover button stays hidden.
                    BtnRecoverVisibility = Visibility.Collapsed;
                    BtnSendEmailVisibility = Visibility.Visible;
                    BtnWriteHzdVisibility = Visibility.Collapsed;
                    break;
                case TabItems.KPTZSHZTX:
                    CurrentSubViewModel = InvoiceNotificationHZWriteVM;
                    // The tab's Tag: the value its double-click opener reads for the notice rows (kp_tzd) it lists.
                    InvoiceNotificationHZWriteVM.SelectTag = "Kdtz";
                    BtnRefreshVisibility = Visibility.Visible;
                    BtnAddVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    BtnDeleteVisibility = Visibility.Collapsed;
                    BtnExportVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                    BtnCreateInvoiceVisibility = Visibility.Collapsed;
                    BtnRecoverVisibility = Visibility.Collapsed;
                    BtnSendEmailVisibility = Visibility.Collapsed;
                    BtnWriteHzdVisibility = Visibility.Visible;
                    break;
                case TabItems.KPTZSHZCX:
                    CurrentSubViewModel = InvoiceNotificationHZQueryVM;
                    // The tab's Tag: the value its add/modify/double-click opener reads for the summary rows (kp_hzd) it lists.
                    InvoiceNotificationHZQueryVM.SelectTag = "07";
                    BtnRefreshVisibility = Visibility.Visible;
                    BtnAddVisibility = Visibility.Collapsed;
                    BtnModifyVisibility = Visibility.Collapsed;
                    BtnDeleteVisibility = Visibility.Collapsed;
                    BtnExportVisibility = Visibility.Collapsed;
                    BtnImportVisibility = Visibility.Collapsed;
                    BtnCreateInvoiceVisibility = Visibility.Collapsed;
                    BtnRecoverVisibility = Visibility.Visible;
                    BtnSendEmailVisibility = Visibility.Collapsed;
                    BtnWriteHzdVisibility = Visibility.Collapsed;
                    break;
                // The only tab that shows Add, Modify, Delete and Import, along with Refresh and
                // Export.
                case TabItems.GHSXX:
                    CurrentSubViewModel = InvoiceNotificationGhsVM;
                    // The tab's Tag: the value its modify/double-click opener reads for the supplier rows (ghs) it lists.
                    InvoiceNotificationGhsVM.SelectTag = "供货商修改";
                    BtnRefreshVisibility = Visibility.Visible;
                    BtnAddVisibility = Visibility.Visible;
                    BtnModifyVisibility = Visibility.Visible;
                    BtnDeleteVisibility = Visibility.Visible;
                    BtnExportVisibility = Visibility.Visible;
                    BtnImportVisibility = Visibility.Visible;
                    BtnCreateInvoiceVisibility = Visibility.Collapsed;
                    BtnRecoverVisibility = Visibility.Collapsed;
                    BtnSendEmailVisibility = Visibility.Collapsed;
                    BtnWriteHzdVisibility = Visibility.Collapsed;
                    break;
            }
            
        }

        /// <summary>
        /// Refills the shared option list for the current tab and points the tab's sub view model
        /// at the first option. The option counts are 3, 4, 3, 6 and 2 in enum order. Whether it
        /// queries depends on the tab: KPTZSSC never queries, KPTZSCX and both HZ tabs query on
        /// every visit, and GHSXX queries only on its first visit.
        /// </summary>
        private void initColumnTemp()
        {
            // Clearing first keeps options from the previous tab out of the list. With an
            // undefined parsed value, the list is simply left empty.
            SearchItemDataSouce.Clear();
            TabItems th = (TabItems)Enum.Parse(typeof(TabItems), CheckedTable);
            switch (th)
            {
                case TabItems.KPTZSSC:
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "当前" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "最近一月" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "最近三月" });
                    // New ColumnTemp objects are created on every call, so each case reassigns
                    // SearchItem to index 0 of the fresh list; a SearchItem left over from an
                    // earlier visit would not be an item of the current list.
                    InvoiceNotificationCreateVM.SearchItem = SearchItemDataSouce[0];
                    break;
                case TabItems.KPTZSCX:
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "今年" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "最近三年" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "历史" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "所有" });
                    InvoiceNotificationQueryVM.SearchItem = SearchItemDataSouce[0];
                    // Queries on every visit and never touches IsFirstLoad, so each return to this
                    // tab reloads with the first option.
                    InvoiceNotificationQueryVM.QueryData();
                    break;
                case TabItems.KPTZSHZTX:
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "今年" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "最近三年" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "历史" });
                    InvoiceNotificationHZWriteVM.SearchItem = SearchItemDataSouce[0];
                    InvoiceNotificationHZWriteVM.QueryData();
                    // IsFirstLoad is cleared only after QueryData has run, so the query itself
                    // still sees the first-load state on the first visit. The flag does not
                    // prevent the query on later visits.
                    InvoiceNotificationHZWriteVM.IsFirstLoad = false;
                    break;
                case TabItems.KPTZSHZCX:
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "未开票" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "已开票" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "已取消" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "无需开票" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "今年" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "其他" });
                    // The first of the six options becomes the default filter each time this tab
                    // is opened.
                    InvoiceNotificationHZQueryVM.SearchItem = SearchItemDataSouce[0];
                    InvoiceNotificationHZQueryVM.QueryData();
                    InvoiceNotificationHZQueryVM.IsFirstLoad = false;
                    break;
                case TabItems.GHSXX:
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "启用" });
                    SearchItemDataSouce.Add(new ColumnTemp() { ColumnDate = " ", ColumnState = "停用" });
                    InvoiceNotificationGhsVM.SearchItem = SearchItemDataSouce[0];
                    // After the first visit, returning to this tab keeps the previously loaded
                    // rows, while SearchItem is still reset to the first option.
                    if (InvoiceNotificationGhsVM.IsFirstLoad)
                    {
                        InvoiceNotificationGhsVM.QueryData();
                        InvoiceNotificationGhsVM.IsFirstLoad = false;
                    }
                    break;
            }
        }

    }
}
