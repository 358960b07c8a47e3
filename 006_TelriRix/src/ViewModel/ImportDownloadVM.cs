/*
 * Holds the state behind a screen that downloads declaration records over a date range and reports
 * progress, results and logs. Most bindable properties store into a backing field and raise a
 * change notification whose property name comes from a resource lookup. The CheckBgdStatus setter
 * instead sends SetCheckBgdStatusIco through newDispatcher, so the constructor sets that
 * dispatcher before it first assigns CheckBgdStatus. Download log entries are added to LogList at
 * once and passed to an inserter that runs on the application dispatcher; failures there are
 * written to a log file. InitMB starts a background task, and a TCP probe reports whether a host
 * and port accept a connection.
 */
using ETRIMP_BusinessLogic;
using ElraDor;
using ElraDor.Helper;
using ElraDor.Model;
using MiroMex;
using TelriRix;
using TelriRix.Helper;
using TelriRix.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows;
using Application = System.Windows.Application;
using Cursor = System.Windows.Input.Cursor;
using Label = System.Windows.Controls.Label;
using System.Data.SqlClient;

namespace TelriRix.ViewModel
{
    [ComVisible(true)]
    public partial class ImportDownloadVM : ObservableObject
    {
        private System.Windows.Forms.WebBrowser browser;
        private string downloadUrl;
        private string LastNote;
        private bool IsDownloadActive;
        private string alertText;
        private bool IsCompleted;
        private DateTime LastRunTime;
        private bool isFlyRealtimeInformation;
        private bool isFlyDownloadResult;
        private bool _IsFlyModifyBirthday;
        private string bgd;
        private string errorMessage;
        private DateTime startDate;
        private DateTime endDate;
        private bool isBgd;
        private string downResult;
        private string downInfo;
        private Image tjImage;
        private Image zxImage;
        private Image jgImage;
        private CheckBgdStatus checkBgdStatus;
        /// <summary>
        /// Dispatcher of the thread that ran the constructor. The CheckBgdStatus setter sends its
        /// icon refresh through it, so it must be assigned before that setter first runs, which the
        /// constructor does.
        /// </summary>
        public Dispatcher newDispatcher;
        private string downStatus;
        private List<string> failItems;
        private List<string> repeatItems;
        private ObservableCollection<GdDownloadInfo> logList;
        private ObservableCollection<GdDownloadInfo> gdDownInfoItems;
        private ObservableCollection<GdDownloadResultItem> gdDownloadResultItems;
        private Visibility isDisplayDetailsButton;
        private Visibility isShowCardPwd;
        private Dictionary<string, string> hgCpcodeDic;
        private string hgCpcodeSelected;
        private int hgCpcodeSelectedIndex;
        private bool isDownloadEnabled;
        private List<string> pendingItems;
        private string CardPassword;
        private string username;
        private string accountCode;
        private string filePath;
        private string fileName;
        private string bgdNo;
        private string cardPassword;
        private string cookie;
        private Dictionary<string, string> cpcodeLookup;
        public List<Dictionary<string, string>> Commands;
        public Thread DownloadThread;
        public bool isLogin;
        public bool login_fail;
        private readonly PlatformProcessing platformProcessing;
        private readonly CustomsDeclarationDownload CustomsDeclarationDownloader;
        private bool initialized;
        private Dictionary<string, string> CurrentRequest;
        public int downCount;
        public int downBgdCount;
        public int downExistCount;
        public int downNewCount;
        /// <summary>
        /// Starts as true in the constructor. The constructor's last step overwrites it with the
        /// negation of GetDataDownCover2, read from a fresh OptionXmlCommon.
        /// </summary>
        private bool noDataDownCover;
        private string DownloadTag;
        private int RetryCount;
        private DownBgdItem selectedBgdItem;
        private static Action kaDriveHandler;
        private static Action eFormHandler;
        private static Action kaNewDriveHandler;
        /// <summary>
        /// Like most properties below, the setter has no equality check, so assigning the current
        /// value again still raises a change notification to any bound view.
        /// </summary>
        public bool IsFlyRealtimeInformation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isFlyRealtimeInformation;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isFlyRealtimeInformation = value;
                RaisePropertyChangedOn(this, GetResourceString(3500));
            }
        }

        public bool IsFlyDownloadResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isFlyDownloadResult;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isFlyDownloadResult = value;
                RaisePropertyChangedOn(this, GetResourceString(3552));
            }
        }

        /// <summary>
        /// Backed by _IsFlyModifyBirthday; the property name and field name differ, so trace
        /// bindings through the field.
        /// </summary>
        public bool IsFlyAchieve1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _IsFlyModifyBirthday;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _IsFlyModifyBirthday = value;
                RaisePropertyChangedOn(this, GetResourceString(3594));
            }
        }

        public string Bgd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return bgd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                bgd = value;
                RaisePropertyChangedOn(this, GetResourceString(3624));
            }
        }

        public string ErrorMessage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return errorMessage;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                errorMessage = value;
                RaisePropertyChangedOn(this, GetResourceString(3634));
            }
        }

        /// <summary>
        /// The constructor replaces the default with the latest import time from
        /// SelectMaxImportDateTime, or with the first of the current month when that value's text
        /// contains a resource string.
        /// </summary>
        public DateTime SDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return startDate;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                startDate = value;
                RaisePropertyChangedOn(this, GetResourceString(3662));
            }
        }

        public DateTime EDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return endDate;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                endDate = value;
                RaisePropertyChangedOn(this, GetResourceString(3676));
            }
        }

        public bool IsBgd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isBgd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isBgd = value;
                RaisePropertyChangedOn(this, GetResourceString(3690));
            }
        }

        public string DownResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return downResult;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                downResult = value;
                RaisePropertyChangedOn(this, GetResourceString(3704));
            }
        }

        public string DownInfo
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return downInfo;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                downInfo = value;
                RaisePropertyChangedOn(this, GetResourceString(3728));
            }
        }

        public Image ImageContent_tj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return tjImage;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                tjImage = value;
                RaisePropertyChangedOn(this, GetResourceString(3748));
            }
        }

        public Image ImageContent_zx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return zxImage;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                zxImage = value;
                RaisePropertyChangedOn(this, GetResourceString(3782));
            }
        }

        public Image ImageContent_jg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return jgImage;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                jgImage = value;
                RaisePropertyChangedOn(this, GetResourceString(3816));
            }
        }

        /// <summary>
        /// Unlike the other setters this one raises no change notification for itself. It passes
        /// SetCheckBgdStatusIco with an empty argument array to InvokeOnDispatcher on
        /// newDispatcher, so the icon refresh is routed through that dispatcher even when the value
        /// is set from another thread.
        /// </summary>
        public CheckBgdStatus CheckBgdStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return checkBgdStatus;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                checkBgdStatus = value;
                Action action = new Action(SetCheckBgdStatusIco);
                InvokeOnDispatcher(newDispatcher, action, new object[0]);
            }
        }

        /// <summary>
        /// Plain get and set with no notification, so a value assigned in code, such as the
        /// constructor's default, does not update a view that is already bound.
        /// </summary>
        public DownBgdItem DBgdItem { get => selectedBgdItem; set => selectedBgdItem = value; }

        public string DownStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return downStatus;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                downStatus = value;
                RaisePropertyChangedOn(this, GetResourceString(3850));
            }
        }

        /// <summary>
        /// Raises its notification through base.RaisePropertyChanged rather than
        /// RaisePropertyChangedOn. Replacing the list notifies, but Add or Remove on a
        /// List&lt;string&gt; raises nothing, so a bound view only refreshes when a new list is
        /// assigned.
        /// </summary>
        public List<string> FailItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return failItems;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                failItems = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3874));
            }
        }

        public List<string> RepeatItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return repeatItems;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                repeatItems = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3896));
            }
        }

        /// <summary>
        /// The setter raises no notification, so assigning a new collection after binding leaves
        /// the view on the old instance. RecordDownloadInfo always adds to whichever instance is
        /// current.
        /// </summary>
        public ObservableCollection<GdDownloadInfo> LogList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return logList;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                logList = value;
            }
        }

        /// <summary>
        /// Item additions and removals notify through the ObservableCollection itself; the setter
        /// only covers replacement of the whole collection. Its count is written into
        /// RecordDownloadInfo's error log line.
        /// </summary>
        public ObservableCollection<GdDownloadInfo> GdDownInfoItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return gdDownInfoItems;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                gdDownInfoItems = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3922));
            }
        }

        public ObservableCollection<GdDownloadResultItem> GdDownloadResultItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return gdDownloadResultItems;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                gdDownloadResultItems = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3956));
            }
        }

        public Visibility IsDisplayDetailsButton
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isDisplayDetailsButton;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isDisplayDetailsButton = value;
                RaisePropertyChangedOn(this, GetResourceString(4002));
            }
        }

        public Visibility IsShowCardPwd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isShowCardPwd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isShowCardPwd = value;
                RaisePropertyChangedOn(this, GetResourceString(4050));
            }
        }

        /// <summary>
        /// Changes made inside the dictionary are not notified; assign a new dictionary to refresh
        /// bindings.
        /// </summary>
        public Dictionary<string, string> HgCpcodeDic
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return hgCpcodeDic;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                hgCpcodeDic = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(4080));
            }
        }

        public string HgCpcodeSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return hgCpcodeSelected;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                hgCpcodeSelected = value;
                RaisePropertyChangedOn(this, GetResourceString(4106));
            }
        }

        /// <summary>
        /// Stored separately from HgCpcodeSelected, and neither setter updates the other, so
        /// callers must keep the selected code and its index consistent.
        /// </summary>
        public int HgCpcodeSelectedIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return hgCpcodeSelectedIndex;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                hgCpcodeSelectedIndex = value;
                RaisePropertyChangedOn(this, GetResourceString(4142));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitMB()
        {
            // Returns as soon as InitMBTask is handed to the task factory, so callers cannot
            // assume initialisation has finished when this returns.
            StartTask(GetTaskFactory(), new Action(InitMBTask));
        }

        /// <summary>
        /// Records one download entry in two steps: it adds the entry to LogList on the calling
        /// thread, then queues the inserter on the application dispatcher. Any exception from
        /// either step is caught and logged, never rethrown, so the caller gets no signal of
        /// failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecordDownloadInfo(GdDownloadInfo e)
        {
            // Local and null at this point, so the check below always creates the delegate.
            Action action = null;
            // The dispatcher callback takes no arguments, so the inserter carries both the entry
            // and this view model for InsertDownloadInfo to use.
            DownloadInfoInserter inserter = new DownloadInfoInserter();
            inserter.DownloadInfo = e;
            inserter.ViewModel = this;
            try
            {
                LogList.Add(inserter.DownloadInfo);
                object dispatcher = GetDispatcher(GetCurrentApplication());
                if (action == null)
                {
                    action = new Action(inserter.InsertDownloadInfo);
                }
                InvokeOnDispatcher(dispatcher, action, new object[0]);
            }
            catch (Exception arg)
            {
                // The log line joins the current time, the number of items in GdDownInfoItems and
                // the exception message between resource strings, and is written to a file under
                // the application base directory.
                WriteLog(ConcatStrings(new object[]
                {
                    GetNow(),
                    GetResourceString(4188),
                    GetDownloadInfoCount(GdDownInfoItems).ToString(),
                    GetResourceString(4212),
                    GetExceptionMessage(arg)
                }), CombineStrings(GetBaseDirectory(GetCurrentAppDomain()), GetResourceString(4238)));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ImportDownloadVM()
        {
            // Runs before any field is seeded, so the cleanup cannot depend on this instance's
            // collections or dates.
            RunCleanup();
            downloadUrl = GetResourceString(4266);
            LastNote = "";
            alertText = "";
            IsCompleted = true;
            bgd = string.Empty;
            startDate = GetNow();
            endDate = GetNow();
            tjImage = new System.Windows.Controls.Image();
            zxImage = new System.Windows.Controls.Image();
            jgImage = new System.Windows.Controls.Image();
            // Captured before CheckBgdStatus is first assigned further down, since that setter
            // sends its work through this dispatcher.
            newDispatcher = (System.Windows.Threading.Dispatcher)GetCurrentDispatcher();
            failItems = new System.Collections.Generic.List<string>();
            repeatItems = new List<string>();
            logList = new System.Collections.ObjectModel.ObservableCollection<TelriRix.Helper.GdDownloadInfo>();
            gdDownInfoItems = new System.Collections.ObjectModel.ObservableCollection<TelriRix.Helper.GdDownloadInfo>();
            gdDownloadResultItems = new System.Collections.ObjectModel.ObservableCollection<TelriRix.Helper.GdDownloadResultItem>();
            isShowCardPwd = System.Windows.Visibility.Hidden;
            hgCpcodeDic = new System.Collections.Generic.Dictionary<string, string>();
            pendingItems = new System.Collections.Generic.List<string>();
            CardPassword = string.Empty;
            cpcodeLookup = new System.Collections.Generic.Dictionary<string, string>();
            Commands = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>();
            platformProcessing = new ETRIMP_BusinessLogic.PlatformProcessing();
            CustomsDeclarationDownloader = new MiroMex.CustomsDeclarationDownload();
            CurrentRequest = new System.Collections.Generic.Dictionary<string, string>();
            noDataDownCover = true;
            DownloadTag = GetResourceString(4396);
            // Runs after the collections and defaults above exist, so the initialisation sees
            // non-null lists and dictionaries.
            InitializeViewModel(this);
            // Assigned through the property, so the change notification fires; the end date stays
            // at the current time.
            SDate = SelectMaxImportDateTime(CustomsDeclarationDownloader);
            DateTime dateTime = SDate;
            // The default ToString text of the loaded date is checked for a resource string. When
            // it matches, the start date becomes day 1 of the current month and year; for example,
            // a view model built on day 17 of month 3 starts at day 1 of month 3. GetNow is read
            // separately for the year and the month.
            if (StringContains(dateTime.ToString(), GetResourceString(4406)))
            {
                SDate = new DateTime(GetNow().Year, GetNow().Month, 1);
            }
            // Called directly on the constructing thread. The CheckBgdStatus assignment two steps
            // later calls it again through newDispatcher.
            SetCheckBgdStatusIco();
            // The initial download mode is the 设置条件 member of DownBgdItem; this assignment raises
            // no notification.
            DBgdItem = DownBgdItem.设置条件;
            // Starting status is Proceed, which also triggers the dispatcher-routed icon refresh.
            CheckBgdStatus = CheckBgdStatus.Proceed;
            // Runs last, so noDataDownCover is true through all of the earlier steps and only then
            // takes its configured value.
            noDataDownCover = !GetDataDownCover2(new ElraDor.Model.OptionXmlCommon());
        }

        /// <summary>
        /// Returns true only when a TCP connection to the endpoint succeeds. The text is first
        /// parsed as an IP address; if parsing throws, it is resolved as a host name and the first
        /// resolved address is used. A resolution failure or an empty address list ends in the
        /// outer catch and returns false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsHostPortReachable(string ip, int port)
        {
            try
            {
                bool flag = false;
                System.Net.IPAddress address;
                try
                {
                    address = (System.Net.IPAddress)ParseIpAddress(ip);
                }
                catch
                {
                    System.Net.IPHostEntry hostEntry = (System.Net.IPHostEntry)GetHostEntry(ip);
                    address = (System.Net.IPAddress)((object[])GetAddressList(hostEntry))[0];
                }
                System.Net.IPEndPoint remoteEP = new System.Net.IPEndPoint(address, port);
                // A failed connection is swallowed and leaves the flag false, so refused,
                // unreachable and other socket errors all give the same false result.
                try
                {
                    System.Net.Sockets.TcpClient tcpClient = new System.Net.Sockets.TcpClient();
                    ConnectTcpClient(tcpClient, remoteEP);
                    flag = true;
                }
                catch
                {
                }
                return flag;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Always returns true, so any check that relies on this method always passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsAccessAllowed()
        {
            return true;
        }
    }
}
