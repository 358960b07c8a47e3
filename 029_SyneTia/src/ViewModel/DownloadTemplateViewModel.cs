/*
 * Backs a WPF dialog that writes an Excel import template for the report type picked in a combo
 * box, with no data rows except one sample row for 税票. The constructor fills the choices from the
 * declare system type and a global flag. The download command checks the choice, resolves and
 * creates the export folder, then starts a BackgroundWorker. On that worker, DownLoadTemplateTable
 * maps the choice to a field key, InitializationCbxFields loads field lists and column captions
 * into shared fields, and DataExport passes them with a built DataTable to ExcelHelper. The
 * completion handler and the cancel command coordinate through DoWorkStop and _isDownloading, and
 * the export result ends up in ExportDriectoryText.
 */
using ETRIMP_Common;
using SyneTiaBizLogic;
using ElraDor.Helper;
using WelveLio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SyneTia.ViewModel
{
    public class DownloadTemplateViewModel : ObservableObject
    {

        /// <summary>
        /// 必填项集合
        /// </summary>
        List<string> _mustFields;

        /// <summary>
        /// 非必填项集合
        /// </summary>
        List<string> _notMustFields;

        /// <summary>
        /// 不能出现的列集合
        /// </summary>
        List<string> _notImportFields;


        /// <summary>
        /// 列名与批注集合
        /// </summary>
        Dictionary<string, string> _columnComments;

        
        /// <summary>
        /// 业务字段
        /// </summary>
        Dictionary<string, Dictionary<string, string>> _businessFields;

        /// <summary>
        /// 数据导出报表的项和该项的值
        /// </summary>
        Dictionary<string, string> _exportColumns = new Dictionary<string, string>();

        /// <summary>
        /// ComboxBox选择框列表
        /// </summary>
        public ObservableCollection<string> ComboxCollection
        {
            get
            {
                return _comboxCollection;
            }

            set
            {
                _comboxCollection = value;
                this.RaisePropertyChanged("ComboxCollection");
            }
        }

        /// <summary>
        /// ComboxBox选择列表
        /// </summary>
        ObservableCollection<string> _comboxCollection = new ObservableCollection<string>();

        /// <summary>
        /// 选择报关单、税票、统计汇总表等的值
        /// </summary>
        public string CbxDbfcodeValue
        {
            get
            {
                return _cbxDbfcodeValue;
            }

            set
            {
                _cbxDbfcodeValue = value;
                RaisePropertyChanged("CbxDbfcodeValue");
            }
        }

        /// <summary>
        /// 选择的报关单、税票等
        /// </summary>
        string _cbxDbfcodeValue = "";

        /// <summary>
        /// 数据导出路径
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
                RaisePropertyChanged("ExportDriectoryText");
            }
        }

        /// <summary>
        /// 数据导出路径存储变量
        /// </summary>
        string _exportDriectoryText = "";

        /// <summary>
        /// excel辅助类
        /// </summary>
        public ExcelHelper ExcelHelper
        {
            get
            {
                if (_excelHelper == null)
                {
                    // The helper is created once, with whatever ExportDriectoryText holds at first
                    // access; later path changes do not rebuild it, though the setter can replace
                    // it.
                    _excelHelper = new ExcelHelper(ExportDriectoryText);
                }
                return _excelHelper;
            }

            set
            {
                _excelHelper = value;
            }
        }
        /// <summary>
        /// excel辅助类存储变量
        /// </summary>
        private ExcelHelper _excelHelper;

        /// <summary>
        /// Expander展开状态
        /// </summary>
        public bool IsopenflyPanel
        {
            get
            {
                return _isopenflyPanel;
            }

            set
            {
                _isopenflyPanel = value;
                RaisePropertyChanged("IsopenflyPanel");
            }
        }

        /// <summary>
        /// Expander展开状态存储变量
        /// </summary>
        bool _isopenflyPanel;

        /// <summary>
        /// 滚动栏隐藏
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return _progressBarVisibility;
            }

            set
            {
                _progressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        /// <summary>
        /// 滚动栏隐藏存储变量
        /// </summary>
        Visibility _progressBarVisibility = Visibility.Hidden;

        /// <summary>
        /// 提示状态信息
        /// </summary>
        public string NumDoubtfulPoint
        {
            get
            {
                return _numDoubtfulPoint;
            }

            set
            {
                _numDoubtfulPoint = value;
                RaisePropertyChanged("NumDoubtfulPoint");
            }
        }

        /// <summary>
        /// 提示状态信息存储变量
        /// </summary>
        string _numDoubtfulPoint = "";

        /// <summary>
        /// 提示状态信息是否展示
        /// </summary>
        public Visibility LbViewVisibility
        {
            get
            {
                return _lbViewVisibility;
            }

            set
            {
                _lbViewVisibility = value;
                RaisePropertyChanged("LbViewVisibility");
            }
        }

        /// <summary>
        /// 提示状态信息是否展示存储变量
        /// </summary>
        Visibility _lbViewVisibility = Visibility.Hidden;

        /// <summary>
        /// 模板是否正在下载
        /// </summary>
        bool _isDownloading;

        /// <summary>
        /// 下载完成状态的图标是否展示
        /// </summary>
        public Visibility ResultPic
        {
            get
            {
                return _resultPic;
            }

            set
            {
                _resultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }
        /// <summary>
        /// 下载完成状态的图标是否展示存储变量
        /// </summary>
        Visibility _resultPic;

        /// <summary>
        /// 模板下载状态
        /// </summary>
        public string DownloadStatus
        {
            get
            {
                return _downloadStatus;
            }

            set
            {
                _downloadStatus = value;
                RaisePropertyChanged("DownloadStatus");
            }
        }

        /// <summary>
        /// 模板下载存储变量
        /// </summary>
        string _downloadStatus = "";

        /// <summary>
        /// 模板下载线程
        /// </summary>
        BackgroundWorker _downloadWorker;

        /// <summary>
        /// 界面展示的操作状态
        /// </summary>
        public bool DoWorkStop;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DownloadTemplateViewModel()
        {
            // Import mode adds 系统商品 as a sixth choice that export mode lacks; each string must
            // match a case label in DownLoadTemplateTable exactly, or the switch selects no field
            // key.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Export)
            {
                ComboxCollection.Add("预归类交易");
                ComboxCollection.Add("报关单");
                ComboxCollection.Add("税票");
                ComboxCollection.Add("统计汇总表");
                ComboxCollection.Add("预归类交易2");
            }
            else
            {
                ComboxCollection.Add("预归类交易");
                ComboxCollection.Add("报关单");
                ComboxCollection.Add("税票");
                ComboxCollection.Add("统计汇总表");
                ComboxCollection.Add("预归类交易2");
                ComboxCollection.Add("系统商品");
            }

            // These two choices are appended to either list only when the global flag is set, so
            // they always come last.
            if (GlobalSystemParam.IsHaveJyhxFunction)
            {
                ComboxCollection.Add("统计汇总表2");
                ComboxCollection.Add("报关单2");
            }
        }



        /// <summary>
        /// 模板下载
        /// </summary>
        public void DownLoadTemplateTable()
        {
            DataTable exporTable;//导出模板的table

            // InitializationCbxFields fills this dictionary with Add, which throws on a key
            // already present, so columns left from an earlier download must be cleared first or a
            // second download would fail on its first repeated column.
            _exportColumns.Clear();

            // Most choices get _出口 or _进口 appended depending on the system type, e.g. 报关单 in
            // import mode becomes 报关单_进口; 系统商品 is used unchanged. A value matching no case skips
            // initialization, leaving _exportColumns empty and the other field lists as an earlier
            // run left them.
            switch (CbxDbfcodeValue)
            {
                case "预归类交易":
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Export)
                    {
                        InitializationCbxFields("预归类交易_出口");
                    }
                    else
                    {
                        InitializationCbxFields("预归类交易_进口");
                    }
                    break;
                case "报关单":
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Export)
                    {
                        InitializationCbxFields("报关单_出口");
                    }
                    else
                    {
                        InitializationCbxFields("报关单_进口");
                    }
                    break;
                case "税票":
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Export)
                    {
                        InitializationCbxFields("税票_出口");
                    }
                    else
                    {
                        InitializationCbxFields("税票_进口");
                    }
                    break;
                case "统计汇总表":
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Export)
                    {
                        InitializationCbxFields("统计汇总表_出口");
                    }
                    else
                    {
                        InitializationCbxFields("统计汇总表_进口");
                    }
                    break;
                case "预归类交易2":
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Export)
                    {
                        InitializationCbxFields("预归类交易2_出口");
                    }
                    else
                    {
                        InitializationCbxFields("预归类交易2_进口");
                    }
                    break;
                case "系统商品":
                    InitializationCbxFields("系统商品");
                    break;
                case "统计汇总表2":
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Export)
                    {
                        InitializationCbxFields("统计汇总表2_出口");
                    }
                    else
                    {
                        InitializationCbxFields("统计汇总表2_进口");
                    }
                    break;
                case "报关单2":
                    if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Export)
                    {
                        InitializationCbxFields("报关单2_出口");
                    }
                    else
                    {
                        InitializationCbxFields("报关单2_进口");
                    }
                    break;
            }

            exporTable = new DataTable();

            // Each entry becomes one column named by its key, with its value as the Caption, in
            // dictionary enumeration order; an empty dictionary yields a table with no columns.
            if (_exportColumns != null && _exportColumns.Count != 0)
            {
                foreach (var item in _exportColumns)
                {
                    var dc = new DataColumn();
                    dc.ColumnName = item.Key;
                    dc.Caption = item.Value;
                    exporTable.Columns.Add(dc);
                }
            }

            // The 税票 template gets one sample row filling 备注; this needs the loaded fields to have
            // produced a 备注 column, otherwise the DataRow indexer throws and the worker reports
            // the error through RunWorkerCompleted.
            if ((CbxDbfcodeValue).Equals("税票"))
            {
                DataRow row = exporTable.NewRow();
                row["备注"] = "示例";
                exporTable.Rows.Add(row);
            }

            // Cancellation is checked only here, once, before the export, so a cancel requested
            // after this point still writes the file. _downloadWorker is only assigned in
            // StartDownloadWorker, so this method depends on running after that call.
            if (_downloadWorker.CancellationPending)
            {
                _downloadWorker.Dispose();
                return;
            }

            // The returned file path, or the error text from DataExport, replaces the folder path,
            // and this is the value ExecuteExportDriectoryOpen later tests.
            ExportDriectoryText = DataExport(exporTable, CbxDbfcodeValue);
        }

        /// <summary>
        /// excel导出
        /// </summary>
        /// <param name="exporTable"></param>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        public string DataExport(DataTable exporTable, string sheetName)
        {
            try
            {
                // Passes the field lists and comments last loaded by InitializationCbxFields, so
                // it must run after that call for the same choice.
                var xxx = ExcelHelper.DataInvoiceOutput(exporTable, sheetName, true, _businessFields, _notMustFields, _mustFields, _columnComments);
                return xxx;
            }
            catch (Exception ex)
            {
                // On any exception the result icon is hidden, the status shows the global error
                // text, and that same text is returned so the caller stores it in
                // ExportDriectoryText.
                Console.WriteLine(ex);
                ResultPic = Visibility.Collapsed;
                DownloadStatus = ETRIMP_Common.GlobalSystemParam.ErrTipsText;
                return ETRIMP_Common.GlobalSystemParam.ErrTipsText;
            }
        }

        /// <summary>
        /// 初始化业务字段
        /// </summary>
        /// <param name="e">字段Key</param>
        private void InitializationCbxFields(string e)
        {
            // All five lookups use the same key, e.g. 税票_进口, and overwrite whatever the previous
            // selection loaded.
            _notMustFields = CertificationCollectingViewModel.instance.GetNotMustFields(e);

            _mustFields = CertificationCollectingViewModel.instance.GetMustFields(e);

            _columnComments = CertificationCollectingViewModel.instance.GetDicComment(e);

            _notImportFields = CertificationCollectingViewModel.instance.GetNotImportFields(e);

            _businessFields = new CertificationCollectingBizLogic().LoadEntitiesDictionary(e, "需重量鉴定");

            if (_businessFields != null && _businessFields.Count != 0)
            {
                // Only field entries that have a 列名 key equal to "Name" become columns; each gives
                // the column name from its 需要声明价值 value and the caption from its 需重量鉴定 value. For
                // example, an entry with 列名 = Name and 需要声明价值 = 备注 adds the column 备注 unless 备注 is
                // in _notImportFields.
                foreach (var item in _businessFields.Values.Where(x => x.ContainsKey("列名")).Where(x => x["列名"].Equals("Name")))
                {
                    if (_notImportFields.Contains(item["需要声明价值"]))
                        continue;
                    _exportColumns.Add(item["需要声明价值"], item["需重量鉴定"]);//将列名和批注放入到对应的字典中
                }

                // Dictionary.Remove does nothing when the key is absent, so this drops the 缺少列
                // column only if a field produced it.
                _exportColumns.Remove("缺少列");
            }
        }

        /// <summary>
        /// 获取导出路径
        /// </summary>
        /// <returns></returns>
        public string GetDataExportPath()
        {
            try
            {
                string sFilePath = "";

                var gbParameter = new CommonXmlManager().GetExportPath();//获取当前目录
                // A null or empty configured path returns "", which makes ExecuteDownLoadTemplate
                // start no download.
                if (string.IsNullOrEmpty(gbParameter))
                {
                    return "";
                }

                // A path already ending in \ExportData is used as is, without checking that the
                // folder exists.
                if (gbParameter.EndsWith("\\ExportData"))
                {
                    ExportDriectoryText = gbParameter;
                    return gbParameter;
                }
                else if (gbParameter.EndsWith("\\"))
                {

                    // A root that ends in a backslash only needs the folder name, so R\ becomes
                    // R\ExportData; a root R without it reaches the else branch and gets the same
                    // result, so the folder name is added exactly once.
                    sFilePath = gbParameter + "ExportData";//导出路径，添加ExportData
                }
                else
                {

                    sFilePath = gbParameter + "\\ExportData";//导出路径，添加\\ExportData

                }

                //文件夹路径，判断文件夹是否存在，不存在则创建文件夹
                if (!Directory.Exists(sFilePath))
                {
                    // DirectoryInfo.Create also creates any missing parent folders.
                    DirectoryInfo di1 = new DirectoryInfo(sFilePath);
                    di1.Create();

                }
                ExportDriectoryText = sFilePath;
                return sFilePath;
            }
            catch (Exception ex)
            {
                // A failure returns null, which ExecuteDownLoadTemplate treats like an empty path
                // and so skips the download.
                Console.WriteLine(ex);
                return null;
            }
        }

        /// <summary>
        /// 实例化并启动模型下载线程
        /// </summary>
        private void StartDownloadWorker()
        {
            // A fresh worker is built for each download, so handlers from an earlier run are not
            // attached to it; its completion event is raised on the starting thread when that
            // thread has a WPF synchronization context.
            _downloadWorker = new BackgroundWorker();
            _downloadWorker.WorkerReportsProgress = true;
            _downloadWorker.WorkerSupportsCancellation = true;
            _downloadWorker.DoWork += new DoWorkEventHandler(DownloadWorker_DoWork);
            _downloadWorker.ProgressChanged += new ProgressChangedEventHandler(DownloadWorker_ProgressChanged);
            _downloadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DownloadWorker_RunWorkerCompleted);
            _downloadWorker.RunWorkerAsync();
        }


        /// <summary>
        /// 模板下载执行函数
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void DownloadWorker_DoWork(object e, DoWorkEventArgs o)
        {
            // Any exception escaping DownLoadTemplateTable is caught by the BackgroundWorker and
            // reaches the completion handler as o.Error.
            DownLoadTemplateTable();
        }

        /// <summary>
        /// 线程执行进度条
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void DownloadWorker_ProgressChanged(object e, ProgressChangedEventArgs o)
        {
        }

        /// <summary>
        /// 线程执行完成
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void DownloadWorker_RunWorkerCompleted(object e, RunWorkerCompletedEventArgs o)
        {
            // DoWorkStop is set by ExecuteCancel; a cancelled run only clears the flag for the
            // next run and leaves the UI state below unchanged.
            if (DoWorkStop)
            {
                DoWorkStop = false;
            }
            else
            {
                // Errors that DataExport catches itself never arrive here; this branch covers
                // exceptions from field loading or table building.
                if (o.Error != null)
                {
                    Console.WriteLine(o.Error);
                    ResultPic = Visibility.Collapsed;
                    DownloadStatus = ETRIMP_Common.GlobalSystemParam.ErrTipsText;
                }
                // After a normal or failed run the panel opens, the progress bar hides and
                // _isDownloading is released so the command can start another download.
                IsopenflyPanel = true;
                ProgressBarVisibility = Visibility.Collapsed;
                _isDownloading = false;
            }
        }

        /// <summary>
        /// 按钮事件绑定类
        /// </summary>
        public ICommand DownLoadTemplateCommand
        {
            get
            {
                // Each read of the property creates a new RelayCommand wrapping the same handler.
                return new RelayCommand<Window>(ExecuteDownLoadTemplate); 
            }
        }

		private void ExecuteDownLoadTemplate(Window e) {
			// With nothing selected the hint label is shown and no export path is resolved.
			if (string.IsNullOrEmpty(CbxDbfcodeValue)) {
				LbViewVisibility = Visibility.Visible;
				return;
			}
			// GetDataExportPath runs before the busy check, so it also updates ExportDriectoryText
			// on a click that is then ignored because a download is running.
			if (!string.IsNullOrEmpty(GetDataExportPath())) {
				// This flag keeps a second click from starting a parallel worker;
				// DownloadWorker_RunWorkerCompleted resets it.
				if (!_isDownloading) {
					_isDownloading = true;
				} else {
					return;
				}
				ProgressBarVisibility = Visibility.Visible;
				StartDownloadWorker();
			}
		}

		/// <summary>
		/// 导出文件
		/// </summary>
		public ICommand ExportDriectoryOpen
		{
			get
			{
				return new RelayCommand(ExecuteExportDriectoryOpen);
			}
		}

		private void ExecuteExportDriectoryOpen() {
			// GetDataExportPath alone leaves a folder path ending in ExportData with no trailing
			// backslash, which fails this test; it passes once a returned path containing
			// ExportData\ has replaced that value.
			if (ExportDriectoryText.Contains("ExportData\\")) {
				ExcelHelper.OpenExcelFiles(ExportDriectoryText);
			}
		}

		/// <summary>
		/// 查看文件事件绑定
		/// </summary>
		public ICommand btnOpenFinish
		{
			get
			{
				return new RelayCommand<Window>(CloseWindow); 
			}
		}
		/// <summary>
		/// Setting DialogResult closes a window shown with ShowDialog, and false reports that the
		/// dialog was dismissed.
		/// </summary>
		private static void CloseWindow(Window e) { if (e != null) { e.DialogResult = false; } } 




		/// <summary>
		/// 取消按钮事件绑定
		/// </summary>
		public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand<Window>(ExecuteCancel); 
            }
        }


		private void ExecuteCancel(Window e) {
			if (_downloadWorker != null && _downloadWorker.IsBusy) {
				// CancelAsync only sets CancellationPending, which DownLoadTemplateTable checks
				// once before exporting; DoWorkStop tells the completion handler to skip its UI
				// updates.
				_downloadWorker.CancelAsync();
				DoWorkStop = true;
			}
			// The window is closed whether or not a download was running.
			if (e != null) {
				e.DialogResult = false;
			}
		}
	}
}
