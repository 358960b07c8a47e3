/*
 * Drives an export dialog that writes data to disk and reports the outcome in a lower-right tip
 * window. One of four WPF_DataExport overloads loads the state: a ParentClass collection with a
 * template table and entity mapping, a DataSet with a file name, or a row count with an export
 * function and a continuation. If the caller does not ask to wait, the export starts at once;
 * otherwise the confirm command starts it through ExportClick. Export resolves a dated directory,
 * runs DataExport on a background task and then shows the result on the UI thread. DataExportKp
 * instead builds a timestamped folder and hands it to the supplied function.
 */
using ElraDor.Helper;
using ETRIMP_Common;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using WelveLio;
using System;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Entities;
using System.Data;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    /// <summary>
    /// 导出功能的模型视图类的实现。
    /// </summary>
    public partial class RCDataExportViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 构造函数，初始化字段和属性。
        /// </summary>
        public RCDataExportViewModel()
        {
            // Placeholder texts stay visible until an overload or an export replaces them.
            // FilePath starts empty, so an ExcelHelper created before a directory is resolved is
            // built with an empty path.
            ExportStatus = "正在后台导出数据...";
            ExportDriectoryText = "";
            NumDoubtfulPoint = "正在统计疑点数量...";
            FilePath = string.Empty;
        }

        /// <summary>
        /// 设定字段至Excelhelper的实体属性集合。
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> EntityPropertySet;
        /// <summary>
        /// 非必须的字段
        /// </summary>
        public List<string> notMustField;

        /// <summary>
        /// 保存文件导出的路径
        /// </summary>
        private string FilePath;

        /// <summary>
        /// Excel辅助类的实例
        /// </summary>
        private ExcelHelper _ExcelHelper;

        /// <summary>
        /// 导出按钮是否已经点击过
        /// </summary>
        private bool isClicked;

        /// <summary>
        /// 外部传入的导出函数
        /// </summary>
        private Func<string, bool> isExportFun;

        /// <summary>
        /// 导出完成后执行的回调
        /// </summary>
        private Action isContinueAct;

        /// <summary>
        /// 导出时使用的模板表
        /// </summary>
        public DataTable TempTable { get; set; }

        /// <summary>
        /// 导出的工作表名称
        /// </summary>
        public string SheetName { get; set; }

        /// <summary>
        /// 导出的数据集合
        /// </summary>
        public ObservableCollection<ParentClass> ExportCollection { get; set; }

        /// <summary>
        /// 确认导出事件
        /// </summary>
        public ICommand QrduBtnClick
        {
            get
            {
                // Each read of the property builds a new RelayCommand. ExportClick ignores every
                // call after the first, so repeated clicks cannot start a second export.
                return new RelayCommand(ExportClick);
            }
        }

        /// <summary>
        /// 打开导出的文件
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get
            {
                // The window passed as the command parameter is closed after the exported file is
                // opened.
                return new RelayCommand<Window>(OpenExportDirectory);
            }
        }

        /// <summary>
        /// 完成并关闭窗口
        /// </summary>
        public ICommand FinishedCommand
        {
            get
            {
                // The finish and cancel commands both end the dialog the same way, by setting
                // DialogResult to false.
                return new RelayCommand<Window>(CloseWindow);
            }
        }

        /// <summary>
        /// 取消并关闭窗口
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(CancelWindow);
            }
        }

        /// <summary>
        /// 获取Excelhelper辅助类，如果当前为null，则初始化一个新的实例。
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                // Lazy creation: the helper is built with whatever FilePath holds at its first
                // access and is then reused. Later assignments to FilePath do not replace the
                // cached instance.
                if (this._ExcelHelper == null)
                {
                    _ExcelHelper = new ExcelHelper(FilePath);
                }
                return _ExcelHelper;
            }
            set
            {
                this._ExcelHelper = value;
            }
        }

        /// <summary>
        /// 等待导出数量的提示文字
        /// </summary>
        private string _NumDoubtfulPoint;
        public string NumDoubtfulPoint
        {
            get
            {
                return this._NumDoubtfulPoint;
            }
            set
            {
                this._NumDoubtfulPoint = value;
                // Bound text that shows either the pending row count or the caller's prompt
                // message.
                RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        /// <summary>
        /// 导出完成面板是否展开
        /// </summary>
        private bool flyPanelIsOpen;
        public bool FlyPanelIsOpen
        {
            get
            {
                return this.flyPanelIsOpen;
            }
            set
            {
                // Set to true once a background export has finished, whether it succeeded or
                // failed.
                this.flyPanelIsOpen = value;
                RaisePropertyChanged("FlyPanelIsOpen");
            }
        }
        /// <summary>
        /// 导出的文件的目录
        /// </summary>
        private string exportDriectoryText;
        public string ExportDriectoryText
        {
            get
            {
                return this.exportDriectoryText;
            }
            set
            {
                // Receives FilePath after Export finishes. On failure this is the error text
                // returned by DataExport, not a path.
                this.exportDriectoryText = value;
                RaisePropertyChanged("ExportDriectoryText");
            }
        }
        /// <summary>
        /// 属性：导出结果图片
        /// </summary>
        private Visibility resultPic;
        public Visibility ResultPic
        {
            get
            {
                return this.resultPic;
            }
            set
            {
                // Collapsed only by the catch in DataExport, which hides the result picture after
                // a failed export.
                this.resultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }

        /// <summary>
        /// 属性：导出状态提示文字
        /// </summary>
        private string exportStatus;
        public string ExportStatus
        {
            get
            {
                return this.exportStatus;
            }
            set
            {
                // ShowExportResult compares this value with "数据导出异常" to choose between the success
                // and failure tip texts.
                this.exportStatus = value;
                RaisePropertyChanged("ExportStatus");
            }
        }
        /// <summary>
        /// 判断窗口是否要关闭.
        /// </summary>
        private bool isCloseWindow;
        public bool IsCloseWindow
        {
            get
            {
                return this.isCloseWindow;
            }
            set
            {
                // Set to true after the result tip has been shown, and also when DataExportKp
                // fails before its task starts.
                this.isCloseWindow = value;
                RaisePropertyChanged("IsCloseWindow");
            }
        }
        /// <summary>
        /// 确认导出区域的显示隐藏控制
        /// </summary>
        private Visibility _QrVis;
        public Visibility QrVis
        {
            get
            {
                return this._QrVis;
            }
            set
            {
                // Collapsed when an overload is called without waiting, because the export is
                // already running and needs no confirmation.
                this._QrVis = value;
                RaisePropertyChanged("QrVis");
            }
        }

        /// <summary>
        /// 变量：数据导出的数据集。
        /// </summary>
        private DataSet DataSetExports = null;

        /// <summary>
        /// 变量：导出文件的名称。
        /// </summary>
        private string FileName = null;


        private bool _IsFly;
        public bool IsFly
        {
            get
            {
                return this._IsFly;
            }
            set
            {
                // Set to true at the start of either export path. Export leaves it true even when
                // it returns early because no directory could be resolved.
                this._IsFly = value;
                RaisePropertyChanged("IsFly");
            }
        }

        /// <summary>
        /// 预警信息导出
        /// </summary>
        /// <param name="selectForExports"></param>
        /// <param name="tempTable"></param>
        /// <param name="isWait"></param>
        /// <param name="sheetName"></param>
        /// <param name="entityXml"></param>
        public void WPF_DataExport(ObservableCollection<ParentClass> selectForExports, DataTable tempTable, bool isWait, string sheetName, Dictionary<string, Dictionary<string, string>> entityXml)
        {
            // Property mapping that DataExport passes unchanged to ExcelHelper.DataOutput for the
            // collection branch.
            this.EntityPropertySet = entityXml;

            //添加导出集合
            ExportCollection = selectForExports;

            TempTable = tempTable;

            // Count is read straight from the collection, so it must not be null. Example: 12 rows
            // produce "等待导出的疑点为12条。".
            NumDoubtfulPoint = string.Format("等待导出的疑点为" + selectForExports.Count + "条。");

            SheetName = sheetName;
            // When waiting, nothing is exported here. The confirm command later calls ExportClick,
            // which takes Export because isExportFun is null for this overload.
            if (isWait == false)
            {
                QrVis = Visibility.Collapsed;
                Export();
            }
        }


        /// <summary>
        /// 预警信息导出
        /// </summary>
        /// <param name="selectForExports"></param>
        /// <param name="tempTable"></param>
        /// <param name="isWait"></param>
        /// <param name="sheetName"></param>
        /// <param name="entityXml"></param>
        /// <param name="notMustField"></param>
        public void WPF_DataExport(ObservableCollection<ParentClass> selectForExports, DataTable tempTable, bool isWait, string sheetName, Dictionary<string, Dictionary<string, string>> entityXml, List<string> notMustField)
        {
            this.EntityPropertySet = entityXml;
            // Same as the overload above, but also stores the optional-field list that DataExport
            // forwards to DataOutput.
            this.notMustField = notMustField;
            //添加导出集合
            ExportCollection = selectForExports;

            TempTable = tempTable;

            NumDoubtfulPoint = string.Format("等待导出的疑点为" + selectForExports.Count + "条。");

            SheetName = sheetName;
            if (isWait == false)
            {
                QrVis = Visibility.Collapsed;
                // Export returns right after scheduling its background task, so this call does not
                // block until the file is written.
                Export();
            }
        }

        /// <summary>
        /// 器材信息导出
        /// </summary>
        /// <param name="count"></param>
        /// <param name="isWait"></param>
        /// <param name="exportFun"></param>
        /// <param name="continueAct"></param>
        /// <param name="wpfDataExport">wpfdataexprot窗口</param>
        public void WPF_DataExport(int count, bool isWait, Func<string, bool> exportFun, Action continueAct, Window wpfDataExport)
        {
            // A non-null isExportFun is what makes ExportClick choose DataExportKp instead of
            // Export.
            isExportFun = exportFun;
            isContinueAct = continueAct;
            // The count is used only for this text. The rows themselves are written by exportFun.
            NumDoubtfulPoint = string.Format("等待导出的数据为" + count + "条。");

            if (!isWait)
            {
                QrVis = Visibility.Collapsed;
                DataExportKp();
            }

            // ShowDialog blocks until the window closes. Without waiting, the export for this
            // overload starts before the dialog opens; otherwise ExportClick starts it.
            wpfDataExport.ShowDialog();
        }

        /// <summary>
        /// 统计信息导出
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="fileName"></param>
        /// <param name="PromptMsg"></param>
        /// <param name="isWait"></param>
        /// <param name="wpfDataExport"></param>
        public void WPF_DataExport(DataSet ds, string fileName, string PromptMsg, bool isWait, Window wpfDataExport)
        {
            // A non-null DataSetExports makes DataExport take the DataSet branch, even if a
            // collection was also stored.
            DataSetExports = ds;

            FileName = fileName;

            // The caller's message is shown as given, with no count added.
            NumDoubtfulPoint = PromptMsg;

            if (isWait == false)
            {
                QrVis = Visibility.Collapsed;
                Export();
            }

            // Like the collection overloads, without waiting the export starts at once and the
            // confirm area is hidden.
            wpfDataExport.ShowDialog();
        }

        /// <summary>
        /// 数据导出主函数。
        /// </summary>
        public void Export()
        {
            try
            {
                // Steps run in order: resolve the directory synchronously, then write the file on
                // a background task, then report on completion.
                IsFly = true;
                //首先要保证导出路径存在
                if (string.IsNullOrEmpty(GetDataExportPath()))
                {
                    return;
                }
                // DataExport catches its own exceptions and returns either a path or an error
                // text, so the task itself completes normally.
                Task dataExport = Task.Factory.StartNew(() =>
                {
                    FilePath = DataExport();
                });
                // ContinueWith runs after the task ends on the default scheduler, not the UI
                // thread. That is why the tip window is created through Dispatcher.Invoke.
                dataExport.ContinueWith((Task t) =>
                {
                    //将文件的路径保存下来
                    this.ExportDriectoryText = FilePath;
                    this.FlyPanelIsOpen = true;
                    //执行导出数据之后的回调函数
                    if (ExportCollection != null || DataSetExports != null)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(ShowExportResult));
                    }
                });
            }
            catch (Exception e)
            {
                // Only exceptions raised before the task is scheduled reach this catch.
                CommonFunctions.WriteExceptionLog(e, "Moudle导出异常");
            }
        }

        /// <summary>
        /// 读取导出文件的初始目录信息。
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            // path is the return value. FilePath is also set as a side effect, and the lazy
            // ExcelHelper may later be built from it.
            string path = string.Empty, pathEnd = string.Empty;
            try
            {
                //获得导出的Export目录
                CommonXmlManager commonXmlManager = new CommonXmlManager();
                string exportPath = commonXmlManager.GetExportPath();
                // An empty configuration yields "", which makes Export stop without writing
                // anything.
                if (string.IsNullOrEmpty(exportPath))
                {
                    path = "";
                }
                else
                {
                    // Example: a configured path of "D:\Export" becomes "D:\Export\" plus today's
                    // date in yyyy-MM-dd form.
                    string dateDirectory = "\\" + DateTime.Now.ToString("yyyy-MM-dd");
                    // A configured path that already ends in today's date folder is used as is,
                    // and it is not created if it is missing.
                    if (exportPath.EndsWith(dateDirectory))
                    {
                        FilePath = exportPath;
                        path = exportPath;
                    }
                    else
                    {
                        //判断目录最后是否已"\\"结束，否则处理
                        if (exportPath.EndsWith("\\"))
                        {
                            pathEnd = exportPath + DateTime.Now.ToString("yyyy-MM-dd");
                        }
                        else
                        {
                            pathEnd = exportPath + dateDirectory;
                        }
                        // Created here so that the Excel output that follows has an existing
                        // directory to write into.
                        if (!Directory.Exists(pathEnd))
                        {
                            DirectoryInfo dicPathInfo = new DirectoryInfo(pathEnd);
                            dicPathInfo.Create();
                        }
                        //保存导出的目录
                        FilePath = pathEnd;
                        path = pathEnd;
                    }
                }
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "Moudle导出异常");
                // null, like "", makes Export treat the directory as unavailable.
                path = null;
            }
            return path;
        }

        /// <summary>
        /// 生成本次导出使用的目录
        /// </summary>
        /// <returns></returns>
        private string GetExportFilePath()
        {
            string exportDateDir = "";
            CommonXmlManager commonXmlManager = new CommonXmlManager();
            string exportPath = commonXmlManager.GetExportPath();
            // Avoids a doubled separator. Example: "D:\Exp" gives "D:\Exp\", then the date, then
            // "\数据分析" with a yyyyMMddHHmmss stamp.
            if (exportPath.Substring(exportPath.Length - 1, 1) == "\\")
            {
                exportDateDir = string.Empty;
            }
            else
            {
                exportDateDir = "\\";
            }
            string formatDate = DateTime.Now.ToString("yyyy-MM-dd");
            // The stamp is precise to the second, so exports started in different seconds get
            // separate folders.
            string exportDate = DateTime.Now.ToString("yyyyMMddHHmmss");
            string p = exportPath + exportDateDir + formatDate + "\\数据分析" + exportDate;
            // The folder is created before isExportFun receives it. Any exception here reaches the
            // catch in DataExportKp.
            if (!Directory.Exists(p))
            {
                Directory.CreateDirectory(p);
            }
            return p;
        }

        /// <summary>
        /// 导出数据.
        /// </summary>
        /// <returns></returns>
        public string DataExport()
        {
            string path = string.Empty;
            DataTable dt = null;
            try
            {
                // The DataSet branch takes priority and writes it under FileName. The collection
                // branch writes dt under SheetName.
                if (DataSetExports != null)  //统计.
                {
                    path = ExcelHelper.DataOutput(DataSetExports, FileName, true);
                }
                else
                {
                    if (ExportCollection != null)  //行驶业务报告导出和超速报警疑点导出.
                    {
                        // Rows are projected into the template table's columns before being
                        // written.
                        dt = CommonFunctions.ToDesignateTable(ExportCollection.ToList(), TempTable);
                        // The first element's runtime type name decides whether the overspeed
                        // columns are rewritten. An empty collection skips this step.
                        if (ExportCollection.Count > 0)
                        {
                            FormatOverspeedTable(dt, ExportCollection.First().GetType().Name);
                        }
                    }
                    // If ExportCollection is also null, dt is still null when it is passed here.
                    path = ExcelHelper.DataOutput(dt, SheetName, true, EntityPropertySet, notMustField, null, null);
                }
            }
            catch (Exception e)
            {
                CommonFunctions.WriteExceptionLog(e, "Moudle导出异常");
                // These two assignments are the failure signal that ShowExportResult later reads
                // through ExportStatus.
                ResultPic = Visibility.Collapsed;
                ExportStatus = "数据导出异常";
                // The returned value is then a message, not a path, and it ends up in FilePath and
                // in the tip's explain text.
                if (e.Message.Contains("Out memory"))
                {
                    path = GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    path = GlobalSystemParam.ErrTipsText;
                }
            }
            return path;
        }

        /// <summary>
        /// 终端自检数据导出的逻辑
        /// </summary>
        public void DataExportKp()
        {
            try
            {
                // Computed on the calling thread, so the same folder is handed to exportFun and
                // shown in the tip.
                var path = GetExportFilePath();
                // Captured by both lambdas. It is written on the background thread and read in the
                // continuation after the task has finished.
                bool vbexk = false;
                IsFly = true;

                // The continuation runs whether exportFun returns true or false.
                Task doo = Task.Factory.StartNew(() =>
                {
                    vbexk = isExportFun(path);
                }).ContinueWith(ET =>
                {
                    // A window is created here, so this work is sent to the UI thread through the
                    // dispatcher.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        WinLowerRightMsg winTip = null;
                        FlyPanelIsOpen = true;
                        winTip = new WinLowerRightMsg(true);
                        (winTip.DataContext as LowerRightMsgViewModel).Title = "提示";
                        // On failure the tip is kept open with its click disabled. On success only
                        // the text changes.
                        if (vbexk == true)
                        {
                            (winTip.DataContext as LowerRightMsgViewModel).Text = "数据导出成功";
                        }
                        else
                        {
                            (winTip.DataContext as LowerRightMsgViewModel).Text = "数据导出异常";
                            (winTip.DataContext as LowerRightMsgViewModel).IsEnableClick = false;
                            (winTip.DataContext as LowerRightMsgViewModel).ShowState = ShowState.Open;
                        }
                        (winTip.DataContext as LowerRightMsgViewModel).ExplainText = path;
                        (winTip.DataContext as LowerRightMsgViewModel).ExplainCommand = new RelayCommand(() => { Process.Start("explorer.exe", path); });
                        // The caller's continuation runs on the UI thread before the tip is shown
                        // and before IsCloseWindow is set.
                        if (isContinueAct != null)
                        {
                            isContinueAct();
                        }
                        winTip.Show();
                        IsCloseWindow = true;
                    }));
                });
            }
            catch (Exception e)
            {
                // Only failures before the task is scheduled land here, such as creating the
                // folder. No tip is shown in that case.
                CommonFunctions.WriteExceptionLog(e, "终端自检数据导出Kp异常");
                IsCloseWindow = true;
            }
        }

        /// <summary>
        /// 超速疑点导出时转换区域及对比列的显示内容
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        private void FormatOverspeedTable(DataTable b, string c)
        {
            // All three guards must pass: the isWZF flag, the BJC_ViewCurOverspeedInfo row type,
            // and a 时间区域 column.
            if (!RiskControlViewModel.Instence.isWZF)
            {
                return;
            }
            if (!c.Equals("BJC_ViewCurOverspeedInfo"))
            {
                return;
            }
            // Only 时间区域 is checked. 对比时间 and 对比速度 are indexed below without checking that they
            // exist.
            if (!b.Columns.Contains("时间区域"))
            {
                return;
            }

            foreach (System.Data.DataRow newRow in b.Rows)
            {
                // Non-empty area codes are replaced by their names from AreaCodeDictionary. Empty
                // cells are left as they are.
                if (!string.IsNullOrEmpty(newRow["时间区域"].ToString()))
                    newRow["时间区域"] = GlobalSystemParam.AreaCodeDictionary[newRow["时间区域"].ToString()];

                // string.Equals(object) matches only a string cell, so a numeric 0 would fall
                // through to "/".
                if ("0".Equals(newRow["对比时间"]))
                {
                    newRow["对比时间"] = "无";
                }
                else if ("1".Equals(newRow["对比时间"]))
                {
                    newRow["对比时间"] = "有";
                }
                else if ("2".Equals(newRow["对比时间"]))
                {
                    newRow["对比时间"] = "全部";
                }
                else
                {
                    // Any value other than "0", "1" or "2", including DBNull, becomes "/".
                    newRow["对比时间"] = "/";
                }

                // Unlike 对比时间, values other than "0" and "1" are left unchanged.
                if ("0".Equals(newRow["对比速度"]))
                {
                    newRow["对比速度"] = "否";
                }
                else if ("1".Equals(newRow["对比速度"]))
                {
                    newRow["对比速度"] = "是";
                }
            }
        }

        /// <summary>
        /// 点击确认导出
        /// </summary>
        private void ExportClick()
        {
            // isClicked is never reset, so each instance exports at most once through this
            // command.
            if (isClicked)
            {
                return;
            }
            isClicked = true;
            // Only the count-based overload sets isExportFun, so every other overload takes
            // Export.
            if (isExportFun != null)
            {
                DataExportKp();
            }
            else
            {
                Export();
            }
        }

        /// <summary>
        /// 打开导出的文件并关闭窗口
        /// </summary>
        /// <param name="window"></param>
        private void OpenExportDirectory(Window window)
        {
            // Goes through the lazy ExcelHelper property, which creates an instance from FilePath
            // if none exists yet.
            ExcelHelper.OpenExcelFiles(FilePath);
            if (window != null)
            {
                // Setting DialogResult closes a window that was opened with ShowDialog.
                window.DialogResult = false;
            }
        }

        /// <summary>
        /// 完成时关闭窗口
        /// </summary>
        /// <param name="window"></param>
        private static void CloseWindow(Window window)
        {
            if (window != null)
            {
                // false is used whether the user finished or cancelled, so the caller cannot tell
                // the two apart by DialogResult.
                window.DialogResult = false;
            }
        }

        /// <summary>
        /// 取消时关闭窗口
        /// </summary>
        /// <param name="window"></param>
        private static void CancelWindow(Window window)
        {
            if (window != null)
            {
                window.DialogResult = false;
            }
        }

        /// <summary>
        /// 显示导出结果提示窗口
        /// </summary>
        private void ShowExportResult()
        {
            // Must run on the UI thread. Export reaches it through Dispatcher.Invoke.
            WinLowerRightMsg winTip = new WinLowerRightMsg(true);
            (winTip.DataContext as LowerRightMsgViewModel).Title = "提示";
            // The failure tip stays open with its click disabled, the same as the failure branch
            // in DataExportKp.
            if ("数据导出异常".Equals(ExportStatus))
            {
                (winTip.DataContext as LowerRightMsgViewModel).Text = "数据导出异常";
                (winTip.DataContext as LowerRightMsgViewModel).IsEnableClick = false;
                (winTip.DataContext as LowerRightMsgViewModel).ShowState = ShowState.Open;
            }
            else
            {
                (winTip.DataContext as LowerRightMsgViewModel).Text = "数据导出成功";
            }
            (winTip.DataContext as LowerRightMsgViewModel).ExplainText = FilePath;
            (winTip.DataContext as LowerRightMsgViewModel).ExplainCommand = new RelayCommand(() => { ExcelHelper.OpenExcelFiles(FilePath); });
            winTip.Show();
            // Set only after the tip has been shown, so the tip can appear before the export
            // dialog is closed.
            IsCloseWindow = true;
        }

    }
}
