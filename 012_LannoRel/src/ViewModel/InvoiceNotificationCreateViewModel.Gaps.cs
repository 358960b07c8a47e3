using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.WPFControl;
using Entities;
using Entities.WM.RiskControlEntities;
using SeldaLix;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the list members of the invoicing-notice create tab (开票通知书生成) that its
    /// pieces use and none declares: the notice source rows (kp_tzd_ghs, filtered by the tab's period and filter
    /// chips), the page of detail rows made from them (LoadNoticelData), the ticked rows by key, the rows to
    /// invoice (KpTzdData) and the per-declaration quantity sums. Obfuscated names bound to the named ones:
    /// CallGetPageCollection = GetPageCollection (the page query), CallRefreshSelectedItems = RefreshSelectedItems (after a load).
    /// </summary>
    public partial class InvoiceNotificationCreateViewModel
    {
        public static InvoiceNotificationCreateViewModel instance;

        /// <summary>the notice tab's toolbar (the parent shows refresh and create on this tab): refresh reloads (UpdateStatus), create makes the notices of the ticked rows (doCreate)</summary>
        public System.Windows.Input.ICommand BtnRefreshCommand { get { return new ElraDor.Helper.RelayCommand(UpdateStatus); } }
        public System.Windows.Input.ICommand BtnCreateInvoiceCommand { get { return new ElraDor.Helper.RelayCommand(doCreate); } }
        /// <summary>a row's tick box changed (the grid's SourceUpdated): OnCheckBoxChanged keeps the ticked rows</summary>
        public ElraDor.Helper.RelayCommand<ElraDor.Interactivity.ExCommandParameter> DataGridDeclaration_SourceUpdated { get { return new ElraDor.Helper.RelayCommand<ElraDor.Interactivity.ExCommandParameter>(OnCheckBoxChanged); } }

        protected readonly InvoiceDataLogic _bizDataLogic = new InvoiceDataLogic();

        /// <summary>ticked rows by key</summary>
        public Dictionary<string, ParentClass> SelectedDC = new Dictionary<string, ParentClass>();

        /// <summary>the rows to invoice (detail rows made from the notice source rows)</summary>
        public ObservableCollection<kp_tzd_glxx> KpTzdData = new ObservableCollection<kp_tzd_glxx>();

        /// <summary>summed quantity of the ticked rows per declaration number</summary>
        public Dictionary<string, decimal> Bgd_noSumQnt = new Dictionary<string, decimal>();

        public bool IsFirstLoad = true;

        public InvoiceNotificationCreateViewModel()
        {
            instance = this;
        }

        ObservableCollection<ParentClass> _declarationsCollection = new ObservableCollection<ParentClass>();
        public ObservableCollection<ParentClass> DeclarationsCollection
        {
            get { return _declarationsCollection; }
            set { _declarationsCollection = value; RaisePropertyChanged("DeclarationsCollection"); }
        }

        ParentClass _selectItem;
        public ParentClass SelectItem { get { return _selectItem; } set { _selectItem = value; RaisePropertyChanged("SelectItem"); } }

        kp_tzd_glxx _selectItemKp_tzd;
        /// <summary>the detail row being edited</summary>
        public kp_tzd_glxx SelectItemKp_tzd { get { return _selectItemKp_tzd; } set { _selectItemKp_tzd = value; RaisePropertyChanged("SelectItemKp_tzd"); } }

        kp_tzd_glxx _bottomCollectionSelectedItemGhs;
        /// <summary>the goods row chosen in the create panel</summary>
        public kp_tzd_glxx BottomCollectionSelectedItemGhs { get { return _bottomCollectionSelectedItemGhs; } set { _bottomCollectionSelectedItemGhs = value; RaisePropertyChanged("BottomCollectionSelectedItemGhs"); } }

        object _selectTag = "1";
        public object SelectTag { get { return _selectTag; } set { _selectTag = value; RaisePropertyChanged("SelectTag"); } }

        bool _waitImg;
        public bool WaitImg { get { return _waitImg; } set { _waitImg = value; RaisePropertyChanged("WaitImg"); } }

        bool _flyoutCreateInvoice;
        /// <summary>the create panel is open</summary>
        public bool FlyoutCreateInvoice { get { return _flyoutCreateInvoice; } set { _flyoutCreateInvoice = value; RaisePropertyChanged("FlyoutCreateInvoice"); } }

        /// <summary>opens the create panel</summary>
        private Action FlyoutCreateCommand { get { return () => FlyoutCreateInvoice = true; } }

        int _pageSize = 200;
        public int PageSize { get { return _pageSize; } set { _pageSize = value; RaisePropertyChanged("PageSize"); } }

        int _pageCurrent = 1;
        public int PageCurrent { get { return _pageCurrent; } set { _pageCurrent = value; RaisePropertyChanged("PageCurrent"); } }

        int _nMax;
        /// <summary>record count (the pager's maximum)</summary>
        public int NMax { get { return _nMax; } set { _nMax = value; RaisePropertyChanged("NMax"); } }

        ColumnTemp _searchItem;
        /// <summary>the period chosen (当前 / 最近一月 / 最近三月)</summary>
        public ColumnTemp SearchItem { get { return _searchItem; } set { _searchItem = value; RaisePropertyChanged("SearchItem"); } }

        ObservableCollection<ListBoxItemClickWPF> _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems { get { return _listBoxItems; } set { _listBoxItems = value; RaisePropertyChanged("ListBoxItems"); } }

        Visibility _emptyFilterVisibility = Visibility.Collapsed;
        public Visibility EmptyFilterVisibility { get { return _emptyFilterVisibility; } set { _emptyFilterVisibility = value; RaisePropertyChanged("EmptyFilterVisibility"); } }

        /// <summary>a row's key</summary>
        private object GetEntityValue(ParentClass item)
        {
            return item.GetPrimaryKeyValue();
        }

        /// <summary>the notice source rows of the chosen period whose numbers or names hold every filter chip's text</summary>
        public IList<Kp_Tzd_Ghs> InputCollection()
        {
            IEnumerable<Kp_Tzd_Ghs> rows = _bizDataLogic.GetTableInfo<Kp_Tzd_Ghs>("kp_tzd_ghs");
            string period = SearchItem == null ? null : SearchItem.ColumnState;
            int months = period == "最近一月" ? 1 : period == "最近三月" ? 3 : 0;
            if (months > 0)
            {
                DateTime from = DateTime.Today.AddMonths(-months);
                rows = rows.Where(r => ETRIMP_Common.CommonFunctions.ToDate(r.InVoice_Date) >= from);
            }
            foreach (string text in ListBoxItems.Select(b => b.ShowText).Where(t => !string.IsNullOrEmpty(t)))
            {
                rows = rows.Where(r => (r.Doc_No ?? "").Contains(text) || (r.Bill_No ?? "").Contains(text)
                    || (r.InVoice_No ?? "").Contains(text) || (r.Item_Name ?? "").Contains(text));
            }
            return rows.ToList();
        }

        /// <summary>one page of detail rows made from the source rows; total = the source row count</summary>
        private ObservableCollection<ParentClass> GetPageCollection(IList<Kp_Tzd_Ghs> list, int pageSize, int currentPage, out int total)
        {
            var page = list.Skip(Math.Max(currentPage - 1, 0) * pageSize).Take(pageSize).ToList();
            int made;
            var rows = LoadNoticelData(page, list.Count, currentPage, out made);
            total = list.Count;
            return rows;
        }

        private ObservableCollection<ParentClass> CallGetPageCollection(IList<Kp_Tzd_Ghs> list, int pageSize, int currentPage, out int total)
        {
            return GetPageCollection(list, pageSize, currentPage, out total);
        }

        /// <summary>loads the current page off the UI thread</summary>
        public void QueryData()
        {
            Task.Factory.StartNew(LoadPageData);
        }

        /// <summary>reloads from the first page (after a VAT invoice was linked)</summary>
        public void Refresh(bool isSelected)
        {
            PageCurrent = 1;
            Task.Factory.StartNew(() => SearchClick(isSelected));
        }

        private void InitQuery()
        {
            PageCurrent = 1;
            ClearCheckBox();
        }

        public void ClearCheckBox()
        {
            SelectedDC.Clear();
            foreach (var item in DeclarationsCollection)
            {
                item.Selected = false;
            }
            Bgd_noSumQnt.Clear();
        }

        private void BlankWhereCriteriaList(ObservableCollection<ListBoxItemClickWPF> items)
        {
            items.Clear();
        }

        /// <summary>page number and record count to the view (当前页码和总页码到视图)</summary>
        private void ModifyViewData()
        {
            RaisePropertyChanged("PageCurrent");
            RaisePropertyChanged("NMax");
        }

        /// <summary>the per-declaration quantity sums of the ticked detail rows</summary>
        private void RefreshSelectedItems()
        {
            Bgd_noSumQnt = SelectedDC.Values.OfType<kp_tzd_glxx>()
                .GroupBy(r => r.bgd_no ?? string.Empty)
                .ToDictionary(g => g.Key, g => g.Sum(r => r.sl));
        }

        private void CallRefreshSelectedItems()
        {
            RefreshSelectedItems();
        }

        /// <summary>the edited field's value goes to the other rows to invoice of the same declaration</summary>
        private void NoticeSync(string field, string text)
        {
            PropertyInfo property = typeof(kp_tzd_glxx).GetProperty(field);
            if (property == null || !property.CanWrite || SelectItemKp_tzd == null)
            {
                return;
            }
            object value = property.GetValue(SelectItemKp_tzd, null);
            foreach (var row in KpTzdData.Where(r => r != SelectItemKp_tzd && r.bgd_no == SelectItemKp_tzd.bgd_no))
            {
                property.SetValue(row, value, null);
            }
        }

        /// <summary>each row's taxable total = price × quantity</summary>
        private void CalcAmt()
        {
            foreach (var row in KpTzdData)
            {
                row.yshj = Math.Round(row.hsdj * row.sl, 2);
            }
            RefreshSelectedItems();
        }

        /// <summary>the rows to invoice are saved into kp_tzd_glxx (the table's columns only)</summary>
        private void SaveNotification()
        {
            List<string> columns = _bizDataLogic.GetTableColNames("kp_tzd_glxx");
            foreach (var row in KpTzdData)
            {
                var dic = new Dictionary<string, object>();
                foreach (PropertyInfo property in typeof(kp_tzd_glxx).GetProperties())
                {
                    if (columns.Any(c => string.Equals(c, property.Name, StringComparison.OrdinalIgnoreCase)) && property.GetIndexParameters().Length == 0)
                    {
                        dic[property.Name] = property.GetValue(row, null);
                    }
                }
                _bizDataLogic.InsertData(dic, "kp_tzd_glxx");
            }
            KpTzdData.Clear();
        }
    }

    internal static class CommonConstant
    {
        /// <summary>the date format the notice pieces write dates in</summary>
        internal const string ConstDateFormat = "yyyy-MM-dd";
    }
}
