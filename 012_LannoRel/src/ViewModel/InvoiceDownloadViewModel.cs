/*
 * Backs the WPF invoice download screen. The constructor creates the invoice lists, the platform,
 * business and data logic objects, then calls LoadDownloadSettings. LoadDownloadSettings sets the
 * first step and status, reads the area code option and starts a process instance. When no
 * download source has been chosen yet, it also restores the gather key and date range from a
 * stored record. Most properties raise change notifications for binding, but CheckStatus instead
 * runs UpdateCheckStatusIco through the captured dispatcher. The commands pass the window
 * parameter to their handlers, and CheckData requires both date texts before a query proceeds.
 */
#define PROCESSINSTANCE
#region Imports
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ElraDor.Helper;
using System.Windows;
using ETRIMP_Common;
using static ETRIMP_Common.CommonEnum;
using Entities.InvoiceEntities;
using LannoRel.Model;
using ETRIMP_BusinessLogic;
using System.Windows.Threading;
using System.Threading;
using SeldaLix;
using EvmeBex;
using System.Timers;
using Entities;
using System.Windows.Controls;
using ElraDor.WPFWindow;
#endregion
namespace LannoRel.ViewModel
{
    public partial class InvoiceDownloadViewModel : ObservableObject
    {
        #region Fields

        /// <summary>
        /// Created once in the constructor and kept for the life of the view model; readonly, so it
        /// cannot be swapped later.
        /// </summary>
        private readonly PlatformProcessing _platProcessor;

        /// <summary>
        /// Starts true; exposed through IsConver with change notification.
        /// </summary>
        private bool _IsConver = true;

        private List<VatInvoice> _FpReadInCollection;

        private ObservableCollection<VatInvoice> _FpRepeatCollection;

        private Visibility _ProgressBarVisibility = Visibility.Hidden;

        private bool _IsOk = true;

        private bool _IsRefresh = false;

        private string _FkxxText = string.Empty;

        private string _ZtText = string.Empty;

        /// <summary>
        /// Initial caption text shown until something assigns QueryText.
        /// </summary>
        private string _QueryText = "[QueryText]";

        private string _SDateText = string.Empty;

        private string _EDateText = string.Empty;

        private string _InvoiceDWText = "[InvoiceDWText]";

        private string _StartDateText = string.Empty;

        private string _EndDateText = string.Empty;

        /// <summary>
        /// Captured when the instance is created, so it is the dispatcher of the constructing
        /// thread. The CheckStatus setter relies on it to reach that thread with a synchronous
        /// Invoke.
        /// </summary>
        public Dispatcher newDispatcher = Dispatcher.CurrentDispatcher;

        private Visibility _ZtVisibility = Visibility.Hidden;


        /// <summary>
        /// The three Image controls are created up front, so bindings see a real element before any
        /// replacement is assigned.
        /// </summary>
        private Image _ImageContent_tj = new Image();

        private Image _ImageContent_zx = new Image();

        private Image _ImageContent_jg = new Image();

        private LannoRel.Model.CheckStatus _CheckStatus;

        private bool _IsFlyInfoDetect;

        private bool _IsFlyDownloadResult;

        private bool _IsFlyDetail;

        private string _DownResult;
        private string _DownInfo;

        private Visibility _ResultPic;

        private Visibility _IsDisplayDetailsButton;

        private int _ImportRepeat;

        private ObservableCollection<FpInfoDetectEntity> _FpBQCollection = new ObservableCollection<FpInfoDetectEntity>();

        private Visibility _JhbzVisibility = Visibility.Collapsed;

        /// <summary>
        /// Filled only by LoadDownloadSettings from the stored record, together with the start and
        /// end date texts.
        /// </summary>
        private string _GatherKey;

        private int _TgStatus;

        private int _ErrorType;

        private string _StartDate = string.Empty;

        private string _EndDate = string.Empty;

        private readonly InvoiceBizLogic _BizLogic;

        private readonly InvoiceDataLogic _DataLogic;
        /// <summary>
        /// Read from the data logic only after InitProcessInstance has run in LoadDownloadSettings.
        /// </summary>
        private string _ProcessInstance;

        /// <summary>
        /// Defaults to 60.
        /// </summary>
        private int _downLoadTimeLimit = 60;

        private string _urlPromptMsg = "";

        private DownItem _DownItem;

        private System.Timers.Timer _timer;

        #endregion Fields
        #region Constructors

        public InvoiceDownloadViewModel()
        {
            FpReadInCollection = new List<VatInvoice>();
            FpRepeatCollection = new ObservableCollection<VatInvoice>();
            _platProcessor = new PlatformProcessing();

            _BizLogic = new InvoiceBizLogic();
            _DataLogic = new InvoiceDataLogic();
            this.LoadDownloadSettings();
        }

        #endregion Constructors
        #region Properties

        public bool IsConver
        {
            get
            {
                return _IsConver;
            }
            set
            {
                _IsConver = value;
                RaisePropertyChanged("IsConver");
            }
        }

        /// <summary>
        /// 读入发票集合
        /// </summary>
        public List<VatInvoice> FpReadInCollection
        {
            get
            {
                return _FpReadInCollection;
            }
            // The setter raises no change notification, so a view bound to this property keeps the
            // old list if a new one is assigned.
            set
            {
                _FpReadInCollection = value;
            }
        }

        /// <summary>
        /// 重复发票集合
        /// </summary>
        public ObservableCollection<VatInvoice> FpRepeatCollection
        {
            get
            {
                return _FpRepeatCollection;
            }
            // The setter raises no change notification either. Bound views see item changes
            // through the collection's own events, but not a replacement instance.
            set
            {
                _FpRepeatCollection = value;
            }
        }

        public bool IsOk
        {
            get
            {
                return _IsOk;
            }
            set
            {
                _IsOk = value;
                RaisePropertyChanged("IsOk");
            }
        }

        public bool IsRefresh
        {
            get
            {
                return _IsRefresh;
            }
            set
            {
                _IsRefresh = value;
                RaisePropertyChanged("IsRefresh");
            }
        }

        public string FkxxText
        {
            get
            {
                return _FkxxText;
            }
            set
            {
                _FkxxText = value;
                RaisePropertyChanged("FkxxText");
            }
        }

        public string ZtText
        {
            get
            {
                return _ZtText;
            }
            set
            {
                _ZtText = value;
                RaisePropertyChanged("ZtText");
            }
        }

        public string QueryText
        {
            get
            {
                return _QueryText;
            }
            set
            {
                _QueryText = value;
                RaisePropertyChanged("QueryText");
            }
        }

        public string SDateText
        {
            get
            {
                return _SDateText;
            }
            set
            {
                _SDateText = value;
                RaisePropertyChanged("SDateText");
            }
        }

        public string EDateText
        {
            get
            {
                return _EDateText;
            }
            set
            {
                _EDateText = value;
                RaisePropertyChanged("EDateText");
            }
        }

        public string InvoiceDWText
        {
            get
            {
                return _InvoiceDWText;
            }
            set
            {
                _InvoiceDWText = value;
                RaisePropertyChanged("InvoiceDWText");
            }
        }

        public string StartDateText
        {
            get
            {
                return _StartDateText;
            }
            set
            {
                _StartDateText = value;
                RaisePropertyChanged("StartDateText");
            }
        }

        public string EndDateText
        {
            get
            {
                return _EndDateText;
            }
            set
            {
                _EndDateText = value;
                RaisePropertyChanged("EndDateText");
            }
        }

        public Visibility ProgressBarVisibility
        {
            get
            {
                return _ProgressBarVisibility;
            }
            set
            {
                _ProgressBarVisibility = value;
                RaisePropertyChanged("ProgressBarVisibility");
            }
        }

        public Visibility ZtVisibility
        {
            get
            {
                return _ZtVisibility;
            }
            set
            {
                _ZtVisibility = value;
                RaisePropertyChanged("ZtVisibility");
            }
        }

        public Image ImageContent_tj
        {
            get
            {
                return _ImageContent_tj;
            }

            set
            {
                _ImageContent_tj = value;
                RaisePropertyChanged("ImageContent_tj");
            }
        }

        public Image ImageContent_zx
        {
            get
            {
                return _ImageContent_zx;
            }

            set
            {
                _ImageContent_zx = value;
                RaisePropertyChanged("ImageContent_zx");
            }
        }

        public Image ImageContent_jg
        {
            get
            {
                return _ImageContent_jg;
            }

            set
            {
                _ImageContent_jg = value;
                RaisePropertyChanged("ImageContent_jg");
            }
        }

        public LannoRel.Model.CheckStatus CheckStatus
        {
            get
            {
                return _CheckStatus;
            }
            // Unlike the other properties, this raises no PropertyChanged of its own. It stores
            // the value and then runs UpdateCheckStatusIco on the captured dispatcher.
            set
            {
                _CheckStatus = value;
                var invoker = new Action(UpdateCheckStatusIco);
                // Invoke is synchronous, so the setter blocks until the dispatcher thread has run
                // the update. Called from that same thread, the update runs directly.
                newDispatcher.Invoke(invoker);
            }
        }

        public DownItem DownItem
        {
            get
            {
                return _DownItem;
            }
            // Plain assignment with no notification; the current step is only read back through
            // the getter.
            set
            {
                this._DownItem = value;
            }
        }

        public bool IsFlyInfoDetect
        {
            get
            {
                return _IsFlyInfoDetect;
            }
            set
            {
                _IsFlyInfoDetect = value;
                RaisePropertyChanged("IsFlyInfoDetect");
            }
        }

        public bool IsFlyDownloadResult
        {
            get
            {
                return _IsFlyDownloadResult;
            }
            set
            {
                _IsFlyDownloadResult = value;
                RaisePropertyChanged("IsFlyDownloadResult");
            }
        }

        public bool IsFlyDetail
        {
            get
            {
                return _IsFlyDetail;
            }
            set
            {
                _IsFlyDetail = value;
                RaisePropertyChanged("IsFlyDetail");
            }
        }

        public string DownResult
        {
            get
            {
                return _DownResult;
            }
            set
            {
                _DownResult = value;
                RaisePropertyChanged("DownResult");
            }
        }

        public string DownInfo
        {
            get
            {
                return _DownInfo;
            }
            set
            {
                _DownInfo = value;
                RaisePropertyChanged("DownInfo");
            }
        }

        public Visibility ResultPic
        {
            get
            {
                return _ResultPic;
            }
            set
            {
                _ResultPic = value;
                RaisePropertyChanged("ResultPic");
            }
        }

        public Visibility IsDisplayDetailsButton
        {
            get
            {
                return _IsDisplayDetailsButton;
            }
            set
            {
                _IsDisplayDetailsButton = value;
                RaisePropertyChanged("IsDisplayDetailsButton");
            }
        }

        public ObservableCollection<FpInfoDetectEntity> FpBQCollection
        {
            get { return _FpBQCollection; }
            set
            {
                _FpBQCollection = value;
                // The expression overload takes the property name from the lambda, so it stays
                // correct if the property is renamed.
                RaisePropertyChanged(() => this.FpBQCollection);
            }
        }

        public Visibility JhbzVisibility
        {
            get
            {
                return _JhbzVisibility;
            }
            set
            {
                _JhbzVisibility = value;
                RaisePropertyChanged("JhbzVisibility");
            }
        }
        #endregion Properties

        #region Commands

        /// <summary>
        /// Each read of these command properties builds a new RelayCommand. A binding that reads
        /// once keeps its own instance, and the typed parameter is the window passed from the view.
        /// </summary>
        public ICommand QueryCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(obj => Btn_QueryClick(obj));
            }
        }


        public ICommand CloseCommand
        {
            get
            {
                return new RelayCommand<System.Windows.Window>(obj => this.btnCloseClick(obj));
            }
        }

        public ICommand OpenDetailCommand
        {
            get
            {
                return new RelayCommand<Window>(obj => this.btnOpenDetail(obj));
            }
        }
        #endregion Commands

        #region Methods

        private void LoadDownloadSettings()
        {
            // Every step runs inside one try, so a failure part way leaves the earlier settings in
            // place and construction still completes.
            try
            {
                // Runs before CheckStatus is assigned, since that assignment immediately triggers
                // UpdateCheckStatusIco through the dispatcher.
                SetCheckStatusIco();
                // Places the screen at the 设置条件 step with status Proceed.
                DownItem = LannoRel.Model.DownItem.设置条件;
                CheckStatus = LannoRel.Model.CheckStatus.Proceed;
                // Stores the configured area code in the global parameters before any process
                // instance work.
                GlobalSystemParam.TheAreaCode = new OptionXMLManager().GetOptionValue("[AreaCodeKey]");
                // InitProcessInstance must run first, because GetProcessInstance reads the value
                // it prepares.
                _DataLogic.InitProcessInstance();
                _ProcessInstance = _DataLogic.GetProcessInstance();
                // When a download source other than the default is already selected, the method
                // stops here. The stored record is then never consulted, and the gather key and
                // dates stay empty.
                if (GlobalSystemParam.InvoiceDWType != default(InvoiceDownLoadSource))
                {
                    return;
                }
                // A null record means nothing is restored.
                t_fpcz_record curRecord = _DataLogic.LoadAppSwitchInfo();
                // Only records with process_id below 3 are resumed. For example, process_id 1
                // restores the gather key and both dates, 2 also sets the feedback and status
                // texts, and 3 or higher restores nothing.
                if (curRecord != null && curRecord.process_id < 3)
                {
                    _GatherKey = curRecord.gather_key;
                    // Writes the backing fields directly, so no PropertyChanged is raised for
                    // StartDateText or EndDateText during this restore.
                    _StartDateText = curRecord.start_date;
                    _EndDateText = curRecord.end_date;
                    if (curRecord.process_id == 2)
                    {
                        FkxxText = "[FkxxText]";
                        // The entity name from the record is appended to the fixed status prefix,
                        // and both texts go through their properties, so bound views update.
                        ZtText = "[ZtText]" + curRecord.ent_name;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers of the constructor never see
                // it.
                LogHelper.WriteLog(ex, "[LoadDownloadSettingsError]");
            }
        }

        private bool CheckData()
        {
            // Checks the SDateText and EDateText backing fields, not StartDateText and
            // EndDateText. A null or empty value in either blocks the query.
            if (string.IsNullOrEmpty(_SDateText) || string.IsNullOrEmpty(_EDateText))
            {
                // Shows a modal error box with an OK button and no owner window, then returns
                // false, so the caller should stop.
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.Show(null, "纳税人识别号码不能为空！", ETRIMP_MessageBoxCaption.APP_Name, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                return false;
            }
            return true;
        }
        #endregion

    }
}
