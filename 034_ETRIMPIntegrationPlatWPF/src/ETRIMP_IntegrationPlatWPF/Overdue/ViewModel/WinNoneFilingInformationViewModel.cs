/*
 * Drives a WPF window that restores selected 临单 records and 报关单/征用转调单 records from their _bak
 * tables, and exports the related detail rows to Excel. The confirm command validates Sbym and
 * Sbpc, then QueryData runs on a worker task and builds quoted key lists from WuxxInfoMX and
 * WuxxInfoDbts. If detail rows exist for those keys, they are shown in tabs and the user confirms
 * through DuplicationQrCommand before RevertData runs. Otherwise RevertData runs at once.
 * RevertData builds a list of SQL statements, runs them through DataOperate, and reports on the UI
 * thread with a corner message. The _error and _errorJh key strings, IsClearn, _needResetFlag and
 * _isBusy are shared between these steps.
 */
using DetailEntities.WM;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using ElraDor;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using EvmeBex;
using WelveLio;
using DradaZo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.Overdue.ViewModel
{
    /// <summary>
    /// 间续逾期不办事业务VIEWMODEL
    /// </summary>
    public class WinNoneFilingInformationViewModel : ObservableObject
    {

        /// <summary>
        /// Supplies the declared-state check, the row counts and the detail lists that QueryData
        /// and RevertData rely on.
        /// </summary>
        private OverDueLogic _overDueLogic = new OverDueLogic();

        private string _sbym = string.Empty;

        private string _sbpc = string.Empty;

        private Visibility _borderVisibility = Visibility.Collapsed;

        private Visibility _isShowErrorText = Visibility.Collapsed;

        private bool _IsOpenFlyFail;

        private string _errorText;

        /// <summary>
        /// 是否正在处理
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// 还原时是否同时更新申报标志
        /// </summary>
        private bool _needResetFlag;

        /// <summary>
        /// Selects the SQL branch in RevertData: true deletes current rows before restoring from
        /// _bak, false only restores and resets flags. BtnYes sets it to true, and QueryData sets
        /// it to false just before an immediate revert.
        /// </summary>
        private bool _IsClearn = true;

        /// <summary>
        /// Backs the grid; each tab switch replaces it with a new collection built from one of the
        /// three lists below.
        /// </summary>
        private ObservableCollection<ExportDetailDeclarationEntity> _showInfo;

        /// <summary>
        /// Detail rows loaded by QueryData; these three lists feed both the tab display and the
        /// Excel export, so an export reflects the last query.
        /// </summary>
        private List<ExportDetailDeclarationEntity> _ldList = new List<ExportDetailDeclarationEntity>();

        private List<ExportDetailDeclarationEntity> _bgdList = new List<ExportDetailDeclarationEntity>();

        private List<ExportDetailDeclarationEntity> _dbtsList = new List<ExportDetailDeclarationEntity>();

        private bool _isShowDuplication;

        private Visibility _ckmxVisibility = Visibility.Collapsed;

        private Visibility _jhmxVisibility = Visibility.Collapsed;

        private Visibility _dbtsVisibility = Visibility.Collapsed;

        /// <summary>
        /// Holds the tag of the tab QueryData picked; it stays empty when no detail rows were
        /// found, and that empty value makes QueryData revert without asking.
        /// </summary>
        private string _isShowTabTssb = "";

        /// <summary>
        /// Set only by Cancel; DataExport checks it after building the data set and abandons the
        /// export when it is true.
        /// </summary>
        private bool _isCancel;

        /// <summary>
        /// Holds the timestamped export folder from GetDataExportPath, then is overwritten by
        /// DataExport's out value, which is either the written file path or an error text.
        /// </summary>
        private string _dataExportPath = string.Empty;

        private WelveLio.ExcelHelper _excelHelper;

        /// <summary>
        /// 间续逾期不办事业务——申报年月
        /// </summary>
        public string Sbym
        {
            get
            {
                return this._sbym;
            }
            set
            {
                this._sbym = value;
                RaisePropertyChanged("Sbym");
            }
        }
        /// <summary>
        /// 间续逾期不办事业务——税备序号
        /// </summary>
        public string Sbpc
        {
            get
            {
                return this._sbpc;
            }
            set
            {
                this._sbpc = value;
                RaisePropertyChanged("Sbpc");
            }
        }
        /// <summary>
        /// 处理中提示框(初始隐藏)
        /// </summary>
        public Visibility BorderThicknessVisibility
        {
            get
            {
                return this._borderVisibility;
            }
            set
            {
                this._borderVisibility = value;
                RaisePropertyChanged("BorderThicknessVisibility");
            }
        }
        /// <summary>
        /// 查询校验不通过时显示错误提示
        /// </summary>
        public Visibility IsShowErrorText
        {
            get
            {
                return this._isShowErrorText;
            }
            set
            {
                this._isShowErrorText = value;
                RaisePropertyChanged("IsShowErrorText");
            }
        }
        /// <summary>
        /// 打开文件是否失败
        /// </summary>
        public bool IsOpenFlyFail
        {
            get
            {
                return this._IsOpenFlyFail;
            }
            set
            {
                this._IsOpenFlyFail = value;
                RaisePropertyChanged("IsOpenFlyFail");
            }
        }

        /// <summary>
        /// 错误提示文本
        /// </summary>
        public string ErrorText
        {
            get
            {
                return this._errorText;
            }
            set
            {
                this._errorText = value;
                RaisePropertyChanged("ErrorText");
            }
        }
        public bool IsClearn
        {
            get
            {
                return _IsClearn;
            }
            set
            {
                _IsClearn = value;
                RaisePropertyChanged("IsClearn");
            }
        }

        public ObservableCollection<ExportDetailDeclarationEntity> ShowInfoCollections
        {
            get
            {
                return this._showInfo;
            }
            set
            {
                this._showInfo = value;
                RaisePropertyChanged("ShowInfoCollections");
            }
        }
        public bool IsShowDuplication
        {
            get
            {
                return this._isShowDuplication;
            }
            set
            {
                this._isShowDuplication = value;
                RaisePropertyChanged("IsShowDuplication");
            }
        }

        public Visibility CkmxVisibility
        {
            get { return _ckmxVisibility; }
            set { _ckmxVisibility = value; RaisePropertyChanged("CkmxVisibility"); }
        }

        public Visibility JhmxVisibility
        {
            get { return _jhmxVisibility; }
            set { _jhmxVisibility = value; RaisePropertyChanged("JhmxVisibility"); }
        }
        public Visibility DbtsVisibility
        {
            get { return _dbtsVisibility; }
            set { _dbtsVisibility = value; RaisePropertyChanged("DbtsVisibility"); }
        }

        public string IsShowTabTssb
        {
            get { return _isShowTabTssb; }
            set
            {
                _isShowTabTssb = value;
                RaisePropertyChanged("IsShowTabTssb");
            }
        }

        /// <summary>
        /// Created on first read with whatever _dataExportPath holds at that moment, and then
        /// reused; later changes to _dataExportPath do not reach an existing instance.
        /// </summary>
        public WelveLio.ExcelHelper ExcelHelper
        {
            get
            {
                if (_excelHelper == null)
                {
                    _excelHelper = new WelveLio.ExcelHelper(_dataExportPath);
                }
                return _excelHelper;
            }
            set
            {
                _excelHelper = value;
            }
        }

        /// <summary>
        /// Number of distinct ldlp_no values among WuxxInfoMX, set in QueryData and shown in the
        /// revert message; for example, entries with A, A and B give 2.
        /// </summary>
        public int ldlpCount = 0;

        public int bgdZyfpCount = 0;


        /// <summary>
        /// 保存临单
        /// </summary>
        public List<WuXXInfoEntity> WuxxInfoMX = new List<WuXXInfoEntity>();

        /// <summary>
        /// Comma-separated, single-quoted ldlp_no list built in QueryData and spliced into every
        /// "ldlp_no in (...)" clause; BtnYes clears it before each run.
        /// </summary>
        private StringBuilder _error = new StringBuilder();

        /// <summary>
        /// 保存报关单、征用转调单
        /// </summary>
        public List<WuXXInfoEntity> WuxxInfoDbts = new List<WuXXInfoEntity>();

        /// <summary>
        /// Same kind of list for WuxxInfoDbts, but each item is bgd_no and zyfp_no joined with no
        /// separator, so it matches the SQL expression bgd_no + zyfp_no; for example, "X1" and "Z9"
        /// give 'X1Z9'.
        /// </summary>
        private StringBuilder _errorJh = new StringBuilder();

        /// <summary>
        /// SQL字符串值转义
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so a value can sit inside a quoted SQL literal; for
            // example, O'K becomes O''K, and null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 还原已勾选的临单、报关单及征用转调单数据
        /// </summary>
        /// <param name="thisWindow"></param>
        public void RevertData(Window thisWindow)
        {
            // Counters for the result message; they stay zero for any group that has no selected
            // records.
            int ldlpRevertCount = 0;
            int ldlpDetailRevertCount = 0;
            int dbtsRevertCount = 0;
            string sbym = EscapeSql(this.Sbym);
            string sbpc = EscapeSql(this.Sbpc);
            List<string> sbbnList = new List<string>();
            // Detail rows were shown and confirmed: current rows for this Sbym/Sbpc are deleted
            // from the live and report tables, the _bak copies are inserted back, and the _bak
            // rows are then removed. The deletes match on the concatenated sb_ym + sb_pc, while
            // the inserts compare the two columns separately.
            if (IsClearn)
            {
                if (WuxxInfoMX.Count > 0)
                {
                    sbbnList.Add("delete from aqmls_undo_ladan where sb_ym + sb_pc = '" + sbym + sbpc + "' and ldlp_no in (" + _error + ")");
                    sbbnList.Add("delete from aqmls_undo_ladan_spmx where sb_ym + sb_pc = '" + sbym + sbpc + "' and ldlp_no in (" + _error + ")");
                    sbbnList.Add("delete from aqmls_undo_ladan_spwl where sb_ym + sb_pc = '" + sbym + sbpc + "' and ldlp_no in (" + _error + ")");
                    sbbnList.Add("delete from aqmls_undo_ladan_report where sb_ym + sb_pc = '" + sbym + sbpc + "' and ldlp_no in (" + _error + ")");
                    sbbnList.Add("delete from aqmls_undo_ladan_report_spmx where sb_ym + sb_pc = '" + sbym + sbpc + "' and ldlp_no in (" + _error + ")");
                    sbbnList.Add("delete from aqmls_undo_ladan_reddeclarationlist where sb_ym + sb_pc = '" + sbym + sbpc + "' and ldlp_no in (" + _error + ")");
                    sbbnList.Add("insert into aqmls_undo_ladan select * from aqmls_undo_ladan_bak where sb_ym = '" + sbym + "' and sb_pc = '" + sbpc + "' and ldlp_no in (" + _error + ")");
                    sbbnList.Add("insert into aqmls_undo_ladan_spmx select * from aqmls_undo_ladan_spmx_bak where sb_ym = '" + sbym + "' and sb_pc = '" + sbpc + "' and ldlp_no in (" + _error + ")");
                    sbbnList.Add("delete from aqmls_undo_ladan_bak where ldlp_no in (" + _error + ")");
                    sbbnList.Add("delete from aqmls_undo_ladan_spmx_bak where ldlp_no in (" + _error + ")");
                }
                if (WuxxInfoDbts.Count > 0)
                {
                    sbbnList.Add("delete from aqmls_ckd_ywzl where sb_ym + sb_pc = '" + sbym + sbpc + "' and bgd_no + zyfp_no in (" + _errorJh + ")");
                    sbbnList.Add("delete from aqmls_ckd_spmx where sb_ym + sb_pc = '" + sbym + sbpc + "' and bgd_no + zyfp_no in (" + _errorJh + ")");
                    sbbnList.Add("delete from aqmls_ckd_spwl where sb_ym + sb_pc = '" + sbym + sbpc + "' and bgd_no + zyfp_no in (" + _errorJh + ")");
                    sbbnList.Add("insert into aqmls_ckd_ywzl select * from aqmls_ckd_ywzl_bak where sb_ym = '" + sbym + "' and sb_pc = '" + sbpc + "' and bgd_no + zyfp_no in (" + _errorJh + ")");
                    sbbnList.Add("delete from aqmls_ckd_ywzl_bak where bgd_no + zyfp_no in (" + _errorJh + ")");
                }
            }
            else
            {
                // No detail rows were found: the _bak rows are inserted back, sb_flag is set to
                // '0' where it is not already '0' (a null counts as not '0'), and the _bak rows
                // are deleted.
                if (WuxxInfoMX.Count > 0)
                {
                    sbbnList.Add("insert into aqmls_undo_ladan select * from aqmls_undo_ladan_bak where sb_ym = '" + sbym + "' and sb_pc = '" + sbpc + "' and ldlp_no in (" + _error + ")");
                    sbbnList.Add("insert into aqmls_undo_ladan_spmx select * from aqmls_undo_ladan_spmx_bak where sb_ym = '" + sbym + "' and sb_pc = '" + sbpc + "' and ldlp_no in (" + _error + ")");
                    sbbnList.Add("update aqmls_undo_ladan set sb_flag = '0' where ldlp_no in (" + _error + ") and isnull(sb_flag, '') <> '0'");
                    sbbnList.Add("delete from aqmls_undo_ladan_bak where ldlp_no in (" + _error + ")");
                    sbbnList.Add("update aqmls_undo_ladan_spmx set sb_flag = '0' where ldlp_no in (" + _error + ") and isnull(sb_flag, '') <> '0'");
                    sbbnList.Add("delete from aqmls_undo_ladan_spmx_bak where ldlp_no in (" + _error + ")");
                }
                if (WuxxInfoDbts.Count > 0)
                {
                    sbbnList.Add("insert into aqmls_ckd_ywzl select * from aqmls_ckd_ywzl_bak where sb_ym = '" + sbym + "' and sb_pc = '" + sbpc + "' and bgd_no + zyfp_no in (" + _errorJh + ")");
                    sbbnList.Add("update aqmls_ckd_ywzl set sb_flag = '0' where bgd_no + zyfp_no in (" + _errorJh + ") and isnull(sb_flag, '') <> '0'");
                    sbbnList.Add("delete from aqmls_ckd_ywzl_bak where bgd_no + zyfp_no in (" + _errorJh + ")");
                }
            }

            // These counts are read before the statement list runs, so they reflect rows already
            // present in the live tables for the selected keys, not the rows the revert adds.
            if (WuxxInfoMX.Count > 0)
            {
                ldlpRevertCount = _overDueLogic.Sel_TabCount("aqmls_undo_ladan", "ldlp_no in (" + _error + ")");
                ldlpDetailRevertCount = _overDueLogic.Sel_TabCount("aqmls_undo_ladan_spmx", "ldlp_no in (" + _error + ")");
            }
            if (WuxxInfoDbts.Count > 0)
            {
                dbtsRevertCount = _overDueLogic.Sel_TabCount("aqmls_ckd_ywzl", "bgd_no + zyfp_no in (" + _errorJh + ")");
            }

            // _needResetFlag starts true in BtnYes and is cleared in QueryData when the first
            // selected record already has sb_flag "1". When it stays true, these updates are
            // appended last so they run after the restore statements and set the flag back to '1'.
            if (_needResetFlag)
            {
                if (WuxxInfoMX.Count > 0)
                {
                    WuXXInfoEntity firstMX = WuxxInfoMX.First();
                    sbbnList.Add("update aqmls_undo_ladan set sb_flag = '1' where ldlp_no in (" + _error + ")");
                    sbbnList.Add("update aqmls_undo_ladan_spmx set sb_flag = '1' where ldlp_no in (" + _error + ")");
                    // Every matching yw_cf_cjkckzlhh row receives the sb_ym and sb_pc of the first
                    // selected record only, even when several records are selected.
                    sbbnList.Add(string.Format("update yw_cf_cjkckzlhh set sb_ym = '{1}', sb_pc = '{2}' where ldlp_no in ({0})", _error, EscapeSql(Convert.ToString(firstMX.sb_ym)), EscapeSql(Convert.ToString(firstMX.sb_pc))));
                }
                if (WuxxInfoDbts.Count > 0)
                {
                    WuXXInfoEntity firstDbts = WuxxInfoDbts.First();
                    sbbnList.Add("update aqmls_ckd_ywzl set sb_flag = '1' where bgd_no + zyfp_no in (" + _errorJh + ")");
                    sbbnList.Add(string.Format("update yw_cf_cjkckzlhh set sb_ym = '{1}', sb_pc = '{2}' where bgd_no + zyfp_no in ({0})", _errorJh, EscapeSql(Convert.ToString(firstDbts.sb_ym)), EscapeSql(Convert.ToString(firstDbts.sb_pc))));
                }
            }

            // Save_Count is the value returned for the whole statement list; only a value above
            // zero is treated as success below.
            int Save_Count = new DataOperate().ExcuteSql(sbbnList);

            // RevertData runs on a worker task, so the message window and the DialogResult change
            // are marshalled to the UI thread here.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                bool result = false;
                WinLowerRightMsg msg = new WinLowerRightMsg(true);
                LowerRightMsgViewModel bottomRightMessageView = msg.DataContext as LowerRightMsgViewModel;
                // The failure branch keeps the message on screen through ShowState.On; the success
                // branch picks its wording from which of the two record groups were selected.
                if (Save_Count > 0)
                {
                    bottomRightMessageView.Text = "【无纸化监管】数据还原";
                    bottomRightMessageView.Title = "提示";
                    if (WuxxInfoMX.Count > 0 && WuxxInfoDbts.Count > 0)
                    {
                        bottomRightMessageView.ExplainText = "临单" + ldlpCount + "票，还原临单" + ldlpRevertCount + "条，临单明细" + ldlpDetailRevertCount + "条，报关单及征用转调单" + dbtsRevertCount + "条。";
                    }
                    else if (WuxxInfoMX.Count > 0)
                    {
                        bottomRightMessageView.ExplainText = "临单" + ldlpCount + "票，还原临单" + ldlpRevertCount + "条，临单明细" + ldlpDetailRevertCount + "条。";
                    }
                    else if (WuxxInfoDbts.Count > 0)
                    {
                        bottomRightMessageView.ExplainText = "还原报关单及征用转调单" + dbtsRevertCount + "条。";
                    }
                    result = true;
                }
                else
                {
                    bottomRightMessageView.Text = "【无纸化监管】数据还原";
                    bottomRightMessageView.Title = "还原提示";
                    bottomRightMessageView.ExplainText = "没有查询到有符合条件的待修改数据！";
                    bottomRightMessageView.ShowState = ShowState.On;
                }
                bottomRightMessageView.IsEnableClick = false;
                msg.Show();
                // Assigning DialogResult closes a window that was opened with ShowDialog; the
                // result is true only when some statement affected rows.
                thisWindow.DialogResult = result;
            }));
        }
        /// <summary>
        /// 按页签显示对应明细数据
        /// </summary>
        private void ShowTableInfo(string b)
        {
            // Called with a tab tag; an unknown tag leaves the current grid contents unchanged.
            switch (b)
            {
                case "临单":
                    ShowInfoCollections = new ObservableCollection<ExportDetailDeclarationEntity>(_ldList);
                    break;
                case "报关单":
                    ShowInfoCollections = new ObservableCollection<ExportDetailDeclarationEntity>(_bgdList);
                    break;
                case "征用转调单":
                    ShowInfoCollections = new ObservableCollection<ExportDetailDeclarationEntity>(_dbtsList);
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// 获取文件输出目录
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {

            try
            {
                // Builds a folder under the configured export root named with a 14-digit
                // yyyyMMddHHmmss timestamp, creates it if needed, and records it in
                // _dataExportPath. An empty root returns "" and any exception returns null;
                // callers proceed only on a non-empty result.
                string _exportPath = new CommonXmlManager().GetExportPath();
                string _exportPath1 = string.Empty;
                string _timeSuffix = string.Empty;
                if (!string.IsNullOrEmpty(_exportPath))
                {
                    DirectoryInfo root = null;
                    _timeSuffix = "\\" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    // A root that already ends in a backslash and the current timestamp is reused
                    // as is, so two calls within the same second do not nest folders.
                    if (_exportPath.EndsWith(_timeSuffix))
                    {
                        _dataExportPath = _exportPath;
                        return _exportPath;
                    }
                    if (_exportPath.EndsWith("\\"))
                    {
                        _exportPath1 = _exportPath + DateTime.Now.ToString("yyyyMMddHHmmss");
                    }
                    else
                    {
                        _exportPath1 = _exportPath + _timeSuffix;
                    }
                    if (!Directory.Exists(_exportPath1))
                    {
                        root = new DirectoryInfo(_exportPath1);
                        root.Create();
                    }
                    _dataExportPath = _exportPath1;

                    return _exportPath1;
                }
                else
                {
                    return "";

                }

            }
            catch (Exception e)
            {
                // Returning null here makes DataExportClick skip the export, because it requires a
                // non-empty path.
                Console.WriteLine(e);
                return null;
            }
        }
        /// <summary>
        /// 数据导出
        /// </summary>
        /// <returns></returns>
        private void ExportData(Window b)
        {
            // The out argument writes straight into _dataExportPath, replacing the folder with a
            // file path or with error text.
            bool flag = this.DataExport(out _dataExportPath);
            _isBusy = false;
            // Only a null path suppresses the message; a cancelled export leaves an empty path, so
            // the failure message still appears.
            if (_dataExportPath == null)
            {
                return;
            }

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                WinLowerRightMsg msg = new WinLowerRightMsg(true);
                LowerRightMsgViewModel bottomRightMessageView = msg.DataContext as LowerRightMsgViewModel;
                bottomRightMessageView.Title = "数据导出";
                if (flag)
                {
                    bottomRightMessageView.Text = "数据导出成功！";
                }
                else
                {
                    bottomRightMessageView.Text = "数据导出失败！";
                    bottomRightMessageView.ShowState = ShowState.On;
                    bottomRightMessageView.IsEnableClick = false;
                }
                bottomRightMessageView.ExplainText = _dataExportPath;
                // Clicking the explanation text passes the current _dataExportPath to
                // OpenExcelFiles, which on failure is the error text rather than a file.
                bottomRightMessageView.ExplainCommand = new RelayCommand(() =>
                {
                    this.ExcelHelper.OpenExcelFiles(this._dataExportPath);
                });
                msg.Show();
            }));
        }
        public bool DataExport(out string exportPath)
        {
            try
            {

                // The data set is built before the cancel check, so a cancel that arrives while
                // the build is running still stops the Excel write.
                using (DataSet ds = GetExportDataSet())
                {

                    // Cancellation reports false with an empty path.
                    if (_isCancel)
                    {
                        exportPath = "";
                        return false;
                    }
                    else
                    {
                        //导出数据
                        exportPath = ExcelHelper.DataOutput(ds, "无纸化监管", true);
                    }

                }

                return true;
            }

            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导出数据出现异常");
                // On failure exportPath carries a user message instead of a path: the
                // out-of-memory text when the exception message contains 内存不足, otherwise the
                // general error text.
                if (ex.Message.Contains("内存不足"))
                {
                    exportPath = GlobalSystemParam.ExportOutOfMemoryTest;

                }
                else
                {
                    exportPath = GlobalSystemParam.ErrTipsText;

                }
                return false;

            }

        }


        /// <summary>
        /// 组装导出数据
        /// </summary>
        /// <returns></returns>
        private DataSet GetExportDataSet()
        {

            try
            {
                // Adds one sheet per non-empty list, in the order 临单, 报关单, 征用转调单; when all three
                // lists are empty, the data set has no tables.
                DataSet ds = new DataSet();
                if (_ldList.Count > 0)
                    ds.Tables.Add(ToDesignateTable(_ldList, GetDataTable("临单")));
                if (_bgdList.Count > 0)
                    ds.Tables.Add(ToDesignateTable(_bgdList, GetDataTable("报关单")));
                if (_dbtsList.Count > 0)
                    ds.Tables.Add(ToDesignateTable(_dbtsList, GetDataTable("征用转调单")));

                return ds;
            }
            catch (Exception )
            {
                return null;

            }



        }


        /// <summary>
        /// 指定sheet页名称和列名
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataTable(string tableName)
        {
            try
            {
                // The column names must match property names of the entities, because
                // ToDesignateTable copies only properties whose name equals a column name.
                // Captions hold the header text, and an unknown name returns a table with no
                // columns.
                DataTable dt = new DataTable();
                switch (tableName)
                {
                    case "临单":
                        {
                            dt.Columns.Add(new DataColumn() { ColumnName = "sb_bah", Caption = "备案编号" });
                            dt.Columns.Add(new DataColumn() { ColumnName = "spwl_no", Caption = "临单备案序号" });
                            dt.TableName = "临单";
                        }
                        break;
                    case "报关单":
                        {
                            dt.Columns.Add(new DataColumn() { ColumnName = "sb_bah", Caption = "备案编号" });
                            dt.Columns.Add(new DataColumn() { ColumnName = "spwl_no", Caption = "商品物料序号" });
                            dt.TableName = "报关单";
                        }
                        break;
                    case "征用转调单":
                        {
                            dt.Columns.Add(new DataColumn() { ColumnName = "spwl_no", Caption = "征用转调单序号" });
                            dt.Columns.Add(new DataColumn() { ColumnName = "zyfp_no", Caption = "商品物料序号" });
                            dt.TableName = "征用转调单";
                        }
                        break;
                    default:
                        break;

                }
                return dt;
            }
            catch (Exception )
            {
                return null;

            }
        }
        /// <summary>
        /// Fills designateTable with one row per list item, reading properties by reflection from
        /// the first item's runtime type, and returns the same table. An empty list leaves the
        /// table and its name untouched.
        /// </summary>
        public DataTable ToDesignateTable<T>(IList<T> list, DataTable designateTable)
        {
            if (list.Count > 0)
            {

                string columnName = string.Empty;

                #region 获取list集合类型的属性值

                // Every item is assumed to share the first item's type, because these PropertyInfo
                // objects are applied to all rows.
                PropertyInfo[] propertys = list[0].GetType().GetProperties();
                #endregion

                #region 通过list集合，创建指定的table数据
                for (int i = 0; i < list.Count; i++)
                {
                    DataRow dr = designateTable.NewRow();
                    foreach (PropertyInfo pi in propertys)
                    {

                        if (designateTable.Columns.Contains(pi.Name))
                        {
                            // DateTime properties are written as yyyyMMddHHmmss text instead of a
                            // date value.
                            if (pi.PropertyType.Name == "DateTime")
                            {
                                DateTime tempTime = Convert.ToDateTime(pi.GetValue(list[i], null));
                                dr[pi.Name] = tempTime.ToString("yyyyMMddHHmmss");
                            }
                            else
                            {
                                object tempValue = pi.GetValue(list[i], null);

                                dr[pi.Name] = tempValue;
                            }
                        }
                    }
                    designateTable.Rows.Add(dr);
                }
                #endregion
                // Renames the sheet after filling: 临单 becomes 临单明细, 报关单 becomes 报关单明细, and any
                // other name becomes 征用调拨申报.
                designateTable.TableName = designateTable.TableName == "临单" ? "临单明细" : designateTable.TableName == "报关单" ? "报关单明细" : "征用调拨申报";
            }
            return designateTable;


        }

        /// <summary>
        /// Each read of a command property creates a new RelayCommand around the same handler.
        /// </summary>
        public RelayCommand<Window> BtnYesCommmand
        {
            get { return new RelayCommand<Window>(new Action<Window>(BtnYes)); }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(new Action<Window>(Cancel)); }
        }

        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="b">当前窗口</param>
        private void BtnYes(Window b)
        {
            try
            {
                // Each run clears the key lists and tab state, because QueryData appends to _error
                // and _errorJh rather than replacing them.
                if (_isBusy)
                {
                    return;
                }
                _error.Clear();
                _errorJh.Clear();
                IsClearn = true;
                IsShowTabTssb = "";
                _needResetFlag = true;
                DbtsVisibility = Visibility.Collapsed;
                CkmxVisibility = Visibility.Collapsed;
                JhmxVisibility = Visibility.Collapsed;
                // Sbym must encode to at least 6 bytes under the system default encoding; for
                // example, a 5-character ASCII value gives 5 and is rejected silently, as is an
                // empty Sbpc.
                if (Encoding.Default.GetByteCount(_sbym) < 6)
                {
                    _isBusy = false;
                    return;
                }
                if (string.IsNullOrEmpty(_sbpc))
                {
                    _isBusy = false;
                    return;
                }
                BorderThicknessVisibility = Visibility.Visible;
                // The query runs off the UI thread; the processing overlay is hidden again at the
                // end of QueryData.
                Task.Factory.StartNew(() => QueryData(b));
            }
            catch (Exception ex)
            {
                _isBusy = false;
                CommonFunctions.WriteExceptionLog(ex, "还原数据出现异常");
            }
        }

        /// <summary>
        /// 校验并查询待还原的明细数据，无明细时直接还原
        /// </summary>
        /// <param name="thisWindow">当前窗口</param>
        private void QueryData(Window thisWindow)
        {
            string checkType = string.Empty;
            // The check type is ALL when both groups have records, LD for only 临单, and BGD for
            // only 报关单/征用转调单; with no records at all, the declared-state check is skipped.
            if (WuxxInfoMX.Count > 0 && WuxxInfoDbts.Count > 0)
            {
                checkType = "ALL";
            }
            else if (WuxxInfoMX.Count > 0)
            {
                checkType = "LD";
            }
            else if (WuxxInfoDbts.Count > 0)
            {
                checkType = "BGD";
            }

            // Every validation failure shows ErrorText, opens the detail flyout through
            // IsOpenFlyFail, and stops before any key list is built.
            if (!string.IsNullOrEmpty(checkType) && _overDueLogic.IsShFlag(checkType, _sbym, _sbpc))
            {
                IsShowErrorText = Visibility.Visible;
                IsOpenFlyFail = true;
                ErrorText = "该申报年月、税备序号的数据已申报，不能还原！";
                BorderThicknessVisibility = Visibility.Collapsed;
                return;
            }

            // The first four characters of Sbym are compared as text with each 临单 record's
            // dzxx_date year; any mismatch blocks the revert.
            string year = _sbym.Substring(0, 4).ToString();
            if (WuxxInfoMX.Count(x => x.dzxx_date.Year.ToString() != year) > 0)
            {
                IsShowErrorText = Visibility.Visible;
                IsOpenFlyFail = true;
                ErrorText = "存在登记年份与申报年月不一致的数据！";
                BorderThicknessVisibility = Visibility.Collapsed;
                return;
            }
            // Both sides become integers in yyyyMM form, so a registration month later than Sbym
            // blocks the revert.
            if (WuxxInfoMX.Count(x => CommonFunctions.ToInt(x.dzxx_date.ToString("yyyyMM")) > CommonFunctions.ToInt(Sbym)) > 0)
            {
                IsShowErrorText = Visibility.Visible;
                IsOpenFlyFail = true;
                ErrorText = "存在登记日期晚于申报年月的数据！";
                BorderThicknessVisibility = Visibility.Collapsed;
                return;
            }

            // Each key is appended with a leading comma, and that first comma is removed
            // afterwards; for example, A1 and B2 give 'A1','B2'.
            foreach (WuXXInfoEntity item in WuxxInfoMX)
            {
                _error.Append(string.Format(",'{0}'", EscapeSql(item.ldlp_no)));
            }
            if (_error.Length > 0)
            {
                _error.Remove(0, 1);
            }
            // The two parts of each key are escaped separately and then joined with no separator.
            foreach (WuXXInfoEntity item in WuxxInfoDbts)
            {
                _errorJh.Append(string.Format(",'{0}{1}'", EscapeSql(item.bgd_no), EscapeSql(item.zyfp_no)));
            }
            if (_errorJh.Length > 0)
            {
                _errorJh.Remove(0, 1);
            }

            // Only the first record of each group is inspected; if it already has sb_flag "1",
            // RevertData does not append the flag-reset updates.
            if (WuxxInfoMX.Count > 0 && WuxxInfoMX.First().sb_flag == "1")
            {
                _needResetFlag = false;
            }
            if (WuxxInfoDbts.Count > 0 && WuxxInfoDbts.First().sb_flag == "1")
            {
                _needResetFlag = false;
            }

            // bgdZyfpCount groups on the same concatenated key that _errorJh uses.
            ldlpCount = WuxxInfoMX.GroupBy(x => x.ldlp_no).Count();
            bgdZyfpCount = WuxxInfoDbts.GroupBy(x => x.bgd_no + x.zyfp_no).Count();

            // Both the 临单 and the 报关单 detail lists are looked up with the ldlp_no key list; only
            // the third list uses the bgd_no + zyfp_no keys.
            _ldList = _overDueLogic.GetTableInfoTssb<ExportDetailDeclarationEntity>(_sbym + _sbpc, _error.ToString()).ToList();
            _bgdList = _overDueLogic.GetTableInfoTsjh<ExportDetailDeclarationEntity>(_sbym + _sbpc, _error.ToString()).ToList();
            if (WuxxInfoDbts.Count > 0)
            {
                _dbtsList = _overDueLogic.GetTableInfoDbts<ExportDetailDeclarationEntity>(_sbym + _sbpc, _errorJh.ToString()).ToList();
            }

            // Sets the tab priority: 征用转调单 is chosen first, then 临单, then 报关单. Later branches set
            // a tab only while none has been chosen yet, but each still makes its own tab visible.
            if (WuxxInfoDbts.Count > 0 && _dbtsList.Count() > 0)
            {
                DbtsVisibility = Visibility.Visible;
                IsShowTabTssb = "征用转调单";
            }
            if (WuxxInfoMX.Count > 0)
            {
                if (_ldList.Count() > 0)
                {
                    CkmxVisibility = Visibility.Visible;
                    if (string.IsNullOrEmpty(IsShowTabTssb))
                    {
                        IsShowTabTssb = "临单";
                    }
                }
                if (_bgdList.Count() > 0)
                {
                    JhmxVisibility = Visibility.Visible;
                    if (string.IsNullOrEmpty(IsShowTabTssb))
                    {
                        IsShowTabTssb = "报关单";
                    }
                }
            }

            // When any detail rows exist, the user reviews them and confirms through
            // DuplicationQrCommand; otherwise the revert runs right away in the no-delete mode.
            if (!string.IsNullOrEmpty(IsShowTabTssb))
            {
                ShowTableInfo(IsShowTabTssb);
                IsShowDuplication = true;
                _isBusy = false;
            }
            else
            {
                // This must be set before RevertData, because RevertData reads IsClearn to pick
                // its statements.
                IsClearn = false;
                RevertData(thisWindow);
                _isBusy = false;
            }
            BorderThicknessVisibility = Visibility.Collapsed;
        }


        /// <summary>
        /// 取消按钮点击事件
        /// </summary>
        /// <param name="b">当前窗口</param>
        private void Cancel(Window b)
        {

            // Also stops an export whose DataExport call has not yet passed its cancel check,
            // because the flag is never reset.
            this._isCancel = true;
            b.Close();
        }
        private void SbpcLostFocus()
        {
            //税备序号不是空白，补足两位数
            if (!string.IsNullOrEmpty(_sbpc))
            {
                // Pads a short value with leading zeros to two characters; for example, 3 becomes
                // 03, and values of two or more characters stay unchanged.
                Sbpc = _sbpc.PadLeft(2, '0');
            }
        }
        public ICommand SbpcLostFocusCommand
        {
            get { return new RelayCommand(new Action(SbpcLostFocus)); }
        }
        /// <summary>
        /// 判断是否打开备案编号
        /// </summary>
        private void OpenDetails()
        {
            // OpenDetails and BackDetails only toggle the flyout flag that the validation errors
            // also set.
            IsOpenFlyFail = true;
        }

        public RelayCommand DetailMouseClickCommands
        {
            get { return new RelayCommand(new Action(OpenDetails)); }
        }

        public RelayCommand BackDetailsMouseClickCommand
        {
            get { return new RelayCommand(new Action(BackDetails)); }
        }

        private void BackDetails()
        {
            IsOpenFlyFail = false;
        }

        private void CheckTable(RadioButton b)
        {

            // The RadioButton's Tag must hold one of the three tab names that ShowTableInfo
            // recognises.
            ShowTableInfo(b.Tag.ToString());
        }
        public RelayCommand<RadioButton> CheckTableCommand
        {
            get { return new RelayCommand<RadioButton>(new Action<RadioButton>(CheckTable)); }


        }
        private void DuplicationQr(Window b)
        {
            try
            {
                if (_isBusy)
                {
                    return;
                }
                // Hides the review panel before the revert starts on a worker task; RevertData
                // itself reports and closes the window through the dispatcher.
                IsShowDuplication = false;
                BorderThicknessVisibility = Visibility.Visible;
                Task.Factory.StartNew(() =>
                {
                    RevertData(b);//还原已勾选查看的数据
                    BorderThicknessVisibility = Visibility.Collapsed;
                    _isBusy = false;
                });
            }
            catch (Exception ex)
            {
                _isBusy = false;
                CommonFunctions.WriteExceptionLog(ex, "还原数据出现异常");
            }
        }
        public RelayCommand<Window> DuplicationQrCommand
        {
            get { return new RelayCommand<Window>(new Action<Window>(DuplicationQr)); }


        }

        public RelayCommand<Window> DataExportCommand
        {
            get { return new RelayCommand<Window>(new Action<Window>(DataExportClick)); }
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="b">当前窗口</param>
        private void DataExportClick(Window b)
        {
            try
            {
                if (!_isBusy)
                {
                    // The export starts only when a timestamped folder could be prepared, and
                    // _isBusy blocks a second click until ExportData clears it.
                    if (!string.IsNullOrEmpty(GetDataExportPath()))
                    {
                        _isBusy = true;
                        Task.Factory.StartNew(() => ExportData(b));
                    }
                }
            }
            catch (Exception)
            {
                _isBusy = false;
            }

        }
    }
}
