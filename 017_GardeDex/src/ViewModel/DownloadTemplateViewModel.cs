/*
 * Builds an Excel template whose columns come from configured field captions and comments, and
 * writes it to an export folder read from configuration. DownloadTemplate calls DoDataExport,
 * which resolves the folder with GetDataExportPath and fills masterDictionary from the
 * non-nullable entries of customDictionary. A thread-pool task then builds an empty DataTable with
 * one column per entry and passes it to DataExport, and a continuation opens the flyout.
 * QrduBtnClick takes a parallel BackgroundWorker path, where Task reuses whatever masterDictionary
 * already holds. The DataExport result or error text lands in ExportDriectoryText, which
 * ExportDriectoryOpen hands to ExcelHelper. CancelCommand and WorkerCompleted share DoWorkStop to
 * keep the flyout closed after a cancel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Input;
using ETRIMP_Common;
using WelveLio;
using ElraDor.Helper;

namespace GardeDex.ViewModel
{
    /// <summary>
    /// 导出模板数据的配置
    /// </summary>
    public class DownloadTemplateViewModel : ObservableObject
    {
        /// <summary>
        /// 自定义的字典表
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> customDictionary;

        /// <summary>
        /// Created anew on each QrduBtnClick. CancelCommand reads it to cancel, and Task disposes
        /// it when cancellation is pending.
        /// </summary>
        private BackgroundWorker worker;

        /// <summary>
        /// 取消后台工作的标志
        /// </summary>
        public bool DoWorkStop = false;
         
        /// <summary>
        /// Holds the export folder before an export and the DataExport result after it.
        /// DoDataExport and QrduBtnClick write this field directly, without a change notification,
        /// so that a lazily created ExcelHelper is built with the folder.
        /// </summary>
        private String exportDriectoryText = "";

        /// <summary>
        /// 所有配置的列名以及列的描述
        /// </summary>
        Dictionary<string, string> masterDictionary = new Dictionary<string, string>();

        /// <summary>
        /// 全局变量
        /// </summary>
        private ExcelHelper excelHelper = null;
        

        /// <summary>
        /// EDIMP导出的方法
        /// </summary>
        public void DownloadTemplate()
        {
            // Returns before the export finishes; completion shows up only as IsopenflyPanel
            // becoming true.
            this.DoDataExport();
        }


        /// <summary>
        /// 文本框格子
        /// </summary>
        public String ExportDriectoryText
        {
            get
            {
                return this.exportDriectoryText;
            }

            set 
            {
                this.exportDriectoryText = value;
                RaisePropertyChanged("ExportDriectoryText");
            }
        }

        /// <summary>
        /// excel传过来的全局变量名
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get 
            {
                if (excelHelper == null)
                {
                    // Created once, from the path at first access. Later changes to
                    // ExportDriectoryText do not reach an existing instance unless the setter
                    // replaces it.
                    excelHelper = new ExcelHelper(this.ExportDriectoryText);
                }
                return excelHelper; 
            }
            set { excelHelper = value; }
        }



        /// <summary>
        /// 控制滑出flyout
        /// </summary>
        private bool isopenflyPanel = false;

        /// <summary>
        /// 控制滑出flyout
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

        /// <summary>
        /// 复选框的显示和隐藏
        /// </summary>
        private Visibility resultPic = System.Windows.Visibility.Visible;
        public Visibility ResultPic
        {
            get
            {
                return this.resultPic;
            }
            set
            {
                this.resultPic = value;
                RaisePropertyChanged("ResultPic");//进度条显示的提示
            }
        }
        /// <summary>
        /// 导出提示的变量
        /// </summary>
        private String exportStatus = "正在导出中，请稍等";
        public String ExportStatus
        {
            get
            {
                return this.exportStatus;
            }

            set
            {
                this.exportStatus = value;
                RaisePropertyChanged("ExportStatus");
            }
        }

        /// <summary>
        /// 取消下载是否关闭页面
        /// </summary>
        private bool isCloseWindow = false;
        public bool IsCloseWindow
        {
            get
            {
                return this.isCloseWindow;
            }

            set
            {
                this.isCloseWindow = value;
                RaisePropertyChanged("IsCloseWindow");
            }
        }

        /// <summary>
        /// 获取EDImP导出路径
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            try
            {
                var cm = new CommonXmlManager();
                // An empty setting returns an empty string, and any exception returns null. Both
                // callers test IsNullOrEmpty, so either result silently skips the export.
                var contents = cm.GetExportPath();
                if (!string.IsNullOrEmpty(contents))
                {
                    // A value already ending in a backslash is returned as is, without checking
                    // that the folder exists.
                    if (contents.EndsWith("\\"))
                    {
                        return contents;
                    }
                    else if (contents.EndsWith("\\\\"))
                    {
                        var path = contents + "ED_IMP_Excel\\";
                        var directory = new System.IO.DirectoryInfo(path);
                        if (!System.IO.Directory.Exists(path))
                            directory.Create();
                        return path;
                    }
                    else
                    {
                        // Otherwise a trailing backslash is appended and the folder is created if
                        // absent, e.g. C:\Out becomes C:\Out\.
                        var path = contents + "\\";
                        var directory = new System.IO.DirectoryInfo(path);
                        if (!System.IO.Directory.Exists(path))
                            directory.Create();
                        return path;
                    }
                }
                else
                    return "";
            }
            catch (Exception ei)
            {
                Console.WriteLine(ei);
                return null;
            }
        }


        /// <summary>
        /// 启动一个worker实例开启线程
        /// </summary>
        private void BgWorker()
        {
            // Handlers are attached to this new worker only, so a worker from an earlier click
            // keeps its own handlers and is not reused.
            this.worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(DoWork);//worker.DoWork表示需要完成的工作
            worker.ProgressChanged += new ProgressChangedEventHandler(WorkProgressChanged);//报告进度
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerCompleted);
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// 做事情的函数，实际工作的一个委托。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Blocks the worker thread until the UI dispatcher runs an empty delegate, then runs
            // Task on the worker thread.
            Application.Current.Dispatcher.Invoke(new Action(delegate { }));
            Task();
        }

        /// <summary>
        /// Worker报告进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Worker完成时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after Task ends. A cancel has set DoWorkStop, so the flyout stays closed and
            // the flag is reset for the next run; otherwise the flyout opens, including when
            // DataExport returned its error text.
            if (DoWorkStop)
            {
                DoWorkStop = false;
            }
            else 
            {
                this.IsopenflyPanel = true;
            }
        }

        /// <summary>
        /// 处理方式
        /// </summary>
        private void Task()
        {
            DataTable exporTable;
            string sheetName = "导出EDI平台模板";
            Dictionary<string, string> dicCommet;
            // Columns come only from masterDictionary as it stands. This path does not fill it
            // from customDictionary, so the table has no columns unless DoDataExport filled it
            // earlier on this instance.
            exporTable = new DataTable();
            //遍历dictionary得到列名以及备注
            if (masterDictionary != null && masterDictionary.Count > 0)
            {
                foreach (var item in masterDictionary)
                {
                    DataColumn column = new DataColumn();
                    column.ColumnName = item.Key;
                    column.Caption = item.Value;
                    exporTable.Columns.Add(column);
                }
            }
            // Cancellation is checked once, after the columns are built. A cancel arriving later
            // does not stop DataExport.
            if (this.worker.CancellationPending)
            {
                this.worker.Dispose();
            }
            else if (exporTable != null)
            {
                // These notes omit the BaseLength and CustomLength2 entries that DoDataExport
                // adds.
                dicCommet = new Dictionary<string, string>();
                //表头的一级和二级的说明
                dicCommet.Add("Chinese", "注意红色标题的要求");
                dicCommet.Add("LineNumber", "行号用来说明该SKU在这票采购订单里面所发生的行数");
                dicCommet.Add("IsNullable", "是");
                //导出成功，打开界面Excel
                this.ExportDriectoryText = DataExport(exporTable, sheetName, dicCommet);
            }
        }

        /// <summary>
        /// EDI导出文件的方法
        /// </summary>
        /// <param name="exporTable">所要导出的数据</param>
        /// <param name="sheetName">工作表名称</param>
        /// <param name="dicCommet">要导出的Dictionary</param>
        /// <returns></returns>
        public string DataExport(System.Data.DataTable exporTable, string sheetName, Dictionary<string, string> dicCommet)
        {
            try
            {
                // Runs on whichever background thread called DataExport, and the caller stores the
                // returned value in ExportDriectoryText.
                return ExcelHelper.DataInvoiceOutput(exporTable, sheetName, true, customDictionary, null, null, dicCommet);
            }
            catch(Exception ex)
            {
                // On failure the checkbox visuals collapse and the status text changes.
                // GlobalSystemParam.ErrTipsText is returned, so it becomes ExportDriectoryText in
                // place of a path.
                ResultPic = System.Windows.Visibility.Collapsed;
                ExportStatus = "导出数据时发生错误!";
                Console.WriteLine(ex);
                return GlobalSystemParam.ErrTipsText;
            }
        }

        /// <summary>
        /// 执行导出功能
        /// </summary>
        public void DoDataExport()
        {
            // A null or empty path ends the method without starting a task, so the flyout never
            // opens.
            string path = GetDataExportPath();
            if (!string.IsNullOrEmpty(path))
            {
                this.exportDriectoryText = path;
                var task = System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        DataTable exporTable;
                        string sheetName = "导出EDI平台模板";
                        Dictionary<string, string> dicCommet;
                        exporTable = new DataTable();
                        if (customDictionary != null)
                        {
                            // Only entries whose IsNullable value equals 否 become columns. Each
                            // selected entry must carry Caption and Comment keys, or the indexer
                            // throws inside the task.
                            var dicList = from dic in this.customDictionary.Values
                                          where dic.ContainsKey("IsNullable")
                                          where dic["IsNullable"].Equals("否")
                                          select dic;
                            foreach (var item in dicList)
                            {
                                // masterDictionary is not cleared between runs. Captions must be
                                // unique and not already present, since Add throws on a repeated
                                // key and faults the task before DataExport.
                                this.masterDictionary.Add(item["Caption"].ToString(), item["Comment"].ToString());
                            }
                        }
                        //遍历dictionary得到列名以及备注
                        if (masterDictionary != null && masterDictionary.Count > 0)
                        {
                            // Each entry becomes one column, with the key as ColumnName and the
                            // comment as Caption. The table holds no rows, only the header layout.
                            foreach (var item in masterDictionary)
                            {
                                DataColumn column = new DataColumn();
                                column.ColumnName = item.Key;
                                column.Caption = item.Value;
                                exporTable.Columns.Add(column);
                            }
                        }
                        dicCommet = new Dictionary<string, string>();
                        //表头的一级和二级的说明
                        dicCommet.Add("Chinese", "注意红色标题的要求");
                        dicCommet.Add("LineNumber", "行号用来说明该SKU在这票采购订单里面所发生的行数");
                        dicCommet.Add("IsNullable", "是");
                        // Both lengths are passed as the text 6 in the same note dictionary as the
                        // header remarks.
                        dicCommet.Add("BaseLength", "6");
                        dicCommet.Add("CustomLength2", "6");
                        this.ExportDriectoryText = DataExport(exporTable, sheetName, dicCommet);
                    });
                //导出完成后再执行
                task.ContinueWith(a=> { this.IsopenflyPanel = true; });
            }
        }

        /// <summary>
        /// ED点击时触发的事件
        /// </summary>
        public ICommand QrduBtnClick
        {
            get
            {
                // Each read of the property builds a new command. The Window argument is not used.
                return new RelayCommand<Window>((t) =>
                    {
                        string path = GetDataExportPath();
                        if (!string.IsNullOrEmpty(path))
                        {
                            this.exportDriectoryText = path;
                            this.BgWorker();
                        }
                    }
                );
            }
        }

        /// <summary>
        /// ED打开路径
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        // Opens only when the stored text contains ED_IMP_Excel; any other value,
                        // such as an empty string, does nothing.
                        if (this.ExportDriectoryText.Contains("ED_IMP_Excel"))
                        {
                            this.ExcelHelper.OpenExcelFiles(this.ExportDriectoryText);
                        }
                    }
                );
            }
        }
        /// <summary>
        /// 取消勾选
        /// </summary>
        public ICommand btnOpenFinish
        {
            get
            {
                return new RelayCommand<Window>((t) =>
                    {
                        if (t != null)
                        {
                            // Setting DialogResult closes a window shown with ShowDialog. WPF
                            // throws InvalidOperationException for a window not shown as a dialog.
                            t.DialogResult = false;
                        }
                    }
                );
            }
        }
        /// <summary>
        /// 取消窗口
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>((t) =>
                    {
                        // CancelAsync only raises CancellationPending, which Task reads once.
                        // DoWorkStop is set here on the UI thread before WorkerCompleted can run
                        // there, so the flyout stays closed. Tasks started by DoDataExport are not
                        // affected, and the window closes whether or not a worker was running.
                        if (this.worker != null)
                        {
                            if (worker.IsBusy)
                            {
                                worker.CancelAsync();
                                this.DoWorkStop = true;
                            }
                        }
                        if (t != null)
                        {
                            t.Close();
                        }
                    }
                );
            }

        }

        /// <summary>
        /// 构造函数初始化
        /// </summary>
        public DownloadTemplateViewModel()
        {
        }
    }
}
