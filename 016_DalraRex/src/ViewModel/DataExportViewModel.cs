/*
 * View model behind a WPF export dialog that writes a collection of ParentClass rows to an Excel
 * sheet in a dated export folder. A caller first stores the rows, a template DataTable, the sheet
 * name and the field maps through WPF_DataExport or WPF_DataExport2. GetDataExportPath then
 * resolves and creates the folder, and DataExport turns the rows into a table and hands it to
 * ExcelHelper.DataOutput. Export runs that work on a background task and then shows a lower-right
 * status popup on the UI thread, while WPF_DataExport2 runs it inline and returns the status and
 * the path. _dataExportPath is shared: it first holds the folder and then the value DataExport
 * returns.
 */
using ElraDor.Helper;
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Entities;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Data;
using System.IO;
using WelveLio;
using System.Threading.Tasks;
using System.Windows.Threading;
using ElraDor.WPFWindow;
using ElraDor.ViewModel;

namespace DalraRex.ViewModel
{
    public class DataExportViewModel : ObservableObject
    {
        public static DataExportViewModel instance;

        public DataExportViewModel()
        {
            // Static handle to the most recently constructed instance, so each new dialog replaces
            // the earlier one here.
            instance = this;

            NumDoubtfulPoint ="0";
            ExportDriectoryText = "";                                   //导出目录初始化
            ExportStatus = "文件导出状态";                              //导出状态初始化
            _dataExportPath=string.Empty;
        }

        #region ICommand
        public ICommand QrduBtnClick
        {
            get
            {
                // A new RelayCommand is built on every read of the property; it runs the same
                // background export as WPF_DataExport with isWait false.
                return new RelayCommand(ExportBtnAction);
            }
        }

        public ICommand ExportDriectoryOpen
        {
            get
            {
                return new RelayCommand<Window>(wd =>
                {
                    // Uses the lazily created ExcelHelper, which was built with whatever
                    // _dataExportPath held at its first access.
                    ExcelHelper.OpenExcelFiles(_dataExportPath);
                    if (wd != null)
                    {
                        // Setting DialogResult closes a window that was opened with ShowDialog.
                        wd.DialogResult = false;
                    }
                });
            }
        }

        public ICommand FinishedCommand
        {
            get
            {
                // The delegate is static, so it is created once and shared by every instance.
                if (FinishedButtonAction == null)
                    FinishedButtonAction = delegate(Window wd) { if (wd != null) wd.DialogResult = false; };
                return new RelayCommand<Window>(FinishedButtonAction);
            }
        }

        public RelayCommand<Window> CancelCommand
        {
            get
            {
                // Same lazy static delegate pattern as FinishedCommand; cancelling also reports
                // DialogResult false.
                if (CancelAction == null)
                    CancelAction = delegate(Window wd) { if (wd != null) wd.DialogResult = false; };
                return new RelayCommand<Window>(CancelAction);
            }
        }

        private void ExportBtnAction()
        {
            Export();
        }

        /// <summary>
        /// 导出第二层
        /// </summary>
        /// <param name="selectForExports"></param>
        /// <param name="tempTable"></param>
        /// <param name="isWait"></param>
        /// <param name="dicComment"></param>
        public void WPF_DataExport(ObservableCollection<ParentClass> selectForExports, DataTable tempTable, bool isWait, string sheetName, 
            Dictionary<string, Dictionary<string, string>> entityXml, List<string> notMustFields, Dictionary<string, string> dicComment = null)
        {
            HXExportFKCollection = selectForExports;
            TempTable = tempTable;
            // Shows the row count. A null selectForExports throws here, after HXExportFKCollection
            // and TempTable are already set.
            NumDoubtfulPoint = string.Format("导出第二层：{0}", selectForExports.Count);
            SheetName = sheetName;
            _entityXml = entityXml;
            _notMustFields = notMustFields;
            // Only this entry point sets _dicComment, so WPF_DataExport2 reuses whatever value an
            // earlier call left.
            _dicComment = dicComment;
            // With isWait true the state is only stored, and the export waits for QrduBtnClick;
            // otherwise the confirm button is hidden and the export starts at once.
            if (!isWait)
            {
                QrVis = Visibility.Collapsed;
                Export();
            }
            
        }

        /// <summary>
        /// 导出第一层
        /// </summary>
        /// <param name="selectForExports"></param>
        /// <param name="tempTable"></param>
        /// <param name="sheetName"></param>
        public List<string> WPF_DataExport2(ObservableCollection<ParentClass> selectForExports, DataTable tempTable, string sheetName,
            Dictionary<string, Dictionary<string, string>> entityXml, List<string> notMustFields)
        {
            // The list stays empty when no folder could be resolved or an exception escapes; on
            // success it holds the status text first and the output path second.
            List<string> result = new List<string>();

            HXExportFKCollection = selectForExports;
            TempTable = tempTable;
            SheetName = sheetName;
            _entityXml = entityXml;
            _notMustFields = notMustFields;

            try
            {
                // GetDataExportPath returns an empty string when nothing is configured and null on
                // error, and IsNullOrEmpty treats both as no folder.
                if (string.IsNullOrEmpty(GetDataExportPath())) // 返回导出目录
                {
                    return result;
                }

                // Runs on the calling thread, unlike Export, so the two result entries below are
                // read after the export has finished.
                ExportToFile(); // 导出操作

                result.Add(ExportStatus);
                result.Add(_dataExportPath);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据导出失败！");
            }

            return result;
        }

        /// <summary>
        /// 导出
        /// </summary>
        public void Export()
        {
            Task task = null;
            try
            {
                // IsFly is raised before the folder check, so it is set even when nothing gets
                // exported.
                IsFly = true;
                if (!string.IsNullOrEmpty(GetDataExportPath()))
                {
                    // The export runs on a thread-pool task, and DoEvents is chained as its
                    // continuation, so the popup appears only after DataExport returns.
                    task = Task.Factory.StartNew(() => ExportToFile()); //使用线程
                    task.ContinueWith(PP => DoEvents());
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据导出失败！");
            }
        }

        private void ExportToFile()
        {
            // Overwrites the folder path with DataExport's return value, which on failure is one
            // of the GlobalSystemParam error texts.
            _dataExportPath = DataExport();
        }

        /// <summary>
        /// Runs on the continuation's thread-pool thread. The property setters raise change
        /// notifications from there, and only the window work is marshalled to the UI thread.
        /// </summary>
        private void DoEvents()
        {
            ExportDriectoryText = _dataExportPath;

            FlyPanelIsOpen = true;

            // No popup is shown when no collection was supplied.
            if (null != HXExportFKCollection)
            {
                // Invoke blocks until the UI thread has created and shown the window, since WPF
                // windows must be created on the dispatcher thread.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    var window = new WinLowerRightMsg(true);
                    var lowerRightMsgViewModel = (LowerRightMsgViewModel)window.DataContext;
                    lowerRightMsgViewModel.Title = "文件导出状态";

                    // The failure text is the one DataExport sets in its catch block; it also
                    // turns off clicking and sets the popup's state to ShowState.StopAsync.
                    if ("文件导出失败".Equals(ExportStatus))
                    {
                        lowerRightMsgViewModel.Text = "文件导出失败";
                        lowerRightMsgViewModel.IsEnableClick = false;
                        lowerRightMsgViewModel.ShowState = ShowState.StopAsync;
                    }
                    else
                    {
                        lowerRightMsgViewModel.Text = "文件导出成功";
                    }

                    // On failure this holds the error text rather than a file path.
                    lowerRightMsgViewModel.ExplainText = _dataExportPath;
                    lowerRightMsgViewModel.ExplainCommand = new RelayCommand(() =>
                    {
                        ExcelHelper.OpenExcelFiles(_dataExportPath);
                    });
                    window.Show();
                    IsCloseWindow = true;
                }));
            }
        }

        /// <summary>
        /// 获取数据导出目录
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            try
            {
                // Reads the configured export root; the date folder is derived from it on each
                // call.
                string path = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(path))
                {
                    return "";
                }
                var dateTime = "" + DateTime.Now.ToString("yyyy-MM-dd");
                string exportPath;
                // If the configured path already ends with today's date in yyyy-MM-dd form, it is
                // used as it is and no folder is created.
                if (path.EndsWith(dateTime))
                {
                    _dataExportPath = path;
                    return path;
                }
                if (path.EndsWith(""))
                {
                    exportPath = path + DateTime.Now.ToString("yyyy-MM-dd");
                }
                else
                {
                    exportPath = path + dateTime;
                }
                // The folder is created only when it is missing, so repeated exports on the same
                // day share one folder.
                if (!Directory.Exists(exportPath))
                {
                    var directoryInfo = new DirectoryInfo(exportPath);
                    directoryInfo.Create();
                }
                // The folder is stored for ExportToFile and for the lazily built ExcelHelper.
                _dataExportPath = exportPath;
                return exportPath;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据导出失败！");
                return null;
            }
        }

        public string DataExport()
        {
            try
            {
                // Resets the status before each run, so a failure from an earlier run does not
                // carry over.
                ExportStatus = "文件导出状态";
                DataTable dt = null;
                if (HXExportFKCollection != null)
                {
                    // Clone copies only TempTable's schema, so the conversion gets a fresh empty
                    // table and TempTable itself is left unchanged.
                    dt = CommonFunctions.ToDesignateTable(HXExportFKCollection.ToList<ParentClass>(), TempTable.Clone());
                }

                // When HXExportFKCollection is null, dt stays null and is still passed to
                // DataOutput.
                return ExcelHelper.DataOutput(dt, SheetName, true, _entityXml, _notMustFields, null, _dicComment); // 导出数据

            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据导出失败！");
                // On failure the result picture is hidden and the status switches to the text
                // DoEvents and WPF_DataExport2 check.
                ResultPic = Visibility.Collapsed;
                ExportStatus = "文件导出失败";
                if (ex.Message.Contains(""))
                {
                    return GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    return GlobalSystemParam.ErrTipsText; 
                }
            }
        }

        #endregion

        #region += property+=

        /// <summary>
        /// 设置DataTable
        /// </summary>
        public DataTable TempTable { get; set; }

        /// <summary>
        /// 导出sheet
        /// </summary>
        public string SheetName { get; set; }

        /// <summary>
        /// 导出数据集合
        /// </summary>
        public ObservableCollection<ParentClass> HXExportFKCollection { get; set; }


        /// <summary>
        /// 数据导出目录
        /// </summary>
        private string _dataExportPath;

        private ExcelHelper _excelHelper;
        private string _numDoubtfulPoint;
        private bool _flyPanelIsOpen;
        private string _exportDriectoryText;
        private Visibility _resultPic;
        private string _exportStatus;
        private bool _isCloseWindow;
        private Visibility _qrVis;
        private bool _isFly;

        /// <summary>
        /// Field maps and comment map passed on to ExcelHelper.DataOutput on each export.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _entityXml;

        private List<string> _notMustFields;
        private Dictionary<string, string> _dicComment;

        public ExcelHelper ExcelHelper
        {
            get
            {
                if (_excelHelper == null)
                {
                    // Created once, with the path current at first access; a later change of
                    // _dataExportPath does not reach an existing helper unless the setter replaces
                    // it.
                    _excelHelper = new ExcelHelper(_dataExportPath);
                }
                return _excelHelper;
            }
            set { _excelHelper = value; }
        }

        public string NumDoubtfulPoint
        {
            get { return _numDoubtfulPoint; }
            set { _numDoubtfulPoint = value; this.RaisePropertyChanged("NumDoubtfulPoint"); }
        }

        public bool FlyPanelIsOpen
        {
            get { return _flyPanelIsOpen; }
            set { _flyPanelIsOpen = value; this.RaisePropertyChanged("FlyPanelIsOpen"); }
        }

        public string ExportDriectoryText
        {
            get { return _exportDriectoryText; }
            set { _exportDriectoryText = value; this.RaisePropertyChanged("ExportDriectoryText"); }
        }

        public Visibility ResultPic
        {
            get { return _resultPic; }
            set { _resultPic = value; this.RaisePropertyChanged("ResultPic"); }
        }

        public string ExportStatus
        {
            get { return _exportStatus; }
            set { _exportStatus = value; this.RaisePropertyChanged("ExportStatus"); }
        }

        public bool IsCloseWindow
        {
            get { return _isCloseWindow; }
            set { _isCloseWindow = value; this.RaisePropertyChanged("IsCloseWindow"); }
        }

        public Visibility QrVis
        {
            get { return _qrVis; }
            set { _qrVis = value; this.RaisePropertyChanged("QrVis"); }
        }

        public bool IsFly
        {
            get { return _isFly; }
            set { _isFly = value; this.RaisePropertyChanged("IsFly"); }
        }

        private static Action<Window> FinishedButtonAction = null;

        private static Action<Window> CancelAction = null;

        #endregion
    }
}
