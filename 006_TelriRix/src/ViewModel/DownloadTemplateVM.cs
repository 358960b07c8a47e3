/*
 * Builds a download template: it resolves an export folder, queries a DataTable for the configured
 * columns, writes it to an Excel file through ExcelHelper, and then shows a lower-right notice
 * with the result. There are two paths. ConfirmExport runs backExportData, worker_DoWorkExcel,
 * exportTemplate and DataExport on a BackgroundWorker, and worker_RunWorkerCompleted then closes
 * ThisWindow. DownloadTemplate calls ExecuteDownloadTemplateLoaded and then DoDataExport, which
 * runs on a Task and sends the notice back through the dispatcher. Both paths share
 * _dgbColumsDict, SheetName, _exportDriectoryText and _exportResultText, so the columns and sheet
 * name must be set before an export starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using System.Threading.Tasks;
using ElraDor.Helper;
using ETRIMP_BusinessLogic;
using System.Data;
using ETRIMP_Common;
using WelveLio;
using ElraDor;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using ElraDor.ViewModel;
using System.Windows.Threading;
using MiroMex;
using ElraDor.WPFWindow;

namespace TelriRix.ViewModel
{
    public class DownloadTemplateVM : ObservableObject
    {
        #region 成员
        //订单所需信息列dict
        private Dictionary<string, Dictionary<string, string>> _dgbColumsDict;

        /// <summary>
        /// Set by ConfirmExport. On success, the completion handler sets its DialogResult to true,
        /// which closes a window opened with ShowDialog.
        /// </summary>
        public Window ThisWindow;
        //订单主视图导出数据进度
        private BackgroundWorker _importWorker;

        /// <summary>
        /// CancelExport sets this while the worker is busy. The completion handler then skips the
        /// notice and resets it to false.
        /// </summary>
        public bool DoWorkStop = false;

        /// <summary>
        /// 导出路径
        /// </summary>
        private string _exportDriectoryText;

        /// <summary>
        /// Holds the string returned by DataExport, or GlobalSystemParam.ErrTipsText on failure.
        /// The notices compare it with that text to choose the success or failure wording.
        /// </summary>
        private string _exportResultText;

        //申报单主视图sap数据,主键
        private Dictionary<string, string> _sAPdict;

        ExcelHelper _excelHelper = null;

        private bool _isopenflyPanel;

        //判断是否显示进度。默认不显示
        private System.Windows.Visibility _resultPic;

        //导出状态
        private string _exportStatus;

        private bool _isCloseWindow;

        private object _selectTag;

        private string _sheetName;
        #endregion

        #region 公共属性
        public string ExportDriectoryText
        {
            get { return _exportDriectoryText; }
            set { _exportDriectoryText = value; RaisePropertyChanged("ExportDriectoryText"); }
        }

        public ExcelHelper ExcelHelper
        {
            get
            {
                // The helper is built once, from whatever ExportDriectoryText holds at first
                // access. A later change of folder reaches it only if the setter replaces the
                // helper.
                if (_excelHelper == null)
                {
                    _excelHelper = new ExcelHelper(ExportDriectoryText);
                }
                return _excelHelper;
            }
            set { _excelHelper = value; }
        }
        public bool IsopenflyPanel
        {
            get { return _isopenflyPanel; }
            set { _isopenflyPanel = value; RaisePropertyChanged("IsopenflyPanel"); }
        }
        public System.Windows.Visibility ResultPic
        {
            get { return _resultPic; }
            set { _resultPic = value; RaisePropertyChanged("ResultPic"); }
        }

        public string ExportStatus
        {
            get { return _exportStatus; }
            set { _exportStatus = value; RaisePropertyChanged("ExportStatus"); }
        }

        public bool IsCloseWindow
        {
            get { return _isCloseWindow; }
            set { _isCloseWindow = value; RaisePropertyChanged("IsCloseWindow"); }
        }


        /// <summary>
        /// Each read of these command properties creates a new RelayCommand around the same method.
        /// </summary>
        public ICommand QrduBtnClick
        {
            get { return new RelayCommand<Window>(ConfirmExport); }
        }

        public RelayCommand ExportDriectoryOpen
        {
            get { return new RelayCommand(OpenDriectory); }
        }

        public ICommand btnOpenFinish
        {
            get { return new RelayCommand<Window>(Helpmsg_DialogAppClosing); }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(CancelExport); }
        }


        /// <summary>
        /// SelectTag and SheetName raise no change notification. They are only read by code in this
        /// class.
        /// </summary>
        public object SelectTag
        {
            get { return _selectTag; }
            set
            {
                _selectTag = value;
            }
        }

        public string SheetName
        {
            get { return _sheetName; }
            set { _sheetName = value; }
        }
        #endregion
        /// <summary>
        /// 类 begin，构造函数。
        /// </summary>
        public DownloadTemplateVM()
        {
            _exportDriectoryText = "";
            _sAPdict = new Dictionary<string, string>();
            // "--" is the status until DataExport sets a failure text. The default sheet name
            // matches the else branch of ExecuteDownloadTemplateLoaded.
            _exportStatus = "--";
            _sheetName = "模板";
        }

        #region 公共方法  
        /// <summary>
        /// 获取Excel文件导出路径
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            string basePath = null;
            DirectoryInfo dirInfo = null;
            string sourceAddress = null;
            DirectoryInfo sourceFolder = null;
            string exportPath = null;
            try
            {
                CommonXmlManager cm = new CommonXmlManager();
                string result = cm.GetExportPath();
                // An empty config value gives "", which both callers treat as a reason to stop
                // without exporting.
                if (string.IsNullOrEmpty(result))
                {
                    exportPath = "";
                }
                else if (result.EndsWith("\\file"))
                {
                    exportPath = result;
                }
                else if (result.EndsWith("\\"))
                {
                    // C:\data\ becomes C:\data\file, and the folder is created when it is absent.
                    sourceAddress = result + "file";
                    if (!Directory.Exists(sourceAddress))
                    {
                        sourceFolder = new DirectoryInfo(sourceAddress);
                        sourceFolder.Create();
                    }
                    exportPath = sourceAddress;
                }
                else
                {
                    // C:\data becomes C:\data\file, the same folder the trailing-backslash branch
                    // produces.
                    basePath = result + "\\file";
                    if (!Directory.Exists(basePath))
                    {
                        dirInfo = new DirectoryInfo(basePath);
                        dirInfo.Create();
                    }
                    exportPath = basePath;
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex);
                // Any failure, whether reading the config or creating the folder, returns null,
                // which callers handle like an empty path.
                return null;
            }
            return exportPath;
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 后台导出数据方法_打开 。
        /// </summary>
        private void backExportData()
        {
            // A new worker is created on each confirm and replaces the field, so CancelExport only
            // reaches the latest one.
            _importWorker = new BackgroundWorker();
            _importWorker.WorkerReportsProgress = true;
            _importWorker.WorkerSupportsCancellation = true;
            _importWorker.DoWork += new DoWorkEventHandler(worker_DoWorkExcel);
            _importWorker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            _importWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // RunWorkerCompleted is raised on the synchronization context that was current here,
            // the UI thread when this starts from a command.
            _importWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 后台执行数据导出_打开。
        /// DoWork事件，此处为主要的工作代码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void worker_DoWorkExcel(object sender, DoWorkEventArgs e)
        {
            // This loads only when ExecuteDownloadTemplateLoaded has not already filled the dictionary. A
            // dictionary filled there, possibly with a column removed, is used as it is.
            if (_dgbColumsDict == null)
            {
                _dgbColumsDict = new BatchModifying().LoadDataBgdColumns();
            }

            // exportTemplate catches its own exceptions, so the completion handler never sees an
            // error from this work.
            exportTemplate();

        }

        /// <summary>
        /// 后台报告进度。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// 后台工作完成
        /// RunWorkerCompleted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On the cancel path, CancelExport has already closed the window, so no notice is
            // shown and DialogResult is left alone.
            if (!DoWorkStop)
            {
                // After an export this holds the written file's path or the error text.
                // OpenDriectory relies on that when it checks for ".xls".
                ExportDriectoryText = _exportResultText;

                WinLowerRightMsg msgwin = new WinLowerRightMsg(true);

                LowerRightMsgViewModel viewModel = (LowerRightMsgViewModel)msgwin.DataContext;

                // Clicking the notice's explain link runs OpenDriectory on the resulting path.
                viewModel.ExplainCommand = ExportDriectoryOpen;
                viewModel.ExplainText = ExportDriectoryText;
                viewModel.Text = _exportResultText == GlobalSystemParam.ErrTipsText ? "下载模板失败" : "下载模板成功";
                viewModel.Title = "友情提醒";
                viewModel.ShowState = ShowState.Normal;

                msgwin.Show();

                ThisWindow.DialogResult = true;
            }

            // Reset so that a later export shows its notice again.
            DoWorkStop = false;

        }
        #region 导出excel



        /// <summary>
        /// 执行导出下载模板方法 。
        /// </summary>

        private void exportTemplate()
        {
            try
            {
                DataTable dt = new CustomerDeclarationQuery().GetDownloadTemplate(_dgbColumsDict);

                // The query has already finished by this point, so cancelling only skips the file
                // write. _exportResultText keeps its previous value, which the completion handler
                // ignores.
                if (_importWorker.CancellationPending)
                {
                    _importWorker.Dispose();
                }
                else
                {
                    _exportResultText = DataExport(dt, SheetName);
                }
            }
            catch (System.Exception ex)
            {
                // After an exception here, _exportResultText holds the error tips text, and the
                // completion handler still runs.
                CommonFunctions.WriteExceptionLog(ex, SheetName + "下载模板数据时出现了问题");
                _exportResultText = GlobalSystemParam.ErrTipsText;
            }
        }



        public string DataExport(DataTable exporTable, string sheetName)
        {
            try
            {


                // Its return value becomes _exportResultText. A failure inside is caught below, so
                // exportTemplate's own catch handles only query errors.
                return ExcelHelper.DataInvoiceOutput(exporTable, sheetName, true, _dgbColumsDict, null, new List<string> { "2.LEGEND" }, null);

            }
            catch (System.Exception ex)
            {
                ResultPic = System.Windows.Visibility.Collapsed;
                ExportStatus = "下载模板失败";
                Console.WriteLine(ex);
                // The error text doubles as a marker that both notices compare against.
                return GlobalSystemParam.ErrTipsText;
            }
        }

        #endregion

        /// <summary>
        /// 导出主要逻辑
        /// </summary>
        public void DoDataExport()
        {
            string path;
            path = GetDataExportPath();
            // Follows the same rule as ConfirmExport: a null or empty path ends the call with no
            // notice.
            if (String.IsNullOrEmpty(path))
            {
                return;
            }

            // Written to the field without notification and before ExcelHelper is first read, so a
            // helper created during this export takes this folder.
            _exportDriectoryText = path;
            Task webGetTask = Task.Factory.StartNew(() =>
            {
                // Unlike worker_DoWorkExcel, there is no lazy column load here, so _dgbColumsDict
                // must already be filled, as DownloadTemplate ensures.
                DataTable dt = new CustomerDeclarationQuery().GetDownloadTemplate(_dgbColumsDict);

                _exportResultText = (DataExport(dt, SheetName));


            });
            // The continuation runs whether or not the task failed. A failed task logs its
            // exception and shows a failure notice.
            webGetTask.ContinueWith(t =>
            {
                // Exceptions from the query alone reach this point, because DataExport catches its
                // own.
                if (t.IsFaulted)
                {
                    CommonFunctions.WriteExceptionLog(t.Exception, SheetName + "下载模板数据时出现了问题");
                    _exportResultText = GlobalSystemParam.ErrTipsText;
                }
                // The continuation runs off the UI thread, so the window is created through the
                // dispatcher. Invoke blocks until the UI thread has run it.
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    ExportDriectoryText = _exportResultText;

                    WinLowerRightMsg msgwin = new WinLowerRightMsg(true);

                    LowerRightMsgViewModel viewModel = (LowerRightMsgViewModel)msgwin.DataContext;

                    viewModel.ExplainCommand = ExportDriectoryOpen;
                    viewModel.ExplainText = ExportDriectoryText;
                    viewModel.Text = _exportResultText == GlobalSystemParam.ErrTipsText ? "下载模板失败" : "下载模板成功";
                    viewModel.Title = "友情提醒";
                    viewModel.ShowState = ShowState.Normal;

                    msgwin.Show();
                    // This path holds no window reference, so it signals closing through this
                    // notifying property instead of DialogResult.
                    IsCloseWindow = true;
                }, new object[0]);
            });

        }
        #endregion
        #region 命令方法
        /// <summary>
        /// 下载模板命令方法。
        /// </summary>
        public void DownloadTemplate()
        {
            // Loading the columns and sheet name first is what gives DoDataExport a filled
            // dictionary.
            ExecuteDownloadTemplateLoaded();
            DoDataExport();
        }

        /// <summary>
        /// 打开模板下载窗口时: the columns and the sheet name for the opener's tag; the export itself runs
        /// on 下载 (QrduBtnClick).
        /// </summary>
        public void ExecuteDownloadTemplateLoaded()
        {
            // The dictionary is reloaded on every call, so a column removed on an earlier call is
            // back before the check below.
            _dgbColumsDict = new BatchModifying().LoadDataBgdColumns();
            // It is compared by its string form against this exact text, and any other value,
            // or none (the Y-declaration and checklist openers set no tag), downloads the template.
            if (Convert.ToString(SelectTag).Equals("下载SAP原始TAX询价表数据"))
            {
                if (_dgbColumsDict.ContainsKey("受益所有人是否一致"))
                {
                    _dgbColumsDict.Remove("受益所有人是否一致");
                }

                SheetName = "sheet1";
            }
            else
            {
                SheetName = "模板";
            }
        }
        /// <summary>
        /// 进入导出文件 。
        /// </summary>
        private void OpenDriectory()
        {
            // A folder path or the error text does nothing here. Any path containing ".xls",
            // ".xlsx" included, is opened.
            if (ExportDriectoryText.Contains(".xls"))
            {
                ExcelHelper.OpenExcelFiles(ExportDriectoryText);
            }
        }

        /// <summary>
        /// 导出关闭窗口命令方法 。
        /// </summary>
        /// <param name="obj"></param>
        private static void Helpmsg_DialogAppClosing(object obj)
        {
            // The argument is cast to Window, so a non-null value of another type throws.
            if (obj != null)
            {
                ((Window)obj).DialogResult = false;
            }
        }

        /// <summary>
        /// 确认导出命令方法 。
        /// </summary>
        /// <param name="controlBox"></param>
        private void ConfirmExport(Window controlBox)
        {
            string path = GetDataExportPath();
            if (String.IsNullOrEmpty(path))
            {
                return;
            }
            _exportDriectoryText = path;
            // The window the completion closes (worker_RunWorkerCompleted reads ThisWindow).
            ThisWindow = controlBox;
            backExportData();
        }

        /// <summary>
        /// 导出取消命令方法 。
        /// </summary>
        /// <param name="controlBox"></param>
        private void CancelExport(Window controlBox)
        {

            // The field is null until the first confirm has started a worker.
            if (_importWorker != null)
            {
                if (_importWorker.IsBusy)
                {
                    // CancelAsync only raises CancellationPending, which exportTemplate checks
                    // once, after the query.
                    _importWorker.CancelAsync();
                    // Makes the completion handler skip the notice and the DialogResult on a
                    // window that is already closing.
                    DoWorkStop = true;
                }
            }
            if (controlBox != null)
            {
                controlBox.DialogResult = false;
                controlBox.Close();
            }


        }
        #endregion
    }
}
