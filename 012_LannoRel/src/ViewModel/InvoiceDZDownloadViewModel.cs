/*
 * Backs an invoice download window with bindable state: query range, filter and invoice info text,
 * three result images, flyout flags, visibility values and a collection of per-invoice detection
 * entries. Most setters raise a change notification so the view refreshes. The constructor
 * captures the creating thread's dispatcher and blanks the text fields. It then restores the last
 * saved query from the local database, which sets CheckStatus, so the dispatcher must already be
 * captured. Commands for query, close and detail are handed to the view, and a date check guards
 * the range entered before a query.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using EvmeBex;
using LannoRel.Model;
using Entities.InvoiceEntities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SeldaLix;
using System.Windows.Threading;
using MahApps.Metro.Controls;

namespace LannoRel.ViewModel
{
    public partial class InvoiceDZDownloadViewModel : ObservableObject
    {
        private readonly PlatformProcessing platformServiceNoLogin = new PlatformProcessing();
        /// <summary>
        /// 是否正在转化
        /// </summary>
        private bool _isConver = true;
        /// <summary>
        /// Backing store for FpReadInCollection, whose setter raises no change notification, so
        /// replacing the list is not seen by bindings.
        /// </summary>
        private List<VatInvoice> _invoiceReadInCount = new List<VatInvoice>();
        /// <summary>
        /// Backing store for FpRepeatCollection; adding or removing items notifies bindings because
        /// it is an ObservableCollection, but replacing the instance through the setter does not.
        /// </summary>
        private ObservableCollection<VatInvoice> _invoiceRepeat = new ObservableCollection<VatInvoice>();
        private bool _isOk = true;
        private string _fkxxText;
        private string _ztText;
        private string _queryText;
        /// <summary>
        /// SDateText and EDateText hold the range validated by CheckQueryDate, while StartDateText
        /// and EndDateText hold the range restored from the saved record.
        /// </summary>
        private string _sDateText;
        private string _eDateText;
        private string _startDateText;
        private string _endDateText;
        /// <summary>
        /// Dispatcher of the thread that built the view model; the CheckStatus setter marshals its
        /// UI refresh through it, so it must be set before CheckStatus is first assigned.
        /// </summary>
        public Dispatcher newDispatcher;
        private Image _imgResultTJ;
        private Image _imgResultZX;
        private Image _imgResultYJ;
        private CheckStatus _checkStatus;
        private bool _isFlyInfoDetect = false;
        private bool _isFlyDownloadResult = false;
        private bool _isFlyDetail = false;
        private string _downResult;
        private string _downInfo;
        private Visibility _resultPic;
        private Visibility _isDisplayDetailsButton;
        private int _downloadNum;
        private ObservableCollection<FpInfoDetectEntity> _fpBQCollection = new ObservableCollection<FpInfoDetectEntity>();
        private Visibility _jhbzVisibility = Visibility.Collapsed;
        /// <summary>
        /// Filled from the saved record in InitQueryCondition only when that record's DownState is
        /// below 3.
        /// </summary>
        private string _loginId;
        private int _pageSize;
        private int _writeCount;
        private string selectTax = "";
        private string downPath = "";
        private readonly InvoiceBizLogic ssiBizLogic = new InvoiceBizLogic();
        private readonly InvoiceDataLogic ssiDataBll = new InvoiceDataLogic();
        /// <summary>
        /// Read from the local database during construction, after the database is initialised.
        /// </summary>
        private string _loginPwd;
        private int downCount = 5;
        private string downText = string.Empty;
        private System.Timers.Timer queryTimer;
        private System.Timers.Timer statusTimer;
        /// <summary>
        /// 点击框体
        /// </summary>
        public Window thisWin;
        /// <summary>
        /// 当前任务状态
        /// </summary>
        private DownItem _downItem;

        #region Public

        /// <summary>
        /// 是否从本地读取发票（已完成）
        /// </summary>
        public bool IsConver
        {
            get { return _isConver; }
            set
            {
                _isConver = value;
                RaisePropertyChanged("IsConver");
            }
        }
        /// <summary>
        /// 从本地读取的发票（已完成）
        /// </summary>
        public List<VatInvoice> FpReadInCollection
        {
            get { return _invoiceReadInCount; }
            set
            {
                _invoiceReadInCount = value;
            }
        }
        /// <summary>
        /// 本地读取重复的发票（已完成）
        /// </summary>
        public ObservableCollection<VatInvoice> FpRepeatCollection
        {
            get { return _invoiceRepeat; }
            set
            {
                _invoiceRepeat = value;
            }
        }
        /// <summary>
        /// 下次是否继续
        /// </summary>
        public bool IsOk
        {
            get { return _isOk; }
            set
            {
                _isOk = value;
                RaisePropertyChanged("IsOk");
            }
        }
        /// <summary>
        /// 发票信息
        /// </summary>
        public string FkxxText
        {
            get { return _fkxxText; }
            set
            {
                _fkxxText = value;
                RaisePropertyChanged("FkxxText");
            }
        }
        /// <summary>
        /// 设置筛选状态(赋值)
        /// </summary>
        public string ZtText
        {
            get { return _ztText; }
            set
            {
                _ztText = value;
                RaisePropertyChanged("ZtText");
            }
        }
        /// <summary>
        /// 查询条数
        /// </summary>
        public string QueryText
        {
            get { return _queryText; }
            set
            {
                _queryText = value;
                RaisePropertyChanged("QueryText");
            }
        }
        /// <summary>
        /// 开票时间
        /// </summary>
        public string SDateText
        {
            get { return _sDateText; }
            set
            {
                _sDateText = value;
                RaisePropertyChanged("SDateText");
            }
        }
        /// <summary>
        /// 开票时间
        /// </summary>
        public string EDateText
        {
            get { return _eDateText; }
            set
            {
                _eDateText = value;
                RaisePropertyChanged("EDateText");
            }
        }
        /// <summary>
        /// 查询时间
        /// </summary>
        public string StartDateText
        {
            get { return _startDateText; }
            set
            {
                _startDateText = value;
                RaisePropertyChanged("StartDateText");
            }
        }
        /// <summary>
        /// 查询时间
        /// </summary>
        public string EndDateText
        {
            get { return _endDateText; }
            set
            {
                _endDateText = value;
                RaisePropertyChanged("EndDateText");
            }
        }
        public Image ImageContent_tj
        {
            get { return _imgResultTJ; }
            set
            {
                _imgResultTJ = value;
                RaisePropertyChanged("ImageContent_tj");
            }
        }
        public Image ImageContent_zx
        {
            get { return _imgResultZX; }
            set
            {
                _imgResultZX = value;
                RaisePropertyChanged("ImageContent_zx");
            }
        }
        public Image ImageContent_jg
        {
            get { return _imgResultYJ; }
            set
            {
                _imgResultYJ = value;
                RaisePropertyChanged("ImageContent_jg");
            }
        }
        /// <summary>
        /// 检测状态
        /// </summary>
        public CheckStatus CheckStatus
        {
            get { return _checkStatus; }
            set
            {
                _checkStatus = value;
                // The field is stored first, then RefreshCheckStatus runs synchronously on the
                // captured dispatcher, so a caller on another thread waits until the refresh ends;
                // no property change is raised here, the refresh updates the view instead.
                Action updateUi = RefreshCheckStatus;
                newDispatcher.Invoke(updateUi, new object[0]);
            }
        }

        public DownItem DownItem
        {
            get { return _downItem; }
            set
            {
                // Unlike most properties here, no change notification is raised, so the view does
                // not react when the task step changes.
                _downItem = value;
            }
        }
        /// <summary>
        /// 检测信息（隐藏）
        /// </summary>
        public bool IsFlyInfoDetect
        {
            get { return _isFlyInfoDetect; }
            set
            {
                _isFlyInfoDetect = value;
                RaisePropertyChanged("IsFlyInfoDetect");
            }
        }
        /// <summary>
        /// 下载结果（隐藏）
        /// </summary>
        public bool IsFlyDownloadResult
        {
            get { return _isFlyDownloadResult; }
            set
            {
                _isFlyDownloadResult = value;
                RaisePropertyChanged("IsFlyDownloadResult");
            }
        }
        /// <summary>
        /// 详细信息页（隐藏）
        /// </summary>
        public bool IsFlyDetail
        {
            get { return _isFlyDetail; }
            set
            {
                _isFlyDetail = value;
                RaisePropertyChanged("IsFlyDetail");
            }
        }
        /// <summary>
        /// 检测结果
        /// </summary>
        public string DownResult
        {
            get { return _downResult; }
            set
            {
                _downResult = value;
                RaisePropertyChanged("DownResult");
            }
        }
        /// <summary>
        /// 检测信息
        /// </summary>
        public string DownInfo
        {
            get { return _downInfo; }
            set
            {
                _downInfo = value;
                RaisePropertyChanged("DownInfo");
            }
        }
        /// <summary>
        /// 结果状态
        /// </summary>
        public Visibility ResultPic
        {
            get { return _resultPic; }
            set
            {
                _resultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }
        /// <summary>
        /// 显示“详细信息”按钮
        /// </summary>
        public Visibility IsDisplayDetailsButton
        {
            get { return _isDisplayDetailsButton; }
            set
            {
                _isDisplayDetailsButton = value;
                RaisePropertyChanged("IsDisplayDetailsButton");
            }
        }
        /// <summary>
        /// 记录所有发票检测情况(存放类 键值对)
        /// </summary>
        public ObservableCollection<FpInfoDetectEntity> FpBQCollection
        {
            get { return _fpBQCollection; }
            set
            {
                _fpBQCollection = value;
                RaisePropertyChanged(nameof(FpBQCollection));
            }
        }
        public Visibility JhbzVisibility
        {
            get
            {
                return _jhbzVisibility;
            }
            set
            {
                _jhbzVisibility = value;
                RaisePropertyChanged(nameof(JhbzVisibility));
            }
        }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public InvoiceDZDownloadViewModel()
        {
            //绑定界面显示发票图片图片
            _imgResultTJ = new Image();
            _imgResultZX = new Image();
            _imgResultYJ = new Image();
            // Captured before anything touches CheckStatus; InitQueryCondition below sets
            // CheckStatus, and its setter would throw on a null dispatcher.
            newDispatcher = Dispatcher.CurrentDispatcher;
            // Each value goes through its property so bindings receive an empty, non-null string;
            // CheckQueryDate tests the query range fields against the empty string.
            StartDateText = string.Empty;
            EndDateText = string.Empty;
            QueryText = string.Empty;
            SDateText = string.Empty;
            EDateText = string.Empty;
            ZtText = string.Empty;
            FkxxText = string.Empty;

            // Runs last so a saved record can overwrite the blanked range fields and text.
            InitQueryCondition();
        }

        public ICommand QueryCommand
        {
            // Each read builds a new command object; the view passes a Window as the command
            // parameter.
            get { return new RelayCommand<Window>(QueryAllCommand); }
        }

        public ICommand CloseCommand
        {
            get { return new RelayCommand<Window>(CloseCommandHandle); }
        }

        public ICommand OpenDetailCommand
        {
            get { return new RelayCommand<Window>(OpenDetailCommandHandle); }
        }

        /// <summary>
        /// 读取上次保存的查询条件
        /// </summary>
        private void InitQueryCondition()
        {
            try
            {
                SetCheckStatusIco();
                // The task starts in its condition-setting step with status Proceed; assigning
                // CheckStatus immediately refreshes the UI through newDispatcher.
                DownItem = DownItem.设置条件;
                CheckStatus = CheckStatus.Proceed;

                #region 通用
                // The area code is read from the options file into a process-wide static; the
                // local database is then initialised before the stored login password is read from
                // it, since the read depends on that setup.
                ETRIMP_Common.GlobalSystemParam.TheAreaCode = new OptionXMLManager().GetOptionValue("tax.AreaCode");
                ssiDataBll.InitDataBase();
                _loginPwd = ssiDataBll.GetLoginPwd();
                #endregion

                // A missing record or a DownState of 3 or more ends the restore and leaves the
                // blank fields. With DownState 1, only the login id and query range are restored
                // before returning. With DownState 2, the invoice info and filter status text are
                // filled as well.
                t_fpcz_record record = ssiDataBll.GetFpczRecordModelWhereDate();
                if (record == null || record.DownState >= 3)
                    return;
                _loginId = record.LoginId;
                // The backing fields are written directly, so the view is not notified of the
                // restored range.
                _startDateText = record.StartDateTime;
                _endDateText = record.EndDateTime;
                if (record.DownState != 2)
                    return;
                // Only state 2 reaches here; it restores the invoice scope and the filter status
                // line, prefixed with its label.
                FkxxText = "全部发票";  //发票信息值
                ZtText = "筛选状态：" + record.InvoiceState;
            }
            catch (Exception e)
            {
                // Any failure, from the options file through the database read, is logged and
                // swallowed, so construction still completes with whatever was set before the
                // exception.
                LogHelper.WriteLog(e, "读取查询条件失败");
            }
        }

        /// <summary>
        /// 校验查询时间
        /// </summary>
        /// <returns></returns>
        private bool CheckQueryDate()
        {
            // An empty value at either end of the range shows a warning with no owner window and
            // rejects the query.
            if (_sDateText == "" || _eDateText == "")
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "查询时间不能为空！", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Prompt, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            // Both ends are compared as integers, so the text must be digits only. Non-numeric
            // text makes Convert.ToInt32 throw a FormatException, which this method does not
            // catch. For example, start 5 and end 3 gives 5 > 3 and the query is rejected, while
            // equal values pass.
            if (Convert.ToInt32(_sDateText) > Convert.ToInt32(_eDateText))
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "查询开始时间不能大于查询结束时间！", ElraDor.WPFWindow.ETRIMP_MessageBoxCaption.Prompt, ElraDor.WPFWindow.ETRIMP_MessageBoxIcon.Warning, ElraDor.WPFWindow.ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            // Reached only when both ends are present and the start is not after the end.
            return true;
        }
    }
}
