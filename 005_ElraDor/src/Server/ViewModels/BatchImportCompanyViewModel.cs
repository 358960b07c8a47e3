/*
 * Backs a WPF dialog that hands out a blank Excel template for batch company records and imports a
 * filled-in sheet back into the database. Template export and import each run on a new
 * BackgroundWorker kept in the same field, and their completed handlers show a lower-right notice.
 * The import reads the sheet and loads entity metadata from XML into m_TableName and
 * m_EntityAttribute. It then validates every row in CheckData into GUID-keyed records, inserts
 * them, and prepares one server database per inserted record. Errors from any stage collect in
 * errorBuilder, and OnImportCompleted shows them instead of the success count whenever it is
 * non-empty.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;

namespace ElraDor.Server.ViewModels
{
    /// <summary>
    /// Its ICommand properties are what the view binds to, and each getter returns a new command
    /// object that calls one private handler.
    /// </summary>
    public class BatchImportCompanyViewModel : ObservableObject
    {
        /// <summary>
        /// 汇率处理类
        /// </summary>
        private ExchangeRateHelperLogic exchangeRateHelper = null;

        /// <summary>
        /// 数据处理类
        /// </summary>
        private BatchModifying batchModifying = null;

        /// <summary>
        /// 后台线程
        /// </summary>
        private BackgroundWorker backgroundWorker;

        /// <summary>
        /// 模板列
        /// </summary>
        private Dictionary<string, string> HeaderTextColums;

        /// <summary>
        /// 实体表名
        /// </summary>
        private string m_TableName;

        /// <summary>
        /// 主键列名
        /// </summary>
        private string m_PrimaryKeyName;

        /// <summary>
        /// 导入数据量
        /// </summary>
        private int m_ImportCount;

        /// <summary>
        /// 执行结果
        /// </summary>
        private int m_ExecuteResult;

        /// <summary>
        /// 错误信息
        /// </summary>
        private StringBuilder errorBuilder;

        /// <summary>
        /// 需转大写的列
        /// </summary>
        private string[] m_UpperCaseColumns;

        /// <summary>
        /// 实体XML读取值
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> m_EntityXml;
        /// <summary>
        /// Maps an entity name to its property map and is filled by LoadEntityInfo, which reads the
        /// table name from it under a fixed key.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> EntityXml
        {
            get { return m_EntityXml; }
            set { m_EntityXml = value; }
        }
        private Dictionary<string, Dictionary<string, string>> m_EntityAttribute;
        /// <summary>
        /// Maps a field name to that field's attribute map, from which CheckData reads caption,
        /// required flag and check type. The first entry's key is taken as the primary key column,
        /// so the order returned by GetEntityColums matters.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityAttribute
        {
            get { return m_EntityAttribute; }
            set { m_EntityAttribute = value; }
        }
        /// <summary>
        /// 导出路径
        /// </summary>
        private string m_ExportDirectory = null;

        /// <summary>
        /// 导出路径Text
        /// </summary>
        public string ExportDriectoryText
        {
            get { return m_ExportDirectory; }
            // The name raised here must equal the bound property's name for WPF to refresh that
            // binding, and the same holds for every setter below.
            set { m_ExportDirectory = value; RaisePropertyChanged(StringResources.HiddenStrings.Get(8722)); }
        }

        /// <summary>
        /// 导出Excel对象
        /// </summary>
        private ExcelHelper m_ExcelHelper;
        public ExcelHelper ExcelHelper
        {
            get
            {
                // Created once, on first access, with the export path current at that moment.
                // Later changes to ExportDriectoryText do not rebuild it unless the setter
                // replaces it. DataExport and OpenExportFile both use this instance.
                if (m_ExcelHelper == null)
                {
                    m_ExcelHelper = new ExcelHelper(ExportDriectoryText);
                }
                return m_ExcelHelper;
            }
            set { m_ExcelHelper = value; }
        }

        /// <summary>
        /// GIf显示
        /// </summary>
        private Visibility m_ProgressBarVisibility = Visibility.Collapsed;
        public Visibility ProgressBarVisibility
        {
            get { return m_ProgressBarVisibility; }
            set { m_ProgressBarVisibility = value; RaisePropertyChanged(StringResources.HiddenStrings.Get(8764)); }
        }

        /// <summary>
        /// 导入错误显示
        /// </summary>
        private Visibility m_ImportErrowVisibility = Visibility.Collapsed;
        public Visibility ImportErrowVisibility
        {
            get { return m_ImportErrowVisibility; }
            set { m_ImportErrowVisibility = value; RaisePropertyChanged(StringResources.HiddenStrings.Get(13798)); }
        }

        /// <summary>
        /// 导出提示
        /// </summary>
        private string m_DownloadStatus;
        public string DownloadStatus
        {
            get { return m_DownloadStatus; }
            set { m_DownloadStatus = value; RaisePropertyChanged(StringResources.HiddenStrings.Get(13844)); }
        }

        /// <summary>
        /// 错误显示
        /// </summary>
        private string m_ErrowText;
        public string ErrowText
        {
            get { return m_ErrowText; }
            set { m_ErrowText = value; RaisePropertyChanged(StringResources.HiddenStrings.Get(13876)); }
        }

        /// <summary>
        /// 读取文件路径
        /// </summary>
        private string m_FilePath;
        public string FilePath
        {
            get { return m_FilePath; }
            set { m_FilePath = value; RaisePropertyChanged(StringResources.HiddenStrings.Get(13898)); }
        }
        /// <summary>
        /// 错误提示是否打开
        /// </summary>
        private bool m_FlyImportErrowIsOpen = false;
        public bool FlyImportErrowIsOpen
        {
            get { return m_FlyImportErrowIsOpen; }
            set { m_FlyImportErrowIsOpen = value; RaisePropertyChanged(StringResources.HiddenStrings.Get(13918)); }
        }

        /// <summary>
        /// 导入数据量
        /// </summary>
        private string m_ImportDataRowsMsg;
        public string ImportDataRowsMsg
        {
            get { return m_ImportDataRowsMsg; }
            set { m_ImportDataRowsMsg = value; RaisePropertyChanged(StringResources.HiddenStrings.Get(13962)); }
        }

        /// <summary>
        /// 属性初始化
        /// </summary>
        public void Initial()
        {
        }
        /// <summary>
        /// 导出数据
        /// </summary>
        public void DownLoadTemplateTable()
        {
            System.Data.DataTable exportTable = null;

            // This start status stays in DownloadStatus unless DataExport overwrites it on
            // failure, and ShowExportResult later picks success or warning text by searching this
            // string.
            DownloadStatus = StringResources.HiddenStrings.Get(14000);
            // Fills HeaderTextColums from the entity definition. The table built below gets
            // columns only and no rows, so the exported file is an empty template.
            LoadTemplateColumns(StringResources.HiddenStrings.Get(14016));

            exportTable = new System.Data.DataTable();
            if (HeaderTextColums != null && HeaderTextColums.Count > 0)
            {
                foreach (KeyValuePair<string, string> kv in HeaderTextColums)
                {
                    // ColumnName holds the field name and Caption the display text; CheckData
                    // later finds imported columns by that display text and renames them back to
                    // field names.
                    exportTable.Columns.Add(new System.Data.DataColumn()
                    {
                        ColumnName = kv.Key,
                        Caption = kv.Value
                    });
                }
            }

            // Checked once, after the columns are built and before the file is written, so a
            // cancelled run writes nothing and ExportDriectoryText keeps the value
            // GetDataExportPath set.
            if (backgroundWorker.CancellationPending)
            {
                backgroundWorker.Dispose();
                return;
            }

            if (null != exportTable)
            {
                string sheetName = StringResources.HiddenStrings.Get(14038);//just one sheet
                // The export result replaces the directory text, so after a failure it holds
                // GlobalSystemParam.ErrTipsText and the notice shows that instead of a path.
                ExportDriectoryText = DataExport(exportTable, sheetName);
            }
        }

        /// <summary>
        /// 把数据导出的Excel表格
        /// </summary>
        /// <param name="exporTable"></param>
        /// <returns></returns>
        public string DataExport(DataTable exporTable, string sheetName)
        {
            try
            {
                // Failures are logged and turned into a returned text rather than thrown, so the
                // background export still completes normally.
                return ExcelHelper.DataInvoiceOutput(exporTable, sheetName, true);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, StringResources.HiddenStrings.Get(14060));
                DownloadStatus = StringResources.HiddenStrings.Get(14082);
                return GlobalSystemParam.ErrTipsText;
            }
        }

        #region 获取实体表字段
        /// <summary>
        /// 根据实体名称获取实体表字段
        /// </summary>
        /// <param name="entityName"></param>
        private void LoadTemplateColumns(string entityName)
        {
            Dictionary<string, Dictionary<string, string>> entiteColums = null;
            // Cleared first so repeated exports don't accumulate columns; Add throws if two entity
            // fields share the same key.
            HeaderTextColums.Clear();

            entiteColums = new CommonXmlManager().LoadEntitiesDictionary(entityName, StringResources.HiddenStrings.Get(3204));
            if (entiteColums == null || entiteColums.Count == 0)
                return;

            // Only fields whose attribute under one flag key equals a fixed value become template
            // columns; CheckData applies the same filter after lowercasing the attribute value.
            foreach (Dictionary<string, string> dic in entiteColums.Values.Where(c => c.ContainsKey(StringResources.HiddenStrings.Get(3276)) && c[StringResources.HiddenStrings.Get(3276)].Equals(StringResources.HiddenStrings.Get(3298))))
            {
                HeaderTextColums.Add(dic[StringResources.HiddenStrings.Get(8846)], dic[StringResources.HiddenStrings.Get(3204)]);
            }
        }

        /// <summary>
        /// 读取实体属性与表名
        /// </summary>
        /// <param name="entityName"></param>
        private void LoadEntityInfo(string entityName)
        {
            // Re-read from XML on every import. A null result leaves m_TableName and
            // m_EntityAttribute as they were, and an entity name absent from the map throws
            // KeyNotFoundException, which OnImportDoWork reports as its generic error.
            m_EntityXml = new CommonXmlManager().GetEntityProperty();
            if (m_EntityXml == null)
                return;
            m_TableName = m_EntityXml[entityName][StringResources.HiddenStrings.Get(8932)].ToString();
            // Builds the field-to-attributes map that CheckData and the primary key lookup depend
            // on.
            m_EntityAttribute = new CommonXmlManager().GetEntityColums(m_EntityXml, entityName);
        }

        #endregion

        #region 获取导出路径
        /// <summary>
        /// 获取导出路径,目录不存在时创建
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            try
            {
                // Returns empty when no path is configured, which makes DownloadTemplate stop
                // before showing any progress.
                string directory = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(directory))
                {
                    return "";
                }
                // A configured path that already ends with this suffix is used as is, without
                // checking that the folder exists.
                if (directory.EndsWith(StringResources.HiddenStrings.Get(14098)))
                {
                    ExportDriectoryText = directory;
                    return directory;
                }

                string fTPExportDirectory;
                // The else branch appends the same suffix the check above looks for, so calling
                // again with the result returns early.
                if (directory.EndsWith(StringResources.HiddenStrings.Get(2090)))
                {
                    fTPExportDirectory = directory + StringResources.HiddenStrings.Get(14108);
                }
                else
                {
                    fTPExportDirectory = directory + StringResources.HiddenStrings.Get(14098);
                }
                // DirectoryInfo.Create also creates missing parent folders.
                if (!Directory.Exists(fTPExportDirectory))
                {
                    DirectoryInfo path = new DirectoryInfo(fTPExportDirectory);
                    path.Create();
                }
                ExportDriectoryText = fTPExportDirectory;
                return fTPExportDirectory;
            }
            catch (Exception ex)
            {
                // A failure is only written to the console, and the null returned is treated by
                // DownloadTemplate like an empty path.
                Console.WriteLine(ex);
            }
            return null;
        }

        #endregion

        #region Deal Hanlder
        /// <summary>
        /// 下载数据且导出
        /// </summary>
        private void StartTemplateExport()
        {
            // The new worker replaces any earlier one in the shared field, including an import
            // worker; BeginImport only checks whichever worker is stored there.
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += OnExportDoWork;
            backgroundWorker.ProgressChanged += OnExportProgressChanged;
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.RunWorkerCompleted += OnExportCompleted;
            backgroundWorker.RunWorkerAsync();
        }
        private void OnExportDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread, so DownLoadTemplateTable and DataExport run off the UI
            // thread and the setters they call raise PropertyChanged from that thread.
            DownLoadTemplateTable();
        }

        private void OnExportProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// Raised through the SynchronizationContext captured by RunWorkerAsync, normally the UI
        /// thread. e.Error is not inspected, so an exception inside the export still leads to the
        /// notice.
        /// </summary>
        private void OnExportCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Dispatcher.Invoke runs the notice synchronously, so it is shown before the progress
            // indicator is collapsed.
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(ShowExportResult));
            ProgressBarVisibility = Visibility.Collapsed;
        }
        #endregion

        #region Select Excle File
        /// <summary>
        /// 选择文件
        /// </summary>
        private void SelectImportFile()
        {
            // FilePath is cleared before the dialog opens, so a cancelled selection leaves it
            // empty and BeginImport then does nothing.
            this.ErrowText = "";
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = StringResources.HiddenStrings.Get(14116);
            fileDialog.Multiselect = false;
            this.FilePath = "";
            if (fileDialog.ShowDialog() == true)
            {
                this.FilePath = fileDialog.FileName;
            }
        }
        #endregion

        #region Batch Import 
        private void StartImport()
        {
            // Uses the same field as the export worker; BeginImport has already checked that the
            // stored worker is not busy.
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += OnImportDoWork;
            backgroundWorker.RunWorkerCompleted += OnImportCompleted;
            backgroundWorker.WorkerReportsProgress = true;

            backgroundWorker.WorkerSupportsCancellation = true;

            // Earlier errors are cleared before the run, because OnImportCompleted chooses between
            // error and success only by whether errorBuilder has content.
            ImportErrowVisibility = Visibility.Collapsed;
            errorBuilder.Clear();
            ErrowText = string.Empty;
            backgroundWorker.RunWorkerAsync();
        }
        private void OnImportCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Hidden, unlike the Collapsed used after export, keeps the indicator's layout space.
            ProgressBarVisibility = Visibility.Hidden;
            if (errorBuilder.Length > 0)
            {
                ErrowText = errorBuilder.ToString();
                ImportErrowVisibility = Visibility.Visible;
                return;
            }
            // m_ImportCount is the number of records whose insert batch reported affected rows. It
            // stays zero when nothing was inserted or the run was cancelled, so a zero count can
            // appear with no error shown.
            ImportDataRowsMsg = string.Format(StringResources.HiddenStrings.Get(14206), m_ImportCount);
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(ShowImportResult));
        }
        private void OnImportDoWork(object sender, DoWorkEventArgs e)
        {
            // Reads the file chosen in SelectImportFile; a read failure records only the exception
            // message and ends the run.
            ExcelHelper excelHelper = new ExcelHelper(m_FilePath);
            DataSet ds;
            try
            {
                ds = excelHelper.ExcelImport("");
            }
            catch (Exception ex)
            {
                this.errorBuilder.Append(ex.Message);
                return;
            }

            try
            {
                Dictionary<string, Dictionary<string, object>> dicData = null;

                // Loads the table name and field attributes afresh for this run, and CheckData
                // depends on both.
                LoadEntityInfo(StringResources.HiddenStrings.Get(14016));
                // The first attribute entry's key becomes the primary key column; an empty map
                // throws and ends in the generic error below.
                m_PrimaryKeyName = m_EntityAttribute.First().Key;
                dicData = new Dictionary<string, Dictionary<string, object>>();
                // The target table's real column names, used later to drop any record key the
                // table lacks before each insert is built.
                List<string> HeadArrTypeName = exchangeRateHelper.GetTableColNames(m_TableName);
                string remarkColumn = StringResources.HiddenStrings.Get(14236);

                // Rewrites the remark column in place: a cell equal to one of two fixed texts is
                // replaced by its paired value, others are kept. Empty cells come back as DBNull,
                // whose text is empty, so they match neither text and stay unchanged.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (dr[remarkColumn] == null)
                        continue;

                    if (dr[remarkColumn].ToString() == StringResources.HiddenStrings.Get(14248))
                    {
                        dr[remarkColumn] = StringResources.HiddenStrings.Get(1614);
                    }
                    else if (dr[remarkColumn].ToString() == StringResources.HiddenStrings.Get(14260))
                    {
                        dr[remarkColumn] = StringResources.HiddenStrings.Get(9154);
                    }
                }
                // CheckData renames columns, trims cells and fills dicData with one GUID-keyed
                // record per accepted row, returning false when any error text was added.
                if (CheckData(ds.Tables[0], dicData))
                {
                    // Reset here and set to the validated row count only once the insert reports
                    // affected rows. It is the number shown in the success notice.
                    m_ImportCount = 0;
                    CheckUniformCode(StringResources.HiddenStrings.Get(14016));
                    List<string> sqlList = new List<string>();
                    string tableName = m_TableName;
                    foreach (Dictionary<string, object> dic in dicData.Values)
                    {
                        // Keys are removed from the record itself, so the database setup loop
                        // below sees the trimmed record; the two name fields and the type field it
                        // reads must therefore be real table columns or the loop throws.
                        List<string> removeKeyList = dic.Keys.Where(k => !HeadArrTypeName.Contains(k)).ToList();
                        foreach (string rk in removeKeyList)
                        {
                            dic.Remove(rk);
                        }

                        sqlList.Add(exchangeRateHelper.InsertSql(tableName, dic));
                    }
                    // Cancellation is checked only here, after all SQL text is built and before
                    // anything is written.
                    if (!backgroundWorker.CancellationPending)
                    {
                        if (sqlList.Count > 0)
                        {
                            // All inserts go in one call. Only a positive result moves on to
                            // counting and database setup, and m_ImportCount is set to the number
                            // of validated records, not to the returned value.
                            m_ExecuteResult = exchangeRateHelper.ExcuteSql(sqlList);
                            if (m_ExecuteResult > 0)
                            {//创建公司数据库
                                m_ImportCount = dicData.Count;
                                foreach (Dictionary<string, object> dic in dicData.Values)
                                {
                                    // The database name is the plain concatenation of two record
                                    // fields, the same pairing CheckData uses as its duplicate
                                    // key, stored in GlobalSystemParam before each CommonMethod
                                    // call.
                                    GlobalSystemParam.CreateSeverDBName = dic[StringResources.HiddenStrings.Get(14272)].ToString() + dic[StringResources.HiddenStrings.Get(14288)].ToString();
                                    exchangeRateHelper.CommonMethod("", StringResources.HiddenStrings.Get(14308), "", null);

                                    // When the global message matches this value, the record takes
                                    // the cleanup path. The follow-up statement runs only for a
                                    // name passing IsSafeDatabaseName, the message is reset so the
                                    // next record starts clean, and no files are copied.
                                    if (GlobalSystemParam.ErrServersMessage == StringResources.HiddenStrings.Get(14330))
                                    {
                                        if (IsSafeDatabaseName(GlobalSystemParam.CreateSeverDBName))
                                            exchangeRateHelper.ExcuteSql(StringResources.HiddenStrings.Get(14352) + GlobalSystemParam.CreateSeverDBName + StringResources.HiddenStrings.Get(14456));
                                        GlobalSystemParam.ErrServersMessage = "";
                                        continue;
                                    }

                                    // int.Parse throws for text that is not a whole number, which
                                    // ends the loop and the run with the generic error even though
                                    // the inserts are already done.
                                    bool isSuc = exchangeRateHelper.CopyDLDBFile(int.Parse(dic[StringResources.HiddenStrings.Get(14462)].ToString()), dic[StringResources.HiddenStrings.Get(14272)].ToString(), dic[StringResources.HiddenStrings.Get(14288)].ToString());
                                    if (isSuc)
                                        continue;

                                    // After a failed copy, the same name-guarded statement and the
                                    // same CommonMethod call run for this record before moving to
                                    // the next.
                                    if (IsSafeDatabaseName(GlobalSystemParam.CreateSeverDBName))
                                        exchangeRateHelper.ExcuteSql(StringResources.HiddenStrings.Get(14352) + GlobalSystemParam.CreateSeverDBName + StringResources.HiddenStrings.Get(14456));
                                    exchangeRateHelper.CommonMethod("", StringResources.HiddenStrings.Get(14308), "", null);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A cancelled import returns before any insert runs; OnImportCompleted
                        // still fires and, with no errors, reports the zero count set above.
                        backgroundWorker.Dispose();
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // Every exception from metadata loading, validation, inserts or database setup
                // becomes this one fixed message, and the exception itself is not recorded.
                this.errorBuilder.Append(StringResources.HiddenStrings.Get(14474));
            }

        }

        /// <summary>
        /// 数据库名只允许字母、数字和下划线
        /// </summary>
        private static bool IsSafeDatabaseName(string name)
        {
            // Guards the names concatenated into SQL text. char.IsLetterOrDigit accepts any
            // Unicode letter or digit, so "Co_01" and "公司1" pass while "Co-01", "a b" and an empty
            // name fail.
            if (string.IsNullOrEmpty(name))
                return false;
            foreach (char c in name)
            {
                if (!char.IsLetterOrDigit(c) && c != '_')
                    return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// 数据校验
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private bool CheckData(DataTable dt, Dictionary<string, Dictionary<string, object>> dicData)
        {
            // The table name is what gets passed as the entity name to IsSystemColumn and
            // CheckInputData.
            string entityName = m_TableName;
            string errMes = null;

            /****001.校验当前导入文件是否存在问题***/
            //删除空行
            CommonFunctions.RemoveEmpty(dt);
            // Checked after empty rows are removed, so a sheet holding only headers or blank rows
            // gets the no-data message.
            if (dt.Rows.Count == 0)
            {
                errorBuilder.AppendLine(StringResources.HiddenStrings.Get(14488));
                return false;
            }

            // Every required field except one fixed field name must appear as a column headed by
            // its caption. A column that is found is renamed to the field name, so the rest of the
            // method and the inserts use field names.
            foreach (Dictionary<string, string> attribute in m_EntityAttribute.Values)
            {
                if (attribute[StringResources.HiddenStrings.Get(3276)].ToLower().Equals(StringResources.HiddenStrings.Get(3298)) && !attribute[StringResources.HiddenStrings.Get(8846)].Equals(StringResources.HiddenStrings.Get(14536)))
                {
                    if (!dt.Columns.Contains(attribute[StringResources.HiddenStrings.Get(3204)]))
                    {
                        // The heading line is written once, before the first missing caption, and
                        // each missing caption follows on its own line.
                        if (errorBuilder.Length == 0)
                        {
                            errorBuilder.AppendLine(StringResources.HiddenStrings.Get(14560));
                        }
                        errorBuilder.AppendLine(attribute[StringResources.HiddenStrings.Get(3204)]);
                    }
                    else
                    {
                        dt.Columns[attribute[StringResources.HiddenStrings.Get(3204)]].ColumnName = attribute[StringResources.HiddenStrings.Get(8846)];
                    }
                }
            }
            // Missing columns stop validation before any database query or row check.
            if (errorBuilder.Length > 0)
            {
                return false;
            }

            /****002.数据库中是否已经存在要导入的信息***/
            DataSet dsss = exchangeRateHelper.SelectData(StringResources.HiddenStrings.Get(14586));
            List<string> sqlNames = new List<string>();
            List<string> sqlCodes = new List<string>();
            // Existing records give two lookup lists: name pairs joined without a separator, and
            // codes. Sheet rows are appended to both as they pass, so duplicates within the file
            // are caught as well as duplicates of stored data.
            if (dsss != null && dsss.Tables[0] != null && dsss.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsss.Tables[0].Rows)
                {
                    sqlNames.Add(dr[StringResources.HiddenStrings.Get(14272)].ToString() + dr[StringResources.HiddenStrings.Get(14288)].ToString());
                    sqlCodes.Add(dr[StringResources.HiddenStrings.Get(14640)].ToString());
                }
            }
            // A second query supplies the values allowed in the column that is checked against
            // sqlidss.
            DataSet dsss2x = exchangeRateHelper.SelectData(StringResources.HiddenStrings.Get(14658));
            List<string> sqlidss = new List<string>();
            if (dsss2x != null && dsss2x.Tables[0] != null && dsss2x.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsss2x.Tables[0].Rows)
                {
                    sqlidss.Add(dr[StringResources.HiddenStrings.Get(14712)].ToString());
                }
            }

            // Starts at 1 and is increased before each row, so messages number the first data row
            // as 2, matching the sheet where headers take row 1; the third data row is reported as
            // row 4.
            int j = 1;//行索引
            foreach (DataRow dr in dt.Rows)
            {
                j++;
                Dictionary<string, object> cmpDic = new Dictionary<string, object>();
                foreach (DataColumn dc in dt.Columns)
                {
                    // The trimmed value is written back to the row, and DBNull cells become empty
                    // strings here.
                    dr[dc.ColumnName] = dr[dc.ColumnName].ToString().Trim();//去收尾空格
                    // IsSystemColumn always returns false, so every column known to
                    // EntityAttribute is copied and validated. Renamed columns are known by field
                    // name, and sheet columns with no matching attribute are ignored.
                    if (!IsSystemColumn(entityName, dc.ColumnName) && EntityAttribute.ContainsKey(dc.ColumnName))
                    {//过滤系统列值
                        string checkType = EntityAttribute[dc.ColumnName][StringResources.HiddenStrings.Get(3044)];
                        if (!cmpDic.Keys.Contains(dc.ColumnName))
                        {
                            // Values of columns listed in m_UpperCaseColumns are stored
                            // upper-cased, and the format check below runs on this stored value,
                            // not the raw cell.
                            if (m_UpperCaseColumns.Contains(dc.ColumnName))
                            {
                                cmpDic.Add(dc.ColumnName, dr[dc.ColumnName].ToString().ToUpper());
                            }
                            else
                                cmpDic.Add(dc.ColumnName, dr[dc.ColumnName].ToString());
                        }
                        if (dc.ColumnName == StringResources.HiddenStrings.Get(14740) && !sqlidss.Contains(dr[dc.ColumnName].ToString()))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(14750), j, EntityAttribute[dc.ColumnName][StringResources.HiddenStrings.Get(3204)], StringResources.HiddenStrings.Get(14786)));
                        }
                        //校验关键值不能出现重复
                        if (dc.ColumnName == StringResources.HiddenStrings.Get(14640) && sqlCodes.Contains(dr[dc.ColumnName].ToString()))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(14750), j, EntityAttribute[dc.ColumnName][StringResources.HiddenStrings.Get(3204)], StringResources.HiddenStrings.Get(14806)));
                        }
                        // The code is added only after the check, so if two sheet rows share a
                        // code unknown to the database, the first passes and the second is
                        // reported as a duplicate.
                        if (dc.ColumnName == StringResources.HiddenStrings.Get(14640))
                            sqlCodes.Add(dr[dc.ColumnName].ToString());
                        // string.Contains is a substring test against one fixed text, so any part
                        // of that text passes, including an empty cell.
                        if (dc.ColumnName == StringResources.HiddenStrings.Get(14462) && !StringResources.HiddenStrings.Get(14832).Contains(dr[dc.ColumnName].ToString()))
                        {
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(14750), j, EntityAttribute[dc.ColumnName][StringResources.HiddenStrings.Get(3204)], StringResources.HiddenStrings.Get(14858)));
                        }

                        //校验值的数据格式
                        if (!checkType.Contains(StringResources.HiddenStrings.Get(14882)) && !batchModifying.CheckInputData(EntityAttribute, dc.ColumnName, cmpDic[dc.ColumnName].ToString(), out errMes,
                            true, entityName))
                        {
                            // Columns whose check type contains a fixed marker skip the format
                            // check; otherwise CheckInputData validates the stored value and
                            // errMes gives the reason used in the row message.
                            errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(14750), j, EntityAttribute[dc.ColumnName][StringResources.HiddenStrings.Get(3204)], errMes));
                        }
                    }
                }
                // The joined pair of two fields must be new to both the database and earlier sheet
                // rows; a repeat adds an error and the row is left out of dicData.
                if (sqlNames.Contains(dr[StringResources.HiddenStrings.Get(14272)].ToString() + dr[StringResources.HiddenStrings.Get(14288)].ToString()))
                {
                    errorBuilder.AppendLine(string.Format(StringResources.HiddenStrings.Get(14888), j, StringResources.HiddenStrings.Get(14910)));
                }
                else
                {
                    sqlNames.Add(dr[StringResources.HiddenStrings.Get(14272)].ToString() + dr[StringResources.HiddenStrings.Get(14288)].ToString());
                    // Each accepted row gets a fresh GUID as primary key, which also keys dicData.
                    // If the sheet itself supplied the primary key column, this Add would throw
                    // and the import would end with the generic error.
                    cmpDic.Add(m_PrimaryKeyName, Guid.NewGuid().ToString(StringResources.HiddenStrings.Get(3768)));
                    dicData.Add(cmpDic[m_PrimaryKeyName].ToString(), cmpDic);
                }
            }
            // All rows are checked before this point, so one run reports every problem. dicData
            // may already hold rows when false is returned, but the caller then inserts nothing.
            if (errorBuilder.Length > 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 过滤系统列值
        /// </summary>
        /// <returns></returns>
        private bool IsSystemColumn(string entityName, string columName)
        {
            return false;
        }

        private List<string> CheckUniformCode(string uniformcodeId)
        {
            return new List<string>();
        }
        #region 互动界面事件
        /// <summary>
        /// 导出模板
        /// </summary>
        public ICommand AddBatchCompanyDownDocument
        {
            // RelayCommand<Window> passes the command parameter, though DownloadTemplate does not
            // use it.
            get { return new RelayCommand<Window>(DownloadTemplate); }
        }
        /// <summary>
        /// 假取消
        /// </summary>
        public ICommand CancelCommand
        {
            // Closes the dialog without touching any running worker.
            get { return new RelayCommand<Window>(CancelWindow); }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        public ICommand OpenFileCommand
        {
            get { return new RelayCommand(OpenFile); }
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        public RelayCommand DetailMouseClickCommands
        {
            get { return new RelayCommand(ShowDetails); }
        }

        /// <summary>
        /// 返回
        /// </summary>
        public RelayCommand BackDetailsMouseClickCommand
        {
            get { return new RelayCommand(HideDetails); }
        }
        /// <summary>
        /// 开始导入
        /// </summary>
        public RelayCommand DataImportCommand
        {
            get { return new RelayCommand(BeginImport); }
        }

        #endregion

        /// <summary>
        /// 提示下载状态
        /// </summary>
        private void ShowExportResult()
        {
            WinLowerRightMsg win = new WinLowerRightMsg(true);
            LowerRightMsgViewModel vm = win.DataContext as LowerRightMsgViewModel;
            vm.Title = StringResources.HiddenStrings.Get(14966);
            // Success is decided by searching DownloadStatus for a fixed text, not by the worker
            // result; the warning branch also disables clicking on the notice.
            if (DownloadStatus.Contains(StringResources.HiddenStrings.Get(14978)))
            {
                vm.Text = StringResources.HiddenStrings.Get(14990);
            }
            else
            {
                vm.Text = StringResources.HiddenStrings.Get(15004);
                vm.ShowState = ShowState.Warning;
                vm.IsEnableClick = false;
            }
            // The explain text and its click action both use ExportDriectoryText, which after a
            // failed export holds the error text rather than a path.
            vm.ExplainText = ExportDriectoryText;
            vm.ExplainCommand = new RelayCommand(OpenExportFile);
            win.Show();
        }
        private void OpenExportFile()
        {
            // Opens whatever ExportDriectoryText holds at click time, through the lazily created
            // ExcelHelper.
            ExcelHelper.OpenExcelFiles(ExportDriectoryText);
        }

        /// <summary>
        /// 提示导入状态
        /// </summary>
        private void ShowImportResult()
        {
            // Shows the count message already formatted in OnImportCompleted, and is reached only
            // when errorBuilder is empty.
            WinLowerRightMsg win = new WinLowerRightMsg(true);
            LowerRightMsgViewModel vm = win.DataContext as LowerRightMsgViewModel;
            vm.Title = StringResources.HiddenStrings.Get(15018);
            vm.Text = ImportDataRowsMsg;

            win.Show();
        }

        /// <summary>
        /// 导出模板
        /// </summary>
        private void DownloadTemplate(System.Windows.Window parameter)
        {
            //预先通用校验
            if (string.IsNullOrEmpty(GetDataExportPath()))
            {
                // No progress indicator or worker is started when the export path is empty or
                // could not be prepared.
                return;
            }
            this.ProgressBarVisibility = Visibility.Visible;
            StartTemplateExport();
        }

        /// <summary>
        /// 假取消
        /// </summary>
        private static void CancelWindow(object parameter)
        {
            // Setting DialogResult closes a window opened with ShowDialog; WPF throws
            // InvalidOperationException for a window not shown as a dialog.
            if (parameter != null)
            {
                ((Window)parameter).DialogResult = false;
            }
        }

        #region 切换view
        /// <summary>
        /// 读取文件路径
        /// </summary>
        private void OpenFile()
        {
            SelectImportFile();
        }

        /// <summary>
        /// 详情
        /// </summary>
        private void ShowDetails()
        {
            FlyImportErrowIsOpen = true;
        }

        /// <summary>
        /// 隐藏详情窗口
        /// </summary>
        private void HideDetails()
        {
            FlyImportErrowIsOpen = false;
        }

        #endregion

        /// <summary>
        /// 开始导入
        /// </summary>
        private void BeginImport()
        {
            // The worker field is shared with the template export, so a running export also blocks
            // the import, and a repeated click while busy is ignored.
            if (backgroundWorker != null && backgroundWorker.IsBusy)
            {
                return;
            }
            // A blank path, including one cleared by a cancelled file dialog, starts nothing and
            // shows no message.
            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                ProgressBarVisibility = Visibility.Visible;
                StartImport();//create new thread
            }
        }
    }
}
