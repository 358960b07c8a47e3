using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using Entities;
using Entities.WM.RiskControlEntities;
using LannoRel.Model;
using SeldaLix;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the list members of the red-letter write tab (冲红发票选择) that its pieces use and
    /// none declares: the notice rows (DeclarationsCollection of .BindingProperties), the red-letter lines of the chosen notice
    /// (DeclarationsHzdCollection), the seller-invoice rows (DeclarationsFpDetailCollection), the invoice being
    /// written (DataEntity, a zzsfp) with its error flags (ErrorEntity), the ticked rows, the paging and the filter
    /// chips. Obfuscated names bound to the named ones: _declarationsCollectionBgd/_ishzdAllSelected = the backing fields of
    /// DeclarationsCollectionBgd/IshzdAllSelected, openQuantityByLineKey = the quantity still open per line key,
    /// noticeIdsForDetail = the notice ids gathered for the detail query, TomE68qJYY = the entered invoice is matched,
    /// entryIdFilterItem/supplierFilterItem/remarkFilterItem = the three filter chips, FilterChipItems = ListBoxItems,
    /// filterChipTags = the chips' tags, redLetterQueryArguments = the red-letter query arguments.
    /// </summary>
    public partial class InvoiceNotificationHZWriteViewModel
    {
        /// <summary>the tab's one instance (the VAT-invoice link dialog and the receipt dialog read it)</summary>
        public static InvoiceNotificationHZWriteViewModel instance;

        /// <summary>the red-letter write tab's toolbar (the parent shows refresh and write on this tab) and the grid's double-click (opens the notice dialog)</summary>
        public System.Windows.Input.ICommand BtnRefreshCommand { get { return new RelayCommand(QueryData); } }
        public System.Windows.Input.ICommand BtnWriteHzdCommand { get { return new RelayCommand(WriteHzfpAction); } }
        public System.Windows.Input.ICommand DataGridDoubleClickCommand { get { return new RelayCommand<ExCommandParameter>(DoubleClickOpenChildFormCommandFunction); } }

        protected readonly InvoiceDataLogic _bizDataLogic = new InvoiceDataLogic();

        public InvoiceNotificationHZWriteViewModel()
        {
            instance = this;
            InitData();
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        private void NotifyPropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> property)
        {
            RaisePropertyChanged(((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);
        }

        private ObservableCollection<kp_tzd_glxx> _declarationsCollectionBgd = new ObservableCollection<kp_tzd_glxx>();
        private bool _ishzdAllSelected;
        private Dictionary<string, decimal> openQuantityByLineKey = new Dictionary<string, decimal>();
        private string noticeIdsForDetail = string.Empty;
        private bool TomE68qJYY;
        private bool RoutedEvent;
        private string sqlWhere = string.Empty;
        private string _ErrorMessage;
        private bool requestSuccess;
        private HzWaitCodeWriteRuleViewModel hzWaitCodeWriteRuleViewModel;
        private List<string> filterChipTags = new List<string>();
        private readonly ListBoxItemClickWPF entryIdFilterItem = new ListBoxItemClickWPF { Tag = "EntryId" };
        private readonly ListBoxItemClickWPF supplierFilterItem = new ListBoxItemClickWPF { Tag = "Supplier" };
        private readonly ListBoxItemClickWPF remarkFilterItem = new ListBoxItemClickWPF { Tag = "Remark" };
        private IEnumerable<ListBoxItemClickWPF> FilterChipItems { get { return ListBoxItems; } }
        /// <summary>red-letter query arguments (column → value)</summary>
        private Dictionary<string, string> redLetterQueryArguments = new Dictionary<string, string>();
        /// <summary>query conditions of the tab (column → value)</summary>
        public Dictionary<string, string> QueryDic = new Dictionary<string, string>();
        /// <summary>the filterable columns (name → caption)</summary>
        public Dictionary<string, string> QueryColumns = new Dictionary<string, string>();
        /// <summary>the list's columns (binding → caption)</summary>
        public Dictionary<string, string> DeclarationColumns = new Dictionary<string, string>();
        /// <summary>the entity description (column → its attributes)</summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>ticked red-letter lines</summary>
        public Dictionary<string, ParentClass> SelectedhzdDC = new Dictionary<string, ParentClass>();
        /// <summary>the red-letter lines of the ticked notices</summary>
        public List<kp_tzd_glxx> DeclarationsSelectedhzdDC = new List<kp_tzd_glxx>();
        /// <summary>the invoice lines chosen for the red-letter rule dialog</summary>
        public ObservableCollection<HzWaitCodeLine> oDataDetailsCollection = new ObservableCollection<HzWaitCodeLine>();
        /// <summary>the red-letter kind handed to the rule dialog</summary>
        private string sooHZ = HZDType.hzd;
        public string Kphzd_no;
        public string Kptzs_no;
        public string Kptzs_id;

        public TheCurrentEntityType TheCurrentEntityType { get; set; }

        ObservableCollection<DataGridColumn> _gridColumnsCollection = new ObservableCollection<DataGridColumn>();
        public ObservableCollection<DataGridColumn> GridColumnsCollection { get { return _gridColumnsCollection; } set { _gridColumnsCollection = value; RaisePropertyChanged("GridColumnsCollection"); } }

        ParentClass _asEntity = new kp_tzd();
        /// <summary>the row type the list shows (the focused row); the notices (kp_tzd), as the list query and the double-click opener read them</summary>
        public ParentClass AsEntity { get { return _asEntity; } set { _asEntity = value; RaisePropertyChanged("AsEntity"); } }

        ParentClass _selectItem;
        public ParentClass SelectItem { get { return _selectItem; } set { _selectItem = value; RaisePropertyChanged("SelectItem"); } }

        object _selectTag = "1";
        public object SelectTag { get { return _selectTag; } set { _selectTag = value; RaisePropertyChanged("SelectTag"); } }

        kp_tzd_glxx _selectItemKp_tzd;
        /// <summary>the red-letter line being edited</summary>
        public kp_tzd_glxx SelectItemKp_tzd { get { return _selectItemKp_tzd; } set { _selectItemKp_tzd = value; RaisePropertyChanged("SelectItemKp_tzd"); } }

        zzsfp _dataEntity = new zzsfp();
        /// <summary>the invoice being written</summary>
        public zzsfp DataEntity { get { return _dataEntity; } set { _dataEntity = value; RaisePropertyChanged("DataEntity"); } }

        AddedValueTaxInvoiceEntity _errorEntity = new AddedValueTaxInvoiceEntity();
        /// <summary>the invoice's error flags</summary>
        public AddedValueTaxInvoiceEntity ErrorEntity { get { return _errorEntity; } set { _errorEntity = value; RaisePropertyChanged("ErrorEntity"); } }

        ObservableCollection<kp_tzd_glxx> _declarationsHzdCollection = new ObservableCollection<kp_tzd_glxx>();
        public ObservableCollection<kp_tzd_glxx> DeclarationsHzdCollection { get { return _declarationsHzdCollection; } set { _declarationsHzdCollection = value; RaisePropertyChanged("DeclarationsHzdCollection"); } }

        ObservableCollection<FpDetailInfo> _declarationsFpDetailCollection = new ObservableCollection<FpDetailInfo>();
        public ObservableCollection<FpDetailInfo> DeclarationsFpDetailCollection { get { return _declarationsFpDetailCollection; } set { _declarationsFpDetailCollection = value; RaisePropertyChanged("DeclarationsFpDetailCollection"); } }

        FpDetailInfo _selectFpDetailItem;
        public FpDetailInfo SelectFpDetailItem { get { return _selectFpDetailItem; } set { _selectFpDetailItem = value; RaisePropertyChanged("SelectFpDetailItem"); } }

        ObservableCollection<ListBoxItemClickWPF> _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems { get { return _listBoxItems; } set { _listBoxItems = value; RaisePropertyChanged("ListBoxItems"); } }

        Visibility _emptyFilterVisibility = Visibility.Collapsed;
        public Visibility EmptyFilterVisibility { get { return _emptyFilterVisibility; } set { _emptyFilterVisibility = value; RaisePropertyChanged("EmptyFilterVisibility"); } }

        bool _isAllSelected;
        public bool IsAllSelected { get { return _isAllSelected; } set { _isAllSelected = value; RaisePropertyChanged("IsAllSelected"); } }

        bool _isBusy;
        public bool IsBusy { get { return _isBusy; } set { _isBusy = value; RaisePropertyChanged("IsBusy"); } }

        bool _flyoutWriteHzd;
        /// <summary>the write panel is open</summary>
        public bool FlyoutWriteHzd { get { return _flyoutWriteHzd; } set { _flyoutWriteHzd = value; RaisePropertyChanged("FlyoutWriteHzd"); } }

        string _queryContent;
        public string QueryContent { get { return _queryContent; } set { _queryContent = value; RaisePropertyChanged("QueryContent"); } }

        /// <summary>the parent clears it after the tab's first query (InvoiceNotificationViewModel)</summary>
        public bool IsFirstLoad = true;

        ColumnTemp _searchItem;
        public ColumnTemp SearchItem { get { return _searchItem; } set { _searchItem = value; RaisePropertyChanged("SearchItem"); } }

        string _noteText;
        /// <summary>the red-letter invoice's note (the seller invoices it reverses)</summary>
        public string NoteText { get { return _noteText; } set { _noteText = value; RaisePropertyChanged("NoteText"); } }

        int _pageSize = 200;
        public int PageSize { get { return _pageSize; } set { _pageSize = value; RaisePropertyChanged("PageSize"); } }

        int _pageCurrent = 1;
        public int PageCurrent { get { return _pageCurrent; } set { _pageCurrent = value; RaisePropertyChanged("PageCurrent"); } }

        decimal _sumJe, _sumSe, _jshjXx;
        string _jshjDx;
        public decimal Sum_je { get { return _sumJe; } set { _sumJe = value; RaisePropertyChanged("Sum_je"); } }
        public decimal Sum_se { get { return _sumSe; } set { _sumSe = value; RaisePropertyChanged("Sum_se"); } }
        /// <summary>价税合计 (小写)</summary>
        public decimal JshjXx { get { return _jshjXx; } set { _jshjXx = value; RaisePropertyChanged("JshjXx"); } }
        /// <summary>价税合计 (大写)</summary>
        public string JshjDx { get { return _jshjDx; } set { _jshjDx = value; RaisePropertyChanged("JshjDx"); } }

        /// <summary>deletes the chosen seller-invoice row</summary>
        public RelayCommand BtnDeleteFpCommand { get { return new RelayCommand(DeleteFpDetail); } }

        private void DeleteFpDetail()
        {
            if (SelectFpDetailItem == null)
            {
                return;
            }
            DeclarationsFpDetailCollection.Remove(SelectFpDetailItem);
            SelectFpDetailItem = DeclarationsFpDetailCollection.FirstOrDefault();
            RefreshFpDetail();
        }

        /// <summary>logs and shows a failed step</summary>
        private void ProcessErrorException(Exception ex, string step)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, step);
            MessageBox.Show(ex.Message, step);
        }

        private void ShowExceptionWPFMessageBoxHandler(Exception ex, string caption)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, caption);
            MessageBox.Show(ex.Message, caption);
        }

        /// <summary>the page of rows of the built query (the list query of .cs)</summary>
        private ObservableCollection<ParentClass> GetPageCollection(string condition, int pageSize, int currentPage, out int total)
        {
            return QueryDeclarationData(condition, pageSize, currentPage, out total);
        }

        private ObservableCollection<ParentClass> GetCollectionDataByIndex(string condition, int pageSize, int currentPage, out int total)
        {
            return GetPageCollection(condition, pageSize, currentPage, out total);
        }

        /// <summary>a loaded page to the list (on the UI thread)</summary>
        private void LoadPageData(ObservableCollection<ParentClass> page, int total)
        {
            DeclarationsCollection = page ?? new ObservableCollection<ParentClass>();
            NMax = total;
            SelectItem = DeclarationsCollection.FirstOrDefault();
            RaisePropertyChanged("NMax");
        }

        /// <summary>the red-letter lines of the chosen notice</summary>
        private void LoadSelectItem()
        {
            kp_tzd tzd = SelectItem as kp_tzd;
            if (tzd != null)
            {
                GetTzdData(tzd.kp_tzd_id);
            }
        }

        /// <summary>the list query off the UI thread (QueryData's worker)</summary>
        private void QueryPageInBackground()
        {
            int total;
            var page = GetPageCollection(InputCollection(), PageSize, PageCurrent, out total);
            Application.Current.Dispatcher.Invoke(new Action(() => LoadPageData(page, total)));
        }

        /// <summary>the totals of the red-letter lines again</summary>
        private void RefreshHzdSum()
        {
            CalcAmt();
        }

        /// <summary>the chosen seller invoice's lines again</summary>
        private void RefreshFpDetail()
        {
            GetFpDetailData();
        }

        /// <summary>the write and delete buttons follow the ticked rows</summary>
        private void SetBtnEnable()
        {
            RaisePropertyChanged("SelectedDC");
        }

        /// <summary>the ticked red-letter lines to the write list</summary>
        private void AddSelectedHzd()
        {
            foreach (var item in SelectedhzdDC.Values.OfType<kp_tzd_glxx>())
            {
                if (!DeclarationsSelectedhzdDC.Contains(item))
                {
                    DeclarationsSelectedhzdDC.Add(item);
                }
            }
        }

        /// <summary>the entered invoice matches the red-letter lines when its amount equals their total</summary>
        private bool MatchHzdData(out object result)
        {
            decimal total = DeclarationsHzdCollection.Sum(k => k.slgl_jshj);
            string text = DataEntity.DKJE == total ? string.Empty : string.Format("发票金额{0}与红字明细合计{1}不符", DataEntity.DKJE, total);
            result = text;
            return text.Length == 0;
        }

        /// <summary>the entered invoice checked before it goes into the seller-invoice rows: true (stop) when its code or
        /// number is missing or another row already holds the same code and number</summary>
        private bool ImportFpDetailTempratytMethod(out object errmsg)
        {
            errmsg = null;
            ErrorEntity.WarningFPdm = string.IsNullOrEmpty(DataEntity.fp_dm);
            ErrorEntity.WarningFPhm = string.IsNullOrEmpty(DataEntity.fp_hm);
            if (ErrorEntity.WarningFPdm || ErrorEntity.WarningFPhm)
            {
                errmsg = "请录入发票代码和发票号码";
            }
            else if (DeclarationsFpDetailCollection.Any(f => f != SelectFpDetailItem && f.fp_dm == DataEntity.fp_dm && f.fp_hm == DataEntity.fp_hm))
            {
                errmsg = "该发票已录入";
            }
            if (errmsg != null)
            {
                MessageBox.Show(errmsg.ToString());
                return true;
            }
            return false;
        }

        /// <summary>a seller-invoice row's share of a red-letter line: the line's notice quantity and what the row invoices of it</summary>
        private void SumHzdQnt(FpDetailInfo row, kp_tzd_glxx item, ref decimal totalQnt, ref decimal ykQnt)
        {
            if (row.glxxList == null)
            {
                return;
            }
            foreach (var line in row.glxxList.Where(l => l.GetKey() == item.GetKey()))
            {
                totalQnt = line.TZSL;
                ykQnt += line.XMSL;
            }
        }

        /// <summary>an edited field of the write panel to the chosen red-letter line</summary>
        private void UpdateTextValue(string field, string text)
        {
            if (SelectItemKp_tzd == null)
            {
                return;
            }
            var property = typeof(kp_tzd_glxx).GetProperty(field);
            if (property == null || !property.CanWrite)
            {
                return;
            }
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            property.SetValue(SelectItemKp_tzd, string.IsNullOrEmpty(text) ? null : Convert.ChangeType(text, type), null);
            CalcAmt();
        }

        /// <summary>the ticked rows' invoice data cleared after a red-letter invoice was made</summary>
        private void ClearInvoiceData(Dictionary<string, ParentClass> rows)
        {
            rows.Clear();
            InitData();
            ClearAmt();
        }

        /// <summary>the date chip removed: the date filter goes back to none</summary>
        private void DateStateChanged(Button button)
        {
            QueryDic.Remove(Convert.ToString(button.Tag));
        }

        /// <summary>every filter chip removed</summary>
        private void FilterClear()
        {
            ListBoxItems.Clear();
            QueryDic.Clear();
            EmptyFilterVisibility = Visibility.Collapsed;
        }

        /// <summary>the entity's columns dropped (before another entity is shown)</summary>
        private void ClearEntityColumns(string entityType)
        {
            DeclarationColumns.Clear();
            GridColumnsCollection.Clear();
        }

        private void ClearFilterAndQuery()
        {
            FilterClear();
            QueryData();
        }

        /// <summary>the list's columns from the entity description</summary>
        private void InitDeclarationColumns()
        {
            if (DeclarationColumns.Count > 0)
            {
                return;
            }
            foreach (var item in EntityAttribute.Values.Where(t => t.ContainsKey("Name") && t.ContainsKey("DisplayName")))
            {
                DeclarationColumns[item["Name"]] = item["DisplayName"];
            }
        }

        private void CallAddMarkTotal(kp_tzd_glxx line)
        {
            AddMarkTotal(line);
        }

        private void CallGroupFPInfo()
        {
            GroupFPInfo();
        }

        private void CallSelectDataAgian()
        {
            SelectDataAgian();
        }

        private void CallInitData()
        {
            InitData();
        }

        private void ClearCheckBoxAndFirstPage()
        {
            ClearCheckBox();
            PageCurrent = 1;
        }

        private void SelectAllHzdByFlag()
        {
            IfAllhzdSelectMethod(IshzdAllSelected);
        }

        private void CallUpdateHzdAllSelectedState(ExCommandParameter param)
        {
            UpdateHzdAllSelectedState();
        }

        private void CallSelectAllHzdByFlag()
        {
            SelectAllHzdByFlag();
        }

        private static object UkeyOf(kp_tzd_glxx b)
        {
            return b.UKEY ?? string.Empty;
        }

        private static decimal DeclQtyOf(kp_tzd_glxx b)
        {
            return b.Decl_qty;
        }

        private static void SetSlglJe(kp_tzd_glxx b, decimal value)
        {
            b.slgl_je = value;
        }

        private static void SetSlglSe(kp_tzd_glxx b, decimal value)
        {
            b.slgl_se = value;
        }

        private static void SetSlglJshj(kp_tzd_glxx b, decimal value)
        {
            b.slgl_jshj = value;
        }

        private static void SetXmsl(kp_tzd_glxx b, decimal value)
        {
            b.XMSL = value;
        }

        private static object XsfpIdOf(object b)
        {
            return ((kp_tzd_glxx)b).XSFPID;
        }
    }

    /// <summary>a line offered to the red-letter rule dialog</summary>
    public class HzWaitCodeLine
    {
        public bool selected { get; set; }
        public decimal invatotal { get; set; }
    }

    /// <summary>red-letter kinds</summary>
    public static class HZDType
    {
        public const string hzd = "hzd";
    }
}
