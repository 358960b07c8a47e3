/*
 * Holds the state of a view model for downloading customs declarations: session and login fields,
 * request parameter dictionaries, worker thread handles and counters, plus change-notifying
 * properties that a WPF view binds to. Most property setters store the value and then call
 * RaisePropertyChanged from ObservableObject with a name produced by
 * Resources2.CryptoHelper.DecryptPayloadText, so bound controls re-read the value. CheckBgdStatus
 * instead pushes its refresh through newDispatcher, so that dispatcher must be assigned before the
 * property is set. The helper objects from MiroMex, ETRIMP_BusinessLogic and
 * ETRIMP_InterfaceClassLibraryLogic are created once per instance and kept in readonly fields.
 */
using ElraDor.Helper;
using MiroMex;
using TelriRix.Helper;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Entities;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using TelriRix.Model;
using Microsoft.Win32;
using Newtonsoft.Json;
using DDIT.OnlineDeclare;
using System.Threading;
using mshtml;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Peers;

namespace TelriRix.ViewModel
{
    [ComVisible(true)]
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        /// <summary>
        /// None of these session fields has an initialiser. Until code elsewhere in the partial
        /// class assigns them, strings and dictionaries are null, bools are false, ints are 0 and
        /// DateTime values are DateTime.MinValue.
        /// </summary>
        private string configKey;
        private string SessionCookie;
        private WindowWebBrowser browser;
        /// <summary>
        /// CryptoParams starts as null, and so do downloadParams, formData, bgdParams and
        /// downloadParams2. A dictionary must be created before keys are written, or an indexer
        /// write throws NullReferenceException.
        /// </summary>
        private Dictionary<string, string> CryptoParams;
        private string FirstToken;
        private string SecondToken;
        private bool IsReady;
        private string stateText;
        private bool IsConnected;
        private DateTime LogDate;
        private string cardPassword;
        private string customsCode;
        private string gdNumber;
        private string searchKeyword;
        private string bgdNumber;
        private string declarantCode;
        private string declarationCode;
        private string errorCode;
        private int retryCount;
        private Dictionary<string, string> downloadParams;

        /// <summary>
        /// These are public fields, not properties. Assigning them raises no change notification,
        /// and any other class can read or replace them directly.
        /// </summary>
        public List<Dictionary<string, string>> Commands;
        /// <summary>
        /// DownloadThread and ycDownBgdThread only hold Thread references. Declaring them starts
        /// nothing, and each stays null until a thread object is assigned.
        /// </summary>
        public Thread DownloadThread;
        public bool isLogin;
        public bool login_fail;

        private Dictionary<string, string> formData;

        /// <summary>
        /// The CheckBgdStatus setter reads newDispatcher. If it is still null when that setter
        /// runs, the call throws NullReferenceException after the new value has already been stored
        /// in the backing field.
        /// </summary>
        public System.Windows.Threading.Dispatcher newDispatcher;

        /// <summary>
        /// Field initialisers build these three helpers before any constructor body runs, so they
        /// exist as soon as the instance does. Because the fields are readonly, they cannot be
        /// swapped for other instances later.
        /// </summary>
        private readonly MiroMex.CustomsDeclarationDownload downloader = new MiroMex.CustomsDeclarationDownload();
        private readonly ETRIMP_BusinessLogic.PlatformProcessing platformProcessor = new ETRIMP_BusinessLogic.PlatformProcessing();

        private readonly InterfaceClassLibrary interfaceLibrary = new InterfaceClassLibrary();

        private string SaveDirectory;
        /// <summary>
        /// 运行实时信息数量
        /// </summary>
        public int downCount;

        /// <summary>
        /// downBgdCount starts at 1 while downCount starts at 0, so the two counters begin one
        /// apart.
        /// </summary>
        public int downBgdCount = 1;

        private bool UseAltInfoFormat;

        public Thread ycDownBgdThread;
        /// <summary>
        /// processedKeys is null until assigned, and processedCount starts at 0. Adding to
        /// processedKeys before a list is created throws NullReferenceException.
        /// </summary>
        private List<string> processedKeys;

        private int processedCount;

        /// <summary>
        /// 需要下载报关单数据的商品序号列表
        /// </summary>
        public List<string> listBgdSpxh = new List<string>();
        /// <summary>
        /// 需要下载报关单数据的商品序号列表
        /// </summary>
        public List<string> listBgdSpxhWelvizo = new List<string>();

        private bool isCheckingStatus;

        /// <summary>
        /// defaultText is static, so a single value is shared by every instance of this view model
        /// instead of being held per instance.
        /// </summary>
        private static string defaultText;

        private bool flyRealtimeFlag;
        /// <summary>
        /// Each property of this shape stores the value in its backing field and then raises
        /// PropertyChanged through ObservableObject. The name comes from DecryptPayloadText, with a
        /// different integer for each property, so a copied setter must get the argument that
        /// belongs to its own property.
        /// </summary>
        public bool IsFlyRealtimeInformation
        {
            // NoInlining stops the JIT from inlining this accessor into its callers. Every
            // accessor in the file carries the same attribute.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return flyRealtimeFlag;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                flyRealtimeFlag = value;
                // The notification is raised even when the new value equals the old one, because
                // no comparison comes before it.
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3500));
            }
        }

        private bool flyDownloadFlag;
        public bool IsFlyDownloadResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return flyDownloadFlag;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                flyDownloadFlag = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3552));
            }
        }

        private bool flyAchieveFlag;
        public bool IsFlyAchieve1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return flyAchieveFlag;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                flyAchieveFlag = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3594));
            }
        }
        private string bgdStatusText;
        /// <summary>
        /// 发送给前端的报关单编码
        /// </summary>
        public string Bgd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The getter returns the stored string as is, which is null until the setter first
                // runs.
                return bgdStatusText;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                bgdStatusText = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3624));
            }
        }

        private string errorMessageText;
        /// <summary>
        /// 发送给前端的错误信息
        /// </summary>
        public string ErrorMessage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return errorMessageText;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                errorMessageText = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3634));
            }
        }
        private DateTime startDate;
        /// <summary>
        /// The setter accepts any DateTime. Nothing here keeps SDate at or before EDate, so any
        /// ordering check has to happen where the range is used.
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
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3662));
            }
        }
        private DateTime endDate;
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
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3676));
            }
        }

        private bool downloadBgd;
        /// <summary>
        /// 是否下载报关单
        /// </summary>
        public bool IsBgd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return downloadBgd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                downloadBgd = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3690));
            }
        }

        private string downResultText;
        /// <summary>
        /// 状态信息
        /// </summary>
        public string DownResult
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return downResultText;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                downResultText = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3704));
            }
        }

        private string downInfoText;
        public string DownInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return downInfoText;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                downInfoText = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3728));
            }
        }

        /// <summary>
        /// With System.Windows.Controls imported, Image here is the WPF Image control. WPF controls
        /// have thread affinity, so create and read this value on the thread that owns it.
        /// </summary>
        private Image imageTj;
        public Image ImageContent_tj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return imageTj;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                imageTj = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3748));
            }
        }

        private Image imageZx;
        public Image ImageContent_zx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return imageZx;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                imageZx = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3782));
            }
        }

        private Image imageJg;
        public Image ImageContent_jg
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return imageJg;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                imageJg = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3816));
            }
        }

        private string downStatusText;
        /// <summary>
        /// 检测进度
        /// </summary>
        public string DownStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return downStatusText;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                downStatusText = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3850));
            }
        }

        private TelriRix.Model.CheckBgdStatus checkBgdStatus;
        public TelriRix.Model.CheckBgdStatus CheckBgdStatus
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
                // The setter does not raise PropertyChanged itself. Dispatcher.Invoke blocks the
                // calling thread until RefreshCheckBgdStatus has run on the dispatcher's thread,
                // and the empty array passes no arguments. A worker thread may set this property,
                // but if the dispatcher thread is waiting on that worker, both stop.
                newDispatcher.Invoke(new Action(RefreshCheckBgdStatus), new object[0]);
            }
        }

        private TelriRix.Model.DownBgdItem currentBgdItem;
        public TelriRix.Model.DownBgdItem DBgdItem
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return currentBgdItem;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // No change notification is raised here. Bindings to DBgdItem see a replaced item
                // only if they read the property again for another reason.
                currentBgdItem = value;
            }
        }

        private List<string> failItemList;

        public List<string> FailItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return failItemList;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Notification fires only when the whole list is replaced. List<string> raises no
                // events when items are added or removed, so changes made through FailItems.Add
                // stay unseen until a new list is assigned.
                failItemList = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3874));
            }
        }
        private List<string> repeatBgdNos;
        /// <summary>
        /// 重复下载项目
        /// </summary>
        public List<string> RepeatItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return repeatBgdNos;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // RepeatItems follows the same rule as FailItems: only assigning a new list
                // notifies bindings, not editing the existing one.
                repeatBgdNos = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3896));
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<GdDownloadInfo> downloadInfos;
        public System.Collections.ObjectModel.ObservableCollection<GdDownloadInfo> LogList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return downloadInfos;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Unlike GdDownInfoItems, this setter raises no PropertyChanged. The collection's
                // own CollectionChanged events report Add and Remove, but swapping in a new
                // collection goes unseen. When the collection is bound, items are normally changed
                // on the dispatcher thread.
                downloadInfos = value;
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<GdDownloadInfo> gdInfoItems;
        public System.Collections.ObjectModel.ObservableCollection<GdDownloadInfo> GdDownInfoItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return gdInfoItems;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                gdInfoItems = value;
                // Replacing this collection notifies bindings. After the replacement, later item
                // changes are reported by the new ObservableCollection itself.
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3922));
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<GdDownloadResultItem> downloadResults;
        public System.Collections.ObjectModel.ObservableCollection<GdDownloadResultItem> GdDownloadResultItems
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return downloadResults;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                downloadResults = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(3956));
            }
        }

        private Visibility detailsButtonVisibility;
        /// <summary>
        /// Until assigned, the backing field holds default(Visibility), which is Visible, so the
        /// bound element shows from the start. cardPwdVisibility and choiceVisibility start out as
        /// Visible in the same way.
        /// </summary>
        public Visibility IsDisplayDetailsButton
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return detailsButtonVisibility;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                detailsButtonVisibility = value;
                base.RaisePropertyChanged(Resources2.CryptoHelper.DecryptPayloadText(4002));
            }
        }

        private Visibility cardPwdVisibility;

        private string kaCodeValue;

        private bool hasRealtimeInfo;

        /// <summary>
        /// bgdSpxhDrList and bgdSpxhInfoList are created empty with the instance and can be added
        /// to at once. distinctBgdNos stays null until assigned.
        /// </summary>
        public List<string> bgdSpxhDrList = new List<string>();

        public List<string> bgdSpxhInfoList = new List<string>();

        private List<string> distinctBgdNos;

        private Dictionary<string, string> bgdParams;

        private string selectedBgdNumber;

        /// <summary>
        /// pageCounter starts at 0, and isChoosing starts as false.
        /// </summary>
        private int pageCounter;

        private bool isChoosing;

        private Visibility choiceVisibility;

        /// <summary>
        /// Unlike downloader, this field is neither readonly nor initialised. It stays null until
        /// code creates or assigns an instance.
        /// </summary>
        private MiroMex.CustomsDeclarationDownloadDiSanFang thirdPartyDownloader;

        private int lastMinute;
        /// <summary>
        /// GreetingDelegate takes no arguments and returns nothing. getResultFun holds a callback
        /// of that type. Calling getResultFun() while it is null throws NullReferenceException, so
        /// callers check for null or use ?.Invoke().
        /// </summary>
        public delegate void GreetingDelegate();

        public GreetingDelegate getResultFun;

        private Dictionary<string, string> downloadParams2;
    }
}
