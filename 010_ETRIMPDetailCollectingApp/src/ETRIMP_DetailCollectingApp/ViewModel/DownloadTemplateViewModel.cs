/*
 * Lets the user pick a template code from a combo list and writes an Excel template for it on a
 * BackgroundWorker. DownloadClick checks the selection and resolves the export folder, then
 * InitBackGroundWork starts the worker, whose DoWork runs DownLoadTemplateTable; that method loads
 * field metadata into this object's fields, builds the column headers and hands them to
 * DataExport. RunWorkCompleted hides the progress bar, clears the busy flag and opens the flyout
 * unless CancelClick set DoWorkStop. isDownloading and DoWorkStop are the state shared between the
 * UI commands and the worker callbacks.
 */
using ETRIMP_Common;
using TorvoNix;
using WelveLio;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using DradaZo;

namespace ETRIMP_DetailCollectingApp.ViewModel
{
    public partial class DownloadTemplateViewModel : ObservableObject
    {
        /// <summary>
        /// The list is built once here, so later changes to the zero-rate flag, foreign-service
        /// visibility or declare version do not alter it; F, D, R and L are added in every case.
        /// </summary>
        public DownloadTemplateViewModel()
        {
            ComboxCollection.Add("F", "基础模式");
            ComboxCollection.Add("D", "扩展卷票模式");
            // Reads the shared TaxableServicesViewModel.instance, so that instance must exist
            // before this view model is constructed.
            if(TaxableServicesViewModel.instance.IsHaveZeroTaxRate )
            {
                ComboxCollection.Add("E", "附加税（费）计算模式");
            }

            ComboxCollection.Add("R", "收费公路通行费");
            if (GlobalSystemParam.ForeignServiceVisibility == Visibility.Visible )
            {
                ComboxCollection.Add("G", "出口企业清单");
                ComboxCollection.Add("Z", "旅客运输服务");
                ComboxCollection.Add("ZA", "旅客运输服务航空运输");
                ComboxCollection.Add("ZF", "旅客运输服务铁路运输");
            }
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.起征点监控版)
            {
                ComboxCollection.Add("J", "抵减企业表");
            }
            ComboxCollection.Add("L", "运输收入");
        }
        #region 下载文件相关
        /// <summary>
        /// Replaced by a new worker on each download; DownLoadTemplateTable and CancelClick both
        /// read it.
        /// </summary>
        private BackgroundWorker m_Worker;
        public bool DoWorkStop = false;
        /// <summary>
        /// Refilled on every run by GetExcelRowDefaultValue and passed unchanged to the Excel
        /// helper together with the two lists and dicComment below.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> lstFiledDefaultValue;
        List<string> lstAutoCalculationFields;
        List<string> lstTkCfgMustInputFields;
        Dictionary<string, string> dicComment;
        /// <summary>
        /// Maps column name to caption; its enumeration order becomes the column order of the
        /// exported table.
        /// </summary>
        Dictionary<string, string> dicImportTitle = new Dictionary<string, string>();
        Dictionary<string, string> _comboxCollection = new Dictionary<string, string>();

        /// <summary>
        /// 自定义ComboBox集合
        /// </summary>
        public Dictionary<string, string> ComboxCollection
        {
            get
            {
                return _comboxCollection;
            }
            set
            {
                _comboxCollection = value;
                base.RaisePropertyChanged("ComboxCollection");
            }
        }
        string _cbxDbfcodeValue = "";
        /// <summary>
        /// 选择下载模板类型
        /// </summary>
        public string CbxDbfcodeValue
        {
            get { return _cbxDbfcodeValue; }
            set
            {
                _cbxDbfcodeValue = value;
                this.RaisePropertyChanged("CbxDbfcodeValue");
            }
        }
        string _exportDriectoryText = "";
        /// <summary>
        /// 导出路径
        /// </summary>
        public string ExportDriectoryText
        {
            set { _exportDriectoryText = value; this.RaisePropertyChanged("ExportDriectoryText"); }
            get
            {
                return _exportDriectoryText;
            }
        }
        ExcelHelper _excelHelper;
        /// <summary>
        /// Excel操作类
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                // Created once, with the export path text present at first access; later changes
                // to ExportDriectoryText do not create a new helper.
                if (_excelHelper == null)
                {
                    _excelHelper = new ExcelHelper(ExportDriectoryText);
                }
                return _excelHelper;
            }
            set { _excelHelper = value; }
        }
        bool _isopenflyPanel;
        /// <summary>
        /// 是否打开flyPanel
        /// </summary>
        public bool IsopenflyPanel
        {
            get
            {
                return _isopenflyPanel;                
            }
            set { _isopenflyPanel = value;this.RaisePropertyChanged("IsopenflyPanel"); }
        }
        Visibility _progressBarVisibility = Visibility.Collapsed;
        public Visibility ProgressBarVisibility
        {
            get
            {
                return _progressBarVisibility;
            }
            set { _progressBarVisibility = value; this.RaisePropertyChanged("ProgressBarVisibility"); }
        }
        string _numDoubtfulPoint;
        /// <summary>
        /// 存疑点
        /// </summary>
        public string NumDoubtfulPoint
        {
            get
            {
                return _numDoubtfulPoint;
            }
            set { _numDoubtfulPoint = value; this.RaisePropertyChanged("NumDoubtfulPoint"); }
        }
        Visibility _lbViewVisibility = Visibility.Hidden;
        /// <summary>
        /// 下载结果提示
        /// </summary>
        public Visibility LbViewVisibility
        {
            get
            {
                return _lbViewVisibility;
            }
            set { _lbViewVisibility = value; this.RaisePropertyChanged("LbViewVisibility"); }
        }
        Visibility _resultPic;
        /// <summary>
        /// 下载结果图片
        /// </summary>
        public Visibility ResultPic
        {
            get
            {
                return _resultPic;
            }
            set { _resultPic = value; this.RaisePropertyChanged("ResultPic"); }
        }
        string _downloadStatus;
        /// <summary>
        /// 下载结果状态显示
        /// </summary>
        public string DownloadStatus
        {
            get
            {
                return _downloadStatus;
            }
            set { _downloadStatus = value; this.RaisePropertyChanged("DownloadStatus"); }
        }
        #endregion

        /// <summary>
        /// 下载模板Table
        /// </summary>
        public void DownLoadTemplateTable()
        {
            // Runs on the worker thread and needs m_Worker to be set, so it is only reached
            // through InitBackGroundWork.
            string entityName = CbxDbfcodeValue;
            List<string> ctlst = new List<string>();//不导出字段
            // Must come first: it clears and refills dicImportTitle and lstFiledDefaultValue,
            // which the column loop and DataExport read.
            this.GetExcelRowDefaultValue(entityName);
            this.lstAutoCalculationFields = DetailCollectingViewModel.instance.GetAutoCalculationField(entityName);
            this.lstTkCfgMustInputFields = DetailCollectingViewModel.instance.GetMustField(entityName);
            this.dicComment = DetailCollectingViewModel.instance.GetDicComment(this.CbxDbfcodeValue);
            // Replaces the empty list created above with the keys that must not become columns.
            ctlst = DetailCollectingViewModel.instance.IsNotImportField(entityName);
            DataTable dt = new DataTable();
            if (this.dicImportTitle != null && this.dicImportTitle.Count != 0)
            {
                foreach (KeyValuePair<string, string> kv in this.dicImportTitle)
                {
                    // A field listed both as a default title and as not-imported is left out; with
                    // an empty dicImportTitle the table has no columns but is still exported.
                    if (ctlst.Contains(kv.Key))
                        continue;
                    dt.Columns.Add(new DataColumn() { ColumnName = kv.Key, Caption = kv.Value });
                }
            }
            // The only cancellation check; a cancel requested after this point still lets the file
            // be written, although RunWorkCompleted then skips the flyout.
            if (this.m_Worker.CancellationPending)
            {
                this.m_Worker.Dispose();
                return;
            }

            // On success this holds whatever DataInvoiceOutput returns; on failure it holds the
            // error tip text from DataExport.
            ExportDriectoryText = DataExport(dt, entityName);
        }
        /// <summary>
        /// 切换下载模板 选择模板加载默认值
        /// </summary>
        /// <param name="entityName"></param>
        public void SetCheckEntityName(string entityName)
        {
            // Keeps a requested code only if it is one of the offered entries.
            if (ComboxCollection.ContainsKey(entityName))
            {
                CbxDbfcodeValue = entityName;
            }
            else
            {
                // Falls back to the first key the dictionary enumerates; the collection always has
                // entries, so this key is not null.
                CbxDbfcodeValue = ComboxCollection.FirstOrDefault().Key;
            }
        }

        #region 下载到EXCEL操作

        /// <summary>
        /// 获取下载模板文件
        /// </summary>
        /// <param name="exporTable"></param>
        /// <returns></returns>
        public string DataExport(DataTable exporTable, string sheetName)
        {
            try
            {
                // The sheet is named after the template code passed as sheetName.
                return this.ExcelHelper.DataInvoiceOutput(exporTable, sheetName, true, this.lstFiledDefaultValue, this.lstAutoCalculationFields, this.lstTkCfgMustInputFields, this.dicComment);
            }
            catch (Exception e1)
            {
                CommonFunctions.WriteExceptionLog(e1, "Excel下载！");
                ResultPic = Visibility.Collapsed;
                DownloadStatus = "Excel下载失败！";
                // Any exception is logged and turned into the error tip text plus a failure
                // status, so the worker itself finishes without an error.
                return GlobalSystemParam.ErrTipsText;
            }
        }
        /// <summary>
        /// 获取用于下载excel列的默认值
        /// </summary>
        /// <param name="entityName"></param>
        private void GetExcelRowDefaultValue(string entityName)
        {
            dicImportTitle.Clear();
            DetailCollectionBizLogic tb = new DetailCollectionBizLogic();
            this.lstFiledDefaultValue = tb.LoadEntitiesDictionary(entityName, "CN_NAME");
            // On no metadata dicImportTitle stays empty, so only an empty table is exported.
            if (this.lstFiledDefaultValue == null || this.lstFiledDefaultValue.Count == 0)
            {
                return;
            }
            // Only rows whose DEFAULT_FIELD equals "is" become titles; such rows must also carry
            // NAME and CN_NAME, or indexing throws.
            foreach (var item in this.lstFiledDefaultValue.Values.Where(e=>e.ContainsKey("DEFAULT_FIELD")).Where(e=>e["DEFAULT_FIELD"].Equals("is")))
            {                          
                // Add requires distinct NAME values; a repeated NAME throws ArgumentException.
                dicImportTitle.Add(item["NAME"], item["CN_NAME"]);
            }
            // BAT_NO is never a column, even when its row is marked as a default field.
            dicImportTitle.Remove("BAT_NO");
        }       

        #endregion

        #region 下载导出模式选择
        /// <summary>
        /// 获取路径
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            try
            {
                string _path1 = new CommonXmlManager().GetExportPath();
                if (string.IsNullOrEmpty(_path1))
                {
                    // An unset configured path stops the download without changing
                    // ExportDriectoryText.
                    return "";
                }
                // A path already ending in \Local\Download is used as is, without an existence
                // check or directory creation.
                if (_path1.EndsWith("\\Local\\Download"))
                {
                    ExportDriectoryText = _path1;
                    return _path1;
                }
                string finalpath1;
                // Both forms yield one separator: "C:\Data" and "C:\Data\" each become
                // "C:\Data\Local\Download".
                if (_path1.EndsWith("\\"))
                {
                    finalpath1 = _path1 + "Local\\Download";
                }
                else
                {
                    finalpath1 = _path1 + "\\Local\\Download";
                }
                // Creates the folder, including any missing parents, so the export has a target.
                if (!System.IO.Directory.Exists(finalpath1))
                {
                    DirectoryInfo info = new DirectoryInfo(finalpath1);
                    info.Create();
                }
                ExportDriectoryText = finalpath1;
                return finalpath1;
            }
            catch (Exception exce)
            {
                Console.WriteLine(exce);
                // DownloadClick treats this null like an empty path and does not start a download.
                return null;
            }
        }
        #endregion
        #region 后台下载Template
        private void InitBackGroundWork()
        {
            this.m_Worker = new BackgroundWorker();
            this.m_Worker.WorkerReportsProgress = true;
            // Needed for CancelClick's CancelAsync to set CancellationPending, which
            // DownLoadTemplateTable checks.
            this.m_Worker.WorkerSupportsCancellation = true;
            this.m_Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(GetTemplateDoWork);
            this.m_Worker.ProgressChanged += new ProgressChangedEventHandler(this.ProgressChanged);
            this.m_Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.RunWorkCompleted);
            this.m_Worker.RunWorkerAsync();
        }
        /// <summary>
        /// 异步 下载模板DoWork
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetTemplateDoWork(object sender, DoWorkEventArgs e)
        {
            // Does not set e.Cancel, so a cancelled run is recognised in RunWorkCompleted only
            // through DoWorkStop.
            DownLoadTemplateTable();          
        }
        private void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// 异步 下载模板完成  判断是否取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // CancelClick sets this flag. A cancelled run skips the flyout
            // update. Clearing the flag keeps the next completed run from being treated as
            // cancelled.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                ProgressBarVisibility = Visibility.Collapsed;
                isDownloading = false;
                return;
            }
            // The flyout opens after a completed run even when DataExport reported a failure.
            IsopenflyPanel = true;
            ProgressBarVisibility = Visibility.Collapsed;
            isDownloading = false;
        }
        bool isDownloading = false;
        #endregion
        #region 按钮操作相关

        public ICommand DownLoadTemplateCommand
        {
            // Each read builds a new command instance.
            get { return new RelayCommand<Window>(a => this.DownloadClick(a)); }
        }
        private void DownloadClick(Window window)
        {
            // With no template selected, the hint label is shown and nothing else happens.
            if (string.IsNullOrEmpty(this.CbxDbfcodeValue))
            {
                LbViewVisibility = Visibility.Visible;
                return;
            }
            // Also sets ExportDriectoryText to the resolved folder before the worker starts.
            if (string.IsNullOrEmpty(this.GetDataExportPath()))
            {
                return;
            }
            // Guards against a second click while a worker is running; RunWorkCompleted clears the
            // flag.
            if (isDownloading)
            {
                return;
            }
            isDownloading = true;
            ProgressBarVisibility = Visibility.Visible;
            InitBackGroundWork();
        }
        public ICommand ExportDriectoryOpen
        {
            get { return new RelayCommand(() => ExportDriectoryOpenClick()); }
        }
        private void ExportDriectoryOpenClick()
        {
            // A value without a backslash, such as an empty string, is not opened.
            if (ExportDriectoryText.Contains(@"\"))
                ExcelHelper.OpenExcelFiles(ExportDriectoryText);
        }
        public ICommand btnOpenFinish
        {
            get { return new RelayCommand<Window>(btnOpenFinishClick); }
        }
        private static void btnOpenFinishClick(object obj)
        {
            // A null parameter is ignored; a non-Window object becomes null after the cast.
            if (obj == null) return;
            Window window = obj as Window;
            // On a window opened with ShowDialog, setting DialogResult closes it.
            window.DialogResult = false;
        }
        public ICommand CancelCommand
        {
            get { return new RelayCommand<Window>(a => this.CancelClick(a)); }
        }
        private void CancelClick(Window window)
        {          
            // Only a running worker is cancelled; DoWorkStop tells RunWorkerCompleted to skip the
            // flyout.
            if (m_Worker != null && m_Worker.IsBusy && m_Worker.IsBusy == true)
            {
                m_Worker.CancelAsync();
                this.DoWorkStop = true;
            }
            // The window is closed whether or not a download was running.
            if (window != null)
            {
                window.Close();
            }
        }
        #endregion
    }
}
