/*
 * Turns one chosen set of records into an exported file and reports the outcome to the user from
 * the export dialog. There are two paths. If WPF_DataExport has stored a callback, QrduBtnClick
 * runs DataExportKp: it makes a timestamped folder, runs the callback on a task, and shows the
 * result on the dispatcher. Otherwise QrduBtnClick resolves a dated folder and runs DataExport on
 * a BackgroundWorker; DataExport converts the collection matching CurrentEntityType through the
 * TempTable column layout and hands it to ExcelHelper. Both paths show a lower-right notice and
 * close ThisWindow with DialogResult true, and isFirst limits each instance to one run.
 */
using ETRIMP_Common;
using SeldaLix;
using WelveLio;
using Entities;
using Entities.InvoiceEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// 数据导出模块
    /// </summary>
    public class ExportViewModel : ElraDor.Helper.ObservableObject
    {
        #region 私有变量

        /// <summary>
        /// This is the window that both completion paths close with DialogResult true, so it must
        /// be assigned through ThisWindow before an export finishes. It is separate from
        /// ExportWindow and its aliases.
        /// </summary>
        private System.Windows.Window _thisWindow = null;
        /// <summary>
        /// Only DataExportSUBThread creates this worker, and DataExport reads CancellationPending
        /// on it, so DataExport is meant to run as this worker's DoWork.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bckgWorker;
        // 是否已执行过导出
        private bool isFirst;
        // 导出回调
        private Func<string, bool> callBackFun;
        // 导出完成后继续执行
        private Action callBackContinue;

        #endregion

        #region 公共属性

        //增值税
        public ObservableCollection<VatInvoice> VatInvoiceCollection { get; set; }
        //消费税
        public ObservableCollection<ConsumptionTaxInvoice> ConsumptionTaxInvoicCollection { get; set; }
        //出口发票
        public ObservableCollection<OutwardInvoice> OutwardInvoiceCollection { get; set; }
        //分批单
        public ObservableCollection<BatchDocumentsInvoice> BatchDocumentsCollection { get; set; }
        //代理商品
        public ObservableCollection<cmcode_fp> CmcodeCollection { get; set; }
        //代理客户
        public ObservableCollection<fkdw_fp> FkdwCollection { get; set; }
        //供货商
        public ObservableCollection<Entities.ParentClass> GhsCollection { get; set; }
        //发票查询
        public ObservableCollection<Entities.InvoiceEntities.Selected> ImportTazCollection { get; set; }
        /// <summary>
        /// This list is passed as it is for both 发票查询 and 自制发票 exports, while most observable
        /// collections are copied with ToList first.
        /// </summary>
        public List<Entities.InvoiceEntities.Selected> CkbgdFpCollection { get; set; }
        //临时列
        public DataTable TempTable { get; set; }
        /// <summary>
        /// DataExport passes this mapping unchanged to ExcelHelper.DataOutput, and nothing else
        /// here reads it.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _xml;
        public Dictionary<string, Dictionary<string, string>> EntityXml
        {
            get
            {
                return _xml;
            }
            set
            {
                _xml = value;
            }
        }
        /// <summary>
        /// The helper is built on first access from the value tempDataExportPath holds at that
        /// moment. In the worker path GetDataExportPath has already stored the dated folder there,
        /// and later accesses reuse the same instance.
        /// </summary>
        private ExcelHelper _excelHelper;
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (_excelHelper == null)
                {
                    _excelHelper = new ExcelHelper(tempDataExportPath);
                }
                return _excelHelper;
            }
            set
            {
                _excelHelper = value;
            }
        }


        // 未填写项 的数量
        private string _NumDoubtfulPoint;
        /// <summary>
        /// WPF_DataExport fills this with the count of items still to fill in, for example 3 gives
        /// "需要注意的待填项:3个".
        /// </summary>
        public string NumDoubtfulPoint
        {
            get
            {
                return _NumDoubtfulPoint;
            }
            set
            {
                _NumDoubtfulPoint = value;
                RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        // 抛出面板是否打开
        private bool _FlyPanelIsOpen;
        /// <summary>
        /// Both completion paths set this to true just before showing the notice window.
        /// </summary>
        public bool FlyPanelIsOpen
        {
            get
            {
                return _FlyPanelIsOpen;
            }
            set
            {
                _FlyPanelIsOpen = value;
                RaisePropertyChanged("FlyPanelIsOpen");
            }
        }

        // 导出路径
        private string _ExportDriectoryText;
        /// <summary>
        /// In the callback path this holds the timestamped folder given to the callback and opened
        /// in Explorer. In the worker path the completion handler overwrites it with DataExport's
        /// result.
        /// </summary>
        public string ExportDriectoryText
        {
            get
            {
                return _ExportDriectoryText;
            }
            set
            {
                _ExportDriectoryText = value;
                RaisePropertyChanged("ExportDriectoryText");
            }
        }

        //当前实体类型
        public TheCurrentEntityType CurrentEntityType { get; set; }

        // the hub sets the selected-count text and the dialog window it opened
        public string SelectedCountInfo { get; set; }

        /// <summary>
        /// CurrentWindow and Owner both read and write this property. The export paths never close
        /// it; they close ThisWindow.
        /// </summary>
        public Window ExportWindow { get; set; }

        // the guidance lists set them under these names
        public TheCurrentEntityType TheCurrentEntityType { get { return CurrentEntityType; } set { CurrentEntityType = value; } }

        /// <summary>
        /// Title, TitleCount and SelectedCountText all store into SelectedCountInfo, so whichever
        /// caller sets it last wins.
        /// </summary>
        public string Title { get { return SelectedCountInfo; } set { SelectedCountInfo = value; } }

        public string TitleCount { get { return SelectedCountInfo; } set { SelectedCountInfo = value; } }

        // the red-letter query tab sets the count text and the offered columns under these names
        public string SelectedCountText { get { return SelectedCountInfo; } set { SelectedCountInfo = value; } }

        /// <summary>
        /// SelectTable writes through SetExportColumn and exportDataTable writes directly, but both
        /// end in TempTable, which DataExport passes to ToDesignateTable as the column layout.
        /// </summary>
        public DataTable SelectTable { get { return TempTable; } set { SetExportColumn(value); } }

        public DataTable exportDataTable { get { return TempTable; } set { TempTable = value; } }

        public Window CurrentWindow { get { return ExportWindow; } set { ExportWindow = value; } }

        public Window Owner { get { return ExportWindow; } set { ExportWindow = value; } }

        /// <summary>
        /// Only records the entity type; DataExport's switch later uses it to pick a collection.
        /// </summary>
        public void Init(TheCurrentEntityType entityType)
        {
            CurrentEntityType = entityType;
        }

        public void SetExportColumn(DataTable columns)
        {
            TempTable = columns;
        }

        //成功
        private Visibility _ResultPic;
        /// <summary>
        /// DataExport's catch collapses this when an export fails.
        /// </summary>
        public Visibility ResultPic
        {
            get
            {
                return _ResultPic;
            }
            set
            {
                _ResultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }
        //导出状态
        private string _ExportStatus;
        public string ExportStatus
        {
            get
            {
                return _ExportStatus;
            }
            set
            {
                _ExportStatus = value;
                RaisePropertyChanged("ExportStatus");
            }
        }

        //导出按钮加载
        private bool _IsEnableClick;
        /// <summary>
        /// Starts true from the constructor, and DataExport's catch turns it false on failure.
        /// </summary>
        public bool IsEnableClick
        {
            get
            {
                return _IsEnableClick;
            }
            set
            {
                _IsEnableClick = value;
                RaisePropertyChanged("IsEnableClick");
            }
        }

        // 父窗口
        public System.Windows.Window ThisWindow
        {
            get
            {
                return _thisWindow;
            }
            set
            {
                _thisWindow = value;
            }
        }
        #endregion

        #region 获取导出路径

        /// <summary>
        /// Builds today's folder under the configured root. With root "C:\Out" the result is
        /// "C:\Out\" followed by today's yyyyMMdd; with root "C:\Out\" no second backslash is
        /// added; a root already ending in "\" plus today's date is returned unchanged. It creates
        /// the folder if needed and stores the result in tempDataExportPath. An empty configuration
        /// returns "" and an exception returns null, and QrduBtnClick treats both as no export.
        /// </summary>
        public string GetDataExportPath()
        {
            try
            {
                string StrDataExportPath = (new ETRIMP_Common.CommonXmlManager()).GetExportPath();//默认导出路径
                string DateTimeNow = null;
                string DataExportFilePath = null;//目标文件导出路径

                // 如果导出路径为空
                if (string.IsNullOrEmpty(StrDataExportPath))
                {
                    return "";
                }
                // The leading backslash makes the EndsWith test match only a whole final segment
                // equal to today's date, not a name that merely ends in those digits.
                DateTimeNow = "\\" + DateTime.Now.ToString("yyyyMMdd");
                // 已经是当天的目录
                if (StrDataExportPath.EndsWith(DateTimeNow))
                {
                    tempDataExportPath = StrDataExportPath;
                    return StrDataExportPath;
                }
                if (StrDataExportPath.EndsWith("\\"))
                {
                    DataExportFilePath = StrDataExportPath + DateTime.Now.ToString("yyyyMMdd");
                }
                else
                {
                    DataExportFilePath = StrDataExportPath + DateTimeNow;
                }
                if (!Directory.Exists(DataExportFilePath))
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(DataExportFilePath);
                    directoryInfo.Create();
                }
                tempDataExportPath = DataExportFilePath;
                return DataExportFilePath;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// DoWork runs DataExport off the UI thread. BackgroundWorker raises RunWorkerCompleted
        /// through the synchronization context captured at RunWorkerAsync, so when the command
        /// starts it, the notice and dialog code run on the UI thread.
        /// </summary>
        private void DataExportSUBThread()
        {
            bckgWorker = new System.ComponentModel.BackgroundWorker();
            bckgWorker.WorkerReportsProgress = true;
            bckgWorker.WorkerSupportsCancellation = true;
            bckgWorker.DoWork +=
                new System.ComponentModel.DoWorkEventHandler(bckgWorker_DoWork);
            bckgWorker.ProgressChanged +=
                new System.ComponentModel.ProgressChangedEventHandler(bckgWorker_ProgressChanged);
            bckgWorker.RunWorkerCompleted +=
                new System.ComponentModel.RunWorkerCompletedEventHandler(bckgWorker_RunWorkerCompleted);
            bckgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// //导出异步执行【大】
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bckgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // 根据不同类型载入不同的数据
            tempDataExportPath = DataExport();
        }

        private void bckgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// An empty string from DataExport means the worker saw cancellation, so no notice appears
        /// and the dialog stays open. Any other result, including the error text from DataExport's
        /// catch, becomes the folder text. The failure notice is chosen by comparing ExportStatus
        /// with the value that catch assigns.
        /// </summary>
        private void bckgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // 导出被取消时不提示
            if (tempDataExportPath != "")
            {
                FlyPanelIsOpen = true;
                ExportDriectoryText = tempDataExportPath;
                ElraDor.WPFWindow.WinLowerRightMsg flyPanel = new ElraDor.WPFWindow.WinLowerRightMsg(true); // 为了覆盖
                ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).Title = "提示";
                if ("导出失败".Equals(ExportStatus))
                {
                    ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).Text = "导出失败";
                    ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).IsEnableClick = false;
                    ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).ShowState = ElraDor.ViewModel.ShowState.Error;
                }
                else
                {
                    ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).Text = "导出成功";
                }
                ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).ExplainText = tempDataExportPath;
                // 目录打开函数
                ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).ExplainCommand = new ElraDor.Helper.RelayCommand(new Action(() =>
                {
                    // The path is read when the link is clicked, so it is whatever DataExport
                    // returned.
                    ExcelHelper.OpenExcelFiles(tempDataExportPath);
                }));
                flyPanel.Show();
                // The dialog closes with true only after the notice is shown.
                this._thisWindow.DialogResult = true;
            }
        }

        /// <summary>
        /// The constructor replaces this null with "". After that it holds the dated folder from
        /// GetDataExportPath and then the string DataExport returns.
        /// </summary>
        private string tempDataExportPath = null;

        /// <summary>
        /// Converts the collection that matches CurrentEntityType into a DataTable shaped by
        /// TempTable, then writes it through ExcelHelper.DataOutput and returns that call's result.
        /// It returns "" if cancellation was requested, null for a type the switch does not list,
        /// and a global message text if any step throws.
        /// </summary>
        public string DataExport()
        {
            try
            {
                DataTable exportData = new DataTable();

                #region 主要收集数据的方法

                // 进口税单 passes ImportTazCollection without copying it; 发票查询 and 自制发票 share
                // CkbgdFpCollection.
                switch (CurrentEntityType)
                {
                    // 执行特殊导出
                    case TheCurrentEntityType.增值税发票:
                        exportData = new InvoiceBizLogic().ToDesignateTable<Entities.InvoiceEntities.VatInvoice>(VatInvoiceCollection.ToList(), TempTable);
                        #region 改变发票类型
                        // Rewrites the invoice type column only when it exists. A cell equal to
                        // "特殊发票" becomes "SHTB", and every other value, for example "普通发票" or an
                        // empty cell, becomes "VAT".
                        if (exportData.Columns.Contains("发票类型"))
                        {
                            foreach (DataRow row in exportData.Rows)
                            {
                                if (row["发票类型"].Equals("特殊发票"))
                                {
                                    row["发票类型"] = "SHTB";
                                }
                                else
                                {
                                    row["发票类型"] = "VAT";
                                }
                            }
                        }
                        #endregion
                        break;
                    case TheCurrentEntityType.消费税票:
                        exportData = new InvoiceBizLogic().ToDesignateTable<Entities.InvoiceEntities.ConsumptionTaxInvoice>(ConsumptionTaxInvoicCollection.ToList(), TempTable);
                        break;
                    case TheCurrentEntityType.出口发票:
                        exportData = new InvoiceBizLogic().ToDesignateTable<Entities.InvoiceEntities.OutwardInvoice>(OutwardInvoiceCollection.ToList(), TempTable);
                        break;
                    case TheCurrentEntityType.进货分批单:
                        exportData = new InvoiceBizLogic().ToDesignateTable<Entities.InvoiceEntities.BatchDocumentsInvoice>(BatchDocumentsCollection.ToList(), TempTable);
                        break;
                    case TheCurrentEntityType.商品信息:
                        exportData = new InvoiceBizLogic().ToDesignateTable<Entities.InvoiceEntities.cmcode_fp>(CmcodeCollection.ToList(), TempTable);
                        break;
                    case TheCurrentEntityType.客户信息:
                        exportData = new InvoiceBizLogic().ToDesignateTable<Entities.InvoiceEntities.fkdw_fp>(FkdwCollection.ToList(), TempTable);
                        break;
                    case TheCurrentEntityType.发票查询:
                        exportData = new InvoiceBizLogic().ToDesignateTable<Entities.InvoiceEntities.Selected>(CkbgdFpCollection, TempTable);
                        break;
                    case TheCurrentEntityType.自制发票:
                        exportData = new InvoiceBizLogic().ToDesignateTable<Entities.InvoiceEntities.Selected>(CkbgdFpCollection, TempTable);
                        break;
                    case TheCurrentEntityType.供货商信息:
                        exportData = new InvoiceBizLogic().ToDesignateTable<Entities.ParentClass>(GhsCollection.ToList(), TempTable);
                        break;
                    case TheCurrentEntityType.进口税单:
                        exportData = new InvoiceBizLogic().ToDesignateTable<Entities.InvoiceEntities.Selected>(ImportTazCollection, TempTable);
                        break;
                    default:
                        return null;
                }
                // Cancellation is checked only after the whole table is built, so a cancel request
                // during conversion still waits for it. Returning "" here is what makes the
                // completion handler skip the notice.
                if (bckgWorker.CancellationPending)
                {
                    bckgWorker.Dispose();
                    return "";
                }
                #endregion
                // The returned string becomes tempDataExportPath and the text shown in the success
                // notice.
                return ExcelHelper.DataOutput(exportData, "导出", true, _xml, null, null, null);
            }
            catch (Exception ex)
            {
                // Marks the UI as failed. The "导出失败" status is the exact string the completion
                // handler compares against to pick the error notice.
                ResultPic = System.Windows.Visibility.Collapsed;
                IsEnableClick = false;
                ExportStatus = "导出失败";
                CommonFunctions.WriteExceptionLog(ex, "数据导出");
                // The choice between the two global texts rests only on the exception message
                // containing "out of memory".
                if (ex.Message.Contains("out of memory"))//导出出现内存溢出时会被执行
                {
                    return ETRIMP_Common.GlobalSystemParam.ExportOutOfMemoryTest;
                }
                return ETRIMP_Common.GlobalSystemParam.ErrTipsText;
            }
        }

        /// <summary>
        /// 设置导出回调
        /// </summary>
        /// <param name="count"></param>
        /// <param name="exportFun"></param>
        /// <param name="continueAct"></param>
        public void WPF_DataExport(int count, Func<string, bool> exportFun, Action continueAct)
        {
            // A non-null export callback switches QrduBtnClick to DataExportKp instead of the
            // worker path. The continue action runs after the callback finishes.
            this.callBackFun = exportFun;
            this.callBackContinue = continueAct;
            this.NumDoubtfulPoint = string.Format("需要注意的待填项:{0}个", count);
        }

        /// <summary>
        /// 单据数据导出
        /// </summary>
        public void DataExportKp()
        {
            try
            {
                bool isSuccese;
                // 自动生成导出路径
                ExportDriectoryText = GetDrivePath();
                // Both lambdas capture this local. The task writes it, and the continuation reads
                // it only after the task has ended.
                isSuccese = false;

                // 开线程执行导出任务
                Task.Factory.StartNew(new Action(() =>
                {
                    // The callback gets the new folder, and its return value chooses the success
                    // or failure notice. If it throws, the task faults, isSuccese stays false, and
                    // the continuation still runs, because ContinueWith without options fires on
                    // any completion.
                    isSuccese = callBackFun(ExportDriectoryText);
                })).ContinueWith(task => System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Dispatcher.Invoke moves this part onto the UI thread, which the notice
                    // window and DialogResult need.
                    FlyPanelIsOpen = true;
                    ElraDor.WPFWindow.WinLowerRightMsg flyPanel = new ElraDor.WPFWindow.WinLowerRightMsg(true);
                    ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).Title = "提示";
                    if (isSuccese)
                    {
                        ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).Text = "导出成功";
                    }
                    else
                    {
                        ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).Text = "导出失败";
                        ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).IsEnableClick = false;
                        ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).ShowState = ElraDor.ViewModel.ShowState.Error;
                    }
                    ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).ExplainText = ExportDriectoryText;
                    ((ElraDor.ViewModel.LowerRightMsgViewModel)(flyPanel.DataContext)).ExplainCommand = new ElraDor.Helper.RelayCommand(() =>
                    {
                        // Unlike the worker path, the link here opens the folder itself in
                        // Explorer.
                        System.Diagnostics.Process.Start("explorer", ExportDriectoryText);//打开导出文件夹
                    });
                    // The continue action runs on the UI thread before the notice is shown, on
                    // both success and failure.
                    if (callBackContinue != null)
                    {
                        callBackContinue();
                    }
                    flyPanel.Show();
                    this._thisWindow.DialogResult = true;
                }), new object[0]));
            }
            catch (Exception ex)
            {
                // This catch covers only the synchronous part, GetDrivePath and StartNew; errors
                // inside the task reach the continuation instead. Either way the dialog is closed.
                CommonFunctions.WriteExceptionLog(ex, "数据导出-单据数据导出");
                //关闭弹窗
                this._thisWindow.DialogResult = true;
            }
        }

        /// <summary>
        /// 自动生成导出路径
        /// </summary>
        /// <returns></returns>
        private string GetDrivePath()
        {
            // Gives each run its own folder by joining the date and time with no separator. At
            // 14:05:09 under root "C:\Out" the folder is "C:\Out\" followed by yyyyMMdd and then
            // "140509". There is no try here, so an empty configured path makes Substring throw
            // into DataExportKp's catch.
            string StrDataExportPath = (new ETRIMP_Common.CommonXmlManager()).GetExportPath();//默认导出路径
            string separator;
            if (StrDataExportPath.Substring(StrDataExportPath.Length - 1, 1) == "\\")
            {
                separator = string.Empty;
            }
            else
            {
                separator = "\\";
            }
            string ExportDriectoryText = string.Format("{0}{1}{2}", StrDataExportPath + separator, DateTime.Now.ToString("yyyyMMdd"), DateTime.Now.ToString("HHmmss"));
            if (!Directory.Exists(ExportDriectoryText))
            {
                Directory.CreateDirectory(ExportDriectoryText);
            }
            return ExportDriectoryText;
        }

        #endregion

        #region 列举导出命令

        // 直接导出
        public ICommand QrduBtnClick
        {
            // Each read returns a new command object. They all share isFirst, so the guard still
            // holds across them.
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    try
                    {
                        // isFirst is set before the path check, so a click that finds no export
                        // path still uses up the single run.
                        if (!isFirst) // 只执行一次导出
                        {
                            isFirst = true;
                            if (callBackFun != null)
                            {
                                // 直接执行
                                DataExportKp();
                            }
                            else if (string.IsNullOrEmpty(GetDataExportPath()))
                            {
                                // 路径不存在取消导出
                            }
                            else
                            {
                                // 这是执行导出某一个模块需要进入的步骤
                                DataExportSUBThread();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures while starting either export are only written to the console;
                        // the dialog stays open.
                        Console.WriteLine(ex);
                    }
                });
            }
        }

        // 路径打开
        public ICommand ExportDriectoryOpen
        {
            get
            {
                return new ElraDor.Helper.RelayCommand(() =>
                {
                    // Opens ExportDriectoryText through the helper, which is created here if it
                    // does not exist yet.
                    ExcelHelper.OpenExcelFiles(ExportDriectoryText);
                });
            }
        }

        //执行成功，直接点击回传
        static Action<System.Windows.Window> _closeWindowAction;
        public ICommand btnOpenFinish
        {
            get
            {

                // The close action is static, so every instance shares it and it is built only
                // once. It sets DialogResult false on the window passed as the command parameter
                // and ignores a null parameter.
                if (_closeWindowAction == null)
                {
                    _closeWindowAction = new Action<System.Windows.Window>(d =>
                    {
                        if (d != null)
                        {
                            d.DialogResult = false;
                        }
                    });
                }
                return new ElraDor.Helper.RelayCommand<System.Windows.Window>(_closeWindowAction);
            }
        }

        // 取消 
        public ElraDor.Helper.RelayCommand<System.Windows.Window> CancelCommand
        {
            get
            {
                // Once isFirst is set this command does nothing, so after an export starts the
                // dialog cannot be cancelled here. Otherwise it asks a busy worker to cancel and
                // closes the passed window with false.
                return new ElraDor.Helper.RelayCommand<System.Windows.Window>(d =>
                {
                    // 已开始导出则不处理
                    if (isFirst)
                    {
                        return;
                    }
                    // 如果为取消 就结束执行
                    if (bckgWorker != null)
                    {
                        if (bckgWorker.IsBusy)
                        {
                            bckgWorker.CancelAsync();
                        }
                    }
                    if (d != null)
                    {
                        d.DialogResult = false;
                    }
                });
            }
        }

        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>
        public ExportViewModel()
        {
            // 初始化变量
            tempDataExportPath = string.Empty;
            // ExportStatus starts as "导出中", so only DataExport's catch can move it to the failure
            // value. tempDataExportPath starts as "", which the completion handler reads as
            // cancelled.
            _NumDoubtfulPoint = "";
            _ExportDriectoryText = "";
            _ExportStatus = "导出中";
            _IsEnableClick = true;
        }
    }
}
