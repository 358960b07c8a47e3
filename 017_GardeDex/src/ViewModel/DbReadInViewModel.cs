/*
 * Imports company records from a folder of backup databases into the platform on a background
 * worker and reports the outcome to a WPF dialog. DataImportCommand starts the worker, whose
 * DoWork runs GetKHDADataCnt. It reads the first dg_khda row of each .db file in each subfolder of
 * RestoreDataBasePath, left-joins those rows against the records returned by SDQueryKhdaInfo,
 * sends the unmatched ones to SDAddKhdaInfo, and then creates a local database for each added
 * company. Rows already on the platform, rejected as duplicates, or whose database copy fails are
 * listed in CompanyBatchAddCollection. The worker writes _dataCount, _skipCount, isDataError and
 * _errorBuilder, and Worker_RunWorkerCompleted reads them to choose which result to show.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using EvmeBex;
using DradaZo;
using GardeDex.Model;
using Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace GardeDex.ViewModel
{
    /// <summary>
    /// 数据库数据读入
    /// </summary>
    public class DbReadInViewModel : ObservableObject
    {
        private static readonly DataOperationFunctions doFuns = new DataOperationFunctions();
        private readonly PlatformDataLogic platformDataLogic;
        private string _errText;

        /// <summary>
        /// 基础平台上的企业KHDA信息
        /// </summary>
        private List<khda_info> khda_info_List;

        /// <summary>
        /// 备份数据条数
        /// </summary>
        public int _dataCount;

        /// <summary>
        /// 跳过的数据条数
        /// </summary>
        public int _skipCount;

        /// <summary>
        /// 错误信息收集
        /// </summary>
        private StringBuilder _errorBuilder;

        /// <summary>
        /// 线程
        /// </summary>
        private BackgroundWorker _worker;

        /// <summary>
        /// 是否已取消
        /// </summary>
        public bool DoWorkStop;

        /// <summary>
        /// 调用窗口
        /// </summary>
        private System.Windows.Window _ownerWindow;

        /// <summary>
        /// 服务端返回重复数据
        /// </summary>
        public bool isDataError;

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorText
        {
            get { return _errText; }
            set
            {
                _errText = value;
                RaisePropertyChanged("ErrorText");
            }
        }

        /// <summary>
        /// 数据库备份文件
        /// </summary>
        private string _restoreDataBasePath;
        /// <summary>
        /// 数据库备份文件
        /// </summary>
        public string RestoreDataBasePath
        {
            get { return _restoreDataBasePath; }
            set
            {
                _restoreDataBasePath = value;
                RaisePropertyChanged("RestoreDataBasePath");
            }
        }

        /// <summary>
        /// 温馨提示
        /// </summary>
        private string _tishiText;
        /// <summary>
        /// 温馨提示
        /// </summary>
        public string wxtsText
        {
            get { return _tishiText; }
            set
            {
                _tishiText = value;
                RaisePropertyChanged("wxtsText");
            }
        }

        /// <summary>
        /// 进度条显示
        /// </summary>
        private Visibility _progressBarVisibility;
        /// <summary>
        /// 进度条显示
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                _progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        /// <summary>
        /// 是否显示详细信息按钮
        /// </summary>
        private Visibility _isShowDetailsBtn;
        /// <summary>
        /// 是否显示详细信息按钮
        /// </summary>
        public Visibility IsShowDetailsBtn
        {
            get { return _isShowDetailsBtn; }
            set
            {
                _isShowDetailsBtn = value;
                RaisePropertyChanged("IsShowDetailsBtn");
            }
        }

        /// <summary>
        /// 选择文件按钮是否可以使用
        /// </summary>
        private bool _isSelectEnable;
        /// <summary>
        /// 选择文件按钮是否可以使用
        /// </summary>
        public bool IsSelectEnable
        {
            get { return _isSelectEnable; }
            set
            {
                _isSelectEnable = value;
                RaisePropertyChanged("IsSelectEnable");
            }
        }

        /// <summary>
        /// 是否显示详细信息窗口
        /// </summary>
        private bool _isOpenShowDetails;
        /// <summary>
        /// 是否显示详细信息窗口
        /// </summary>
        public bool IsOpenShowDetails
        {
            get { return _isOpenShowDetails; }
            set
            {
                _isOpenShowDetails = value;
                RaisePropertyChanged("IsOpenShowDetails");
            }
        }

        /// <summary>
        /// 导入数量显示
        /// </summary>
        private string _importDataRowsMsg;
        /// <summary>
        /// 导入数量显示
        /// </summary>
        public string ImportDataRowsMsg
        {
            get { return _importDataRowsMsg; }
            set
            {
                _importDataRowsMsg = value;
                RaisePropertyChanged("ImportDataRowsMsg");
            }
        }

        /// <summary>
        /// 备份数据中代开企业
        /// </summary>
        private ObservableCollection<CompanyBatchAddEntity> _companyBatchAddCollection;
        /// <summary>
        /// 备份数据中代开企业
        /// </summary>
        public ObservableCollection<CompanyBatchAddEntity> CompanyBatchAddCollection
        {
            get { return _companyBatchAddCollection; }
            set
            {
                _companyBatchAddCollection = value;
                RaisePropertyChanged("CompanyBatchAddCollection");
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DbReadInViewModel()
        {
            // The details button and progress bar start hidden and file selection starts enabled.
            // DataImportCommand shows the bar and Worker_RunWorkerCompleted hides it again.
            _isShowDetailsBtn = Visibility.Hidden;
            _tishiText = "温馨提示：请先选择数据库备份文件的存放目录再选择备份文件!";
            _isSelectEnable = true;
            _errorBuilder = new System.Text.StringBuilder();
            _progressBarVisibility = Visibility.Hidden;
            platformDataLogic = new PlatformDataLogic();
            _companyBatchAddCollection = new ObservableCollection<CompanyBatchAddEntity>();
        }

        /// <summary>
        /// 线程
        /// </summary>
        private void StartWorker()
        {
            // The worker is created and wired once, on first use, so later imports reuse it and
            // each handler stays attached only once. RunWorkerAsync throws if the worker is still
            // busy, and DataImportCommand checks IsBusy before calling here.
            if (_worker == null)
            {
                _worker = new BackgroundWorker();
                _worker.WorkerReportsProgress = true;
                _worker.WorkerSupportsCancellation = true;
                _worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
                _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            }
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// 线程完成后的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // BtnOkCommand sets DoWorkStop when the window is closed mid-run. GetKHDADataCnt never
            // checks CancellationPending, so the import still runs to its end. This check only
            // skips the UI updates and clears the flag for the next run.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }
            IsSelectEnable = true;
            ProgressBarVisibility = Visibility.Hidden;
            // Three outcomes are checked in order. Any collected error text wins; otherwise
            // skipped rows produce a count message and the details button; otherwise a popup
            // reports the import.
            if (_errorBuilder.Length > 0)
            {
                ErrorText = _errorBuilder.ToString();
            }
            else if (_skipCount > 0)
            {
                // isDataError means the server rejected the batch as duplicates and _skipCount was
                // set to _dataCount, so the counts would read zero imported. In the other case,
                // for example, 5 rows read with 2 skipped gives 3 successful and 2 ignored.
                if (isDataError)
                {
                    ImportDataRowsMsg = "数据已全部导入完成,未发现需要写入的数据。";
                }
                else
                {
                    ImportDataRowsMsg = string.Format("成功导入 {0} 条，忽略 {1} 条。", _dataCount - _skipCount, _skipCount);
                }
                IsShowDetailsBtn = Visibility.Visible;
            }
            else
            {
                // ShowImportMessage creates and shows a window and sets the owner's DialogResult,
                // so it is run through the application Dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowImportMessage));
            }
        }

        /// <summary>
        /// 数据库备份文件读取
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread, which is why GetKHDADataCnt adds to
            // CompanyBatchAddCollection only through the Dispatcher.
            GetKHDADataCnt();
        }

        /// <summary>
        /// 数据导入处理
        /// </summary>
        public void GetKHDADataCnt()
        {
            DataTable dt = null;
            // These column names are shared by the staging table, the dg_khda rows read from each
            // backup, and the dictionaries sent to the platform.
            string rowid_column = "rowid";
            string sblx_column = "sblx";
            string sbbh_column = "sbbh";
            string nsrdjzh_column = "nsrdjzh";
            string nsrmc_column = "nsrmc";
            string jmnsrdjzh_column = "jmnsrdjzh";
            string remark_column = "remark";
            string khda_no_column = "khda_no";
            string piclog_column = "piclog";
            string impdt_column = "impdt";

            // Per-run state is reset at the start of the worker so Worker_RunWorkerCompleted only
            // sees this run's results. _dataCount is overwritten after the scan rather than here,
            // and CompanyBatchAddCollection is not cleared.
            isDataError = false;
            _skipCount = 0;
            IsSelectEnable = false;
            _errorBuilder.Clear();

            //创建数据表
            dt = new DataTable();
            // rowid receives a new Guid per row and is the key DataTableConvertToDic uses, so each
            // staged row becomes its own dictionary entry.
            dt.Columns.Add(rowid_column, typeof(string));
            dt.Columns.Add(sblx_column, typeof(string));
            dt.Columns.Add(sbbh_column, typeof(string));
            dt.Columns.Add(nsrdjzh_column, typeof(string));
            dt.Columns.Add(nsrmc_column, typeof(string));
            dt.Columns.Add(jmnsrdjzh_column, typeof(string));
            dt.Columns.Add(remark_column, typeof(string));
            dt.Columns.Add(khda_no_column, typeof(string));
            dt.Columns.Add(piclog_column, typeof(string));
            dt.Columns.Add(impdt_column, typeof(string));

            try
            {
                string khdaSDQueryCnt = String.Empty;
                Dictionary<string, Dictionary<string, object>> _impDatas = new Dictionary<string, Dictionary<string, object>>();
                string dataBase = GlobalSystemParam.LocalBaseName;
                // dataBase keeps the current LocalBaseName so it can be put back after each backup
                // file has been queried.
                string backpath = RestoreDataBasePath;

                DirectoryInfo theFolder = new DirectoryInfo(backpath);

                //获取可增加的企业KHDA次数
                Entities.SDQueryRequestEntity sdQueryEntity = new Entities.SDQueryRequestEntity();
                sdQueryEntity.XTTS_SD_ID = GlobalSystemParam.NsrdjNo;//当前纳税人
                // The platform's existing records for the current taxpayer are used twice: as the
                // join base that marks imported rows already present, and as the source of the
                // highest khda_no that numbering continues from.
                Dictionary<string, object> retVal = platformDataLogic.SDQueryKhdaInfo(sdQueryEntity);
                // Without a "data" entry the platform is treated as having no records, and
                // numbering starts from "00000".
                if (retVal.ContainsKey("data"))
                {
                    khda_info_List = (List<khda_info>)retVal["data"];
                    // Max compares khda_no values as strings, so numbering continues from the
                    // greatest string value.
                    khdaSDQueryCnt = khda_info_List.Max(a => a.khda_no);
                }
                else
                {
                    khda_info_List = new List<khda_info>();
                    khdaSDQueryCnt = "00000";
                }

                //获取代开参数（地市参数）
                string ysdshSetting = new EvmeBex.OptionXMLManager().GetYcsbYZOption("DSYSDSZ");

                //文件夹
                foreach (DirectoryInfo NextFolder in theFolder.GetDirectories())
                {
                    // An exception inside one subfolder is logged and the scan moves on to the
                    // next subfolder. LocalBaseName is restored in the catch in case the failure
                    // happened while it pointed at a backup file.
                    try
                    {
                        //文件
                        foreach (FileSystemInfo fileInfo in NextFolder.GetFileSystemInfos())
                        {
                            //判断db文件格式
                            if (fileInfo.Name.Length > 3 &&
                                fileInfo.Name.ToUpper().LastIndexOf(".DB") == fileInfo.Name.Length - 3)
                            {
                                // The running number advances once for each .db file reached,
                                // before the file is read. A file that is later skipped therefore
                                // still consumes a number. The value Calculation_sbno returns
                                // becomes this file's khda_no.
                                khdaSDQueryCnt = ETRIMP_Common.CommonFunctions.Calculation_sbno(khdaSDQueryCnt);

                                // While the query runs, code reading
                                // GlobalSystemParam.LocalBaseName sees the backup file name. It is
                                // set back right after, including when the query throws, because
                                // that exception is caught locally.
                                GlobalSystemParam.LocalBaseName = fileInfo.Name;
                                DataOperate dataOperate = new DataOperate(string.Format(@"{0}", fileInfo.FullName));
                                DataTable SelectDt = null;
                                try
                                {
                                    // A failed query is logged and leaves SelectDt null, which the
                                    // next check treats the same as an empty backup.
                                    SelectDt = dataOperate.Query("select * from dg_khda").Tables[0];
                                }
                                catch (Exception ex)
                                {
                                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "Worker_DoWork(object sender, DoWorkEventArgs e)");
                                }
                                GlobalSystemParam.LocalBaseName = dataBase;
                                //数据库备份文件无内容
                                if (SelectDt == null || SelectDt.Rows.Count == 0) break;

                                // A backup whose first row matches an already staged row on both
                                // sbbh and nsrdjzh ends the scan of this subfolder, as an empty
                                // backup does above. Single quotes are doubled so the values form
                                // valid DataTable.Select literals; for example, O'1 becomes
                                // 'O''1'.
                                if (dt != null && dt.Select(sbbh_column + "='" + SelectDt.Rows[0][sbbh_column].ToString().Trim().Replace("'", "''") + "' and " + nsrdjzh_column + "='" + SelectDt.Rows[0][nsrdjzh_column].ToString().Trim().Replace("'", "''") + "'").Count() > 0) break;

                                // Null date columns and surrounding whitespace are normalized
                                // first. Only the first dg_khda row of each backup is staged.
                                ETRIMP_Common.CommonFunctions.DataTimeColumn_null(SelectDt);
                                ETRIMP_Common.CommonFunctions.DataColumn_Trim(SelectDt);

                                DataRow dr = dt.NewRow();
                                dr[sblx_column] = SelectDt.Rows[0][sblx_column].ToString().Trim();
                                dr[sbbh_column] = SelectDt.Rows[0][sbbh_column].ToString().Trim();
                                dr[nsrdjzh_column] = SelectDt.Rows[0][nsrdjzh_column].ToString().Trim();
                                dr[nsrmc_column] = SelectDt.Rows[0][nsrmc_column].ToString().Trim();
                                dr[rowid_column] = Guid.NewGuid().ToString();
                                dr[jmnsrdjzh_column] = SelectDt.Rows[0][jmnsrdjzh_column].ToString().Trim();
                                // khda_no comes from the running counter and piclog from the
                                // DSYSDSZ option read once before the scan. impdt is the local
                                // import time as a sortable string.
                                dr[khda_no_column] = khdaSDQueryCnt;
                                dr[piclog_column] = ysdshSetting;
                                dr[impdt_column] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                dt.Rows.Add(dr);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalSystemParam.LocalBaseName = dataBase;
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "Worker_DoWork(object sender, DoWorkEventArgs e)");
                    }
                }

                //数据读取处理结束
                List<Dictionary<string, object>> _platformDatas = new List<Dictionary<string, object>>();
                // The staged rows become dictionaries keyed by rowid. _dataCount is therefore the
                // number of backups staged, not the number of files seen.
                ETRIMP_Common.CommonFunctions.DataTableConvertToDic(dt, _impDatas, rowid_column);
                _dataCount = _impDatas.Count;
                var _baseDatas = khda_info_List;
                // This is a left outer join of (sbbh, nsrdjzh) against (cpcode, nsrdj_no), so a
                // null baseData means the company is not on the platform yet. For example, an
                // imported row with sbbh A01 and nsrdjzh 9130 pairs with a platform record whose
                // cpcode is A01 and nsrdj_no is 9130.
                foreach (var item in (from impData in _impDatas.Values
                                      join b in _baseDatas
                                      on new { A = impData[sbbh_column].ToString(), B = impData[nsrdjzh_column].ToString() } equals
                                         new { A = b.cpcode, B = b.nsrdj_no }
                                         into temp
                                      from baseData in temp.DefaultIfEmpty()
                                      select new { baseData, impData }))
                {
                    // The join keys were taken from sbbh and nsrdjzh, so writing cpcode and cpno
                    // here does not affect the match.
                    item.impData["cpcode"] = GlobalSystemParam.NsrdjNo;
                    item.impData["cpno"] = GlobalSystemParam.LoginUser.User_ID;
                    //基础平台上全部有的企业
                    if (item.baseData != null)
                    {
                        // A company already on the platform is listed with an empty skip reason,
                        // counted as skipped, and left out of the batch sent to the server.
                        CompanyBatchAddEntity companyBatchAdd = new CompanyBatchAddEntity();
                        companyBatchAdd.skipReason = "";
                        companyBatchAdd.cpcode = item.impData[sbbh_column].ToString();
                        companyBatchAdd.nsrdj_no = item.impData[nsrdjzh_column].ToString();
                        companyBatchAdd.cpname = item.impData[nsrmc_column].ToString();
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            CompanyBatchAddCollection.Add(companyBatchAdd);
                        }));
                        _skipCount++;
                        continue;
                    }
                    else {
                        //平台上未找到基础信息
                        item.impData["holder"] = GlobalSystemParam.LoginUser.User_ID;
                        // Only companies missing on the platform are collected, each tagged with
                        // the login user as holder, and they are sent together below.
                        _platformDatas.Add(item.impData);
                    }
                }
                if (_platformDatas.Count > 0)
                {
                    // All new companies go to the platform in one call. An ERR entry containing
                    // the duplicate marker is parsed into listed entries and marks the whole batch
                    // as skipped. Any other ERR text becomes the error that
                    // Worker_RunWorkerCompleted shows.
                    Dictionary<string, object> retPlaCompInfoVal = platformDataLogic.SDAddKhdaInfo(_platformDatas);
                    if (retPlaCompInfoVal.ContainsKey("ERR"))
                    {

                        if (retPlaCompInfoVal["ERR"].ToString().Contains("重复记录"))
                        {
                            // The error text holds one message per rejected company, separated by
                            // commas.
                            string[] retErrorDatas = retPlaCompInfoVal["ERR"].ToString().Split(',');

                            foreach (string retErrorData in retErrorDatas)
                            {
                                CompanyBatchAddEntity retCompanyBatchAdd = new CompanyBatchAddEntity();
                                retCompanyBatchAdd.skipReason = "";
                                // Each message is cut between its labels. cpcode is the text after
                                // the six-character company-number label up to the taxpayer-number
                                // label, and nsrdj_no is the text after that six-character label
                                // up to the marker that follows it. LastIndexOf means the last
                                // occurrence of each label is used.
                                retCompanyBatchAdd.cpcode = retErrorData.Substring(retErrorData.LastIndexOf("代开企业编号") + 6, retErrorData.LastIndexOf("纳税人识别号") - 6 - retErrorData.LastIndexOf("代开企业编号"));
                                retCompanyBatchAdd.nsrdj_no = retErrorData.Substring(retErrorData.LastIndexOf("纳税人识别号") + 6, retErrorData.LastIndexOf(" 在基础平台") - 6 - retErrorData.LastIndexOf("纳税人识别号"));
                                retCompanyBatchAdd.cpname = "";
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    CompanyBatchAddCollection.Add(retCompanyBatchAdd);
                                }));
                            }
                            // Every read row counts as skipped here, including rows matched
                            // earlier, and isDataError selects the message that nothing needed
                            // writing.
                            _skipCount = _dataCount;
                            isDataError = true;
                        }
                        else
                        {
                            _errorBuilder.AppendLine(string.Concat("服务端错误信息：", retPlaCompInfoVal["ERR"]));
                        }
                    }
                    else {
                        bool isCopied = false;
                        //多个企业一起后添加代开配置
                        foreach (var jsonData in _platformDatas)
                        {
                            // Each added company gets its own local database from CopyDLDBFile,
                            // and it is initialized only when that copy succeeds.
                            isCopied = platformDataLogic.CopyDLDBFile(ETRIMP_Common.CommonFunctions.ToInt(jsonData[sblx_column].ToString()), jsonData[sbbh_column].ToString(), jsonData[nsrdjzh_column].ToString());
                            if (isCopied)
                            {
                                // The path is dbFile\ plus sbbh and nsrdjzh as a folder, then the
                                // same pair with _dldzsbb.db. For example, sbbh A01 and nsrdjzh
                                // 9130 give dbFile\A019130\A019130_dldzsbb.db.
                                object[] param = new object[7] { "dbFile\\", jsonData[sbbh_column].ToString(), jsonData[nsrdjzh_column].ToString(), "\\", jsonData[sbbh_column], jsonData[nsrdjzh_column].ToString(), "_dldzsbb.db" };
                                ETRIMP_Common.GlobalSystemParam.LocalBaseName = string.Concat(param);
                                try
                                {
                                    platformDataLogic.FirstUpdateIntegrationSysinfo(jsonData[sbbh_column].ToString(), jsonData[nsrmc_column].ToString(), jsonData[nsrdjzh_column].ToString(), jsonData[jmnsrdjzh_column].ToString());
                                    // ExecuteScript receives true only when the company's sblx
                                    // converts to 2.
                                    new PlatformProcessing().ExecuteScript(ETRIMP_Common.CommonFunctions.ToInt(jsonData[sblx_column].ToString()) == 2);
                                }
                                finally
                                {
                                    // The finally resets LocalBaseName to a fixed database file
                                    // name, not to the saved dataBase value, even when
                                    // initialization throws.
                                    ETRIMP_Common.GlobalSystemParam.LocalBaseName = "NORVOTRA_TAX_INTEGRATION_PLATFORM.db";
                                }
                            }
                            else
                            {
                                //数据库文件未能创建，删除基础平台中的数据
                                List<Dictionary<string, object>> l_deleteDatas = new List<Dictionary<string, object>>();
                                // When the copy fails, the record just added on the platform is
                                // deleted again, one per call, and the company is listed and
                                // counted as skipped.
                                l_deleteDatas.Add(jsonData);
                                platformDataLogic.SDDeleteKhdaInfo(l_deleteDatas);
                                CompanyBatchAddEntity retJDCompanyBatchAdd = new CompanyBatchAddEntity();
                                retJDCompanyBatchAdd.skipReason = "";
                                retJDCompanyBatchAdd.cpcode = jsonData[sbbh_column].ToString();
                                retJDCompanyBatchAdd.nsrdj_no = jsonData[nsrdjzh_column].ToString();
                                retJDCompanyBatchAdd.cpname = jsonData[nsrmc_column].ToString();
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    CompanyBatchAddCollection.Add(retJDCompanyBatchAdd);
                                }));
                                _skipCount++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the per-subfolder handler, such as a missing folder or a
                // failed platform call, becomes error text and is logged. Entries already added to
                // CompanyBatchAddCollection stay there.
                _errorBuilder.AppendLine(string.Concat("读入错误信息：", ex.Message));
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "Worker_DoWork(object sender, DoWorkEventArgs e)");
            }
        }

        /// <summary>
        /// 选择文件
        /// </summary>
        public ICommand SelectFileCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                        folderBrowserDialog.Description = "选择备份数据库文件存放目录:";
                        // The dialog reopens on the last chosen folder. Both branches break, so it
                        // is shown once per command, and Cancel keeps the previous path.
                        while (true)
                        {
                            if (!string.IsNullOrEmpty(RestoreDataBasePath))
                            {
                                folderBrowserDialog.SelectedPath = RestoreDataBasePath;
                            }
                            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                RestoreDataBasePath = folderBrowserDialog.SelectedPath;
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "SelectFileCommand");
                    }
                });
            }
        }

        /// <summary>
        /// 取消点击确定进度条消失
        /// </summary>
        public ICommand BtnOkCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>((c) =>
                {
                    // If an import is running, DoWorkStop is set before CancelAsync so
                    // Worker_RunWorkerCompleted skips its UI updates. The window is closed either
                    // way through DialogResult.
                    if (_worker != null)
                    {
                        if (_worker.IsBusy)
                        {
                            DoWorkStop = true;
                            _worker.CancelAsync();
                        }
                    }
                    c.DialogResult = true;
                });
            }
        }

        /// <summary>
        /// 数据导入
        /// </summary>
        public ICommand DataImportCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>((c) =>
                {
                    // Without a folder, or while a run is still busy, the command does nothing,
                    // which keeps RunWorkerAsync from being called on a busy worker.
                    if (string.IsNullOrWhiteSpace(RestoreDataBasePath))
                    {
                        return;
                    }
                    if (_worker != null && _worker.IsBusy)
                    {
                        return;
                    }
                    ProgressBarVisibility = Visibility.Visible;
                    IsShowDetailsBtn = Visibility.Collapsed;
                    // The window is kept so ShowImportMessage can close it after a run with no
                    // errors and no skipped rows.
                    _ownerWindow = c;

                    StartWorker();
                });
            }
        }

        /// <summary>
        /// 显示企业导入详细信息
        /// </summary>
        public ICommand OpenShowDetails
        {
            get
            {
                return new RelayCommand<System.Windows.Window>((c) =>
                {
                    IsOpenShowDetails = true;
                });
            }
        }

        /// <summary>
        /// 关闭企业导入详细信息
        /// </summary>
        public ICommand CancelShowDetailsCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>((c) =>
                {
                    IsOpenShowDetails = false;
                });
            }
        }

        /// <summary>
        /// Called only when the run had no errors and no skipped rows. The popup is put into a
        /// waiting state with clicks disabled, and the import dialog is closed by setting
        /// DialogResult on the window passed to DataImportCommand.
        /// </summary>
        private void ShowImportMessage()
        {
            LowerRightMsgViewModel lowerRightMsgViewModel = new LowerRightMsgViewModel();
            lowerRightMsgViewModel.Title = "信息导入";
            lowerRightMsgViewModel.ExplainText = $"备份文件中 {_dataCount} 条信息，已导入或未存在基础平台中!";
            WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);
            winLowerRightMsg.DataContext = lowerRightMsgViewModel;
            winLowerRightMsg.Show();
            lowerRightMsgViewModel.IsEnableClick = false;
            lowerRightMsgViewModel.ShowState = ShowState.Wait;
            lowerRightMsgViewModel.Text = "";
            if (_ownerWindow != null)
            {
                _ownerWindow.DialogResult = true;
            }
        }
    }
}
