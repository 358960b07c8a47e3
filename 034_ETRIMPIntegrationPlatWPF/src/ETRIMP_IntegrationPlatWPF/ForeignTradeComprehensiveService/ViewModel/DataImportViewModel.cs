/*
 * Imports the rows of one .xlsx workbook into the database table picked by the entity name,
 * running the work on a BackgroundWorker behind a WPF dialog. The EntiyName setter picks the
 * table, the record key field, the key columns and the time fields. DataUploadML starts the
 * worker. Its DoWork reads the sheet and has CheckdtSource rename headers, validate each row and
 * build records keyed by new GUIDs. It then joins those records against existing rows to build
 * insert or update SQL and sends everything in one UserDefineExecute call. For entity_b,
 * IsImportFun also looks up filing data per record and adds its own delete and insert statements.
 * Errors from reading, checking and execution all collect in sb_ErrFlag, which
 * m_Worker_RunWorkerCompleted shows. With no errors it shows a summary popup and closes
 * ThisWindow, so ThisWindow must be set before such a run completes.
 */
using Entities;
using ETRIMP_Common;
using ElraDor.Helper;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public partial class DataImportViewModel : ObservableObject
    {
        #region 变量
        //导入实体名
        private string strEntiyName;
        /// <summary>
        /// 所有要转单大写的字段
        /// </summary>
        public string[] UpperFileds = new string[] { "field_u1", "field_no", "field_no2", "field_a1", "field_a2", "field_a4", "field_u2" };
        /// <summary>
        /// 需格式校验的字段
        /// </summary>
        private string[] TimeFields;
        /// <summary>
        /// Business-logic object used on the worker thread to fetch column names, query tables,
        /// build INSERT and UPDATE text and run the final batch.
        /// </summary>
        private WZFBizLogic m_WZFBizLogic = new WZFBizLogic();
        /// <summary>
        /// 采集任务线程
        /// </summary>
        private System.ComponentModel.BackgroundWorker m_Worker;
        /// <summary>
        /// Set by CancelWindow when it cancels a busy run. m_Worker_RunWorkerCompleted checks it
        /// first, clears it and skips all result display, because the window was already closed
        /// with DialogResult false.
        /// </summary>
        public bool DoWorkStop = false;
        /// <summary>
        /// 是否转换
        /// </summary>
        private bool _IsConver = false;
        /// <summary>
        /// Hidden until DataUploadML starts a run, and hidden again by the completion handler
        /// unless the run was cancelled.
        /// </summary>
        private Visibility _ProgressBarVisibility = Visibility.Hidden;
        /// <summary>
        /// 是否显示底部Grid
        /// </summary>
        private Visibility _LbViewVisibility;
        /// <summary>
        /// 不参与校验的字段
        /// </summary>
        private List<string> errColumns = new List<string>();
        /// <summary>
        /// 按主键查询已存在数据所用的取值
        /// </summary>
        private List<string> sdColumns;
        /// <summary>
        /// Collapsed at start and at the start of each run; made visible when there is error text
        /// to show.
        /// </summary>
        private Visibility _ImportErrowVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shared error buffer for the whole run. DoWork, CheckdtSource,
        /// AttachedColumnBinDataProcess and the two repeat checks append to it, and any content at
        /// all makes the run fail. StartIECaiJi clears it before each run, and the completion
        /// handler shows its text.
        /// </summary>
        private System.Text.StringBuilder sb_ErrFlag = new System.Text.StringBuilder();
        /// <summary>
        /// 备案数据处理是否成功
        /// </summary>
        private bool IsImport = true;
        /// <summary>
        /// 未覆盖的已存在数据条数
        /// </summary>
        private int ProgressNum = 0;
        /// <summary>
        /// 采集总数量
        /// </summary>
        private int AllForeachNum = 0;
        /// <summary>
        /// 主键字段
        /// </summary>
        private string Sc_Key;
        /// <summary>
        /// 导入表名
        /// </summary>
        private string m_TableName;
        /// <summary>
        /// 业务主键字段
        /// </summary>
        private string[] m_KeyColumns;
        /// <summary>
        /// 采集错误信息
        /// </summary>
        private string _ErrowText;
        /// <summary>
        /// Full path of the chosen workbook. DataUploadML does nothing while it is empty or
        /// whitespace, and DoWork hands it to ExcelHelper.
        /// </summary>
        private string _FilePath;
        private bool _FlyImportResultIsOpen = false;
        private bool _FlyImportErrowIsOpen = false;
        private bool _IsDataImportDelete = false;
        private string _ImportDataRowsMsg;
        /// <summary>
        /// 导入前SQL条数
        /// </summary>
        private int RowsCountBefore;
        /// <summary>
        /// Column template for the current entity, refilled by GetDictionaryColumn on each run. It
        /// is keyed by entity column name, and each inner dictionary holds at least the IsChecked,
        /// Remark, ColumnName, FiledHeader and Reg entries this class reads. The header mapping,
        /// the per-cell rules and the header text in error messages all come from it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> EntityColums = null;
        /// <summary>
        /// 实体风险信息列表
        /// </summary>
        private List<RiskInfo> ListRisk = new List<RiskInfo>();
        /// <summary>
        /// 平台业务层
        /// </summary>
        protected readonly ETRIMP_BusinessLogic.PlatformProcessing _platformLogic;
        /// <summary>
        /// 已存在数据表
        /// </summary>
        private DataTable DtFrom;
        /// <summary>
        /// Dialog that a run without errors closes by setting DialogResult true. It is set through
        /// ThisWindow or StartDataCheck and must be in place before such a run completes.
        /// </summary>
        private System.Windows.Window m_thisWindow;
        #endregion
        #region 属性

        /// <summary>
        /// 导入实体名
        /// </summary>
        public string EntiyName
        {
            get { return strEntiyName; }
            set
            {
                strEntiyName = value;
                // A null name leaves the table, key and time-field settings exactly as they were.
                if (strEntiyName == null)
                {
                    return;
                }
                // entity_a sets no m_KeyColumns, so on a fresh instance DoWork skips the
                // key-column query and join. It relies instead on its own field_a1 join against
                // DtFrom, with key_a as the record key field.
                if (strEntiyName == "entity_a")
                {
                    m_TableName = "table_a";
                    Sc_Key = "key_a";
                    TimeFields = new string[] { "field_a1", "field_a2" };
                }
                else if (strEntiyName == "entity_b")
                {
                    // entity_b keys the table on the single column field_no. That turns on the
                    // repeat check and sdColumns in AttachedColumnBinDataProcess, and the
                    // existing-row join in DoWork. Any other name leaves all settings unchanged.
                    m_TableName = "table_b";
                    Sc_Key = "key_b";
                    m_KeyColumns = new string[] { "field_no" };
                    TimeFields = new string[] { "field_no", "field_no2" };
                }
            }
        }
        /// <summary>
        /// thisWindow窗口
        /// </summary>
        public System.Windows.Window ThisWindow
        {
            get { return m_thisWindow; }
            set { m_thisWindow = value; }
        }
        /// <summary>
        /// 是否转换
        /// </summary>
        public bool IsConver
        {
            get { return _IsConver; }
            // Read by the worker thread. When false, rows that already exist in the table are
            // counted in ProgressNum and left untouched. When true they become UPDATE statements
            // that carry the existing key.
            set { _IsConver = value; RaisePropertyChanged("IsConver"); }
        }
        /// <summary>
        /// 进度条显示状态
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _ProgressBarVisibility; }
            set { _ProgressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }
        /// <summary>
        /// 底部显示状态
        /// </summary>
        public Visibility LbViewVisibility
        {
            get { return _LbViewVisibility; }
            set { _LbViewVisibility = value; RaisePropertyChanged("LbViewVisibility"); }
        }
        /// <summary>
        /// 转码线程结束错误信息
        /// </summary>
        public string ErrowText
        {
            get { return _ErrowText; }
            set { _ErrowText = value; RaisePropertyChanged("ErrowText"); }
        }
        /// <summary>
        /// 数据文件路径
        /// </summary>
        public string FilePath
        {
            get { return _FilePath; }
            set { _FilePath = value; RaisePropertyChanged("FilePath"); }
        }
        public Visibility ImportErrowVisibility
        {
            get { return _ImportErrowVisibility; }
            set { _ImportErrowVisibility = value; this.RaisePropertyChanged("ImportErrowVisibility"); }
        }
        /// <summary>
        /// 操作返回结果是否显示
        /// </summary>
        public bool FlyImportResultIsOpen
        {
            get { return _FlyImportResultIsOpen; }
            set { _FlyImportResultIsOpen = value; this.RaisePropertyChanged("FlyImportResultIsOpen"); }
        }
        /// <summary>
        /// 操作返回错误结果是否显示
        /// </summary>
        public bool FlyImportErrowIsOpen
        {
            get { return _FlyImportErrowIsOpen; }
            set { _FlyImportErrowIsOpen = value; this.RaisePropertyChanged("FlyImportErrowIsOpen"); }
        }
        /// <summary>
        /// 导入前删除数据
        /// </summary>
        public bool IsDataImportDelete
        {
            get { return _IsDataImportDelete; }
            set { _IsDataImportDelete = value; this.RaisePropertyChanged("IsDataImportDelete"); }
        }
        /// <summary>
        /// 导入结果信息
        /// </summary>
        public string ImportDataRowsMsg
        {
            get { return _ImportDataRowsMsg; }
            set { _ImportDataRowsMsg = value; this.RaisePropertyChanged("ImportDataRowsMsg"); }
        }
        #endregion
        #region 命令
        /// <summary>
        /// 选择文件
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            // Each read of a command property builds a new RelayCommand, so the commands hold no
            // state between uses.
            get { return new RelayCommand(() => OpenFileInfo()); }
        }
        /// <summary>
        /// 导入数据
        /// </summary>
        public RelayCommand DataImportCommand
        {
            get { return new RelayCommand(() => DataUploadML()); }
        }
        /// <summary>
        /// 查看错误
        /// </summary>
        public RelayCommand DetailMouseClickCommands
        {
            get { return new RelayCommand(() => LookErrowMsg()); }
        }
        /// <summary>
        /// 关闭错误
        /// </summary>
        public RelayCommand BackDetailsMouseClickCommand
        {
            get { return new RelayCommand(() => CloseProcessResult()); }
        }
        /// <summary>
        /// 确定
        /// </summary>
        public System.Windows.Input.ICommand BtnOkCommand
        {
            // The bound window arrives as the command parameter; BtnOkInfo takes it as object and
            // casts it back.
            get { return new RelayCommand<System.Windows.Window>(window => BtnOkInfo(window)); }
        }
        /// <summary>
        /// 取消
        /// </summary>
        public RelayCommand<System.Windows.Window> CancelCommand
        {
            get { return new RelayCommand<System.Windows.Window>(window => CancelWindow(window)); }
        }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public DataImportViewModel()
        {
            // The names added below are left out of the required-header check and out of every row
            // record, so sheet values under these columns are never validated or imported.
            // field_s1 to field_s3 and field_status are filled later by
            // AttachedColumnBinDataProcess or IsImportFun.
            _platformLogic = new ETRIMP_BusinessLogic.PlatformProcessing();
            //不参与校验的字段
            errColumns.Add("field_x1");
            errColumns.Add("field_x2");
            errColumns.Add("field_x3");
            errColumns.Add("field_x4");
            errColumns.Add("field_x5");
            errColumns.Add("field_x6");
            errColumns.Add("field_x7");
            errColumns.Add("field_x8");
            errColumns.Add("field_x9");
            errColumns.Add("field_x10");
            errColumns.Add("field_s1");
            errColumns.Add("field_s2");
            errColumns.Add("field_s3");
            errColumns.Add("field_status");
        }
        #region 方法
        /// <summary>
        /// 获取文件
        /// </summary>
        private void OpenFileInfo()
        {

            // Only one .xlsx file can be chosen. FilePath and ErrowText are cleared before the
            // dialog opens, so cancelling the dialog leaves FilePath empty and DataUploadML then
            // does nothing.
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Filter = "Excel 2010 wordbook(*.xlsx)|*.xlsx";
            ofd.Multiselect = false;
            FilePath = "";
            ErrowText = "";
            bool? dialogResult = ofd.ShowDialog();
            if (dialogResult == true)
            {
                FilePath = ofd.FileName;
            }
            else if (!string.IsNullOrWhiteSpace(FilePath))
            {
                ErrowText = "文件获取失败！";
                ImportErrowVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 上传方法
        /// </summary>
        private void DataUploadML()
        {
            // A second click while the worker is still running is ignored, because RunWorkerAsync
            // on a busy BackgroundWorker throws.
            if (m_Worker != null && m_Worker.IsBusy)
            {
                return;
            }
            if (String.IsNullOrWhiteSpace(FilePath))
            {
                return;
            }
            // The bottom grid is hidden and the progress bar shown before the worker starts; the
            // completion handler hides the bar again.
            LbViewVisibility = Visibility.Hidden;
            ProgressBarVisibility = Visibility.Visible;
            StartIECaiJi();
        }
        /// <summary>
        /// 查看错误
        /// </summary>
        private void LookErrowMsg()
        {
            FlyImportErrowIsOpen = true;
        }
        /// <summary>
        /// 关闭错误窗口
        /// </summary>
        private void CloseProcessResult()
        {
            FlyImportErrowIsOpen = false;
        }
        /// <summary>
        /// 窗口关闭
        /// </summary>
        private static void BtnOkInfo(object obj)
        {
            // With a null parameter no window is closed.
            if (obj != null)
            {
                ((System.Windows.Window)obj).DialogResult = true;
            }
        }
        /// <summary>
        /// 取消并关闭页面
        /// </summary>
        /// <param name="window"></param>
        private void CancelWindow(System.Windows.Window window)
        {
            // CancelAsync only raises CancellationPending, which DoWork checks once, just before
            // running the SQL batch. DoWorkStop tells the completion handler to skip its display
            // and its close of ThisWindow, since this window is closed here with DialogResult
            // false.
            if (m_Worker != null && m_Worker.IsBusy)
            {
                m_Worker.CancelAsync();
                DoWorkStop = true;
            }
            if (window != null)
            {
                window.DialogResult = false;
            }
        }
        #endregion
        #region 线程

        /// <summary>
        /// 启动进程
        /// </summary>
        private void StartIECaiJi()
        {
            // The worker is created and its handlers attached only once per view model. Later runs
            // reuse it without adding a second DoWork or RunWorkerCompleted subscription.
            if (this.m_Worker == null)
            {
                this.m_Worker = new System.ComponentModel.BackgroundWorker();
                this.m_Worker.WorkerReportsProgress = true;
                this.m_Worker.WorkerSupportsCancellation = true;
                this.m_Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.m_Worker_DoWork);
                this.m_Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.m_Worker_RunWorkerCompleted);
            }
            // The error text, its display and sb_ErrFlag are cleared here, so errors from an
            // earlier run never show up in this run's result.
            ErrowText = string.Empty;
            ImportErrowVisibility = Visibility.Collapsed;
            sb_ErrFlag.Clear();
            this.m_Worker.RunWorkerAsync();

        }
        /// <summary>
        /// 导入线程完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A run cancelled through CancelWindow ends here. The flag is cleared for the next run
            // and nothing is shown, since the dialog is already closing.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }
            ProgressBarVisibility = Visibility.Hidden;
            // Any text in the buffer fails the run, whether it came from reading, header checks,
            // row checks, repeat checks or execution. The text is shown and the window stays open.
            if (sb_ErrFlag.Length > 0)//存在错误
            {
                ErrowText = sb_ErrFlag.ToString();
                ImportErrowVisibility = Visibility.Visible;
                return;
            }
            // ProgressNum counts existing rows left alone because IsConver was false;
            // AllForeachNum is the number of records built from the sheet. For example, 10 records
            // with 3 already present gives a first figure of 7.
            if (ProgressNum > 0)
            {
                ImportDataRowsMsg = String.Format("成功导入{0}条/一共{1}条！", (AllForeachNum - ProgressNum), ProgressNum);
            }
            else
            {
                ImportDataRowsMsg = String.Format("已成功导入的信息：{0}条", AllForeachNum);
            }
            // IsImport is false only when IsImportFun failed for entity_b. In that case the
            // first-pass SQL ran without the filing statements, and the message gets an extra full
            // stop.
            if (!IsImport)
            {
                ImportDataRowsMsg += "。";
            }
            // BackgroundWorker raises RunWorkerCompleted on the thread that started the run, here
            // the WPF UI thread, so building and showing this popup from the handler is allowed.
            ElraDor.WPFWindow.WinLowerRightMsg winLowerRight = new ElraDor.WPFWindow.WinLowerRightMsg(true);
            ((ElraDor.ViewModel.LowerRightMsgViewModel)winLowerRight.DataContext).Title = "导入操作反馈";
            ((ElraDor.ViewModel.LowerRightMsgViewModel)winLowerRight.DataContext).Text = "包裹状态有变化时，速度中心会为包裹推送更新的事件。";
            ((ElraDor.ViewModel.LowerRightMsgViewModel)winLowerRight.DataContext).ExplainText = ImportDataRowsMsg;
            ((ElraDor.ViewModel.LowerRightMsgViewModel)winLowerRight.DataContext).IsEnableClick = false;
            winLowerRight.Show();
            // Closing with DialogResult true tells the page that opened the dialog that the import
            // succeeded.
            ThisWindow.DialogResult = true;
        }
        /// <summary>
        /// 线程启动工作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_Worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // DoWork runs on a pool thread and touches no UI element. It reports only through
            // sb_ErrFlag and the counters, which the completion handler reads afterwards.
            WelveLio.ExcelHelper excelHelper = new ExcelHelper(this.FilePath);//管理对象
            System.Data.DataSet dsSource;//excel资源
            try
            {
                // The whole workbook is read into a DataSet. A read failure, out-of-memory
                // included, ends the run with only the error text appended.
                dsSource = excelHelper.ExcelImport(string.Empty);
            }
            catch (OutOfMemoryException)
            {
                sb_ErrFlag.Append("Excel占用内存太大停止采集。");
                return;
            }
            catch (Exception ex)
            {
                sb_ErrFlag.Append(ex.Message);
                return;
            }
            try
            {
                //导入数据记录
                Dictionary<string, Dictionary<string, string>> m_EntityColums = new Dictionary<string, Dictionary<string, string>>();
                //获取实体列数据
                m_WZFBizLogic.GetTableColNames(m_TableName);
                //获取实体 -列 关系数据
                GetDictionaryColumn();
                // GetDictionaryColumn has to run before this point, because CheckdtSource reads
                // EntityColums for header names and rules. Only the first table of the DataSet is
                // imported; any further tables are ignored.
                DataTable dtSource = dsSource.Tables[0];
                //SQL语句管理对象
                List<string> lstSQLAry = new List<string>();
                InterfaceClassLibrary dataTool = new InterfaceClassLibrary();
                // CheckdtSource fills m_EntityColums with one record per sheet row, keyed by a new
                // GUID that is also stored under Sc_Key. When it returns false nothing is written,
                // and the errors it appended end the run.
                if (CheckdtSource(dtSource, m_EntityColums))
                {
                    //总数量
                    AllForeachNum = m_EntityColums.Count;
                    // For entity_a each record is left-joined with DtFrom on field_a1; DtFrom was
                    // loaded by AttachedColumnBinDataProcess during CheckdtSource. The (object)
                    // cast makes the join compare with object Equals, so a match needs the table
                    // cell to hold an equal string.
                    if (EntiyName.Equals("entity_a"))
                    {
                        var sourceData = from Schedulerecord in m_EntityColums.Values
                                         join Records in DtFrom.AsEnumerable() on (object)Schedulerecord["field_a1"] equals Records["field_a1"] into g
                                         from s in g.DefaultIfEmpty()
                                         select new { Id = s != null ? s[Sc_Key].ToString() : string.Empty, Record = Schedulerecord };
                        // CheckdtSource returns true only after adding at least one record, so
                        // DefaultIfEmpty never supplies a null element here.
                        foreach (var record in sourceData.DefaultIfEmpty())
                        {
                            // No matching row means a new record, inserted under its GUID key.
                            if (string.IsNullOrEmpty(record.Id))
                            {
                                //非更新
                                lstSQLAry.Add(this.m_WZFBizLogic.InsertSql(m_TableName, record.Record));
                                continue;
                            }
                            // An existing row with IsConver off is counted and skipped. With
                            // IsConver on, the record takes the existing key so that UpdateSql
                            // targets that row.
                            if (IsConver == false)
                            {
                                ProgressNum++;
                                continue;
                            }
                            record.Record[Sc_Key] = record.Id;
                            lstSQLAry.Add(this.m_WZFBizLogic.UpdateSql(m_TableName, record.Record, Sc_Key));
                        }
                    }
                    //已存在的数据
                    DataTable dtExist = new DataTable();
                    // The key columns are joined with commas: {"a","b"} gives "a,b", and
                    // entity_b's single key gives "field_no". Existing rows are fetched for the
                    // distinct key values that AttachedColumnBinDataProcess stored in sdColumns.
                    if (this.m_KeyColumns != null && this.m_KeyColumns.Length > 0)
                    {
                        string m_webSpdm = string.Empty;
                        for (int i = 0; i < m_KeyColumns.Length; i++)
                        {
                            if (i == 0)
                            {
                                m_webSpdm = m_KeyColumns[i];
                            }
                            else
                            {
                                m_webSpdm = string.Format("{0},{1}", m_webSpdm, m_KeyColumns[i]);
                            }
                        }
                        dtExist = m_WZFBizLogic.QueryTableWhereIn(m_TableName, m_webSpdm, this.sdColumns);
                    }

                    // The existing-row join below is done only when there is exactly one key
                    // column.
                    if (this.m_KeyColumns != null && this.m_KeyColumns.Length == 1)
                    {
                        string m_spdm = this.m_KeyColumns[0];
                        // ToList materialises the join before the loop, so removing entries from
                        // m_EntityColums inside the loop does not disturb enumeration. The record
                        // dictionaries in the list are the same objects as in m_EntityColums, so
                        // later changes to them show up in both.
                        var recordList = (from Schedulerecord in m_EntityColums.Values
                                          join Records in dtExist.AsEnumerable() on (object)Schedulerecord[m_spdm] equals Records[m_spdm] into g
                                          from s in g.DefaultIfEmpty()
                                          select new { Id = s != null ? s[Sc_Key].ToString() : string.Empty, Record = Schedulerecord }).DefaultIfEmpty().ToList();
                        foreach (var record in recordList)
                        {
                            if (string.IsNullOrEmpty(record.Id))
                            {
                                // A new entity_b record gets TJRQ from its field_no joined with
                                // GlobalSystemParam.NsrdjNo and passed through SetCryptHttpStr.
                                if (EntiyName.Equals("entity_b"))
                                {
                                    string nsrdjNo = record.Record["field_no"] + ETRIMP_Common.GlobalSystemParam.NsrdjNo;
                                    nsrdjNo = dataTool.SetCryptHttpStr(nsrdjNo);
                                    record.Record["TJRQ"] = nsrdjNo;
                                }
                                //非更新
                                lstSQLAry.Add(this.m_WZFBizLogic.InsertSql(m_TableName, record.Record));
                                continue;
                            }
                            // A skipped existing row is removed from m_EntityColums by its GUID,
                            // which still sits under Sc_Key at this point, so IsImportFun never
                            // sees it. An updated record instead has Sc_Key overwritten with the
                            // existing key before IsImportFun reads it.
                            if (!IsConver)
                            {
                                ProgressNum++;
                                m_EntityColums.Remove(record.Record[Sc_Key]);
                                continue;
                            }
                            record.Record[Sc_Key] = record.Id;
                            lstSQLAry.Add(this.m_WZFBizLogic.UpdateSql(m_TableName, record.Record, Sc_Key));
                        }

                        //导入之前行数
                        RowsCountBefore = lstSQLAry.Count;
                        // For entity_b the first-pass statements are kept only if IsImportFun
                        // fails. On success they are rebuilt from the same record objects, which
                        // IsImportFun may have changed (field_no, flags, status), and the filing
                        // statements are appended after them.
                        if (EntiyName.Equals("entity_b"))
                        {
                            //备案相关数据处理
                            List<string> lstSql_del = new List<string>();

                            // lstSql_del receives the delete and insert statements that
                            // IsImportFun builds for the filing tables.
                            IsImport = IsImportFun(m_EntityColums, lstSql_del);
                            if (IsImport)
                            {
                                lstSQLAry.Clear();
                                // The rebuild repeats the first pass on the changed records.
                                // Existing rows skipped with IsConver off are dropped again but
                                // not counted a second time.
                                foreach (var record in recordList.DefaultIfEmpty())
                                {
                                    if (string.IsNullOrEmpty(record.Id))
                                    {
                                        string nsrdjNo = record.Record["field_no"] + ETRIMP_Common.GlobalSystemParam.NsrdjNo;
                                        nsrdjNo = dataTool.SetCryptHttpStr(nsrdjNo);
                                        record.Record["TJRQ"] = nsrdjNo;
                                        lstSQLAry.Add(this.m_WZFBizLogic.InsertSql(m_TableName, record.Record));
                                        continue;
                                    }
                                    if (!IsConver)
                                    {
                                        continue;
                                    }
                                    record.Record[Sc_Key] = record.Id;
                                    lstSQLAry.Add(this.m_WZFBizLogic.UpdateSql(m_TableName, record.Record, Sc_Key));
                                }
                                // Filing statements go after the main-table inserts and updates in
                                // the batch.
                                lstSQLAry.AddRange(lstSql_del);
                            }
                        }

                    }
                    // Cancellation is checked once, after all SQL is built and before anything is
                    // written, so a run cancelled before this point writes nothing. A cancel that
                    // arrives later still lets the batch run.
                    if (!m_Worker.CancellationPending)
                    {
                        //执行SQL成功后，表示成功导入一次会话所有数据。
                        if (lstSQLAry.Count > 0)
                        {
                            // All statements reach the database in one UserDefineExecute call. A
                            // false result adds an error, and the completion handler then shows it
                            // instead of the success message.
                            bool m_blnSave = m_WZFBizLogic.UserDefineExecute(lstSQLAry);
                            if (m_blnSave == false)
                            {
                                sb_ErrFlag.Append("数据持久化时发生异常。");
                            }
                        }

                    }
                    else
                    {
                        m_Worker.Dispose();
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while building or running SQL is reported with the same
                // persistence message; the exception itself is not kept.
                sb_ErrFlag.Append("数据持久化时发生异常。");
            }
        }

        #endregion
        #region 数据校验
        /// <summary>
        /// 获取实体列模版并设置校验规则
        /// </summary>
        private void GetDictionaryColumn()
        {
            // Loads the property set, takes the column template for the current entity name and
            // then adjusts it. For entity_a, field_a6 stops being required, and field_a5 becomes
            // required and gets Remark "*". For entity_b, field_c3 gets Remark "*". These changes
            // alter which headers CheckdtSource insists on.
            Dictionary<string, Dictionary<string, object>> m_Dic_DataDictionaryTwo = new Dictionary<string, Dictionary<string, object>>();
            m_Dic_DataDictionaryTwo = this._platformLogic.GetEntityProperty("property_set");
            EntityColums = this._platformLogic.GetEntityColums(m_Dic_DataDictionaryTwo, strEntiyName);
            if (this.EntiyName.Equals("entity_a"))
            {
                EntityColums["field_a6"]["IsChecked"] = "n";
                EntityColums["field_a5"]["IsChecked"] = "y";
                EntityColums["field_a5"]["Remark"] = "*";
            }
            if (this.EntiyName.Equals("entity_b"))
            {
                EntityColums["field_c3"]["Remark"] = "*";
            }
        }
        /// <summary>
        /// 检查数据源数据表数据是否可以正确导入
        /// </summary>
        private bool CheckdtSource(System.Data.DataTable dtSource, Dictionary<string, Dictionary<string, string>> dicion)
        {
            // errMsg receives the reason CheckInputData gives for the cell being checked.
            string errMsg = null;
            try
            {
                ETRIMP_BusinessLogic.BatchModifying batchModifying = new ETRIMP_BusinessLogic.BatchModifying();
                // The row count is checked only after RemoveEmpty has run on the table, so rows it
                // drops do not count.
                ETRIMP_Common.CommonFunctions.RemoveEmpty(dtSource);
                if (dtSource.Rows.Count == 0)
                {
                    sb_ErrFlag.AppendLine("文档无数据");
                    return false;
                }
                // In this header pass, every template column that is required, is not field_skip
                // and is not in errColumns must appear under its FiledHeader text; missing ones
                // are listed under a single heading line. Each header found, required or not, is
                // renamed to the entity ColumnName, so later code reads cells by entity column
                // name.
                foreach (Dictionary<string, string> checkColumn in this.EntityColums.Values)
                {
                    //必填项
                    if (checkColumn["IsChecked"].ToLower().Equals("y") && !checkColumn["ColumnName"].Equals("field_skip") && !this.errColumns.Contains(checkColumn["ColumnName"]))
                    {
                        //提示部分关键信息列在EXCEL中找不到
                        if (!dtSource.Columns.Contains(checkColumn["FiledHeader"]))
                        {
                            if (sb_ErrFlag.Length == 0)
                            {
                                sb_ErrFlag.AppendLine("Excel文件格式错误，模版中未找到如下字段：");
                            }
                            sb_ErrFlag.AppendLine(checkColumn["FiledHeader"]);
                        }
                        else
                        {
                            //如果匹配 必填项将列名称换为标准实体文件
                            dtSource.Columns[checkColumn["FiledHeader"]].ColumnName = checkColumn["ColumnName"];
                        }
                    }
                    else if (!checkColumn["IsChecked"].ToLower().Equals("y") && dtSource.Columns.Contains(checkColumn["FiledHeader"]))
                    {
                        //非必填项存在时同样将列名称换为标准实体文件
                        dtSource.Columns[checkColumn["FiledHeader"]].ColumnName = checkColumn["ColumnName"];
                    }
                }
                //若缺少必填项报错，直接退出
                if (sb_ErrFlag.Length > 0)
                {
                    // Missing required headers stop the check before any row is read.
                    return false;
                }
                // iRow starts at 1 and is increased before each row, so the first data row is
                // reported as row 2, its place in a sheet whose header is row 1.
                int iRow = 1;//EXCEL表行计数器
                //逐行校验数据并纠正类型

                foreach (System.Data.DataRow row in dtSource.Rows)
                {
                    iRow++;
                    Dictionary<string, string> record = new Dictionary<string, string>();
                    foreach (System.Data.DataColumn col in dtSource.Columns)
                    {
                        // Only columns known to the template and not in errColumns go into the
                        // record; every other sheet column is dropped.
                        if (!this.errColumns.Contains(col.ColumnName) && this.EntityColums.ContainsKey(col.ColumnName))
                        {

                            // A Reg value containing "#" turns off CheckInputData for that column,
                            // and one containing "TIME" in any letter case marks it as a time
                            // column.
                            string err = this.EntityColums[col.ColumnName]["Reg"];

                            if (!record.Keys.Contains(col.ColumnName))
                            {
                                // Columns in UpperFileds are upper-cased before any check, so the
                                // stored value and the repeat checks both see the upper-case text.
                                if (this.UpperFileds.Contains(col.ColumnName))
                                {
                                    record.Add(col.ColumnName, row[col.ColumnName].ToString().ToUpper());
                                }
                                else
                                {
                                    record.Add(col.ColumnName, row[col.ColumnName].ToString());
                                }
                            }


                            //进行时间格式验证
                            if (this.EntityColums[col.ColumnName]["Reg"].ToUpper().Contains("TIME") && !string.IsNullOrEmpty(record[col.ColumnName].ToString()))
                            {
                                DateTime dt;
                                bool flag = DateTime.TryParse(record[col.ColumnName].ToString(), out dt);
                                if (flag)
                                {
                                    record[col.ColumnName] = dt.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                            }

                            // A failed CheckInputData adds a line naming the row, the header and
                            // the reason. Only when that check passes or is turned off does an
                            // empty time value get the fixed placeholder timestamp, so a rejected
                            // empty time cell stays empty.
                            if (!err.Contains("#") && !batchModifying.CheckInputData(this.EntityColums, col.ColumnName, record[col.ColumnName].ToString(), out errMsg, true, m_TableName))
                                sb_ErrFlag.AppendLine(string.Format("第{0}行{1}校验未通过，原因：{2}", iRow, this.EntityColums[col.ColumnName]["FiledHeader"], errMsg));
                            else if (string.IsNullOrEmpty(record[col.ColumnName].ToString()) && this.EntityColums[col.ColumnName]["Reg"].ToUpper().Contains("TIME"))
                                record[col.ColumnName] = "1900-01-01 00:00:01";

                        }
                    }
                    // Each record gets a new 32-character GUID under Sc_Key, and the same GUID
                    // keys it in dicion. DoWork later relies on that match to remove skipped
                    // records.
                    string ZjidKey = Guid.NewGuid().ToString("N");
                    record.Add(this.Sc_Key, ZjidKey);
                    dicion.Add(ZjidKey, record);
                }
                // The cross-row and code checks run only when every cell passed, so their messages
                // never mix with per-cell errors.
                if (sb_ErrFlag.Length == 0)
                {
                    AttachedColumnBinDataProcess(sb_ErrFlag, dicion);
                }
                if (sb_ErrFlag.Length > 0)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception fails the check with this fixed message and is written to the log.
                // That includes a KeyNotFoundException in AttachedColumnBinDataProcess when a
                // record lacks a column it reads.
                sb_ErrFlag.Append("Excel表头数据已到达末尾。");
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "报关单导入外理数据方法");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 导入数据的重复、格式及代码校验
        /// </summary>
        private void AttachedColumnBinDataProcess(StringBuilder sb_ErrFlag, Dictionary<string, Dictionary<string, string>> recordColums)
        {
            // Area codes come from GlobalSystemParam. A cell may hold a code (key) or its name
            // (value), and a name is turned into its code.
            Dictionary<string, string> dicArea = ETRIMP_Common.GlobalSystemParam.AreaCodeDictionary;
            if (this.m_KeyColumns != null && this.m_KeyColumns.Length == 1)
            {

                //按主键分组
                var query = recordColums.Values.GroupBy(p => p[this.m_KeyColumns[0]].ToString());
                // Grouping by the single key column gives the distinct key values in sdColumns,
                // which DoWork uses to fetch existing rows, and also the keys held by more than
                // one record. For example, field_no values X, Y, X give sdColumns X, Y and report
                // X as repeated.
                sdColumns = query.Select(v => v.Key).ToList();
                List<string> m_BgdhBenZuo = query.Where(v => v.Count() > 1).Select(v => v.Key).ToList();
                //比对当前数据是否存在重复
                if (m_BgdhBenZuo.Count > 0)
                {
                    sb_ErrFlag.AppendLine(String.Format("存在重复的{0}数据：", this.EntityColums[this.m_KeyColumns[0]]["FiledHeader"]));
                    foreach (string strCode in m_BgdhBenZuo)
                    {
                        sb_ErrFlag.AppendLine(String.Format("{0}为重复的{1}", strCode, this.EntityColums[this.m_KeyColumns[0]]["FiledHeader"]));
                    }
                }
            }
            // Each lookup maps a code to its description. A cell may hold either one, and a
            // description is turned into its code.
            Dictionary<string, string> xinyongCodeKeyValue = new Dictionary<string, string>() { { "code_1", "企业信用编码" }, { "code_2", "企业信用编码错误" } };
            Dictionary<string, string> typeCodeKeyValue = new Dictionary<string, string>() { { "code_1", "desc_1" }, { "code_2", "desc_2" } };
            if (strEntiyName.Equals("entity_a"))
            {
                // DtFrom is loaded here, during validation, and is read later by CheckExistData
                // and by DoWork's field_a1 join. The query reads the whole table.
                DtFrom = m_WZFBizLogic.QueryTable("select chg_tm_v,corp_cpbm,corp_d_cr_code,corp_d_iss_date,corp_d_orga_code,corp_d_reg_addr,corp_eentp_kind,dcsn_ptn,dec_kind,invt_no,nsrdj_no from cusdb_corpinfo").Tables[0];
                // Repeats inside the sheet are checked for four fields. CheckExistData then looks
                // for three of them in table rows that belong to a different field_a1.
                CheckRepeatData("field_a2", recordColums, sb_ErrFlag);
                CheckRepeatData("field_a1", recordColums, sb_ErrFlag);
                CheckRepeatData("field_a3", recordColums, sb_ErrFlag);
                CheckRepeatData("field_a4", recordColums, sb_ErrFlag);
                CheckExistData("field_a2", recordColums, sb_ErrFlag);
                CheckExistData("field_a3", recordColums, sb_ErrFlag);
                CheckExistData("field_a4", recordColums, sb_ErrFlag);
            }
            // iRow counts in the dictionary's enumeration order, starting from 2 as in
            // CheckdtSource.
            int iRow = 1;
            foreach (Dictionary<string, string> record in recordColums.Values)
            {
                iRow++;
                // TimeFields is null for an entity name the EntiyName setter does not handle, and
                // then this check is skipped.
                if (TimeFields != null)
                {
                    foreach (string field in TimeFields)
                    {
                        if (record.ContainsKey(field) && !string.IsNullOrEmpty(record[field]) && !Regex.IsMatch(record[field], "^.+$"))
                        {
                            sb_ErrFlag.AppendLine(string.Format("第{0}行{1}格式不正确", iRow, this.EntityColums[field]["FiledHeader"]));
                        }
                    }
                }
                if (strEntiyName.Equals("entity_a"))
                {
                    // A field_a7 that ToInt turns into 0 is an error. Any other value is
                    // left-padded with zeros to eight characters, so "123" becomes "00000123", and
                    // a value of eight or more characters is unchanged.
                    if (ETRIMP_Common.CommonFunctions.ToInt(record["field_a7"]) == 0)
                    {
                        sb_ErrFlag.AppendLine(string.Format("第{0}行数据不正确", iRow));
                    }
                    else
                    {
                        record["field_a7"] = record["field_a7"].PadLeft(8, '0');
                    }
                    // field_c1 may be empty; otherwise it must contain no whitespace, since ^\S+$
                    // matches only a run of non-space characters.
                    if (!string.IsNullOrEmpty(record["field_c1"]) && !Regex.IsMatch(record["field_c1"].ToString(), "^\\S+$"))
                    {
                        sb_ErrFlag.AppendLine(string.Format("第{0}行{1}不符合要求", iRow, this.EntityColums["field_c1"]["FiledHeader"]));
                    }
                    // field_a5 accepts code_1, code_2 or their descriptions, and a description is
                    // replaced by its code. Anything else is an error, an empty cell included.
                    if (!xinyongCodeKeyValue.Keys.Contains(record["field_a5"]))
                    {
                        if (xinyongCodeKeyValue.ContainsValue(record["field_a5"]))
                        {
                            record["field_a5"] = xinyongCodeKeyValue.Where(kv => kv.Value.Equals(record["field_a5"])).First().Key;
                        }
                        else
                        {
                            sb_ErrFlag.AppendLine(string.Format("第{0}行{1}取值不正确", iRow, this.EntityColums["field_a5"]["FiledHeader"]));
                        }
                    }
                }
                else if (strEntiyName.Equals("entity_b"))
                {
                    // Every entity_b record needs an email that CommonFunctions.IsEmail accepts.
                    if (!ETRIMP_Common.CommonFunctions.IsEmail(record["field_email"]))
                    {
                        sb_ErrFlag.AppendLine(string.Format("第{0}行{1}不是有效的邮箱地址", iRow, this.EntityColums["field_email"]["FiledHeader"]));
                    }
                    // An area name is replaced by the first code mapped to it in enumeration
                    // order; a value that is neither code nor name is an error.
                    if (!dicArea.ContainsKey(record["field_area"]))
                    {
                        if (!dicArea.ContainsValue(record["field_area"]))
                        {
                            sb_ErrFlag.AppendLine(string.Format("第{0}行地区代码不存在", iRow));
                        }
                        else
                        {
                            record["field_area"] = dicArea.Where(kv => kv.Value.Equals(record["field_area"])).First().Key;
                        }
                    }
                    if (!string.IsNullOrEmpty(record["field_c1"]) && !Regex.IsMatch(record["field_c1"].ToString(), "^\\S+$"))
                    {
                        sb_ErrFlag.AppendLine(string.Format("第{0}行{1}不符合要求", iRow, this.EntityColums["field_c1"]["FiledHeader"]));
                    }
                    if (!string.IsNullOrEmpty(record["field_c2"]) && !Regex.IsMatch(record["field_c2"].ToString(), "^\\S+$"))
                    {
                        sb_ErrFlag.AppendLine(string.Format("第{0}行{1}不符合要求", iRow, this.EntityColums["field_c2"]["FiledHeader"]));
                    }
                    // field_c3 follows the same rule as field_a5: code or description, with a
                    // description turned into its code, and anything else reported.
                    if (!typeCodeKeyValue.Keys.Contains(record["field_c3"]))
                    {
                        if (typeCodeKeyValue.ContainsValue(record["field_c3"]))
                        {
                            record["field_c3"] = typeCodeKeyValue.Where(kv => kv.Value.Equals(record["field_c3"])).First().Key;
                        }
                        else
                        {
                            sb_ErrFlag.AppendLine(string.Format("第{0}行{1}取值无效", iRow, this.EntityColums["field_c3"]["FiledHeader"]));
                        }
                    }
                    // Each entity_b record starts with status_2; IsImportFun may overwrite it
                    // later.
                    record["field_status"] = "status_2";
                }
            }
        }

        /// <summary>
        /// 校验导入数据中指定列是否重复
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <param name="recordColums">导入数据</param>
        /// <param name="sbErr">错误信息</param>
        private void CheckRepeatData(string columnName, Dictionary<string, Dictionary<string, string>> recordColums, StringBuilder sbErr)
        {
            // Empty values are ignored, so blank cells never count as repeats. For example, A, B,
            // A, "", "" reports only A. The heading and the values are written to the shared
            // sb_ErrFlag buffer.
            List<string> repeatValues = recordColums.GroupBy(r => r.Value[columnName])
                .Where(g => !string.IsNullOrEmpty(g.Key) && g.Count() > 1)
                .Select(g => g.Key).ToList();
            if (repeatValues.Count > 0)
            {
                sb_ErrFlag.AppendLine(string.Format("以下{0}重复：", this.EntityColums[columnName]["FiledHeader"]));
                foreach (string value in repeatValues)
                {
                    sb_ErrFlag.AppendLine(value);
                }
            }
        }

        /// <summary>
        /// 校验导入数据中指定列是否已被数据库中的其他记录使用
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <param name="recordColums">导入数据</param>
        /// <param name="sbErr">错误信息</param>
        private void CheckExistData(string columnName, Dictionary<string, Dictionary<string, string>> recordColums, StringBuilder sbErr)
        {
            // Left-joins each record with DtFrom on the given column and keeps values found in a
            // table row whose field_a1 differs from the record's, so a record matching its own
            // stored row is not reported. The query is lazy and runs twice, once for Count and
            // once for the loop. A value held by several other rows is listed once per row.
            IEnumerable<string> existValues = from record in recordColums.Values
                                              join dataRow in DtFrom.AsEnumerable() on (object)record[columnName] equals dataRow[columnName] into g
                                              from existRow in g.DefaultIfEmpty()
                                              where existRow != null && !record["field_a1"].Equals(existRow["field_a1"]) && !string.IsNullOrEmpty(record[columnName])
                                              select record[columnName];
            if (existValues != null && existValues.Count() > 0)
            {
                sb_ErrFlag.AppendLine(string.Format("以下{0}已被其他记录使用：", this.EntityColums[columnName]["FiledHeader"]));
                foreach (string value in existValues)
                {
                    sb_ErrFlag.AppendLine(value);
                }
            }
        }

        /// <summary>
        /// 查询单值并取其末四位
        /// </summary>
        private string GetLastFourDigits(string columnName, string tableName, string condition)
        {
            object value = m_WZFBizLogic.GetSclareData(string.Format("select {0} from {1} where {2}", columnName, tableName, condition));
            if (value == null || value.ToString().Length <= 0)
            {
                return "0000";
            }
            if (value.ToString().Length > 4)
            {
                return value.ToString().Substring(value.ToString().Length - 4, 4).ToString();
            }
            return "0001";
        }
        #endregion

        /// <summary>
        /// 根据备案信息处理导入数据，生成备案相关的SQL
        /// </summary>
        private bool IsImportFun(Dictionary<string, Dictionary<string, string>> recordColums, List<string> lstSQLAry)
        {
            // With no records left there is nothing to look up and the call succeeds; this
            // happens, for example, when every row already existed and IsConver was off.
            if (recordColums.Count == 0)
            {
                return true;
            }
            bool result = false;
            try
            {
                // key_b holds the GUID for new records, or the existing key for updated ones, as
                // DoWork set it before this call.
                List<string> keyList = new List<string>();
                foreach (Dictionary<string, string> record in recordColums.Values)
                {
                    keyList.Add(record["key_b"]);
                }
                // When the lookup returns a different field_no for a key, the record's field_no is
                // replaced before the filing queries use it.
                Dictionary<string, string> nsrdjInfo = m_WZFBizLogic.QueryWebNsrdjInfo(keyList);
                foreach (Dictionary<string, string> record in recordColums.Values)
                {
                    if (nsrdjInfo.ContainsKey(record["key_b"]) && record["field_no"] != nsrdjInfo[record["key_b"]])
                    {
                        record["field_no"] = nsrdjInfo[record["key_b"]];
                    }
                }
                // The numbers are joined with '#' and the last '#' removed, so A and B give "A#B".
                StringBuilder sbNo = new StringBuilder();
                foreach (Dictionary<string, string> record in recordColums.Values)
                {
                    sbNo.Append(record["field_no"] + "#");
                }
                sbNo.Remove(sbNo.Length - 1, 1);
                string strNo = sbNo.ToString();
                Dictionary<string, object> queryResult = m_WZFBizLogic.QueryWzfWtdbInfo(ETRIMP_Common.GlobalSystemParam.Cpcode, strNo);
                // A result with an "error" entry is logged and ends the call with false. The
                // caller then keeps its first-pass SQL and ignores any statements already added
                // here.
                if (queryResult.ContainsKey("error"))
                {
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(new Exception(queryResult["error"].ToString()), "查询备案信息失败");
                    return false;
                }
                // The "data" entry is cast to a dictionary keyed by field_no.
                Dictionary<string, Entities.WM.WZFEntities.wtdb_info> wtdbInfos = (Dictionary<string, Entities.WM.WZFEntities.wtdb_info>)queryResult["data"];
                List<Dictionary<string, string>> noWtdbRecords = new List<Dictionary<string, string>>();
                foreach (Dictionary<string, string> record in recordColums.Values)
                {
                    // A record found in the first source gets all three flags set, status
                    // status_1, and a delete followed by an insert for its filing row.
                    if (wtdbInfos.ContainsKey(record["field_no"]))
                    {
                        record["field_s1"] = record["field_s2"] = record["field_s3"] = "flag_1";
                        record["field_status"] = "status_1";
                        lstSQLAry.Add(m_WZFBizLogic.GetDelWtdbSql(wtdbInfos[record["field_no"]]));
                        lstSQLAry.Add(m_WZFBizLogic.GetInsertWtdbSql(record["key_b"], wtdbInfos[record["field_no"]]));
                    }
                    else
                    {
                        noWtdbRecords.Add(record);
                    }
                }
                // Records not found in the first source go to a second query, built the same way.
                if (noWtdbRecords.Count > 0)
                {
                    queryResult.Clear();
                    sbNo.Clear();
                    foreach (Dictionary<string, string> record in noWtdbRecords)
                    {
                        sbNo.Append(record["field_no"] + "#");
                    }
                    sbNo.Remove(sbNo.Length - 1, 1);
                    strNo = sbNo.ToString();
                    queryResult = m_WZFBizLogic.QueryScWtdbInfo(ETRIMP_Common.GlobalSystemParam.Cpcode, strNo);
                    if (queryResult.ContainsKey("error"))
                    {
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(new Exception(queryResult["error"].ToString()), "查询备案信息失败");
                        return false;
                    }
                    Dictionary<string, Entities.WM.WZFEntities.scdb_info> scdbInfos = (Dictionary<string, Entities.WM.WZFEntities.scdb_info>)queryResult["data"];
                    List<Dictionary<string, string>> rdxxRecords = new List<Dictionary<string, string>>();
                    noWtdbRecords.ForEach(record =>
                    {
                        // A record found here gets field_s3 set to N, the other two flags set to
                        // flag_1 and status code_2. Delete-then-insert pairs are added for two
                        // tables keyed by key_b.
                        if (scdbInfos.ContainsKey(record["field_no"]))
                        {
                            record["field_s3"] = "N";
                            record["field_s2"] = record["field_s1"] = "flag_1";
                            record["field_status"] = "code_2";
                            lstSQLAry.Add(m_WZFBizLogic.GetDelScWtdbSql(record["key_b"]));
                            lstSQLAry.Add(m_WZFBizLogic.GetInsertScWtdbSql(record["key_b"], scdbInfos[record["field_no"]]));
                            lstSQLAry.Add(m_WZFBizLogic.GetDelRdxxbSql(record["key_b"]));
                            lstSQLAry.Add(m_WZFBizLogic.GetInsertRdxxSql(record["key_b"], scdbInfos[record["field_no"]]));
                            return;
                        }
                        // Records found in neither source are tried one by one against the
                        // per-area query.
                        rdxxRecords.Add(record);
                    });
                    if (rdxxRecords.Count > 0)
                    {
                        foreach (Dictionary<string, string> record in rdxxRecords)
                        {
                            queryResult.Clear();
                            // Only areas in OnlineAreaCodeList are queried, with field_no2 used
                            // when field_no is empty. A record whose area is not listed, or whose
                            // query reports an error, gets no further statements and keeps the
                            // flags and status it already had.
                            if (ETRIMP_Common.GlobalSystemParam.OnlineAreaCodeList.Contains(record["field_area"]))
                            {
                                string queryNo = record["field_no"];
                                if (string.IsNullOrEmpty(queryNo))
                                {
                                    queryNo = record["field_no2"];
                                }
                                queryResult = m_WZFBizLogic.QueryYcRdxxInfo(record["field_area"], queryNo);
                                if (!queryResult.ContainsKey("error"))
                                {
                                    record["field_s1"] = "flag_1";
                                    record["field_status"] = "status_2";
                                    lstSQLAry.Add("delete from table_rdxx where key_b = '" + record["key_b"] + "'");
                                    // The data is parsed as a JSON array, and only its first
                                    // element is used, read as string pairs. An empty array, or a
                                    // missing key from rdxx_json_01 to rdxx_json_46, throws, and
                                    // the catch below turns that into false.
                                    JArray rdxxArray = (JArray)JsonConvert.DeserializeObject(queryResult["data"].ToString());
                                    Dictionary<string, string> rdxxInfo = JsonConvert.DeserializeObject<Dictionary<string, string>>(rdxxArray[0].ToString());
                                    Dictionary<string, string> rdxxRecord = new Dictionary<string, string>();
                                    rdxxRecord.Add("rdxx_id", Guid.NewGuid().ToString("N"));
                                    rdxxRecord.Add("key_b", record["key_b"]);
                                    rdxxRecord.Add("rdxx_col_01", rdxxInfo["rdxx_json_01"]);
                                    rdxxRecord.Add("field_no", rdxxInfo["rdxx_json_02"]);
                                    rdxxRecord.Add("rdxx_col_03", rdxxInfo["rdxx_json_03"]);
                                    rdxxRecord.Add("rdxx_col_04", rdxxInfo["rdxx_json_04"]);
                                    rdxxRecord.Add("field_x10", rdxxInfo["rdxx_json_05"]);
                                    rdxxRecord.Add("rdxx_col_06", rdxxInfo["rdxx_json_06"]);
                                    rdxxRecord.Add("rdxx_col_07", rdxxInfo["rdxx_json_07"]);
                                    rdxxRecord.Add("ColumnName", rdxxInfo["rdxx_json_08"]);
                                    rdxxRecord.Add("rdxx_col_09", rdxxInfo["rdxx_json_09"]);
                                    rdxxRecord.Add("rdxx_col_10", rdxxInfo["rdxx_json_10"]);
                                    rdxxRecord.Add("rdxx_col_11", rdxxInfo["rdxx_json_11"]);
                                    rdxxRecord.Add("rdxx_col_12", rdxxInfo["rdxx_json_12"]);
                                    rdxxRecord.Add("rdxx_col_13", rdxxInfo["rdxx_json_13"]);
                                    rdxxRecord.Add("rdxx_col_14", rdxxInfo["rdxx_json_14"]);
                                    rdxxRecord.Add("rdxx_col_15", rdxxInfo["rdxx_json_15"]);
                                    rdxxRecord.Add("rdxx_col_16", rdxxInfo["rdxx_json_16"]);
                                    rdxxRecord.Add("rdxx_col_17", rdxxInfo["rdxx_json_17"]);
                                    rdxxRecord.Add("rdxx_col_18", rdxxInfo["rdxx_json_18"]);
                                    rdxxRecord.Add("rdxx_col_19", rdxxInfo["rdxx_json_19"]);
                                    rdxxRecord.Add("rdxx_col_20", rdxxInfo["rdxx_json_20"]);
                                    rdxxRecord.Add("rdxx_col_21", rdxxInfo["rdxx_json_21"]);
                                    rdxxRecord.Add("rdxx_col_22", rdxxInfo["rdxx_json_22"]);
                                    rdxxRecord.Add("rdxx_col_23", rdxxInfo["rdxx_json_23"]);
                                    rdxxRecord.Add("rdxx_col_24", rdxxInfo["rdxx_json_24"]);
                                    rdxxRecord.Add("rdxx_col_25", rdxxInfo["rdxx_json_25"]);
                                    rdxxRecord.Add("rdxx_col_26", rdxxInfo["rdxx_json_26"]);
                                    rdxxRecord.Add("rdxx_col_27", rdxxInfo["rdxx_json_27"]);
                                    rdxxRecord.Add("rdxx_col_28", rdxxInfo["rdxx_json_28"]);
                                    rdxxRecord.Add("field_c1", rdxxInfo["rdxx_json_29"]);
                                    rdxxRecord.Add("rdxx_col_30", rdxxInfo["rdxx_json_30"]);
                                    rdxxRecord.Add("rdxx_col_31", rdxxInfo["rdxx_json_31"]);
                                    rdxxRecord.Add("rdxx_col_32", rdxxInfo["rdxx_json_32"]);
                                    rdxxRecord.Add("rdxx_col_33", rdxxInfo["rdxx_json_33"]);
                                    rdxxRecord.Add("rdxx_col_34", rdxxInfo["rdxx_json_34"]);
                                    rdxxRecord.Add("rdxx_col_35", rdxxInfo["rdxx_json_35"]);
                                    rdxxRecord.Add("rdxx_col_36", rdxxInfo["rdxx_json_36"]);
                                    rdxxRecord.Add("rdxx_col_37", rdxxInfo["rdxx_json_37"]);
                                    rdxxRecord.Add("rdxx_col_38", rdxxInfo["rdxx_json_38"]);
                                    rdxxRecord.Add("rdxx_col_39", rdxxInfo["rdxx_json_39"]);
                                    rdxxRecord.Add("rdxx_col_40", rdxxInfo["rdxx_json_40"]);
                                    rdxxRecord.Add("rdxx_col_41", rdxxInfo["rdxx_json_41"]);
                                    rdxxRecord.Add("rdxx_col_42", rdxxInfo["rdxx_json_42"]);
                                    rdxxRecord.Add("rdxx_col_43", rdxxInfo["rdxx_json_43"]);
                                    rdxxRecord.Add("rdxx_col_44", rdxxInfo["rdxx_json_44"]);
                                    rdxxRecord.Add("rdxx_col_45", rdxxInfo["rdxx_json_45"]);
                                    rdxxRecord.Add("rdxx_col_46", rdxxInfo["rdxx_json_46"]);
                                    // rdxx_json_47 is the only optional source key; when absent it
                                    // becomes an empty string.
                                    rdxxRecord.Add("rdxx_col_47", rdxxInfo.ContainsKey("rdxx_json_47") ? rdxxInfo["rdxx_json_47"] : string.Empty);
                                    rdxxRecord.Add("field_x1", "value_default");
                                    rdxxRecord.Add("field_x2", "value_default");
                                    // The new row goes to table_rdxx after the delete for the same
                                    // key_b, keeping delete-then-insert order in the batch.
                                    lstSQLAry.Add(m_WZFBizLogic.InsertSql("table_rdxx", rdxxRecord));
                                }
                            }
                        }
                    }
                }
                // result becomes true only after every record was processed without an exception.
                result = true;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as false, which affects the caller the same
                // way as a query error.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "导入数据校验");
                result = false;
            }
            return result;
        }
    }

}
