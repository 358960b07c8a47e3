/*
 * View model for a WPF screen that lists dbts_info rows for one record picked from a first-search
 * list. The grid's columns are built at runtime from an entity column dictionary. Row loads run on
 * background tasks, and every change to bound collections or to the loading flag goes back through
 * the Dispatcher. Checked rows are tracked in SelectedDC, keyed by dbts_ID. The advanced filter,
 * restore and revocation dialogs read from that state, and afterwards the screen reloads. The
 * filter built by SearchQuery is read once by the next load and then reset, so later reloads run
 * unfiltered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Windows.Input;
using System.Text;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;
using DetailEntities.WM;
using ElraDor.Helper;
using ElraDor.Interactivity;
using ZalraRel;
using ETRIMP_BusinessLogic;
using ElraDor.WPFWindow;
using ElraDor.WPFControl;
using ElraDor.ViewModel;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public class DetailsSearchWZFViewModel : ObservableObject
    {
        /// <summary>
        /// A new worker is created on each SearchQuery call. Its DoWork only calls StartSearch,
        /// which queues the real load on another task, so the worker finishes almost at once.
        /// </summary>
        private BackgroundWorker searchWorker;
        /// <summary>
        /// These are the conditions copied back from the advanced filter dialog. Their ShowText
        /// values are what SearchQuery turns into the where clause.
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
        private string _NMax;
        private bool _IsAllSelected;
        /// <summary>
        /// The footer fields start as texts fetched by LookupText and keep them until GlhNumber
        /// overwrites them with sums over the loaded rows.
        /// </summary>
        private string _expornum = LookupText(1952);
        private string _importnum = LookupText(1978);
        private string _dollerprisenum = LookupText(2004);
        private string _jsmoneynum = LookupText(2028);
        private string _ktsmoneynum = LookupText(2050);
        /// <summary>
        /// MDs is the data access used here for the first-search list, the row query and the total
        /// count.
        /// </summary>
        private readonly MatchingDocumentBizLogic MDs = new MatchingDocumentBizLogic();
        private ObservableCollection<dbts_info> _DbtsDataCollection = new ObservableCollection<dbts_info>();
        private ObservableCollection<DataGridColumn> _DbtsGridColumn = new ObservableCollection<DataGridColumn>();
        /// <summary>
        /// Each key is the row property a text column binds to, and each value is its header text.
        /// LoadDetailsColumns fills this, and CreateGridColumns and OpenAdvancedFilter read it.
        /// </summary>
        private Dictionary<string, string> _DbtsDetailsColumns = new Dictionary<string, string>();
        /// <summary>
        /// Keying by dbts_ID holds each checked row at most once. The checkbox handler,
        /// SelectedCustomsCollection and IfAllSelectMethod all write to this dictionary.
        /// </summary>
        private Dictionary<string, dbts_info> _SelectedDC = new Dictionary<string, dbts_info>();
        private bool _WaitImg;
        private string _ShowDataCurrentNumDbts = "";
        private ObservableCollection<dbts_info> _DbtsDecalreCollection = new ObservableCollection<dbts_info>();
        private dbts_info _DbtsItem;
        /// <summary>
        /// This filter is used once: LoadDbtsData clears it to "" after its query, so the bottom
        /// click and revoke reloads see no filter.
        /// </summary>
        private string _searchWhere;

        public DetailsSearchWZFViewModel()
        {
            InitLoad();
        }

        #region 下拉框 
        /// <summary>
        /// 法检名称
        /// </summary>
        public string NMax
        {
            get { return _NMax; }
            set
            {
                _NMax = value;
                RaisePropertyChanged("NMax");
            }
        }
        #endregion
        #region 检索条件，用于底部显示
        /// <summary>
        /// 检索条件
        /// </summary>
        public string sWhere { get; set; }

        #endregion
        /// <summary>
        /// 全选标识
        /// </summary>
        public bool IsAllSelected
        {
            get { return _IsAllSelected; }
            set
            {
                _IsAllSelected = value;
                RaisePropertyChanged("IsAllSelected");
            }
        }

        #region 底部统计数量 - 导出票数
        /// <summary>
        /// 导出票数
        /// </summary>
        public string ExportNum
        {
            get { return _expornum; }
            set
            {

                _expornum = value;
                RaisePropertyChanged("ExportNum");
            }
        }
        #endregion

        #region 底部统计数量 - 进口票数
        /// <summary>
        /// 进口票数
        /// </summary>
        public string ImportNum
        {
            get { return _importnum; }
            set
            {

                _importnum = value;
                RaisePropertyChanged("ImportNum");
            }
        }
        #endregion

        #region 底部统计数量 - $总价
        /// <summary>
        /// $总价
        /// </summary>
        public string DollerPriseNum
        {
            get { return _dollerprisenum; }
            set
            {

                _dollerprisenum = value;
                RaisePropertyChanged("DollerPriseNum");
            }
        }
        #endregion

        #region 底部统计数量 - js总金额
        /// <summary>
        /// js总金额
        /// </summary>
        public string JsMoneyNum
        {
            get { return _jsmoneynum; }
            set
            {

                _jsmoneynum = value;
                RaisePropertyChanged("JsMoneyNum");
            }
        }
        #endregion

        #region 底部统计数量 - kts总金额
        /// <summary>
        /// kts总金额
        /// </summary>
        public string KtsMoneyNum
        {
            get { return _ktsmoneynum; }
            set
            {

                _ktsmoneynum = value;
                RaisePropertyChanged("KtsMoneyNum");
            }
        }
        #endregion
        #region 表体数据相关 - 声明DataGrid表体数据集合
        /// <summary>
        /// 表体数据集合
        /// </summary>
        public ObservableCollection<dbts_info> DbtsDataCollection
        {
            get { return _DbtsDataCollection; }
            set
            {
                _DbtsDataCollection = value;
                RaisePropertyChanged("DbtsDataCollection");
            }
        }
        #endregion

        #region 表体数据相关 - 声明DataGrid自动创建列集合
        /// <summary>
        /// 表体列集合
        /// </summary>
        public ObservableCollection<DataGridColumn> DbtsGridColumn
        {
            get { return _DbtsGridColumn; }
            set
            {
                _DbtsGridColumn = value;
                RaisePropertyChanged("DbtsGridColumn");
            }
        }
        #endregion 表体数据相关 - 声明DataGrid自动创建列集合
        #region 表体数据相关 - 表头列名Dictionary
        /// <summary>
        /// 表头列名
        /// </summary>
        public Dictionary<string, string> DbtsDetailsColumns
        {
            // Unlike most properties here, this setter and the SelectedDC setter raise no change
            // notification, so bindings are not told when the dictionary is replaced.
            get { return _DbtsDetailsColumns; }
            set
            {
                _DbtsDetailsColumns = value;
            }
        }

        #endregion

        #region 表体数据相关 - SelectedDC
        /// <summary>
        /// SelectedDC
        /// </summary>
        public Dictionary<string, dbts_info> SelectedDC
        {
            get { return _SelectedDC; }
            set
            {
                _SelectedDC = value;
            }

        }

        #endregion

        /// <summary>
        /// 是否显示加载动画
        /// </summary>
        public bool WaitImg
        {
            get { return _WaitImg; }
            set
            {
                _WaitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }

        #region 底部数量统计
        /// <summary>
        /// 底部数量统计
        /// </summary>
        private int TransitQueryDataAmount()
        {
            // A failing count query is reported as 0, so ShowDataCurrentNum shows a total of 0
            // instead of throwing on the background thread it runs on.
            try
            {
                return MDs.QueryDataAmount(LookupText(4890));
            }
            catch (Exception)
            {
                return 0;
            }

        }
        #endregion

        #region 底部数量统计
        /// <summary>
        /// This is the footer text "showing first N / total M" written by ShowDataCurrentNum after
        /// each load.
        /// </summary>
        public string ShowDataCurrentNumDbts
        {
            get { return _ShowDataCurrentNumDbts; }
            set
            {
                _ShowDataCurrentNumDbts = value;
                RaisePropertyChanged("ShowDataCurrentNumDbts");
            }
        }
        #endregion
        /// <summary>
        /// 搜索界面默认 - 搜索出来的展示数据
        /// </summary>
        public ObservableCollection<dbts_info> DbtsDecalreCollection
        {
            get { return _DbtsDecalreCollection; }
            set
            {
                _DbtsDecalreCollection = value;
                RaisePropertyChanged("DbtsDecalreCollection");

            }
        }
        /// <summary>
        /// 搜索界面默认 - 当前选中的展示数据
        /// </summary>
        public dbts_info DbtsItem
        {
            get { return _DbtsItem; }
            set
            {
                _DbtsItem = value;
                RaisePropertyChanged("DbtsItem");
            }
        }

        /// <summary>
        /// 高级查询语句
        /// </summary>
        private string SearchWhere
        {
            get { return _searchWhere; }
            set { _searchWhere = value; }
        }

        public void InitLoad()
        {
            // The column dictionary has to be loaded before CreateGridColumns reads it.
            // GetDecalreList chooses DbtsItem and then queues the first row load.
            IsAllSelected = false;
            SelectedDC.Clear();
            LoadDetailsColumns(LookupText(5136));
            GetDecalreList();
            CreateGridColumns();
        }

        /// <summary>
        /// 读取表头列名
        /// </summary>
        private void LoadDetailsColumns(string entityName)
        {
            // Clearing first lets a repeat call refill without Add hitting keys left over from the
            // last load.
            DbtsDetailsColumns.Clear();
            // The outer dictionary holds one inner dictionary of attributes per entity column. A
            // null or empty result leaves the column map empty, so only the tick column is built.
            Dictionary<string, Dictionary<string, string>> entities = new CommonFunction().LoadEntitiesDictionary(entityName, LookupText(3020), false);
            if (entities == null || entities.Count == 0)
            {
                return;
            }
            // Only column descriptions that have the marker attribute with the expected value are
            // kept. Entries without that attribute are skipped instead of throwing on lookup.
            foreach (Dictionary<string, string> column in entities.Values
                .Where(d => d.ContainsKey(LookupText(3316)))
                .Where(d => d[LookupText(3316)].Equals(LookupText(3338))))
            {
                // Add throws ArgumentException if two kept columns share a property name, and
                // neither this method nor InitLoad catches it.
                DbtsDetailsColumns.Add(column[LookupText(3046)], column[LookupText(3020)]);
            }
        }

        private void StartSearch()
        {
            try
            {
                // The load is fire-and-forget. This catch covers only a failure to queue the task;
                // errors inside LoadDbtsData are logged there.
                System.Threading.Tasks.Task.Factory.StartNew(new Action(LoadDbtsData));
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 创建表体列
        /// </summary>
        private void CreateGridColumns()
        {
            // The tick column is added right after the clear, so it is always the first column,
            // and the text columns follow in dictionary order.
            DbtsGridColumn.Clear();
            AddSelectColumn();
            foreach (KeyValuePair<string, string> item in DbtsDetailsColumns)
            {
                DataGridTextColumn textColumn = new DataGridTextColumn();
                textColumn.Header = item.Value;
                // Each text column binds to the property named by the key and shows the value as
                // its header. All of them are read-only, so only the tick column can be edited.
                textColumn.Binding = new Binding(item.Key);
                textColumn.IsReadOnly = true;
                DataGridColumn column = textColumn;
                // ClipboardContentBinding falls back to the column's Binding when none is set, so
                // this StringFormat is placed on that same Binding object. It is set before the
                // column is added.
                if (column.Header.ToString().Equals(LookupText(1826)))
                {
                    column.ClipboardContentBinding.StringFormat = LookupText(3058);
                }
                if (column.Header.ToString().Equals(LookupText(3082)))
                {
                    column.ClipboardContentBinding.StringFormat = LookupText(3058);
                }
                if (column.Header.ToString().Equals(LookupText(5158)))
                {
                    column.ClipboardContentBinding.StringFormat = LookupText(3058);
                }
                DbtsGridColumn.Add(column);
            }
        }

        /// <summary>
        /// 添加勾选列
        /// </summary>
        private void AddSelectColumn()
        {
            // The pieces are joined in this order into one markup string for the template column.
            StringBuilder xaml = new StringBuilder();
            xaml.Append(LookupText(5170));
            xaml.Append(LookupText(5222));
            xaml.Append(LookupText(5358));
            xaml.Append(LookupText(5474));
            xaml.Append(LookupText(5540));
            xaml.Append(LookupText(6144));
            xaml.Append(LookupText(6212));
            xaml.Append(LookupText(6292));
            xaml.Append(LookupText(6324));
            xaml.Append(LookupText(6620));
            xaml.Append(LookupText(6654));
            xaml.Append(LookupText(6734));
            // The checkbox column is built from XAML text at runtime because a template column
            // cannot be assembled from plain property setters the way the text columns are.
            // guard: the markup is hidden text, read as "" here, which XamlReader.Parse refuses (this runs in the constructor
            // the start's main view model calls); empty markup is taken as no tick column
            if (xaml.Length == 0) return;
            // The parsed root element must be a DataGridTemplateColumn; any other root makes this
            // cast throw InvalidCastException.
            DataGridTemplateColumn selectColumn = (DataGridTemplateColumn)XamlReader.Parse(xaml.ToString());
            DbtsGridColumn.Add(selectColumn);
        }

        /// <summary>
        /// 计算底部统计数量
        /// </summary>
        public void GlhNumber()
        {
            //$总价
            DollerPriseNum = string.Format("{0}", DbtsDataCollection.Sum(s => Convert.ToDouble(s.usd_amt)));
            //进口数量
            ExportNum = string.Format("{0}", DbtsDataCollection.Sum(s => s.qnt));

            JsMoneyNum = string.Format("{0}", DbtsDataCollection.Sum(s => Convert.ToDouble(s.amt)));

            KtsMoneyNum = string.Format("{0}", DbtsDataCollection.Sum(s => Convert.ToDouble(s.ts_amt)));
        }
        public void SearchQuery()
        {
            try
            {
                //获取高级查询的语句
                SearchWhere = ETRIMP_Common.AdvancedFilter.GetStrWhereByShowTextAndCols(ListBoxItems.Select(s => s.ShowText).ToList(), DbtsDetailsColumns, null, null);
                // A clause of zero or one characters is taken as no filter. For example, "" or a
                // lone character becomes "", so the load runs unfiltered.
                if (SearchWhere.Length <= 1)
                {
                    SearchWhere = "";
                }
                // The worker reports progress and supports cancellation, but the handlers shown
                // here use neither, and RunWorkerCompleted has nothing to do.
                searchWorker = new BackgroundWorker();
                searchWorker.WorkerReportsProgress = true;
                searchWorker.WorkerSupportsCancellation = true;
                searchWorker.DoWork += new DoWorkEventHandler(SearchWorker_DoWork);
                searchWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SearchWorker_RunWorkerCompleted);
                searchWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // A failure while building the clause or starting the worker is logged, and no
                // load is queued.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, LookupText(3238));
            }
        }

        private void SearchWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            StartSearch();
        }
        private void SearchWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        /// <summary>
        /// 收集选中集合
        /// </summary>
        public void SelectedCustomsCollection()
        {
            try
            {
                // This syncs SelectedDC with the Selected flags on the loaded rows. Checked rows
                // are added or replaced by ID so the current object wins, and unchecked rows are
                // removed. Entries for rows not loaded now are left alone.
                if (DbtsDataCollection.Count > 0)
                {
                    foreach (var item in DbtsDataCollection)
                    {
                        if (item.Selected)
                        {
                            //重复判断
                            if (SelectedDC.Keys.Contains(item.dbts_ID))
                            {
                                SelectedDC[item.dbts_ID] = item;
                            }
                            else
                            {
                                SelectedDC.Add(item.dbts_ID, item);
                            }
                        }
                        else
                        {
                            SelectedDC.Remove(item.dbts_ID);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public void IfAllSelectMethod(bool bl)
        {
            try
            {
                // This runs on a task from CheckAllSelected. Waiting on BeginInvoke blocks until
                // the UI thread has set the flag, and the 80 ms sleep gives it time to draw the
                // animation.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    WaitImg = true;
                })).Wait();
                //临时停顿，刷新UI
                System.Threading.Thread.Sleep(80);
                // The selection is rebuilt from scratch: it is empty when bl is false and holds
                // every loaded row when bl is true. A duplicate dbts_ID makes Add throw into the
                // catch below, which still hides the animation.
                SelectedDC.Clear();

                #region 填充本页数据
                if (bl)
                {
                    foreach (dbts_info item in DbtsDataCollection)
                        SelectedDC.Add(item.dbts_ID, item);
                }
                #endregion

                // ToList takes a snapshot, so each row's flag is set while iterating a copy
                // instead of the bound collection.
                DbtsDataCollection.ToList().ForEach(item => item.Selected = bl);

                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));

                Console.WriteLine(ex);
            }
        }

        private void RefreshAllSelected()
        {
            // With no rows, IsAllSelected keeps whatever value it had.
            if (DbtsDataCollection.Count() <= 0)
            {
                return;
            }
            //全选(IsAllSelected == true)，和关闭全选(IsAllSelected == false)
            if (DbtsDataCollection.Count(s => s.Selected == false) <= 0)
            {
                IsAllSelected = true;
            }
            else
            {
                IsAllSelected = false;
            }
        }

        /// <summary>
        /// 检索后，显示当前加载数目
        /// </summary>
        private void ShowDataCurrentNum()
        {
            try
            {
                // qcount is the total from the count query (0 on failure), and count is the number
                // of rows loaded. For example, 200 loaded of 1500 reads "显示前200条 / 共1500条".
                int qcount = TransitQueryDataAmount();
                //当前显示
                int count = DbtsDataCollection.Count();
                ShowDataCurrentNumDbts = string.Format("显示前{0}条 / 共{1}条", count, qcount);
            }
            catch (Exception)
            {
                ShowDataCurrentNumDbts = "";
            }
        }



        /// <summary>
        /// 得到Decalre DataGrid数据
        /// </summary>
        public void GetDecalreList()
        {
            try
            {
                // The whole first-search collection is replaced, which raises a change
                // notification for the list.
                DbtsDecalreCollection = new ObservableCollection<dbts_info>(MDs.GetDbtsFirstSearchData<dbts_info>(null));
                // The first entry becomes DbtsItem, which LoadDbtsData needs for its query. With
                // an empty list DbtsItem is null, and the next load clears the grid.
                if (DbtsDecalreCollection != null && DbtsDecalreCollection.Count > 0)
                {
                    DbtsItem = DbtsDecalreCollection[0];
                }
                else
                {
                    DbtsItem = null;
                }
                StartSearch();
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "GetDecalreList");
            }
        }

        public ICommand btnSearchClick
        {
            // Each of these command getters builds a new RelayCommand on every read.
            get { return new RelayCommand(new Action(OpenAdvancedFilter)); }
        }

        public ICommand btnDeleteClick
        {
            get { return new RelayCommand(new Action(RestoreSelected)); }
        }

        public RelayCommand<ExCommandParameter> IsBottomClickCommand
        {
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(BottomClick)); }
        }

        public RelayCommand CheckAll
        {
            get { return new RelayCommand(new Action(CheckAllSelected)); }
        }

        public RelayCommand<ExCommandParameter> DataGridDeclaration_SourceUpdated
        {
            get { return new RelayCommand<ExCommandParameter>(new Action<ExCommandParameter>(DataGridSourceUpdated)); }
        }

        public ICommand RevokedCommand
        {
            get { return new RelayCommand(new Action(RevokeSelected)); }
        }

        #region 开线程区域
        /// <summary>
        /// 这个是执行搜索 - 关联搜索出数据放入DbtsDataCollection中
        /// </summary>
        private void LoadDbtsData()
        {
            // Waiting on BeginInvoke makes sure the animation flag is set on the UI thread before
            // the blocking query starts, and the sleep lets it draw.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                WaitImg = true;
            })).Wait();
            System.Threading.Thread.Sleep(80);
            try
            {
            // Without a current item there is nothing to query, so the grid is emptied on the UI
            // thread.
            if (DbtsItem == null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    DbtsDataCollection.Clear();
                }));
            }
            else
            {
                // Rows are queried by the current item's sb_ym and sb_pc plus the one-time filter,
                // which is cleared right after.
                ObservableCollection<dbts_info> result = new ObservableCollection<dbts_info>(MDs.GetDbtsData<dbts_info>(DbtsItem.sb_ym, DbtsItem.sb_pc, SearchWhere));
                SearchWhere = "";
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The result goes into the existing DbtsDataCollection through CopyCollection
                    // on the UI thread instead of replacing the property.
                    ETRIMP_BusinessLogic.DataGridQuickUpdate.CopyCollection<dbts_info>(DbtsDataCollection, result);
                }));
            }
            // The footer count and sums are computed on this background thread after the grid
            // update has finished on the UI thread.
            ShowDataCurrentNum();
            GlhNumber();
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "LoadDbtsData");
            }
            // WaitImg is cleared on every path through this method. An exception in the load is
            // logged above, so the animation is still hidden.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                /*Set Progressabar to false*/
                WaitImg = false;
            }));
        }
        #endregion

        /// <summary>
        /// 打开高级查询窗口
        /// </summary>
        private void OpenAdvancedFilter()
        {
            WPF_AdvancedFilter filterWindow = new WPF_AdvancedFilter();
            // The dialog is owned by the active window, or by none if no window is active.
            filterWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            // These fifteen column keys are not offered in the filter. They are compared against
            // DbtsDetailsColumns keys, which are property names and not headers.
            string[] excludedColumns = new string[]
            {
                LookupText(6808), LookupText(6826), LookupText(6838), LookupText(6856), LookupText(6874),
                LookupText(6886), LookupText(6904), LookupText(6920), LookupText(6940), LookupText(6954),
                LookupText(6970), LookupText(6978), LookupText(6986), LookupText(6996), LookupText(7012)
            };
            Dictionary<string, string> filterColumns = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> item in DbtsDetailsColumns)
            {
                if (!excludedColumns.Contains(item.Key))
                {
                    filterColumns.Add(item.Key, item.Value);
                }
            }
            ((AdvancedFilterViewModel)filterWindow.DataContext).DicFilter = filterColumns;
            // Only on OK are the stored conditions replaced and a search started. Cancelling keeps
            // the previous conditions and the grid as it is.
            if (filterWindow.ShowDialog() == true)
            {
                ListBoxItems.Clear();
                foreach (ListBoxItemClickWPF item in ((AdvancedFilterViewModel)filterWindow.DataContext).ListBoxItems)
                {
                    ListBoxItems.Add(item);
                }
                SearchQuery();
            }
        }

        /// <summary>
        /// 还原选中数据
        /// </summary>
        private void RestoreSelected()
        {
            // The selection is refreshed from the row flags first, so rows checked without a
            // checkbox event are included.
            SelectedCustomsCollection();
            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, LookupText(3522), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            WPF_Restore restoreWindow = new WPF_Restore();
            restoreWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            RestoreViewModel restoreViewModel = (RestoreViewModel)restoreWindow.DataContext;
            // The dialog gets a new collection holding the selected rows, and its message is
            // formatted with the selected count.
            restoreViewModel.DbtsDeclarationsCollection = new ObservableCollection<dbts_info>(SelectedDC.Values.ToList());
            restoreViewModel.Message = string.Format(LookupText(3548), SelectedDC.Count);
            restoreWindow.ShowDialog();
            // After a successful restore, the selection is dropped and both the first-search list
            // and its rows are reloaded. A cancel keeps the selection.
            if (restoreWindow.DialogResult == true)
            {
                IsAllSelected = false;
                SelectedDC.Clear();
                GetDecalreList();
            }
        }

        private void BottomClick(ExCommandParameter parameter)
        {
            // With no current item there is nothing to query, so the click does nothing.
            if (DbtsItem == null)
            {
                return;
            }
            try
            {
                StartSearch();
            }
            catch (Exception)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    WaitImg = false;
                }));
            }
        }

        private void CheckAllSelected()
        {
            // The current IsAllSelected value is passed in. Running off the UI thread matters
            // because IfAllSelectMethod blocks on the Dispatcher, and that wait would deadlock on
            // the UI thread.
            System.Threading.Tasks.Task.Factory.StartNew(() => IfAllSelectMethod(IsAllSelected));
        }

        private void DataGridSourceUpdated(ExCommandParameter parameter)
        {
            DataTransferEventArgs args = parameter.EventArgs as DataTransferEventArgs;
            // The exact type comparison matches only a CheckBox itself, so source updates from
            // other elements or from CheckBox subclasses change no selection.
            if (args.OriginalSource.GetType() == typeof(CheckBox))
            {
                dbts_info item = ((CheckBox)args.OriginalSource).DataContext as dbts_info;
                // The ContainsKey guards keep Add from throwing on a row already held and skip
                // removing a row not held.
                if (item.Selected)
                {
                    if (!SelectedDC.ContainsKey(item.dbts_ID))
                    {
                        SelectedDC.Add(item.dbts_ID, item);
                    }
                }
                else
                {
                    if (SelectedDC.ContainsKey(item.dbts_ID))
                    {
                        SelectedDC.Remove(item.dbts_ID);
                    }
                }
            }
            // The header tick state is recomputed after every source update, including ones that
            // did not come from a checkbox.
            RefreshAllSelected();
        }

        /// <summary>
        /// 撤销选中数据
        /// </summary>
        private void RevokeSelected()
        {
            SelectedCustomsCollection();
            if (SelectedDC == null || SelectedDC.Count == 0)
            {
                ETRIMP_MessageBoxWPF.Show(null, LookupText(3522), ETRIMP_MessageBoxCaption.Prompt, ETRIMP_MessageBoxIcon.None, ETRIMP_MessageBoxButtons.OK);
                return;
            }
            WPF_Revocation revocationWindow = new WPF_Revocation();
            revocationWindow.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            RevocationViewModel revocationViewModel = (RevocationViewModel)revocationWindow.DataContext;
            // The revocation dialog gets the match type WZF and the selected rows, and its message
            // is formatted with the selected count.
            revocationViewModel.RevocationViewModels(MatchingType.WZF, SelectedDC.Values.ToList());
            revocationViewModel.Message = string.Format(LookupText(3608), SelectedDC.Count);
            revocationWindow.ShowDialog();
            // After a successful revocation, the selection is dropped and only the rows for the
            // current item are reloaded. The first-search list is kept, unlike in RestoreSelected.
            if (revocationWindow.DialogResult == true)
            {
                IsAllSelected = false;
                SelectedDC.Clear();
                StartSearch();
            }
        }

        /// <summary>
        /// Every literal text in the class is fetched by numeric id through
        /// CryptoHelper.DecryptResourceString. The field initializers call it, so it runs before
        /// the constructor body.
        /// </summary>
        private static string LookupText(int id)
        {
            return Formatting.CryptoHelper.DecryptResourceString(id);
        }
    }
}
