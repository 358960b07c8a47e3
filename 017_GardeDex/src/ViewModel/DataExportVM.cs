/*
 * Drives an export dialog that writes data to Excel through ExcelHelper. A caller passes either a
 * collection of ParentClass items with a template table, sheet name and mapping dictionary, or a
 * ready DataSet with a file name. Export builds a dated folder under the configured export path,
 * runs DataExport on a background task, and then shows a lower-right notice on the UI thread and
 * sets IsCloseWindow. The field _ExportDirectory is shared: it first holds that folder and is then
 * replaced by DataExport's return value, which the open commands later use.
 */
using ETRIMP_Common;
using WelveLio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using ElraDor.Helper;
using ElraDor.ViewModel;
using ElraDor.WPFWindow;
using Entities;
using System.Threading.Tasks;

namespace GardeDex.ViewModel
{
    /// <summary>
    /// DataExportVM(ViewModel视同器论视图模型类)
    /// </summary>
    public class DataExportVM : ObservableObject
    {
        /// <summary>
        /// DataExportVM构造函数
        /// </summary>
        public DataExportVM()
        {
            this.ExportStatus = "正在导出...";//设置导出状态
            this._ExportDriectoryText = "";
            _ExportDirectory = string.Empty;
            // This is the raw configured text. The collection overload of WPF_DataExport later
            // replaces it with the same text formatted with the item count.
            this.NumDoubtfulPoint = GlobalSystemParam.pgSaveSubmitText;//设置待提示信息
        }

        /// <summary>
        /// When set, this data set takes precedence over ExportCollection in DataExport.
        /// </summary>
        private DataSet _Ds;//可疑点导出数据集
        private string _FileName;//导出文件名
        /// <summary>
        /// After GetDataExportPath this is the dated folder. After the background export it holds
        /// DataExport's result, which is a file path or an error tip.
        /// </summary>
        private string _ExportDirectory;//导出路径
        private ExcelHelper _ExcelHelper;//excelhelper类型实例
        private string _NumDoubtfulPoint;//当前待导出可疑点信息
        private string _ExportDriectoryText;//导出路径显示文字
        /// <summary>
        /// This stays Visible unless DataExport catches an exception.
        /// </summary>
        private Visibility _ResultPic = Visibility.Visible;//结果图片显示与否
        private string _ExportStatus;//导出状态
        private bool _IsCloseWindow;//是否关闭窗口
        /// <summary>
        /// Visibility.Visible is the enum default, so the confirm button shows until a non-waiting
        /// export collapses it.
        /// </summary>
        private Visibility _QrVis;//确认按钮显示
        private bool _IsFly;//是否飞行
        /// <summary>
        /// This is shared by every command object that QrduBtnClick returns, so the guard holds
        /// across them.
        /// </summary>
        private bool isOk = false;//是否确认导出
        /// <summary>
        /// This nested mapping is only stored here and passed unchanged to ExcelHelper.DataOutput
        /// for collection exports.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _EntityXml;//对应度xml
        private DataTable _TempTable = null;
        /// <summary>
        /// 业务模板
        /// </summary>
        public DataTable TempTable
        {
            get { return _TempTable; }
            set
            {
                // No change notification is raised, so bindings will not see later updates. The
                // value is read when DataExport runs.
                _TempTable = value;
            }
        }

        private string _SheetName;//excel表格名
        /// <summary>
        /// excel表格名字
        /// </summary>
        public string SheetName
        {
            get { return _SheetName; }
            set
            {
                // This is used as the sheet name for collection exports only. Data set exports
                // pass _FileName instead.
                _SheetName = value;
            }
        }

        private ObservableCollection<ParentClass> _ExportCollection;//要导出的数据集合
        /// <summary>
        /// 要导出的数据集合
        /// </summary>
        public ObservableCollection<ParentClass> ExportCollection
        {
            get { return _ExportCollection; }
            set
            {
                // This is read again in the export continuation. A null here together with a null
                // _Ds suppresses the completion notice.
                _ExportCollection = value;
            }
        }

        /// <summary>
        /// ExcelHelper类实例
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (_ExcelHelper == null)
                {
                    // The helper is created on first read with whatever _ExportDirectory holds at
                    // that moment. Later changes to the field do not reach it. In Export the first
                    // read normally happens inside DataExport, after GetDataExportPath has stored
                    // the dated folder.
                    _ExcelHelper = new ExcelHelper(_ExportDirectory);
                }
                return _ExcelHelper;
            }
            set
            {
                _ExcelHelper = value;
            }
        }

        /// <summary>
        /// 当前待导出可疑数据信息
        /// </summary>
        public string NumDoubtfulPoint
        {
            get { return this._NumDoubtfulPoint; }
            set
            {
                _NumDoubtfulPoint = value;
                RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        /// <summary>
        /// 导出路径显示文字
        /// </summary>
        public string ExportDriectoryText
        {
            get { return this._ExportDriectoryText; }
            set
            {
                _ExportDriectoryText = value;
                RaisePropertyChanged("ExportDriectoryText");
            }
        }

        /// <summary>
        /// 结果图片显示与否
        /// </summary>
        public Visibility ResultPic
        {
            get { return this._ResultPic; }
            set
            {
                _ResultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }

        /// <summary>
        /// 导出状态
        /// </summary>
        public string ExportStatus
        {
            get { return this._ExportStatus; }
            set
            {
                _ExportStatus = value;
                RaisePropertyChanged("ExportStatus");
            }
        }

        /// <summary>
        /// 是否关闭窗口
        /// </summary>
        public bool IsCloseWindow
        {
            get { return this._IsCloseWindow; }
            set
            {
                _IsCloseWindow = value;
                RaisePropertyChanged("IsCloseWindow");
            }
        }

        /// <summary>
        /// 确认按钮显示
        /// </summary>
        public Visibility QrVis
        {
            get { return this._QrVis; }
            set
            {
                _QrVis = value;
                RaisePropertyChanged("QrVis");
            }
        }

        /// <summary>
        /// 是否飞行
        /// </summary>
        public bool IsFly
        {
            get { return this._IsFly; }
            set
            {
                _IsFly = value;
                RaisePropertyChanged("IsFly");
            }
        }

        /// <summary>
        /// 确认按钮事件
        /// </summary>
        public ICommand QrduBtnClick
        {
            get
            {
                // Each read of the property returns a new command, but the isOk flag they check is
                // shared.
                return new RelayCommand(() =>
                {
                    if (isOk)//开启导出事件前判断 是否已经确认导出
                    {
                        return;
                    }
                    // The flag is reset only when no export folder is available, so repeated
                    // clicks otherwise start at most one export per instance of this view model.
                    isOk = true;
                    Export();//开启导出事件
                });
            }
        }

        /// <summary>
        /// 命令打开导出路径
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get
            {
                // The parameter is the dialog window. Setting DialogResult closes a window opened
                // with ShowDialog.
                return new RelayCommand<Window>(w =>
                {
                    if (ExcelHelper != null)
                    {
                        // After an export, _ExportDirectory holds DataExport's return value rather
                        // than the folder.
                        ExcelHelper.OpenExcelFiles(_ExportDirectory);//打开要导出的文件夹
                    }
                    if (w != null)
                    {
                        w.DialogResult = false;
                    }
                });
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public RelayCommand<Window> CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(w =>
                {
                    if (w != null)
                    {
                        w.DialogResult = false;
                    }
                });
            }
        }

        /// <summary>
        /// 调用导出方法
        /// </summary>
        /// <param name="selectForExports">单据实体集合</param>
        /// <param name="tempTable">表格结构</param>
        /// <param name="isWait">是否等待</param>
        /// <param name="sheetName">表格标签名</param>
        /// <param name="entityXml">对照度xml</param>
        public void WPF_DataExport(ObservableCollection<ParentClass> selectForExports, DataTable tempTable, bool isWait, string sheetName, Dictionary<string, Dictionary<string, string>> entityXml)
        {
            ExportCollection = selectForExports;
            TempTable = tempTable;
            _EntityXml = entityXml;
            // string.Format fills any {0} in the configured text with the count. For example, 12
            // selected items put 12 there.
            NumDoubtfulPoint = string.Format(GlobalSystemParam.pgSaveSubmitText, selectForExports.Count);
            SheetName = sheetName;
            if (isWait == false)
            {
                QrVis = Visibility.Collapsed;
                // The export starts before the caller shows any window, and its work continues in
                // the background.
                Export();
            }
        }

        /// <summary>
        /// 调用导出方法
        /// </summary>
        /// <param name="ds">需要导出的数据集</param>
        /// <param name="fileName">导出文件名</param>
        /// <param name="PromptMsg">提示信息</param>
        /// <param name="isWait">是否等待</param>
        /// <param name="wpfDataExport">导出窗口</param>
        public void WPF_DataExport(DataSet ds, string fileName, string PromptMsg, bool isWait, Window wpfDataExport)
        {
            _Ds = ds;//需要导出的数据集
            _FileName = fileName;
            NumDoubtfulPoint = PromptMsg;
            // As in the collection overload, the confirm button is hidden and the export starts
            // at once.
            if (isWait == false)
            {
                QrVis = System.Windows.Visibility.Collapsed;
                Export();
            }
            // ShowDialog blocks until the window closes. Otherwise the data set is exported when
            // the confirm command runs.
            wpfDataExport.ShowDialog();
        }

        /// <summary>
        /// 导出方法(执行导出事件)
        /// </summary>
        public void Export()
        {
            Task exportTask = null;
            try
            {
                // In the shown code this flag is cleared again only on the no-folder path.
                IsFly = true;//开启导出事件

                // An empty result means no configured path, and null means creating the folder
                // threw. Either way nothing is exported and the confirm button may be used again.
                if (string.IsNullOrEmpty(GetDataExportPath()))
                {
                    IsFly = false;
                    isOk = false;
                    ETRIMP_MessageBoxWPF.Show(null, "导出失败，未能获取导出目录！", ETRIMP_MessageBoxCaption.提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
                    return;
                }

                // DataExport runs on a thread-pool task, so this method returns to the UI thread
                // at once.
                exportTask = Task.Factory.StartNew(() =>
                {
                    // This replaces the dated folder with the output file path or, on failure, the
                    // error tip text.
                    _ExportDirectory = this.DataExport();
                });

                // ContinueWith with default options runs whether or not the task faulted.
                // DataExport catches its own exceptions, so this normally follows a completed
                // task.
                exportTask.ContinueWith((c) =>
                {
                    this.ExportDriectoryText = this._ExportDirectory;//设置导出路径显示文字
                    // The notice is shown only when a data source was supplied through one of the
                    // WPF_DataExport overloads.
                    if (this.ExportCollection != null || this._Ds != null)
                    {
                        // The notice is a WPF window, so it is created and shown on the
                        // application dispatcher thread.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            WinLowerRightMsg win = new WinLowerRightMsg(true);//导出完成之后 给出提示信息
                            LowerRightMsgViewModel vm = (LowerRightMsgViewModel)win.DataContext;
                            vm.Title = "消息提示";
                            // The completed branch is taken only when ExportStatus holds exactly
                            // that text. The constructor's initial status and DataExport's failure
                            // status both fall to the else branch.
                            if ("导出完成".Equals(ExportStatus))
                            {
                                vm.Text = "导出完成";
                                vm.IsEnableClick = false;
                                vm.ShowState = ShowState.已隐藏;
                            }
                            else
                            {
                                vm.Text = "导出完成提示";
                            }
                            vm.ExplainText = _ExportDirectory;
                            // Clicking the explanation opens the stored result through the same
                            // helper that wrote it.
                            vm.ExplainCommand = new RelayCommand(() =>
                            {
                                ExcelHelper.OpenExcelFiles(_ExportDirectory);
                            });
                            win.Show();
                            // This tells the bound view to close. Nothing in this class sets it
                            // back to false.
                            IsCloseWindow = true;
                        }));
                    }
                });
            }
            catch (Exception ex)
            {
                // This catches only errors thrown while checking the folder or scheduling the
                // task. Work inside the task and its continuation runs later, outside this try.
                CommonFunctions.WriteExceptionLog(ex, "导出");
            }
        }

        /// <summary>
        /// 获取导出位置
        /// </summary>
        /// <returns>返回一个路径</returns>
        public string GetDataExportPath()
        {
            try
            {
                //------导出的输出目录-------
                //从本配置文件中获取导出目录
                string exportDirectory = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(exportDirectory))
                {
                    //没有获取到导出目录
                    return "";
                }

                // The folder name is the current time formatted with commonDateTimeFormat,
                // prefixed with a backslash.
                string dateFolder = "\\" + DateTime.Now.ToString(GlobalSystemParam.commonDateTimeFormat);
                // A configured path that already ends in today's folder is returned as is, without
                // checking that it exists.
                if (exportDirectory.EndsWith(dateFolder))
                {
                    //已经以日期文件夹结尾
                    _ExportDirectory = exportDirectory;
                    return exportDirectory;
                }

                //以文件作文件夹结尾
                if (exportDirectory.EndsWith("\\"))
                {
                    exportDirectory = exportDirectory + DateTime.Now.ToString(GlobalSystemParam.commonDateTimeFormat);
                }
                else
                {
                    exportDirectory = exportDirectory + dateFolder;
                }

                DirectoryInfo dir = new DirectoryInfo(exportDirectory);
                //判断文件夹是否存在，不存在就创建
                if (!Directory.Exists(exportDirectory))
                {
                    // This creates any missing parent folders as well.
                    dir.Create();
                }

                // The folder is stored before returning, so the ExcelHelper created afterwards is
                // bound to it.
                _ExportDirectory = exportDirectory;
                return exportDirectory;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导出");
                // Null marks a thrown error, while an empty string marks a missing setting. Export
                // treats both the same way.
                return null;
            }
        }

        /// <summary>
        /// 执行导出
        /// </summary>
        /// <returns>导出文件路径或错误提示</returns>
        public string DataExport()
        {
            string filePath = null;//放置导出文件全路径
            try
            {
                // If both sources are set, the data set is exported and the collection is ignored.
                if (this._Ds == null)
                {
                    DataTable table = null;

                    if (ExportCollection != null)
                    {
                        // The items are turned into rows using TempTable as the template. If
                        // ExportCollection is null, table stays null and is passed on as is.
                        table = CommonFunctions.ToDesignateTable(ExportCollection.ToList(), TempTable);//通过dataTable扩展类获得要数据集合
                        if (ExportCollection.Count > 0)
                        {
                            // The runtime type name of the first item is used, so this step is
                            // skipped for an empty collection.
                            CompletionData(table, ExportCollection.First().GetType().Name);
                        }
                    }
                    filePath = ExcelHelper.DataOutput(table, SheetName, true, _EntityXml);//导出调用方法
                }
                else
                {
                    // The data set overload of DataOutput takes the file name and no mapping
                    // dictionary.
                    filePath = ExcelHelper.DataOutput(_Ds, this._FileName, true);//导出调用方法
                }
            }

            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "导出");
                // The result picture is hidden and the failure status is set so the bound view
                // shows the error.
                ResultPic = Visibility.Collapsed;
                this.ExportStatus = "导出失败";//导出结果提示
                // An exception whose message contains this text returns the out-of-memory tip. Any
                // other exception returns the general error tip.
                if (ex.Message.Contains("内存不足"))
                {
                    filePath = GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    filePath = GlobalSystemParam.ErrTipsText;
                }
            }
            // Callers get either the value DataOutput returned or one of the two tip texts. Export
            // stores that value in _ExportDirectory.
            return filePath;
        }

        /// <summary>
        /// This is called only from DataExport, with the built table and the first item's type
        /// name, when the collection is not empty.
        /// </summary>
        private void CompletionData(DataTable dt, string className)
        {

        }
    }
}
