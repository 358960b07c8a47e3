/*
 * Builds an Excel template of column headers and saves it in a 数据 folder under the configured
 * export path, so the user can then open the file. Two routes lead to the export. The confirm
 * command runs ThreadGenerate on a BackgroundWorker, using the headers already in TableHeaderName.
 * DownloadTemplate runs TaskGenerate on a Task, which first adds the customDictionary entries
 * marked IsTemplateColumn "1". Each route resolves the folder through GetDataExportPath before
 * starting, builds a DataTable with one column per header, passes it to DataExport, stores the
 * returned string in ExportDriectoryText and then opens the preview panel, unless the cancel
 * command has set DoWorkStop on the worker route.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using WelveLio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Entities;
using ETRIMP_InterfaceClassLibraryLogic;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel
{
    public partial class DownloadTemplateViewModel : ObservableObject
    {
        #region 变量
        /// <summary>
        /// 模板的表头 和对应的注释
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> customDictionary;

        /// <summary>
        /// InitBackgroundWorker creates a new worker on each confirm. The cancel command checks
        /// IsBusy on it, and ThreadGenerate reads its cancellation flag.
        /// </summary>
        private BackgroundWorker bgw;
        /// <summary>
        /// The cancel command sets this while the worker runs. Bgw_RunWorkerCompleted clears it and
        /// then leaves the preview panel closed.
        /// </summary>
        public bool DoWorkStop;

        /// <summary>
        /// 数据导出路径
        /// </summary>
        private string exportPath;

        /// <summary>
        /// 需要导出的表头数据
        /// </summary>
        private Dictionary<string, string> TableHeaderName;

        /// <summary>
        /// ExcelHelper
        /// </summary>
        private ExcelHelper excelHelper;

        /// <summary>
        /// 控制预览面板
        /// </summary>
        private bool isopenflyPanel;

        /// <summary>
        /// 进度条
        /// </summary>
        private Visibility resultPic;

        /// <summary>
        /// 导出状态
        /// </summary>
        private string exportStatus;
        private bool isCloseWindow;
        #endregion 变量

        public ICommand QrduBtnClick
        {
            get
            {
                // Each read builds a new command. The bound window is passed to QrduBtn_Click,
                // which does not use it.
                return new RelayCommand<Window>(QrduBtn_Click);
            }
        }
        /// <summary>
        /// 模板地址
        /// </summary>
        public string ExportDriectoryText
        {
            get { return exportPath; }
            set
            {
                exportPath = value;
                RaisePropertyChanged("ExportDriectoryText");
            }
        }

        public ICommand ExportDriectoryOpen
        {
            get
            {
                return new RelayCommand(ExportDriectoryComBox_Click);
            }
        }

        /// <summary>
        /// excel帮助类
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                // The helper is built on first read with whatever ExportDriectoryText holds at
                // that moment. Changing the path later does not reach a helper that already
                // exists. Both export routes set exportPath before DataExport first reads this.
                if (excelHelper == null) { excelHelper = new ExcelHelper(ExportDriectoryText); }
                return excelHelper;
            }
            set { excelHelper = value; }
        }


        #region 是否开启预览面板
        /// <summary>
        /// 是否开启预览面板
        /// </summary>
        public bool IsopenflyPanel
        {
            get
            {
                return isopenflyPanel;
            }
            set
            {
                isopenflyPanel = value;
                RaisePropertyChanged("IsopenflyPanel");
            }
        }
        #endregion

        #region 进度条是否显示
        /// <summary>
        /// 进度条是否显示
        /// </summary>
        public Visibility ResultPic
        {
            get
            {
                return resultPic;
            }
            set
            {
                resultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }
        #endregion

        #region 导出状态 
        /// <summary>
        /// 导出状态
        /// </summary>
        public string ExportStatus
        {
            get
            {
                return exportStatus;
            }
            set
            {
                exportStatus = value;
                RaisePropertyChanged("ExportStatus");
            }
        }
        #endregion

        /// <summary>
        /// 关闭弹窗
        /// </summary>
        public bool IsCloseWindow
        {
            get { return isCloseWindow; }
            set
            {
                isCloseWindow = value;
                RaisePropertyChanged("IsCloseWindow");
            }
        }

        #region GetDataExportPath 获取数据导出路径
        /// <summary>
        /// 获取数据导出路径
        /// </summary>
        public string GetDataExportPath()
        {
            // Returns "" when no path is configured and null when resolving or creating the folder
            // throws; otherwise the path ends in 数据. Callers continue only for a non-empty result.
            string dataPath = null;
            try
            {
                //获取路径
                string path = new CommonXmlManager().GetExportPath();
                //判断路径是否为空
                if (string.IsNullOrEmpty(path))
                {
                    dataPath = "";
                }
                else if (path.EndsWith("\\数据"))
                {
                    // A path that already ends in \数据 is returned as is, without checking that the
                    // folder exists.
                    dataPath = path;
                }
                else if (path.EndsWith("\\"))
                {
                    // With a trailing separator only the folder name is added: "C:\Out\" becomes
                    // "C:\Out\数据", which is created if missing.
                    var driectoryPath = path + "数据";
                    DirectoryInfo directory = new DirectoryInfo(driectoryPath);
                    if (!Directory.Exists(driectoryPath))
                    {
                        directory.Create();
                        dataPath = driectoryPath;
                    }
                    else
                    {
                        dataPath = driectoryPath;
                    }
                }
                else
                {
                    // Without a trailing separator one is added: "C:\Out" becomes "C:\Out\数据",
                    // which is created if missing.
                    var driectoryPath = path + "\\数据";
                    DirectoryInfo directory = new DirectoryInfo(driectoryPath);
                    if (!Directory.Exists(driectoryPath))
                    {
                        directory.Create();
                        dataPath = driectoryPath;
                    }
                    else
                    {
                        dataPath = driectoryPath;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                dataPath = null;
            }

            return dataPath;
        }
        #endregion

        private void InitBackgroundWorker()
        {
            bgw = new BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;
            bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);
            bgw.ProgressChanged += new ProgressChangedEventHandler(Bgw_ProgressChanged);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bgw_RunWorkerCompleted);
            // Bgw_DoWork runs on a pool thread. The completion handler is raised back on the UI
            // thread that called this method.
            bgw.RunWorkerAsync();
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The empty action is sent synchronously, so the worker waits here until the UI thread
            // reaches it in its queue.
            Application.Current.Dispatcher.Invoke(new Action(() => { }), new object[0]);
            ThreadGenerate();
        }

        private void Bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancel made during the run ends up here: the flag is reset for the next run and
            // the preview panel stays closed.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }
            IsopenflyPanel = true;
        }

        /// <summary>
        /// Uses TableHeaderName as it stands. Unlike TaskGenerate, it adds nothing from
        /// customDictionary.
        /// </summary>
        private void ThreadGenerate()
        {
            var sheetName = "模板";
            DataTable TableExport = new DataTable();
            Dictionary<string, string> dicCommet = null;
            if (TableHeaderName != null && TableHeaderName.Count != 0)
            {
                foreach (var item in TableHeaderName)
                {
                    DataColumn er = new DataColumn();
                    er.ColumnName = item.Key;
                    er.Caption = item.Value;
                    TableExport.Columns.Add(er);
                }
            }
            // Cancellation is checked only once, after the columns are built and before the
            // export. A cancel that arrives during DataExport does not stop the export.
            if (bgw.CancellationPending)
            {
                bgw.Dispose();
                return;
            }

            // Notes for three header names, passed to the Excel writer together with
            // customDictionary.
            dicCommet = new Dictionary<string, string>();
            dicCommet.Add("数据类型(1.色谱.2.光谱.3.指纹.M.混样(格式:色谱C1/ 光谱S1/ 指纹F1)", "非空项目 列表类型 填入色谱C1:C2/ 光谱S1/ 指纹F1 多个分样,输入分隔符输入:");
            dicCommet.Add("分析单元", "非空项目 色谱只取标样 选择值:[同检测场站]");
            dicCommet.Add("灌装站", "非空项目 列表类型 选择值:[同检测场站]");

            // This assignment is made from the worker thread. The returned string (a file path, or
            // the error text from DataExport) replaces the folder path.
            ExportDriectoryText = DataExport(TableExport, sheetName, dicCommet);
        }

        private void TaskGenerate()
        {
            var sheetName = "模板";
            DataTable TableExport = new DataTable();
            Dictionary<string, string> dicCommet = null;
            if (customDictionary != null)
            {
                //筛选需要导出的表头
                foreach (var item in customDictionary.Values.Where(b => b.ContainsKey("IsTemplateColumn")).Where(b => b["IsTemplateColumn"].Equals("1")))
                {
                    // Keys come from ColumnName. Dictionary.Add throws on a key that is already
                    // present, which ends the task before any export.
                    TableHeaderName.Add(item["ColumnName"].ToString(), item["ColumnText"].ToString());
                }
            }
            // Column names are the header keys and the captions are their texts. With no headers,
            // the table has no columns but is still exported.
            if (TableHeaderName != null && TableHeaderName.Count != 0)
            {
                foreach (var item in TableHeaderName)
                {
                    DataColumn er = new DataColumn();
                    er.ColumnName = item.Key;
                    er.Caption = item.Value;
                    TableExport.Columns.Add(er);
                }
            }

            dicCommet = new Dictionary<string, string>();
            dicCommet.Add("数据类型(1.色谱.2.光谱.3.指纹.M.混样(格式:色谱C1/ 光谱S1/ 指纹F1)", "非空项目 列表类型 填入色谱C1:C2/ 光谱S1/ 指纹F1 多个分样,输入分隔符输入:");
            dicCommet.Add("分析单元", "非空项目 色谱只取标样 选择值:[同检测场站]");
            dicCommet.Add("灌装站", "非空项目 列表类型 选择值:[同检测场站]");

            ExportDriectoryText = DataExport(TableExport, sheetName, dicCommet);
        }

        /// <summary>
        /// 模板下载
        /// </summary>
        public void DownloadTemplate()
        {
            DoDataExport();
        }

        /// <summary>
        /// Returns what DataInvoiceOutput returns. On any exception it hides the progress
        /// indicator, sets the status to failed and returns GlobalSystemParam.ErrTipsText instead.
        /// </summary>
        public string DataExport(DataTable exporTable, string sheetName, Dictionary<string, string> dicCommet)
        {
            try
            {
                return ExcelHelper.DataInvoiceOutput(exporTable, sheetName, true, customDictionary, null, null, dicCommet);
            }
            catch (Exception ex)
            {
                ResultPic = Visibility.Collapsed;
                ExportStatus = "导出失败";
                Console.WriteLine(ex);
                return GlobalSystemParam.ErrTipsText;
            }
        }

        public void DoDataExport()
        {
            var dataExportPath = GetDataExportPath();
            //判断是否存在相应的路径
            if (!string.IsNullOrEmpty(dataExportPath))
            {
                exportPath = dataExportPath;
                // The export runs on a pool thread, so DownloadTemplate returns before the file is
                // written.
                Task myTask = Task.Factory.StartNew(() => { TaskGenerate(); });
                // The continuation runs whether TaskGenerate finished or threw, so the preview
                // panel opens in both cases.
                myTask.ContinueWith(DataControlGenerat);
            }
        }
        #region DataControlGenerat 任务生成协同线程结束后操作
        /// <summary>
        /// 任务生成协同线程结束后操作
        /// </summary>
        /// <param name="t"></param>
        private void DataControlGenerat(Task t)
        {
            // Runs on a pool thread from the task's continuation, so the change notification is
            // raised there.
            IsopenflyPanel = true;

        }
        #endregion

        public ICommand btnOpenFinish
        {
            get
            {
                // Setting DialogResult closes a window that was opened with ShowDialog. A null
                // window is ignored.
                return new RelayCommand<Window>(e =>
                {
                    if (e != null)
                    {
                        e.DialogResult = false;
                    }
                });

            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(CancelCommand_Click);
            }
        }

        #region QrduBtn_Click 确定按钮事件
        /// <summary>
        /// 确定按钮事件
        /// </summary>
        /// <param name="w"></param>
        private void QrduBtn_Click(Window w)
        {
            // If no export folder can be resolved, the confirm does nothing and shows no message.
            var dataExportPath = GetDataExportPath();
            //判断是否存在相应的路径
            if (!string.IsNullOrEmpty(dataExportPath))
            {
                exportPath = dataExportPath;
                InitBackgroundWorker();
            }
            else
            {
                return;
            }
        }
        #endregion

        #region ExportDriectoryComBox_Click 打开导出的Excel文件
        /// <summary>
        /// 打开导出的Excel文件
        /// </summary>
        private void ExportDriectoryComBox_Click()
        {
            // Only text containing ".xls" is treated as a file to open, so the initial empty text
            // or a folder path opens nothing.
            if (ExportDriectoryText.Contains(".xls"))
            {
                ExcelHelper.OpenExcelFiles(ExportDriectoryText);
            }
        }
        #endregion

        #region 窗体关闭事件
        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="w"></param>
        private void CancelCommand_Click(Window w)
        {
            // Cancellation is requested only while a worker is running; the window closes in
            // either case.
            if (bgw != null && bgw.IsBusy)
            {
                bgw.CancelAsync();
                DoWorkStop = true;
            }
            if (w != null)
            {
                w.Close();
            }
        }
        #endregion

        public DownloadTemplateViewModel()
        {
            // Because the path starts empty, ExportDriectoryComBox_Click does nothing until an
            // export has stored a file path.
            this.ExportDriectoryText = "";
            // The dictionary is created before the call below, which receives this instance.
            this.TableHeaderName = new Dictionary<string, string>();
            this.ExportStatus = "准备导出";
            GetAllTableHeaderName(this);
        }
    }
}
