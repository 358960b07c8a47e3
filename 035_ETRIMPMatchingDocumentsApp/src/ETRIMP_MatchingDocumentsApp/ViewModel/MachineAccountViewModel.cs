/*
 * Backs a paged ledger grid: it builds a filter string from the filter tags in ListBoxItems, loads
 * one page of Ledger rows on a background task, and keeps a selection dictionary that outlives
 * paging. QueryData fills MachineAccountViewModelCollection. SelectedDC is the shared selection
 * state, keyed by ledger_ID. Row checkboxes, the select-all box and batch delete all read or
 * rewrite SelectedDC, and Data_refresh turns it into the count-and-amount text. Any change to the
 * filter tags ends in InitLoad, which rebuilds sWhere before querying, so sWhere must be rebuilt
 * before any query that should see new tags.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using ZalraRel;
using Entities.MatchingDocuments;
using MahApps.Metro.Controls;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public class MachineAccountViewModel : ObservableObject
    {
        #region 成员属性和构造函数
        /// <summary>
        /// Summary text bound to the view; Data_refresh overwrites it with the selected count and
        /// total, and falls back to this same text on error.
        /// </summary>
        private string _showDataCurrentNum = @"/*/";
        public string ShowDataCurrentNum
        {
            get { return _showDataCurrentNum; }
            set { _showDataCurrentNum = value; RaisePropertyChanged("ShowDataCurrentNum"); }
        }
        private readonly MatchingDocumentBizLogic _matchDocBll = new MatchingDocumentBizLogic();

        /// <summary>
        /// Bound grid rows for the current page only; QueryData copies each new page into this same
        /// instance instead of replacing it.
        /// </summary>
        private ObservableCollection<Ledger> _machineAccountViewModelCollection = new ObservableCollection<Ledger>();
        public ObservableCollection<Ledger> MachineAccountViewModelCollection
        {
            get { return _machineAccountViewModelCollection; }
            set
            {
                _machineAccountViewModelCollection = value;
                RaisePropertyChanged("MachineAccountViewModelCollection");
            }
        }

        private readonly CommonFunction _cf = new CommonFunction();

        /// <summary>
        /// Both items start with a marker label that InputCollection and FilterItem_RemoveClick
        /// compare against; methodItem's text is replaced in the constructor and later by
        /// FilterItem_MouseLeftButtonDown.
        /// </summary>
        private ListBoxItemClickWPF methodItem = new ListBoxItemClickWPF(@"移除全部字段条件");
        private ListBoxItemClickWPF itemADDLater = new ListBoxItemClickWPF(@"移除一个字段条件");

        /// <summary>
        /// Filter tags shown in the search box; InputCollection turns their ShowText values into
        /// the where clause.
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> _listBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        public ObservableCollection<ListBoxItemClickWPF> ListBoxItems
        {
            get { return _listBoxItems; }
            set { _listBoxItems = value; }
        }

        private bool _isAllSelected;
        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                _isAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// Selection across all pages keyed by ledger_ID; rows on pages not currently loaded stay
        /// here, so totals and deletes cover them too.
        /// </summary>
        private Dictionary<string, Ledger> _selectedDc = new Dictionary<string, Ledger>();
        public Dictionary<string, Ledger> SelectedDC
        {
            get { return _selectedDc; }
            set { _selectedDc = value; }
        }

        private Visibility _emptyFilterVisibility = Visibility.Hidden;
        public Visibility EmptyFilterVisibility
        {
            get { return _emptyFilterVisibility; }
            set { _emptyFilterVisibility = value; RaisePropertyChanged("EmptyFilterVisibility"); }
        }
        /// <summary>
        /// Where clause last built by InputCollection; QueryData and IfAllSelectMethod read it, so
        /// it must be set before they run.
        /// </summary>
        public string sWhere { get; set; }
        public Dictionary<string, string> MachineAccountColumns { get; set; }

        /// <summary>
        /// Cleared when its matching tag is removed, so the type selector must be chosen again.
        /// </summary>
        private object _listBoxTypeItem;
        public object ListBoxTypeItem
        {
            get { return _listBoxTypeItem; }
            set { _listBoxTypeItem = value; RaisePropertyChanged("ListBoxTypeItem"); }
        }

        private object _listBoxStateItem;
        public object ListBoxStateItem
        {
            get { return _listBoxStateItem; }
            set { _listBoxStateItem = value; RaisePropertyChanged("ListBoxStateItem"); }
        }

        #region 等待图片的显示和隐藏
        private bool _waitImg;
        public bool WaitImg
        {
            get { return _waitImg; }
            set { _waitImg = value; RaisePropertyChanged("WaitImg"); }
        }
        #endregion

        public string DeclarationSorting { get; set; }

        /// <summary>
        /// PageCurrent and PageSize are passed straight to the paged query, and the page-size list
        /// drives the latter.
        /// </summary>
        private int _pageCurrent = 1;
        public int PageCurrent
        {
            get { return _pageCurrent; }
            set { _pageCurrent = value; RaisePropertyChanged("PageCurrent"); }
        }

        private int _pageSize = 200;
        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; RaisePropertyChanged("PageSize"); }
        }
        /// <summary>
        /// Total row count reported by the last query; IfAllSelectMethod uses it as a page size to
        /// fetch every matching row in one page.
        /// </summary>
        private int _nMax;

        public int NMax
        {
            get { return _nMax; }
            set { _nMax = value; RaisePropertyChanged("NMax"); }
        }

        /// <summary>
        /// Filled lazily on first read with 50, 100, 200, 300 and 500; if an empty list is
        /// assigned, the next read fills it again with those values.
        /// </summary>
        private IList<int> pageSizeList = new List<int>();
        public IList<int> PageSizeList
        {
            get
            {
                if (pageSizeList.Count == 0)
                {
                    pageSizeList.Add(50);
                    pageSizeList.Add(100);
                    pageSizeList.Add(200);
                    pageSizeList.Add(300);
                    pageSizeList.Add(500);
                }
                return pageSizeList;
            }
            set
            {
                pageSizeList = value;
                RaisePropertyChanged("PageSizeList");
            }
        }

        /// <summary>
        /// Columns load first so advanced filtering has its dictionary. methodItem then shows its
        /// default text and is added as the starting tag. The filter box starts visible because
        /// that tag is present.
        /// </summary>
        public MachineAccountViewModel()
        {
            MachineAccountColumns = new Dictionary<string, string>();
            LoadMachineAccountColumns();
            methodItem.ShowText = @"全部类型";
            ListBoxItems.Add(methodItem);
            //关联添加的控件的移除事件
            itemADDLater.RemoveClick += FilterItem_RemoveClick;
            methodItem.RemoveClick += FilterItem_RemoveClick;
            EmptyFilterVisibility = Visibility.Visible;
        }

        #endregion

        #region 页面加载时初始化表格数据
        /// <summary>
        /// 页面加载时初始化表格数据
        /// </summary>
        public void InitLoad()
        {
            //创建查询条件
            try
            {
                // The where clause is rebuilt on every load, so tag changes made since the last
                // query take effect here.
                sWhere = InputCollection();
                QueryData();   //根据现有条件加载数据
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, @"页面加载表格数据失败！");
            }
        }
        #endregion

        #region 根据查询条件查询数据，并返回数据集合

        /// <summary>
        /// 加载可作为高级筛选条件的列
        /// </summary>
        private void LoadMachineAccountColumns()
        {
            //初始化字典集合
            if (MachineAccountColumns == null)
            {
                MachineAccountColumns = new Dictionary<string, string>();
            }
            else
            {
                MachineAccountColumns.Clear();
            }

            // Dictionary of ledger-list column definitions; each inner dictionary is one column
            // with name and language entries.
            Dictionary<string, Dictionary<string, string>> dicLedgerList = _cf.LoadEntitiesDictionary(EntitiesConst.TP_LedgerList, EntitiesConst.Init_Lang, false);

            //系统字段不在显示列中显示出来,也不可被高级筛选
            if (dicLedgerList != null)
            {
                // Only columns whose ShowState is "1" become filterable; entries lacking that key
                // are skipped instead of throwing.
                IEnumerable<Dictionary<string, string>> query = dicLedgerList.Values.Where(e => e.ContainsKey("ShowState")).Where(n => n["ShowState"].Equals("1"));
                foreach (Dictionary<string, string> item in query)
                {
                    // Keyed by the English name and valued by the text in the Init_Lang entry;
                    // Dictionary.Add throws if two kept columns share an English name.
                    MachineAccountColumns.Add(item["EnUSName"], item[EntitiesConst.Init_Lang]);
                }
            }

        }

        /// <summary>
        /// 根据现有条件查询数据
        /// </summary>
        public void QueryData()
        {
            try
            {
                //查询数据绑定到datagrid
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                    // Wait() on the dispatcher operation blocks the task until the wait image is
                    // shown; the short sleep then gives the UI time to draw it before the query
                    // starts.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true)).Wait();
                    Thread.Sleep(80);

                    #region 查询数据
                    int displayCount = 0;
                    // Returns one page and reports the total matching count through displayCount,
                    // which becomes NMax.
                    ObservableCollection<Ledger> pagedResults = new ObservableCollection<Ledger>(_matchDocBll.QueryAndPagingGroupBy<Ledger>(EntitiesConst.tp_InputtaxData, sWhere, null, PageSize, PageCurrent, out displayCount));
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Rows are copied into the existing bound collection on the UI thread, so
                        // grid bindings keep the same collection object.
                        DataGridQuickUpdate.CopyCollection<Ledger>(MachineAccountViewModelCollection, pagedResults);
                        //显示数据条数
                        NMax = displayCount;
                    }));
                    #endregion

                    // Rows from the new page that are already in SelectedDC are checked again, so
                    // a selection survives moving between pages.
                    List<Ledger> rows = MachineAccountViewModelCollection.ToList();
                    if (SelectedDC.Count > 0)
                    {
                        // 更新界面上次选中的行
                        foreach (Ledger each in rows)
                        {
                            if (SelectedDC.Keys.Contains(each.ledger_ID))
                                each.Selected = true;
                        }
                    }

                    // Recomputes the select-all box and the summary from the freshly loaded page.
                    UpdateAllSelectedState();
                    //等待图片隐藏
                    Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                    }
                    catch (Exception ex)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                        CommonFunctions.WriteExceptionLog(ex, @"查询数据失败！");
                    }
                });
            }
            catch (Exception ex)
            {
                // Only covers failure to start the task; errors inside the task are handled by the
                // inner catch.
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 根据查询条件分页查询数据,并返回实体集合
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="displayCount">总数</param>
        /// <returns>返回数据集</returns>
        protected ObservableCollection<Ledger> QueryExecuteData(string condition, int pageSize, int currentPage, out int displayCount)
        {
            // Same paged query as QueryData but synchronous, with no UI update; it returns a new
            // collection for the caller.
            displayCount = 0;

            ObservableCollection<Ledger> ledgers = new ObservableCollection<Ledger>(_matchDocBll.QueryAndPagingGroupBy<Ledger>(EntitiesConst.tp_InputtaxData, condition, null, pageSize, currentPage, out displayCount));

            return ledgers;
        }
        #endregion
        #region 选中了DG全选CheckBox中的一个
        /// <summary>
        /// 根据DataGrid中选中的行更新全选状态
        /// </summary>
        private void UpdateAllSelectedState()
        {
            // Example: 3 rows all selected gives 0 unselected and a count above 0, so true; 3 rows
            // with 1 unselected gives false; an empty page matches neither branch and leaves
            // IsAllSelected as it was.
            if (MachineAccountViewModelCollection.Count(n => !n.Selected) == 0 && MachineAccountViewModelCollection.Count > 0)
            {
                IsAllSelected = true;
            }
            else if (MachineAccountViewModelCollection.Count(n => !n.Selected) > 0)
            {
                IsAllSelected = false;
            }
            //全选时刷新下选择的数量
            Data_refresh();
        }
        #endregion
        #region 全选CheckBox的点击事件
        /// <summary>
        /// 全选CheckBox的点击事件
        /// </summary>
        public void IfAllSelectMethod(bool isAllSelected)
        {
            try
            {

                // Called from a background task, so the wait image is set through the dispatcher
                // and awaited before the slow full query.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => WaitImg = true)).Wait();
                Thread.Sleep(80);

                //点击之后把之前的先清空掉
                SelectedDC.Clear();

                // When checking, every matching row across all pages is selected; when unchecking,
                // the dictionary just stays empty.
                if (isAllSelected)
                {
                    // 使用新对象获取所有行而不是界面上的行，因为界面分页只显示当前页
                    ObservableCollection<Ledger> query = new ObservableCollection<Ledger>();
                    int countVar;
                    // Using NMax as the page size with page 1 asks for all rows the last query
                    // counted; for example, NMax = 750 fetches all 750 in one call. Dictionary.Add
                    // below throws if an id repeats.
                    query = QueryExecuteData(sWhere, NMax, 1, out countVar);
                    foreach (Ledger item in query)
                    {
                        SelectedDC.Add(item.ledger_ID, item);
                    }
                }
                // Only the loaded page's rows change their checkbox; the other pages pick up their
                // state from SelectedDC when loaded.
                MachineAccountViewModelCollection.ToList().ForEach(e => e.Selected = isAllSelected);
                Data_refresh();
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));

            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = false));
                Console.WriteLine(ex);
            }
        }
        #endregion

        #region 批量删除
        public ICommand MachineDelete
        {
            get
            {
                // Each read of the property builds a new command object.
                return new RelayCommand(MachineDeleteData);
            }
        }
        public void MachineDeleteData()
        {
            // Merges the checkbox states of the visible page into SelectedDC first, so the count
            // in the prompt is current.
            SelectedCollection();//SelectedDC中都是选中的值,全选是 SelectedDC是 全部值

            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show((MetroWindow)null, @"请先选择要删除的数据！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                return;
            }

            bool? result = ETRIMP_MessageBoxWPF.Show((MetroWindow)null, @"确定要删除选中的" + SelectedDC.Count + @"条数据吗？", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Question, ETRIMP_MessageBoxButtons.OKCancel);
            // Only an explicit false cancels; true or null go ahead with the delete.
            if (result == false) return;

            // Deletion runs off the UI thread; the prompts above must run before it, on the UI
            // thread.
            Task.Factory.StartNew(DeleteSelectedData);
        }

        private void DeleteSelectedData()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() => WaitImg = true));
                Thread.Sleep(80);

                //实体集合
                List<string> voucherNoLists = new List<string>();
                // Asks the business layer for one statement per selected ledger_ID, then runs the
                // whole list in a single call.
                foreach (KeyValuePair<string, Ledger> item in SelectedDC)
                {
                    voucherNoLists.Add(_matchDocBll.DeleteMachineDataSql(item.Value.ledger_ID));
                }
                if (voucherNoLists != null && voucherNoLists.Count != 0)
                {
                    _matchDocBll.DeleteMachineDataSqlList(voucherNoLists);
                }

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                    // The grid is emptied before the reload so deleted rows disappear at once.
                    MachineAccountViewModelCollection.Clear();
                }));
                #region 重新查询

                // QueryData returns as soon as its task starts, so the selection clear and summary
                // refresh below run without waiting for the reload.
                QueryData();
                //全部删除时，重新加载界面前清空上次选中的字典集合
                SelectedDC.Clear();
                Data_refresh();
                IsAllSelected = false;

                #endregion

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, @"删除选中的行失败!");
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                    ETRIMP_MessageBoxWPF.Show((MetroWindow)null, @"删除数据失败！", ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.Information, ETRIMP_MessageBoxButtons.OK);
                }));
            }
        }
        #endregion

        #region 选中行时触发事件
        /// <summary> 选中行时触发事件</summary>
        public void SelectedCollection()
        {
            try
            {
                // Only rows of the loaded page are reconciled; entries for other pages in
                // SelectedDC are left untouched.
                if (MachineAccountViewModelCollection.Count > 0)
                {
                    //遍历数据集  并通过遍历数据集 将选中的行添加至字典集合中
                    foreach (Ledger dd in _machineAccountViewModelCollection)
                    {
                        // A row already in the dictionary is dropped if it is now unchecked, or
                        // refreshed to the current row object if still checked; a checked row not
                        // yet present is added.
                        if (SelectedDC.Keys.Contains(dd.ledger_ID))
                        {
                            //行状态取反   之前选中再取消选中、之前未选中再选中
                            if (dd.Selected == false)
                            {
                                SelectedDC.Remove(dd.ledger_ID);
                            }
                            else
                            {
                                SelectedDC[dd.ledger_ID] = dd;
                            }
                        }
                        else if (dd.Selected)
                        {
                            SelectedDC.Add(dd.ledger_ID, dd);
                        }
                    }
                }

                // Any exception from the loop is silently dropped, since the catch below is empty.
                Data_refresh();
            }
            catch
            {
            }
        }
        #endregion

        #region 输入条件的集合
        /// <summary>
        /// 输入条件集合
        /// </summary>
        /// <returns>返回输入条件的集合框</returns>
        public string InputCollection()
        {
            // Tags with the separator marker give fixed fragments joined with " AND ". The
            // remaining tag texts go to the advanced-filter builder, whose clause is appended
            // last.
            StringBuilder sqlWhere = new StringBuilder();
            //根据 ShowText 得到高级筛选的条件
            List<string> showTextColumns = ListBoxItems.Select(e => e.ShowText).ToList();

            #region 获取类型和状态的查询条件
            foreach (ListBoxItemClickWPF item in ListBoxItems)
            {
                // Tags without the separator, such as the default tag, are left for the
                // advanced-filter builder instead.
                if (!item.ShowText.Contains(@"/(/"))
                {
                    continue;
                }
                // The text before the separator decides which of the two marker groups applies;
                // the text after it picks the fragment.
                string[] itemTag = item.ShowText.Split(new string[] { @"/(/" }, StringSplitOptions.None);
                if (itemTag.Length <= 1)
                {
                    continue;
                }

                // Handled tags are removed from showTextColumns so the advanced-filter builder
                // does not also parse them. If the text after the separator holds neither code,
                // only " AND " is appended.
                if (itemTag[0].Contains(@"移除全部字段条件"))
                {
                    showTextColumns.Remove(item.ShowText);
                    if (itemTag[1].Contains(@"/1/"))
                    {
                        sqlWhere.Append(@"/1/SQL/");
                    }
                    else if (itemTag[1].Contains(@"/2/"))
                    {
                        sqlWhere.Append(@"/2/SQL/");
                    }
                    sqlWhere.Append(@" AND ");
                }
                else if (itemTag[0].Contains(@"移除一个字段条件"))
                {
                    showTextColumns.Remove(item.ShowText);
                    if (itemTag[1].Contains(@"/3/"))
                    {
                        sqlWhere.Append(@"/3/SQL/");
                    }
                    else if (itemTag[1].Contains(@"/4/"))
                    {
                        sqlWhere.Append(@"/4/SQL/");
                    }
                    sqlWhere.Append(@" AND ");
                }
            }
            #endregion

            // Builds the advanced-filter clause from the remaining tag texts, mapped through the
            // column dictionary.
            string strWhere = AdvancedFilter.GetStrWhereByShowTextAndCols(showTextColumns, MachineAccountColumns, null, null);
            // With an advanced clause, the trailing " AND " joins it. Without one, the last four
            // characters are cut when the builder holds more than four. Example: one tag giving a
            // 7-character fragment plus " AND " is 12 long, and 4 are cut. With no tags the result
            // is empty.
            if (!string.IsNullOrWhiteSpace(strWhere))
            {
                sqlWhere.Append(strWhere);
            }
            else if (sqlWhere.Length > 4)
            {
                //去除最后一个 AND
                sqlWhere = sqlWhere.Remove(sqlWhere.Length - 4, 4);
            }

            return sqlWhere.ToString();
        }
        #endregion

        #region 在搜索框中删除一个查询条件标签
        private void FilterItem_RemoveClick(object e, EventArgs o, ListBoxItemClickWPF u)
        {
            try
            {
                // The sender is the tag's remove button; its Tag tells which selector to reset,
                // and the tag itself arrives as u.
                Button button = (Button)e;
                ListBoxItems.Remove(u);
                if (button.Tag != null)
                {
                    if (button.Tag.ToString().Equals(@"移除全部字段条件"))
                    {
                        //清空查询类型控件 重新选择查询类型后才可执行查询
                        ListBoxTypeItem = null;
                    }
                    else if (button.Tag.ToString().Equals(@"移除一个字段条件"))
                    {
                        ListBoxStateItem = null;
                    }
                }
                // The filter box stays visible while any tag remains.
                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;
                // Reloads so the query reflects the removed tag.
                InitLoad();  //根据现有条件加载数据
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion

        #region 数据控件中显示选中数量和合计金额
        /// <summary>
        /// 数据控件中显示选中数量和合计金额
        /// </summary>
        private void Data_refresh()
        {
            try
            {
                // Sums amt over every selected row, including those on other pages, then rounds to
                // two places with CommonFunctions.RoundDecimal.
                decimal totalAmount = CommonFunctions.RoundDecimal(SelectedDC.Values.ToList().Sum(e => e.amt), 2);
                ShowDataCurrentNum = @"总数量:/*/" + SelectedDC.Count + @"/*/" +
                                     @" 总金额:/*/" + totalAmount + @"";
            }
            catch (Exception)
            {
                ShowDataCurrentNum = @"/*/";
            }
        }
        #endregion

        #region 下载模板
        /// <summary>
        /// 下载模板命令
        /// </summary>
        public ICommand DownloadTemplateCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        try
                        {
                            // The active window becomes the owner; if none is active, the owner is
                            // null.
                            WPF_DownloadTemplate downloadTemplateWindow = new WPF_DownloadTemplate
                            {
                                Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(n => n.IsActive)
                            };
                            ((DownloadTemplateViewModel)downloadTemplateWindow.DataContext).DownloadTemplate();
                            downloadTemplateWindow.ShowDialog();
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex);
                        }
                    });
            }
        }
        #endregion

        #region 从EXCEL中导入数据
        /// <summary>
        /// 从EXCEL中导入数据
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        Import importWindow = new Import
                        {
                            Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(n => n.IsActive),
                        };
                        ((ImportViewModel)importWindow.DataContext)._condition.Clear();
                        ((ImportViewModel)importWindow.DataContext)._condition.Add(@"Trd_Acct", @"Trd_Acct");
                        // Data is reloaded only when the import dialog returns true; false or null
                        // leave the grid as it is.
                        var dialogResult = importWindow.ShowDialog();
                        if (dialogResult.HasValue && dialogResult.Value)
                        {
                            //单击导入(上传excel文件)且已保存时则重新加载数据到界面
                            InitLoad();
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, EntitiesConst.ImportExceptionMessage);
                    }
                });
            }
        }
        #endregion

        #region 搜索框查询条件的命令
        public ICommand TextBlock_OnMouseLeftButtonDown
        {
            get
            {
                // The command parameter carries the ListBox that raised the click.
                return new RelayCommand<ExCommandParameter>(FilterItem_MouseLeftButtonDown);
            }
        }

        public ICommand EmptyFilter_OnMouseLeftButtonDown
        {
            get
            {
                return new RelayCommand(ClearAllFilters);
            }
        }

        public ICommand AdvancedFilterCommand
        {
            get
            {
                return new RelayCommand(ShowAdvancedFilter);
            }
        }
        #endregion

        #region 搜索框高级筛选的查询条件
        /// <summary>
        /// 添加筛选条件
        /// </summary>
        private void ShowAdvancedFilter()
        {
            // The column dictionary passed to the dialog is the same instance InputCollection
            // uses, so removing the two system keys also removes them for later filter building.
            WPF_AdvancedFilter advancedFilterWindow = new WPF_AdvancedFilter
            {
                Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(n => n.IsActive)
            };
            //移除以下系统列,不允许作为高级筛选的条件
            MachineAccountColumns.Remove(@"ledger_ID");
            MachineAccountColumns.Remove(@"Selected");
            (advancedFilterWindow.DataContext as AdvancedFilterViewModel).DicFilter = MachineAccountColumns;
            // New tags are added only when the dialog returns true; each gets the shared remove
            // handler so removing it later also reloads.
            if (advancedFilterWindow.ShowDialog().GetValueOrDefault())
            {
                foreach (ListBoxItemClickWPF item in (advancedFilterWindow.DataContext as AdvancedFilterViewModel).ListBoxItems)
                {
                    item.RemoveClick += FilterItem_RemoveClick;
                    ListBoxItems.Add(item);
                }

                EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;

                InitLoad();  //根据现有条件加载数据

                // Selection is reset after the reload starts, since the new filter may exclude
                // rows that were selected.
                IsAllSelected = false;
                SelectedDC.Clear();
            }
        }
        #endregion

        #region 选中全部数据CheckBox
        public ElraDor.Helper.RelayCommand CheckAll
        {
            get
            {
                return new RelayCommand(CheckAllData);
            }
        }
        private void CheckAllData()
        {
            // The where clause is rebuilt first so the select-all query in IfAllSelectMethod uses
            // the current tags.
            sWhere = InputCollection();
            // Runs on a background task; IfAllSelectMethod uses the dispatcher for its wait image.
            Task.Factory.StartNew(() => IfAllSelectMethod(IsAllSelected));
        }
        #endregion

        #region DataGrid控件行数据更改时触发的事件
        /// <summary>
        /// DataGrid控件行数据更改时触发的事件
        /// </summary>
        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get
            {
                return new RelayCommand<ExCommandParameter>(DataGridSourceUpdated);
            }
        }
        private void DataGridSourceUpdated(ExCommandParameter e)
        {
            // Only binding updates from a row checkbox change SelectedDC; other sources go
            // straight to the select-all recalculation.
            DataTransferEventArgs dataTransfer = e.EventArgs as DataTransferEventArgs;
            if ((dataTransfer.OriginalSource.GetType() == typeof(CheckBox)))
            {
                // The checkbox's DataContext is the row; its Selected value has already been
                // pushed by the binding, so it shows the new state.
                Ledger rowDC = (dataTransfer.OriginalSource as CheckBox).DataContext as Ledger;
                //行状态取反   之前选中再取消选中、之前未选中再选中
                if (rowDC.Selected)
                {
                    // The key checks keep Add from throwing on a repeat click.
                    if (!SelectedDC.ContainsKey(rowDC.ledger_ID))
                    {
                        SelectedDC.Add(rowDC.ledger_ID, rowDC);
                    }
                }
                else
                {
                    if (SelectedDC.ContainsKey(rowDC.ledger_ID))
                    {
                        SelectedDC.Remove(rowDC.ledger_ID);
                    }
                }
            }

            //选中某一行时触发事件
            UpdateAllSelectedState();
        }
        #endregion

        #region 页码数量下拉框选中一个值时触发的查询事件
        /// <summary>
        /// 页码数量下拉框选中一个值时触发的查询事件
        /// </summary>
        public ElraDor.Helper.RelayCommand PageCurrentChanged
        {
            get
            {
                return new RelayCommand(PageChanged);
            }
        }
        private void PageChanged()
        {
            // Goes through InitLoad so a page or page-size change also picks up the current filter
            // tags.
            InitLoad();
        }
        #endregion



        #region 搜索框删除所有高级筛选查询条件
        /// <summary>
        /// 搜索框删除所有高级筛选查询条件
        /// </summary>
        private void ClearAllFilters()
        {
            try
            {
                //移除控件上添加的搜索条件
                ListBoxItems.Clear();

                //清空空白过滤器的Visibility
                EmptyFilterVisibility = Visibility.Hidden;

                //清空查询类型控件
                ListBoxTypeItem = null;
                // Both selectors are cleared with the tags so no stale type or state choice stays.
                ListBoxStateItem = null;

                // Reloads with the now empty filter, then drops the old selection.
                InitLoad();
                SelectedDC.Clear();
                IsAllSelected = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion

        #region 在搜索框的查询条件点击鼠标左键时搜索框查询条件显示为输入待查询条件
        /// <summary> 搜索框的查询条件点击鼠标左键时搜索框查询条件显示为输入待查询条件</summary>
        private void FilterItem_MouseLeftButtonDown(ExCommandParameter e)
        {
            try
            {
                // The parameter must be a ListBox; the cast throws otherwise and the catch logs
                // it.
                ListBox listBox = (ListBox)e.Parameter;
                if (listBox.SelectedItem != null)
                {
                    TextBlock textBlock = ((ListBoxItem)listBox.SelectedItem).Content as TextBlock;
                    // The branch is chosen when the clicked item's text is found inside the fixed
                    // literal; the matching marker item then gets new text and is added once only.
                    if (@"双击定位到高级筛选控件！".Contains(textBlock.Text))
                    {
                        methodItem.ShowText = @"双击定位到" + textBlock.Text;
                        if (!ListBoxItems.Contains(methodItem))
                        {
                            ListBoxItems.Add(methodItem);
                        }
                    }
                    else if (@"双击定位到查找定位控件！".Contains(textBlock.Text))
                    {
                        itemADDLater.ShowText = @"双击定位到" + textBlock.Text;
                        if (!ListBoxItems.Contains(itemADDLater))
                        {
                            ListBoxItems.Add(itemADDLater);
                        }
                    }
                    EmptyFilterVisibility = ListBoxItems.Any() ? Visibility.Visible : Visibility.Hidden;

                    InitLoad();
                }

                // Selection is cleared on every click, even when no list item is selected and
                // nothing is reloaded.
                SelectedDC.Clear();
                IsAllSelected = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        #endregion

    }
}
