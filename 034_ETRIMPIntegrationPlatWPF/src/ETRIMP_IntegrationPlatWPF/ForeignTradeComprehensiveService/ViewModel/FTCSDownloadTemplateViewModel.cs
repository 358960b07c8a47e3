/*
 * Builds a one-row Excel template for whichever of the two template kinds is selected and writes
 * it under an export folder, then reports the outcome in a lower-right pop-up. PzglbBtnOk checks
 * the input, resolves the folder through GetDataExportPath and starts BackGroundDo. The worker
 * runs ContractInformationClassification, which fills excelColumns and rowheadExcelCols through
 * LoadExcelColumns, builds a DataTable and hands it to DataExport. When the worker finishes,
 * worker_RunWorkerCompleted resets the state and shows AddErrorDataToMsg on the UI dispatcher.
 * PzglbBtnClose cancels a running worker and sets DoWorkStop, so the completion handler skips all
 * status updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.ViewModel;
using EvmeBex;
using WelveLio;
using DradaZo;
using System.Data;
using ElraDor.WPFWindow;
using System.Windows;
using System.Collections.ObjectModel;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    public class FTCSDownloadTemplateViewModel : ObservableObject
    {
        /// <summary>
        /// Outer dictionary as returned by LoadEntitiesDictionary; each inner dictionary holds
        /// fields such as MSGCODE, MSGDESC and EXCELCOLNAME, and the whole set is passed to
        /// DataInvoiceOutput as header data.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> rowheadExcelCols;
        protected readonly IntelligentBussinessInformationCheckScore _bizCheckScoreLogic;

        /// <summary>
        /// A new worker is created for each download in BackGroundDo; it stays null until the first
        /// download, which is why PzglbBtnClose checks it for null.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// Set by PzglbBtnClose when it cancels a running worker; worker_RunWorkerCompleted reads
        /// it, resets it to false and returns at once.
        /// </summary>
        public bool DoWorkStop = false;

        /// <summary>
        /// Excel列头（代码与名称）
        /// </summary>
        private Dictionary<string, string> excelColumns;

        /// <summary>
        /// 是否正在下载
        /// </summary>
        private bool isWorking;

        #region PropertyBinding

        private ObservableCollection<string> cbxDbfcodeSource;

        /// <summary>
        /// 下载模板来源
        /// </summary>
        public ObservableCollection<string> CbxDbfcodeSource
        {
            get { return cbxDbfcodeSource; }
            set
            {
                cbxDbfcodeSource = value;
                RaisePropertyChanged("CbxDbfcodeSource");
            }
        }



        private string cbxDbfcodeValue;

        /// <summary>
        /// 选中的模板大类
        /// </summary>
        public string CbxDbfcodeValue
        {
            get { return cbxDbfcodeValue; }
            set
            {
                cbxDbfcodeValue = value;
                this.RaisePropertyChanged("CbxDbfcodeValue");
            }
        }

        /// <summary>
        /// 可疑信息数
        /// </summary>
        private string numDoubtfulPoint;

        public string NumDoubtfulPoint
        {
            get { return numDoubtfulPoint; }
            set
            {
                numDoubtfulPoint = value;
                this.RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        /// <summary>
        /// 数据消息提示加载区域图片显示
        /// </summary>
        private Visibility lbViewVisibility;

        /// <summary>
        /// Made visible when the OK command runs with no template chosen.
        /// </summary>
        public Visibility LbViewVisibility
        {
            get { return lbViewVisibility; }

            set { this.lbViewVisibility = value; RaisePropertyChanged("LbViewVisibility"); }
        }

        /// <summary>
        /// 进度条
        /// </summary>
        private Visibility progressBarVisibility;

        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }

            set { this.progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }

        private ExcelHelper excelHelper;

        public ExcelHelper ExcelHelper
        {
            // Created lazily with the ExportDriectoryText value current at first access; later
            // changes to that text do not rebuild the helper unless the setter replaces it.
            get { return excelHelper ?? (excelHelper = new ExcelHelper(this.ExportDriectoryText)); }
            set { excelHelper = value; }
        }

        /// <summary>
        /// 是否展开
        /// </summary>
        private bool isopenflyPanel;

        public bool IsopenflyPanel
        {
            get { return isopenflyPanel; }
            set { this.isopenflyPanel = value; RaisePropertyChanged("IsopenflyPanel"); }
        }

        /// <summary>
        /// 导出路径
        /// </summary>
        private string exportDriectoryText;
        /// <summary>
        /// First holds the resolved export folder, then the value returned by DataExport or the
        /// error tips text; AddErrorDataToMsg shows it and opens it.
        /// </summary>
        public string ExportDriectoryText
        {
            get { return exportDriectoryText; }
            set { this.exportDriectoryText = value; RaisePropertyChanged("ExportDriectoryText"); }
        }

        /// <summary>
        /// 进度条后结果图标
        /// </summary>
        private Visibility humburgerMenuSuccess;
        /// <summary>
        /// Collapsed when the export fails, either in DataExport or through an error reported to
        /// the completion handler.
        /// </summary>
        public Visibility ResultPic
        {
            get { return humburgerMenuSuccess; }
            set { this.humburgerMenuSuccess = value; RaisePropertyChanged("ResultPic"); }
        }

        /// <summary>
        /// 下载状态
        /// </summary>
        private string _downloadStatus;
        /// <summary>
        /// An empty value marks a failed download; AddErrorDataToMsg checks for exactly "" to
        /// choose its failure text.
        /// </summary>
        public string DownloadStatus
        {
            get { return _downloadStatus; }
            set { _downloadStatus = value; RaisePropertyChanged("DownloadStatus"); }
        }

        private bool _IsCloseWindow;

        /// <summary>
        /// Set to true once the result pop-up has been shown.
        /// </summary>
        public bool IsCloseWindow
        {
            get { return _IsCloseWindow; }
            set { _IsCloseWindow = value; RaisePropertyChanged("IsCloseWindow"); }
        }

        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public FTCSDownloadTemplateViewModel()
        {
            this._bizCheckScoreLogic = new IntelligentBussinessInformationCheckScore();
            this.CbxDbfcodeSource = new ObservableCollection<string>()
            {
                "信保模板",
                "涉税模板"
            };
            // Starting with no selection means OK only shows the hint until the user picks a
            // template.
            this.CbxDbfcodeValue = "";
            this.NumDoubtfulPoint = "";
            this.ProgressBarVisibility = Visibility.Hidden;
            this.LbViewVisibility = Visibility.Hidden;
            this.excelColumns = new Dictionary<string, string>();
            this.ExportDriectoryText = "";
            this.DownloadStatus = "出口导执模板：";
        }
        /// <summary>
        /// 确定下载
        /// </summary>
        public ICommand PzglbBtnOk
        {
            get
            {
                // Checks run in this order: a template must be chosen, the export folder must
                // resolve to a non-empty path, and no download may already be running; isWorking
                // is set before the worker starts and cleared in worker_RunWorkerCompleted.
                return new RelayCommand<System.Windows.Window>(parameter =>
                {
                    if (string.IsNullOrEmpty(this.CbxDbfcodeValue))
                    {
                        this.LbViewVisibility = Visibility.Visible;
                        return;
                    }

                    this.ProgressBarVisibility = Visibility.Visible;

                    // GetDataExportPath returns "" when no path is configured and null when it
                    // throws; both stop here. As a side effect it also sets ExportDriectoryText.
                    if (string.IsNullOrEmpty(this.GetDataExportPath()))
                    {
                        return;
                    }

                    if (this.isWorking)
                    {
                        return;
                    }

                    this.isWorking = true;
                    BackGroundDo();
                });
            }
        }

        /// <summary>
        /// 取消下载
        /// </summary>
        public ICommand PzglbBtnClose
        {
            get
            {
                return new RelayCommand<Window>(parameter =>
                {
                    // CancelAsync only requests cancellation; the work checks CancellationPending
                    // once, after the table is built and before the export.
                    if (this.worker != null && this.worker.IsBusy)
                    {
                        this.worker.CancelAsync();
                        this.DoWorkStop = true;
                    }

                    if (parameter != null)
                    {
                        // Setting DialogResult on a window shown as a dialog closes it.
                        parameter.DialogResult = false;
                    }
                });
            }
        }

        /// <summary>
        /// 完成后关闭窗口
        /// </summary>
        public ICommand btnOpenFinish
        {
            get
            {
                return new RelayCommand<Window>(parameter =>
                {
                    if (parameter != null)
                    {
                        parameter.DialogResult = false;
                    }
                });
            }
        }
        /// <summary>
        /// 选择导出路径
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Opens the target only when the text contains that folder-name substring; any
                    // other text does nothing.
                    if (ExportDriectoryText.Contains("风险预警文档"))
                    {
                        this.ExcelHelper.OpenExcelFiles(this.ExportDriectoryText);
                    }
                });
            }
        }
        
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(parameter =>
                {
                    if (parameter != null)
                    {
                        parameter.DialogResult = false;
                    }
                });
            }
        }

        /// <summary>
        /// Runs on the worker thread. The selected template picks the query rule and sheet name:
        /// 信保模板 uses rule "15", 涉税模板 uses "ALL". Any other value leaves sheetName empty and
        /// excelColumns unchanged, since only LoadExcelColumns clears it.
        /// </summary>
        private void ContractInformationClassification()
        {
            //获取选中的业务类型
            string sheetName = "";

            if ("信保模板" == this.CbxDbfcodeValue)
            {
                this.LoadExcelColumns("15");
                sheetName = "03风险分级指标";
            }
            else if ("涉税模板" == this.CbxDbfcodeValue)
            {
                this.LoadExcelColumns("ALL");
                sheetName = "03风险分级指标-全量_原型";
            }

            DataTable dataTable = new DataTable();

            // Each column takes its code as ColumnName and its description as Caption; if no
            // columns were loaded, an empty table is exported.
            if (this.excelColumns != null && this.excelColumns.Count != 0)
            {
                // 设置表字段名
                foreach (KeyValuePair<string, string> item in this.excelColumns)
                {
                    DataColumn dataColumn = new DataColumn();
                    dataColumn.ColumnName = item.Key;
                    dataColumn.Caption = item.Value;
                    dataTable.Columns.Add(dataColumn);
                }

                // A single blank row is added by writing to a named column; the DataRow indexer
                // throws if that column is absent, and the exception reaches the completion
                // handler as e.Error.
                if ("涉税模板".Equals(this.CbxDbfcodeValue))
                {
                    DataRow dataRow = dataTable.NewRow();
                    dataRow["TXT"] = "";
                    dataTable.Rows.Add(dataRow);
                }
                else if ("信保模板".Equals(this.CbxDbfcodeValue))
                {
                    // DataColumnCollection.Remove(string) throws when the name is missing, so
                    // TOTALPRINTAMOUNT must be among the loaded columns; the empty-named column is
                    // removed only after a Contains check.
                    dataTable.Columns.Remove("TOTALPRINTAMOUNT");
                    if (dataTable.Columns.Contains("")) dataTable.Columns.Remove("");
                    DataRow dataRow = dataTable.NewRow();
                    dataRow["TEXT"] = "";
                    dataTable.Rows.Add(dataRow);
                }
            }

            // This is the only cancellation point; returning here leaves ExportDriectoryText at
            // the folder path.
            if (this.worker.CancellationPending)
            {
                this.worker.Dispose();
                return;
            }

            // 导出excel
            this.ExportDriectoryText = this.DataExport(dataTable, sheetName);
        }

        /// <summary>
        /// Returns whatever DataInvoiceOutput returns. On an exception it logs the error, collapses
        /// ResultPic, empties DownloadStatus (which later marks the download as failed) and returns
        /// the error tips text.
        /// </summary>
        public string DataExport(DataTable exporTable, string sheetName)
        {
            try
            {
                return this.ExcelHelper.DataInvoiceOutput(exporTable, sheetName, true, this.rowheadExcelCols, null, null, null);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex,
                    "FTCSDownloadTemplateViewModel.cs-6");
                ResultPic = Visibility.Collapsed;
                DownloadStatus = "";
                return GlobalSystemParam.ErrTipsText;
            }
        }

        /// <summary>
        /// Rebuilds excelColumns from scratch. A null or empty lookup leaves it empty. The INDX key
        /// is dropped afterwards, and Dictionary.Remove does nothing if that key is absent.
        /// </summary>
        private void LoadExcelColumns(string queryRule)
        {
            #region 读取信息提示表
            this.excelColumns.Clear();
            this.rowheadExcelCols = this._bizCheckScoreLogic.LoadEntitiesDictionary(queryRule, "MSGDESC");
            if (this.rowheadExcelCols == null || this.rowheadExcelCols.Count == 0)
            {
                return;
            }

            // Only entries whose EXCELCOLNAME is exactly "Y" are kept, mapping MSGCODE to MSGDESC.
            // A missing MSGCODE or MSGDESC key throws KeyNotFoundException, and a duplicate
            // MSGCODE makes Add throw.
            foreach (var item in this.rowheadExcelCols.Values.Where(c => c.ContainsKey("EXCELCOLNAME") && c["EXCELCOLNAME"].Equals("Y")))
            {
                this.excelColumns.Add(item["MSGCODE"], item["MSGDESC"]);
            }

            this.excelColumns.Remove("INDX");
            #endregion
        }

        /// <summary>
        /// 获取導出路徑
        /// </summary>
        public string GetDataExportPath()
        {
            // Returns the folder the export will use. That is "" when none is configured and null
            // on any exception.
            string pathDetected;
            DirectoryInfo directoryInfo;
            try
            {
                var commonXmlManager = new CommonXmlManager();
                string path = commonXmlManager.GetExportPath();
                if (string.IsNullOrEmpty(path))
                {
                    return "";
                }

                // A path already ending in the folder name is used as is, without checking or
                // creating it. Otherwise the name is appended: "D:\exports\" becomes
                // "D:\exports\上传导出", and "D:\exports" becomes "D:\exports上传导出".
                if (path.EndsWith("上传导出"))
                {
                    this.ExportDriectoryText = path;
                    pathDetected = path;
                }
                else if (path.EndsWith("\\"))
                {
                    string savePath = path + "上传导出";
                    // The directory is created only when it does not exist yet.
                    if (!Directory.Exists(savePath))
                    {
                        directoryInfo = new DirectoryInfo(savePath);
                        directoryInfo.Create();
                    }
                    this.ExportDriectoryText = savePath;
                    pathDetected = savePath;
                }
                else
                {
                    string savePath = path + "上传导出";
                    if (!Directory.Exists(savePath))
                    {
                        directoryInfo = new DirectoryInfo(savePath);
                        directoryInfo.Create();
                    }
                    this.ExportDriectoryText = savePath;
                    pathDetected = savePath;
                }
            }
            catch (Exception ex)
            {
                // Returning null makes the OK command stop before starting the worker.
                CommonFunctions.WriteExceptionLog(ex, "FTCSDownloadTemplateViewModel.cs-10");
                pathDetected = null;
            }

            return pathDetected;
        }

        private void BackGroundDo()
        {
            // Each run gets its own worker with its own handlers, so handlers from an earlier run
            // are not attached to it.
            this.worker = new BackgroundWorker();

            // 定义该后台进程是否反馈进度
            this.worker.WorkerReportsProgress = true;
            // 设置该后台进程支持异步取消
            this.worker.WorkerSupportsCancellation = true;
            // 事件处理函数。如果使用控件操作，需要传当前线程
            this.worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            this.worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            this.worker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ////执行具体的后台处理过程
            Application.Current.Dispatcher.Invoke(new Action(() => { }));
            this.ContractInformationClassification();
        }

        private void worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            //// 属性更新改变是 后台分配到主线程来运行进度的改变
        }

        /// <summary>
        /// Runs after the work ends, including when it threw. A cancelled run returns before any
        /// status change or pop-up.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            ////完成的时候执行
            if (this.DoWorkStop)
            {
                this.DoWorkStop = false;
                return;
            }

            // e.Error carries exceptions thrown outside DataExport's try block, such as a missing
            // TXT or TEXT column.
            if (e.Error != null)
            {
                CommonFunctions.WriteExceptionLog(e.Error, "FTCSDownloadTemplateViewModel.cs-6");
                ResultPic = Visibility.Collapsed;
                DownloadStatus = "";
                this.ExportDriectoryText = GlobalSystemParam.ErrTipsText;
            }

            this.IsopenflyPanel = true;
            ProgressBarVisibility = Visibility.Collapsed;
            this.isWorking = false;
            // The pop-up window is created and shown on the UI thread through the dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(AddErrorDataToMsg));
        }

        private void AddErrorDataToMsg()
        {
            WinLowerRightMsg winLowerRightMsg = new WinLowerRightMsg(true);
            LowerRightMsgViewModel msgViewModel = (LowerRightMsgViewModel)winLowerRightMsg.DataContext;
            msgViewModel.Title = "";
            // Failure shows a fixed message in explain state with clicking disabled; success
            // leaves the text empty.
            if ("".Equals(this.DownloadStatus))
            {
                msgViewModel.Text = "文档下载失败";
                msgViewModel.IsEnableClick = false;
                msgViewModel.ShowState = ShowState.Explain;
            }
            else
            {
                msgViewModel.Text = "";
            }

            msgViewModel.ExplainText = this.ExportDriectoryText;
            // The lambda reads ExportDriectoryText when clicked, so it opens whatever path or text
            // the property holds at that time.
            msgViewModel.ExplainCommand = new RelayCommand(() => this.ExcelHelper.OpenExcelFiles(this.ExportDriectoryText));
            winLowerRightMsg.Show();
            this.IsCloseWindow = true;
        }
    }
}
