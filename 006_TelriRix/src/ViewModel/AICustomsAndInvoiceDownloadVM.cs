/*
 * Holds the bindable state of a customs and invoice download screen and starts the work behind it.
 * The constructor builds the data helpers, fills in defaults, picks the check mode from the
 * product mode and queues LoadCustomsCodeTables on a Task. A download goes through
 * prepareDownloadWorker, which runs OnDownloadDoWork on a BackgroundWorker. That handler resets
 * the progress state and chooses one of three download routines from IsNormalDownload and
 * CheckBgd. Every public property stores its value and raises PropertyChanged under its own name,
 * so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Data;


using MiroMex;
using Entities;
using Entities.CustomsDeclaration;
using DetailEntities;
using ETRIMP_BusinessLogic;
using EvmeBex;
using WelveLio;


using ElraDor.Helper;
using ElraDor.ResourceDic.Helper;
using System.Threading.Tasks;
using System.ComponentModel;
using ElraDor.Model;






namespace TelriRix.ViewModel
{
    public partial class AICustomsAndInvoiceDownloadVM:ObservableObject
    {
        #region 字段
        private readonly DataOperationFunctions dataOperations;
        private readonly CustomerDeclarationQuery customerDeclarationQuery;
        /// <summary>
        /// Assigned once in the constructor; readonly blocks any later reassignment, even though
        /// the field is public.
        /// </summary>
        public readonly PlatformProcessing _platformProcessing;


        /// <summary>
        /// When true, OnDownloadDoWork picks a download routine by CheckBgd; when false, it runs
        /// ReconcileInvoices instead.
        /// </summary>
        private bool isNormalDownload = false;
        private DataTable cmcode;
        private DataTable tdcode;
        private DataTable bicode;
        /// <summary>
        /// These three maps are created empty in the constructor, so they are never null once the
        /// object exists.
        /// </summary>
        private Dictionary<string, DataRow> patas;
        private Dictionary<string, DataRow> declarationRows;
        private Dictionary<string, DataRow> customsRows;
        private bool dataReady = false;
        private Dictionary<string, Dictionary<string, string>> columnMappings;
        public bool IsClickCancel = false;

        /// <summary>
        /// Cleared at the start of each run by prepareDownloadWorker, so it only holds text from
        /// the current run.
        /// </summary>
        StringBuilder downloadLog = new StringBuilder();
        /// <summary>
        /// Stays null until the first call to prepareDownloadWorker, which creates it; later runs
        /// reuse the same instance.
        /// </summary>
        BackgroundWorker downloadWorker = null;

        int downloadCount = 0;
        int matchedCount = 0;

        #endregion

        #region 属性

        private bool isBgd;

        private int selectedIndex;

        private ItemState selectItemState;

        /// <summary>
        /// Starts as an empty string, set in the constructor.
        /// </summary>
        private string dateStart;
        public bool IsNormalDownload
        {
            get { return isNormalDownload; }
            set
            {
                isNormalDownload = value;
                this.OnPropertyChanged("IsNormalDownload");
            }
        }
        public bool IsBgd
        {
            get { return isBgd; }
            set
            {
                isBgd = value;
                this.OnPropertyChanged("IsBgd");
            }
        }
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                this.OnPropertyChanged("SelectedIndex");
            }
        }
        public ItemState SelectItemState
        {
            get { return selectItemState; }
            set
            {
                selectItemState = value;
                this.OnPropertyChanged("SelectItemState");
            }
        }

        public string Lj_Date_Start
        {
            get { return dateStart; }
            set
            {
                dateStart = value;
                this.OnPropertyChanged("Lj_Date_Start");
            }
        }

        private string dateEnd;
        public string Lj_Date_End
        {
            get { return dateEnd; }
            set
            {
                dateEnd = value;
                this.OnPropertyChanged("Lj_Date_End");
            }
        }

        private bool isFlyResult1;
        public bool IsFlyDownloadResult1
        {
            get { return isFlyResult1; }
            set
            {
                isFlyResult1 = value;
                this.OnPropertyChanged("IsFlyDownloadResult1");
            }
        }


        private bool isFlyResult2;
        public bool IsFlyDownloadResult2
        {
            get { return isFlyResult2; }
            set
            {
                isFlyResult2 = value;
                this.OnPropertyChanged("IsFlyDownloadResult2");
            }
        }

        private string checkBgd;
        public string CheckBgd
        {
            get { return checkBgd; }
            set
            {
                checkBgd = value;
                this.OnPropertyChanged("CheckBgd");
            }
        }
        /// <summary>
        /// Starts as "否", set in the constructor.
        /// </summary>
        private string checkInvoiceNo;
        public string ChecInvNo
        {
            get { return checkInvoiceNo; }
            set
            {
                checkInvoiceNo = value;
                this.OnPropertyChanged("ChecInvNo");
            }
        }

        private Visibility resultPicVisibility;

        public Visibility ResultPic
        {
            get { return resultPicVisibility; }
            set
            {
                resultPicVisibility = value;
                this.OnPropertyChanged("ResultPic");
            }
        }

        private Visibility scsjVisibilityValue;
        public Visibility scsjVisibility
        {
            get { return scsjVisibilityValue; }
            set
            {
                scsjVisibilityValue = value;
                this.OnPropertyChanged("scsjVisibility");
            }
        }

        private string downResult;
        public string DownResult
        {
            get { return downResult; }
            set
            {
                downResult = value;
                this.OnPropertyChanged("DownResult");
            }
        }
        private string downInfo;
        public string DownInfo
        {
            get { return downInfo; }
            set
            {
                downInfo = value;
                this.OnPropertyChanged("DownInfo");
            }
        }

        #endregion

        /// <summary>
        /// 构造函数，初始化
        /// </summary>
        public AICustomsAndInvoiceDownloadVM()
        {
            dataOperations = new DataOperationFunctions();

            customerDeclarationQuery = new CustomerDeclarationQuery();

            _platformProcessing = new PlatformProcessing();

            // Set through the property rather than the field, so bindings are notified.
            this.IsNormalDownload = true;
            patas = new Dictionary<string, DataRow>();
            declarationRows = new Dictionary<string, DataRow>();
            customsRows = new Dictionary<string, DataRow>();
            // Starts at -1; OnDownloadDoWork moves it to 0 when a run begins.
            SelectedIndex = -1;
            this.SelectItemState = ItemState.Waiting;
            this.Lj_Date_Start = string.Empty;
            this.Lj_Date_End = string.Empty;
            this.CheckBgd = "是";

            this.ChecInvNo = "否";
            // Written to the backing field, so no notification is raised here; the branch below
            // then sets it through the property, which does notify.
            this.scsjVisibilityValue = Visibility.Collapsed;

            var optionXmlCommon = new OptionXmlCommon();
            // For example, in product mode "zs1919" scsj is shown and CheckBgd stays "是", so a
            // normal download runs DownloadInvoiceData. In any other mode CheckBgd becomes "不校验",
            // so DownloadCustomsAndInvoiceData runs instead.
            if (optionXmlCommon.IsProductMode("zs1919"))
            {
                this.scsjVisibility = Visibility.Visible;
                this.CheckBgd = "是";
            }
            else
            {
                this.scsjVisibility = Visibility.Collapsed;
                this.CheckBgd = "不校验";
            }

            // Called last, so every field above is set before the load starts; the constructor
            // returns without waiting for it.
            RunDownloadStep();
        }



        #region 辅助
        private void RunDownloadStep()
        {
            // The returned Task is not kept, so nothing here waits for LoadCustomsCodeTables or
            // sees how it ended.
            Task.Factory.StartNew(new Action(LoadCustomsCodeTables));
        }

        private void prepareDownloadWorker()
        {
            // Handlers are attached only when the worker is created, so later calls do not
            // subscribe again and make DoWork run twice per start.
            if (downloadWorker == null)
            {
                downloadWorker = new BackgroundWorker();
                downloadWorker.WorkerReportsProgress = true;
                downloadWorker.WorkerSupportsCancellation = true;
                downloadWorker.DoWork += new DoWorkEventHandler(OnDownloadDoWork);
                downloadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBgdDownloadCompleted);
            }
            downloadLog.Clear();
            // RunWorkerAsync throws InvalidOperationException while the worker is still busy, so a
            // run must complete before this is called again.
            downloadWorker.RunWorkerAsync();
        }

        private void OnDownloadDoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork runs on a thread-pool thread, so these setters raise PropertyChanged from
            // that thread, not the UI thread.
            IsFlyDownloadResult2 = true;
            this.SelectedIndex = 0;
            this.SelectItemState = ItemState.Waiting;

            if (IsNormalDownload)
            {
                // CheckBgd "是" runs DownloadInvoiceData, while "否" and "不校验" both run
                // DownloadCustomsAndInvoiceData; any other value runs nothing.
                if (CheckBgd == "是")
                {
                    DownloadInvoiceData();
                }
                else if (CheckBgd == "否")
                {
                    DownloadCustomsAndInvoiceData();
                }
                else if (CheckBgd == "不校验")
                {
                    DownloadCustomsAndInvoiceData();
                }
            }
            else
            {
                // Taken only when IsNormalDownload is false, whatever CheckBgd holds.
                ReconcileInvoices();
            }
        }
        #endregion
    }
}
