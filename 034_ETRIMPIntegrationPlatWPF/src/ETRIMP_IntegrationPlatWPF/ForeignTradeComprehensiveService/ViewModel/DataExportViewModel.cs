/*
 * Exports table data to an Excel file on a background task and reports the outcome in a popup
 * window. A caller loads the view model through one of the two WPF_DataExport overloads: either a
 * collection of ParentClass items with a template table and sheet name, or a ready DataSet with a
 * file name. Export then resolves a dated folder, runs DataExport off the UI thread and, when it
 * completes, publishes the result and dispatches ProgressBarShow onto the UI thread.
 * _directoryPath is shared state. GetDataExportPath sets it to the dated folder, the lazily built
 * ExcelHelper captures it, and the task then overwrites it with DataOutput's return value, which
 * the directory text, the popup and the open-folder command all use.
 */
using ElraDor.Helper;
using ElraDor.ViewModel;
using ETRIMP_Common;
using ETRIMP_BusinessLogic;
using WelveLio;
using Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ElraDor.WPFWindow;
using System.IO;
using System.Threading.Tasks;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel
{
    /// <summary>
    /// View model behind the export wait dialog; the commands close the hosting window by setting
    /// its DialogResult to false.
    /// </summary>
    public class DataExportViewModel : ObservableObject
    {
        /// <summary>
        /// When non-null, DataExport takes the DataSet branch instead of building a table from
        /// ExportCollection.
        /// </summary>
        private DataSet _tempData;
        private string _exportPath;
        /// <summary>
        /// Holds the dated export folder until the background task replaces it with the string
        /// returned by DataExport.
        /// </summary>
        private string _directoryPath;
        private ExcelHelper _excelHelper;
        private string _prompt;
        private bool _flyIsOpen;
        private string _exportDriectoryText;
        private Visibility _resultPicShow;
        private string _exportStatus;
        private bool _isCloseWindow;
        private Visibility _picShow;
        private bool _isFly;
        /// <summary>
        /// Set once by dlgQrBtnClick so the dialog button can start only one export per instance.
        /// </summary>
        private bool _isWait;
        /// <summary>
        /// Passed unchanged to ExcelHelper.DataOutput in the collection branch.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _entityXml;
        /// <summary>
        /// Template table handed to CommonFunctions.ToDesignateTable when the collection is
        /// converted.
        /// </summary>
        private DataTable _tableCopy;
        private string _sheetName;
        private ObservableCollection<ParentClass> _selectCollection;

        public DataTable TempTable
        {
            get
            {
                return _tableCopy;
            }
            set
            {
                _tableCopy = value;
            }
        }

        public string SheetName
        {
            get
            {
                return _sheetName;
            }
            set
            {
                _sheetName = value;
            }
        }

        public ObservableCollection<ParentClass> ExportCollection
        {
            get
            {
                return _selectCollection;
            }
            set
            {
                _selectCollection = value;
            }
        }


        /// <summary>
        /// 获取Excel操作类
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                // The helper is built on first access with whatever _directoryPath holds then, and
                // the cached instance never sees later changes. In the Export flow the first
                // access happens inside DataExport, after GetDataExportPath has set the dated
                // folder.
                if (_excelHelper == null)
                {
                    _excelHelper = new ExcelHelper(_directoryPath);
                }
                return _excelHelper;
            }
            set
            {
                _excelHelper = value;
            }
        }

        /// <summary>
        /// 提示文本
        /// </summary>
        public string NumDoubtfulPoint
        {
            get
            {
                return _prompt;
            }
            set
            {
                _prompt = value;
                this.RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        /// <summary>
        /// 是否打开导出窗口
        /// </summary>
        public bool FlyPanelIsOpen
        {
            get
            {
                return _flyIsOpen;
            }
            set
            {
                _flyIsOpen = value;
                this.RaisePropertyChanged("FlyPanelIsOpen");
            }
        }

        /// <summary>
        /// 文件导出目录
        /// </summary>
        public string ExportDriectoryText
        {
            get
            {
                return _exportDriectoryText;
            }
            set
            {
                _exportDriectoryText = value;
                this.RaisePropertyChanged("ExportDriectoryText");
            }
        }

        /// <summary>
        /// 导出结果图标
        /// </summary>
        public Visibility ResultPic
        {
            get
            {
                return _resultPicShow;
            }
            set
            {
                _resultPicShow = value;
                this.RaisePropertyChanged("ResultPic");
            }
        }

        /// <summary>
        /// 导出结果文本
        /// </summary>
        public string ExportStatus
        {
            get
            {
                return _exportStatus;
            }
            set
            {
                _exportStatus = value;
                this.RaisePropertyChanged("ExportStatus");
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public bool IsCloseWindow
        {
            get
            {
                return _isCloseWindow;
            }
            set
            {
                _isCloseWindow = value;
                this.RaisePropertyChanged("IsCloseWindow");
            }
        }

        /// <summary>
        /// 展示动态效果
        /// </summary>
        public Visibility QrVis
        {
            get
            {
                return _picShow;
            }
            set
            {
                _picShow = value;
                this.RaisePropertyChanged("QrVis");
            }
        }

        /// <summary>
        /// 导出中...
        /// </summary>
        public bool IsFly
        {
            get
            {
                return _isFly;
            }
            set
            {
                _isFly = value;
                this.RaisePropertyChanged("IsFly");
            }
        }

        #region Command

        /// <summary>
        /// 等待对话框中的导出click
        /// </summary>
        public ICommand QrduBtnClick
        {
            get
            {
                // Each read of the property builds a new command instance.
                return new RelayCommand(dlgQrBtnClick);
            }
        }

        /// <summary>
        /// 导出目录打开
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get
            {
                return new RelayCommand<Window>(ExportDriectoryOpenAction);
            }
        }

        /// <summary>
        /// 完成命令
        /// </summary>
        public ICommand FinishedCommand
        {
            get
            {
                return new RelayCommand<Window>(FinishedAction);
            }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(CancelAction);
            }
        }
        #endregion


        /// <summary>
        /// 导出中...
        /// </summary>
        /// <param name="selectForExports">导出的数据源</param>
        /// <param name="tempTable"></param>
        /// <param name="isWait">是否弹出等待对话框</param>
        /// <param name="sheetName"></param>
        /// <param name="entityXml"></param>
        public void WPF_DataExport(ObservableCollection<ParentClass> selectForExports, DataTable tempTable, bool isWait, string sheetName, Dictionary<string, Dictionary<string, string>> entityXml)
        {
            ExportCollection = selectForExports;
            TempTable = tempTable;
            _entityXml = entityXml;
            // For example, 120 selected items produce "共120条数据，请耐心等待".
            NumDoubtfulPoint = string.Format("共{0}条数据，请耐心等待", selectForExports.Count);
            SheetName = sheetName;
            // Without the wait dialog, the animation is hidden and the export starts at once;
            // otherwise it waits for QrduBtnClick.
            if (!isWait)
            {
                this.QrVis = Visibility.Collapsed;
                Export();
            }
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="fileName"></param>
        /// <param name="PromptMsg"></param>
        /// <param name="isWait"></param>
        /// <param name="wpfDataExport"></param>
        public void WPF_DataExport(DataSet ds, string fileName, string PromptMsg, bool isWait, Window wpfDataExport)
        {
            // Storing the DataSet here makes DataExport take the DataSet branch with _exportPath
            // as the file name.
            _tempData = ds;
            _exportPath = fileName;
            NumDoubtfulPoint = PromptMsg;
            if (!isWait)
            {
                this.QrVis = Visibility.Collapsed;
            }
            // This overload never calls Export itself, so the export has to be started from inside
            // the modal window, which stays open until a command sets its DialogResult.
            wpfDataExport.ShowDialog();
        }

        /// <summary>
        /// 导出模式启动
        /// </summary>
        public void Export()
        {
            try
            {
                this.IsFly = true;
                // The path is "" when no folder is configured and null after an exception; both
                // end the export before any task starts.
                if (string.IsNullOrEmpty(GetDataExportPath()))
                {
                    return;
                }
                // The export runs on a thread-pool task, and DataExportWindow writes its result
                // into _directoryPath.
                Task task = Task.Factory.StartNew(() => DataExportWindow());
                // The continuation runs after the task finishes and is not marshalled to the UI
                // thread, so the property changes below are raised from a background thread.
                task.ContinueWith((t) =>
                {
                    this.ExportDriectoryText = _directoryPath;
                    this.FlyPanelIsOpen = true;
                    if (ExportCollection != null || _tempData != null)
                    {
                        // WinLowerRightMsg is a WPF window, so it must be created through the
                        // dispatcher on the UI thread.
                        Application.Current.Dispatcher.Invoke(new Action(() => { ProgressBarShow(); }), new object[0]);
                    }
                });
            }
            catch (Exception ex)
            {
                // Only the synchronous part is covered here; failures inside the task are handled
                // by DataExport's own catch.
                CommonFunctions.WriteExceptionLog(ex, "数据导出");
            }
        }

        private void DataExportWindow()
        {
            // On failure this becomes the error tip text rather than a folder.
            this._directoryPath = this.DataExport();
        }

        public string GetDataExportPath()
        {
            try
            {
                string directoryPath = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(directoryPath))
                {
                    return "";
                }
                // Builds the suffix from a backslash and today's date in yyyy-MM-dd form.
                string strB = "\\" + DateTime.Now.ToString("yyyy-MM-dd");
                // A configured path that already ends in today's folder is used as is, without
                // checking that the folder exists.
                if (directoryPath.EndsWith(strB))
                {
                    _directoryPath = directoryPath;
                    return directoryPath;
                }
                string path;
                // Both "D:\Export\" and "D:\Export" become "D:\Export\" plus today's date, with no
                // doubled backslash.
                if (directoryPath.EndsWith("\\"))
                {
                    path = directoryPath + DateTime.Now.ToString("yyyy-MM-dd");
                }
                else
                {
                    path = directoryPath + strB;
                }
                // Creates the dated folder if it is missing, so the first export of a day makes
                // it.
                if (!Directory.Exists(path))
                {
                    DirectoryInfo di = new DirectoryInfo(path);
                    di.Create();
                }
                _directoryPath = path;
                return path;
            }
            catch (System.Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据导出");
                // Null signals failure, and Export treats it the same as an empty path.
                return null;
            }
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <returns></returns>
        public string DataExport()
        {
            string result="";
            try
            {
                if (_tempData == null)
                {
                    DataTable table = null;

                    if (this.ExportCollection != null)
                    {
                        // The collection is converted into a table shaped by the TempTable
                        // template.
                        table = CommonFunctions.ToDesignateTable(this.ExportCollection.ToList(), TempTable);
                        // The runtime type name of the first item decides whether codes are
                        // translated, and an empty collection skips translation.
                        if (this.ExportCollection.Count > 0)
                        {
                            var propertyInfos = this.ExportCollection.First().GetType();
                            TableChangeHeader(table, propertyInfos.Name);
                        }
                    }
                    // If ExportCollection is null, a null table is passed to DataOutput.
                    result = ExcelHelper.DataOutput(table, SheetName, true, _entityXml, null, null, null);
                }
                else
                {
                    result = ExcelHelper.DataOutput(_tempData, _exportPath, true);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导出Excel");
                // These status properties are set from the background task, and ProgressBarShow
                // later shows ExportStatus in the popup.
                ResultPic = Visibility.Collapsed;
                ExportStatus = "发生错误，导出失败";
                //通过message可以判断错误是否是内存溢出错误
                if (ex.Message.Contains("OutOfMemoryException"))//内存溢出异常
                {
                    // Returns the out-of-memory message, which ends up in _directoryPath and the
                    // popup's explain text.
                    result = GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else//其他异常统一显示
                {
                    result = GlobalSystemParam.ErrTipsText;
                }
            }
            return result;
        }

        /// <summary>
        /// 导出列获取
        /// </summary>
        /// <param name="table">导出table</param>
        /// <param name="infoProperties">数据类型</param>
        private void TableChangeHeader(DataTable table, string infoProperties)
        {
            // Only rows from TradeXmlEntity items are rewritten; tables from other types pass
            // through unchanged.
            if (infoProperties.Equals("TradeXmlEntity"))
            {
                foreach (DataRow row in table.Rows)
                {
                    // Replaces the customs code in each row with the value found in
                    // AreaCodeDictionary under that code's string form.
                    row["CUS_CODE"] = GlobalSystemParam.AreaCodeDictionary[row["CUS_CODE"].ToString()];
                    // string.Equals(object) matches only when the cell holds the string "1", so
                    // non-string cell values fall through to the else branch.
                    if ("1".Equals(row["CBADBIOFLAG"]))
                    {
                        row["CBADBIOFLAG"] = "不良情况";
                    }
                    else if ("0".Equals(row["CBADBIOFLAG"]))
                    {
                        row["CBADBIOFLAG"] = "生物性因素";
                    }
                    else if ("13".Equals(row["CBADBIOFLAG"]))
                    {
                        row["CBADBIOFLAG"] = "转关转入";
                    }
                    else
                    {
                        // Any other flag value, including DBNull, is blanked.
                        row["CBADBIOFLAG"] = "";
                    }
                    // CIQ_CQFLAG values other than "1" and "0" are left as they are.
                    if ("1".Equals(row["CIQ_CQFLAG"]))
                    {
                        row["CIQ_CQFLAG"] = "通关报文(单证报文)";
                    }
                    else if ("0".Equals(row["CIQ_CQFLAG"]))
                    {
                        row["CIQ_CQFLAG"] = "通关报文(报文分离)";
                    }
                }
            }
        }

        public DataExportViewModel()
        {
            // The prompt "准备中..." shows until a WPF_DataExport overload replaces it.
            this._exportStatus = string.Empty;
            this._prompt = "准备中...";
            this._exportDriectoryText = "";
            _directoryPath = string.Empty;
        }

        private void dlgQrBtnClick()
        {
            // The flag is never cleared in this class, so repeated clicks do not start a second
            // export.
            if (_isWait)
            {
                return;
            }
            _isWait = true;
            this.Export();
        }

        /// <summary>
        /// 按文件路径打开文件夹
        /// </summary>
        /// <param name="window">当前Window实例</param>
        private void ExportDriectoryOpenAction(Window window)
        {
            // After an export, _directoryPath holds DataExport's result string rather than
            // necessarily the dated folder.
            ExcelHelper.OpenExcelFiles(_directoryPath);
            if (window != null)
            {
                // Setting DialogResult closes a window shown with ShowDialog.
                window.DialogResult = false;
            }
        }

        /// <summary>
        /// Closes the window the same way CancelAction does; both commands set DialogResult to
        /// false.
        /// </summary>
        private static void FinishedAction(object window)
        {
            if (window != null)
            {
                ((Window)window).DialogResult = false;
            }
        }

        private static void CancelAction(object window)
        {
            if (window != null)
            {
                (window as Window).DialogResult = false;
            }
        }

        /// <summary>
        /// 导出结果提示
        /// </summary>
        private void ProgressBarShow()
        {
            // Builds the lower-right notification, whose DataContext is taken to be a
            // LowerRightMsgViewModel.
            WinLowerRightMsg wlrmExportExcel = new WinLowerRightMsg(true);
            LowerRightMsgViewModel msgViewModel = (LowerRightMsgViewModel)wlrmExportExcel.DataContext;
            msgViewModel.Title = "请等待...";
            // A status of "请等待..." keeps the popup always shown and disables clicking on it.
            if ("请等待...".Equals(ExportStatus))
            {
                msgViewModel.Text = "请等待...";
                msgViewModel.IsEnableClick = false;
                msgViewModel.ShowState = ShowState.始终;
            }
            else if (!string.IsNullOrEmpty(ExportStatus))
            {
                // A non-empty status, such as the error text set by DataExport, is shown as is.
                msgViewModel.Text = ExportStatus;
            }
            else
            {
                // An empty status means DataExport did not fail, so the completion text is shown.
                msgViewModel.Text = "使用Excel导出完毕";
            }
            msgViewModel.ExplainText = _directoryPath;
            // The lambda reads _directoryPath when it is clicked, not when the popup is built.
            msgViewModel.ExplainCommand = new RelayCommand(() => ExcelHelper.OpenExcelFiles(_directoryPath));
            wlrmExportExcel.Show();
            // Raising IsCloseWindow lets a bound view react once the popup is shown.
            IsCloseWindow = true;
        }
    }
}
