/*
 * Drives a paged, filterable WPF grid of batch document invoices. Filter chips in ListBoxItems are
 * turned by InputCollection into a WHERE string, and QueryData hands it to a background task that
 * fetches one page through InvoiceDataLogic and copies it into FpdCollection on the dispatcher,
 * with WaitImg set around each fetch. Row check marks are tracked across pages in SelectedDC,
 * keyed by jhfpd_ID, re-applied after every page load and summed up in IsAllSelected. Every filter
 * change clears the check marks and returns to page 1 through f_refresh. Edit and insert open a
 * modal editor window, and RefreshCollection puts a saved entity back into the grid and the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;
using EvmeBex;
using WelveLio;
using SeldaLix;
using CylaVio;
using Entities.InvoiceEntities;
using MahApps.Metro.Controls;
using System.Windows.Data;
using ElraDor.Interactivity;


namespace LannoRel.ViewModel
{
    /// <summary>
    /// Exposes bound properties and commands. Most setters raise PropertyChanged with the property
    /// name as a string, so renaming a property means renaming that string too.
    /// </summary>
    public class BatchDocumentsViewModel : ObservableObject
    {
        /// <summary>
        /// Points at the most recently constructed instance. It is assigned only after InitLoad has
        /// already started the first query, so during the constructor it still holds the earlier
        /// instance or null.
        /// </summary>
        public static BatchDocumentsViewModel instance;

        /// <summary>
        /// One data logic object serves both the page queries and the select-all query.
        /// </summary>
        readonly InvoiceDataLogic _dataLogic = new InvoiceDataLogic();

        private ObservableCollection<BatchDocumentsInvoice> _fpdCollection = new ObservableCollection<BatchDocumentsInvoice>();
        private BatchDocumentsInvoice _selectedItem;

        /// <summary>
        /// Check marks keyed by jhfpd_ID. Unlike FpdCollection it outlives page changes, so rows
        /// ticked on one page are ticked again when that page is loaded later.
        /// </summary>
        private Dictionary<string, BatchDocumentsInvoice> _selectedDC = new Dictionary<string, BatchDocumentsInvoice>();

        bool _isAllSelected;


        #region Sort
        /// <summary>
        /// Default sort list, passed to the query as a single comma-separated entry.
        /// QueryData(true) restores it, while paging and column sorting call QueryData(false) to
        /// keep the current sort.
        /// </summary>
        private string _jianDan = "CustomsDeclarationList.DeclarationDate,CustomsDeclarationList.DeclarationNumber,CustomsDeclarationList.DeclarationItemNumber";
        private string _declarationSortting;
        /// <summary>
        /// Flips on every column sort click and decides the arrow shown after the query starts.
        /// </summary>
        public bool IsSort;
        #endregion

        private bool _waitImg;

        /// <summary>
        /// The three filter chips are reused. Each kind appears at most once in ListBoxItems, and a
        /// new choice only rewrites its ShowText; the text before the colon is what InputCollection
        /// matches on.
        /// </summary>
        ListBoxItemClickWPF item_日期1 = new ListBoxItemClickWPF("常用日期");
        ListBoxItemClickWPF item_日期2 = new ListBoxItemClickWPF("日期类型");
        ListBoxItemClickWPF item_状态 = new ListBoxItemClickWPF("状态");

        /// <summary>
        /// The first page is requested here, so building this object already starts a background
        /// query.
        /// </summary>
        public BatchDocumentsViewModel()
        {
            InitLoad();
            instance = this;
        }

        #region Properties

        public ObservableCollection<BatchDocumentsInvoice> FpdCollection
        {
            get { return _fpdCollection; }
            set
            {
                _fpdCollection = value;
                RaisePropertyChanged("FpdCollection");
            }
        }

        public BatchDocumentsInvoice SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// 点击标题中的全选CheckBox时选中的数据
        /// </summary>
        public Dictionary<string, BatchDocumentsInvoice> SelectedDC
        {
            get { return _selectedDC; }
            set { _selectedDC = value; }
        }

        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {

                _isAllSelected = value;
                    RaisePropertyChanged("IsAllSelected");            
            }
        }

        public string DeclarationSorting
        {
            get { return _declarationSortting; }
            set { _declarationSortting = value; }
        }
        #endregion
        #region New Propertie


        /// <summary>
        /// Fixed table name passed to every page and select-all query.
        /// </summary>
        public string tabName
        {
            get { return "BatchDocumentsInvoice"; }
        }

        /// <summary>
        /// 等待动画
        /// </summary>
        public bool WaitImg
        {
            get { return _waitImg; }
            set
            {
                _waitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        #region 过滤条件

        /// <summary>
        /// 创建月份数
        /// </summary>
        private ObservableCollection<string> _Monthes;

        /// <summary>
        /// Rebuilt on every read, from the current month down to 1 as N月, with 本年 last; in March,
        /// for example, the list is 3月, 2月, 1月, 本年. A value given to the setter is cleared and
        /// refilled on the next read.
        /// </summary>
        public ObservableCollection<string> Monthes
        {
            get
            {
                if (_Monthes == null)
                    _Monthes = new ObservableCollection<string>();
                else
                    _Monthes.Clear();
                int currMonthes = DateTime.Now.Month;

                for (int i = currMonthes; i >= 0; i--)
                {
                    if (i == 0)
                    {
                        _Monthes.Add("本年");
                    }
                    else
                    {
                        _Monthes.Add(i + "月");
                    }
                }

                return _Monthes;
            }
            set
            {
                _Monthes = value;
                RaisePropertyChanged("Monthes");

            }
        }

        private ObservableCollection<ListBoxItemClickWPF> _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();

        /// <summary>
        /// Active filter chips. InputCollection reads them to build the query condition, and
        /// EmptyFilterVisibility is kept Visible whenever the list is not empty.
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return _listBoxItems; }
            set { _listBoxItems = value; }
        }

        /// <summary>
        /// Hidden rather than Collapsed, so the clear-all link keeps its layout space while no chip
        /// exists.
        /// </summary>
        private Visibility _emptyFilterVisibility = Visibility.Hidden;

        public Visibility EmptyFilterVisibility
        {
            get { return _emptyFilterVisibility; }
            set
            {
                _emptyFilterVisibility = value;
                RaisePropertyChanged("EmptyFilterVisibility");
            }
        }

        private List<TextBlock> _KprqListBox = new List<TextBlock>();

        /// <summary>
        /// Built once, on first read, from Monthes; later reads return the same TextBlocks, so the
        /// labels do not follow a month change while this object lives. Clicking a block adds or
        /// rewrites the 常用日期 chip.
        /// </summary>
        public List<TextBlock> KprqListBox
        {
            get
            {
                if (_KprqListBox.Count == 0)
                {
                    foreach (string _month in Monthes)
                    {
                        TextBlock textBlock = new TextBlock();
                        textBlock.MouseLeftButtonDown += TextBlock_PrMouseLeftButtonDown;
                        textBlock.Text = _month;
                        _KprqListBox.Add(textBlock);
                    }
                }

                return _KprqListBox;
            }
            set
            {
                _KprqListBox = value;
                RaisePropertyChanged("KprqListBox");
            }
        }

        /// <summary>
        /// -1 means nothing is selected in the bound list. Removing a chip or clearing all filters
        /// resets these indexes to -1.
        /// </summary>
        private int _listBoxDateItemIndex = -1;

        public int ListBoxDateItemIndex
        {
            get { return _listBoxDateItemIndex; }
            set
            {
                _listBoxDateItemIndex = value;
                RaisePropertyChanged("ListBoxDateItemIndex");
            }
        }

        private int _listBoxStateItemIndex = -1;

        public int ListBoxStateItemIndex
        {
            get { return _listBoxStateItemIndex; }
            set
            {
                _listBoxStateItemIndex = value;
                RaisePropertyChanged("ListBoxStateItemIndex");
            }
        }

        #endregion

        #region 分页

        /// <summary>
        /// Pages are 1-based, and f_refresh always goes back to page 1.
        /// </summary>
        private int _pageCurrent = 1;
        private int _pageSize = 200;
        /// <summary>
        /// Total count reported by the last page query and written from the background task.
        /// Select-all uses it as the page size so that every matching row comes back in one
        /// request.
        /// </summary>
        private int _nMax;

        private IList<int> _pageSizeList = new List<int>();

        public int PageCurrent
        {
            get { return _pageCurrent; }
            set
            {
                _pageCurrent = value;
                RaisePropertyChanged("PageCurrent");
            }
        }

        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                RaisePropertyChanged("PageSize");
            }
        }
        public int NMax
        {
            get { return _nMax; }
            set
            {
                _nMax = value;
                RaisePropertyChanged("NMax");
            }
        }

        /// <summary>
        /// Filled lazily with the fixed choices 50 to 500, which include the default page size of
        /// 200.
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                if (_pageSizeList.Count == 0)
                {
                    _pageSizeList.Add(50);
                    _pageSizeList.Add(100);
                    _pageSizeList.Add(200);
                    _pageSizeList.Add(300);
                    _pageSizeList.Add(500);
                }
                return _pageSizeList;
            }
            set
            {
                _pageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
        }

        #endregion
        private string _queryInvoiceNo;
        /// <summary>
        /// Search text bound to the input box. _btnInvoiceQuery_Click turns it into the 状态 chip and
        /// then empties it.
        /// </summary>
        public string QueryInvoiceNo
        {
            get { return _queryInvoiceNo; }
            set
            {
                _queryInvoiceNo = value;
                RaisePropertyChanged("QueryInvoiceNo");
            }
        }

        private Dictionary<string, string> _columnsCollection = new Dictionary<string, string>();

        /// <summary>
        /// Maps PropertyName to Describe for the BatchDocuments entity, keeping only entries whose
        /// CustomerFlag equals N; AdvancedFilter uses it to turn chip captions into columns.
        /// Loading is retried on each read while the map is still empty, and Dictionary.Add throws
        /// if two entries share a PropertyName.
        /// </summary>
        public Dictionary<string, string> ColumnsCollection
        {
            get
            {
                if (_columnsCollection.Count == 0)
                {
                    var entiDic = new InvoiceBizLogic().LoadEntitiesDictionary("BatchDocuments", "Describe");
                    if (entiDic != null)
                    {
                        foreach (var item in entiDic.Values.Where(b => b.ContainsKey("CustomerFlag")).Where(b => b["CustomerFlag"].Equals("N")))
                        {
                            _columnsCollection.Add(item["PropertyName"], item["Describe"]);
                        }
                    }

                }
                return _columnsCollection;
            }

        }

        #endregion

        /// <summary>
        /// All three chips share one remove handler, which tells them apart by the button Tag. The
        /// query runs last, and QueryData(true) sets the default sort.
        /// </summary>
        public void InitLoad()
        {
            item_日期1.RemoveClick += ItemDateOnRemoveClick;

            item_日期2.RemoveClick += ItemDateOnRemoveClick;

            item_状态.RemoveClick += ItemDateOnRemoveClick;
            QueryData(true);
        }

        #region Events

        /// <summary>
        /// Removes the clicked chip, resets the matching list index and requeries from page 1 with
        /// check marks cleared. Tag 日期类型 resets ListBoxStateItemIndex and 常用日期 resets
        /// ListBoxDateItemIndex; any other tag, such as 状态, leaves both. Errors, including a sender
        /// that is not a Button, are printed to the console and swallowed.
        /// </summary>
        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                var button = (Button)sender;

                ListBoxItems.Remove(listBoxItemClickWPF);

                if (button.Tag != null)
                {
                    if (button.Tag.ToString().Equals("日期类型"))
                    {
                        ListBoxStateItemIndex = -1;
                    }
                    else if (button.Tag.ToString().Equals("常用日期"))
                    {
                        ListBoxDateItemIndex = -1;
                    }
                }
                // The clear-all link stays visible only while at least one chip is left.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearCheckBox();
                f_refresh();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Click handler of the TextBlocks made by KprqListBox. Every label, 本年 included, becomes
        /// the 常用日期 chip and replaces any earlier month choice.
        /// </summary>
        private void TextBlock_PrMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var textBlock = (TextBlock)sender;

                item_日期1.ShowText = "常用日期:" + textBlock.Text;
                if (ListBoxItems.Contains(item_日期1) == false)
                {
                    ListBoxItems.Add(item_日期1);
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearCheckBox();
                f_refresh();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        #endregion

        /// <summary>
        /// Resets to page 1 before querying, so a new filter always starts from its first page; the
        /// default sort is restored as well.
        /// </summary>
        public void f_refresh()
        {
            this.PageCurrent = 1;
            this.QueryData(true);
        }

        /// <summary>
        /// When bl is true, fetches every row that matches the current filter in one request (page
        /// size NMax, page 1) on a background task and fills SelectedDC from it, so rows on pages
        /// not yet loaded count as selected too. When bl is false, SelectedDC is emptied at once.
        /// In both cases the rows on the current page are ticked or unticked immediately, before
        /// any background fetch ends.
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            if (bl)
            {
                // The condition is built here on the calling thread before the task starts, so it
                // reflects the chips as they were at click time.
                string condition = InputCollection();
                // Shows the wait animation and blocks until the dispatcher has run that setter,
                // then pauses 80 ms before the fetch starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true)).Wait();
                System.Threading.Thread.Sleep(80);
                Task.Factory.StartNew(() =>
                        {
                            int nMax;
                            var tempFpdCollection = QueryAll(condition, NMax, 1, out nMax);

                            // Cleared and refilled inside the task. Dictionary.Add throws on a
                            // repeated jhfpd_ID; the query groups by jhfpd_ID.
                            SelectedDC.Clear();

                            foreach (var item in tempFpdCollection)
                            {
                                SelectedDC.Add(item.jhfpd_ID, item);
                            }

                            Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                        });
            }
            else
            {
                SelectedDC.Clear();
            }

            FpdCollection.ToList().ForEach(p => p.Selected = bl);
        }

        /// <summary>
        /// 清空 SelectedDc、IsAllSelected
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A new dictionary replaces the old one instead of clearing it, so any code still
            // holding the old instance keeps its entries.
            SelectedDC = new Dictionary<string, BatchDocumentsInvoice>();
        }

        /// <summary>
        /// Sets the header check box from the current page only. It becomes true when every row is
        /// ticked and the page is not empty, and false when any row is unticked; an empty page
        /// leaves IsAllSelected unchanged.
        /// </summary>
        private void BtnIsAllSelected()
        {
            if (FpdCollection.Count(object1 => object1.Selected == false) == 0 && FpdCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (FpdCollection.Count(object1 => object1.Selected == false) > 0)
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// Empties the grid and builds the condition on the calling thread, then fetches the page
        /// on a background task. isDefault true resets the sort to the default list, while false
        /// keeps the sort last chosen by a column click. Exceptions inside the task are handled by
        /// QueryByCondition, not by this catch.
        /// </summary>
        public void QueryData(bool isDefault)
        {
            try
            {
                if (FpdCollection != null)
                {
                    FpdCollection.Clear();
                }

                if (isDefault)
                {
                    DeclarationSorting = _jianDan;
                }
                string conditon = InputCollection();

                Task.Factory.StartNew(() => QueryByCondition(conditon));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 通过模糊条件查询
        /// </summary>
        /// <param name="condition"></param>
        private void QueryByCondition(string condition)
        {
            int nmax = 0;
            try
            {
                // Runs on a worker thread. The wait flag is set through the dispatcher and waited
                // on, the page is loaded with the current PageSize and PageCurrent, and the
                // reported count is stored in NMax. On any exception the error is printed and the
                // wait flag is still turned off.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true)).Wait();
                QueryDeclarationExecute(condition, PageSize, PageCurrent, out nmax);

                NMax = nmax;
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
            }
        }

        /// <summary>
        /// Fetches one page grouped by jhfpd_ID and sorted by DeclarationSorting, then copies it
        /// into FpdCollection on the UI thread and selects its first row. displayCount receives the
        /// count reported by the data logic, and the caller stores it in NMax. Dispatcher.Invoke is
        /// synchronous, so the check marks below are restored only after the copy has finished.
        /// </summary>
        public void QueryDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            var tempCollection = new ObservableCollection<BatchDocumentsInvoice>
                                     (_dataLogic.GetBgdDataOnConditionGroupby<BatchDocumentsInvoice>(tabName,
                                                                                                     condition,
                                                                                                     "jhfpd_ID",
                                                                                                     pageSize,
                                                                                                     currentPage,
                                                                                                     out displayCount,
                                                                                                     new string[] { DeclarationSorting }));
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ETRIMP_BusinessLogic.DataGridQuickUpdate.CopyCollection(FpdCollection, tempCollection);
                if (FpdCollection.Count > 0)
                {
                    SelectedItem = FpdCollection.First();
                }
            }));

            // Rows whose jhfpd_ID is in SelectedDC are ticked again, so selections survive paging
            // and sorting. This runs on the calling thread, after the copy.
            List<BatchDocumentsInvoice> nowPageFpdCollection = FpdCollection.ToList();
            if (SelectedDC.Count > 0)
            {
                foreach (var item in nowPageFpdCollection)
                {
                    if (SelectedDC.Keys.Contains(item.jhfpd_ID))
                    {
                        item.Selected = true;
                    }
                }
            }

            BtnIsAllSelected();
        }

        /// <summary>
        /// Runs the same grouped, sorted query as QueryDeclarationExecute but returns the rows
        /// without touching FpdCollection. Select-all calls it with NMax as the page size to get
        /// every row.
        /// </summary>
        public ObservableCollection<BatchDocumentsInvoice> QueryAll(string condition, int pageSize, int currentPage, out int displayCount)
        {
            ObservableCollection<BatchDocumentsInvoice> collection = new ObservableCollection<BatchDocumentsInvoice>
                                                                         (_dataLogic.GetBgdDataOnConditionGroupby<BatchDocumentsInvoice>(tabName,
                                                                                                                                         condition,
                                                                                                                                         "jhfpd_ID",
                                                                                                                                         pageSize,
                                                                                                                                         currentPage,
                                                                                                                                         out displayCount,
                                                                                                                                         new string[] { DeclarationSorting }));
            return collection;
        }

        //查询条件集合
        #region 查询条件汇总

        public string InputCollection()
        {
            // Builds the WHERE text from the chips. 日期类型 and 常用日期 chips are translated here, and
            // each adds a trailing and. Every other caption, including one without a colon, is
            // left in itemList_array4 for AdvancedFilter.
            StringBuilder _condition = new StringBuilder();

            // Starts as every caption. Captions handled below are removed, and whatever remains
            // (for example the 状态 chip) goes to AdvancedFilter.
            var itemList_array4 = ListBoxItems.Select(b => b.ShowText).ToList();
            foreach (var listBoxItem in ListBoxItems)
            {
                string conditionItem = listBoxItem.ShowText;
                string[] str_arry = conditionItem.Split(new string[] { ":" }, StringSplitOptions.None);
                if (str_arry.Length <= 1)
                {
                    continue;
                }

                // 开票日期 keeps rows that have an fp_Date, and 申报日期 keeps rows without one.
                if (str_arry[0].Contains("日期类型"))
                {
                    _condition.Append(" (");
                    itemList_array4.Remove(conditionItem);
                    if (str_arry[1].Contains("开票日期"))
                    {
                        _condition.Append("fp_Date");
                        _condition.Append(" is not null");
                    }
                    else if (str_arry[1].Contains("申报日期"))
                    {
                        _condition.Append("fp_Date");
                        _condition.Append(" is null");
                    }
                    _condition.Append(") and");
                    continue;
                }

                if (str_arry[0].Contains("常用日期"))
                {
                    // Text after the colon that is longer than three characters is not treated as
                    // a month and stays in itemList_array4.
                    if (str_arry[1].Length > 3)
                    {
                        continue;
                    }
                    itemList_array4.Remove(conditionItem);

                    string year = DateTime.Now.Year.ToString();
                    if (str_arry[1] == "本年")
                    {
                        // 本年 covers the current year and the two years before it, compared as
                        // four-character year prefixes of the yyyymmdd text from style 112.
                        _condition.Append(" (convert(varchar(4),fp_Date,112) <= '" + year +
                                          "' and convert(varchar(4),fp_Date,112) >= '" + (Convert.ToInt16(year) - 2) + "')");
                    }
                    else
                    {
                        // 本月 maps to the current month number; other labels drop 月, so 3月 becomes
                        // 3.
                        string last_month = str_arry[1] == "本月"
                                                ? DateTime.Now.Month.ToString()
                                                : str_arry[1].Replace("月", "");
                        // Single-digit months are padded by putting the 0 after the year, so for
                        // month 3 the clause compares the six-character prefix with the year
                        // followed by 03. Months 10 to 12 are appended unchanged. Convert.ToInt32
                        // throws if the label is not a number.
                        if (Convert.ToInt32(last_month) < 10)
                        {
                            year = year + "0";
                        }
                        _condition.Append(" (convert(varchar(6),fp_Date,112) = '" + year + last_month + "')");
                    }
                    _condition.Append(" and");
                }
            }

            // Turns the remaining captions into clauses, with ColumnsCollection as the
            // caption-to-column map and in as the allowed operator list.
            string strWhere = ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols(
                    itemList_array4,
                ColumnsCollection,
                new string[] { "in" },
                null);
            // When AdvancedFilter returns text, it follows the trailing and. Otherwise that
            // trailing " and" (four characters) is cut off, so a lone 本年 chip yields just the
            // bracketed year test. If neither part produced text, an empty string is returned.
            if (strWhere.Length > 1)
            {
                _condition.Append(strWhere);
            }
            else if (_condition.Length > 3)
            {
                _condition.Remove(_condition.Length - 4, 4);
            }
            return _condition.ToString();
        }
        #endregion

        /// <summary>
        /// Puts an entity saved by the editor back into the grid. An empty keyValue means a new
        /// record: a copy is appended and selected, and NMax grows by one. Otherwise the row to
        /// replace is SelectedDC[keyValue] when checked rows exist and contain the key, and
        /// SelectedItem in all other cases.
        /// </summary>
        public void RefreshCollection(BatchDocumentsInvoice dataEntity, string keyValue)
        {
            BatchDocumentsInvoice baseEntity;
            bool isFind;

            ETRIMP_Common.CommonFunctions.SetDefultTimeToNull(dataEntity);

            if (string.IsNullOrEmpty(keyValue))
            {
                baseEntity = ETRIMP_Common.CommonFunctions.GetCopyObject(dataEntity);
                FpdCollection.Add(baseEntity);
                SelectedItem = baseEntity;
                NMax += 1;
                IsAllSelected = false;
                return;
            }

            isFind = false;
            // isFind decides whether the selection moves to dataEntity. With checked rows it moves
            // only when SelectedItem already has keyValue; without them it always moves. Example:
            // rows A and B checked, C selected, key B: B's row is replaced, SelectedDC[B] is
            // updated and ticked, and C stays selected.
            if (SelectedDC.Any())
            {
                baseEntity = SelectedDC.ContainsKey(keyValue) ? SelectedDC[keyValue] : SelectedItem;
                if (SelectedItem != null && SelectedItem.jhfpd_ID == keyValue)
                {
                    isFind = true;
                }
            }
            else
            {
                isFind = true;
                baseEntity = SelectedItem;
            }

            if (baseEntity == null)
            {
                return;
            }

            // Every grid row with the base row's jhfpd_ID is replaced, not just the first one.
            string baseKey = baseEntity.jhfpd_ID;
            int i = 0;
            while (i < FpdCollection.Count)
            {
                if (FpdCollection[i].jhfpd_ID.Equals(baseKey))
                {
                    FpdCollection[i] = dataEntity;
                }
                i++;
            }

            // Keeps the check mark and the SelectedDC entry pointing at the new object, since the
            // old one has left the grid.
            if (SelectedDC.ContainsKey(keyValue))
            {
                SelectedDC[keyValue] = dataEntity;
                dataEntity.Selected = true;
            }

            if (isFind)
            {
                SelectedItem = dataEntity;
            }
        }
        #region Commands

        private bool CanExecute()
        {
            return true;
        }

        #region Event

        /// <summary>
        /// Command getters build a new RelayCommand on every read and keep no state of their own.
        /// </summary>
        public ICommand PageCurrentChanged
        {
            get
            {
                return new RelayCommand(_PageCurrentChanged);
            }
        }

        /// <summary>
        /// Bound to the grid's Sorting event; the handler casts EventArgs to
        /// DataGridSortingEventArgs.
        /// </summary>
        public ICommand DataGridDeclaration_Sorting
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(_DeclarationGridDeclaration_Sorting);
            }
        }

        /// <summary>
        /// Bound to the grid's SourceUpdated event; the handler acts only when the source is a row
        /// CheckBox.
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get { return new RelayCommand<ExCommandParameter>(_DataGridDeclaration_SourceUpdated); }
        }

        public RelayCommand CheckAll
        {
            get { return new RelayCommand(CheckAllExecute); }
        }

        public ICommand DataInsertCommand
        {
            get
            {
                return new RelayCommand(_DataInsertCommand);
            }
        }

        /// <summary>
        /// Takes the DataGrid as parameter and opens the editor for its selected row. First the
        /// row's fp_flag is compared with the value freshly read for its item_no and zyfp_no; if
        /// the stored one is lower, editing is refused. A null fpFlag skips the check. Exceptions
        /// are written to the log with the caption 更新单据.
        /// </summary>
        public ICommand DataUpdateCommand
        {
            get
            {
                Action<DataGrid> action = (c) =>
                {
                    try
                    {
                        string lastKeyValue = string.Empty;
                        object selected = c.SelectedItem;
                        if (selected == null)
                        {
                            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "必须选择一条记录", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                            return;
                        }

                        var document = (BatchDocumentsInvoice)selected;
                        lastKeyValue = document.jhfpd_ID;
                        var dataLogic = new InvoiceDataLogic();
                        string fpFlag = dataLogic.Getfp_flag(document.item_no, document.zyfp_no);
                        if (fpFlag != null &&
                            CommonFunctions.ToDecimal(document.fp_flag.ToString()) < CommonFunctions.ToDecimal(fpFlag))
                        {
                            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, "当前单据已有更新版本，请刷新后再修改", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                            return;
                        }

                        // The editor window's DataContext is cast to BatchDocumentInsUpdVM. That
                        // object is given its window and put into edit mode for the selected key
                        // before the modal dialog opens, owned by the active window.
                        var wPF_Motify = new WPF_Motify();
                        wPF_Motify.IsAddIcoVisibility = Visibility.Collapsed;
                        var win = (BatchDocumentInsUpdVM)wPF_Motify.DataContext;
                        win.ThisWin = wPF_Motify;
                        win.Initial(false, lastKeyValue);
                        wPF_Motify.Owner = Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(b => b.IsActive);
                        wPF_Motify.ShowDialog();
                    }
                    catch (Exception EX)
                    {
                        CommonFunctions.WriteExceptionLog(EX, "更新单据");
                    }
                };
                return new RelayCommand<DataGrid>(action);

            }
        }

        public ICommand TextBlock_OnMouseLeftButtonDown
        {
            get { return new RelayCommand<ExCommandParameter>(_TextBlock_OnMouseLeftButtonDown); }
        }

        public ICommand EmptyFilter_OnMouseLeftButtonDown
        {
            get { return new RelayCommand(_EmptyFilter_OnMouseLeftButtonDown); }
        }

        public ICommand btnInvoiceQuery_Click
        {
            get { return new RelayCommand<ExCommandParameter>(_btnInvoiceQuery_Click); }
        }
        public ICommand BtnRefreshCommand
        {
            get { return new RelayCommand(_BtnRefreshCommand_Click); }
        }
        #endregion
        #region ICommands

        /// <summary>
        /// Opens the same editor in add mode. The current row's key is handed over as LastKeyValue
        /// before Initial runs, and Initial gets an empty key.
        /// </summary>
        private void _DataInsertCommand()
        {
            try
            {
                var wind = new WPF_Motify();
                wind.IsAddIcoVisibility = Visibility.Visible;
                var win = (BatchDocumentInsUpdVM)wind.DataContext;
                if (SelectedItem != null)
                {
                    win.LastKeyValue = SelectedItem.jhfpd_ID;
                }
                win.Initial(true, "");
                win.ThisWin = wind;
                wind.Owner = Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(b => b.IsActive);
                wind.ShowDialog();
            }
            catch (Exception EX)
            {
                CommonFunctions.WriteExceptionLog(EX, "更新单据");
            }
        }

        /// <summary>
        /// Requeries with the current sort and page number.
        /// </summary>
        private void _PageCurrentChanged()
        {
            this.QueryData(false);
        }

        /// <summary>
        /// Cycles the clicked column through ascending, descending and ascending again, and stores
        /// its SortMemberPath as the sort sent to the query, with desc appended for descending. For
        /// example, a column with no direction gets its plain path, and on the next click it gets
        /// the path plus desc.
        /// </summary>
        private void _DeclarationGridDeclaration_Sorting(ExCommandParameter para)
        {

            var sortingEven = (DataGridSortingEventArgs)para.EventArgs;

            IsSort = !IsSort;

            var time = sortingEven.Column.SortDirection;
            if (time == null)
            {
                DeclarationSorting = sortingEven.Column.SortMemberPath;
                sortingEven.Column.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            }
            else if (time == System.ComponentModel.ListSortDirection.Ascending)
            {
                DeclarationSorting = sortingEven.Column.SortMemberPath + " desc";
                sortingEven.Column.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            }
            else
            {
                DeclarationSorting = sortingEven.Column.SortMemberPath;
                sortingEven.Column.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            }

            QueryData(false);

            // After the query has started, the column arrow is set again from IsSort, which
            // alternates with each click across all columns.
            if (IsSort)
            {
                sortingEven.Column.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
            }
            else
            {
                sortingEven.Column.SortDirection = System.ComponentModel.ListSortDirection.Descending;
            }
        }

        /// <summary>
        /// Mirrors a row check box into SelectedDC by jhfpd_ID, adding it once and removing it only
        /// if present. It then recomputes the header check box from the current page; updates from
        /// other controls go straight to that recompute.
        /// </summary>
        private void _DataGridDeclaration_SourceUpdated(ExCommandParameter para)
        {

            var args = para.EventArgs as DataTransferEventArgs;

            if (args.OriginalSource.GetType().Equals(typeof(CheckBox)))
            {
                Entities.InvoiceEntities.BatchDocumentsInvoice entity = (args.OriginalSource as CheckBox).DataContext as Entities.InvoiceEntities.BatchDocumentsInvoice;
                if (entity.Selected)
                {
                    if (!SelectedDC.ContainsKey(entity.jhfpd_ID))
                    {
                        SelectedDC.Add(entity.jhfpd_ID, entity);
                    }
                }
                else if (SelectedDC.ContainsKey(entity.jhfpd_ID))
                {
                    SelectedDC.Remove(entity.jhfpd_ID);
                }
            }

            BtnIsAllSelected();
        }
        #endregion

        /// <summary>
        /// == 全选事件
        /// </summary>
        private void CheckAllExecute()
        {
            // Passes the header check box value on, so ticking selects every matching row and
            // unticking clears all of them.
            IfAllSelectMethod(IsAllSelected);
        }
        /// <summary>
        /// 条件搜索框
        /// </summary>
        /// <param name="para"></param>
        private void _TextBlock_OnMouseLeftButtonDown(ExCommandParameter para)
        {
            try
            {
                // The parameter is the ListBox, and its selected ListBoxItem must hold a
                // TextBlock. Text containing 月 becomes the 常用日期 chip, and text that is a substring
                // of 开票日期 becomes the 日期类型 chip. Other text, such as 本年, adds no chip but still
                // clears the check marks and requeries.
                if (((ListBox)para.Parameter).SelectedItem != null)
                {
                    var textBlock = ((ListBoxItem)(((ListBox)para.Parameter)).SelectedItem).Content as TextBlock;
                    if (textBlock.Text.Contains("月"))
                    {
                        item_日期1.ShowText = "常用日期:" + textBlock.Text;
                        if (ListBoxItems.Contains(item_日期1) == false)
                        {
                            ListBoxItems.Add(item_日期1);
                        }
                    }
                    else if ("开票日期".Contains(textBlock.Text))
                    {
                        item_日期2.ShowText = "日期类型:" + textBlock.Text;
                        if (ListBoxItems.Contains(item_日期2) == false)
                        {
                            ListBoxItems.Add(item_日期2);
                        }
                    }
                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;

                    ClearCheckBox();
                    f_refresh();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 取消全部搜索条件
        /// </summary>
        private void _EmptyFilter_OnMouseLeftButtonDown()
        {
            try
            { 

                // Removes all chips and resets both list indexes. Unlike the single-chip handlers,
                // it does not clear the check marks.
                ListBoxItems.Clear();
                EmptyFilterVisibility = Visibility.Hidden;
                ListBoxDateItemIndex = -1;
                ListBoxStateItemIndex = -1;

                f_refresh();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 根据单据编号搜索数据
        /// </summary>
        /// <param name="para"></param>
        private void _btnInvoiceQuery_Click(ExCommandParameter para)
        {
            try
            {
                if (string.IsNullOrEmpty(QueryInvoiceNo))
                {
                    return;
                }

                // The number becomes the 状态 chip, which InputCollection leaves for AdvancedFilter.
                // The box is emptied only after f_refresh has built the condition, so the search
                // still uses the number.
                item_状态.ShowText = "状态:" + QueryInvoiceNo;
                if (!ListBoxItems.Contains(item_状态))
                {
                    ListBoxItems.Add(item_状态);
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearCheckBox();
                f_refresh();
                QueryInvoiceNo = "";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 刷新按钮
        /// </summary>
        private void _BtnRefreshCommand_Click()
        {
            // Clears the check marks and restores the default sort, keeping the current chips and
            // page number.
            ClearCheckBox();
            QueryData(true);
        }

        #endregion

        /// <summary>The condition list changed from outside: its binding is told so.</summary>
        public void ActiveConditionalCommand()
        {
            RaisePropertyChanged("ListBoxItems");
        }
    }
}
