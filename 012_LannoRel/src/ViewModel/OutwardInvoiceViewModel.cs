/*
 * Shows outward invoices in a paged, sortable grid whose filters are kept as removable chips in
 * ListBoxItems. Each user action (a month or state pick, an invoice-number search, removing a
 * chip, a column sort, a page change) updates a chip or the sort string and then calls QueryData
 * or the paging command. QueryData turns the chips into a SQL where-string through InputCollection
 * on the calling thread, then runs the total-amount query and the page query on a background task,
 * with UI updates sent through the Dispatcher. SelectedDC holds ticked invoices keyed by ckfp_ID
 * across pages and is re-applied to each page load. Any filter change replaces SelectedDC, and
 * RefreshAllSelectedState keeps IsAllSelected and the summary text in step with it.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFControl;
using SeldaLix;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ElraDor.Interactivity;

namespace LannoRel.ViewModel
{
    public class OutwardInvoiceViewModel : ObservableObject
    {
        #region 构造
        public OutwardInvoiceViewModel()
        {
            // The sort string is passed as is into the query's sort array. The sorting command
            // produces either a bare column name or a name followed by " DESC", and this default
            // has the bare form.
            DeclarationSorting = "issuing_date";
            // InitLoad only sets up the default chip and labels and runs no query, so the grid
            // stays empty until QueryData or a command is invoked.
            InitLoad();
        }

        #endregion 构造

        #region 属性区
        /// <summary>
        /// One data-logic instance serves the sum query, the page query and the select-all query,
        /// so every query goes through this same object.
        /// </summary>
        private readonly InvoiceDataLogic InvoiceDataLogic = new InvoiceDataLogic();
        /// <summary>
        /// 报关单前台表格呈现集合
        /// </summary>
        private ObservableCollection<OutwardInvoice> _CkfpCollection = new ObservableCollection<OutwardInvoice>();
        /// <summary>
        /// 报关单前台表格呈现集合
        /// </summary>
        public ObservableCollection<OutwardInvoice> CkfpCollection
        {
            // QueryDeclarationExecute copies rows into this same instance rather than replacing
            // it, so a bound grid keeps its source and the setter is not used by the query path.
            get { return _CkfpCollection; }
            set
            {
                _CkfpCollection = value;
                RaisePropertyChanged("CkfpCollection");
            }
        }
        /// <summary>
        /// 选中的发票
        /// </summary>
        private Dictionary<string, OutwardInvoice> _SelectedDC = new Dictionary<string, OutwardInvoice>();
        /// <summary>
        /// 选中的发票
        /// </summary>
        public Dictionary<string, OutwardInvoice> SelectedDC { get { return _SelectedDC; } set { _SelectedDC = value; } }

        /// <summary>
        /// 是否全选
        /// </summary>
        private bool _IsAllSelected;
        /// <summary>
        /// 是否全选
        /// </summary>
        public bool IsAllSelected
        {
            get { return _IsAllSelected; }
            set
            {
                _IsAllSelected = value;
                this.RaisePropertyChanged("IsAllSelected");
            }
        }
        /// <summary>
        /// 是否升序
        /// </summary>
        public bool IsSort = false;
        /// <summary>
        /// 开票日期过滤项
        /// </summary>
        private ListBoxItemClickWPF ItemDateButton = new ListBoxItemClickWPF("开票日期");
        /// <summary>
        /// 开票状态过滤项
        /// </summary>
        private ListBoxItemClickWPF ItemStateButton = new ListBoxItemClickWPF("待开发票状态");
        /// <summary>
        /// 开票号过滤项
        /// </summary>
        private ListBoxItemClickWPF EmptyFilterButton = new ListBoxItemClickWPF("开票号");
        /// <summary>
        /// 报关单排序
        /// </summary>
        private string _DeclarationSorting;
        /// <summary>
        /// 报关单排序
        /// </summary>
        public string DeclarationSorting
        {
            set { _DeclarationSorting = value; }
            get { return _DeclarationSorting; }
        }

        /// <summary>
        /// 选项卡
        /// </summary>
        public string tabName { get { return "outwardinvoice"; } }
        /// <summary>
        /// 月份
        /// </summary>
        private ObservableCollection<string> _Monthes;
        /// <summary>
        /// 月份
        /// </summary>
        public ObservableCollection<string> Monthes
        {
            get
            {
                // The getter rebuilds the list in place on every read, so each read reflects the
                // current month. The same instance is returned each time.
                if (_Monthes == null)
                    _Monthes = new ObservableCollection<string>();
                else
                    _Monthes.Clear();
                // Months count down from the current month to 1, and index 0 becomes "全年". For
                // example, in March the list is "3月", "2月", "1月", "全年".
                int ThisMonth = DateTime.Now.Month;
                for (int i = ThisMonth; i >= 0; i--)
                {
                    if (i == 0)
                        _Monthes.Add("全年");
                    else
                        _Monthes.Add(i.ToString() + "月");
                }
                return _Monthes;
            }
            set
            {
                _Monthes = value;
                RaisePropertyChanged("Monthes");
            }
        }
        /// <summary>
        /// 过滤条件集合
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> _ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        /// <summary>
        /// 过滤条件集合
        /// </summary>
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return _ListBoxItems; }
            set { _ListBoxItems = value; }
        }
        /// <summary>
        /// 可视
        /// </summary>
        private Visibility _EmptyFilterVisibility = Visibility.Hidden;
        /// <summary>
        /// 清空搜索条件按钮状态
        /// </summary>
        public Visibility EmptyFilterVisibility
        {
            get { return _EmptyFilterVisibility; }
            set
            {
                _EmptyFilterVisibility = value;
                RaisePropertyChanged("EmptyFilterVisibility");
            }
        }
        /// <summary>
        /// 月份查询数据集
        /// </summary>
        private List<TextBlock> _KprqListBox = new List<TextBlock>();
        /// <summary>
        /// 开票日期查询数据集
        /// </summary>
        public List<TextBlock> KprqListBox
        {
            get
            {
                // The text blocks are built once, on the first read while the list is empty. Their
                // texts stay as they were at that point until the list is replaced through the
                // setter.
                if (_KprqListBox.Count == 0)
                {
                    foreach (string month in Monthes)
                    {
                        var textBlock = new TextBlock();
                        // Each month block gets the same handler, which reads the block's own text
                        // to build the date chip.
                        textBlock.MouseLeftButtonDown += new MouseButtonEventHandler(KprqTextBlock_OnMouseLeftButtonDown);
                        textBlock.Text = month;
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
        /// 开票日期查询数据集选中值
        /// </summary>
        private int _ListBoxDateItemIndex = -1;
        /// <summary>
        /// 开票日期查询数据集选中值
        /// </summary>
        public int ListBoxDateItemIndex
        {
            // A value of -1 means no date entry is selected. Chip removal and the clear-filter
            // command both set it back to -1.
            get { return _ListBoxDateItemIndex; }
            set
            {
                _ListBoxDateItemIndex = value;
                this.RaisePropertyChanged("ListBoxDateItemIndex");
            }
        }
        /// <summary>
        /// 开票状态查询数据集选中值
        /// </summary>
        private int _ListBoxStateItemIndex = 1;
        /// <summary>
        /// 开票状态查询数据集选中值
        /// </summary>
        public int ListBoxStateItemIndex
        {
            // The state index starts at 1, while the date index starts at -1. The default state
            // chip added in InitLoad is the only chip present at start.
            get { return _ListBoxStateItemIndex; }
            set
            {
                _ListBoxStateItemIndex = value;
                this.RaisePropertyChanged("ListBoxStateItemIndex");
            }
        }
        /// <summary>
        /// 当前页
        /// </summary>
        private int _PageCurrent = 1;
        /// <summary>
        /// 当前页
        /// </summary>
        public int PageCurrent
        {
            // QueryDataThread reads this value when it runs, so it must be set before a query is
            // started. f_refresh resets it to 1 and the paging command leaves it as bound.
            get { return _PageCurrent; }
            set
            {
                _PageCurrent = value;
                this.RaisePropertyChanged("PageCurrent");
            }
        }
        /// <summary>
        /// 每页显示条数
        /// </summary>
        private int _PageSize = 200;
        /// <summary>
        /// 每页显示条数
        /// </summary>
        public int PageSize
        {
            // The default of 200 is one of the entries PageSizeList offers.
            get { return _PageSize; }
            set
            {
                _PageSize = value;
                this.RaisePropertyChanged("PageSize");
            }
        }
        /// <summary>
        /// 总数据条数
        /// </summary>
        private int _NMax;
        /// <summary>
        /// 总数据条数
        /// </summary>
        public int NMax
        {
            // Holds the total row count returned by the last page query. IfAllSelectMethod uses it
            // as the page size to fetch every matching row in one call.
            get { return _NMax; }
            set
            {
                _NMax = value;
                this.RaisePropertyChanged("NMax");
            }
        }
        /// <summary>
        /// 分页显示条数集合
        /// </summary>
        private IList<int> _PageSizeList = new List<int>();
        /// <summary>
        /// 分页显示条数集合
        /// </summary>
        public IList<int> PageSizeList
        {
            get
            {
                // The options are filled lazily on the first read and are not added again, because
                // the list is no longer empty afterwards.
                if (_PageSizeList.Count == 0)
                {
                    _PageSizeList.Add(50);
                    _PageSizeList.Add(100);
                    _PageSizeList.Add(200);
                    _PageSizeList.Add(300);
                    _PageSizeList.Add(500);
                }
                return _PageSizeList;
            }
            set
            {
                _PageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
        }
        /// <summary>
        /// 开票号查询条件
        /// </summary>
        private string _QueryInvoiceNo;
        /// <summary>
        /// 开票号查询条件
        /// </summary>
        public string QueryInvoiceNo
        {
            // The search command turns this text into an "开票号 = ..." chip and then clears it.
            get { return _QueryInvoiceNo; }
            set
            {
                _QueryInvoiceNo = value;
                this.RaisePropertyChanged("QueryInvoiceNo");
            }
        }
        /// <summary>
        /// 列集合
        /// </summary>
        private Dictionary<string, string> _ColumnsCollection = new Dictionary<string, string>();
        /// <summary>
        /// 列集合
        /// </summary>
        public Dictionary<string, string> ColumnsCollection
        {
            get
            {
                // The column map is loaded once from InvoiceBizLogic. If the lookup returns null,
                // the map stays empty and the lookup runs again on the next read.
                if (_ColumnsCollection.Count == 0)
                {
                    //获取启用的字段及序号
                    Dictionary<string, Dictionary<string, string>> AllListTable = new InvoiceBizLogic().LoadEntitiesDictionary("1_220", "column_name");
                    if (AllListTable != null)
                    {
                        // A row is kept when it has an "isused" key whose value equals "True"
                        // exactly (a case-sensitive test). For example, "true" or a missing key
                        // drops the row.
                        foreach (Dictionary<string, string> tableRow in AllListTable.Values.Where(b => b.ContainsKey("isused")).Where(b => b["isused"].Equals("True")))
                        {
                            // Maps column_code to column_name. Add throws if two kept rows share a
                            // column_code, and the getter does not catch that.
                            _ColumnsCollection.Add(tableRow["column_code"], tableRow["column_name"]);
                        }
                    }
                }
                return _ColumnsCollection;
            }
        }
        /// <summary>
        /// 是否显示滚动条
        /// </summary>
        private bool _WaitImg;
        /// <summary>
        /// 是否显示滚动条
        /// </summary>
        public bool WaitImg
        {
            // QueryDataThread and IfAllSelectMethod set this to true before their queries and back
            // to false afterwards, including on the exception path in QueryDataThread.
            set
            {
                _WaitImg = value;
                this.RaisePropertyChanged("WaitImg");
            }
            get
            {
                return _WaitImg;
            }
        }

        /// <summary>
        /// 显示数据条数
        /// </summary>
        private string _ShowDataCurrentNum = "显示： 0 条记录，共计： 0 条";
        /// <summary>
        /// 显示数据条数
        /// </summary>
        public string ShowDataCurrentNum
        {
            // This text is the initial value and also the reset shown when the selection summary
            // fails. Otherwise ShowSelectedSummary writes the selected count and amount here.
            set
            {
                _ShowDataCurrentNum = value;
                this.RaisePropertyChanged("ShowDataCurrentNum");
            }
            get
            {
                return _ShowDataCurrentNum;
            }
        }

        /// <summary>
        /// 原币总金额
        /// </summary>
        private decimal _TotalYbAmt;
        /// <summary>
        /// 原币总金额
        /// </summary>
        public decimal TotalYbAmt
        {
            // Written from the background query through the Dispatcher, and set to 0 when the sum
            // query throws.
            set
            {
                _TotalYbAmt = value;
                this.RaisePropertyChanged("TotalYbAmt");
            }
            get
            {
                return _TotalYbAmt;
            }
        }
        /// <summary>
        /// 过滤按钮文字
        /// </summary>
        private string _BgdText = "点击添加";
        /// <summary>
        /// 过滤按钮文字
        /// </summary>
        public string BgdText
        {
            // InitLoad replaces the initial text with one of two labels chosen by the
            // declare-system type.
            get { return _BgdText; }
            set
            {
                _BgdText = value;
                this.RaisePropertyChanged("BgdText");
            }
        }
        #endregion

        #region 页面与后台数据交互
        /// <summary>
        /// 查询条件
        /// </summary>
        private string _sWhere;
        /// <summary>
        /// 查询条件
        /// </summary>
        public string sWhere
        {
            // InputCollection writes the where-string here, and QueryData's background task reads
            // it for the total-amount query.
            get { return _sWhere; }
            set { _sWhere = value; }
        }

        #endregion

        #region 执行方法
        /// <summary>
        /// 页面加载默认过滤条件
        /// </summary>
        public void InitLoad()
        {
            // All three chips share one remove handler, which tells them apart by the sender
            // button's Tag.
            ItemDateButton.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
            ItemStateButton.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
            EmptyFilterButton.RemoveClick += new ListBoxItemClickWPF.RemoveClickHandle(ItemDateOnRemoveClick);
            // The state chip starts out already filled, so the first query filters by this state.
            // The Contains check stops a second copy of the chip being added if InitLoad runs
            // again.
            ItemStateButton.ShowText = "待开发票状态 未认证";
            if (!ListBoxItems.Contains(ItemStateButton))
                ListBoxItems.Add(ItemStateButton);
            // The clear-filter button is visible whenever at least one chip exists. Every chip
            // change repeats this test.
            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
            if (GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.中通)
                BgdText = "所属公司";
            else
            {
                BgdText = "报关点";
            }
        }
        /// <summary>
        /// 过滤条件删除按钮
        /// </summary>
        public void ItemDateOnRemoveClick(object sender, EventArgs eventArgs, ListBoxItemClickWPF listBoxItemClickWPF)
        {
            try
            {
                // The sender must be a Button. Any cast failure lands in the catch block, where
                // the exception is written to the console and no query runs.
                Button ss = (Button)sender;
                // The chip is removed before the tag test, so the next InputCollection call no
                // longer sees its condition.
                ListBoxItems.Remove(listBoxItemClickWPF);
                if (ss.Tag != null)
                {
                    // A tag of "待开发票状态" clears the state list's selection and a tag of "报关状态"
                    // clears the date list's selection. Any other tag only removes the chip.
                    if (ss.Tag.ToString().Equals("待开发票状态"))
                    {
                        ListBoxStateItemIndex = -1;
                    }
                    else if (ss.Tag.ToString().Equals("报关状态"))
                    {
                        ListBoxDateItemIndex = -1;
                    }
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // Changing the filter drops the cross-page selection before requerying, so
                // selected invoices never outlive the filter that produced them.
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 添加过滤条件
        /// </summary>
        private void KprqTextBlock_OnMouseLeftButtonDown(object b, MouseButtonEventArgs c)
        {
            try
            {
                TextBlock textBlock = (TextBlock)b;
                // There is a single date chip, whose text is overwritten. For example, clicking
                // "3月" gives the text "开票日期 3月", which InputCollection later splits at the space.
                ItemDateButton.ShowText = "开票日期 " + textBlock.Text;
                // The chip is added only when absent, so a second month pick replaces the month
                // rather than adding a second date condition.
                if (!ListBoxItems.Contains(ItemDateButton))
                {
                    ListBoxItems.Add(ItemDateButton);
                }
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                ClearCheckBox();
                QueryData();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void f_refresh()
        {
            // Returns to the first page before querying. This matters because a narrower result
            // may have fewer pages than the current page number.
            PageCurrent = 1;
            QueryData();
        }
        /// <summary>
        /// 执行获取合计值方法
        /// </summary>
        /// <param name="condition">查询条件</param>
        private void QueryTotalAmt(string condition)
        {
            try
            {
                decimal tempYbAmt = 0;
                // Runs on the background task started by QueryData. The sum is fetched off the UI
                // thread and only the assignment is marshalled back.
                tempYbAmt = InvoiceDataLogic.SelectSumYbAmt(condition);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    TotalYbAmt = tempYbAmt;
                }));
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the displayed total is reset to 0, so a stale
                // total from an earlier filter is not shown.
                CommonFunctions.WriteExceptionLog(ex, "获取总金额方法出错");
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    TotalYbAmt = 0;
                }));
            }
        }

        /// <summary>
        /// 显示选中条数及合计金额
        /// </summary>
        private void ShowSelectedSummary()
        {
            try
            {
                decimal totalAmt = 0;
                // Sums yb_amt over every selected invoice, across all pages rather than just the
                // visible one. For example, two selections of 100.5 and 20 give "已选中： 2 条，原币合计：
                // 120.5".
                SelectedDC.Values.ToList().ForEach(p => totalAmt = totalAmt + p.yb_amt);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The summary replaces the row-count text, so once this runs the label shows
                    // selection figures rather than the record count.
                    ShowDataCurrentNum = string.Format("已选中： {0} 条，原币合计： {1}", SelectedDC.Values.Count, totalAmt);
                }));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "统计选中数据出错");
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ShowDataCurrentNum = "显示： 0 条记录，共计： 0 条";
                }));
            }
        }

        /// <summary>
        /// 查询方法
        /// </summary>
        /// <param name="condition"></param>
        private void QueryDataThread(string condition)
        {
            try
            {
                // BeginInvoke followed by Wait blocks the task until the spinner flag has been set
                // on the UI thread, before the query starts.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    WaitImg = true;
                })).Wait();

                int displayCount;
                // The page query uses the PageSize and PageCurrent values read at this moment. The
                // out parameter gives the total row count across all pages.
                QueryDeclarationExecute(condition, PageSize, PageCurrent, out displayCount);
                // NMax is stored after the page load, and IfAllSelectMethod depends on it being
                // the full count for the current filter.
                NMax = displayCount;
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
            }
            catch (Exception ex)
            {
                // On any failure the exception goes to the console and the spinner is still
                // cleared, so the view does not stay in the waiting state.
                System.Console.WriteLine(ex);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
            }
        }
        /// <summary>
        /// 获取报关单
        /// </summary>
        /// <param name="condition">过滤条件</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="displayCount">总数据条数</param>
        public void QueryDeclarationExecute(string condition, int pageSize, int currentPage, out int displayCount)
        {
            //获取结果报关单
            ObservableCollection<OutwardInvoice> tempCollection = new ObservableCollection<OutwardInvoice>(InvoiceDataLogic.GetBgdDataOnConditionGroupby<OutwardInvoice>(tabName, condition, "", pageSize, currentPage, out displayCount, new string[] { DeclarationSorting }));
            //用集合绑定数据
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The fetched rows are copied into the existing bound collection on the UI thread,
                // so the grid keeps its items source.
                DataGridQuickUpdate.CopyCollection<OutwardInvoice>(CkfpCollection, tempCollection);
            }));
            //显示已添加选中值
            List<OutwardInvoice> copyCollection = CkfpCollection.ToList();
            // The reloaded rows are new objects, so the ticks are restored by matching ckfp_ID
            // against SelectedDC. For example, an invoice ticked on page 1 shows as ticked again
            // after moving to page 2 and back.
            if (SelectedDC.Count > 0)
            {
                foreach (var c in copyCollection)
                {
                    if (SelectedDC.Keys.Contains(c.ckfp_ID))
                    {
                        c.Selected = true;
                    }
                }
            }
            // After the ticks are restored, the header checkbox and the summary text are
            // recalculated for the new page.
            RefreshAllSelectedState();
        }
        /// <summary>
        /// 获取全部报关单
        /// </summary>
        /// <param name="condition">过滤条件</param>
        /// <param name="pageSize">每页条数</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="displayCount">总数据条数</param>
        /// <returns></returns>
        public ObservableCollection<OutwardInvoice> QueryAll(string condition, int pageSize, int currentPage, out int displayCount)
        {

            // Runs the same query as the page load but returns the rows without touching the grid.
            // IfAllSelectMethod calls it with page 1 and a page size of NMax to get every matching
            // row.
            return new ObservableCollection<OutwardInvoice>(InvoiceDataLogic.GetBgdDataOnConditionGroupby<OutwardInvoice>(tabName, condition, "", pageSize, currentPage, out displayCount, new string[] { DeclarationSorting }));

        }

        /// <summary>
        /// 转换Listbox Items
        /// </summary>
        /// <returns></returns>
        public string InputCollection()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The list starts with every chip's text. Chips this method translates itself are
            // removed from it, and the rest, such as "开票号 = X", are left for AdvancedFilter.
            List<string> showTextCollection = ListBoxItems.Select(b => (string)b.ShowText).ToList();
            foreach (ListBoxItemClickWPF item in ListBoxItems)
            {
                string cellValueBuilder = (string)item.ShowText;
                // A chip text without a space, or one that splits into fewer than two parts, is
                // skipped here but stays in showTextCollection and so still reaches
                // AdvancedFilter.
                if (!cellValueBuilder.Contains(" "))
                    continue;
                // The text is split at every space. For example, "开票号 = 123" gives three parts,
                // matches neither branch below and stays for AdvancedFilter.
                string[] coumnText = cellValueBuilder.Split(new string[] { " " }, StringSplitOptions.None);
                if (coumnText.Length <= 1)
                    continue;
                // 开票状态
                if (coumnText[0].Contains("待开发票状态"))
                {
                    stringBuilder.Append("(");
                    showTextCollection.Remove(cellValueBuilder);
                    // Each state becomes a bracketed condition followed by " and ". "已认证未申抵" is
                    // tested before "已认证" because a Contains check for "已认证" also matches the
                    // longer name.
                    if (coumnText[1].Contains("未认证"))
                    {
                        stringBuilder.Append("ckfp_id ");
                        stringBuilder.Append("not in (select ckfp_id from invoice.dbo.authentication) and bfzt = '未抵扣'");
                    }
                    else if (coumnText[1].Contains("已申报抵扣"))
                    {
                        stringBuilder.Append("bfzt = '已抵扣'");
                    }
                    else if (coumnText[1].Contains("已认证未申抵"))
                    {
                        stringBuilder.Append("ckfp_id ");
                        stringBuilder.Append("in (select ckfp_id from invoice.dbo.authentication) and bfzt = '未抵扣'");
                    }
                    else if (coumnText[1].Contains("已认证"))
                    {
                        stringBuilder.Append("ckfp_id ");
                        stringBuilder.Append("in (select ckfp_id from invoice.dbo.authentication)");
                    }
                    stringBuilder.Append(") and ");
                }
                // 开票日期
                else if (coumnText[0].Contains("开票日期"))
                {
                    // A date part longer than three characters is skipped before it is removed
                    // from showTextCollection, so it goes on to AdvancedFilter. "12月" and "全年"
                    // both pass this test.
                    if (coumnText[1].Length > 3)
                        continue;
                    showTextCollection.Remove(cellValueBuilder);
                    string tempYear = DateTime.Now.Year.ToString();
                    //查询全年时
                    if (coumnText[1] == "全年")
                    {
                        // "全年" covers the current year and the two before it. For example, if the
                        // current year is Y, the condition is YEAR(kprq) between Y-2 and Y.
                        stringBuilder.Append("YEAR(kprq) <= '" + tempYear + "' and YEAR(kprq) >= '" + (Convert.ToInt16(tempYear) - 2) + "'");
                    }
                    else
                    {
                        //开票月份字符串
                        string tempMonth = coumnText[1].Replace("月", "");
                        // "本月" is tested before the numeric branches, so "本" never reaches
                        // Convert.ToInt32.
                        if (coumnText[1] == "本月")
                        {
                            DateTime now = DateTime.Now;
                            if (now.Month >= 10)
                                tempYear = tempYear + now.Month.ToString();
                            else
                                tempYear = tempYear + "0" + now.Month.ToString();
                        }
                        else if (Convert.ToInt32(tempMonth) >= 10)
                        {
                            tempYear = tempYear + tempMonth;
                        }
                        else
                        {
                            tempYear = tempYear + "0" + tempMonth;
                        }
                        // In SQL Server, style 112 gives yyyymmdd, so converting to varchar(6)
                        // keeps the year and month for an exact match with the built string.
                        stringBuilder.Append("convert(varchar(6), kprq, 112) = '" + tempYear + "'");
                    }
                    stringBuilder.Append(" and ");
                }
            }
            Dictionary<string, string> colCondCollection = new Dictionary<string, string>();
            colCondCollection.Add("报关单号", "");
            string condition;
            // The leftover chip texts are turned into conditions against ColumnsCollection.
            // "待开发票状态" is passed as an excluded name, and "报关单号" is mapped to an empty string.
            condition = ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols(showTextCollection, ColumnsCollection, new string[] { "待开发票状态" }, colCondCollection);
            // When AdvancedFilter returns text, it follows the last " and " already in the
            // builder. Otherwise the trailing "and " is cut off. For example, the default state
            // chip alone yields "(ckfp_id not in (...) and bfzt = '未抵扣') ".
            if (condition.Length > 1)
            {
                stringBuilder.Append(condition);
            }
            else if (stringBuilder.Length > 3)
            {
                stringBuilder = stringBuilder.Remove(stringBuilder.Length - 4, 4);
            }
            // The string is kept in sWhere because QueryData's background task reads it for the
            // total query.
            sWhere = stringBuilder.ToString();
            return stringBuilder.ToString();
        }
        /// <summary>
        /// 页码改变
        /// </summary>
        public ICommand PageCurrentChanged
        {
            get
            {
                // A new command object is built on each read of the property.
                return new RelayCommand(() =>
                {
                    // The grid is cleared and the condition is built here, on the calling thread,
                    // before the background query starts. The selection is not cleared and the
                    // total is not re-queried, so ticks carry across pages.
                    if (_CkfpCollection != null)
                        _CkfpCollection.Clear();
                    string conditon = InputCollection();
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        QueryDataThread(conditon);
                    });
                });
            }
        }
        #endregion

        #region 交互事件
        /// <summary>
        /// 清空过滤条件
        /// </summary>
        public ICommand EmptyFilter_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        // Every chip is removed, including the default state chip. The next query
                        // therefore carries no chip conditions, and SelectedDC is left as it is
                        // here.
                        ListBoxItems.Clear();
                        EmptyFilterVisibility = Visibility.Hidden;
                        ListBoxDateItemIndex = -1;
                        ListBoxStateItemIndex = -1;
                        QueryData();
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex);
                    }
                });
            }
        }
        /// <summary>
        /// 报关单表格排序
        /// </summary>
        public ICommand DataGridDeclaration_Sorting
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((b) =>
                {
                    System.Windows.Controls.DataGridSortingEventArgs cc = (System.Windows.Controls.DataGridSortingEventArgs)b.EventArgs;
                    // Only these two columns are sorted by the server. Any other column is marked
                    // handled, which suppresses the grid's own in-memory sort.
                    string[] oneD = { "报关单号", "issuing_date" };
                    if (oneD.Contains(cc.Column.SortMemberPath))
                    {
                        System.ComponentModel.ListSortDirection? listSortDirection = cc.Column.SortDirection;
                        cc.Handled = true;
                        // An ascending column switches to descending. An unsorted or descending
                        // column switches to ascending. For example, a first click on issuing_date
                        // sets the sort to issuing_date, and a second click sets it to
                        // "issuing_date DESC".
                        if (listSortDirection == System.ComponentModel.ListSortDirection.Ascending)
                        {
                            IsSort = false;
                            DeclarationSorting = cc.Column.SortMemberPath + " DESC";
                            cc.Column.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                        }
                        else
                        {
                            IsSort = true;
                            DeclarationSorting = cc.Column.SortMemberPath;
                            cc.Column.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                        }
                        // The query keeps the current page and selection, and only the sort string
                        // changes.
                        QueryData();
                        // The header arrow is set again after the requery so that it matches
                        // DeclarationSorting.
                        if (IsSort)
                        {
                            cc.Column.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                        }
                        else
                        {
                            cc.Column.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                        }
                    }
                    else
                    {
                        cc.Handled = true;
                    }
                });
            }
        }
        /// <summary>
        /// 更改选中状态
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((b) =>
                {
                    DataTransferEventArgs cc = b.EventArgs as DataTransferEventArgs;
                    // Only updates from checkboxes change SelectedDC, and the key checks keep adds
                    // and removes idempotent. Any other source only triggers the summary refresh.
                    if (cc.OriginalSource.GetType().Equals(typeof(CheckBox)))
                    {
                        OutwardInvoice ff = ((CheckBox)cc.OriginalSource).DataContext as OutwardInvoice;
                        if (ff.Selected)
                        {
                            if (!SelectedDC.ContainsKey(ff.ckfp_ID))
                                SelectedDC.Add(ff.ckfp_ID, ff);
                        }
                        else
                        {
                            if (SelectedDC.ContainsKey(ff.ckfp_ID))
                                SelectedDC.Remove(ff.ckfp_ID);
                        }
                    }
                    // Recalculates the header checkbox and the summary after every source update.
                    RefreshAllSelectedState();
                });
            }
        }
        /// <summary>
        /// 过滤条件选择
        /// </summary>
        public ICommand TextBlock_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((b) =>
                {
                    try
                    {
                        // The command parameter must be the ListBox itself, and nothing happens
                        // when no item is selected.
                        ListBox listBox = (ListBox)b.Parameter;
                        if (listBox.SelectedItem != null)
                        {
                            TextBlock textBlock = ((ListBoxItem)listBox.SelectedItem).Content as TextBlock;
                            // Any text containing "月" sets the date chip. "全年" has no "月" and
                            // matches neither branch, so it adds no chip, but the query below
                            // still runs.
                            if (textBlock.Text.Contains("月"))
                            {
                                ItemDateButton.ShowText = "开票日期 " + textBlock.Text;
                                if (!ListBoxItems.Contains(ItemDateButton))
                                {
                                    ListBoxItems.Add(ItemDateButton);
                                }
                            }
                            else if ("未认证已认证已申报抵扣已认证未申抵".Contains(textBlock.Text))
                            {
                                ItemStateButton.ShowText = "待开发票状态 " + textBlock.Text;
                                if (!ListBoxItems.Contains(ItemStateButton))
                                {
                                    ListBoxItems.Add(ItemStateButton);
                                }
                            }
                            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                            ClearCheckBox();
                            QueryData();
                        }
                    }
                    catch (Exception exc)
                    {
                        System.Console.WriteLine(exc);
                    }
                });
            }
        }
        /// <summary>
        /// 全选
        /// </summary>
        public RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Passes the current value of IsAllSelected as the target state for every row.
                    IfAllSelectMethod(IsAllSelected);
                });
            }
        }
        /// <summary>
        /// 查询按钮
        /// </summary>
        public ICommand btnInvoiceQuery_Click
        {
            get
            {
                return new RelayCommand<ExCommandParameter>((btn) =>
                {
                    try
                    {
                        // An empty search box does nothing. Otherwise the single invoice-number
                        // chip gets new text, giving three space-separated parts that
                        // InputCollection leaves for AdvancedFilter.
                        if (!string.IsNullOrEmpty(QueryInvoiceNo))
                        {
                            EmptyFilterButton.ShowText = "开票号 = " + QueryInvoiceNo;
                            if (!ListBoxItems.Contains(EmptyFilterButton))
                                ListBoxItems.Add(EmptyFilterButton);
                            EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                            ClearCheckBox();
                            QueryData();
                            // The box is cleared after QueryData has captured the chip text, so
                            // the running query is unaffected.
                            QueryInvoiceNo = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex);
                    }
                });
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        public ICommand BtnRefreshCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Drops the selection and requeries with the same chips and page. f_refresh,
                    // by contrast, also returns to page 1.
                    ClearCheckBox();
                    QueryData();

                });
            }
        }
        #endregion
        #region 方法区
        /// <summary>
        /// 清空选中条件
        /// </summary>
        public void ClearCheckBox()
        {
            IsAllSelected = false;
            // A new dictionary is assigned rather than clearing the old one.
            SelectedDC = new Dictionary<string, OutwardInvoice>();
        }
        /// <summary>
        /// 根据当前页选中情况刷新全选状态
        /// </summary>
        private void RefreshAllSelectedState()
        {
            // Three cases: a non-empty page with every row ticked sets the flag, any unticked row
            // clears it, and an empty page leaves it unchanged.
            if (CkfpCollection.Count(b => !b.Selected) == 0 && CkfpCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (CkfpCollection.Count(b => !b.Selected) > 0)
            {
                IsAllSelected = false;
            }
            ShowSelectedSummary();
        }
        /// <summary>
        /// 全选或取消全选
        /// </summary>
        public void IfAllSelectMethod(bool bl)
        {
            // The condition is built on the calling thread before the background task, because it
            // reads ListBoxItems.
            string condition = InputCollection();
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Blocks until the spinner flag has been set on the UI thread.
                WaitImg = true;
            })).Wait();
            System.Threading.Thread.Sleep(80);

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                if (bl)
                {
                    int nMax;
                    // Fetches every matching row in one page of size NMax, so selecting all covers
                    // every page and not just the visible rows.
                    ObservableCollection<OutwardInvoice> tempCollection = QueryAll(condition, NMax, 1, out nMax);
                    // The old entries are cleared before filling. Add throws if the result
                    // contains the same ckfp_ID twice.
                    SelectedDC.Clear();
                    foreach (OutwardInvoice p in tempCollection)
                    {
                        SelectedDC.Add(p.ckfp_ID, p);
                    }
                }
                else
                {
                    SelectedDC.Clear();
                }
                ShowSelectedSummary();
                // Ticks or unticks only the rows in the current page's collection. Rows on other
                // pages get their tick from SelectedDC when they are loaded.
                CkfpCollection.ToList().ForEach(p => p.Selected = bl);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
            });
        }
        /// <summary>
        /// 查询基本票面信息
        /// </summary>
        public void QueryData()
        {
            try
            {
                // The grid is emptied first, so old rows do not stay visible while the new query
                // runs.
                if (_CkfpCollection != null)
                    CkfpCollection.Clear();
                // Builds the condition and sets sWhere on the calling thread. The task then uses
                // sWhere for the total and the local copy for the page.
                string conditon = InputCollection();
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    WaitImg = true;
                })).Wait();
                // The total query runs before the page query on the same task, so both use the
                // condition built above.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    QueryTotalAmt(sWhere);
                    QueryDataThread(conditon);
                });
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
        }
        #endregion

        /// <summary>The condition list changed from outside: its binding is told so.</summary>
        public void ActiveConditionalCommand()
        {
            // The ListBoxItems setter raises no notification, so callers use this method to tell
            // bindings that the chip list changed.
            RaisePropertyChanged("ListBoxItems");
        }
    }
}
