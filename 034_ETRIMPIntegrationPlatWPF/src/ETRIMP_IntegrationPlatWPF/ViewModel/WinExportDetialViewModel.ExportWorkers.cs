/*
 * Holds the export window's bound state and runs its data export. SelectData turns each name in
 * BgdList into an OutwardInvoice row whose Remark holds that name, filling
 * WinCauseDescriptionList. InitializationExportExcelBackgroundWorker starts a BackgroundWorker
 * that calls ExportData off the UI thread. When the worker finishes, the completed handler reports
 * the error or success through the dispatcher, then hides the progress bar and clears the export
 * flag. GetDownloadTemplatePath and GetDataExportPath read the configured export folder and derive
 * a templates or per-day subfolder, creating it when needed. Both store the result in
 * ExportDriectoryText, which the lazily built ExcelHelper reads on its first use.
 */
using ETRIMP_Common;//公共方法
using ElraDor.Helper;
using EvmeBex;//Tables引用
using WelveLio;
using CylaVio;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using Entities.InvoiceEntities;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Button = System.Windows.Controls.Button;
using Image = System.Windows.Controls.Image;
using ToolTip = System.Windows.Controls.ToolTip;
using DDIT.OnlineDeclare;
using System.Collections.ObjectModel;
using System.Data.OleDb;
using DataColumn = System.Data.DataColumn;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class WinExportDetialViewModel : ObservableObject
    {


        private ObservableCollection<OutwardInvoice> _winCauseDescriptionList;

        /// <summary>
        /// Rows shown in the view. SelectData appends to this collection, so it must already be
        /// assigned before that call.
        /// </summary>
        public ObservableCollection<OutwardInvoice> WinCauseDescriptionList
        {
            get { return _winCauseDescriptionList; }
            set
            {
                _winCauseDescriptionList = value;
                this.RaisePropertyChanged("WinCauseDescriptionList");
            }
        }
        /// <summary>
        /// 数据库需要显示的所有表名
        /// </summary>
        public List<string> BgdList = null;





        #region windows控件属性

        private Visibility _progressBarVisibility;

        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                _progressBarVisibility = value;
                this.RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        
        private string _exportDriectoryText;

        public string ExportDriectoryText
        {
            get { return _exportDriectoryText; }
            set
            {
                _exportDriectoryText = value;
                this.RaisePropertyChanged("ExportDriectoryText");
            }
        }

        private BackgroundWorker _exportExcelBackgroundWork;
        private BackgroundWorker _querycheckResultWorker;
        #endregion windows控件属性

        /// <summary>
        /// 导出数据weather
        /// </summary>
        private bool _isExportData;

        /// <summary>
        /// Maps 列名 values to 字段 values for one table. LoadTableColumnImport rebuilds it and calls
        /// Clear on it first, so it must already be created.
        /// </summary>
        private Dictionary<string, string> cbgTableCHColoumDic;//英字典文件

        private string _taishaua;
        /// <summary>
        /// excelhelper对文件的操作
        /// </summary>
        private ExcelHelper _excelHelper;

        /// <summary>
        /// The helper is created on the first get from the ExportDriectoryText of that moment, then
        /// cached. Later changes to the folder text do not reach it unless a new helper is assigned
        /// through the setter.
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (this._excelHelper == null)
                {
                    _excelHelper = new ExcelHelper(ExportDriectoryText);
                }
                return _excelHelper;
            }
            set
            {
                this._excelHelper = value;
            }
        }

        #region IntelligentReport

        private Visibility _dlzmNoVisibility;
        /// <summary>
        /// 委托书编号显示状态
        /// </summary>
        public Visibility DlzmNoVisibility
        {
            get
            {
                return this._dlzmNoVisibility;
            }
            set 
            {
                this._dlzmNoVisibility = value;
                RaisePropertyChanged("DlzmNoVisibility");
            }
        }
        /// <summary>
        /// 给出file的path
        /// </summary>
        public string FilePath;

        private ExcelHelper _excelHelpers;
        /// <summary>
        /// excelhelper对文件的操作
        /// </summary>
        public ExcelHelper ExcelHelpers
        {
            // Unlike ExcelHelper, every get builds a new helper from the current FilePath, so two
            // reads give two separate instances.
            get
            {
                this._excelHelpers = new ExcelHelper(FilePath);
                return this._excelHelpers;
            }
        }

        private string _importDataErrowString;

        public string ImportDataErrowString
        {
            get { return _importDataErrowString; }
            set
            {
                _importDataErrowString = value;
                this.RaisePropertyChanged("ImportDataErrowString");
            }
        }

        private bool _isErrorFlyoutOpen;

        public bool IsErrorFlyoutOpen
        {
            get { return _isErrorFlyoutOpen; }
            set
            {
                _isErrorFlyoutOpen = value;
                this.RaisePropertyChanged("IsErrorFlyoutOpen");
            }
        }

        private Visibility _errowDetailVisibility;

        public Visibility ErrowDetailVisibility
        {
            get { return _errowDetailVisibility; }
            set
            {
                _errowDetailVisibility = value;
                this.RaisePropertyChanged("ErrowDetailVisibility");
            }
        }

        //导入数据的需要检查的表cell
        public static IntelligentReportDataCheckLogic _dataCheckLogic = null;
        /*导 入到数据库的数据*/
        private DataTable _cytk_findData = null;
        //导入excel时插入数据库的字段名
        public List<string> _importPassColumns;
        #endregion

        private StringBuilder _strBuilder;//错误详细内容

        public string DateOfIssue = "";
        public string Batch = "";



        /// <summary>
        /// 把Excel 数据源Dictionary集合反射到Entity 中
        /// </summary>
        /// <param name="tableName"></param>
        private void LoadTableColumnImport(string tableName)
        {
            // Cleared first so entries from a previously loaded table never mix in. When the
            // lookup returns null or nothing, the method returns with the dictionary left empty.
            cbgTableCHColoumDic.Clear();
            Dictionary<string, Dictionary<string, string>> disDic = new IntelligentBussinessInformationCheckScore().LoadEntitiesExportDictionary(tableName, "Property");
            if (disDic == null || disDic.Count == 0)
            {
                return;
            }
            // Keeps only rows whose 表格 equals tableName and whose 列名 contains no 【. Every row must
            // carry both keys or the indexer throws, and a repeated 列名 makes Add throw
            // ArgumentException.
            foreach (Dictionary<string, string> dr in disDic.Values.Where(dic => (dic["表格"] == tableName) && (!dic["列名"].Contains("【"))))
            {
                cbgTableCHColoumDic.Add(dr["列名"], dr["字段"]);
            }
            // Drops an "abc" entry if one came through; Remove does nothing when the key is
            // absent.
            cbgTableCHColoumDic.Remove("abc");
        }

        /// <summary>
        /// 查询当前选定数据
        /// </summary>
        public void SelectData()
        {
            try
            {
                // Each name becomes a new row appended after any rows already present, so calling
                // this twice lists the names twice. A null BgdList or collection throws inside the
                // try and is reported through ShowMessageBox.
                foreach (string tableName in BgdList)
                {
                    OutwardInvoice bgd = new OutwardInvoice();
                    bgd.Remark = tableName;
                    WinCauseDescriptionList.Add(bgd);
                }
            }
            catch (Exception e)
            {
                ShowMessageBox(e, "SelectIntelligentBussinessInformation()执行出错！");
            }
        }


        /// <summary>
        /// Excel导出线程初始化
        /// </summary>
        private void InitializationExportExcelBackgroundWorker()
        {
            // Each call builds a new worker, replaces the field and starts it at once. Progress
            // reporting and cancellation are enabled, but the progress handler does nothing.
            this._exportExcelBackgroundWork = new BackgroundWorker();
            this._exportExcelBackgroundWork.DoWork += ExportBackgroundWorker_DoWork;
            this._exportExcelBackgroundWork.RunWorkerCompleted += ExportExcelBackgroundWorker_RunWorkerCompleted;
            this._exportExcelBackgroundWork.WorkerReportsProgress = true;
            this._exportExcelBackgroundWork.ProgressChanged += ExportExcelBackgroundWorker_ProgressChanged;
            this._exportExcelBackgroundWork.WorkerSupportsCancellation = true;
            this._exportExcelBackgroundWork.RunWorkerAsync();
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        private void ExportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread. An exception from ExportData is not caught here; it
            // reaches the completed handler as e.Error.
            ExportData();     
        }

        /// <summary>
        /// 进度条改变时执行方法
        /// </summary>
        private void ExportExcelBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }
        /// <summary>
        /// 线程完成执行的方法
        /// </summary>
        private void ExportExcelBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Marshals the messages to the UI thread. The return on error only leaves this lambda,
            // so the progress bar is still collapsed and the export flag still reset below in both
            // outcomes.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (e.Error != null)
                {
                    ShowMessageBox(e.Error, "ExportData()执行出错！");
                    return;
                }
                //批量数据生成完毕
                CommonMethods.ShowMessageBox("批量数据生成完毕！");
            }), new object[0]);
            this.ProgressBarVisibility = Visibility.Collapsed;
            this._isExportData = false;
        }


        /// <summary>
        /// 导出文件目录
        /// </summary>
        public string GetDownloadTemplatePath()
        {
            string path = null;
            try
            {
                // Reads the configured export folder. An empty value yields an empty result and
                // leaves ExportDriectoryText unchanged.
                var tempPath = (string)new CommonXmlManager().selectDataExportPath();
                if (string.IsNullOrEmpty(tempPath))
                {
                    path = "";
                }
                else if (tempPath.EndsWith(@"\templates"))
                {
                    // A path that already ends in \templates is used as is, without checking that
                    // the folder exists.
                    this.ExportDriectoryText = tempPath;
                    path = tempPath;
                }
                else
                {
                    // Appends the subfolder with exactly one separator: D:\out and D:\out\ both
                    // become D:\out\templates.
                    if (tempPath.EndsWith("\\"))
                    {
                        path = tempPath + "templates";
                    }
                    else
                    {
                        path = tempPath + @"\templates";
                    }
                    // Creates the folder, along with any missing parents, only when it is absent.
                    if (!Directory.Exists(path))
                    {
                        DirectoryInfo di = new DirectoryInfo(path);
                        di.Create();
                    }
                    this.ExportDriectoryText = path;
                }

            }
            catch (Exception e)
            {
                // Any failure, such as a folder that cannot be created, is logged through
                // ExceptionManager and returns null. Callers must therefore tell null (error)
                // apart from the empty string (no path configured).
                ExceptionManager.Cmanage(e);
                return null;
            }
            return path;
        }

        public string GetDataExportPath()
        {
            string path = null;
            try
            {
                var tempPath = (string)new CommonXmlManager().selectDataExportPath();//xml
                
                if (string.IsNullOrEmpty(tempPath))
                {
                    path = "";
                }
                else
                {
                    // A backslash plus today's date in yyyy-MM-dd form, giving one folder per day
                    // under the configured path.
                    string date = "\\" + DateTime.Now.ToString("yyyy-MM-dd");
                    // A configured path that already names today's folder is reused as is. A
                    // folder named for another day does not match, so today's date is appended
                    // beneath it.
                    if (tempPath.EndsWith(date))
                    {//已是当天的文件夹
                        this.ExportDriectoryText = tempPath;
                        path = tempPath;
                    }
                    else
                    {
                        if (tempPath.EndsWith("\\"))
                        {
                            // With a trailing backslash only the date is added, so D:\out\ and
                            // D:\out both end as D:\out\ followed by today's date.
                            path = tempPath + DateTime.Now.ToString("yyyy-MM-dd");
                        }
                        else
                        {
                            path = tempPath + date;
                        }
                        if (!Directory.Exists(path))
                        {
                            DirectoryInfo di = new DirectoryInfo(path);
                            di.Create();
                        }
                        this.ExportDriectoryText = path;
                    }
                }

            }
            catch (Exception e)
            {
                // Unlike GetDownloadTemplatePath, errors here are shown to the user rather than
                // only logged; null again marks failure.
                ShowMessageBox(e, "GetDataExportPath()执行出错！");
                return null;
            }
            return path;
        }
    }
}
