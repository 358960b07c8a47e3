/*
 * Backs a WPF details search screen. Construction builds two column maps (display name by binding
 * path) from entity metadata, merges them, starts a background load of the document list, and
 * builds read-only grid columns from the maps. SearchQuery turns the filter texts in ListBoxItems
 * into two where strings, runs the query on a BackgroundWorker, and merges the results into
 * ImportanceCommanCollection, dropping duplicates by three key fields, then selects the first
 * document. tssb_Collection and tsjh_Collection are written on the worker thread and read by the
 * completion handler, while WaitImg is toggled through the dispatcher around each load. GlhNumber
 * sums the export and import detail collections into the formatted total properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using Entities.MatchingDocuments;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFControl;
using ElraDor.WPFWindow;
using ZalraRel;
using ETRIMP_BusinessLogic;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 明细检索
    /// </summary>
    public class DetailsSearchViewModel : ObservableObject
    {
        #region 定义变量

        /// <summary>
        /// TabItem的高度
        /// </summary>
        private double _tabItemHeigth = 40;

        /// <summary>
        /// 进口依据--当前展示数据条数
        /// </summary>
        private string _showDataCurrentNumTssb = null;
        /// <summary>
        /// 进口计划--当前展示数据条数
        /// </summary>
        private string _showDataCurrentNumTsjh = null;

        /// <summary>
        /// 线程
        /// </summary>
        private BackgroundWorker m_BackgroundWorker;
        /// <summary>
        /// 1V单列表
        /// </summary>
        private ObservableCollection<ExportDetails> tssb_Collection;
        /// <summary>
        /// 1N单列表
        /// </summary>
        private ObservableCollection<ExportDetails> tsjh_Collection;
        /// <summary>
        /// 数据访问层
        /// </summary>
        private readonly MatchingDocumentBizLogic matchingBizLogic;
        /// <summary>
        /// 导出数据所有列
        /// </summary>
        private Dictionary<string, string> _ExportDetailsColumns;
        /// <summary>
        /// 进口数据所有列
        /// </summary>
        private Dictionary<string, string> _ImportDetailsColumns;
        /// <summary>
        /// 进口导出数据汇总列
        /// </summary>
        private Dictionary<string, string> _ImportAndExportDetailsColumns;

        /// <summary>
        /// 进口导出数据汇总列
        /// </summary>
        private List<string> LstImportAndExportDetailsColumns;

        /// <summary>
        /// 已加入ListBox中的筛选列
        /// </summary>
        private ObservableCollection<ListBoxItemClickWPF> ListBoxItems;
        /// <summary>
        /// 最大数据量
        /// </summary>
        private string _NMax = null;
        /// <summary>
        /// where条件
        /// </summary>
        private string _sWhere = null;
        /// <summary>
        /// 当前选中的第一张单的进口数据集合
        /// </summary>
        private ObservableCollection<ExportDetails> _ImportanceCommanCollection;
        /// <summary>
        /// 当前选中的第一张单的进口数据集合Item
        /// </summary>
        private ExportDetails _ImportanceCommanCollectionItem;
        /// <summary>
        /// 进口_查询出的数据集DataCollection
        /// </summary>
        private ObservableCollection<ExportDetails> _ImportDataCollection;
        /// <summary>
        /// 出口_查询出的数据集DataCollection
        /// </summary>
        private ObservableCollection<ExportDetails> _ExportDataCollection;
        /// <summary>
        /// 出口_查询出的数据集DataColumn
        /// </summary>
        private ObservableCollection<DataGridColumn> _ExportGridColumn;
        /// <summary>
        /// 进口_查询出的数据集DataColumn
        /// </summary>
        private ObservableCollection<DataGridColumn> _ImportGridColumn;
        /// <summary>
        /// 已选择的表体
        /// </summary>
        private Dictionary<string, ExportDetails> _SelectedDC;
        /// <summary>
        /// 是否全部选中
        /// </summary>
        private bool _IsAllSelected = false;
        /// <summary>
        /// 出口_数量
        /// </summary>
        private string _ExportNum = null;
        /// <summary>
        /// 进口_数量
        /// </summary>
        private string _ImportNum = null;
        /// <summary>
        /// 美金
        /// </summary>
        private string _DollerPriseNum = null;
        /// <summary>
        /// 舰规_金额
        /// </summary>
        private string _JsMoneyNum = null;
        /// <summary>
        /// 口岸_金额
        /// </summary>
        private string _KtsMoneyNum = null;
        /// <summary>
        /// 忙碌
        /// </summary>
        private bool _sWaitImg = false;
        #endregion

        #region 构造
        /// <summary>
        /// 初始化
        /// </summary>
        public DetailsSearchViewModel()
        {
            tssb_Collection = new ObservableCollection<ExportDetails>();
            tsjh_Collection = new ObservableCollection<ExportDetails>();
            ListBoxItems = new ObservableCollection<ListBoxItemClickWPF>();
            _SelectedDC = new Dictionary<string, ExportDetails>();
            matchingBizLogic = new MatchingDocumentBizLogic();
            _ImportanceCommanCollection = new ObservableCollection<ExportDetails>();
            _ImportDataCollection = new ObservableCollection<ExportDetails>();
            _ExportDataCollection = new ObservableCollection<ExportDetails>();
            _ExportGridColumn = new ObservableCollection<DataGridColumn>();
            _ImportGridColumn = new ObservableCollection<DataGridColumn>();
            _ExportDetailsColumns = new Dictionary<string, string>();
            _ImportDetailsColumns = new Dictionary<string, string>();
            _ImportAndExportDetailsColumns = new Dictionary<string, string>();

            this.LstImportAndExportDetailsColumns = new List<string>();
            // InitLoad must come last because it clears and fills the dictionaries and collections
            // created above; calling it earlier would dereference null fields.
            InitLoad();
        }
        #endregion

        #region 属性

        /// <summary>
        /// 进口依据的TabItem高度
        /// </summary>
        public double TabItemHeigth
        {
            get { return _tabItemHeigth; }
            set
            {
                // InitLoad sets this to 0 when GlobalSystemParam.ForeignServiceVisibility is not
                // Visible; the setter raises PropertyChanged so bound views pick up the new
                // height.
                _tabItemHeigth = value;
                RaisePropertyChanged("TabItemHeigth");
            }
        }

        /// <summary>
        /// 获取进口依据当前数据总量
        /// </summary>
        /// <returns></returns>
        private int GetTssbDataCurrentCount()
        {
            // Any exception from the count query is swallowed and returns 0, so a caller cannot
            // tell an empty table from a failed query.
            try
            {
                return matchingBizLogic.QueryDataAmount("ZX_INTERFACEPORTITEM_1V");
            }
            catch (Exception )
            {
                return 0;
            }
        }
        /// <summary>
        /// 获取进口计划当前数据总量
        /// </summary>
        /// <returns></returns>
        private int GetTsjhDataCurrentCount()
        {
            // Same rule as the 1V count: a failure yields 0 rather than an exception.
            try
            {
                return matchingBizLogic.QueryDataAmount("ZX_IMPORTPLANPORTITEM_1N");
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 进口依据_当前展示数据条数/当前数据总量
        /// </summary>
        public string ShowDataCurrentNumTssb
        {
            get { return _showDataCurrentNumTssb; }
            set
            {
                _showDataCurrentNumTssb = value;
                RaisePropertyChanged("ShowDataCurrentNumTssb");
            }
        }
        /// <summary>
        /// 进口计划_当前展示数据条数/当前数据总量
        /// </summary>
        public string ShowDataCurrentNumTsjh
        {
            get { return _showDataCurrentNumTsjh; }
            set
            {
                _showDataCurrentNumTsjh = value;
                RaisePropertyChanged("ShowDataCurrentNumTsjh");
            }
        }

        /// <summary>
        /// 出口依据_数据表
        /// </summary>
        public Dictionary<string, string> ExportDetailsColumns
        {
            // The setter raises no PropertyChanged, so replacing the dictionary does not refresh
            // bindings; InitLoad and WGAlignmentfield mutate the existing instance instead.
            get { return _ExportDetailsColumns; }
            set { _ExportDetailsColumns = value; }
        }
        /// <summary>
        /// 暂存、进口计划_数据表
        /// </summary>
        public Dictionary<string, string> ImportDetailsColumns
        {
            get { return _ImportDetailsColumns; }
            set { _ImportDetailsColumns = value; }
        }

        /// <summary>
        /// 进口、出口_数据表/用于DataGrid显示
        /// </summary>
        public Dictionary<string, string> ImportAndExportDetailsColumns
        {
            // Filled by InitLoad as the union of the export and import maps, with the export entry
            // kept when both have the same key.
            get { return _ImportAndExportDetailsColumns; }
            set { _ImportAndExportDetailsColumns = value; }
        }

        /// <summary>
        /// 产业类型最大数据量
        /// </summary>
        public string NMax
        {
            // GlhNumber sets this to the ldlp_no of the selected document, or to an empty string
            // when nothing is selected.
            get { return _NMax; }
            set
            {
                _NMax = value;
                RaisePropertyChanged("NMax");
            }
        }

        /// <summary>
        /// where条件字符串
        /// </summary>
        public string sWhere
        {
            // SearchQuery resets this to an empty string before each search, and FirstSearch
            // passes it to GetFirstSearchData.
            get { return _sWhere; }
            set
            {
                _sWhere = value;
            }
        }

        /// <summary>
        /// 1V单查询条件
        /// </summary>
        private string wheretssb
        {
            // Built in SearchQuery from ImportDetailsColumns and sent to GetImportData; an empty
            // value means no 1V condition.
            get;set;
        }
        /// <summary>
        /// 1N单查询条件
        /// </summary>
        private string wheretsjh
        {
            // Built in SearchQuery from ExportDetailsColumns and sent to GetExportData; an empty
            // value means no 1N condition.
            get;set;
        }

        /// <summary>
        /// 当前选中的第一张单的进口数据集合
        /// </summary>
        public ObservableCollection<ExportDetails> ImportanceCommanCollection
        {
            get { return _ImportanceCommanCollection; }
            set
            {
                // The completion handler sometimes replaces this collection, which goes through
                // this setter, and sometimes clears and refills it in place, which relies on the
                // collection's own change events.
                _ImportanceCommanCollection = value;
                base.RaisePropertyChanged("ImportanceCommanCollection");
            }
        }
        /// <summary>
        /// 当前选中的第一张单的进口数据集合Item
        /// </summary>
        public ExportDetails ImportanceCommanCollectionItem
        {
            get { return _ImportanceCommanCollectionItem; }
            set
            {
                // The setter raises PropertyChanged even when the value is unchanged, because
                // there is no equality check.
                _ImportanceCommanCollectionItem = value;
                RaisePropertyChanged("ImportanceCommanCollectionItem");
            }
        }
        /// <summary>
        /// 进口_查询出的数据集DataCollection
        /// </summary>
        public ObservableCollection<ExportDetails> ImportDataCollection
        {
            get { return _ImportDataCollection; }
            set
            {
                _ImportDataCollection = value;
                base.RaisePropertyChanged("ImportDataCollection");
            }
        }

        /// <summary>
        /// 出口_查询出的数据集DataCollection
        /// </summary>
        public ObservableCollection<ExportDetails> ExportDataCollection
        {
            get { return _ExportDataCollection; }
            set
            {
                _ExportDataCollection = value;
                base.RaisePropertyChanged("ExportDataCollection");
            }
        }
        /// <summary>
        /// 出口_查询出的数据集DataColumn
        /// </summary>
        public ObservableCollection<DataGridColumn> ExportGridColumn
        {
            get { return _ExportGridColumn; }
            set
            {
                _ExportGridColumn = value;
                base.RaisePropertyChanged("ExportGridColumn");
            }
        }

        /// <summary>
        /// 进口_查询出的数据集DataColumn
        /// </summary>
        public ObservableCollection<DataGridColumn> ImportGridColumn
        {
            get { return _ImportGridColumn; }
            set
            {
                _ImportGridColumn = value;
                base.RaisePropertyChanged("ImportGridColumn");
            }
        }

        /// <summary>
        /// 已选择的表体
        /// </summary>
        public Dictionary<string, ExportDetails> SelectedDC
        {
            get { return _SelectedDC; }
            // No change notification is raised; InitLoad empties this dictionary in place with
            // Clear.
            set { _SelectedDC = value; }
        }

        /// <summary>
        /// 表格头部是否全选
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

        /// <summary>
        /// 出口_数量
        /// </summary>
        public string ExportNum
        {
            get { return _ExportNum; }
            set
            {
                _ExportNum = value;
                RaisePropertyChanged("ExportNum");
            }
        }

        /// <summary>
        /// 进口_数量
        /// </summary>
        public string ImportNum
        {
            get { return _ImportNum; }
            set
            {
                _ImportNum = value;
                RaisePropertyChanged("ImportNum");
            }
        }


        /// <summary>
        /// 美金
        /// </summary>
        public string DollerPriseNum
        {
            get { return _DollerPriseNum; }
            set
            {
                _DollerPriseNum = value;
                RaisePropertyChanged("DollerPriseNum");
            }
        }

        /// <summary>
        /// 舰规_金额
        /// </summary>
        public string JsMoneyNum
        {
            get { return _JsMoneyNum; }
            set
            {
                _JsMoneyNum = value;
                RaisePropertyChanged("JsMoneyNum");
            }
        }

        /// <summary>
        /// 口岸_金额
        /// </summary>
        public string KtsMoneyNum
        {
            get { return _KtsMoneyNum; }
            set
            {
                _KtsMoneyNum = value;
                RaisePropertyChanged("KtsMoneyNum");
            }
        }

        /// <summary>
        /// 忙碌
        /// </summary>
        public bool WaitImg
        {
            // Set to true before each background load and back to false afterwards, always through
            // the dispatcher because the loads run off the UI thread.
            get { return _sWaitImg; }
            set
            {
                _sWaitImg = value;
                RaisePropertyChanged("WaitImg");
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 初始化加载的数据 
        /// </summary>
        public void InitLoad()
        {
            //表格头部是否全选设为false
            IsAllSelected = false;
            // Both dictionaries are cleared before refilling because Dictionary.Add throws on a
            // duplicate key, so a second InitLoad call would otherwise fail.
            SelectedDC.Clear();
            ImportAndExportDetailsColumns.Clear();
            // The second argument only picks the target dictionary: "1V" fills
            // ExportDetailsColumns and any other value fills ImportDetailsColumns, while both
            // calls read the same entity with the same filter.
            WGAlignmentfield("ZX_WBA_BASIC_INFORMAITON_JRJR", "1V");
            WGAlignmentfield("ZX_WBA_BASIC_INFORMAITON_JRJR", "1N");

            //合并数据字段
            if (ExportDetailsColumns != null && ImportDetailsColumns != null)
            {
                // Export entries are added first, and import entries whose key already exists are
                // skipped. For example, export {k1:"A"} and import {k1:"B", k2:"C"} merge to
                // {k1:"A", k2:"C"}.
                foreach (var item in ExportDetailsColumns)
                {
                    ImportAndExportDetailsColumns.Add(item.Key, item.Value);
                }
                foreach (var item1 in ImportDetailsColumns)
                {
                    if (ImportAndExportDetailsColumns.ContainsKey(item1.Key))
                    {
                        continue;
                    }
                    ImportAndExportDetailsColumns.Add(item1.Key, item1.Value);
                }
            }
            // Collapses the tab by setting its bound height to 0 whenever the foreign service is
            // not visible.
            if (GlobalSystemParam.ForeignServiceVisibility != Visibility.Visible)
            {
                this.TabItemHeigth = 0;
            }
            // LoadFirstSearchData only starts a task and returns, so GenerateColumnCommon runs
            // before the data arrives; the columns depend only on the dictionaries filled above.
            LoadFirstSearchData();
            GenerateColumnCommon();
        }
        /// <summary>
        /// Clears the target map, loads the entity's rows through LoadEntitiesDictionary, and keeps
        /// only the rows whose "_col_wce_TssbListFieldVal" equals "_col_WlstFpc". Each kept row
        /// maps its "_col_wce_IsCascadeFieldVal" value to its "name" value. A kept row missing
        /// either key throws KeyNotFoundException, and a repeated key throws ArgumentException;
        /// neither is caught here, so both reach the constructor.
        /// </summary>
        private void WGAlignmentfield(string entityName, string filed)
        {
            if (filed == "1V")
            {
                ExportDetailsColumns.Clear();
            }
            else
            {
                ImportDetailsColumns.Clear();
            }
            Dictionary<string, Dictionary<string, string>> dictionary1 = new CommonFunction().LoadEntitiesDictionary(entityName, "name", false);
            // A null or empty result leaves the target dictionary empty, because it was already
            // cleared.
            if (dictionary1 != null && dictionary1.Count > 0)
            {
                IEnumerable<Dictionary<string, string>> list = dictionary1.Values.Where(r => r.ContainsKey("_col_wce_TssbListFieldVal")).Where(r => r["_col_wce_TssbListFieldVal"].Equals("_col_WlstFpc"));
                foreach (var d1 in list)
                {
                    if (filed == "1V")
                    {
                        ExportDetailsColumns.Add(d1["_col_wce_IsCascadeFieldVal"], d1["name"]);
                    }
                    else
                    {
                        ImportDetailsColumns.Add(d1["_col_wce_IsCascadeFieldVal"], d1["name"]);
                    }
                }
            }
        }

        /// <summary>
        /// 加载首次查询数据
        /// </summary>
        private void LoadFirstSearchData()
        {
            try
            {
                // The outer try only covers scheduling the task; exceptions raised inside the task
                // body are handled by the inner catch.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                    // Wait() blocks the pool thread until the UI thread has applied WaitImg =
                    // true, so the busy state is shown before the query starts.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
                    Thread.Sleep(80);
                    // A null filter is passed to GetFirstSearchData, and the result is
                    // materialised on the pool thread, off the UI thread.
                    ObservableCollection<ExportDetails> firstData = new ObservableCollection<ExportDetails>(matchingBizLogic.GetFirstSearchData<ExportDetails>((string)null));
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Copies the result into the existing collection on the UI thread, so
                        // bindings keep the same instance and the collection is only changed on
                        // the dispatcher thread.
                        DataGridQuickUpdate.CopyCollection<ExportDetails>(ImportanceCommanCollection, firstData);
                    }));
                    // Called from the pool thread; when the list is empty, SelectFirstItem
                    // dispatches the clearing of the detail collections itself.
                    SelectFirstItem();
                    RefreshDataCount();
                    // Also runs on the pool thread, reading ExportDataCollection and
                    // ImportDataCollection to update the totals.
                    GlhNumber();
                    Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                    }
                    catch (Exception ex)
                    {
                        // On failure the busy state is still cleared, and the exception is only
                        // written to the console.
                        Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                        Console.WriteLine(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 刷新单据数: bindings on the document list's count read it again
        /// </summary>
        private void RefreshDataCount()
        {
            // Raising a change for the same instance makes bindings on the collection, such as its
            // count, read it again.
            RaisePropertyChanged("ImportanceCommanCollection");
        }

        /// <summary>
        /// 选中第一条数据，无数据时清空进出口数据
        /// </summary>
        private void SelectFirstItem()
        {
            // When the list is null or empty, both detail collections are cleared asynchronously
            // on the UI thread with BeginInvoke.
            if (ImportanceCommanCollection != null && ImportanceCommanCollection.Count != 0)
            {
                // Assigning null first makes the selection pass through null, so it changes even
                // when the first document was already selected.
                ImportanceCommanCollectionItem = null;
                ImportanceCommanCollectionItem = ImportanceCommanCollection[0];
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ExportDataCollection.Clear();
                    ImportDataCollection.Clear();
                }));
            }
        }

        /// <summary>
        /// 声明查询出数据集DataCollection的同时，声明DataColumn
        /// </summary>
        private void GenerateColumnCommon()
        {
            #region 本次选择 1V\1N 的字段拼接查询数据集的DataGridColumn
            // Both column lists are emptied before rebuilding, so repeated calls do not duplicate
            // columns.
            ExportGridColumn.Clear();
            ImportGridColumn.Clear();

            foreach (var ditem1 in ExportDetailsColumns)
            {
                // Each map entry becomes a read-only text column: the value is the header text and
                // the key is the binding path on ExportDetails.
                DataGridTextColumn dityueExport = new DataGridTextColumn();
                dityueExport.Header = ditem1.Value;
                dityueExport.Binding = new Binding(ditem1.Key);
                dityueExport.IsReadOnly = true;

                // Columns with these two headers get the "#,##0.00" format, so 1234.5 becomes
                // "1,234.50" (separators depend on culture).
                if (dityueExport.Header.ToString().Equals("舰规_数量"))
                {
                    dityueExport.ClipboardContentBinding.StringFormat = ("#,##0.00");
                }
                if (dityueExport.Header.ToString().Equals("法定单价"))
                {
                    dityueExport.ClipboardContentBinding.StringFormat = ("#,##0.00");
                }

                ExportGridColumn.Add(dityueExport);
            }

            // Built the same way as the export columns, from ImportDetailsColumns.
            foreach (var ditem2 in ImportDetailsColumns)
            {
                DataGridTextColumn dityueImport = new DataGridTextColumn();
                dityueImport.Header = ditem2.Value;
                dityueImport.Binding = new Binding(ditem2.Key);
                dityueImport.IsReadOnly = true;

                if (dityueImport.Header.ToString().Equals("舰规_数量"))
                {
                    dityueImport.ClipboardContentBinding.StringFormat = ("#,##0.00");
                }
                if (dityueImport.Header.ToString().Equals("法定单价"))
                {
                    dityueImport.ClipboardContentBinding.StringFormat = ("#,##0.00");
                }

                ImportGridColumn.Add(dityueImport);
            }
            #endregion
        }

        /// <summary>
        /// 计算总数
        /// </summary>
        public void GlhNumber()
        {
            // Without a selected document, NMax becomes an empty string.
            if (ImportanceCommanCollectionItem != null)
            {
                NMax = string.Format("{0}", ImportanceCommanCollectionItem.ldlp_no);
            }
            else
            {
                NMax = "";
            }
            //美金
            DollerPriseNum = string.Format("{0:N0}", ExportDataCollection.Sum(n => Convert.ToDouble(n.usd_amt)));
            // Quantities and amounts use N2, so a sum of 1234.5 becomes "1,234.50", and an empty
            // collection gives "0.00".
            ExportNum = string.Format("{0:N2}", ExportDataCollection.Sum(n => n.qnt));
            ImportNum = string.Format("{0:N2}", ImportDataCollection.Sum(n => n.qnt));
            JsMoneyNum = string.Format("{0:N2}", ImportDataCollection.Sum(n => Convert.ToDouble(n.amt)));
            KtsMoneyNum = string.Format("{0:N2}", ImportDataCollection.Sum(n => Convert.ToDouble(n.ts_amt)));
        }

        /// <summary>
        /// 查询方法
        /// </summary>
        public void SearchQuery()
        {
            try
            {
                // Resetting sWhere means a search without conditions sends an empty filter to
                // FirstSearch.
                this.sWhere = string.Empty;

                // The same filter texts are applied once to each column map. A result of length 0
                // or 1 counts as no condition; a null result throws on .Length and is logged by
                // the catch below.
                this.wheretssb = AdvancedFilter.GetStrWhereByShowTextAndCols(ListBoxItems.Select(r => r.ShowText).ToList<string>(),
                    this.ImportDetailsColumns, null, null);
                if (this.wheretssb.Length <= 1)
                {
                    this.wheretssb = "";
                }
                this.wheretsjh = AdvancedFilter.GetStrWhereByShowTextAndCols(ListBoxItems.Select(r => r.ShowText).ToList<string>(),
                    this.ExportDetailsColumns, null, null);
                if (this.wheretsjh.Length <= 1)
                {
                    this.wheretsjh = "";
                }

                // A new worker is created on every search; earlier workers are not cancelled and
                // still deliver their results.
                m_BackgroundWorker = new BackgroundWorker();
                m_BackgroundWorker.WorkerReportsProgress = true;
                m_BackgroundWorker.WorkerSupportsCancellation = true;
                m_BackgroundWorker.DoWork += new DoWorkEventHandler(m_BackgroundWorker_DoWork);
                m_BackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_BackgroundWorker_RunWorkerCompleted);
                // RunWorkerAsync returns at once, and DoWork runs on a pool thread. When
                // SearchQuery is called on the UI thread, RunWorkerCompleted runs there, which
                // lets it modify ImportanceCommanCollection directly.
                m_BackgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "暂存报关单-查询-异常信息");
            }
        }
        /// <summary>
        /// 线程方法1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Blocks until the UI thread shows the busy state, then waits 80 ms before querying.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { WaitImg = true; })).Wait();
            Thread.Sleep(80);
            // With both conditions empty, the unfiltered first search runs. The completion handler
            // repeats this test to decide how to merge the results.
            if (string.IsNullOrEmpty(wheretssb) && string.IsNullOrEmpty(wheretsjh))
            {
                #region 首次表头查询
                FirstSearch();
                #endregion
            }
            else
            {
                #region 条件查询
                ConditionSearch();
                #endregion
            }
            // FirstSearch and ConditionSearch catch their own exceptions, so the busy state is
            // normally cleared here even when a query fails.
            Application.Current.Dispatcher.Invoke(new Action(() => { WaitImg = false; }));
        }

        /// <summary>
        /// 首次查询
        /// </summary>
        private void FirstSearch()
        {
            try
            {
                // The old instance is cleared and then replaced; the completion handler reads the
                // field and so sees the new instance.
                tssb_Collection.Clear();
                // If the query throws, the field keeps the cleared collection, and the completion
                // handler shows an empty list.
                tssb_Collection = new ObservableCollection<ExportDetails>(matchingBizLogic.GetFirstSearchData<ExportDetails>(sWhere));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 按条件查询1V、1N单
        /// </summary>
        private void ConditionSearch()
        {
            try
            {
                // Both results are cleared first, so when only one condition is set, the other
                // list cannot carry over rows from an earlier search.
                tsjh_Collection.Clear();
                tssb_Collection.Clear();
                if (!string.IsNullOrEmpty(wheretssb))
                {
                    // wheretssb goes to GetImportData, and wheretsjh goes to GetExportData below.
                    tssb_Collection = new ObservableCollection<ExportDetails>(matchingBizLogic.GetImportData<ExportDetails>(wheretssb));
                }
                if (!string.IsNullOrEmpty(wheretsjh))
                {
                    tsjh_Collection = new ObservableCollection<ExportDetails>(matchingBizLogic.GetExportData<ExportDetails>(wheretsjh));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 线程方法2
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (string.IsNullOrEmpty(wheretssb) && string.IsNullOrEmpty(wheretsjh))
            {
                // In the first-search case, the list is replaced by a copy of tssb_Collection
                // through the property setter.
                ImportanceCommanCollection = new ObservableCollection<ExportDetails>(tssb_Collection);
            }
            else
            {
                if (ImportanceCommanCollection != null)
                {
                    // In the condition case, the list is emptied in place and then refilled.
                    ImportanceCommanCollection.Clear();
                }
                else
                {
                    ImportanceCommanCollection = new ObservableCollection<ExportDetails>();
                }
                if (tssb_Collection != null)
                {
                    foreach (var item in tssb_Collection)
                    {
                        // A document is added only if no row with the same ldlp_no, sb_ym and
                        // sb_pc is already present, and 1V rows are added before 1N rows. For
                        // example, 1V (A,1,1) plus 1N (A,1,1) and (A,1,2) gives (A,1,1) from 1V
                        // and (A,1,2) from 1N. A null ldlp_no on a row already in the list throws
                        // here.
                        if (ImportanceCommanCollection.Where(n => n.ldlp_no.Equals(item.ldlp_no) && n.sb_ym.Equals(item.sb_ym) && n.sb_pc.Equals(item.sb_pc)).Count() == 0)
                        {
                            ImportanceCommanCollection.Add(item);
                        }
                    }
                }
                if (tsjh_Collection != null)
                {
                    foreach (var item in tsjh_Collection)
                    {
                        if (ImportanceCommanCollection.Where(n => n.ldlp_no.Equals(item.ldlp_no) && n.sb_ym.Equals(item.sb_ym) && n.sb_pc.Equals(item.sb_pc)).Count() == 0)
                        {
                            ImportanceCommanCollection.Add(item);
                        }
                    }
                }
                if (tssb_Collection == null && tsjh_Collection == null)
                {
                    ImportanceCommanCollection = new ObservableCollection<ExportDetails>();
                }
            }
            // Runs after either branch, selecting the first document or clearing the detail
            // collections when the list is empty.
            SelectFirstItem();
        }

        /// <summary>
        /// 加载选中单据的进出口明细
        /// </summary>
        private void rs1UIVJFmsReplacementGuard() { }
        #endregion
    }
}
