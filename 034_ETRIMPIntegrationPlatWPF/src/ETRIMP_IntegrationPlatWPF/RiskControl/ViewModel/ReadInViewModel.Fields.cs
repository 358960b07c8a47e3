/*
 * Holds an import screen's state as bindable properties, each setter storing its value and raising
 * a change notification under its own name. The constructor creates empty lookup dictionaries and
 * the error buffer, collapses the panels, then calls GetEntBasicInfo. ImportData resets the error
 * text and starts one reusable BackgroundWorker whose DoWork runs DoImport off the UI thread. When
 * the worker finishes, DoWorkCompleted reads the shared error buffer and the two import counters
 * to choose what the screen shows.
 */
using ElraDor.Helper;
using DradaZo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel
{
    public partial class ReadInViewModel : ObservableObject
    {
        private string _moduleName;
        private Dictionary<string, DataRow> _dicPerson;
        private Dictionary<string, DataRow> _dicDistrict;
        private Dictionary<string, DataRow> _dicBussiness;
        private RiskControlBizLogic _bizLogic = null;
        /// <summary>
        /// ImportData clears this before each start, and DoWorkCompleted treats any text left in it
        /// as a failed check, showing it instead of the row summary.
        /// </summary>
        private StringBuilder _sb = null; //检查数据返回的错误信息
        /// <summary>
        /// When above zero, DoWorkCompleted reports a failed row count next to the successes.
        /// </summary>
        private int _importErrorCount = 0;
        private int _importSuccessCount = 0;
        private string _errowText;
        private Visibility _messageShowVis;
        private string _filePath;
        private string[] _filePaths;
        private bool _isFirstLoad;
        private Visibility _progressBarVisibility;
        private Visibility _lbViewVisibility;
        private Visibility _importErrowVisibility;
        private bool _flyImportResultIsOpen;
        private bool _flyImportErrowIsOpen;
        private bool _isConver;
        private string _importDataRowsMsg;
        private BackgroundWorker _bgWorkerImportData = null;

        //定义属性
        //错误信息
        public string ErrowText
        {
            get { return _errowText; }
            // The notification is raised on every assignment, even when the value is unchanged.
            set
            {
                this._errowText = value;
                base.RaisePropertyChanged("ErrowText");
            }
        }
        //是否显示消息界面
        public Visibility MessageShowVis
        {
            get { return _messageShowVis; }
            set
            {
                this._messageShowVis = value;
                base.RaisePropertyChanged("MessageShowVis");
            }
        }
        //选择导入文件路径
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                this._filePath = value;
                base.RaisePropertyChanged("FilePath");
            }
        }
        public string[] FilePaths
        {
            get { return _filePaths; }
            set
            {
                this._filePaths = value;
                base.RaisePropertyChanged("FilePaths");
            }
        }
        //进度条
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                this._progressBarVisibility = value;
                base.RaisePropertyChanged("ProgressBarVisibility");
            }
        }
        //导入结果展示
        public Visibility LbViewVisibility
        {
            get { return _lbViewVisibility; }
            set
            {
                this._lbViewVisibility = value;
                base.RaisePropertyChanged("LbViewVisibility");
            }
        }
        //导入数据是否存在错误
        public Visibility ImportErrowVisibility
        {
            get { return _importErrowVisibility; }
            set
            {
                this._importErrowVisibility = value;
                base.RaisePropertyChanged("ImportErrowVisibility");
            }
        }
        //导入结果
        public bool FlyImportResultIsOpen
        {
            get { return _flyImportResultIsOpen; }
            set
            {
                this._flyImportResultIsOpen = value;
                base.RaisePropertyChanged("FlyImportResultIsOpen");
            }
        }
        //导入错误信息
        public bool FlyImportErrowIsOpen
        {
            get { return _flyImportErrowIsOpen; }
            set
            {
                this._flyImportErrowIsOpen = value;
                base.RaisePropertyChanged("FlyImportErrowIsOpen");
            }
        }
        public bool IsConver
        {
            get { return _isConver; }
            set
            {
                this._isConver = value;
                base.RaisePropertyChanged("IsConver");
            }
        }
        //导入行消息
        public string ImportDataRowsMsg
        {
            get { return _importDataRowsMsg; }
            set
            {
                this._importDataRowsMsg = value;
                base.RaisePropertyChanged("ImportDataRowsMsg");
            }
        }

        public ReadInViewModel() : base()
        {
            _moduleName = "";
            _dicPerson = new Dictionary<string, DataRow>();
            _dicDistrict = new Dictionary<string, DataRow>();
            _dicBussiness = new Dictionary<string, DataRow>();
            _bizLogic = new RiskControlBizLogic();
            _sb = new StringBuilder();
            _isFirstLoad = true;
            // Both panels start collapsed, so neither takes layout space until an import makes it
            // visible.
            _progressBarVisibility = Visibility.Collapsed;
            _importErrowVisibility = Visibility.Collapsed;
            //获取录入数据
            GetEntBasicInfo();
        }

        private void GetEntBasicInfo()
        {
            // Rearset is passed as a callback to OfficalConver.Convert together with Client, so
            // that call decides when it runs.
            OfficalConver.Convert(Client, () =>
            {
                Rearset();
            });
        }
        //导入数据
        void ImportData()
        {
            // The worker and its handlers are created only on the first import; wiring them again
            // on later calls would attach duplicate handlers and run DoImport more than once per
            // start.
            if (_bgWorkerImportData == null)
            {
                _bgWorkerImportData = new BackgroundWorker();
                _bgWorkerImportData.WorkerReportsProgress = true;
                _bgWorkerImportData.WorkerSupportsCancellation = true;
                _bgWorkerImportData.DoWork += new DoWorkEventHandler(Import_DoWork);
                _bgWorkerImportData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DoWorkCompleted);
            }
            // The buffer is cleared on the UI thread before the worker starts, so a previous run's
            // errors are not shown again for this one.
            _sb.Clear(); //清除消息栏
            ErrowText = string.Empty;
            ImportErrowVisibility = Visibility.Collapsed;

            // RunWorkerAsync throws InvalidOperationException while the worker is still busy, so
            // this must not be called again before the previous import completes.
            _bgWorkerImportData.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on the UI thread once the worker ends, so it can set bound properties directly.
        /// Outcomes are mutually exclusive: a stopped run shows nothing, check errors show the
        /// error panel, as does a failed import, otherwise the row summary opens.
        /// </summary>
        void DoWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When the stop flag is set, it is reset for the next run and nothing else changes,
            // not even the progress bar.
            if (DoWorkStop)
            {
                DoWorkStop = false;
                return;
            }
            // Hidden rather than Collapsed, so the bar keeps its layout space.
            ProgressBarVisibility = Visibility.Hidden;
            // An exception thrown by DoImport on the worker thread arrives here as e.Error, and
            // its message takes precedence over any buffered check text.
            if (e.Error != null)
            {
                ErrowText = e.Error.Message;
                ImportErrowVisibility = Visibility.Visible;
                return;
            }
            if (_sb.Length > 0)
            {
                ErrowText = _sb.ToString();
                ImportErrowVisibility = Visibility.Visible;
                return;
            }
            if (_importErrorCount > 0)
            {
                // The failures are subtracted from the success counter: with _importSuccessCount
                // 10 and _importErrorCount 3, the message reports 7 succeeded and 3 failed.
                ImportDataRowsMsg = string.Format("导入数据行数：成功{0}行，失败{1}行。", _importSuccessCount - _importErrorCount, _importErrorCount);
            }
            else
            {
                // With no failures, the counter is reported unchanged.
                ImportDataRowsMsg = string.Format("导入数据行数：成功{0}行。", _importSuccessCount);
            }
            FlyImportResultIsOpen = true;
        }

        /// <summary>
        /// Runs on a background thread rather than the UI thread; the worker catches any exception
        /// from DoImport and passes it on to DoWorkCompleted.
        /// </summary>
        void Import_DoWork(object sender, DoWorkEventArgs e)
        {
            DoImport();
        }
    }
}
