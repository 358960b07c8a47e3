/*
 * Drives a dialog that exports filtered commodity-code records to Excel as soon as it is
 * constructed. The constructor fills the display text and calls StartGetTipsAsyn. StartGetTipsAsyn
 * resolves a dated export directory through GetDataExportPath and then runs ExportData on a worker
 * task. ExportData calls DataExport, which queries the records with FilterStr, relabels their flag
 * fields, shapes them into a table from TempTable and writes it through ExcelHelper; the outcome
 * is then shown in a lower-right message window on the UI thread. The isExporting flag stops the
 * confirm command from starting a second export once one is under way.
 */
using ElraDor;
using ElraDor.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JalraVel.ViewModel
{
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows.Threading;
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;
    using ElraDor.Helper;
    using ElraDor.WPFWindow;
    using JalraVelBizLogic;
    using WelveLio;
    using Entities;

    /// <summary>
    /// 导出数据，在线导出
    /// 只支持excel
    /// </summary>
    public class DataExportViewModel : ObservableObject
    {
        /// <summary>
        /// Holds the directory resolved by GetDataExportPath until an export finishes, after which
        /// ExportData replaces it with the text returned by DataExport.
        /// </summary>
        private string exportFilePath;
        /// <summary>
        /// Created lazily by the ExcelHelper property from exportFilePath at first use.
        /// </summary>
        private ExcelHelper excelHelper;

        /// <summary>
        /// 过滤条件
        /// </summary>
        public string FilterStr = string.Empty;

        /// <summary>
        /// 导出表格数据的总条数
        /// </summary>
        public int ExportCnt;

        /// <summary>
        /// 是否已开始导出
        /// </summary>
        private bool isExporting;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="tableName">页签名称</param>
        /// <param name="exportCnt">导出表格数据的总条数</param>
        /// <param name="tempTable">要使用的数据集模板</param>
        /// <param name="filterStr">过滤条件</param>
        public DataExportViewModel(string tableName, int exportCnt, DataTable tempTable, string filterStr)
        {
            this.exportFilePath = string.Empty;
            this.TableName = tableName;
            // The record count is embedded in the prompt, so an exportCnt of 250 yields a message
            // naming 250 records.
            this.NumDoubtfulPoint = "已选择查询到 " + exportCnt + " 条记录进行导出，请选择导出路径";
            this.ExportCnt = exportCnt;
            this.FilterStr = filterStr;
            this.ExportStatus = "数据导出中，请稍等...";
            this.TempTable = tempTable;
            // Export starts from the constructor itself, so the worker task may already be running
            // before the view shows the dialog. The fields above must be set first because the
            // task reads FilterStr, ExportCnt, TableName and TempTable.
            this.StartGetTipsAsyn();
        }

        /// <summary>
        /// 每个页签对应名称
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// 模板表
        /// </summary>
        public DataTable TempTable { get; set; }

        /// <summary>
        /// 要导出的数据集合的组合
        /// </summary>
        public IList<CommodityCode> SelectedDeclarationsCollection { get; set; }

        /// <summary>
        /// 导出类
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                // The helper takes exportFilePath only when it is first built, so
                // GetDataExportPath must have run before the first access. Later reassignments of
                // exportFilePath do not reach an existing helper.
                if (this.excelHelper == null)
                {
                    this.excelHelper = new ExcelHelper(this.exportFilePath);
                }

                return this.excelHelper;
            }

            set
            {
                this.excelHelper = value;
            }
        }

        private string numDoubtfulPoint;

        /// <summary>
        /// 疑点数量显示文本
        /// </summary>
        public string NumDoubtfulPoint
        {
            get
            {
                return this.numDoubtfulPoint;
            }

            set
            {
                this.numDoubtfulPoint = value;
                this.RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        private bool flyPanelIsOpen;

        /// <summary>
        /// 面板的开启状态
        /// </summary>
        public bool FlyPanelIsOpen
        {
            get
            {
                return this.flyPanelIsOpen;
            }

            set
            {
                this.flyPanelIsOpen = value;
                this.RaisePropertyChanged("FlyPanelIsOpen");
            }
        }

        private string exportDriectoryText = string.Empty;

        /// <summary>
        /// 导出的文件路径
        /// </summary>
        public string ExportDriectoryText
        {
            get
            {
                return this.exportDriectoryText;
            }

            set
            {
                this.exportDriectoryText = value;
                this.RaisePropertyChanged("ExportDriectoryText");
            }
        }

        private Visibility resultPic;

        /// <summary>
        /// 导出结果的成功或失败的图片显示
        /// </summary>
        public Visibility ResultPic
        {
            get
            {
                return this.resultPic;
            }

            set
            {
                this.resultPic = value;
                this.RaisePropertyChanged("ResultPic");
            }
        }

        private string exportStatus;

        /// <summary>
        /// 导出状态（文本显示）（导出中，导出成功，导出失败）
        /// </summary>
        public string ExportStatus
        {
            get
            {
                return this.exportStatus;
            }

            set
            {
                this.exportStatus = value;
                this.RaisePropertyChanged("ExportStatus");
            }
        }

        private bool isCloseWindow;

        /// <summary>
        /// 导出结果窗体是否关闭
        /// </summary>
        public bool IsCloseWindow
        {
            get
            {
                return this.isCloseWindow;
            }

            set
            {
                this.isCloseWindow = value;
                this.RaisePropertyChanged("IsCloseWindow");
            }
        }

        private bool isFly;

        /// <summary>
        /// 是否已经弹出过路径选择
        /// </summary>
        public bool IsFly
        {
            get
            {
                return this.isFly;
            }

            set
            {
                this.isFly = value;
                this.RaisePropertyChanged("IsFly");
            }
        }
         
        /// <summary>
        /// 数据导出
        /// </summary>
        /// <param name="exportRes">显示导出的结果信息</param>
        /// <returns>成功为true，失败则为false</returns>
        public bool DataExport(out string exportRes)
        {
            try
            {
                DataTable cmDataTable = new DataTable();
                // Runs the query synchronously on the calling worker thread. Any failure in the
                // query, the table shaping or the writing falls into the catch below.
                this.SelectedDeclarationsCollection = this.QueryCmDataCollection(this.FilterStr);

                // 导出指定数据.
                TaxRefundRateLogic taxRefundRateLogic = new TaxRefundRateLogic();
                // Builds the output table from the queried records, using the TempTable passed in
                // by the constructor as the template.
                cmDataTable = taxRefundRateLogic.ToDesignateTable(this.SelectedDeclarationsCollection.ToList(), TempTable);
                // exportRes receives whatever DataOutput returns; ExportData later shows it and
                // hands it to the open command as a path.
                exportRes = this.ExcelHelper.DataOutput(cmDataTable, this.TableName, true, null, null, null, null);

                return true;
            }
            catch (Exception exp)
            {
                CommonFunctions.WriteExceptionLog(exp, "数据导出失败");
                this.ResultPic = Visibility.Collapsed;
                this.ExportStatus = "导出报文失败";

                // Out-of-memory is detected by a substring of the message rather than by exception
                // type, so any exception whose message contains OutOfMemory gets the memory tip.
                if (exp.Message.Contains("OutOfMemory"))
                {
                    exportRes = GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    exportRes = GlobalSystemParam.ErrTipsText;
                }

                return false;
            }
        }

        /// <summary>
        /// 返回已选择的货物代码集合
        /// </summary>
        /// <returns>已选择的货物代码集合</returns>
        private IList<CommodityCode> QueryCmDataCollection(string whereCMcode)
        {
            IList<CommodityCode> resCmCodeInfoDl = new ObservableCollection<CommodityCode>();
            int sumCmcodeInfoDl = 0;
            string[] columsName = new string[] { "*" };

            // 查询比对后的数据
            TaxRefundRateLogic taxRefundRateLogic = new TaxRefundRateLogic();
            // Passes the filter, ExportCnt and 1 to the query, with all columns requested through
            // the single "*" column name.
            resCmCodeInfoDl = taxRefundRateLogic.QueryCmcodeInfo(whereCMcode, null, this.ExportCnt, 1, out sumCmcodeInfoDl, columsName);

            // Relabels each record's codes in place into display text, so the objects in the
            // returned list are modified directly.
            foreach (CommodityCode ai in resCmCodeInfoDl)
            {
                // Order matters here. An empty tsflag with a nonzero cmtsl becomes 需特殊监管, while an
                // empty tsflag with cmtsl 0 falls through to the last branch and becomes 免征. A
                // tsflag such as "XX" with cmtsl 5 matches no branch and is left unchanged.
                if (string.IsNullOrEmpty(ai.tsflag) && ai.cmtsl != 0)
                {
                    ai.tsflag = "需特殊监管";
                }
                else if ("JC".Equals(ai.tsflag))
                {
                    ai.tsflag = "减征";
                }
                else if ("MZ".Equals(ai.tsflag))
                {
                    ai.tsflag = "免征";
                }
                else if (ai.cmtsl == 0)
                {
                    ai.tsflag = "免征";
                }

                // Only the exact code YBS maps to the inspection text; null, empty or any other
                // value becomes 不实施强制检验, so after this pass the field holds one of the two texts.
                if (!string.IsNullOrEmpty(ai.stdflag) && "YBS".Equals(ai.stdflag))
                {
                    ai.stdflag = "要按税则规定实施检验";
                }
                else
                {
                    ai.stdflag = "不实施强制检验";
                }

                // Same mapping as for stdflag, applied to dwflag.
                if (!string.IsNullOrEmpty(ai.dwflag) && "YBS".Equals(ai.dwflag))
                {
                    ai.dwflag = "要按税则规定实施检验";
                }
                else
                {
                    ai.dwflag = "不实施强制检验";
                }
            }

            return resCmCodeInfoDl;
        }

        /// <summary>
        /// 获取导出文件路径
        /// </summary>
        /// <returns>导出文件路径</returns>
        public string GetDataExportPath()
        {
            try
            {
                string exportRootPath = new CommonXmlManager().GetExportPath();

                // An empty or null configured root returns an empty string, which StartGetTipsAsyn
                // treats as no export.
                if (string.IsNullOrEmpty(exportRootPath))
                {
                    return string.Empty;
                }

                // The dated folder name is the constant prefix followed by an eight-digit yyyyMMdd
                // date. Paths are joined by plain concatenation, with no separator added.
                string dateFolderName = Constant.RootDatafamilyDeclsName + DateTime.Now.ToString("yyyyMMdd");
                // There are three cases. A root already ending in the prefix plus today's date is
                // used as is, without checking the directory. A root ending in just the prefix
                // gets the date appended, and any other root gets both prefix and date appended.
                if (exportRootPath.EndsWith(dateFolderName))
                {
                    this.exportFilePath = exportRootPath;
                    return exportRootPath;
                }
                else
                {
                    string filRootDataPath = exportRootPath + Constant.RootDatafamilyDeclsName;
                    string exportInResultPath = string.Empty;
                    if (exportRootPath.EndsWith(Constant.RootDatafamilyDeclsName))
                    {
                        exportInResultPath = exportRootPath + DateTime.Now.ToString("yyyyMMdd");
                    }
                    else
                    {
                        exportInResultPath = filRootDataPath + DateTime.Now.ToString("yyyyMMdd");
                    }

                    // The directory is created only in the two appended cases;
                    // DirectoryInfo.Create also creates any missing parent directories.
                    if (!Directory.Exists(exportInResultPath))
                    {
                        DirectoryInfo df = new DirectoryInfo(exportInResultPath);
                        df.Create();
                    }

                    this.exportFilePath = exportInResultPath;
                    return exportInResultPath;
                }
            }
            catch (Exception er)
            {
                Console.WriteLine(er);
                // Returns null on any failure, which the caller's IsNullOrEmpty check treats the
                // same as an empty path.
                return null;
            }
        }

        /// <summary>
        /// 导出操作
        /// </summary>
        private void ExportData()
        {
            string exportRes;

            bool flag = this.DataExport(out exportRes);
            // From here on exportFilePath holds DataExport's result text; on failure that is the
            // tip text chosen in its catch block.
            this.exportFilePath = exportRes;

            // The message window is created on the UI thread because this method runs on a worker
            // task; Invoke blocks the worker until the delegate has finished.
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                WinLowerRightMsg msgWindow = new WinLowerRightMsg(true);
                LowerRightMsgViewModel msgVM = msgWindow.DataContext as LowerRightMsgViewModel;
                if (flag)
                {
                    msgVM.Title = "数据导出成功";
                    msgVM.Text = "数据导出成功";
                }
                else
                {
                    msgVM.Title = "数据导出失败";
                    msgVM.Text = "数据导出失败";
                    // Failure switches the message to its error state and sets IsEnableClick to
                    // false.
                    msgVM.ShowState = ShowState.Error;
                    msgVM.IsEnableClick = false;
                }

                msgVM.ExplainText = this.exportFilePath;
                // The command reads exportFilePath when clicked, not when created, so it opens
                // whatever the field holds at that time.
                msgVM.ExplainCommand = new RelayCommand(() => { ExcelHelper.OpenExcelFiles(this.exportFilePath); });
                msgWindow.Show();

                // Raises the IsCloseWindow notification for the view after the message window is
                // shown, on both success and failure.
                this.IsCloseWindow = true;
            }));
        }

        /// <summary>
        /// 执行异步操作
        /// </summary>
        private void StartGetTipsAsyn()
        {
            // IsFly is set before the path check, so it becomes true even when no export path is
            // found.
            this.IsFly = true;

            // Resolving the path here also stores it in exportFilePath, which the lazily built
            // ExcelHelper needs before the worker task first touches it.
            if (string.IsNullOrEmpty(this.GetDataExportPath()))
            {
                return;
            }

            // Set on the calling thread before the task starts, so a confirm click that arrives
            // while the task runs is ignored.
            this.isExporting = true;

            // The task is not awaited. DataExport catches exceptions itself and reports them
            // through its return value and out text rather than through the task.
            Task.Factory.StartNew(() => { this.ExportData(); });
        }

        /// <summary>
        /// 打开导出目录
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get
            {
                // Each read of the property builds a new command that opens ExportDriectoryText
                // through ExcelHelper.
                return new RelayCommand(() =>
                {
                    this.ExcelHelper.OpenExcelFiles(this.ExportDriectoryText);
                });
            }
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        public ICommand QrduBtnClick
        {
            get
            {
                return new RelayCommand<Window>((win) =>
                {
                    try
                    {
                        // A confirm click starts an export only when none has started yet, for
                        // example after the constructor stopped on an empty export path.
                        if (this.isExporting)
                        {
                            return;
                        }
                        this.StartGetTipsAsyn();
                    }
                    catch (Exception er)
                    {
                        Console.WriteLine(er);
                    }
                });
            }
        }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        public ICommand FinishedCommand
        {
            get
            {
                return new RelayCommand<Window>(
                     o =>
                     {
                         // A null window parameter does nothing. Setting DialogResult on a window
                         // shown as a dialog closes it with a false result.
                         if (o != null)
                         {
                             o.DialogResult = false;
                         }
                     });
            }
        }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(
                     o =>
                     {
                         // Same behaviour as FinishedCommand, exposed as the concrete
                         // RelayCommand<Window> type.
                         if (o != null)
                         {
                             o.DialogResult = false;
                         }
                     });
            }
        }
    }
}
