/*
 * A WPF view model that exports the records selected on a dialog to an Excel file on a background
 * thread. The export command resolves and creates the target directory, then starts a
 * BackgroundWorker. The worker turns the selected records into a DataTable shaped by TempTable and
 * picks the sheet name from the first record's type. It then hands that table to ExcelHelper with
 * EntityXml, the two field lists and DicComment. All of these inputs must be assigned before the
 * command runs; afterwards the written file path, or an error text, is left in ExportDriectoryText
 * and the completion handler sets IsOpenFlyOpenFiles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Input;
using CertificationEntities;
using ETRIMP_Common;
using ElraDor.Helper;
using WelveLio;
using System.Linq;

namespace SyneTia.ViewModel
{
    public class DataExportViewModel : ObservableObject
    {
        /// <summary>
        /// Holds the most recently constructed view model; each constructor call overwrites it, so
        /// with two dialogs open only the newer one is reachable here.
        /// </summary>
        public static DataExportViewModel instance;

        /// <summary>
        /// 后台执行导出数据
        /// </summary>
        private BackgroundWorker bkworkerExportData;

        /// <summary>
        /// excel辅助类，自定义的类
        /// </summary>
        private ExcelHelper exceHelper;

        /// <summary>
        /// 查看文件打开状态
        /// </summary>
        private bool isOpenFlyOpenFiles = false;

        /// <summary>
        /// 提示信息文字
        /// </summary>
        private String _tipsText = "";

        /// <summary>
        /// 导出的目录
        /// </summary>
        private string strExportDriectory = "";

        /// <summary>
        /// 控制是否显示导出结果
        /// </summary>
        private Visibility resultPic;

        /// <summary>
        /// 导出状态
        /// </summary>
        private string strExportStatus = "";

        /// <summary>
        /// 控制导出的UI界面按钮是否可用
        /// </summary>
        private bool isEnableClick = true;

        /// <summary>
        /// 实体类转换的xml对象集合
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _xmldic;

        /// <summary>
        /// 非必输项
        /// </summary>
        private List<string> notMustFields;

        /// <summary>
        /// 必输项
        /// </summary>
        private List<string> mustFields;

        /// <summary>
        /// 页面选择的表头信息
        /// </summary>
        private Dictionary<string, string> comment;

        /// <summary>
        /// 临时表
        /// </summary>
        private DataTable _tmptable;

        /// <summary>
        /// 选择的对象集合
        /// </summary>
        private ObservableCollection<IDataInfo> _selectedCustomsDeclarationsCollection;

        #region 构造方法及属性

        /// <summary>
        /// 只是进行了简单的初始化
        /// </summary>
        public DataExportViewModel()
        {
            #region 属性初始化


            // Published in the static field so other code can reach the live dialog's view model
            // without a reference to the window.
            instance = this;
            #endregion
        }
        /// <summary>
        /// 临时表
        /// </summary>
        public DataTable TempTable
        {
            get
            {
                return this._tmptable;
            }
            set
            {
                this._tmptable = value;
            }
        }

        /// <summary>
        /// excel辅助类
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                // Created lazily with the directory text as it is at first access. In the export
                // path GetDataExportPath has already set ExportDriectoryText by then. Later
                // changes to that property do not reach an existing helper unless this property is
                // reassigned.
                if (exceHelper == null)
                    exceHelper = new ExcelHelper(ExportDriectoryText);
                return exceHelper;
            }
            set
            {
                exceHelper = value;
            }
        }
		
		/// <summary>
        /// 是否打开文件夹属性
        /// </summary>
        public bool IsOpenFlyOpenFiles
        {
            get
            {
                return isOpenFlyOpenFiles;
            }
            set
            {
                // The setter raises PropertyChanged on every assignment, even when the value is
                // unchanged, so bound triggers fire again on each export completion.
                isOpenFlyOpenFiles = value;
                this.RaisePropertyChanged("IsOpenFlyOpenFiles");
            }
        }

        /// <summary>
        /// 提示信息文字属性
        /// </summary>
        public String TipsText
        {
            get
            {
                return _tipsText;
            }

            set
            {
                _tipsText = value;
                this.RaisePropertyChanged("TipsText");
            }
        }

        /// <summary>
        /// 选择了要导出的报关单集合
        /// </summary>
        public ObservableCollection<IDataInfo> SelectedCustomsDeclarationsCollection
        {
            // No change notification here, unlike the neighbouring properties: replacing the
            // collection after binding will not update the UI, and the worker reads whatever
            // instance is current when it runs.
            get { return _selectedCustomsDeclarationsCollection; }
            set { _selectedCustomsDeclarationsCollection = value; }
        }

        /// <summary>
        /// 要导出的目录路径信息的属性
        /// </summary>
        public string ExportDriectoryText
        {
            get
            {
                return strExportDriectory;
            }
            set
            {
                strExportDriectory = value;
                this.RaisePropertyChanged("ExportDriectoryText");
            }
        }

        /// <summary>
        /// 控制是否显示导出信息状态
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
                this.RaisePropertyChanged("ResultPic");
            }
        }

        /// <summary>
        /// 导出状态属性
        /// </summary>
        public string ExportStatus
        {
            get
            {
                return strExportStatus;
            }

            set
            {
                strExportStatus = value;
                this.RaisePropertyChanged("ExportStatus");
            }
        }

        /// <summary>
        /// 控制导出的UI界面按钮是否可用属性
        /// </summary>
        public bool IsEnableClick
        {
            get
            {
                return isEnableClick;
            }

            set
            {
                isEnableClick = value;
                this.RaisePropertyChanged("IsEnableClick");
            }
        }

        /// <summary>
        /// 实体类转换的xml对象集合属性
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> EntityXml
        {
            get
            {
                return _xmldic;
            }
            set
            {
                _xmldic = value;
            }
        }
        /// <summary>
        /// 非必填项
        /// </summary>
        public List<string> NotMustFields
        {
            get
            {
                return notMustFields;
            }
            set
            {
                notMustFields = value;
            }
        }

        /// <summary>
        /// 必填项
        /// </summary>
        public List<string> MustFields
        {
            get
            {
                return mustFields;
            }
            set
            {
                mustFields = value;
            }
        }

        /// <summary>
        /// 页面选择的表头
        /// </summary>
        public Dictionary<string, string> DicComment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
            }
        }

        #endregion

        #region 执行导出的相关操作

        /// <summary>
        /// 数据导出命令
        /// </summary>
        public ICommand DataOutCommand
        {
            // A new RelayCommand is built on every get; the binding normally reads it once, so
            // this only matters to code that compares command instances.
            get { return new RelayCommand(DataOut); }
        }

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(this.Cancel); }
        }

        /// <summary>
        /// 打开文件夹命令
        /// </summary>
        public ICommand ExportDriectoryOpen
        {
            get { return new RelayCommand(this.OpenExportFile); }
        }

        /// <summary>
        /// 完成命令
        /// </summary>
        public ICommand FinishCommand
        {
            get
            {
                // Setting DialogResult closes a window shown with ShowDialog; the value false is
                // reported back to the caller of ShowDialog.
                return new RelayCommand<Window>(_ => { _.DialogResult = false; });
            }
        }

        /// <summary>
        /// 执行数据导出命令，导出进行中时不再重复导出
        /// </summary>
        private void DataOut()
        {
            // Only a worker that is still running blocks a new export; a finished or never-created
            // worker lets the export start again.
            if (bkworkerExportData == null || !bkworkerExportData.IsBusy)
            {
                ExportDataReady();
            }
        }

        /// <summary>
        /// 准备进行数据导出
        /// </summary>
        private void ExportDataReady()
        {
            try
            {
                // A null (exception while resolving) or empty (no directory configured) path both
                // abort the export silently before any worker is created.
                if (String.IsNullOrEmpty(GetDataExportPath()))
                {
                    return;
                }

                InitExportWork();       //进行导出处理
            }

            catch (Exception e)
            {
                // Failures here are only written to the console; the UI state is left unchanged.
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// 获取导出报关单的目录
        /// </summary>
        /// <returns>返回导出报关单的目录</returns>
        public string GetDataExportPath()
        {
            string dir;
            string path;
            try
            {
                //得到导出目录的绝对路径
                CommonXmlManager cm = new CommonXmlManager();
                dir = cm.GetExportPath();
                // An unset export path from the configuration means nothing is exported; the
                // caller treats the empty result as a stop signal.
                if (String.IsNullOrEmpty(dir))
                {
                    return "";
                }
                // A configured path ending in a backslash is used exactly as given and is not
                // created here, so it must already exist for the write to succeed.
                if (dir.EndsWith("\\"))
                {
                    ExportDriectoryText = dir;
                    return dir;
                }
                else if (dir.EndsWith(""))
                {
                    path = dir + "";
                }
                else
                {
                    path = Path.Combine(dir, DateTime.Now.ToString(""));
                }
                // The directory is created only when missing; DirectoryInfo.Create also creates
                // any missing parent folders.
                if (!Directory.Exists(path))   //判断路径是否存在，不存在就创建路径
                {
                    DirectoryInfo info = new DirectoryInfo(path);
                    info.Create();
                }

                // Stored before returning so the lazily created ExcelHelper and the dialog both
                // see the resolved folder.
                ExportDriectoryText = path;
                return path;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // Null rather than empty marks a failure; ExportDataReady's IsNullOrEmpty check
                // handles both the same way.
                return null;
            }
        }

        /// <summary>
        /// 初始化数据导出工作者
        /// </summary>
        private void InitExportWork()
        {
            // A fresh worker is created for each export, so the busy check in DataOut and the
            // check in Cancel always refer to the latest run.
            bkworkerExportData = new BackgroundWorker();

            // 是否支持取消
            bkworkerExportData.WorkerSupportsCancellation = true;
            // 两个事件（后台工作和工作完成）
            bkworkerExportData.DoWork += DataExport_DoWork;
            // RunWorkerCompleted fires after DoWork returns on every path, including the early
            // returns and the caught-exception path, so completion alone does not mean a file was
            // written.
            bkworkerExportData.RunWorkerCompleted += InitExportWork_RunWorkerCompleted;
            // 开始执行后台操作
            bkworkerExportData.RunWorkerAsync();
        }

        /// <summary>
        /// 初始化导出工作完成时触发的方法
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="e"></param>
        private void InitExportWork_RunWorkerCompleted(object arg1, RunWorkerCompletedEventArgs e)
        {
            IsOpenFlyOpenFiles = true;
        }

        /// <summary>
        /// 进行数据导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataExport_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The conversion runs before the empty check, using TempTable as the column
                // template; a null collection throws here and lands in the catch below.
                System.Data.DataTable dt = CommonFunctions.ToDesignateTable<IDataInfo>(SelectedCustomsDeclarationsCollection, TempTable);
                string sheetName;
                // With no selected records nothing is written, yet the completion handler still
                // sets IsOpenFlyOpenFiles to true.
                if (SelectedCustomsDeclarationsCollection.Count < 1)
                {
                    return;
                }
                // Only the first record's runtime type name decides the sheet name, so a
                // collection mixing entity types is named after its first element.
                sheetName = GetSheetNameByEntisyTypeName(SelectedCustomsDeclarationsCollection[0].GetType().Name);
                // Cancellation is checked once, after conversion and before the file is written;
                // the write itself is not interrupted.
                if (bkworkerExportData.CancellationPending)
                {
                    bkworkerExportData.Dispose();
                    return;
                }
                // The path returned by DataOutput replaces the directory text; OpenExportFile
                // later passes this value to ExcelHelper.
                ExportDriectoryText = ExcelHelper.DataOutput(dt, sheetName, true, _xmldic, notMustFields, mustFields, comment);
            }
            catch (Exception ex)
            {
                // On failure the result picture is hidden, the dialog's buttons are disabled and
                // the error is logged. ExportDriectoryText then carries a user message instead of
                // a path, which later OpenExportFile calls will pass on.
                ResultPic = System.Windows.Visibility.Collapsed;
                IsEnableClick = false;
                CommonFunctions.WriteExceptionLog(ex, "");
                ExportStatus = "";

                if (ex.Message.Contains(""))
                {
                    // Which message is shown depends on the text of the caught exception's
                    // message, not its type.
                    ExportDriectoryText = GlobalSystemParam.ExportOutOfMemoryTest;
                }
                else
                {
                    ExportDriectoryText = GlobalSystemParam.ErrTipsText;
                }
            }
        }

        /// <summary>
        /// 通过实体名称获取EXCEL表的名称
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetSheetNameByEntisyTypeName(string name)
        {
            string sheetName;
            // Matched against the runtime type name, not the full name; any type not listed falls
            // to the default branch and gets an empty sheet name.
            switch (name)
            {
                case "CustomsDeclaration":
                    sheetName = "";
                    break;
                case "CustomsDeclarationBList":
                    sheetName = "";
                    break;
                case "CustomsDeclarationCList":
                    sheetName = "";
                    break;
                case "ClearanceChange":
                    sheetName = "";
                    break;
                case "OutSideData":
                    sheetName = "";
                    break;
                case "PurchaseAndSales":
                    sheetName = "";
                    break;
                case "PurchaseCollection":
                    sheetName = "";
                    break;
                case "SaleCollection":
                    sheetName = "";
                    break;
                default:
                    sheetName = string.Empty;
                    break;
            }
            return sheetName;
        }

        /// <summary>
        /// 取消导出的处理方法
        /// </summary>
        /// <param name="window"></param>
        private void Cancel(Window window)
        {
            // While an export is running the window stays open and nothing is cancelled; once the
            // worker has finished, or if none was ever started, the window closes.
            if (bkworkerExportData != null)
            {
                if (!bkworkerExportData.IsBusy)
                {
                    if (window != null)
                    {
                        window.Close();
                    }
                }
            }
            else
            {
                if (window != null)
                {
                    window.Close();
                }
            }
        }

        /// <summary>
        /// 点击文件夹图标的按钮时触发的方法
        /// </summary>
        private void OpenExportFile()
        {
            if (ExportDriectoryText.Contains(""))
            {
                // Whatever ExportDriectoryText holds at click time is passed on: the written file
                // path after a successful export, the resolved folder before one, or the error
                // message after a failure.
                ExcelHelper.OpenExcelFiles(ExportDriectoryText);
            }
        }

        #endregion
    }
}
