/*
 * Imports the first sheet of an Excel workbook into a database table, checking and converting it
 * against per-field column metadata before writing. DataImportCommand starts a BackgroundWorker
 * that shows the busy border and calls LoadExcelData. LoadExcelData has DataImport map headers to
 * field names, fill amounts from lookups, convert types and check every row. It then reports
 * errors, opens a reminder when lookups found existing keys, or saves through ImportLedgerData and
 * SaveImportData; BtnYesCommand resumes the save after the reminder. Every step appends errors to
 * one shared StringBuilder, which the IsImportSuccess setter turns into the error or result
 * flyout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using System.Data;
using ElraDor.Helper;
using ZalraRel;
using ETRIMP_MatchingDocumentsApp.Model;
using WelveLio;
using System.Reflection;
using ETRIMP_Common;
using System.Collections.ObjectModel;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// Setters call RaisePropertyChanged by name from ObservableObject; several of them,
    /// IsImportSuccess included, are set on the worker thread while an import runs.
    /// </summary>
    public class ImportViewModel : ObservableObject
    {
        #region 全局属性声明

        /// <summary>
        /// 新旧和往来交易科目字典集合
        /// </summary>
        private Dictionary<string, string> NewOldDifTradeSubject = new Dictionary<string, string>() 
        { 
            { "自方法人账簿号", "dzrzhno"}, 
            { "对方所属法人实体账号", "dferzhno" }, 
            { "自方业务参考号", "dzbzckno" },
            { "对方业务参考号+明细参考号", "ddfywckno" } 
        };
        /// <summary>
        /// Created once by the constructor and reused for every import; a new run starts only when
        /// it is not busy, and its cancellation flag is read only in SaveImportData, just before
        /// anything is deleted or inserted.
        /// </summary>
        private BackgroundWorker _importWorker;
        /// <summary>
        /// Replaced each time ExcelHelpers is read, so it reflects the path current at that read.
        /// </summary>
        private ExcelHelper excelHelper;
        /// <summary>
        /// Created once in the constructor and used for entity and column metadata, deleting by id
        /// list and inserting rows.
        /// </summary>
        private readonly CommonFunction _commonBizLogic;
        /// <summary>
        /// Visible while the worker runs: OnImportDoWork sets it through the UI dispatcher and
        /// OnImportCompleted collapses it again.
        /// </summary>
        private Visibility _borderThicknessVisibility;
        /// <summary>
        /// 导入的数据文件位置
        /// </summary>
        private string _browseDataImportPath;
        /// <summary>
        /// 系统错误信息
        /// </summary>
        private string _errowText = string.Empty;
        /// <summary>
        /// 判断是否导入成功
        /// </summary>
		private bool _isImportSuccess;
        /// <summary>
        /// 导入错误数据
        /// </summary>
        private Visibility _errowDetailVisibility;

        /// <summary>
        /// Open state of the error flyout; the IsImportSuccess setter always sets it to the
        /// opposite of the result flyout's state.
        /// </summary>
        private bool _isOpenFlyImportDataErr;
        /// <summary>
        /// 导入Excle的行数
        /// </summary>
        private string _importDataRows = string.Empty;
        /// <summary>
        /// 导入成功窗口开关
        /// </summary>
        private bool _isOpenFlyImportDataResult;
        /// <summary>
        /// 写入成功的件数
        /// </summary>
        private int _insertedCount;
        /// <summary>
        /// 重复未覆盖的件数
        /// </summary>
        private int _skippedCount;
        /// <summary>
        /// 覆盖
        /// </summary>
        private bool _isConver;
        /// <summary>
        /// 错误信息容器
        /// </summary>
        private StringBuilder _errorBuilder;
        /// <summary>
        /// 导入后的数据表
        /// </summary>
        private DataTable _importTable;
        /// <summary>
        /// Target table name, set to GetText(1730) by the constructor; that value also turns on the
        /// NewOldDifTradeSubject handling in LoadExcelData and DataImport, and SaveImportData
        /// queries, deletes from and inserts into the table it names.
        /// </summary>
        public string tabName;
        public Dictionary<string, string> _condition;
        /// <summary>
        /// 实体各字段属性
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _entityProperties;
        private string _keyText;
        /// <summary>
        /// 导入数据错误详情
        /// </summary>
        private string _importDataErrowString;

        /// <summary>
        /// 明细提醒确认窗口开关
        /// </summary>
        private bool _isOpenFlyXxbqReminder;
        /// <summary>
        /// 明细显示窗口开关
        /// </summary>
        private bool _isOpenFlyXxbqDetail;
        /// <summary>
        /// 明细导入筛选出来的结果集
        /// </summary>
        private ObservableCollection<LedgerModel> _xxbqLedgerCollection;
        /// <summary>
        /// Filled in DataImport from rows of the GetText(20544) lookup whose dcandccount reads "1";
        /// each entry is the trimmed GetText(20502) value followed directly by the trimmed
        /// GetText(8888) value.
        /// </summary>
        private List<string> _existingDetailKeys;
        /// <summary>
        /// Filled in DataImport from rows of the GetText(1894) lookup whose dcandccount reads "1",
        /// as the trimmed GetText(1894) value, the GetText(3660) text and the trimmed
        /// GetText(20490) value; a nonzero total of both key lists makes LoadExcelData open the
        /// reminder instead of saving.
        /// </summary>
        private List<string> _existingLedgerKeys;
        #endregion
        #region 属性声明

        /// <summary>
        /// 动态获取Excle对象
        /// </summary>
        public ExcelHelper ExcelHelpers
        {
            get
            {
                // LoadExcelData reads this once per import, so a file chosen after the previous
                // import is the one opened.
                excelHelper = new ExcelHelper(_browseDataImportPath);
                return excelHelper;
            }
        }

        /// <summary>
        /// 隐藏边框
        /// </summary>
        public Visibility BorderThicknessVisibility
        {
            get { return _borderThicknessVisibility; }
            set { _borderThicknessVisibility = value; RaisePropertyChanged("BorderThicknessVisibility"); }
        }

        /// <summary>
        /// 浏览源数据文件路径
        /// </summary>
        public string BrowseDataImportPathText
        {
            get { return _browseDataImportPath; }
            set { _browseDataImportPath = value; this.RaisePropertyChanged("BrowseDataImportPathText"); }
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrowText
        {
            get { return _errowText; }
            set { _errowText = value; }
        }

        /// <summary>
        /// 导入成功
        /// </summary>
        public bool IsImportSuccess
        {
            get { return _isImportSuccess; }
            // Setting this is what reports the end of an import: it opens exactly one of the
            // result and error flyouts, so callers must finish appending to _errorBuilder and
            // updating the counts before they set it.
            set
            {
                _isImportSuccess = value;
                if (_isImportSuccess == true)
                {
                    this.ErrowDetailVisibility = Visibility.Collapsed;
                    IsOpenFlyImportDataErrow = !_isImportSuccess;
                    // In overwrite mode the count is inserted plus skipped and the second argument
                    // is empty; otherwise skipped rows are named apart, so 7 inserted and 3
                    // skipped format with 7 and "数据:共3件数据". The current ImportDataRows text serves
                    // as the format string.
                    if (_isConver == true)
                    {
                        ImportDataRows = string.Format(_importDataRows, _insertedCount + _skippedCount, "");
                    }
                    else
                    {
                        ImportDataRows = string.Format(_importDataRows, _insertedCount, "数据:共" + _skippedCount + "件数据");
                    }
                    IsOpenFlyImportDataResult = _isImportSuccess;
                }
                else
                {
                    IsOpenFlyImportDataResult = _isImportSuccess;
                    this.ErrowDetailVisibility = Visibility.Visible;
                    // Copies the builder's text as it is now; anything appended later shows only
                    // after the setter runs again.
                    ImportDataErrowString = _errorBuilder.ToString();
                    IsOpenFlyImportDataErrow = !_isImportSuccess;
                }
            }
        }


        /// <summary>
        /// 数据导入报错数据显示区
        /// </summary>
        public Visibility ErrowDetailVisibility
        {
            get { return _errowDetailVisibility; }
            set { _errowDetailVisibility = value; this.RaisePropertyChanged("ErrowDetailVisibility"); }
        }
        /// <summary>
        /// 数据导入报错信息
        /// </summary>
        public bool IsOpenFlyImportDataErrow
        {
            get { return _isOpenFlyImportDataErr; }
            set { _isOpenFlyImportDataErr = value; this.RaisePropertyChanged("IsOpenFlyImportDataErrow"); }
        }
        /// <summary>
        /// 导入数据信息
        /// </summary>
        public string ImportDataRows
        {
            get { return _importDataRows; }
            set { _importDataRows = value; RaisePropertyChanged("ImportDataRows"); }
        }

        /// <summary>
        /// 导入数据结果
        /// </summary>
        public bool IsOpenFlyImportDataResult
        {
            get { return _isOpenFlyImportDataResult; }
            set { _isOpenFlyImportDataResult = value; this.RaisePropertyChanged("IsOpenFlyImportDataResult"); }
        }

        /// <summary>
        /// 覆盖处理
        /// </summary>
        public bool IsConver
        {
            get { return _isConver; }
            set { _isConver = value; this.RaisePropertyChanged("IsConver"); }
        }

        /// <summary>
        /// 导入数据错误报错详细容器
        /// </summary>
        public string ImportDataErrowString
        {
            get { return _importDataErrowString; }
            set { _importDataErrowString = value; this.RaisePropertyChanged("ImportDataErrowString"); }
        }

        /// <summary>
        /// 明细提醒对话框
        /// </summary>
        public bool IsOpenFlyXxbqReminder
        {
            get { return _isOpenFlyXxbqReminder; }
            set { _isOpenFlyXxbqReminder = value; this.RaisePropertyChanged("IsOpenFlyXxbqReminder"); }
        }

        /// <summary>
        /// 明细显示信息
        /// </summary>
        public bool IsOpenFlyXxbqDetail
        {
            get { return _isOpenFlyXxbqDetail; }
            set { _isOpenFlyXxbqDetail = value; this.RaisePropertyChanged("IsOpenFlyXxbqDetail"); }
        }

        /// <summary>
        /// 明细录入筛选集合
        /// </summary>
        public ObservableCollection<LedgerModel> XxbqLedgerCollection
        {
            get { return _xxbqLedgerCollection; }
            set
            {
                _xxbqLedgerCollection = value;
                // The notified name is the resource text for GetText(20184), so bound controls
                // refresh only when that text equals the name they bind to.
                this.RaisePropertyChanged(GetText(20184));
            }
        }

        #endregion

        #region 构造函数
        public ImportViewModel()
        {
            // Both start collapsed so neither the busy border nor the error panel shows until an
            // import runs.
            _borderThicknessVisibility = Visibility.Collapsed;
            _errowDetailVisibility = Visibility.Collapsed;
            // Must exist before any failure report, since the false branch of IsImportSuccess
            // reads it.
            _errorBuilder = new StringBuilder();
            _commonBizLogic = new CommonFunction();
            tabName = GetText(1730);
            _condition = new Dictionary<string, string>();
            _keyText = string.Empty;
            _xxbqLedgerCollection = new ObservableCollection<LedgerModel>();
            _importDataErrowString = "";
            // This starting text has no {0} or {1} items, so formatting it on the first successful
            // report leaves it unchanged.
            _importDataRows = "只显示行数";
            _existingDetailKeys = new List<string>();
            _existingLedgerKeys = new List<string>();
            _errowText = "";

            //通过实体获取实体各字段属性
            this._entityProperties = _commonBizLogic.GetEntityProperty(GetText(1694));
            // Wiring the worker last means every field it reads is already set when an import can
            // start.
            InitializeImportWorker();
        }
        #endregion

        #region 私有函数
        /// <summary>
        /// 取得资源文本
        /// </summary>
        private static string GetText(int id)
        {
            // Every table, field and message name written as a number in this class is resolved
            // through this call each time it is used; nothing is cached here.
            return Formatting.CryptoHelper.DecryptResourceString(id);
        }

        /// <summary>
        /// 初始化后台导入处理
        /// </summary>
        private void InitializeImportWorker()
        {
            // DoWork runs on a thread-pool thread, and RunWorkerCompleted is raised back on the UI
            // thread when the import command started the worker.
            _importWorker = new BackgroundWorker();
            _importWorker.WorkerSupportsCancellation = true;                                                                                                      //支持异步撤销
            _importWorker.WorkerReportsProgress = true;                                                                                                               //支持对进度条更改的通知
            _importWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(OnImportDoWork);    //添加异步工作事件
            _importWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnImportCompleted);        //添加异步工作完成事件
        }

        /// <summary>
        /// 开始异步导入
        /// </summary>
        private void ImportTradeSubjectMasterAsync()
        {
            // A click while an import is running is ignored rather than queued, because
            // RunWorkerAsync throws when the worker is busy.
            if (_importWorker != null && _importWorker.IsBusy != true)
            {
                _importWorker.RunWorkerAsync();                //开始异步处理
            }
        }
        /// <summary>
        /// 导入完成事件
        /// </summary>
        private void OnImportCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Raised after DoWork returns in every outcome, including a failure report or an open
            // reminder, so the busy border always clears; a save started later from BtnYesCommand
            // does not show it again.
            this.BorderThicknessVisibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 显示导入中边框
        /// </summary>
        private void ShowBorder()
        {
            this.BorderThicknessVisibility = Visibility.Visible;
        }
        /// <summary>
        /// 明细提醒
        /// </summary>
        private void ShowXxbqReminder()
        {
            // Only opens the reminder; the save waits until BtnYesCommand runs.
            this.IsOpenFlyXxbqReminder = true;
        }
        /// <summary>
        /// 做些具体操作
        /// 后台读入Excle数据
        /// </summary>
        private void OnImportDoWork(object sender, DoWorkEventArgs e)
        {
            //在UI线程上开始导入信息
            Application.Current.Dispatcher.Invoke(new Action(ShowBorder), new object[0]);
            // Runs on the worker thread; Dispatcher.Invoke above blocks until the UI thread has
            // shown the border.
            this.LoadExcelData();
        }

        /// <summary>
        /// Reads the workbook, hands its first sheet to DataImport and picks the next step: an
        /// error report, the existing-key reminder, or an immediate save. Every exception is caught
        /// here, logged and turned into a failure report.
        /// </summary>
        private void LoadExcelData()
        {
            try
            {
                // With no path selected nothing is read and failure is reported at once.
                if (string.IsNullOrEmpty(_browseDataImportPath))
                {
                    ErrowText = "源数据文件地址信息不能为空";
                    IsImportSuccess = false;
                }
                else
                {
                    #region 清空错误信息
                    this.ErrowDetailVisibility = Visibility.Collapsed;
                    // Clearing first matters because DataImport detects missing headers by
                    // comparing the builder's whole text, which would differ if an earlier run's
                    // messages remained.
                    _errorBuilder.Clear();
                    #endregion
                    #region 错误信息集合
                    // Passed by reference into DataImport, which adds one entry per row-level
                    // problem it finds.
                    IList<ExcelImportErrorInfo> errItems = new List<ExcelImportErrorInfo>();
                    #endregion
                    //Excel的所有数据总和
                    DataSet ds = ExcelHelpers.ExcelImport("");
                    try
                    {
                        // For the default tabName, columns whose header is a key of
                        // NewOldDifTradeSubject are dropped from the first sheet, so they are
                        // neither mapped nor reported as disallowed.
                        if (tabName == GetText(1730))
                        {
                            foreach (var m_Item in NewOldDifTradeSubject)
                            {
                                if (ds.Tables[0].Columns.Contains(m_Item.Key))
                                {
                                    ds.Tables[0].Columns.Remove(m_Item.Key);
                                }
                            }
                        }
                        if (ds != null && ds.Tables.Count > 0)
                        {
                            // Column metadata comes from the entity properties loaded in the
                            // constructor, selected by GetText(20256); DataImport returns null and
                            // leaves a message in _errorBuilder when a header is missing or not
                            // allowed.
                            this._importTable = this.DataImport<Entities.MatchingDocuments.Ledger>(ds, _commonBizLogic.GetEntityColums(this._entityProperties, GetText(20256)), ref errItems);
                        }
                        else
                        {
                            // A DataSet without tables stops here; the finally block below still
                            // disposes it.
                            _errorBuilder.Append("数据文件错误，选择正确文件。");
                            IsImportSuccess = false;
                            return;
                        }
                    }
                    finally
                    {
                        // Runs on every exit from the try block, including the early return.
                        if (ds != null)
                        {
                            ds.Dispose();
                        }
                    }

                    // Row errors are joined by newlines after any message DataImport left, so
                    // errors A and B with an empty builder become "A\nB".
                    foreach (ExcelImportErrorInfo item in errItems)
                    {
                        if (_errorBuilder.Length > 0)
                        {
                            _errorBuilder.Append("\n");
                        }
                        _errorBuilder.Append(item.ErrInfo);
                    }

                    // The builder now holds any column message from DataImport and the joined row
                    // errors; any of these blocks the save.
                    if (_errorBuilder.Length > 0)
                    {
                        IsImportSuccess = false;
                    }
                    else if (_existingDetailKeys.Count + _existingLedgerKeys.Count > 0)
                    {
                        // Lookups in DataImport found keys that already exist, so the user is
                        // asked first; BtnYesCommand later calls ImportLedgerData.
                        this.ShowXxbqReminder();
                    }
                    else
                    {
                        // No errors and no existing keys: the save runs right away on this worker
                        // thread.
                        this.ImportLedgerData();
                    }
                }
            }
            catch (Exception ex)
            {
                if (_errorBuilder.Length > 0)
                {
                    _errorBuilder.Append("\n");
                }
                // Only this fixed prefix reaches the user; the exception itself goes to the log.
                _errorBuilder.Append("Excel Loader error:");
                IsImportSuccess = false;
                CommonFunctions.WriteExceptionLog(ex, "载入Excel数据异常");
            }
        }

        /// <summary>
        /// 去掉表末尾的空行
        /// </summary>
        private void RemoveEmptyTailRows(DataTable table)
        {
            // Walks up from the last row and removes each row whose cells all trim to empty,
            // stopping at the first row that holds any text: with 10 rows of which rows 8 to 10
            // are blank, rows 10, 9 and 8 go and blank rows above row 7 stay. A table of only
            // blank rows ends up empty; DBNull cells count as blank because their ToString is
            // empty.
            for (int rowIndex = table.Rows.Count; rowIndex > 0; rowIndex--)
            {
                for (int col = 0; col < table.Columns.Count; col++)
                {
                    if (!string.IsNullOrEmpty(table.Rows[rowIndex - 1][col].ToString().Trim()))
                    {
                        return;
                    }
                }
                table.Rows.Remove(table.Rows[rowIndex - 1]);
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="oleDsExcle">EXCLE导入到DataSet的值</param>
        /// <param name="columItems">字段字典集合</param>
        /// <param name="errItems">互传的引用变量</param>
        /// <returns></returns>
        public DataTable DataImport<T>(DataSet oleDsExcle, Dictionary<string, Dictionary<string, string>> columItems, ref IList<ExcelImportErrorInfo> errItems)
        {
            // Works on the first table in place and returns it, or null when a header is missing
            // or not allowed. Lookups run while the sheet still has its display headers; then each
            // column is renamed to its field name, typed columns are converted into a side column,
            // every row is checked, and converted columns replace the originals at the end.
            // Structural problems go to _errorBuilder, row problems to errItems, whose row numbers
            // add 2 to the zero-based index to account for the header row.
            DataTable dtres;
            try
            {
                // Blank rows at the end would otherwise be converted and checked as data.
                RemoveEmptyTailRows(oleDsExcle.Tables[0]);

                Dictionary<string, string> tempItems = new Dictionary<string, string>();
                // The instance serves only to list T's public properties; CreateInstance<T> needs
                // T to have a public parameterless constructor.
                T instance = System.Activator.CreateInstance<T>();
                var oProperteis = instance.GetType().GetProperties();
                List<string> tempItemsinput = new List<string>();
                foreach (PropertyInfo property in oProperteis)
                {
                    if (columItems.ContainsKey(property.Name))
                    {
                        // A property becomes an expected column unless it is the GetText(20348)
                        // field, its GetText(3316) setting is "false", or that setting equals
                        // GetText(3338) while IsKey is "false"; the settings are compared in lower
                        // case.
                        if (property.Name != GetText(20348) && !columItems[property.Name][GetText(3316)].ToLower().Equals("false") &&
                             !(columItems[property.Name][GetText(3316)].ToLower().Equals(GetText(3338)) && columItems[property.Name]["IsKey"].ToLower().Equals("false")))
                        {
                            // tempItems maps the display header (ColEnCh) to the property name;
                            // two properties with the same header make Add throw, which the catch
                            // at the end of DataImport rethrows with GetText(21022) as message.
                            tempItems.Add(columItems[property.Name]["ColEnCh"], property.Name);
                        }
                    }
                }
                // Taken before any side column is added, so the column loop below visits only the
                // sheet's own columns.
                int intColCount = oleDsExcle.Tables[0].Columns.Count;
                bool resualt = false;
                // The prefix goes in first and each missing header is appended after it; the check
                // below finds missing headers by the builder no longer equalling the bare prefix,
                // which relies on LoadExcelData having cleared it.
                _errorBuilder.Append("出现错误，数据表中缺少以下字段列：");
                foreach (KeyValuePair<string, string> it in tempItems)
                {
                    resualt = false;
                    foreach (DataColumn tempColumn in oleDsExcle.Tables[0].Columns)
                    {
                        // Sheet headers are trimmed and compared exactly, so case and inner
                        // spacing must match the metadata.
                        if (tempColumn.ColumnName.Trim() == it.Key)
                        {
                            resualt = true;
                            break;
                        }
                    }
                    if (!resualt)
                    {
                        _errorBuilder.Append("[中文列名：" + it.Key + "]");
                    }
                }

                // With one missing header X the builder holds the prefix followed by "[中文列名：X]",
                // so null is returned and that text is what the error flyout shows.
                if (_errorBuilder.ToString() != "出现错误，数据表中缺少以下字段列：")
                {
                    dtres = null;
                    return dtres;
                }
                // All headers are present, so the prefix is removed and later checks start from an
                // empty builder.
                _errorBuilder.Clear();
                DataTable targetDT = oleDsExcle.Tables[0];
                // 各科目匹配数据
                List<string> DzryCollection = targetDT.AsEnumerable()
                                               .GroupBy(dr =>
                                               {
                                                   // The sheet still uses display headers here, so the
                                                   // field's ColEnCh reaches the cell; values longer
                                                   // than 18 characters are cut, so
                                                   // "ABCDEFGHIJKLMNOPQRST" groups as
                                                   // "ABCDEFGHIJKLMNOPQR".
                                                   string value = dr[columItems[GetText(1894)]["ColEnCh"]].ToString();
                                                   return value.Length < 18 ? value : value.Substring(0, 18);
                                               })
                                               .Select(xxbqgroup => xxbqgroup.Key).ToList();
                MatchingDocumentBizLogic matchingBizLogic = new MatchingDocumentBizLogic();
                // The distinct cut values go into one IN query on the GetText(8318) table; its
                // rows feed _existingLedgerKeys and the amount join below.
                DataTable dzryDt = matchingBizLogic.QueryWhereIn(GetText(8318), GetText(1894), DzryCollection);
                if (dzryDt != null && dzryDt.Rows.Count > 0)
                {
                    for (int i = 0; i < dzryDt.Rows.Count; i++)
                    {
                        // Only rows whose dcandccount reads exactly "1" count as existing.
                        if ("1".Equals(dzryDt.Rows[i]["dcandccount"].ToString()))
                        {
                            _existingLedgerKeys.Add(dzryDt.Rows[i][GetText(1894)].ToString().Trim() + GetText(3660) + dzryDt.Rows[i][GetText(20490)].ToString().Trim());
                        }
                    }
                }

                string strPolicy1 = columItems[GetText(3450)]["ColEnCh"];// 对比条件
                // Same grouping with a 10-character cut; these values drive the GetText(8740)
                // lookup.
                var ledgerMerge = targetDT.AsEnumerable()
                                    .GroupBy(dr => dr[strPolicy1].ToString().Length <= 10 ? dr[strPolicy1].ToString() : dr[strPolicy1].ToString().Substring(0, 10))
                                    .Select(xxbqgroup => xxbqgroup.Key).ToList();

                DataTable dzryclsMatchDt = matchingBizLogic.QueryWhereIn(GetText(8740), GetText(20502), ledgerMerge);

                // Pairs a sheet row with a lookup row when its cell equals the GetText(21242) text
                // built from the lookup's GetText(1894) value and its GetText(20490) value padded
                // to two digits, so "3" becomes "03". Keys are compared as objects, so only a
                // string cell can match. Only rows whose dzrfxje amount converts to zero are kept;
                // the query is lazy and runs in the loop below.
                var ledgerMergeFinc = targetDT.AsEnumerable().Join( // 两表关联
                                        dzryDt.AsEnumerable(),
                                        dr1 => dr1[columItems[GetText(1894)]["ColEnCh"]],
                                        dr2 => (object)string.Format(GetText(21242), dr2[GetText(1894)], dr2[GetText(20490)].ToString().PadLeft(2, '0')),
                                        (dr1, dr2) => new { foDr = dr1, atDr = dr2 }) //对比字段
                                        .Where(temp => CommonFunctions.ToDecimal(temp.foDr[columItems["dzrfxje"]["ColEnCh"]].ToString()) == 0) //带入条件
                                        .Select(temp => new  // 返回类型
                                        {
                                            foDr = temp.foDr,
                                            atDr = temp.atDr,
                                        });

                foreach (var rin in ledgerMergeFinc)
                {
                    if (rin.atDr != null)
                    {
                        // The zero amount cell takes the lookup's ddfywckno value; a sheet row
                        // that matches several lookup rows keeps the last one.
                        rin.foDr[columItems["dzrfxje"]["ColEnCh"]] = rin.atDr["ddfywckno"];
                    }
                }
                // Mirrors the join above against the GetText(8740) lookup, keyed by GetText(21260)
                // formatted from its GetText(20502) and GetText(8888) values, for rows whose
                // dferfxje amount is zero.
                var ledgerMergeFincCls = targetDT.AsEnumerable().Join( // 两表关联
                                        dzryclsMatchDt.AsEnumerable(),
                                        dr1 => dr1[strPolicy1],
                                        dr2 => (object)string.Format(GetText(21260), dr2[GetText(20502)], dr2[GetText(8888)]),
                                        (dr1, dr2) => new { foDr = dr1, atDr = dr2 }) //对比字段
                                        .Where(temp => CommonFunctions.ToDecimal(temp.foDr[columItems["dferfxje"]["ColEnCh"]].ToString()) == 0) //带入条件
                                        .Select(temp => new  // 返回类型
                                        {
                                            foDr = temp.foDr,
                                            atDr = temp.atDr,
                                        });

                foreach (var r in ledgerMergeFincCls)
                {
                    if (r.atDr != null)
                    {
                        // Same fill for dferfxje, taken from the lookup's GetText(20536) column.
                        r.foDr[columItems["dferfxje"]["ColEnCh"]] = r.atDr[GetText(20536)];
                    }
                }

                // Unlike the 10-character grouping, these keys are the full values of the
                // comparison column.
                List<string> detailKeys = targetDT.AsEnumerable()
                                    .GroupBy(dr => dr[strPolicy1].ToString())
                                    .Select(xxbqgroup => xxbqgroup.Key).ToList();
                DataTable detailDt = matchingBizLogic.QueryWhereIn(GetText(8740), GetText(20544), detailKeys);
                if (detailDt != null && detailDt.Rows.Count > 0)
                {
                    for (int i = 0; i < detailDt.Rows.Count; i++)
                    {
                        if ("1".Equals(detailDt.Rows[i]["dcandccount"].ToString()))
                        {
                            // The two trimmed values are joined with nothing between them.
                            _existingDetailKeys.Add(detailDt.Rows[i][GetText(20502)].ToString().Trim() + detailDt.Rows[i][GetText(8888)].ToString().Trim());
                        }
                    }
                }

                // Each sheet column is handled in turn: the header is checked, renamed to its
                // field name, converted when the declared type differs, and then checked row by
                // row.
                for (int i = 0; i < intColCount; i++)
                {
                    string str = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim();
                    // The first header not in tempItems stops the whole import; columns renamed in
                    // earlier passes keep their field names.
                    if (!tempItems.ContainsKey(str))
                    {
                        //Excle导入非法列
                        _errorBuilder.Append("源数据文件【ColName->" + oleDsExcle.Tables[0].Columns[i].ColumnName.Trim() + "】不在系统允许范围之内");
                        dtres = null;
                        return dtres;
                    }

                    string strEnCol = string.Empty;
                    tempItems.TryGetValue(oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), out strEnCol);
                    // From here the column is addressed by field name, which is also its key in
                    // columItems.
                    oleDsExcle.Tables[0].Columns[i].ColumnName = strEnCol;
                    // Under the default tabName, columns whose field name is a value of
                    // NewOldDifTradeSubject are neither converted nor checked.
                    if (tabName == GetText(1730) && NewOldDifTradeSubject.ContainsValue(strEnCol))
                    {
                        continue;
                    }
                    #region Excle列值信息格式处理
                    // targetType is the column type the reader produced and sourceType the one
                    // declared by the metadata's DataType; an unknown DataType counts as string.
                    Type targetType = oleDsExcle.Tables[0].Columns[i].DataType;
                    Type sourceType = typeof(string);
                    // 数据库类型
                    switch (columItems[strEnCol]["DataType"])
                    {
                        case "string":
                            sourceType = typeof(string);
                            break;
                        case "decimal":
                            sourceType = typeof(decimal);
                            break;
                        case "int":
                            sourceType = typeof(int);
                            break;
                        case "Date":
                            sourceType = typeof(DateTime);
                            break;
                        default:
                            sourceType = typeof(string);
                            break;
                    }
                    // Length bounds come from metadata: the maximum from DefaultValue and the
                    // minimum from the GetText(21220) entry; a stored maximum of -1 turns that
                    // check off.
                    int targetCount = GetMaxLength(columItems, strEnCol);
                    int targetDps = GetMinLength(columItems, strEnCol);
                    // When the types differ, converted values go into a side column named field +
                    // "newColumn" while the original stays for the row checks; the swap happens
                    // after every column is handled.
                    if (targetType != sourceType)
                    {
                        // 新建一列来存放格式转换后的值
                        DataColumn dc = new DataColumn();
                        dc.ColumnName = strEnCol + "newColumn";
                        dc.DataType = sourceType;
                        oleDsExcle.Tables[0].Columns.Add(dc);
                        if (sourceType == typeof(string))
                        {
                            for (int k = 0; k < oleDsExcle.Tables[0].Rows.Count; k++)
                            {
                                // DBNull cells become empty strings here.
                                oleDsExcle.Tables[0].Rows[k][strEnCol + "newColumn"] = oleDsExcle.Tables[0].Rows[k][strEnCol].ToString();
                            }
                        }
                        else if (sourceType == typeof(DateTime))
                        {
                            // 格式为yyyyMMdd

                            for (int k = 0; k < oleDsExcle.Tables[0].Rows.Count; k++)
                            {
                                // Date text is routed by length: empty stays unset, under 8 is an
                                // error, 8 digits without a hyphen are read as yyyyMMdd, 8 or 9
                                // characters with a hyphen are parsed as they are, 10 or more are
                                // handled below, and 9 characters without a hyphen reach the last
                                // branch.
                                string dateString = oleDsExcle.Tables[0].Rows[k][strEnCol].ToString().Trim();
                                try
                                {
                                    if (dateString.Length == 0)
                                    {
                                        continue;
                                    }
                                    else if (dateString.Length < 8)
                                    {
                                        var item = tempItems.First(t => t.Value == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim());
                                        string ColName = item.Key;
                                        // The column is named in the message by its display
                                        // header, looked up back from the field name.
                                        errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = k + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (k + 2) + "行，和第" + ColName.ToString() + "列，数据格式错误" });
                                    }
                                    else if (dateString.Length == 8 && !dateString.Contains("-"))
                                    {
                                        // Inserting hyphens turns yyyyMMdd into yyyy-MM-dd before
                                        // Convert.ToDateTime.
                                        dateString = dateString.Substring(0, 4) + "-" + dateString.Substring(4, 2) + "-" + dateString.Substring(6, 2);
                                        oleDsExcle.Tables[0].Rows[k][strEnCol + "newColumn"] = Convert.ToDateTime(dateString);
                                    }
                                    else if (dateString.Length >= 8 && dateString.Length < 10 && dateString.Contains("-"))
                                    {
                                        oleDsExcle.Tables[0].Rows[k][strEnCol + "newColumn"] = Convert.ToDateTime(dateString);
                                    }
                                    else if (dateString.Length >= 10)
                                    {
                                        // Ten or more characters the current culture can parse keep
                                        // their date. Otherwise positions 0–3, 5–6 and 8–9 are
                                        // taken. Anything after the date part, such as a time, is
                                        // dropped.
                                        DateTime parsedDate;
                                        if (DateTime.TryParse(dateString, out parsedDate))
                                        {
                                            oleDsExcle.Tables[0].Rows[k][strEnCol + "newColumn"] = parsedDate.Date;
                                        }
                                        else
                                        {
                                            dateString = dateString.Substring(0, 4) + "-" + dateString.Substring(5, 2) + "-" + dateString.Substring(8, 2);
                                            oleDsExcle.Tables[0].Rows[k][strEnCol + "newColumn"] = Convert.ToDateTime(dateString);
                                        }
                                    }
                                    else
                                    {
                                        // The cell must convert to a whole number, which
                                        // FromOADate reads as a day count from the OLE Automation
                                        // base date.
                                        dateString = DateTime.FromOADate(Convert.ToInt32(oleDsExcle.Tables[0].Rows[k][strEnCol])).ToString("yyyy-MM-dd");
                                        oleDsExcle.Tables[0].Rows[k][strEnCol + "newColumn"] = Convert.ToDateTime(dateString);
                                    }
                                }
                                catch (Exception)
                                {
                                    // Any conversion failure is recorded for this row and the loop
                                    // moves on, leaving the side cell empty.
                                    var item = tempItems.First(t => t.Value == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim());
                                    string ColName = item.Key;
                                    errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = k + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (k + 2) + "行，和第" + ColName.ToString() + "列，数据格式错误" });
                                    continue;
                                }
                            }
                        }
                        else if (sourceType == typeof(int))
                        {
                            for (int k = 0; k < oleDsExcle.Tables[0].Rows.Count; k++)
                            {
                                try
                                {
                                    // Empty cells stay unset; text with a decimal point or
                                    // separators fails Convert.ToInt32 and is reported.
                                    if (string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[k][strEnCol].ToString()))
                                        continue;
                                    else
                                        oleDsExcle.Tables[0].Rows[k][strEnCol + "newColumn"] = Convert.ToInt32(oleDsExcle.Tables[0].Rows[k][strEnCol].ToString());
                                }
                                catch (Exception)
                                {
                                    var item = tempItems.First(t => t.Value == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim());
                                    string ColName = item.Key;
                                    errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = k + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (k + 2) + "行，和第" + ColName.ToString() + GetText(20772) });
                                    continue;
                                }
                            }
                        }
                        else if (sourceType == typeof(decimal))
                        {
                            for (int k = 0; k < oleDsExcle.Tables[0].Rows.Count; k++)
                            {
                                try
                                {
                                    if (string.IsNullOrEmpty(oleDsExcle.Tables[0].Rows[k][strEnCol].ToString()))
                                    {
                                        continue;
                                    }
                                    try
                                    {
                                        // Text is tried first and the raw cell value second, so a
                                        // cell the reader already typed as a number still converts
                                        // when its text form does not parse.
                                        oleDsExcle.Tables[0].Rows[k][strEnCol + "newColumn"] = Convert.ToDecimal(oleDsExcle.Tables[0].Rows[k][strEnCol].ToString());
                                    }
                                    catch
                                    {
                                        oleDsExcle.Tables[0].Rows[k][strEnCol + "newColumn"] = Convert.ToDecimal(oleDsExcle.Tables[0].Rows[k][strEnCol]);
                                    }
                                }
                                catch (Exception)
                                {
                                    var item = tempItems.First(t => t.Value == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim());
                                    string ColName = item.Key;
                                    errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = k + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (k + 2) + "行，和第" + ColName.ToString() + GetText(20772) });
                                    continue;
                                }
                            }
                        }
                        // Only columns that went through conversion are queued for the swap at the
                        // end.
                        tempItemsinput.Add(strEnCol);
                    }

                    
                    // The row checks read the original column, not the converted one; date columns
                    // skip them.
                    for (int j = 0; j < oleDsExcle.Tables[0].Rows.Count; j++)
                    {
                        if (sourceType != typeof(DateTime))
                        {
                            string tmpValue = oleDsExcle.Tables[0].Rows[j][strEnCol].ToString().Trim();                  //把导入的值进行Trim
                            // A trimmed value is written back only when it is non-empty or the
                            // column holds strings, since an empty string cannot be stored in a
                            // typed column.
                            if (tmpValue.Length > 0 || oleDsExcle.Tables[0].Columns[strEnCol].DataType == typeof(string))
                            {
                                oleDsExcle.Tables[0].Rows[j][strEnCol] = tmpValue;
                            }
                            // Length is counted in bytes under Encoding.Default, so a character
                            // that encodes to several bytes counts more than once; with a maximum
                            // of 10 a 12-byte value is reported. The checks are exclusive, so
                            // precision is looked at only when the length passes.
                            if ((System.Text.Encoding.Default.GetByteCount(tmpValue) > targetCount) && (targetCount != -1))
                            {
                                var item = tempItems.First(t => t.Value == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim());
                                string ColName = item.Key;
                                errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (j + 2) + "行，和第" + ColName.ToString() + GetText(20790) });
                            }
                            else if (System.Text.Encoding.Default.GetByteCount(tmpValue) < targetDps)
                            {
                                //如果源值长度小于目标长度
                                var item = tempItems.First(t => t.Value == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim());
                                string ColName = item.Key;
                                string message = GetText(20824);
                                errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (j + 2) + "行，和第" + ColName.ToString() + GetText(20852) + message });
                            }
                            else if (sourceType == typeof(decimal))
                            {
                                // When DefaultValue contains the GetText(10560) text it is read as
                                // comma-separated precision: for "10,2" the first part is the
                                // total length and the second the decimal places.
                                var r = columItems[strEnCol]["DefaultValue"];//验证取值数据,库数据
                                if (r.Contains(GetText(10560)))
                                {
                                    try
                                    {
                                        //Excle采样的值                                     
                                        string[] cellEx = r.Split(',');
                                        // Splitting on '.' gives one part for a whole number and
                                        // two for a value with decimals.
                                        string[] dValue = tmpValue.Split('.');
                                        if (cellEx.Length > 0 && cellEx[0] == GetText(20884))
                                        {
                                            cellEx[0] = GetText(20892);
                                        }

                                        // An empty result means the value fits; any exception in
                                        // this block is swallowed and the row passes.
                                        string precisionMessage = CheckPrecision(cellEx, dValue);
                                        if (precisionMessage.Length > 0)
                                        {
                                            var item = tempItems.First(t => t.Value == oleDsExcle.Tables[0].Columns[i].ColumnName.Trim());
                                            string ColName = item.Key;
                                            errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (j + 2) + "行，和第" + ColName.ToString() + GetText(20852) + precisionMessage });
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            // Runs only while errItems is still empty for the whole sheet, so
                            // after any earlier row or column has an error these field checks stop
                            // for later rows.
                            if (errItems.Count == 0)
                            {
                                // 添加查询字段验证
                                if (strEnCol == GetText(20900))
                                {
                                    // An empty GetText(20900) value is filled with GetText(3666);
                                    // a non-empty one is uppercased and must equal GetText(3666)
                                    // or GetText(3672).
                                    if (string.IsNullOrEmpty(tmpValue))
                                    {
                                        tmpValue = GetText(3666);
                                        oleDsExcle.Tables[0].Rows[j][strEnCol] = GetText(3666);
                                    }
                                    else
                                    {
                                        tmpValue = tmpValue.ToUpper();
                                        if (!(tmpValue.Equals(GetText(3666)) || tmpValue.Equals(GetText(3672))))
                                        {
                                            errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (j + 2) + GetText(20908) });
                                        }
                                        else
                                        {
                                            oleDsExcle.Tables[0].Rows[j][strEnCol] = tmpValue;
                                        }
                                    }
                                }
                                else if (strEnCol == "dzrfxje")
                                {
                                    // Zero amounts are rejected for dzrfxje and dferfxje; the
                                    // value checked is the one left after the lookup fills above.
                                    if (CommonFunctions.ToDecimal(tmpValue.ToString()) == 0)
                                    {
                                        errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (j + 2) + GetText(20940) });
                                    }
                                }
                                else if (strEnCol == "dferfxje" && CommonFunctions.ToDecimal(tmpValue.ToString()) == 0)
                                {
                                    errItems.Add(new ExcelImportErrorInfo { ExcelErrRow = j + 2, ExcelErrColumn = oleDsExcle.Tables[0].Columns[i].ColumnName.Trim(), ErrInfo = "第" + (j + 2) + GetText(20980) });
                                }
                            }
                        }
                    }
                    #endregion
                }
                // Each converted column is dropped and its side column renamed to the field name,
                // so converted columns end up after the unconverted ones in the returned table.
                for (int n = 0; n < tempItemsinput.Count; n++)
                {
                    oleDsExcle.Tables[0].Columns.Remove(tempItemsinput[n]);
                    oleDsExcle.Tables[0].Columns[tempItemsinput[n] + "newColumn"].ColumnName = tempItemsinput[n];
                }

                return oleDsExcle.Tables[0];
            }
            catch (Exception ex) { throw new Exception(GetText(21022), ex.InnerException); }
        }

        /// <summary>
        /// 校验数值的整数位与小数位长度
        /// </summary>
        private string CheckPrecision(string[] allowed, string[] parts)
        {
            // allowed holds the total length and decimal places, parts the value split on '.'; an
            // empty result means the value fits. With "10,2" the integer part may have 10 - 2 - 1
            // = 7 characters, one being kept for the point, so 1234567.89 passes and 12345678.9
            // fails the integer check. A minus sign counts as an integer character.
            string result = "";
            try
            {
                if (allowed != null && parts != null)
                {
                    if (allowed.Length == 1 && parts.Length == 2)
                    {
                        result = GetText(21116);
                    }
                    else if (allowed.Length >= 1 && parts.Length == 1)
                    {
                        // A whole number is checked only against the integer width; with a single
                        // allowed entry, reading allowed[1] throws and the catch returns an empty
                        // result.
                        int integerLength = Convert.ToInt32(allowed[0]) - Convert.ToInt32(allowed[1]) - 1;
                        if (parts[0].Length > integerLength)
                        {
                            result = GetText(21132);
                        }
                    }
                    else
                    {
                        // The total counts both parts and the point, so 123.456 has length 7.
                        int totalLength = parts[0].Length + parts[1].Length + 1;
                        if (totalLength > Convert.ToInt32(allowed[0]))
                        {
                            result = GetText(21160);
                        }
                        else if (parts[0].Length > Convert.ToInt32(allowed[0]) - Convert.ToInt32(allowed[1]) - 1)
                        {
                            result = GetText(21132);
                        }
                        else if (parts[1].Length > Convert.ToInt32(allowed[1]))
                        {
                            result = GetText(21180);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// 取得列的最大长度
        /// </summary>
        private int GetMaxLength(Dictionary<string, Dictionary<string, string>> columItems, string column)
        {
            // A value containing GetText(10560) yields its first comma part, so "10,2" gives 10;
            // the GetText(21208) value gives 254; anything else must be a whole number or
            // Convert.ToInt32 throws and DataImport fails.
            int length = 0;
            string value = columItems[column]["DefaultValue"];
            if (value.Contains(GetText(10560)))
            {
                length = Convert.ToInt32(value.Split(',')[0]);
            }
            else if (value.Equals(GetText(21208)))
            {
                length = 254;
            }
            else
            {
                length = Convert.ToInt32(value);
            }
            return length;
        }

        /// <summary>
        /// 取得列的最小长度
        /// </summary>
        private int GetMinLength(Dictionary<string, Dictionary<string, string>> columItems, string column)
        {
            // Same parsing as GetMaxLength on the GetText(21220) entry, except that the
            // GetText(21208) value means no minimum.
            int length = 0;
            string value = columItems[column][GetText(21220)];
            if (value.Contains(GetText(10560)))
            {
                length = Convert.ToInt32(value.Split(',')[0]);
            }
            else if (value.Equals(GetText(21208)))
            {
                length = 0;
            }
            else
            {
                length = Convert.ToInt32(value);
            }
            return length;
        }

        /// <summary>
        /// 数据开始导入
        /// </summary>
        private void ImportLedgerData()
        {
            // Called on the worker thread when no keys exist, or on the UI thread from
            // BtnYesCommand; either way _importTable must hold DataImport's result and the builder
            // starts empty, so an empty builder after the save means success.
            this.SaveImportData<Entities.MatchingDocuments.Ledger>();
            if (_errorBuilder.Length == 0)
            {
                this.IsImportSuccess = true;
            }
            else
            {
                this.IsImportSuccess = false;
            }
        }
        /// <summary>
        /// 数据开始导入
        /// </summary>
        private void SaveImportData<T>()
        {
            // Keyed by each new row's Guid text; each value maps every column name to its cell,
            // ready for InsertData.
            Dictionary<string, Dictionary<string, object>> LeggderList = new Dictionary<string, Dictionary<string, object>>();
            try
            {
                // The GetText(21036) column identifies a record for duplicate checks, and the
                // GetText(21050) column holds the id used for deleting.
                string uuid = GetText(21036);
                string idColumn = GetText(21050);
                Dictionary<string, object> Leggder;
                MatchingDocumentBizLogic dm = new MatchingDocumentBizLogic();
                // Existing records for every imported key are fetched in one IN query before any
                // row is compared.
                List<string> DzryCollection = _importTable.AsEnumerable()
                    .Select(dr => dr[uuid].ToString()).ToList();
                DataTable dt = dm.QueryWhereIn(tabName, uuid, DzryCollection);

                List<string> DeleteIdList = new List<string>();

                // The import table is disposed when the loop ends, after its rows have been copied
                // into dictionaries.
                using (DataTable importTable = _importTable)
                {
                    foreach (DataRow fields in importTable.Rows)
                    {
                        Leggder = new Dictionary<string, object>();
                        // Every row gets a fresh Guid as id, so imported rows never reuse the ids
                        // of replaced records.
                        Leggder.Add(idColumn, Guid.NewGuid());
                        foreach (DataColumn field in importTable.Columns)
                        {
                            Leggder.Add(field.ColumnName, fields[field]);
                        }
                        // Single quotes in the key are doubled, the escape DataTable.Select uses
                        // inside a quoted value.
                        DataRow[] filedrows = dt.Select(string.Format(GetText(21072), uuid, fields[uuid].ToString().Replace("'", "''")));
                        if (filedrows.Length > 0)
                        { //覆盖
                            // In overwrite mode matched records are queued for deletion and
                            // removed from dt, so a second sheet row with the same key finds no
                            // match and is inserted as new: two rows with key A against one stored
                            // record give one deletion and two inserts.
                            if (this._isConver == true)
                            {
                                foreach (DataRow item in filedrows)
                                {
                                    string Deletestr = item[idColumn].ToString();      //去掉重复项
                                    if (!DeleteIdList.Contains(Deletestr))
                                    {
                                        dt.Rows.Remove(item);
                                        DeleteIdList.Add(Deletestr);
                                    }
                                }
                                LeggderList.Add(Leggder[idColumn].ToString(), Leggder);
                            }
                            else
                            {
                                // Without overwrite the row is counted and not written.
                                this._skippedCount++;
                            }
                        }
                        else
                        {
                            //将数据附到新增的Dictionary里面,分两步
                            //首先循环一个数据出来，然后将此数据逐个添加到Dictionary
                            //其次Dictionary中的Key使用UUID，Value使用第一步的数据

                            LeggderList.Add(Leggder[idColumn].ToString(), Leggder);
                        }
                    }
                }
                // Cancellation is seen only here, after every row is prepared and before anything
                // is deleted or inserted; on cancel nothing is written and the builder is left as
                // it was, so ImportLedgerData still reports from its contents.
                if (this._importWorker.CancellationPending == true)
                {
                    this._importWorker.Dispose();
                    return;
                }
                else
                {
                    bool blnDel = true;
                    if (DeleteIdList.Count > 0)
                    {
                        // Deletes run before inserts; when DelByKeyIdList returns false the insert
                        // is not attempted.
                        blnDel = _commonBizLogic.DelByKeyIdList(tabName, idColumn, DeleteIdList);
                    }
                    if (blnDel && LeggderList.Count > 0)
                    {
                        // The count shown in the result flyout is the value InsertData returns.
                        _insertedCount = _commonBizLogic.InsertData(LeggderList, tabName);
                    }
                    
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetText(17724));
                if (_errorBuilder.Length > 0)
                {
                    _errorBuilder.Append("\n");
                }
                // The appended message makes ImportLedgerData report failure; the exception itself
                // goes to the log.
                _errorBuilder.Append(GetText(21094));
            }
        }
        #endregion

        #region 命令

        /// <summary>
        /// 浏览
        /// </summary>
        public ICommand BrowseDataImportPathCommand
        {
            get
            {
                // Each read builds a new command; the path is cleared before the dialog opens, so
                // cancelling the dialog leaves no path and the next import stops with the
                // empty-path message.
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    ErrowText = "";
                    Microsoft.Win32.OpenFileDialog saveFileDialog = new Microsoft.Win32.OpenFileDialog();
                    saveFileDialog.Filter = "Excel 工作簿|*.xlsx|Excel 97-2003 工作簿|*.xls|所有文件|*.*";
                    saveFileDialog.Multiselect = false;
                    BrowseDataImportPathText = "";
                    bool? dialogOpen = saveFileDialog.ShowDialog();
                    if (dialogOpen == true)
                    {
                        BrowseDataImportPathText = saveFileDialog.FileName;
                        // A newly chosen file hides the error panel left by an earlier attempt.
                        ErrowDetailVisibility = Visibility.Collapsed;
                    }
                }, () => { return true; });
            }
        }
        /// <summary>
        /// 导入Excel
        /// </summary>
        public ICommand DataImportCommand
        {
            get
            {
                // The window parameter is ignored; the import runs on the worker and reports
                // through the flyouts.
                return new ElraDor.Helper.RelayCommand<Window>((o) => { ImportTradeSubjectMasterAsync(); });
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // Cancelling is only a request that takes effect at the check in SaveImportData;
                // the window closes here either way.
                return new ElraDor.Helper.RelayCommand<Window>((o) =>
                {
                    if (_importWorker != null)
                    {
                        if (_importWorker.IsBusy)
                        {
                            _importWorker.CancelAsync();
                        }
                    }
                    if (o != null)
                    {
                        // Setting DialogResult closes a window that was opened with ShowDialog.
                        o.DialogResult = false;
                    }
                });
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand BtnOkCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand<Window>((o) =>
                {
                    if (o != null)
                    {
                        // Closes the dialog with a true result; nothing is saved by this command.
                        o.DialogResult = true;
                    }
                });
            }
        }

        /// <summary>
        /// 数据导入报错信息
        /// </summary>
        public ICommand BackDetailsMouseClickCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    // Hides the error flyout without changing the error text it shows.
                    this.IsOpenFlyImportDataErrow = false;
                }, () => { return true; });
            }
        }
        /// <summary>
        /// 数据导入报错信息打开
        /// </summary>
        public ICommand DetailMouseClickCommands
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    // Reopens the error flyout with the text from the last failure report.
                    this.IsOpenFlyImportDataErrow = true;
                }, () => { return true; });
            }
        }

        /// <summary>
        /// 查看导入数据信息
        /// </summary>
        public ICommand XxbqDetailCommands
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    // Rebuilds the list from _importTable on each click; its columns now carry
                    // field names, so the ids here are field names rather than headers. Rows found
                    // in both key lists get the GetText(21276) text, only in the detail list
                    // GetText(21312), only in the ledger list "更新", and rows in neither are not
                    // listed.
                    this.XxbqLedgerCollection.Clear();
                    for (int i = 0; i < _importTable.Rows.Count; i++)
                    {
                        if (_existingDetailKeys.Contains(_importTable.Rows[i][GetText(3450)].ToString()))
                        {
                            if (_existingLedgerKeys.Contains(_importTable.Rows[i][GetText(1894)].ToString()))
                            {
                                this.XxbqLedgerCollection.Add(new LedgerModel
                                {
                                    yw_no = _importTable.Rows[i][GetText(21036)].ToString(),
                                    zyfp_no = _importTable.Rows[i][GetText(3450)].ToString(),
                                    bgd_no = _importTable.Rows[i][GetText(1894)].ToString(),
                                    DisplayText = GetText(21276),
                                });
                            }
                            else
                            {
                                this.XxbqLedgerCollection.Add(new LedgerModel
                                {
                                    yw_no = _importTable.Rows[i][GetText(21036)].ToString(),
                                    zyfp_no = _importTable.Rows[i][GetText(3450)].ToString(),
                                    bgd_no = _importTable.Rows[i][GetText(1894)].ToString(),
                                    DisplayText = GetText(21312),
                                });
                            }
                        }
                        else if (_existingLedgerKeys.Contains(_importTable.Rows[i][GetText(1894)].ToString()))
                        {
                            this.XxbqLedgerCollection.Add(new LedgerModel
                            {
                                yw_no = _importTable.Rows[i][GetText(21036)].ToString(),
                                zyfp_no = _importTable.Rows[i][GetText(3450)].ToString(),
                                bgd_no = _importTable.Rows[i][GetText(1894)].ToString(),
                                DisplayText = "更新",
                            });
                        }
                    }
                    // The detail flyout opens even when no row was listed.
                    this.IsOpenFlyXxbqDetail = true;
                }, () => { return true; });
            }
        }
        /// <summary>
        /// 隐藏导入数据信息
        /// </summary>
        public ICommand BackXxbqDetailCommands
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    this.IsOpenFlyXxbqDetail = false;
                }, () => { return true; });
            }
        }

        /// <summary>
        /// 明细录入确认命令
        /// </summary>
        public ICommand BtnYesCommand
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    // The save runs on the UI thread rather than through the worker, and its
                    // result is reported through IsImportSuccess as for a direct save.
                    this.IsOpenFlyXxbqReminder = false;
                    this.ImportLedgerData();
                }, () => { return true; });
            }
        }

        #endregion
    }
}
