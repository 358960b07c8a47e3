/*
 * Lets the user export project data, filtered by year and batch, as DBF files packed into a 7z
 * archive. The constructor picks a list of export entries for the current system type, and
 * ScVisibily records which type was chosen. Confirm checks the input, the data and the export
 * path, then calls Export. Export runs ExportData on a worker task and then runs ShowExportResult
 * on the UI thread. SJTQ_Vfp writes each entry as a DBF file in a working folder, zips the folder
 * and deletes it. ErrorShowText carries the failure text that ShowExportResult checks to choose
 * between its success and failure messages.
 */
using static Entities.PlatFormEntities.SystemInfoEntities;
using ElraDor.Helper;
using ETRIMP_Common;
using DradaZo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// View model behind the export dialog; the fields _isExporting, _window and _exportPath carry
    /// state from Confirm through the worker task to ShowExportResult.
    /// </summary>
    public class MoreDataExportViewModel:ObservableObject
    {
        /// <summary>
        /// Shared data-access object used for the project list, the row-count checks, the data
        /// queries and all DBF writing.
        /// </summary>
        readonly IntelligentReportDataCheckLogic rbc = new IntelligentReportDataCheckLogic();
        /// <summary>
        /// Used only in SJTQ_Vfp, to load the template DataSet whose first table sets the column
        /// layout of each exported file.
        /// </summary>
        readonly Query query = new Query();
        
        //项目信息列表
        private IList<SystemInfoEntity> cpinfo;
        /// <summary>
        /// Loaded lazily on first read with an unfiltered "1=1" query; GetCloudFileName takes the
        /// project code from the first row.
        /// </summary>
        public IList<SystemInfoEntity> Cpinfo
        {
            // The ??= pattern queries only while the field is null, so later reads reuse the same
            // list until the setter replaces it.
            get { return cpinfo ?? (cpinfo = rbc.QueryTable<SystemInfoEntity>("1=1")); }
            set { cpinfo = value; }
        }

        private string mExportType = string.Empty;
        //完整导出路径（具体到文件）
        private string _exportPath = string.Empty;
        //每个导出方式对应的表格信息
        public List<string[]> ExportWayTables = new List<string[]>();
        //信息显示
        private string _errorShowText;
        //当前窗口
        private Window _window;
        //是否正在导出
        private bool _isExporting;
        
        /// <summary>
        /// Also used as a result flag: SJTQ_Vfp stores "数据匹配转换失败" here on failure, and
        /// ShowExportResult compares against that exact text.
        /// </summary>
        public string ErrorShowText
        {
            get { return _errorShowText; }
            set
            {
                _errorShowText = value;
                RaisePropertyChanged("ErrorShowText");
            }
        }

        private bool _cpinfoIsOpen;
        /// <summary>
        /// Backed by _cpinfoIsOpen; Confirm sets it to true just before it starts the export.
        /// </summary>
        public bool FlyPanelIsOpen
        {
            get { return _cpinfoIsOpen; }
            set
            {
                _cpinfoIsOpen = value;
                RaisePropertyChanged("FlyPanelIsOpen");
            }
        }
        //项目选择显示否
        private Visibility scVisibily = Visibility.Collapsed;
        /// <summary>
        /// Set in the constructor from the system type; Confirm uses it (Visible or not) to pick
        /// which validation branch to run.
        /// </summary>
        public Visibility ScVisibily
        {
            get { return scVisibily; }
            set
            {
                scVisibily = value;
                RaisePropertyChanged("ScVisibily");
            }
        }
        private string sbym = string.Empty;
        private string sbpc = string.Empty;
        //选中的项目年度
        public string Sbym
        {
            get { return sbym; }
            set
            {
                sbym = value;
                RaisePropertyChanged("Sbym");
            }
        }
        //选中的项目批次
        public string Sbpc
        {
            get { return sbpc; } 
            set { sbpc = value; RaisePropertyChanged("Sbpc"); }
        }

        //是否全部导出
        private bool _isMoreDataExport = true;
        /// <summary>
        /// Chooses between rbc.MoreDataExportDataSet (true) and MoreDataExportDataSetNoAll (false)
        /// in SJTQ_Vfp; Confirm always sets it to true before exporting. The setter raises no
        /// change notification.
        /// </summary>
        public bool IsMoreDataExport
        {
            get { return _isMoreDataExport; }
            set { _isMoreDataExport = value; }
        }

        /// <summary>
        /// Each read returns a new RelayCommand bound to Confirm, which receives the dialog window
        /// as its parameter.
        /// </summary>
        public RelayCommand<Window> QrduBtnClick
        {
            get { return new RelayCommand<Window>(Confirm); }
        }

        public RelayCommand<Window> CancelCommand
        {
            get { return new RelayCommand<Window>(Cancel); }
        }

        public ICommand SbpcLostFocusCommand
        {
            get { return new RelayCommand(SbpcLostFocus); }
        }

        /// <summary>
        /// 初始化导出方案
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MoreDataExportViewModel()
        {
            // Clearing first keeps the list to exactly the entries of one system type.
            ExportWayTables.Clear();
            // Standalone mode hides the project selection and uses the first entry set; every
            // other type shows it and uses the second set.
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.独立版)
            {
                ScVisibily = Visibility.Collapsed;
                // In this set most entries fill index 5, so SJTQ_Vfp adds a batch filter for them;
                // entries with "" at index 5 are filtered by year only.
                ExportWayTables.Add(new String[6] { "项目基本信息", "ZHD_XMXXGLB_XMXX_XMJBXX", "ZHD_Sys_Model_ByID_XMJBXX", "ZHD_GT_XMJBXX", "ZHD_XMXX_XMJBXX", "ZHD_XMXX_XMSBINFO" });
                ExportWayTables.Add(new String[6] { "项目设计任务", "ZHD_XMXXGLB_XMXX_XMSJRW", "ZHD_Sys_Model_ByID_XMSJRW", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMJBXX", "ZHD_XMXX_XMSBINFO" });
                ExportWayTables.Add(new String[6] { "课题及内容", "ZHD_XMXXGLB_XMXX_KTJNR", "ZHD_Sys_Model_ByID_KTJNR", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMLYYDGH", "" });
                ExportWayTables.Add(new String[6] { "国际合作与交流", "ZHD_XMXXGLB_XMXX_GJHZYJL", "ZHD_Sys_Model_ByID_GJHZYJL", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMLYYDGH", "" });
                ExportWayTables.Add(new String[6] { "执行中的进展", "ZHD_XMXXGLB_XMXX_INPROCESS", "ZHD_Sys_Model_ByID_INPROCESS", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMJBXX", "ZHD_XMXX_XMSBINFO" });
                ExportWayTables.Add(new String[6] { "尚存主要问题", "ZHD_XMXXGLB_XMXX_BSM2", "ZHD_Sys_Model_ByID_BSM2", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMJBXX", "ZHD_XMXX_XMSBINFO" });
                ExportWayTables.Add(new String[6] { "下一步方略", "ZHD_XMXXGLB_XMXX_NSTPALN", "ZHD_Sys_Model_ByID_NSTPALN", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMJBXX", "ZHD_XMXX_XMSBINFO" });
                ExportWayTables.Add(new String[6] { "体会及建议", "ZHD_XMXXGLB_XMXX_REMARK1", "ZHD_Sys_Model_ByID_REMARK1", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMJBXX", "ZHD_XMXX_XMSBINFO" });
                ExportWayTables.Add(new String[6] { "指南方向", "ZHD_XMXXGLB_XMXX_ZNFX", "ZHD_Sys_Model_ByID_ZNFX", "ZHD_GT_ZNFX", "ZHD_XMXX_XMJBXX", "ZHD_XMXX_XMSBINFO" });
                ExportWayTables.Add(new String[6] { "国际合作信息", "ZHD_XMXXGLB_XMXX_GJHZXX", "ZHD_Sys_Model_ByID_GJHZXX", "ZHD_GT_GJHZXX", "ZHD_XMXX_XMLYYDGH", "" });
                ExportWayTables.Add(new String[6] { "来华交流", "ZHD_XMXXGLB_XMXX_GJHZLH", "ZHD_Sys_Model_ByID_GJHZLH", "ZHD_GT_GJHZLH", "ZHD_XMXX_XMJBXX", "ZHD_XMXX_XMSBINFO" });
                ExportWayTables.Add(new String[6] { "出访交流", "ZHD_XMXXGLB_XMXX_GJHZCF", "ZHD_Sys_Model_ByID_GJHZCF", "ZHD_GT_GJHZCF", "ZHD_XMXX_XMJBXX", "ZHD_XMXX_XMSBINFO" });
                ExportWayTables.Add(new String[6] { "国拨资金信息", "ZHD_XMXXGLB_XMXX_GBZJXX", "ZHD_Sys_Model_ByID_GBZJXX", "ZHD_GT_GBZJXX", "ZHD_XMXX_XMLYYDGH", "" });
                ExportWayTables.Add(new String[6] { "国拨资金卡号", "ZHD_XMXXGLB_XMXX_GBZJKH", "ZHD_Sys_Model_ByID_GBZJKH", "ZHD_GT_GBZJKH", "ZHD_XMXX_XMLYYDGH", "" });
                // This entry has empty indexes 4 and 5, so SJTQ_Vfp builds neither a program_no
                // nor a batch_no clause for it.
                ExportWayTables.Add(new String[6] { "1=1", "ZHD_XMXXGLB_XMXX_JFYSB", "ZHD_Sys_Model_ByID_JFYSB", "ZHD_GT_JFYSB", "", "" });
            }
            else
            {
                // In this set only the 指南方向 entry fills index 5, so batch filtering applies to
                // that entry alone.
                ScVisibily = Visibility.Visible;
                ExportWayTables.Add(new String[6] { "共享经费卡号", "ZHD_XMXXGLB_XMXX_GXJFKH", "ZHD_Sys_Model_ByID_GXJFKH", "ZHD_GT_GXJFKH", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "联合申报指标", "ZHD_XMXXGLB_XMXX_LHSBZB", "ZHD_Sys_Model_ByID_LHSBZB", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMLYYDGH", "" });
                ExportWayTables.Add(new String[6] { "合作单位信息", "ZHD_XMXXGLB_XMXX_XMSBYD", "ZHD_Sys_Model_ByID_XMSBYD", "ZHD_GT_XMSBINFO", "ZHD_XMXX_XMLYYDGH", "" });
                ExportWayTables.Add(new String[6] { "执行中的进展", "ZHD_XMXXGLB_XMXX_INPROCESS", "ZHD_Sys_Model_ByID_KPLYJDJSP", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "尚存主要问题", "ZHD_XMXXGLB_XMXX_BSM2", "ZHD_Sys_Model_ByID_RWJJFA", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "下一步方略", "ZHD_XMXXGLB_XMXX_NSTPALN", "ZHD_Sys_Model_ByID_SWRZLXZSFGCL", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "体会及建议", "ZHD_XMXXGLB_XMXX_REMARK1", "ZHD_Sys_Model_ByID_SWRZLWSCLJPGCL", "ZHD_GT_XMLYYDGH", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "指南方向", "ZHD_XMXXGLB_XMXX_ZNFX", "ZHD_Sys_Model_ByID_SWRZLWSCLJPGW", "ZHD_GT_ZNFX", "ZHD_XMXX_XMJBXX", "ZHD_XMXX_XMSBINFO" });
                ExportWayTables.Add(new String[6] { "固体废物治理危险废物处置", "ZHD_XMXXGLB_XMXX_GTFWZLWXFWCZ", "ZHD_Sys_Model_ByID_GTFWZLWXFWCZ", "ZHD_GT_GTFWZLXXSPJPD", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "固体废物治理污水处理减排工程", "ZHD_XMXXGLB_XMXX_GWFWZLWSCLJPGC", "ZHD_Sys_Model_ByID_GWFWZLWSCLJPGC", "ZHD_GT_GTFWZLXXSPJPD", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "国际合作信息", "ZHD_XMXXGLB_XMXX_GJHZXX", "ZHD_Sys_Model_ByID_GWFWZLWSCLJPGW", "ZHD_GT_GJHZXX", "ZHD_XMXX_XMLYYDGH", "" });
                ExportWayTables.Add(new String[6] { "固体废物治理处置尾矿库", "ZHD_XMXXGLB_XMXX_GWFWZLCZWKK", "ZHD_Sys_Model_ByID_GWFWZLCZWKK", "ZHD_GT_GTFWZLXXSPJPD", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "大气污染治理锅炉", "ZHD_XMXXGLB_XMXX_DQWRZLGL", "ZHD_Sys_Model_ByID_DQWRZLGL", "ZHD_XMXXGLB_XMXX_DQWRZLGL", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "来华交流", "ZHD_XMXXGLB_XMXX_GJHZLH", "ZHD_Sys_Model_ByID_DQWRZLSMTD", "ZHD_GT_GJHZLH", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "大气污染治理机动车", "ZHD_XMXXGLB_XMXX_DQWRZLJDC", "ZHD_Sys_Model_ByID_DQWRZLJDC", "ZHD_GT_DQWRZLXSFGC", "ZHD_XMXX_XMJBXX", "" });
                ExportWayTables.Add(new String[6] { "大气污染治理工业窑炉", "大气污染治理工业窑炉", "ZHD_Sys_Model_ByID_DQWRZLGYYL", "ZHD_GT_GBZJXX", "ZHD_XMXX_XMLYYDGH", "" });
                ExportWayTables.Add(new String[6] { "大气污染治理其他废气治理", "大气污染治理其他废气治理", "ZHD_Sys_Model_ByID_DQWRZLQTFQZL", "ZHD_GT_GBZJKH", "ZHD_XMXX_XMLYYDGH", "" });
                // Same pattern as the last standalone entry: empty indexes 4 and 5 mean no year or
                // batch clause.
                ExportWayTables.Add(new String[6] { "1=1", "ZHD_XMXXGLB_XMXX_JFYSB", "ZHD_Sys_Model_ByID_NYMYWRGYHP", "ZHD_GT_JFYSB", "", "" });
            }
        }
        /// <summary>
        /// 获取相应的数据导出路径
        /// </summary>
        /// <returns>数据导出路径</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDataExportPath()
        {
            string docname;
            try
            {
                // The root folder comes from the XML settings; an empty value returns "" here,
                // which Confirm reports as "path not set".
                var root = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(root))
                {
                    return "";
                }
                // Exports are grouped into a month folder named yyyyMM, e.g. root "D:\Export"
                // becomes "D:\Export\" followed by the current year and month.
                string downdirname = @"\" + DateTime.Now.ToString("yyyyMM");
                // If the root already ends with this month's folder, it is used as is and is not
                // created here.
                if (root.EndsWith(downdirname))
                {
                    docname = root;
                }
                else if (root.EndsWith(@"\"))
                {
                    // A root that ends with a backslash only needs the folder name appended, which
                    // avoids a doubled separator.
                    docname = root + DateTime.Now.ToString("yyyyMM");
                    if (!Directory.Exists(docname)) { new DirectoryInfo(docname).Create(); }
                }
                else
                {
                    docname = root + downdirname;
                    if (!Directory.Exists(docname)) { new DirectoryInfo(docname).Create(); }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as being unable to create the folder, makes the method return
                // null; callers test with IsNullOrEmpty, so null and "" are treated alike.
                Console.WriteLine(ex);
                docname = null;
            }
            return docname;
        }
        //获取文件名
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCloudFileName(string dtNow = "")
        {
            // Default pattern gives "SBJ-<Cpcode>-<stamp>"; cpcode fills {0} and the project code
            // fills {1}.
            string fileName = "{0}{1}-{2}", cpcode = "SBJ-";
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.独立版)
            {
                // Standalone mode drops {0} and the pattern gives "A-<Cpcode>-<stamp>".
                fileName = "A-{1}-{2}";
            }
            // With no stamp given, the current time to the minute (yyMMddHHmm) is used, so two
            // exports within the same minute get the same name.
            if (string.IsNullOrEmpty(dtNow))
            {
                dtNow = DateTime.Now.ToString("yyMMddHHmm");
            }

            // First() throws if the project list is empty; in ExportData that exception is caught
            // and logged.
            return string.Format(fileName, cpcode, Cpinfo.First().Cpcode, dtNow);
        }

        /// <summary>
        /// 将数据导出为dbf并压缩
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportData()
        {
            try
            {
                // _exportPath is a working folder such as "<month folder>\SBJ-<code>-<stamp>";
                // SJTQ_Vfp fills it with DBF files, writes "<that path>.7z" beside it and then
                // deletes the folder.
                _exportPath = Path.Combine(GetDataExportPath(), GetCloudFileName(""));
                string msg = string.Empty;
                // The empty filter means SJTQ_Vfp filters only by the Sbym and Sbpc properties.
                SJTQ_Vfp(_exportPath, ref msg, "");
            }
            catch (Exception ex)
            {
                // Errors here are only logged; ShowExportResult decides success or failure from
                // ErrorShowText alone.
                CommonFunctions.WriteExceptionLog(ex, "MoreDataExport_ExportData");
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Export()
        {
            // The work runs on a pool thread so the dialog stays responsive; the two-second pause
            // comes before the export starts.
            Action action = () =>
            {
                Thread.Sleep(2000);
                ExportData();
            };
            // The continuation runs whether the task finished normally or not, and
            // Dispatcher.Invoke moves ShowExportResult onto the UI thread, where windows may be
            // created.
            Action<Task> doTask = t => Application.Current.Dispatcher.Invoke(new Action(ShowExportResult), new object[0]);
            try
            {
                // StartNew only schedules the work, so this catch covers scheduling failures and
                // not errors thrown inside ExportData.
                Task originalTask = Task.Factory.StartNew(action);   //导出
                originalTask.ContinueWith(doTask);    //导出完做什么
            }
            catch (Exception ex)
            {
                // Clears the re-entry guard so Confirm can be used again when the task could not
                // be started.
                _isExporting = false;
                CommonFunctions.WriteExceptionLog(ex, "MoreDataExport_Export");
            }
        }

        /// <summary>
        /// 导出完成后提示
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowExportResult()
        {
            // Creates a notification window and fills in its own view model through the window's
            // DataContext.
            WinLowerRightMsg msgWindow = new WinLowerRightMsg(true);
            LowerRightMsgViewModel msgViewModel = (LowerRightMsgViewModel)msgWindow.DataContext;
            msgViewModel.Title = "MoreDataExport_Export";
            // Only the exact failure text set by SJTQ_Vfp counts as failure; any other value,
            // including "", is reported as success.
            if ("数据匹配转换失败".Equals(_errorShowText))
            {
                msgViewModel.Text = "数据导出失败";
                msgViewModel.IsEnableClick = false;
                msgViewModel.ShowState = ShowState.Error;
            }
            else
            {
                msgViewModel.Text = "数据导出成功";
            }
            // Shows the export path, and clicking the text opens its parent folder, where the .7z
            // archive is.
            msgViewModel.ExplainText = _exportPath;
            msgViewModel.ExplainCommand = new RelayCommand(OpenExportFolder);
            msgWindow.Show();
            // This is where the guard set in Confirm is released after a started export; until
            // then Confirm and Cancel do nothing.
            _isExporting = false;
            if (_window == null)
            {
                return;
            }
            // Closes the dialog with a positive result; _window is the window passed to Confirm.
            _window.DialogResult = true;
        }

        /// <summary>
        /// 打开导出文件所在目录
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenExportFolder()
        {
            // Cuts _exportPath at its last backslash to get the month folder, e.g.
            // "D:\Export\M\SBJ-X-1" opens "D:\Export\M".
            Process.Start(_exportPath.Substring(0, _exportPath.LastIndexOf(@"\")));
        }

        /// <summary>
        /// 点击导出按钮
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Confirm(Window window)
        {
            // Ignores repeated clicks while an export is running. Every early return below resets
            // the flag, since otherwise both buttons would stay blocked.
            if (_isExporting)
            {
                return;
            }
            _isExporting = true;
            ErrorShowText = "";
            _window = window;
            // The year must be at least 6 bytes in Encoding.Default; when each digit takes one
            // byte, "12345" is rejected. A rejected value is cleared and no message is shown.
            if (Encoding.Default.GetByteCount(sbym) < 6)
            {
                Sbym = "";
                _isExporting = false;
                return;
            }
            string tables = string.Empty;
            string where = string.Empty;
            // The branch follows ScVisibily, which the constructor set from the system type:
            // Visible means non-standalone and checks the year only.
            if (ScVisibily == Visibility.Visible)
            {
                where = string.Format("program_no='{0}'", SqlValue(sbym));
                // The where text built here is used only for these row-count checks; SJTQ_Vfp
                // builds its own filters from Sbym and Sbpc.
                if (rbc.GetTableCount("共享经费卡号", where) < 1)
                {
                    ErrorShowText = "当前年度没有可导出的数据";
                    _isExporting = false;
                    return;
                }
            }
            else
            {
                // Standalone mode also needs a batch; an empty batch returns quietly with no
                // message.
                if (string.IsNullOrEmpty(sbpc))
                {
                    _isExporting = false;
                    return;
                }
                tables = "项目基本信息,项目设计任务";
                where = string.Format("program_no='{0}' and batch_no='{1}'", SqlValue(sbym), SqlValue(sbpc));
                // The export goes ahead if either table has at least one row for this year and
                // batch; the loop stops at the first match.
                string[] tableNames = tables.Split(new char[] { ',' });
                bool hasData = false;
                foreach (string tableName in tableNames)
                {
                    if (rbc.GetTableCount(tableName, where) > 0)
                    {
                        hasData = true;
                        break;
                    }
                }
                if (!hasData)
                {
                    ErrorShowText = "当前年度批次没有可导出的数据";
                    _isExporting = false;
                    return;
                }
            }
            // Checked last, after the data checks; GetDataExportPath may create the month folder
            // as part of this check.
            if (string.IsNullOrEmpty(GetDataExportPath()))
            {
                ErrorShowText = "请先设置数据导出路径";
                _isExporting = false;
                return;
            }
            // Opens the panel bound to FlyPanelIsOpen and forces the full-data query before the
            // export is started.
            FlyPanelIsOpen = true;
            IsMoreDataExport = true;
            Export();
        }

        /// <summary>
        /// 取消
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Cancel(Window window)
        {
            // Cancelling is ignored while an export runs, so the dialog cannot be closed in the
            // middle of it.
            if (_isExporting)
            {
                return;
            }
            _window = window;
            if (window == null)
            {
                return;
            }
            // Setting DialogResult closes the dialog and returns false to its caller.
            window.DialogResult = false;
        }

        /// <summary>
        /// 批次补足两位
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SbpcLostFocus()
        {
            // Pads the batch with leading zeros to two characters: "3" becomes "03", and "12" or
            // "123" stay unchanged. Going through the property refreshes the bound field.
            if (!string.IsNullOrEmpty(sbpc))
            {
                Sbpc = sbpc.PadLeft(2, '0');
            }
        }

        private static string SqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal: "a'b"
            // becomes "a''b". Null stays null, and string.Format then writes it as empty.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// For each entry, builds a filter, loads the template and the data, keeps only the
        /// template's columns, merges, renames fields and writes one DBF file into the folder
        /// _exportPath. It then zips the folder. It returns true on success; on failure it sets
        /// ErrorShowText and msg to failure text and returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SJTQ_Vfp(string _exportPath, ref string msg, string where = "")
        {
            try
            {
                // The parameter hides the field of the same name; both hold the same value when
                // called from ExportData.
                string DBFpath = _exportPath;
                // Standalone mode changes how ToDBF is called, enables the ndMark trimming and
                // turns off the "agreecure" rename.
                bool standardExport = GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.独立版;

                foreach (string[] arrExportTables in ExportWayTables)
                {
                    // Column roles per entry: [0] is the table name for the data query, [1] the
                    // template-schema name, [3] the DBF file name, [4] the table whose program_no
                    // and [5] the table whose batch_no is filtered. Index 2 is never read here.
                    string ExportTableName = arrExportTables[0];
                    string ExportFilename = arrExportTables[3];
                    string SQLTableNameAs = arrExportTables[1];
                    string SQLTableName = arrExportTables[4];
                    string TableWhere = arrExportTables[5];

                    StringBuilder fullwhere = new StringBuilder("");
                    if (!string.IsNullOrEmpty(SQLTableName))
                    {
                        // E.g. the standalone 课题及内容 entry gives
                        // "[ZHD_XMXX_XMLYYDGH].program_no='<year>'" and no batch clause, because
                        // its index 5 is empty.
                        fullwhere.Append(string.Format("[{0}].program_no='{1}'", SQLTableName, SqlValue(Sbym)));
                    }
                    if (!string.IsNullOrEmpty(TableWhere))
                    {
                        if (fullwhere.Length > 0)
                        {
                            fullwhere.Append(" and ");
                        }
                        // The batch value Sbpc is compared against batch_no of the table named
                        // in index 5.
                        fullwhere.Append(string.Format("[{0}].batch_no='{1}'", TableWhere, SqlValue(Sbpc)));
                    }
                    if (fullwhere.Length > 0)
                    {
                        fullwhere.Append(" and ");
                    }
                    if (!string.IsNullOrEmpty(where))
                    {
                        fullwhere.Append(" and " + where);
                    }

                    // The working folder is created on the first pass, before any DBF file is
                    // written into it.
                    if (Directory.Exists(DBFpath) == false)
                    {
                        Directory.CreateDirectory(DBFpath);
                    }
                    // The template DataSet gives the column set and table name the exported file
                    // must have; its first table also receives the merged rows.
                    DataSet queryDataSetError = query.GetDS(SQLTableNameAs);

                    DataSet queryDataSet = null;
                    if (IsMoreDataExport)
                    {
                        queryDataSet = rbc.MoreDataExportDataSet(ExportTableName, fullwhere.ToString());
                    }
                    else { queryDataSet = rbc.MoreDataExportDataSetNoAll(ExportTableName, fullwhere.ToString()); }
                    // A using block with a null resource is allowed and disposes nothing; the null
                    // check below skips the merge in that case.
                    using (queryDataSet)
                    {
                        if (queryDataSet != null 
                            && queryDataSet.Tables.Count > 0)
                        {
                            // Walks backward so RemoveAt does not shift columns that have not been
                            // checked yet: with [a,b,c] and b not in the template, i=2 keeps c,
                            // i=1 removes b, i=0 keeps a.
                            for (int i = queryDataSet.Tables[0].Columns.Count - 1; i >= 0; i--)
                            {
                                if (!queryDataSetError.Tables[0].Columns.Contains(queryDataSet.Tables[0].Columns[i].ColumnName))
                                {
                                    queryDataSet.Tables[0].Columns.RemoveAt(i);
                                }
                            }
                            // Every remark value is replaced with an empty string before the rows
                            // are merged.
                            if (queryDataSet.Tables[0].Columns.Contains("remark"))
                            {
                                foreach (DataRow drow in queryDataSet.Tables[0].Rows)
                                {
                                    drow["remark"] = ""; 
                                }
                            }
                            // DataSet.Merge matches tables by name, so renaming the table makes
                            // the rows go into the template table rather than into a new table.
                            queryDataSet.Tables[0].TableName = queryDataSetError.Tables[0].TableName;
                            queryDataSetError.Merge(queryDataSet);
                        }
                    }

                    // From here on dt is the template table holding the merged rows, and all
                    // renames work on it.
                    DataTable dt = queryDataSetError.Tables[0];
                    rbc.AddCodeByID(dt);                                                            //添加code
                    // The renames below shorten or align field names to fit dBASE's 10-character
                    // limit, e.g. "fgsgcurency" (11) becomes "fgsgcurenc" (10). Each rename
                    // applies only when the column exists and ExportTableName matches.
                    if (dt.Columns.Contains("gfjkhkzq") && ExportTableName == "SBXX")
                    {
                       dt.Columns["gfjkhkzq"].ColumnName = "gfjkjhkzq";                     //共享经费框表中是gfjkhkzq,太长了，重新定义名称
                    }
                    if (dt.Columns.Contains("sbNd") && ExportTableName == "SBXX")
                    {
                        dt.Columns["sbNd"].ColumnName = "ndMark";
                    }
                    if (dt.Columns.Contains("kybpartner") && ExportTableName == "KYINFO")
                    {
                        dt.Columns["kybpartner"].ColumnName = "kybpartpr";                     //合作单位表，字段名超出限制，修改一下
                    }
                    if (dt.Columns.Contains("fgsgcurency") && ExportTableName == "KYINFO")
                    {
                        dt.Columns["fgsgcurency"].ColumnName = "fgsgcurenc";
                    }
                    if (dt.Columns.Contains("pickPlanPo3"))
                    {
                        if (ExportTableName == "JBXX" || ExportTableName == "BGSQ")
                        {
                            dt.Columns["pickPlanPo3"].ColumnName = "pickPlPo3";
                        }
                    }
                    if (dt.Columns.Contains("pickOtherCurency"))
                    {
                        if (ExportTableName == "JBXX" || ExportTableName == "BGSQ")
                        {
                            dt.Columns["pickOtherCurency"].ColumnName = "fgsgcurenc";
                        }
                    }
                    if (!standardExport && dt.Columns.Contains("ZHD_XMXX_XMJBXX") && ExportTableName == "BGSQ")
                    {
                        dt.Columns["ZHD_XMXX_XMJBXX"].ColumnName = "agreecure";
                    }
                    if (dt.Columns.Contains("transplanfo") && ExportTableName == "KJCGZYHB")
                    {
                        dt.Columns["transplanfo"].ColumnName = "pickPlPo3";
                    }
                    if (dt.Columns.Contains("trojcarry") && ExportTableName == "KJCGZYHB")
                    {
                        dt.Columns["trojcarry"].ColumnName = "fgsgcurenc";
                    }
                    if (dt.Columns.Contains("fggovv") && ExportTableName == "FSFH")
                    {
                        dt.Columns["fggovv"].ColumnName = "pickPlPo3";
                    }
                    if (dt.Columns.Contains("fggvcurency") && ExportTableName == "FSFH")
                    {
                        dt.Columns["fggvcurency"].ColumnName = "fgsgcurenc";
                    }
                    if (dt.Columns.Contains("fgplace") && ExportTableName == "HDFSS")
                    {
                        dt.Columns["fgplace"].ColumnName = "pickPlPo3";
                    }
                    if (dt.Columns.Contains("fgothercurency") && ExportTableName == "HDFSS")
                    {
                        dt.Columns["fgothercurency"].ColumnName = "fgsgcurenc";
                    }
                    if (dt.Columns.Contains("fgothertrject") && ExportTableName == "KJHZ")
                    {
                        dt.Columns["fgothertrject"].ColumnName = "pickPlPo3";
                    }
                    if (dt.Columns.Contains("inranklimit") && ExportTableName == "KJHZ")
                    {
                        dt.Columns["inranklimit"].ColumnName = "fgsgcurenc";
                    }
                    if (dt.Columns.Contains("fgjmddcityname") && ExportTableName == "KJHZ")
                    {
                        dt.Columns["fgjmddcityname"].ColumnName = "fg_ossurr";
                    }
                    if (dt.Columns.Contains("isguefeeasminute") && ExportTableName == "IsdjxkjyqsModel")
                    {
                        dt.Columns["isguefeeasminute"].ColumnName = "pickPlPo3";
                    }
                    if (dt.Columns.Contains("fgdeptid") && ExportTableName == "IsdjxkjyqsModel")
                    {
                        dt.Columns["fgdeptid"].ColumnName = "fgsgcurenc";
                    }
                    if (dt.Columns.Contains("fgjmddunits") && ExportTableName == "IsdjxkjyqsModel")
                    {
                        dt.Columns["fgjmddunits"].ColumnName = "fg_ossurr";
                    }
                    if (dt.Columns.Contains("agreecurency") && ExportTableName == "INModel")
                    {
                        dt.Columns["agreecurency"].ColumnName = "pickPlPo3";
                    }
                    if (dt.Columns.Contains("contractname") && ExportTableName == "INModel")
                    {
                        dt.Columns["contractname"].ColumnName = "fgsgcurenc";
                    }
                    if (dt.Columns.Contains("fgsrplace") && ExportTableName == "SRYTZT")
                    {
                        dt.Columns["fgsrplace"].ColumnName = "pickPlPo3";
                    }
                    if (dt.Columns.Contains("fgsrcurency") && ExportTableName == "SRYTZT")
                    {
                        dt.Columns["fgsrcurency"].ColumnName = "fgsgcurenc";
                    }
                    if (dt.Columns.Contains("fghdplace") && ExportTableName == "HDFSSS")
                    {
                        dt.Columns["fghdplace"].ColumnName = "pickPlPo3";
                    }
                    if (dt.Columns.Contains("fghdcurency") && ExportTableName == "HDFSSS")
                    {
                        dt.Columns["fghdcurency"].ColumnName = "fgsgcurenc";
                    }
                    // String.Contains on the plain list matches any substring of "JBXX,BGSQ,KJHZ",
                    // not only the three whole names.
                    if (dt.Columns.Contains("fgpickplace") && "JBXX,BGSQ,KJHZ".Contains(ExportTableName))
                    {
                        dt.Columns["fgpickplace"].ColumnName = "fgpickpl";
                    }
                    // Same substring test against "KYINFO,FSFH"; a match drops the column instead
                    // of renaming it.
                    if (dt.Columns.Contains("ZHD_XMXX_XMSBINFO") && "KYINFO,FSFH".Contains(ExportTableName))
                    {
                        dt.Columns.Remove("ZHD_XMXX_XMSBINFO");
                    }
                    if (dt.Columns.Contains("fgzbcurency") && ExportTableName == "ZBXX")
                    {
                        dt.Columns["fgzbcurency"].ColumnName = "fgzbcuren";
                    }
                    if (dt.Columns.Contains("fgzbothcurency") && ExportTableName == "ZBXX")
                    {
                        dt.Columns["fgzbothcurency"].ColumnName = "fgzbothcur";
                    }
                    // Wrapping both sides in commas makes this a whole-name test: "WTDB" matches
                    // ",WTDB,", while "TDB" gives ",TDB,", which is not found.
                    if (",WTDB,WTDBMX,".Contains("," + ExportTableName + ","))
                    {
                        GetColumnWtdb(dt);
                    }
                    // For the two named tables, codea and codeb are renamed together to code_a and
                    // code_b.
                    if (dt.Columns.Contains("codea"))
                    {
                        if ("固体废物治理危险废物处置".Equals(ExportTableName) || "固体废物处置".Equals(ExportTableName))
                        {
                            dt.Columns["codea"].ColumnName = "code_a";
                            dt.Columns["codeb"].ColumnName = "code_b";
                        }
                    }
                    if (dt.Columns.Contains("codec"))
                    {
                        if ("大气污染治理".Equals(ExportTableName) || "大气污染".Equals(ExportTableName))
                        {
                            dt.Columns["codec"].ColumnName = "code_c";
                        }
                    }

                    // ToDBF returns the description that CreateToDBF uses; a null result skips
                    // both the file creation and the row write for this entry.
                    var dbfexportinfo = rbc.ToDBF(dt, "", standardExport, "sbNd");
                    if (dbfexportinfo != null)
                    {
                        //批量生成vfp
                        rbc.CreateToDBF(dbfexportinfo, ExportFilename, DBFpath);
                        // In standalone mode ndMark is cut to its last two characters ("12345"
                        // becomes "45") after the file has been created and before Update_vfp
                        // writes the rows.
                        if (standardExport)
                        {
                            if (dt.Columns.Contains("ndMark"))
                            {
                                foreach (DataRow drow in dt.Rows)
                                {
                                    string currentSet = drow["ndMark"].ToString();

                                    // Values of two characters or fewer, and empty values, are
                                    // left as they are.
                                    if (currentSet != "" && currentSet.Length > 2)
                                    {
                                        drow["ndMark"] = currentSet.Substring(currentSet.Length - 2);
                                    }
                                }
                            }
                        }
                        // Writes the rows of dt into the file named by index 3 in the working
                        // folder.
                        rbc.Update_vfp(dt, ExportFilename, DBFpath, "sbNd");
                    }
                }

                try
                {
                    // Packs the working folder into a .7z file next to it, with the same path plus
                    // ".7z".
                    new DeclarationDataLogic().ZipFile(DBFpath, DBFpath+ @".7z", false);
                }
                catch (Exception ex)
                {
                    // On a zip failure the working folder is deleted, the failure text is set and
                    // false is returned.
                    if (Directory.Exists(DBFpath))
                    {
                        Directory.Delete(DBFpath, true);
                    }

                    ErrorShowText = "数据匹配转换失败";
                    msg = "失败";
                    CommonFunctions.WriteExceptionLog(ex, "1");
                    return false;
                }
                finally
                {
                    // The finally block runs after both the return in the catch and a normal
                    // finish, so the working folder is removed either way and only the archive
                    // stays.
                    if (Directory.Exists(DBFpath))
                    {
                        Directory.Delete(DBFpath, true);
                    }
                }
                // Clearing the text is what makes ShowExportResult report success.
                ErrorShowText = "";
                return true;
            }
            catch (Exception ex)
            {
                // Any error in the per-table loop ends the whole export with the failure text that
                // ShowExportResult checks.
                ErrorShowText = "数据匹配转换失败";
                msg = "失败";
                CommonFunctions.WriteExceptionLog(ex, "IntelligentReportDataExportLogic_SJTQ_Vfp");
                return false;
            }
        }
        /// <summary>
        /// Renames three fields in place, each only when it is present, for tables named WTDB or
        /// WTDBMX before they are written to DBF.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetColumnWtdb(DataTable dt)
        { //修改导入闺秘中不一致的字段
            if (dt.Columns.Contains("a004"))
            {
                dt.Columns["a004"].ColumnName = "a002";
            }
            if (dt.Columns.Contains("qqwpxqk"))
            {
                dt.Columns["qqwpxqk"].ColumnName = "qkwpxqk";
            }
            if (dt.Columns.Contains("jqyfsqjf"))
            {
                dt.Columns["jqyfsqjf"].ColumnName = "job";
            }
        }
    }
}
