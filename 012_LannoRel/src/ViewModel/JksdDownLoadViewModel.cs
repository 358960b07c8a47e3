/*
 * Downloads import tax payment documents from a customs web portal and stores them in the local
 * database, reporting progress through bound properties. StartDownLoad checks the card password,
 * the optional declaration number and the date range, splits the range into one query per month in
 * m_cmds, and calls DownLoad. DownLoad logs in through a hidden WinForms WebBrowser on a
 * background task and, after a one-shot timer, runs BeginDownLoad_new. That method obtains a
 * session cookie and a token, then drains m_cmds page by page, saving each new or overwritten
 * document. Shared counters, FailItems, RepeatItems and the SdDownInfoItems log feed the result
 * flyout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using ElraDor.Helper;
using System.Windows.Controls;
using System.Windows;
using ETRIMP_Common;
using System.Timers;
using SeldaLix;
using LannoRel.View;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.Net;
using System.Windows.Forms;
using LannoRel.Model;
using System.Web;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using ETRIMP_BusinessLogic;
using Entities.InvoiceEntities;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// View model for the download window. Most state reaches the view through
    /// RaisePropertyChanged. The collections notify through their own change events. CheckSdStatus
    /// works differently: it swaps step icons directly rather than raising a notification.
    /// </summary>
    public class JksdDownLoadViewModel : ObservableObject
    {
        #region 界面属性

        /// <summary>
        /// Each read of these properties builds a new RelayCommand. A binding therefore gets a
        /// fresh command object every time it re-reads the property.
        /// </summary>
        public ICommand CForm { get { return new RelayCommand<Window>(CloseForm); } }
        public ICommand BForm { get { return new RelayCommand(BackForm); } }
        public ICommand DForm { get { return new RelayCommand(DetailsForm); } }
        /// <summary>
        /// Logs out and disposes the browser as a best effort before closing the window. Any
        /// exception from the logout or dispose is swallowed, so that failure cannot stop win.Close
        /// from running.
        /// </summary>
        public ICommand EForm { get { return new RelayCommand<Window>((win) => {
            try
            {
                if (webBrowser1 != null && !webBrowser1.IsDisposed)
                {
                    webBrowser1.Navigate(new Uri("https://www.singlewindow.cn/singlewindow/logout.jspx"));
                    webBrowser1.Dispose();
                }
            }
            catch
            {
            }
            win.Close();
        }); } }
        /// <summary>
        /// Returns the window to the condition-setting step for another run. It hides every flyout
        /// and the card password field. ResetStatus then puts the step icons back to their starting
        /// state and clears the declaration number and error text.
        /// </summary>
        public ICommand ContinueDowloadCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // All three flyout flags are cleared, so no result, progress or details panel
                    // stays visible.
                    IsFlyDownloadResult = false;
                    IsFlyRealtimeInformation = false;
                    IsFlyAchieve1 = false;
                    IsShowCardPwd = Visibility.Hidden;
                    ResetStatus();
                });
            }
        }
        /// <summary>
        /// The password text is passed in as a command argument because PasswordBox.Password is not
        /// a bindable property. StartDownLoad decides whether this typed value replaces the stored
        /// one.
        /// </summary>
        public ICommand SDownLoad { get { return new RelayCommand<PasswordBox>((pw) => { StartDownLoad(pw.Password); }); } }

        /// <summary>
        /// These three flags pick which flyout is shown. The realtime flag is the progress log, the
        /// download-result flag is the summary, and IsFlyAchieve1 is the table of failed and
        /// repeated ids built by DetailsForm.
        /// </summary>
        private bool _isFlyRealtimeInformation;
        private bool _isFlyDownloadResult;
        private bool _isFlyAchieve1;
        public bool IsFlyRealtimeInformation
        {
            get { return _isFlyRealtimeInformation; }
            set
            {
                _isFlyRealtimeInformation = value;
                RaisePropertyChanged("IsFlyRealtimeInformation");
            }
        }
        public bool IsFlyDownloadResult
        {
            get { return _isFlyDownloadResult; }
            set
            {
                _isFlyDownloadResult = value;
                RaisePropertyChanged("IsFlyDownloadResult");
            }
        }
        public bool IsFlyAchieve1
        {
            get { return _isFlyAchieve1; }
            set
            {
                _isFlyAchieve1 = value;
                RaisePropertyChanged("IsFlyAchieve1");
            }
        }
        //报关单编号
        private string _bgd = string.Empty;
        /// <summary>
        /// Optional customs declaration number used as a query filter. Empty means the query is
        /// limited by dates only. A non-empty value must be exactly 18 digits, or StartDownLoad
        /// stops with an error.
        /// </summary>
        public string Bgd
        {
            get { return _bgd; }
            set
            {
                _bgd = value;
                RaisePropertyChanged("Bgd");
            }
        }
        //开始时间
        private DateTime _sDate = DateTime.Now;
        /// <summary>
        /// Start of the query range. The constructor overrides the initial value with the first day
        /// of the current month.
        /// </summary>
        public DateTime SDate
        {
            get { return _sDate; }
            set
            {
                _sDate = value;
                RaisePropertyChanged("SDate");
            }
        }
        //结束时间
        private DateTime _eDate = DateTime.Now;
        /// <summary>
        /// End of the query range. StartDownLoad rejects it when its date falls before SDate.
        /// </summary>
        public DateTime EDate
        {
            get { return _eDate; }
            set
            {
                _eDate = value;
                RaisePropertyChanged("EDate");
            }
        }
        //错误消息
        private string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }
        //下载状态
        private string _downResult;
        /// <summary>
        /// Headline of the result flyout. It holds the done, failed or cancelled text.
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
        //下载结果
        private string _downInfo;
        /// <summary>
        /// Body of the result flyout. It holds the document and detail-row counts, followed by the
        /// skip or overwrite summary.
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
        //设置条件图片
        private Image _imageContent_tj = new Image();
        /// <summary>
        /// The three Image controls are created once. SetCheckSdStatusIco only replaces their
        /// Source. Any element bound to these instances therefore picks up icon changes without a
        /// property notification.
        /// </summary>
        public Image ImageContent_tj
        {
            get { return _imageContent_tj; }
            set
            {
                _imageContent_tj = value;
                RaisePropertyChanged("ImageContent_tj");
            }
        }
        //执行下载图片
        private Image _imageContent_zx = new Image();
        public Image ImageContent_zx
        {
            get { return _imageContent_zx; }
            set
            {
                _imageContent_zx = value;
                RaisePropertyChanged("ImageContent_zx");
            }
        }
        //下载结果图片
        private Image _imageContent_jg = new Image();
        public Image ImageContent_jg
        {
            get { return _imageContent_jg; }
            set
            {
                _imageContent_jg = value;
                RaisePropertyChanged("ImageContent_jg");
            }
        }

        //下载状态
        private CheckSdStatus checkSdStatus;
        /// <summary>
        /// Assigning a status does not raise PropertyChanged. It redraws the icon of the step
        /// currently named by DSdItem, on the dispatcher captured at construction. Callers
        /// therefore follow a fixed pattern: set Succeed to close the current step, move DSdItem to
        /// the next step, then set Proceed, Succeed or Error for that step. Dispatcher.Invoke is
        /// synchronous, so a call from a timer thread waits for the UI update.
        /// </summary>
        public CheckSdStatus CheckSdStatus
        {
            get
            {
                return checkSdStatus;
            }
            set
            {
                checkSdStatus = value;
                newDispatcher.Invoke(new Action(() =>
                {
                    SetCheckSdStatusIco();
                }));
            }
        }
        //当前下载步骤
        public DownSdItem DSdItem { get; set; }
        //下载结果状态
        private string _downStatus;
        /// <summary>
        /// Pack URI path of the ok or fail image shown in the result flyout.
        /// </summary>
        public string DownStatus
        {
            get { return _downStatus; }
            set
            {
                _downStatus = value;
                RaisePropertyChanged("DownStatus");
            }
        }
        /// <summary>
        /// Ids of documents whose save threw an exception. Each id is added at most once because
        /// every add is guarded by Contains. The list is plain, so adds raise no notification; its
        /// count is read when DownInfo is composed and when DetailsForm runs.
        /// </summary>
        public List<string> FailItems
        {
            get { return _failItems; }
            set
            {
                _failItems = value;
                RaisePropertyChanged("FailItems");
            }
        }

        /// <summary>
        /// Ids found already stored, either skipped or overwritten depending on isTG. Each id is
        /// added at most once. DetailsForm pairs this list with FailItems by index.
        /// </summary>
        public List<string> RepeatItems
        {
            get { return _repeatItems; }
            set
            {
                _repeatItems = value;
                RaisePropertyChanged("RepeatItems");
            }
        }
        /// <summary>
        /// 下载错误日志
        /// </summary>
        private ObservableCollection<SdDownloadInfo> logList = new ObservableCollection<SdDownloadInfo>();
        /// <summary>
        /// Every progress entry, kept in the order it was added. SaveDownloadLog serializes this
        /// list as the per-run log. The setter raises no notification.
        /// </summary>
        public ObservableCollection<SdDownloadInfo> LogList
        {
            get { return logList; }
            set { logList = value; }
        }
        private ObservableCollection<SdDownloadInfo> _sdDownInfoItems = new ObservableCollection<SdDownloadInfo>();
        /// <summary>
        /// Progress log shown on screen, newest first. ListAdd inserts at index 0, so First()
        /// throughout this class means the latest entry, whose text and status are edited in place.
        /// Any First() call on an empty collection throws InvalidOperationException.
        /// </summary>
        public ObservableCollection<SdDownloadInfo> SdDownInfoItems
        {
            get { return _sdDownInfoItems; }
            set
            {
                _sdDownInfoItems = value;
                RaisePropertyChanged("SdDownInfoItems");
            }
        }
        private ObservableCollection<SdDownloadResultItem> _sdDownloadResultItems = new ObservableCollection<SdDownloadResultItem>();
        /// <summary>
        /// Rows of the details table. DetailsForm rebuilds them each time it runs.
        /// </summary>
        public ObservableCollection<SdDownloadResultItem> SdDownloadResultItems
        {
            get { return _sdDownloadResultItems; }
            set
            {
                _sdDownloadResultItems = value;
                RaisePropertyChanged("SdDownloadResultItems");
            }
        }
        //显示详情按钮block
        private Visibility _isDisplayDetailsButton;
        /// <summary>
        /// Hidden when a run ends with no repeated or failed ids. Visible otherwise, so the user
        /// can open DetailsForm.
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

        //是否显示口岸卡密码
        private Visibility _isShowCardPwd = Visibility.Hidden;
        /// <summary>
        /// Made visible when no card password is stored or entered, or when the card reports a
        /// password error. The user can then type a new password.
        /// </summary>
        public Visibility IsShowCardPwd
        {
            get { return _isShowCardPwd; }
            set
            {
                _isShowCardPwd = value;
                RaisePropertyChanged("IsShowCardPwd");
            }
        }

        #endregion

        #region 属性
        /// <summary>
        /// Used only in the constructor, to read the column names of the two target tables. Every
        /// other database call creates its own InvoiceDataLogic.
        /// </summary>
        protected readonly InvoiceDataLogic _dataLogic = new InvoiceDataLogic();
        //进口税款下载开始时间
        private DateTime sDateTime;
        /// <summary>
        /// Dispatcher of the thread that constructs this object. The CheckSdStatus setter marshals
        /// icon changes onto it.
        /// </summary>
        public Dispatcher newDispatcher = Dispatcher.CurrentDispatcher;
        private List<string> _failItems = new List<string>();
        private List<string> _repeatItems = new List<string>();
        //口岸卡密码
        private string sdCardPwd = string.Empty;
        //forward参数容器
        private Dictionary<string, string> forwardParams = new Dictionary<string, string>();
        /// <summary>
        /// Work queue processed from the front. Each dictionary is one query. For the current path
        /// the keys are bgd, s_date and e_date; doCmd entries also carry key. Each pass of
        /// processing removes the head entry, or clears the whole queue on failure.
        /// </summary>
        public List<Dictionary<string, string>> m_cmds = new List<Dictionary<string, string>>();
        /// <summary>
        /// Set by readCard on a successful card read, and by cmd_downloadReports once a list
        /// response parses. cmd_downloadReports only runs the card login when it is false.
        /// </summary>
        public bool isLogin = false;
        public bool login_fail = false;
        //报错次数
        private int errorCount = 0;
        /// <summary>
        /// Marker appended to a log line while its step is in progress. Running
        /// Replace(currentStatus, "") on the newest entry removes it, which marks that step
        /// finished before the next line is added.
        /// </summary>
        private string currentStatus = "．．．";
        /// <summary>
        /// Number of detail rows saved in this run. downSdCount is the number of documents saved.
        /// StartDownLoad resets both to 0.
        /// </summary>
        public int downCount = 0;
        public int downSdCount = 0;
        /// <summary>
        /// CloseForm aborts this thread if it has been set.
        /// </summary>
        public Thread tdo;
        /// <summary>
        /// Duplicate policy. When true, documents already stored are skipped. When false, they are
        /// downloaded again and saved with the overwrite flag.
        /// </summary>
        private bool isTG = true;
        /// <summary>
        /// Base address. cmd_downloadReport appends a row's memo value to it to form the detail
        /// page URL.
        /// </summary>
        private string detail_url = "http://epi.chinaport.gov.cn/epi/";
        private DateTime dt = DateTime.Now;
        /// <summary>
        /// Timeout in minutes for the two wait loops in BeginDownLoad.
        /// </summary>
        private int m_min = 3;
        /// <summary>
        /// Hidden browser that holds the portal session. The constructor configures it. Login
        /// replaces it with a fresh instance.
        /// </summary>
        private System.Windows.Forms.WebBrowser webBrowser1 = new System.Windows.Forms.WebBrowser();
        /// <summary>
        /// Total record count reported by the first page of the current month's query. It bounds
        /// the paging loop in cmd_downloadJksReports.
        /// </summary>
        private int _totalRecordsNumber;

        /// <summary>
        /// Declarations of the WinINet cookie read and write functions. WinINet keeps the cookie
        /// store that the WinForms WebBrowser uses.
        /// </summary>
        [DllImport("wininet.dll", EntryPoint = "InternetGetCookieEx", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool InternetGetCookieEx(string pchURL, string pchCookieName, StringBuilder pchCookieData, ref uint pcchCookieData, int dwFlags, IntPtr lpReserved);
        [DllImport("wininet.dll", EntryPoint = "InternetSetCookieEx", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int InternetSetCookieEx(string lpszURL, string lpszCookieName, string lpszCookieData, int dwFlags, IntPtr dwReserved);

        //初始化
        private WebBrowerStatus _wbStatus;
        /// <summary>
        /// Prepares the condition step with its icon and a first-of-month start date, and wires the
        /// browser events. Setting ObjectForScripting to _scriptHelper lets page script call
        /// window.external.AlertMessage; that call reaches AlertMessage through OnAlertMsg. The
        /// constructor also caches the column names that saveReport passes to InsertJKSD.
        /// </summary>
        public JksdDownLoadViewModel()
        {
            this.SDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            this.SetCheckSdStatusIco();
            this.DSdItem = DownSdItem.设置条件;
            // DSdItem is set before CheckSdStatus, so the Proceed icon lands on the condition
            // step.
            this.CheckSdStatus = CheckSdStatus.Proceed;
            webBrowser1.Name = "webBrowser1";
            webBrowser1.ScriptErrorsSuppressed = true;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            webBrowser1.Navigated += new WebBrowserNavigatedEventHandler(webBrowser1_Navigated);
            webBrowser1.NewWindow += new System.ComponentModel.CancelEventHandler(webBrowser1_NewWindow);
            _scriptHelper.OnAlertMsg += new EventHandler(AlertMessage);
            webBrowser1.ObjectForScripting = _scriptHelper;
            this.listSfdColNames = _dataLogic.GetTableColNames("t_jksfd_info");
            this.listMxColNames = _dataLogic.GetTableColNames("t_jksfd_mx");
        }

        #endregion

        #region 进口缴款书下载

        /// <summary>
        /// Values returned by the card login exchange in cmd_downloadReports. doLoginPost posts
        /// them.
        /// </summary>
        private string returnCode;
        private string uCertInfo;
        private string otherInfo;
        private string icCard;
        private string random;
        /// <summary>
        /// serverDate, random and lt are read from hidden inputs of the login page by cmd_login.
        /// They are posted back by doLoginPost; random and serverDate are also passed to the card
        /// script.
        /// </summary>
        private string serverDate;
        private string lt;
        /// <summary>
        /// Page size sent with each summary query. currentPage is 1-based, so the offset is limit
        /// times (currentPage - 1).
        /// </summary>
        private int limit = 10;
        private int currentPage = 1;
        /// <summary>
        /// Number of pages, rounded up, computed from the first page's total.
        /// </summary>
        private int pageNum = 1;
        private List<Dictionary<string, string>> _conditonByMonth = new List<Dictionary<string, string>>();
        private bool IsloadFinish;
        private List<string> listSfdColNames;
        private List<string> listMxColNames;
        /// <summary>
        /// Delegate type through which cmd_login invokes readCard.
        /// </summary>
        public delegate void WBReadCard();
        private ObjectForScriptingHelper _scriptHelper = new ObjectForScriptingHelper();
        /// <summary>
        /// Login page URL. Login navigates the hidden browser to it, then reads its cookies into
        /// SessionID.
        /// </summary>
        private string URLLogin = "https://app.singlewindow.cn/cas/login?service=http%3A%2F%2Fwww.singlewindow.cn%2Fsinglewindow%2Flogin.jspx&logoutFlag=1&_swCardF=1";
        /// <summary>
        /// Cookie string sent with every portal request. StartDownLoad clears it, Login sets it,
        /// and BeginDownLoad_new replaces it with the cookies for the desk page.
        /// </summary>
        private string SessionID = "";

        /// <summary>
        /// Timer callback, so it runs on a thread-pool thread. It returns at once if the run has
        /// already ended. Otherwise it loads a menu endpoint in the browser so the portal session
        /// is established, reads the cookies, and fetches a user-info response that carries the
        /// rdtime token. It then processes every queued month with cmd_downloadJksReports.
        /// </summary>
        private void BeginDownLoad_new(object source, ElapsedEventArgs e)
        {
            try
            {
                if (this.DSdItem == DownSdItem.下载结束 || CheckSdStatus == CheckSdStatus.Succeed)
                {
                    return;
                }
                // The WebBrowser belongs to the UI thread, so navigation runs through the
                // application dispatcher. The DoEvents loop keeps messages pumping while the call
                // blocks until the page finishes loading.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (webBrowser1 != null && !webBrowser1.IsDisposed && !webBrowser1.IsBusy)
                    {
                        webBrowser1.Navigate("https://swapp.singlewindow.cn/deskserver/sw/getMenusJsonByMenuId?menu_id=spl&menuType=null");
                        while (webBrowser1.ReadyState < WebBrowserReadyState.Complete || webBrowser1.IsBusy)
                        {
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                    else
                    {
                        SetErrorResultFlyout("单一窗口登录失败!");
                    }
                }));
                string url = "https://swapp.singlewindow.cn/deskserver/sw/deskIndex?menu_id=spl";
                // An empty cookie string skips the user-info request. rdtime then stays empty and
                // the run ends with the login-failure flyout below.
                SessionID = HttpHelper.GetCookies(url);
                string rdtime = "";
                if (!string.IsNullOrEmpty(SessionID))
                {
                    rdtime = HttpHelper.HTTPGetRequest("https://swapp.singlewindow.cn/splserver/sw/spl/para/getUserinfo", SessionID, "POST", "");
                }
                // The token sits three JSON layers deep, and each layer holds the next as a
                // string. The code therefore calls ToString and Parse on unSafeBusinessData, then
                // on data, before reading rdtime.
                if (!string.IsNullOrEmpty(rdtime) && rdtime.Contains("rdtime"))
                {
                    var obj = Newtonsoft.Json.Linq.JObject.Parse(rdtime);
                    var unSafeBusinessData = obj["unSafeBusinessData"].ToString();
                    obj = Newtonsoft.Json.Linq.JObject.Parse(unSafeBusinessData);
                    obj = Newtonsoft.Json.Linq.JObject.Parse(obj["data"].ToString());
                    rdtime = obj["rdtime"].ToString();
                }
                else
                {
                    SetErrorResultFlyout("单一窗口登录失败!");
                    return;
                }
                // From here on, webBrowser1_Navigated injects scripts that silence confirm and
                // alert dialogs, so no dialog can stall a later navigation.
                _wbStatus = WebBrowerStatus.DownloadData;
                // Each call removes the head entry, or clears the queue in its own catch. If an
                // exception still escapes, the break stops the loop. Either way the loop ends.
                while (m_cmds.Count > 0)
                {
                    try
                    {
                        cmd_downloadJksReports(m_cmds[0], rdtime);
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "缴款书下载");
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "缴款书下载");
            }
        }
        /// <summary>
        /// 连接单一窗口
        /// </summary>
        public void Login()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    与单一窗口服务器通讯" + currentStatus, SdDownStatus = "" });
                    webBrowser1 = new System.Windows.Forms.WebBrowser();
                    webBrowser1.Navigate(URLLogin);
                    webBrowser1.ScriptErrorsSuppressed = true;
                    webBrowser1.Hide();
                    while (webBrowser1.ReadyState < WebBrowserReadyState.Complete || webBrowser1.IsBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                    if (webBrowser1.ReadyState == WebBrowserReadyState.Complete)
                    {
                        HtmlDocument doc = webBrowser1.Document;
                        HtmlElement pass = doc.GetElementById("password");
                        // If the page has no element with id password, this call is made on null.
                        // It throws, the exception is logged, and the click is never attempted.
                        pass.SetAttribute("value", this.sdCardPwd.Trim());
                        HtmlElement loginBtn = doc.GetElementById("loginbutton");
                        if (loginBtn != null)
                            loginBtn.InvokeMember("onclick");
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "打开网址");
                }
                ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    登录单一窗口" + currentStatus, SdDownStatus = "" });
            }));
            // These cookies are replaced later by BeginDownLoad_new before any download request.
            SessionID = HttpHelper.GetCookies(URLLogin);
            IsloadFinish = true;
        }
        /// <summary>
        /// 开始进口缴款书下载
        /// </summary>
        private void DownLoad()
        {
            Task.Factory.StartNew(() =>
            {
                Login();
            });
            System.Timers.Timer aTimer = new System.Timers.Timer(20000);
            aTimer.Elapsed += new ElapsedEventHandler(BeginDownLoad_new);
            // With AutoReset set to false, Elapsed fires only once.
            aTimer.AutoReset = false;
            aTimer.Enabled = true;
        }
        /// <summary>
        /// 下载进口缴款书（新方法）
        /// </summary>
        /// <param name="map"></param>
        /// <param name="rdtime"></param>
        private void cmd_downloadJksReports(Dictionary<string, string> map, string rdtime)
        {
            try
            {
                // Paging state lives in fields, so it has to be reset for every month.
                this._totalRecordsNumber = 0;
                this.currentPage = 1;
                string s_date = "";
                string e_date = "";
                if (!string.IsNullOrEmpty(map["s_date"]))
                {
                    // datePreDeal produces both yyyy-MM-dd and yyyyMMdd strings. A value without a
                    // dash is reformatted, so "20240131" becomes "2024-01-31". When s_date is
                    // empty, both dates are sent empty and e_date is never read.
                    s_date = (map["s_date"].Contains("-")) ? map["s_date"] : DateTime.ParseExact(map["s_date"], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                    e_date = (map["e_date"].Contains("-")) ? map["e_date"] : DateTime.ParseExact(map["e_date"], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
                }
                JkSdRequestParam _params = new JkSdRequestParam()
                {
                    entryId = map["bgd"],
                    dealTimeStart = s_date,
                    dealTimeEnd = e_date,
                    billNo = "",
                    contrNo = "",
                    declPort = "",
                    extendField1 = "",
                    ownerName = "",
                    taxId = "",
                    taxType = "",
                    handOrgName = "",
                    protocolNo = "",
                    isNeedCount = "1"
                };
                // The filter is serialized as JSON and sent URL-encoded in the fromCondition query
                // parameter.
                string sParam = Newtonsoft.Json.JsonConvert.SerializeObject(_params);
                // On the first pass the total is still 0, so 0 <= 0 lets page 1 run. The real exit
                // is the break at the end of the loop. With a total of 23 and limit 10, pageNum is
                // 3; offsets 0, 10 and 20 are fetched, and the loop breaks after page 3 because 3
                // is not less than 3.
                while (this.limit * (this.currentPage - 1) <= this._totalRecordsNumber)
                {
                    int _offset = this.limit * (this.currentPage - 1);
                    // The _ parameter is the current time in milliseconds from
                    // ConvertDateTimeToInt. It makes each request URL distinct.
                    string getRequest = "https://swapp.singlewindow.cn/splserver/spl/epiTaxOptimize/querySwHisEpiTaxSuccessRecodes?limit=" + this.limit + "&offset=" + _offset + "&fromCondition=" + HttpHelper.GetUrlEncode(sParam) + "&_=" + ConvertDateTimeToInt(DateTime.Now);
                    string str = HttpHelper.HTTPGetRequest(getRequest, SessionID, "GET", rdtime);
                    // An empty body, a missing errCode or unSafeBusinessData key, or an errCode
                    // other than "100" each end paging for this month. The month is still removed
                    // from the queue afterwards.
                    if (string.IsNullOrEmpty(str))
                    {
                        CommonFunctions.WriterTestLog("1没有找到符合条件的数据！");
                        break;
                    }
                    //保存进口缴款书
                    str = str.TrimStart('\"').TrimEnd('\"').Replace("\\\"", "\"");
                    var obj = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(str);
                    if (!obj.ContainsKey("errCode") || !obj.ContainsKey("unSafeBusinessData"))
                    {
                        CommonFunctions.WriterTestLog("2没有找到符合条件的数据！");
                        break;
                    }
                    else
                    {
                        // The value is compared as an object. A JSON string "100" deserializes to
                        // a string and matches. A JSON number deserializes to Int64 and does not
                        // equal the string.
                        if(!"100".Equals(obj["errCode"]))
                        {
                            CommonFunctions.WriterTestLog(obj["errMsg"].ToString());
                            break;
                        }
                    }
                    var objDetail = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(obj["unSafeBusinessData"].ToString());
                    if (!objDetail.ContainsKey("total") || !objDetail.ContainsKey("rows"))
                    {
                        CommonFunctions.WriterTestLog("分析数据失败！");
                        break;
                    }
                    // Total and page count are taken from the first page only, using ceiling
                    // division. A total of 20 gives 2 pages; a total of 21 gives 2 plus 1, so 3
                    // pages. A total of 0 gives 0 pages, and the loop breaks after the first
                    // request.
                    if (this.currentPage == 1)
                    {
                        this._totalRecordsNumber = Convert.ToInt32(objDetail["total"].ToString());
                        this.pageNum = this._totalRecordsNumber / limit;
                        if (this._totalRecordsNumber % limit != 0)
                        {
                            this.pageNum = this.pageNum + 1;
                        }
                    }
                    var arr = Newtonsoft.Json.Linq.JArray.Parse(objDetail["rows"].ToString());
                    for (int i = 0; i < arr.Count; i++)
                    {
                        var jObj = Newtonsoft.Json.Linq.JObject.Parse(arr[i].ToString());
                        // Rows without a taxType field are skipped, without a log line.
                        if (jObj["taxType"] == null)
                        {
                            continue;
                        }
                        else
                        {
                            // Clears the in-progress marker from the previous log line before the
                            // new document's line is added.
                            SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                            // Returns null if any expected field is missing or unparsable. That
                            // row is then skipped; only an exception log is written.
                            jksfd_info sfd = GetJksfdInfoEntity(jObj);
                            if (sfd != null)
                            {
                                ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    " + string.Format("下载缴款书{0}", sfd.sfdh) + currentStatus, SdDownStatus = "" });
                                //检查是否重复
                                bool isCover = false;
                                // Returns true only for a stored id in skip mode. In overwrite
                                // mode it returns false with isCover set to true, so the details
                                // are fetched and saved with overwrite.
                                if (!checkItemExist(sfd.sfdh, ref isCover))
                                {
                                    //根据报关单号查询表体
                                    string reqDetailUrl = "https://swapp.singlewindow.cn/splserver/spl/epiTax/queryTaxDetailByExpAndPage?limit=100&offset=0&taxHeadSeqNo=" + jObj["taxHeadSeqNo"].ToString() + "&_=" + ConvertDateTimeToInt(DateTime.Now);
                                    str = HttpHelper.HTTPGetRequest(reqDetailUrl, SessionID, "GET", rdtime);
                                    str = str.TrimStart('\"').TrimEnd('\"').Replace("\\\"", "\"");
                                    var objDetailDetail = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(str);
                                    // If any of these checks fails, or the detail list does not
                                    // parse, the document is neither saved nor added to FailItems.
                                    if (objDetailDetail.ContainsKey("errCode") && objDetailDetail.ContainsKey("unSafeBusinessData"))
                                    {
                                        if ("100".Equals(objDetailDetail["errCode"].ToString()))
                                        {
                                            var objDt = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(objDetailDetail["unSafeBusinessData"].ToString());
                                            if (objDt.ContainsKey("total") && objDt.ContainsKey("rows"))
                                            {
                                                List<jksfd_mx> mxList = GetJksdMxList(objDt["rows"].ToString());
                                                if (mxList != null)
                                                {
                                                    saveReport(sfd, mxList, isCover);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Moves to the next page until pageNum is reached. The page counter is also
                    // the exit condition of the while loop.
                    if (this.currentPage < this.pageNum)
                    {
                        this.currentPage = this.currentPage + 1;
                    }
                    else
                    {
                        break;
                    }
                }
                //下载完成
                m_cmds.RemoveAt(0);
                if (m_cmds.Count <= 0)
                {
                    SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                    ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    下载完毕！已成功下载 " + this.downCount + " 条明细数据。", SdDownStatus = "" });
                    // Short pause before the result flyout replaces the progress view.
                    Thread.Sleep(1000);
                    DownResult = "下载完成";
                    DownInfo = "本次共下载进口缴款书 " + this.downSdCount + "份，" + this.downCount + " 条明细数据";
                    this.IsFlyDownloadResult = true;
                    this.IsFlyRealtimeInformation = false;
                    // Closes the execute step, moves to the result step and marks it succeeded,
                    // following the order that the CheckSdStatus setter needs.
                    CheckSdStatus = CheckSdStatus.Succeed;
                    this.DSdItem = DownSdItem.下载结束;
                    CheckSdStatus = CheckSdStatus.Succeed;
                    DownStatus = "/BELMETRA_CustomsDeclaration;component/Img/ok.png";
                    if (RepeatItems.Count() == 0 && FailItems.Count() == 0)
                    {
                        IsDisplayDetailsButton = Visibility.Hidden;
                    }
                    else
                    {
                        // isTG chooses whether the repeat count is reported as skipped or as
                        // overwritten.
                        if (this.isTG)
                            DownInfo += "\r\n跳过 " + RepeatItems.Count() + " 份重复数据，失败 " + FailItems.Count() + " 份";
                        else
                            DownInfo += "\r\n覆盖 " + RepeatItems.Count() + " 份重复数据，失败 " + FailItems.Count() + " 份";
                        IsDisplayDetailsButton = Visibility.Visible;
                    }
                    SaveDownloadLog();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据下载");
                //清除缓存
                {
                    SdDownInfoItems.First().SdDownStatus = "失败";
                    SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                    SdDownloadInfo item = new SdDownloadInfo();
                    item.SdDownInfo = DateTime.Now.ToLongTimeString() + "     下载失败";
                    item.SdDownStatus = "";
                    ListAdd(item);
                    m_cmds.Clear();
                    DownResult = "下载失败";
                    DownInfo = "本次共下载进口缴款书 " + this.downSdCount + "份，" + this.downCount + " 条数据。\r\n单一窗口连接超时，稍后请重新下载。";
                    this.IsFlyDownloadResult = true;
                    this.IsFlyRealtimeInformation = false;
                    this.IsDisplayDetailsButton = Visibility.Hidden;
                    CheckSdStatus = CheckSdStatus.Succeed;
                    this.DSdItem = DownSdItem.下载结束;
                    CheckSdStatus = CheckSdStatus.Error;
                    DownStatus = "/BELMETRA_CustomsDeclaration;component/Img/fail.png";
                    SaveDownloadLog();
                }
            }
        }
        /// <summary>
        /// 开始下载
        /// </summary>
        public void StartDownLoad(string cdPwd)
        {
            try
            {
                this.FailItems.Clear();
                this.RepeatItems.Clear();
                this.SdDownInfoItems.Clear();
                //清空缓存
                SessionID = "";
                m_cmds.Clear();
                sdCardPwd = new InvoiceDataLogic().GetCaPassword();
                this.downCount = 0;
                this.downSdCount = 0;
                CheckSdStatus = CheckSdStatus.Wait;
                // DownSdItem.空 reaches the default branch of SetCheckSdStatusIco, which sets all
                // three icons to waiting. The condition step is then switched to Proceed.
                DSdItem = DownSdItem.空;
                SetCheckSdStatusIco();
                this.DSdItem = DownSdItem.设置条件;
                CheckSdStatus = CheckSdStatus.Proceed;
                // Password rules: with nothing stored and nothing typed, the run stops and asks
                // for one. A typed value is saved when nothing is stored, or when it differs from
                // the stored one after trimming. With a stored value and nothing typed, the stored
                // value is used. UpdatePassword returning 0 or less counts as a failed save.
                if (string.IsNullOrEmpty(sdCardPwd) && string.IsNullOrEmpty(cdPwd))
                {
                    ErrorMessage = "请先设置IC卡密码！";
                    IsShowCardPwd = Visibility.Visible;
                    return;
                }
                else if (string.IsNullOrEmpty(sdCardPwd) && !string.IsNullOrEmpty(cdPwd))
                {
                    if (new InvoiceDataLogic().UpdatePassword(cdPwd) <= 0)
                    {
                        ErrorMessage = "IC卡密码设置失败！";
                        return;
                    }
                    sdCardPwd = cdPwd;
                }
                else if (!string.IsNullOrEmpty(sdCardPwd) && !string.IsNullOrEmpty(cdPwd) && !sdCardPwd.Trim().Equals(cdPwd.Trim()))
                {
                    if (new InvoiceDataLogic().UpdatePassword(cdPwd) <= 0)
                    {
                        ErrorMessage = "IC卡密码设置失败！";
                        return;
                    }
                    sdCardPwd = cdPwd;
                }
                if (!string.IsNullOrEmpty(Bgd))
                {
                    // Exactly 18 ASCII digits; any other character or length is rejected.
                    string pattern = @"^[0-9]{18}$";
                    if (Bgd.Length != 0 && !Regex.IsMatch(Bgd, pattern))
                    {
                        ErrorMessage = "请录入18位报关单编号！";
                        return;
                    }
                }
                // Only the date parts are compared, so a single-day range is allowed.
                if (this.SDate.Date > this.EDate.Date)
                {
                    ErrorMessage = "结束日期不得早于开始日期！";
                    return;
                }
                this.datePreDeal(Bgd, this.SDate, this.EDate);
                {
                    //设置下载时间
                    sDateTime = DateTime.Now;
                    this.IsFlyRealtimeInformation = true;
                    CheckSdStatus = CheckSdStatus.Succeed;
                    DSdItem = DownSdItem.执行下载;
                    CheckSdStatus = CheckSdStatus.Proceed;
                    //下载数据
                    DownLoad();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "缴款书下载");
            }
        }
        /// <summary>
        /// 日期预处理函数
        /// </summary>
        /// <param name="bgd"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        public void datePreDeal(string bgd, DateTime startDate, DateTime endDate)
        {
            try
            {
                int sYear = startDate.Year;
                int sMonth = startDate.Month;
                int eYear = endDate.Year;
                int eMonth = endDate.Month;
                // Counts calendar month boundaries between the dates, so 2023-12-31 to 2024-01-01
                // gives 1.
                int cMonth = (eYear - sYear) * 12 + endDate.Month - startDate.Month;
                Dictionary<string, string> map = new Dictionary<string, string>();
                if (cMonth == 0)
                {
                    map["bgd"] = bgd;
                    map["s_date"] = startDate.ToString("yyyy-MM-dd");
                    map["e_date"] = endDate.ToString("yyyy-MM-dd");
                    m_cmds.Add(map);
                }
                else
                {
                    string sDate = startDate.ToString("yyyy-MM-dd");
                    while (cMonth > 0)
                    {
                        map = new Dictionary<string, string>();
                        map["s_date"] = sDate;
                        // Builds the first day of the current slice's month, then adds DaysInMonth
                        // - 1 to reach its last day. For February 2024 that is 29 - 1 = 28 days,
                        // giving 20240229.
                        string eDate = String.Format("{0:D4}-{1:D2}-01", sYear, sMonth);
                        int days = DateTime.DaysInMonth(sYear, sMonth);
                        eDate = DateTime.Parse(eDate).AddDays(days - 1).ToString("yyyyMMdd");
                        map["e_date"] = eDate;
                        map["bgd"] = bgd;
                        m_cmds.Add(map);

                        cMonth--;
                        sMonth = sMonth + 1;
                        // Month 13 rolls over to January of the next year.
                        if (sMonth > 12)
                        {
                            sYear = sYear + 1;
                            sMonth = 1;
                        }
                        // Every slice after the first starts on the 1st of its month, in yyyyMMdd
                        // form.
                        sDate = String.Format("{0:D4}{1:D2}01", sYear, sMonth);
                    }
                    // After the loop, cMonth is 0 whenever it started positive, so the slice
                    // ending on endDate is always added in that case. A negative difference adds
                    // nothing at all.
                    if (cMonth == 0)
                    {
                        map = new Dictionary<string, string>();
                        map["bgd"] = bgd;
                        map["s_date"] = sDate;
                        map["e_date"] = endDate.ToString("yyyy-MM-dd");
                        m_cmds.Add(map);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "数据预处理");
            }
        }
        /// <summary>
        /// 通过浏览器登录单一窗口并等待下载
        /// </summary>
        private void BeginDownLoad()
        {
            try
            {
                dt = DateTime.Now;
                _wbStatus = WebBrowerStatus.FirstVisit;
                ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    与单一窗口服务器通讯" + currentStatus, SdDownStatus = "" });
                string url = "https://app.singlewindow.cn/cas/login?service=http%3A%2F%2Fwww.singlewindow.cn%2Fsinglewindow%2Flogin.jspx&logoutFlag=1&_swCardF=1";
                webBrowser1.Navigate(url);
                dt = DateTime.Now;
                while (webBrowser1.ReadyState < WebBrowserReadyState.Complete || webBrowser1.IsBusy)
                {
                    // TimeSpan.Minutes is the minutes component of the elapsed time. The polling
                    // loop therefore sees it equal 3 once three minutes have passed.
                    if ((DateTime.Now - dt).Minutes == m_min)
                    {
                        SetErrorResultFlyout("单一窗口服务器超时无响应，通讯失败!");
                        return;
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
                // Login phase; webBrowser1_Navigated now routes page alerts to AlertMessage.
                _wbStatus = WebBrowerStatus.Login;
                webBrowser1.Document.GetElementById("password").SetAttribute("value", sdCardPwd);
                SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    登录单一窗口" + currentStatus, SdDownStatus = "" });
                dt = DateTime.Now;
                webBrowser1.Document.InvokeScript("doCAIdentify");
                while (webBrowser1.ReadyState < WebBrowserReadyState.Complete || webBrowser1.IsBusy || !webBrowser1.DocumentText.Contains("关于我们"))
                {
                    if ((DateTime.Now - dt).Minutes == m_min)
                    {
                        SetErrorResultFlyout("单一窗口登录失败!");
                        return;
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
                _wbStatus = WebBrowerStatus.DownloadData;
                while (m_cmds.Count > 0)
                {
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "开始下载");
            }
            finally
            {
                webBrowser1.Navigate(new Uri("https://www.singlewindow.cn/singlewindow/logout.jspx"));
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Picks an image from CheckSdStatus and the target Image from DSdItem. A DSdItem value
        /// that matches no step, such as 空, updates all three icons. It creates BitmapImage objects
        /// and sets Image sources, so it must run on the thread that owns those controls. The
        /// CheckSdStatus setter ensures that by dispatching.
        /// </summary>
        public void SetCheckSdStatusIco()
        {
            BitmapImage bitImage;
            switch (CheckSdStatus)
            {
                case CheckSdStatus.Wait:
                    bitImage = new BitmapImage(new Uri("/BraroRex;component/Img/LeftWait.png", UriKind.Relative));
                    break;
                case CheckSdStatus.Error:
                    bitImage = new BitmapImage(new Uri("/BraroRex;component/Img/LeftError.png", UriKind.Relative));
                    break;
                case CheckSdStatus.Proceed:
                    bitImage = new BitmapImage(new Uri("/BraroRex;component/Img/LeftProceed.png", UriKind.Relative));
                    break;
                case CheckSdStatus.Succeed:
                    bitImage = new BitmapImage(new Uri("/BraroRex;component/Img/LeftSucceed.png", UriKind.Relative));
                    break;
                default:
                    bitImage = new BitmapImage(new Uri("/BraroRex;component/Img/LeftWait.png", UriKind.Relative));
                    break;
            }
            switch (this.DSdItem)
            {
                case DownSdItem.设置条件:
                    ImageContent_tj.Source = bitImage; break;
                case DownSdItem.下载结束:
                    ImageContent_jg.Source = bitImage; break;
                case DownSdItem.执行下载:
                    ImageContent_zx.Source = bitImage; break;
                default:
                    ImageContent_tj.Source = bitImage;
                    ImageContent_jg.Source = bitImage;
                    ImageContent_zx.Source = bitImage;
                    break;
            }
        }

        /// <summary>
        /// 关闭窗口（单一窗口）
        /// </summary>
        /// <param name="win"></param>
        public void CloseForm(Window win)
        {
            try
            {
                CheckSdStatus = CheckSdStatus.Succeed;
                this.DSdItem = DownSdItem.下载结束;
                CheckSdStatus = CheckSdStatus.Succeed;
                // Blocks the calling thread for half a second before the result text is filled in.
                Thread.Sleep(500);
                DownStatus = "/BraroRex;component/Img/ok.png";
                DownResult = "下载取消";
                DownInfo = "本次共下载进口缴款书 " + this.downSdCount + "份，" + this.downCount + " 条明细数据";
                if (!RepeatItems.Any() && !FailItems.Any())
                {
                    IsDisplayDetailsButton = Visibility.Hidden;
                }
                else
                {
                    if (this.isTG)
                        DownInfo += "\r\n其中跳过 " + RepeatItems.Count() + " 份，失败 " + FailItems.Count() + " 份";
                    else
                        DownInfo += "\r\n其中覆盖 " + RepeatItems.Count() + " 份，失败 " + FailItems.Count() + " 份";
                    IsDisplayDetailsButton = Visibility.Visible;
                }
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = false;
                if (tdo != null)
                {
                    tdo.Abort();
                }
                if (webBrowser1 != null)
                {
                    webBrowser1.Navigate(new Uri("https://www.singlewindow.cn/singlewindow/logout.jspx"));
                    webBrowser1.Dispose();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "缴款书下载");
            }
        }
        /// <summary>
        /// 返回前一界面
        /// </summary>
        public void BackForm()
        {
            IsFlyAchieve1 = false;
            IsFlyDownloadResult = true;
            IsFlyRealtimeInformation = false;
        }
        /// <summary>
        /// 显示详情界面
        /// </summary>
        public void DetailsForm()
        {
            SdDownloadResultItems.Clear();
            if (this.FailItems.Count == this.RepeatItems.Count)
            {
                for (int i = 0; i < this.FailItems.Count; i++)
                {
                    SdDownloadResultItems.Add(new SdDownloadResultItem() { SdDownRecNo = (i + 1).ToString(), SdFailItem = FailItems[i], SdRepeatItem = RepeatItems[i] });
                }
            }
            else if (FailItems.Count > RepeatItems.Count)
            {
                for (int i = 0; i < FailItems.Count; i++)
                {
                    SdDownloadResultItems.Add(i < RepeatItems.Count ? new SdDownloadResultItem() { SdDownRecNo = (i + 1).ToString(), SdFailItem = FailItems[i], SdRepeatItem = RepeatItems[i] } : new SdDownloadResultItem() { SdDownRecNo = (i + 1).ToString(), SdFailItem = FailItems[i], SdRepeatItem = "" });
                }
            }
            else
            {
                for (int i = 0; i < RepeatItems.Count; i++)
                {
                    SdDownloadResultItems.Add(i < FailItems.Count ? new SdDownloadResultItem() { SdDownRecNo = (i + 1).ToString(), SdFailItem = FailItems[i], SdRepeatItem = RepeatItems[i] } : new SdDownloadResultItem() { SdDownRecNo = (i + 1).ToString(), SdFailItem = "", SdRepeatItem = RepeatItems[i] });
                }
            }
            this.IsFlyDownloadResult = true;
            this.IsFlyRealtimeInformation = false;
            this.IsFlyAchieve1 = true;
        }

        #endregion

        /// <summary>
        /// 保存下载日志
        /// </summary>
        public void SaveDownloadLog()
        {
            //保存下载详细信息
            if (!Directory.Exists("InvoiceLog"))
            {
                Directory.CreateDirectory("InvoiceLog");
                Directory.CreateDirectory("InvoiceLog\\Log");
            }
            else if (!Directory.Exists("InvoiceLog\\Log"))
            {
                Directory.CreateDirectory("InvoiceLog\\Log");
            }
            string Url = this.sDateTime.ToString("yyyyMMddHHmmss");
            //写入下载日志详细文档
            XmlDocument xmlDocument = new XmlDocument();
            // With a null XmlResolver, external resources referenced by the XML are not resolved.
            xmlDocument.XmlResolver = null;
            using (StringWriter stringWriter = new StringWriter())
            {
                XmlSerializer xmlSerializer = new XmlSerializer(LogList.GetType());
                xmlSerializer.Serialize(stringWriter, LogList);
                //将对象序列化输出到控制台                 
                Console.WriteLine(stringWriter.ToString());
                //加载到xml文档中                 
                xmlDocument.LoadXml(stringWriter.ToString());
                xmlDocument.Save("InvoiceLog\\Log\\" + Url + ".xml");
            }
            //写入下载时间及信息
            //写一个XmlDocument文件
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            //如果该文件不存在，则创建该文件
            if (!System.IO.File.Exists("InvoiceLog\\Loglist.xml"))
            {
                //创建节点
                XmlNode nodeDocument = xml.CreateXmlDeclaration("1.0", "utf-8", "");
                //插入该节点
                xml.AppendChild(nodeDocument);
                //创建根节点
                XmlNode node = xml.CreateElement("Log");
                //将根节点插入到xml文件中
                xml.AppendChild(node);
                //保存在指定文件夹中
                xml.Save("InvoiceLog\\Loglist.xml");
            }
            xml.Load("InvoiceLog\\Loglist.xml");
            XmlNode root = xml.SelectSingleNode("Log");//查找<Log>
            XmlElement xe1 = xml.CreateElement("Invoice");//创建一个<Invoice>节点 
            //创建一个<DDateTime>节点            
            XmlElement xeDDateTime1 = xml.CreateElement("DDateTime");
            xeDDateTime1.InnerText = this.sDateTime.ToString("yyyy/MM/dd HH:mm");//设置文本节点 
            xe1.AppendChild(xeDDateTime1);
            //创建一个<DMode>节点            
            XmlElement xeDMode2 = xml.CreateElement("DMode");
            xeDMode2.InnerText = "手动";//设置文本节点 
            xe1.AppendChild(xeDMode2);
            //创建一个<DPrerequisite>节点  
            XmlElement xeDPrerequisite3 = xml.CreateElement("DPrerequisite");
            // Condition text is [Bgd-]start-end with both dates in yyyyMMdd. With an empty Bgd and
            // January 2024, it reads 20240101-20240131. SDate and EDate are read at save time, not
            // at run start.
            xeDPrerequisite3.InnerText = (string.IsNullOrEmpty(Bgd) ? "" : Bgd + "-") + SDate.ToString("yyyyMMdd") + "-" + EDate.ToString("yyyyMMdd");
            xe1.AppendChild(xeDPrerequisite3);
            //创建一个<DUrl>节点  
            XmlElement xeDUrl4 = xml.CreateElement("DUrl");
            xeDUrl4.InnerText = Url + ".xml";
            xe1.AppendChild(xeDUrl4);
            root.AppendChild(xe1);//添加到<Log>节点中             
            xml.Save("InvoiceLog\\Loglist.xml");
        }

        /// <summary>
        /// Same icon reset as StartDownLoad: all icons go to waiting, then the condition step is
        /// set to Proceed. It also clears the declaration number and the error text.
        /// </summary>
        private void ResetStatus()
        {
            CheckSdStatus = CheckSdStatus.Wait;
            DSdItem = DownSdItem.空;
            SetCheckSdStatusIco();
            this.DSdItem = DownSdItem.设置条件;
            CheckSdStatus = CheckSdStatus.Proceed;
            Bgd = string.Empty;
            ErrorMessage = string.Empty;
        }
        /// <summary>
        /// 连接服务器（单一窗口）
        /// </summary>
        public void cmd_login()
        {
            SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
            ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    登录系统" + currentStatus, SdDownStatus = "" });
            string url = "http://cas.chinaport.gov.cn/cas/loginChinaport?service=http://www1.chinaport.gov.cn/servlets/Pub_CAIdentifyCAS";
            string content = "";
            HttpWebResponse resp = HttpHelper.CreateGetHttpResponse(url, null, null, null);
            try
            {
                content = HttpHelper.GetResponseString(resp, Encoding.UTF8);
            }
            finally
            {
                // Disposed in finally so the connection is released even when reading the body
                // throws.
                if (resp != null)
                    ((IDisposable)resp).Dispose();
            }
            System.Windows.Forms.WebBrowser webBrowser = new System.Windows.Forms.WebBrowser();
            webBrowser.ScriptErrorsSuppressed = true;
            webBrowser.Navigate("about:blank");
            webBrowser.Document.Write(content);
            foreach (HtmlElement item in webBrowser.Document.GetElementsByTagName("input"))
            {
                if (item.Name == "serverDate")
                    this.serverDate = item.GetAttribute("value");
                if (item.Name == "random")
                    this.random = item.GetAttribute("value");
                if (item.Name == "lt")
                    this.lt = item.GetAttribute("value");
            }
            webBrowser.Dispose();
            WBReadCard rCard = new WBReadCard(readCard);
            rCard();
        }
        public bool doLoginPost()
        {
            string url = "http://cas.chinaport.gov.cn/cas/loginChinaport?service=http://www1.chinaport.gov.cn/servlets/Pub_CAIdentifyCAS";
            IDictionary<string, string> postParams = new Dictionary<string, string>();
            postParams.Add("userCertInfo", uCertInfo);
            postParams.Add("certNo", "");
            postParams.Add("icCard", icCard);
            postParams.Add("lt", lt);
            postParams.Add("otherInfo", otherInfo);
            postParams.Add("random", random);
            postParams.Add("serverDate", serverDate);
            postParams.Add("signData", "");
            postParams.Add("userPin", sdCardPwd);
            postParams.Add("_eventId", "submit");
            string content = "";
            HttpWebResponse resp = HttpHelper.CreatePostHttpResponse(url, postParams, null, null, null, Encoding.UTF8);
            try
            {
                content = HttpHelper.GetResponseString(resp, Encoding.UTF8);
            }
            finally
            {
                if (resp != null)
                    ((IDisposable)resp).Dispose();
            }
            System.Windows.Forms.WebBrowser webBrowser = new System.Windows.Forms.WebBrowser();
            webBrowser.ScriptErrorsSuppressed = true;
            for (int n = 0; n < 3; n++)
            {
                int idx = 0;
                url = "";
                if (n == 1)
                {
                    int iii = content.IndexOf("redirectUrl=");
                    if (iii < 0)
                    {
                        return false;
                    }
                    idx = content.IndexOf("\"", iii);
                    url = "http://";
                }
                else
                {
                    // For a response containing href="/a/b", idx points at the first quote and
                    // idxend at the next one. The request then goes to the fixed host followed by
                    // /a/b.
                    idx = content.IndexOf("\"");
                    if (idx < 0)
                    {
                        return false;
                    }
                    url = "http://www1.chinaport.gov.cn";
                }
                // Ensures idx + 1 is a valid start index for the closing-quote search.
                if (content.Length < idx + 1)
                {
                    return false;
                }
                int idxend = content.IndexOf("\"", idx + 1);
                if (idxend < 0)
                {
                    return false;
                }
                string tmp = content.Substring(idx + 1, idxend - idx - 1);
                url += tmp;
                HttpWebResponse resp2 = HttpHelper.CreateGetHttpResponse(url, null, null, null);
                try
                {
                    content = HttpHelper.GetResponseString(resp2, Encoding.UTF8);
                }
                finally
                {
                    if (resp2 != null)
                        ((IDisposable)resp2).Dispose();
                }
            }
            webBrowser.Dispose();
            SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
            ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    获取税单列表" + currentStatus + "\r\n", SdDownStatus = "" });
            return true;
        }
        /// <summary>
        /// Returns the text of a random double, padded with single digits from 0 to 8 until it is
        /// at least 16 characters long. "0.25" (4 characters) gets 12 digits appended. Longer texts
        /// are returned unchanged.
        /// </summary>
        public string random_str()
        {
            Random r = new Random();
            var rand = r.NextDouble().ToString();
            while(rand.Length<16)
            {
                rand = rand + r.Next(9).ToString();
            }
            return rand;
        }
        /// <summary>
        /// Milliseconds between time and the Unix epoch converted to local time. Ticks are 100 ns,
        /// so dividing by 10000 gives milliseconds. Passing a local time therefore yields the usual
        /// Unix millisecond value. It is used as the cache-busting _ parameter.
        /// </summary>
        public static string ConvertDateTimeToInt(DateTime time)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            return ((time.Ticks - startTime.Ticks) /10000).ToString();
        }
        /// <summary>
        /// 读卡
        /// </summary>
        public void readCard()
        {
            SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
            ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    读取卡片信息" + currentStatus, SdDownStatus = "" });
            System.Windows.Forms.WebBrowser wbRead = new System.Windows.Forms.WebBrowser();
            wbRead.ScriptErrorsSuppressed = true;
            // Base paths can contain %20 for spaces. Replacing it with a literal space gives a
            // path the browser can open from disk.
            string tmpurl = (AppDomain.CurrentDomain.BaseDirectory + "main\\index.html").Replace("%20", " ");
            wbRead.DocumentCompleted += (sender, e) =>
            {
                forwardParams.Clear();
                System.Windows.Forms.WebBrowser wb = sender as System.Windows.Forms.WebBrowser;
                wb.ScriptErrorsSuppressed = true;
                object obj = wb.Document.InvokeScript("Test", new string[] { random, serverDate, sdCardPwd });
                if (obj == null)
                {
                    SdDownInfoItems.First().SdDownStatus = "失败";
                    SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                    Thread.Sleep(1000);
                    DownResult = "下载失败";
                    DownInfo = "口岸卡读取失败";
                    this.IsFlyDownloadResult = true;
                    this.IsFlyRealtimeInformation = false;
                    this.IsDisplayDetailsButton = Visibility.Hidden;
                    CheckSdStatus = CheckSdStatus.Succeed;
                    this.DSdItem = DownSdItem.下载结束;
                    CheckSdStatus = CheckSdStatus.Error;
                    DownStatus = "/BraroRex;component/Img/fail.png";
                }
                else
                {
                    if (obj.ToString() == "ok")
                    {
                        forwardParams["result"] = obj.ToString();
                        // requestData, url and icCode come from three further script functions on
                        // the same page. cmd_downloadReports uses requestData and url right after
                        // cmd_login.
                        forwardParams["requestData"] = wb.Document.InvokeScript("zGetTx").ToString();
                        forwardParams["url"] = wb.Document.InvokeScript("zGetUrl").ToString();
                        forwardParams["icCode"] = wb.Document.InvokeScript("zGetICCode").ToString();
                        this.icCard = forwardParams["icCode"];
                        isLogin = true;
                    }
                    else if (obj.ToString().Contains("口令错误"))
                    {
                        //更新数据 界面提示数据
                        SdDownInfoItems.First().SdDownStatus = "失败";
                        SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                        Thread.Sleep(1000);
                        DownResult = "下载失败";
                        DownInfo = "口岸卡密码错误，请重新输入!";
                        this.IsFlyRealtimeInformation = false;
                        this.IsDisplayDetailsButton = Visibility.Hidden;
                        CheckSdStatus = CheckSdStatus.Succeed;
                        this.DSdItem = DownSdItem.下载结束;
                        CheckSdStatus = CheckSdStatus.Error;
                        string msg = DateTime.Now + "手动下载：口岸密码错误";
                        CommonFunctions.WriterLog(msg, AppDomain.CurrentDomain.BaseDirectory + "ExceptionLog");
                        // The error text shown to the user is the script result with its fixed
                        // prefix removed.
                        ErrorMessage = obj.ToString().Replace("失败11：", "");
                        IsShowCardPwd = Visibility.Visible;
                    }
                    else
                    {
                        SdDownInfoItems.First().SdDownStatus = "失败";
                        SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                        Thread.Sleep(1000);
                        DownResult = "下载失败";
                        DownInfo = "口岸卡读取失败，请检测网络和口岸卡！";
                        this.IsFlyDownloadResult = true;
                        this.IsFlyRealtimeInformation = false;
                        this.IsDisplayDetailsButton = Visibility.Hidden;
                        CheckSdStatus = CheckSdStatus.Succeed;
                        this.DSdItem = DownSdItem.下载结束;
                        CheckSdStatus = CheckSdStatus.Error;
                        DownStatus = "/BELMETRA_CustomsDeclaration;component/Img/fail.png";
                    }
                }
                // The handler disposes its own browser, so each readCard call uses a new instance.
                wb.Dispose();
            };
            wbRead.Navigate(tmpurl);
            // Any exception from the wait loop is ignored.
            try
            {
                while (wbRead.ReadyState < WebBrowserReadyState.Complete || wbRead.IsBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 检测网络
        /// </summary>
        /// <returns></returns>
        public bool Isconnected()
        {
            // Pings the portal host. A failed ping and any exception both count as not connected.
            try
            {
                if (new SdDownHelper().PingIpOrDomainName("www.chinaport.gov.cn"))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Appends the entry to LogList on the caller's thread. It inserts the same entry at the
        /// top of SdDownInfoItems on the UI thread, because that collection is bound to the view. A
        /// failure is written to the exception log with the current entry count.
        /// </summary>
        private void ListAdd(SdDownloadInfo item)
        {
            try
            {
                LogList.Add(item);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    this.SdDownInfoItems.Insert(0, item);
                }));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriterLog(DateTime.Now + "listcount:" + this.SdDownInfoItems.Count.ToString() + "ex.message:" + ex.Message, AppDomain.CurrentDomain.BaseDirectory + "ExceptionLog");
            }
        }
        #region 普通缴款书
        /// <summary>
        /// Runs the queue for the keyed entries, where key 1 is the current list and key 2 is the
        /// history list. Both keys go through cmd_downloadReports. Any other key clears the queue.
        /// An entry whose handler catches its own exception without removing it is processed again
        /// on the next pass; an exception that escapes stops the loop.
        /// </summary>
        public void doCmd()
        {
            ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    与电子口岸服务器通讯" + currentStatus, SdDownStatus = "" });
            DateTime start = DateTime.Now;
            while (m_cmds.Count > 0)
            {
                int timerC = start.Minute * 60 + start.Second + 3;
                int nowC = DateTime.Now.Minute * 60 + DateTime.Now.Second;
                if (timerC < nowC)
                {
                    start = DateTime.Now;
                }
                try
                {
                    Dictionary<string, string> map = m_cmds[0];
                    switch (map["key"])
                    {
                        case "1":
                            cmd_downloadReports(ref map);
                            break;
                        case "2":
                            cmd_downloadReports(ref map);
                            break;
                        default:
                            m_cmds.Clear();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "缴款书下载");
                    break;
                }
            }
            SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
            ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    下载完毕！已成功下载 " + this.downCount + " 条明细数据。" , SdDownStatus = "" });
        }
        /// <summary>
        /// 下载已存在的进口缴款书
        /// </summary>
        /// <param name="map"></param>
        public void cmd_downloadReports(ref Dictionary<string, string> map)
        {
            try
            {
                string url = "http://www1.chinaport.gov.cn/servlets/Pub_Info";
                IDictionary<string, string> postParams = new Dictionary<string, string>();
                postParams.Add("SysID", "08");
                postParams.Add("ObjectPage", "http://web.chinaport.gov.cn/gpi");
                postParams.Add("SourcePage", "null");
                string content = "";
                HttpWebResponse resp = HttpHelper.CreatePostHttpResponse(url, postParams, null, null, null, Encoding.UTF8);
                try
                {
                    content = HttpHelper.GetResponseString(resp, Encoding.UTF8);
                }
                finally
                {
                    if (resp != null)
                        ((IDisposable)resp).Dispose();
                }
                // The home-page title in the reply means the session is not logged in.
                if (content.IndexOf("中国电子口岸--首页") > -1 && !isLogin)
                {
                    isLogin = false;
                    login_fail = true;
                    cmd_login();
                    if (isLogin)
                    {
                        errorCount = 0;
                        // Spaces in the forwarded relative URL are encoded as %20 before it is
                        // appended to the login host.
                        url = "http://cas.chinaport.gov.cn/cas/" + forwardParams["url"].Replace(" ", "%20");
                        postParams.Clear();
                        postParams.Add("requestData", forwardParams["requestData"].Replace("requestData=", ""));
                        HttpWebResponse resp2 = HttpHelper.CreatePostHttpResponse(url, postParams, null, null, null, Encoding.UTF8);
                        try
                        {
                            content = HttpHelper.GetResponseString(resp2, Encoding.UTF8);
                        }
                        finally
                        {
                            if (resp2 != null)
                                ((IDisposable)resp2).Dispose();
                        }
                        Response request = JsonHelper.DeserializeJsonToObject<Response>(content);
                        this.uCertInfo = request.response.uCertInfo;
                        this.otherInfo = request.response.otherInfo;
                        this.returnCode = request.response.returnCode;
                        if (this.returnCode == "0")
                        {
                            SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                            ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    提交登录信息" + currentStatus, SdDownStatus = "" });
                            if (!doLoginPost())
                            {
                                login_fail = true;
                                SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                                SdDownInfoItems.First().SdDownStatus = "失败";
                                m_cmds.Clear();
                                Thread.Sleep(1000);
                                DownResult = "下载失败";
                                DownInfo = "口岸卡登录失败";
                                this.IsFlyDownloadResult = true;
                                this.IsFlyRealtimeInformation = false;
                                this.IsDisplayDetailsButton = Visibility.Hidden;
                                CheckSdStatus = CheckSdStatus.Succeed;
                                this.DSdItem = DownSdItem.下载结束;
                                CheckSdStatus = CheckSdStatus.Error;
                                DownStatus = "Img/fail.png";
                            }
                        }
                        else
                        {
                            login_fail = true;
                            SdDownInfoItems.First().SdDownStatus = "失败";
                            SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                            m_cmds.Clear();
                            Thread.Sleep(1000);
                            DownResult = "下载失败";
                            DownInfo = "登录失败：未查询到口岸卡信息！";
                            this.IsFlyDownloadResult = true;
                            this.IsFlyRealtimeInformation = false;
                            this.IsDisplayDetailsButton = Visibility.Hidden;
                            CheckSdStatus = CheckSdStatus.Succeed;
                            this.DSdItem = DownSdItem.下载结束;
                            CheckSdStatus = CheckSdStatus.Error;
                            DownStatus = "Img/fail.png";
                        }
                    }
                    else
                    {
                        m_cmds.Clear();
                    }
                }
                else
                {
                    errorCount = 0;
                    int idx = content.IndexOf("\"");
                    if (idx >= 0 && content.Length >= idx + 1)
                    {
                        int m_totalRecordsNumber = 1;
                        int m_currentPage = 0;
                        // m_totalRecordsNumber starts at 1 so that page 0 is always requested; the
                        // first response replaces it. With a total of 25, starts 0, 10 and 20 are
                        // fetched. The page count then reaches 3 and 30 < 25 ends the loop. The
                        // page only advances when the total is non-zero.
                        while (m_currentPage * 10 < m_totalRecordsNumber)
                        {
                            // Date-range entries have more than two keys. Number-only entries hold
                            // just key and bgd.
                            if (map.Count > 2)
                            {
                                if (map["key"] == "1")
                                {
                                    url = string.Format("http://www.easipay.net/taps/taxfee/list.do?dutyFormId=&billNo=&contrNo=&dutyCreateDateStart={0}&dutyCreateDateEnd={1}&state=&customsDistrict=&payStates=&colType=1&start={2}&limit=10", map["s_date"], map["e_date"], m_currentPage * 10);
                                }
                                else
                                {
                                    url = string.Format("http://www.easipay.net/taps/history/taxfee/list.do?dutyFormId=&billNo=&contrNo=&dutyCreateDateStart={0}&dutyCreateDateEnd={1}&state=&customsDistrict=&payStates=&start={2}&limit=10", map["s_date"], map["e_date"], m_currentPage * 10);
                                }
                            }
                            else
                            {
                                if (map["key"] == "1")
                                {
                                    url = string.Format("http://www.easipay.net/taps/taxfee/list.do?dutyFormId={0}&billNo=&contrNo=&dutyCreateDateStart=&dutyCreateDateEnd=&state=&customsDistrict=&payStates=&colType=1&start={1}&limit=10", map["bgd"], m_currentPage * 10);
                                }
                                else
                                {
                                    url = string.Format("http://www.easipay.net/taps/history/taxfee/list.do?dutyFormId={0}&billNo=&contrNo=&dutyCreateDateStart=&dutyCreateDateEnd=&state=&customsDistrict=&payStates=&start={1}&limit=10", map["bgd"], m_currentPage * 10);
                                }
                            }
                            // GlobalSystemParam.DownBGDTimeout is passed to CreateGetHttpResponse
                            // for the list and detail requests.
                            System.Net.HttpWebResponse resp2 = HttpHelper.CreateGetHttpResponse(url, global::ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null);
                            try
                            {
                                content = HttpHelper.GetResponseString(resp2, Encoding.UTF8);
                            }
                            finally
                            {
                                if (resp2 != null)
                                    ((IDisposable)resp2).Dispose();
                            }
                            Newtonsoft.Json.Linq.JObject jb = null;
                            try
                            {
                                jb = Newtonsoft.Json.Linq.JObject.Parse(content);
                                if ("true".Equals(jb["success"].ToString().ToLower()))
                                {
                                    Dictionary<string, string> paging = JsonConvert.DeserializeObject<Dictionary<string, string>>(jb["Paging"].ToString());
                                    m_totalRecordsNumber = int.Parse(paging["totalRecordsNumber"].ToString());
                                }
                            }
                            catch (Exception ex)
                            {
                                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "缴款书下载");
                                // A response that is not JSON ends this call without removing the
                                // entry. doCmd then requests the same entry again on its next
                                // pass.
                                return;
                            }
                            isLogin = true;
                            login_fail = false;
                            if (m_totalRecordsNumber != 0)
                            {
                                DataTable dt = JsonConvert.DeserializeObject<DataTable>(jb["Model"].ToString());
                                if (dt != null)
                                {
                                    // Iterates backwards so RemoveAt does not shift rows that have
                                    // not been visited yet. Entries longer than 20 characters are
                                    // kept only if their 20th character (index 19) is L or Y.
                                    // Shorter ids are always kept.
                                    for (int i = dt.Rows.Count - 1; i >= 0; i--)
                                    {
                                        string bgd_no = dt.Rows[i]["entryId"].ToString();
                                        if (!string.IsNullOrEmpty(bgd_no) && bgd_no.Length > 20)
                                        {
                                            if (!"L".Equals(bgd_no.Substring(19, 1)) && !"Y".Equals(bgd_no.Substring(19, 1)))
                                            {
                                                dt.Rows.RemoveAt(i);
                                            }
                                        }
                                    }
                                    dt.AcceptChanges();
                                    cmd_downloadReport(dt);
                                }
                                m_currentPage++;
                            }
                            else if (map.Count <= 2 && map["key"] == "1")
                            {
                                Dictionary<string, string> m = new Dictionary<string, string>();
                                m["key"] = "2";
                                m["bgd"] = map["bgd"];
                                m_cmds.Add(m);
                            }
                        }
                        login_fail = false;
                        // The processed entry is removed only here, after paging ends normally.
                        m_cmds.RemoveAt(0);
                        if (m_cmds.Count <= 0)
                        {
                            SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                            ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    下载完毕！已成功下载 " + this.downCount + " 条明细数据。", SdDownStatus = "" });
                            Thread.Sleep(1000);
                            DownResult = "下载完成";
                            DownInfo = "本次共下载进口缴款书 " + this.downSdCount + "份，" + this.downCount + " 条明细数据";
                            this.IsFlyDownloadResult = true;
                            this.IsFlyRealtimeInformation = false;

                            CheckSdStatus = CheckSdStatus.Succeed;
                            this.DSdItem = DownSdItem.下载结束;
                            CheckSdStatus = CheckSdStatus.Succeed;
                            DownStatus = "/BELMETRA_CustomsDeclaration;component/Img/ok.png";
                            if (RepeatItems.Count() == 0 && FailItems.Count() == 0)
                            {
                                IsDisplayDetailsButton = Visibility.Hidden;
                            }
                            else
                            {
                                if (this.isTG)
                                    DownInfo += "\r\n跳过 " + RepeatItems.Count() + " 份重复数据，失败 " + FailItems.Count() + " 份";
                                else
                                    DownInfo += "\r\n覆盖 " + RepeatItems.Count() + " 份重复数据，失败 " + FailItems.Count() + " 份";
                                IsDisplayDetailsButton = Visibility.Visible;
                            }
                            SaveDownloadLog();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "缴款书下载");
                // Failures 1 to 6 only increment errorCount and leave the entry queued, so doCmd
                // retries it. The seventh consecutive failure clears the queue, shows the timeout
                // message and saves the log.
                if (errorCount <= 5)
                {
                    errorCount++;
                }
                else
                {
                    //清除缓存
                    {
                        SdDownInfoItems.First().SdDownStatus = "失败";
                        SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                        SdDownloadInfo item = new SdDownloadInfo();
                        item.SdDownInfo = DateTime.Now.ToLongTimeString() + "     下载失败";
                        item.SdDownStatus = "";
                        ListAdd(item);
                        m_cmds.Clear();
                        Thread.Sleep(1000);
                        DownResult = "下载失败";
                        DownInfo = "本次共下载进口缴款书 " + this.downSdCount + "份，" + this.downCount + " 条数据。\r\n电子口岸连接超时，稍后请重新下载。";
                        this.IsFlyDownloadResult = true;
                        this.IsFlyRealtimeInformation = false;
                        this.IsDisplayDetailsButton = Visibility.Hidden;
                        CheckSdStatus = CheckSdStatus.Succeed;
                        this.DSdItem = DownSdItem.下载结束;
                        CheckSdStatus = CheckSdStatus.Error;
                        DownStatus = "/BELMETRA_CustomsDeclaration;component/Img/fail.png";
                        SaveDownloadLog();
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Asks the database whether the id is stored, treating a count above 0 as present. It
        /// returns true only for a stored id in skip mode; in that case the caller does nothing
        /// more. In overwrite mode it sets isCover to true and returns false. A new id returns
        /// false with isCover false. A stored id is added once to RepeatItems, and the newest log
        /// entry's status shows skipped or overwritten.
        /// </summary>
        public bool checkItemExist(string id, ref bool isCover)
        {
            try
            {
                bool isSave = false;
                isCover = false;
                int result = new InvoiceDataLogic().GetImportSdNoInt(id);
                if (result > 0)
                {
                    if (this.isTG)
                    {
                        isSave = true;
                        SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                        SdDownInfoItems.First().SdDownStatus = "跳过";
                        if (!RepeatItems.Contains(id))
                        {
                            RepeatItems.Add(id);
                        }
                    }
                    else
                    {
                        isCover = true;
                        isSave = false;
                        SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                        SdDownInfoItems.First().SdDownStatus = "覆盖";
                        if (!RepeatItems.Contains(id))
                        {
                            RepeatItems.Add(id);
                        }
                    }
                }
                return isSave;
            }
            catch (Exception ex)
            {
                // When the lookup throws, the method returns false, so the caller downloads the
                // document as if it were new.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "发票助手");
            }
            return false;
        }
        /// <summary>
        /// 下载进口缴款书
        /// </summary>
        /// <param name="dt">查询结果数据集</param>
        public void cmd_downloadReport(DataTable dt)
        {
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string id = dr["entryId"].ToString();
                    SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                    ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    " + string.Format("下载税单{0}", id) + currentStatus, SdDownStatus = "" });
                    //检测Id是否已经下载
                    bool isCover = false;
                    if (!checkItemExist(id, ref isCover))
                    {
                        //这时才能获取下载的内容
                        string cpage2 = "";
                        string url = detail_url + dr["memo"].ToString();
                        HttpWebResponse resp2 = HttpHelper.CreateGetHttpResponse(url, global::ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null);
                        try
                        {
                            cpage2 = HttpHelper.GetResponseString(resp2, Encoding.UTF8);
                        }
                        finally
                        {
                            if (resp2 != null)
                                ((IDisposable)resp2).Dispose();
                        }
                        string[] arry = ETRIMP_BusinessLogic.HtmlProcess.GetElementsByTagName(cpage2, "table");
                        string[] arry2 = ETRIMP_BusinessLogic.HtmlProcess.GetElementsByTagAndClass(cpage2, "td", "content1");
                        string[] text = ETRIMP_BusinessLogic.HtmlProcess.GetElementsByTagAndClass(cpage2, "tr", "cargo_content");
                        // The page must contain at least one tr with class cargo_content. Its td
                        // cells supply the goods column labels.
                        string[] td = ETRIMP_BusinessLogic.HtmlProcess.GetElementsByTagName(text[0], "td");
                        string s = string.Empty;
                        DataTable dtImport = new DataTable();
                        DataTable dtDetail = new DataTable();
                        for (int i = 0; i < arry.Length; i++)
                        {
                            string[] s1 = ETRIMP_BusinessLogic.HtmlProcess.GetElementsByTagName(arry[i], "div");
                            if (s1.Length == arry2.Length)
                            {
                                dtImport.Rows.Add();
                                for (int j = 0; j < s1.Length; j++)
                                {
                                    s = s + ETRIMP_BusinessLogic.HtmlProcess.RemoveHTMLTags(s1[j]) + ETRIMP_BusinessLogic.HtmlProcess.RemoveHTMLTags(arry2[j]) + "\r\n";
                                    // The label text with ASCII and full-width colons removed
                                    // becomes the column name. Only the first occurrence of a
                                    // label keeps its value, because later duplicates are skipped
                                    // by the Contains check.
                                    string dtCol = ETRIMP_BusinessLogic.HtmlProcess.RemoveHTMLTags(s1[j]).Replace(":", "").Replace("：", "");
                                    string dtVal = ETRIMP_BusinessLogic.HtmlProcess.RemoveHTMLTags(arry2[j]);
                                    if (!dtImport.Columns.Contains(dtCol))
                                    {
                                        dtImport.Columns.Add(dtCol);
                                        dtImport.Rows[0][dtCol] = dtVal;
                                    }

                                    if (!dtImport.Columns.Contains("税费单号"))
                                    {
                                        dtImport.Columns.Add("税费单号");
                                        dtImport.Rows[0]["税费单号"] = dr["entryId"].ToString();
                                    }
                                    if (!dtImport.Columns.Contains("税费种类"))
                                    {
                                        dtImport.Columns.Add("税费种类");
                                        dtImport.Rows[0]["税费种类"] = dr["taxType"].ToString();
                                    }

                                    if (!dtImport.Columns.Contains("支付金额"))
                                    {
                                        dtImport.Columns.Add("支付金额");
                                        dtImport.Rows[0]["支付金额"] = dr["realTax"].ToString();
                                    }
                                    if (!dtImport.Columns.Contains("支付状态"))
                                    {
                                        dtImport.Columns.Add("支付状态");
                                        dtImport.Rows[0]["支付状态"] = dr["status"].ToString();
                                    }

                                    if (!dtImport.Columns.Contains("税单打印日期"))
                                    {
                                        dtImport.Columns.Add("税单打印日期");
                                        dtImport.Rows[0]["税单打印日期"] = dr["printDay"].ToString();
                                    }
                                    if (!dtImport.Columns.Contains("备案关区"))
                                    {
                                        dtImport.Columns.Add("备案关区");
                                        dtImport.Rows[0]["备案关区"] = dr["district"].ToString();
                                    }

                                    if (!dtImport.Columns.Contains("税单生成日期"))
                                    {
                                        string memo = dr["memo"].ToString();
                                        if (memo.Contains("genDate"))
                                        {
                                            // Captures everything after genDate= to the end of
                                            // memo. For memo ending in &genDate=2024-01-05, the
                                            // captured value is 2024-01-05. When several matches
                                            // occur, the last one wins.
                                            string reg = @"[\s\S]genDate=(?<genDate>[\S\s]*?)$";
                                            Regex r = new Regex(reg);
                                            MatchCollection mc = r.Matches(memo);
                                            string genDate = "";
                                            foreach (Match ma in mc)
                                            {
                                                genDate = ma.Groups["genDate"].ToString();
                                            }
                                            dtImport.Columns.Add("税单生成日期");
                                            dtImport.Rows[0]["税单生成日期"] = genDate;
                                        }
                                    }
                                }
                            }
                            else if (s1.Length % td.Length == 0)
                            {
                                if (s1.Length > 0)
                                {
                                    for (int j = 0; j < s1.Length; j++)
                                    {
                                        // The label cycles with j % td.Length. With 4 labels and 8
                                        // divs, a new dtDetail row starts at j = 0 and j = 4,
                                        // giving two goods rows.
                                        s = s + ETRIMP_BusinessLogic.HtmlProcess.RemoveHTMLTags(td[j % td.Length]) + ETRIMP_BusinessLogic.HtmlProcess.RemoveHTMLTags(s1[j]) + "\r\n";
                                        string dtCol = ETRIMP_BusinessLogic.HtmlProcess.RemoveHTMLTags(td[j % td.Length]).Replace(":", "").Replace("：", "");
                                        string dtVal = ETRIMP_BusinessLogic.HtmlProcess.RemoveHTMLTags(s1[j]);
                                        if (j % td.Length == 0)
                                        {
                                            dtDetail.Rows.Add();
                                        }
                                        if (!dtDetail.Columns.Contains(dtCol))
                                        {
                                            dtDetail.Columns.Add(dtCol);
                                        }
                                        dtDetail.Rows[dtDetail.Rows.Count - 1][dtCol] = dtVal;
                                    }
                                }
                                else if (td.Length > 0)
                                {
                                    for (int j = 0; j < td.Length; j++)
                                    {
                                        string dtCol = ETRIMP_BusinessLogic.HtmlProcess.RemoveHTMLTags(td[j]).Replace(":", "").Replace("：", "");
                                        if (!dtDetail.Columns.Contains(dtCol))
                                        {
                                            dtDetail.Columns.Add(dtCol);
                                        }
                                    }
                                }
                            }
                        }
                        try
                        {
                            int tColCount = dtDetail.Columns.Count;
                            for (int i = 0; i < tColCount; i++)
                            {
                                // Goods columns are appended after the header columns. A name
                                // clash gets a fixed prefix, so the last tColCount columns of
                                // dtImport always map to dtDetail by position.
                                if (!dtImport.Columns.Contains(dtDetail.Columns[i].ToString()))
                                {
                                    dtImport.Columns.Add(dtDetail.Columns[i].ToString());
                                }
                                else
                                {
                                    dtImport.Columns.Add("货物详细_" + dtDetail.Columns[i].ToString());
                                }
                            }
                            // Extra rows needed to hold every goods row. With 1 header row and 3
                            // goods rows, mRows is 2. The first pass fills goods rows 0 and 1 and
                            // copies the header values into row 1. The second pass fills row 2 and
                            // copies the header into it. The result is 3 rows, each with the
                            // header and one goods row.
                            int mRows = dtDetail.Rows.Count - dtImport.Rows.Count;
                            if (mRows > 0)
                            {
                                for (int i = 0; i < mRows; i++)
                                {
                                    dtImport.Rows.Add();
                                    for (int j = 0; j < dtImport.Columns.Count; j++)
                                    {
                                        if (j >= (dtImport.Columns.Count - tColCount))
                                        {
                                            if (i == 0)
                                            {
                                                dtImport.Rows[i][j] = dtDetail.Rows[i][j - (dtImport.Columns.Count - tColCount)].ToString();
                                            }
                                            dtImport.Rows[i + 1][j] = dtDetail.Rows[i + 1][j - (dtImport.Columns.Count - tColCount)].ToString();
                                        }
                                        else
                                        {
                                            dtImport.Rows[i + 1][j] = dtImport.Rows[i][j].ToString();
                                        }
                                    }
                                }

                            }
                            else if (dtDetail.Rows.Count > 0)
                            {
                                for (int j = 0; j < tColCount; j++)
                                {
                                    dtImport.Rows[mRows][j + (dtImport.Columns.Count - tColCount)] = dtDetail.Rows[mRows][j].ToString();
                                }
                            }
                            saveReport(dtImport, id, isCover);
                        }
                        catch (Exception ex)
                        {
                            CommonFunctions.WriteExceptionLog(ex, "税单下载");
                            SdDownInfoItems.First().SdDownStatus = "失败";
                            if (!FailItems.Contains(id))
                                FailItems.Add(id);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 转存税单模板
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="id"></param>
        /// <param name="isC"></param>
        public void saveReport(DataTable dt, string id, bool isC)
        {
            try
            {
                int i = 0;
                i = new InvoiceDataLogic().InsertJKSD(dt, isC);
                if (i > 0)
                {
                    downSdCount++;
                    downCount += i;
                }
                else
                {
                    SdDownInfoItems.First().SdDownStatus = "失败";
                    SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存缴款书");
                SdDownInfoItems.First().SdDownStatus = "失败";
                SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                if (!FailItems.Contains(id))
                    FailItems.Add(id);
            }
        }
        #endregion
        #region 系统单号
        /// <summary>
        /// 下载系统单号缴款书
        /// </summary>
        /// <param name="id"></param>
        public void cmd_downloadReport(string id)
        {
            string cpage = string.Empty;
            string s = string.Empty;
            try
            {
                SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    " + string.Format("下载税单{0}", id) + currentStatus, SdDownStatus = "" });
                bool isCover = false;
                if (!checkItemExist(id, ref isCover))
                {
                    Guid requestGuid = Guid.NewGuid();
                    Random rnd = new Random(requestGuid.GetHashCode());
                    string url = string.Format("http://web.chinaport.gov.cn/vat/getbillcommondetail.c?type=1&r={0:F17}&seqNo={1}&_={2}", rnd.NextDouble(), id, ConvertDateTimeToInt(DateTime.Now));
                    HttpWebResponse resp = HttpHelper.CreateGetHttpResponse(url, global::ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null);
                    try
                    {
                        cpage = HttpHelper.GetResponseString(resp, Encoding.UTF8);
                    }
                    finally
                    {
                        if (resp != null)
                            ((IDisposable)resp).Dispose();
                    }
                    // Single quotes in the body are doubled before it is passed on.
                    s = cpage.Replace("'", "''");
                    saveReport(s, isCover);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "缴款书下载");
                SdDownInfoItems.First().SdDownStatus = "失败";
                if (!FailItems.Contains(id))
                    FailItems.Add(id);
            }
        }

        /// <summary>
        /// Expects a JSON object with a curGpiHeadJg header object and a CurGpiListJg array. The
        /// array becomes a DataTable, and every header field is copied into each row as a string
        /// column. On success it adds the row count to downCount; downSdCount is not changed here.
        /// On failure it records the entryId read from curRtxHeadJg.
        /// </summary>
        public void saveReport(string body, bool isC)
        {
            try
            {
                body = body.Replace("'", "''");
                var obj = Newtonsoft.Json.Linq.JObject.Parse(body);
                var reqHead = Newtonsoft.Json.Linq.JObject.Parse(obj["curGpiHeadJg"].ToString());
                var jlBody = Newtonsoft.Json.Linq.JArray.Parse(obj["CurGpiListJg"].ToString());
                var objHead = JsonConvert.DeserializeObject<Dictionary<string, string>>(obj["curGpiHeadJg"].ToString());
                var objBody = JsonConvert.DeserializeObject<DataTable>(obj["CurGpiListJg"].ToString());
                try
                {
                    foreach (var pair in objHead)
                    {
                        int IsChange = 0;
                        if (!objBody.Columns.Contains(pair.Key))
                        {
                            objBody.Columns.Add(pair.Key, typeof(string));
                            IsChange = 0;
                        }
                        else
                        {
                            // When a list column already has the header field's name, the list
                            // value moves to the head_ column. The header value then takes the
                            // original column.
                            objBody.Columns.Add("head_" + pair.Key, typeof(string));
                            IsChange = 1;
                        }
                        foreach (DataRow dr in objBody.Rows)
                        {
                            if (IsChange == 0)
                            {
                                dr[pair.Key] = pair.Value;
                            }
                            else if (IsChange == 1)
                            {
                                dr["head_" + pair.Key] = dr[pair.Key];
                                dr[pair.Key] = pair.Value;
                            }
                        }
                    }
                    int i = 0;
                    i = new InvoiceDataLogic().InsertJKSD(objBody, isC);
                    if (i > 0)
                        downCount += objBody.Rows.Count;
                    else
                    {
                        SdDownInfoItems.First().SdDownStatus = "失败";
                        SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                    }
                }
                catch (Exception ex1)
                {
                    // Rethrows to the outer catch, which logs the error and records the failure.
                    throw ex1;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "缴款书下载");
                SdDownInfoItems.First().SdDownStatus = "失败";
                SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                // The failure handler parses the body again. If that parse throws, the exception
                // reaches the caller's catch, which records the id there.
                var obj = Newtonsoft.Json.Linq.JObject.Parse(body);
                var reqHead = Newtonsoft.Json.Linq.JObject.Parse(obj["curRtxHeadJg"].ToString());
                if (!FailItems.Contains(reqHead["entryId"].ToString()))
                    FailItems.Add(reqHead["entryId"].ToString());
            }
        }
        #endregion
        /// <summary>
        /// In the download phase, it redefines confirm to return true and alert to do nothing, so
        /// no dialog can block the hidden browser. Before that phase, it redirects alert to
        /// window.external.AlertMessage. That call reaches _scriptHelper and then AlertMessage, so
        /// login errors surface in the result flyout. Script failures are only logged.
        /// </summary>
        void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            try
            {
                if (_wbStatus == WebBrowerStatus.DownloadData)
                {
                    mshtml.IHTMLWindow2 window2 = (mshtml.IHTMLWindow2)webBrowser1.Document.Window.DomWindow;
                    string script = "function confirm() {";
                    script += "return true;";
                    script += "}";
                    script += "function alert(str){}";
                    window2.execScript(script, "javascript");
                }
                else
                {
                    dynamic dw = webBrowser1.Document.Window.DomWindow;
                    // inject our own alert
                    StringBuilder js = new StringBuilder();
                    js.Append("var _alert=window.alert;\n");
                    js.Append("window.alert=function(s){\n");
                    js.Append("window.external.AlertMessage(s);}\n");
                    // Ask browser to execute it 
                    dw.execScript(js.ToString(), "Javascript");

                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "webBrowser处理");
            }
        }
        /// <summary>
        /// Treats sender's text as the alert message. A specific numeric error code shows that
        /// message as the failure. A password-error text shows the password field and keeps the
        /// message as ErrorMessage. Every other alert is reported as a card-read failure.
        /// </summary>
        public void AlertMessage(object sender, EventArgs args)
        {
            string errMsg = sender.ToString();
            if (errMsg.Contains("错误码=50200"))
            {
                SdDownInfoItems.First().SdDownStatus = "失败";
                SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                DownResult = "下载失败";
                DownInfo = errMsg;
                this.IsFlyDownloadResult = true;
                this.IsFlyRealtimeInformation = false;
                this.IsDisplayDetailsButton = Visibility.Hidden;
                CheckSdStatus = CheckSdStatus.Succeed;
                this.DSdItem = DownSdItem.下载结束;
                CheckSdStatus = CheckSdStatus.Error;
                DownStatus = "/BraroRex;component/Img/fail.png";
            }
            else if (errMsg.Contains("口令错误"))
            {
                //更新数据 界面提示数据
                SdDownInfoItems.First().SdDownStatus = "失败";
                SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                Thread.Sleep(1000);
                DownResult = "下载失败";
                DownInfo = "口岸卡密码错误，请重新输入!";
                this.IsFlyRealtimeInformation = false;
                this.IsDisplayDetailsButton = Visibility.Hidden;
                CheckSdStatus = CheckSdStatus.Succeed;
                this.DSdItem = DownSdItem.下载结束; 
                CheckSdStatus = CheckSdStatus.Error;
                string msg = DateTime.Now + "手动下载：口岸密码错误";
                CommonFunctions.WriterLog(msg, AppDomain.CurrentDomain.BaseDirectory + "ExceptionLog");
                ErrorMessage = errMsg;
                IsShowCardPwd = Visibility.Visible;
            }
            else
            {
                SdDownInfoItems.First().SdDownStatus = "失败";
                SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                Thread.Sleep(1000);
                DownResult = "下载失败";
                DownInfo = "口岸卡读取失败，请检测网络和口岸卡！";
                this.IsFlyDownloadResult = true;
                this.IsFlyRealtimeInformation = false;
                this.IsDisplayDetailsButton = Visibility.Hidden;
                CheckSdStatus = CheckSdStatus.Succeed;
                this.DSdItem = DownSdItem.下载结束;
                CheckSdStatus = CheckSdStatus.Error;
                DownStatus = "/BELMETRA_CustomsDeclaration;component/Img/fail.png";
            }
        }
        /// <summary>
        /// Cancelling the event stops the page from opening new windows.
        /// </summary>
        private void webBrowser1_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }
        /// <summary>
        /// Maps a summary row to a header entity, reading the bank, operator, item-count and
        /// pay-status fields directly. A missing key makes the JObject indexer return null, so
        /// ToString throws and the method returns null. Dates and amounts are only converted when
        /// non-empty.
        /// </summary>
        private jksfd_info GetJksfdInfoEntity_1(Newtonsoft.Json.Linq.JObject obj)
        {
            try
            {
                jksfd_info bgt = new jksfd_info();
                bgt.tdh = obj["billNo"].ToString();
                bgt.hth = obj["contrNo"].ToString();
                bgt.zmxz = obj["cutMode"].ToString();
                bgt.zmxzmc = obj["cutModeName"].ToString();
                bgt.zbznbz = obj["delayMark"].ToString();
                bgt.tbsbz = obj["dutyFlag"].ToString();
                bgt.dutyFormFlag = obj["dutyFormFlag"].ToString();
                bgt.zsczy = obj["dutyOperator"].ToString();
                bgt.bgd_no = obj["entryId"].ToString();
                bgt.skgk = obj["exchequerName"].ToString();
                bgt.extendField1 = obj["extendField1"].ToString();
                if (!string.IsNullOrEmpty(obj["genDateStr"].ToString()))
                {
                    bgt.scrq = Convert.ToDateTime(obj["genDateStr"].ToString());
                }
                if (!string.IsNullOrEmpty(obj["iEDateStr"].ToString()))
                {
                    bgt.jckrq = Convert.ToDateTime(obj["iEDateStr"].ToString());
                }
                bgt.jckbz = obj["iEFlag"].ToString();
                bgt.jckbzmc = obj["iEFlagName"].ToString();
                bgt.skyhzh = obj["incomeAccountNo"].ToString();
                bgt.skyhdm = obj["incomeBankCode"].ToString();
                bgt.skyhmc = obj["incomeBankName"].ToString();
                bgt.srjg = obj["incomeName"].ToString();
                bgt.srxt = obj["incomeSys"].ToString();
                bgt.itemsNumD = obj["itemsNumD"].ToString();
                bgt.jkqx = obj["limitDateStr"].ToString();
                bgt.manualNo = obj["manualNo"].ToString();
                bgt.opType = obj["opType"].ToString();
                bgt.payRemark = obj["payRemark"].ToString();
                bgt.payStatus = obj["payStatus"].ToString();
                if (!string.IsNullOrEmpty(obj["printDateStr"].ToString()))
                {
                    bgt.sdkzrq = Convert.ToDateTime(obj["printDateStr"].ToString());
                }
                // Both the tax amount and the paid amount are filled from realTax.
                if (!string.IsNullOrEmpty(obj["realTax"].ToString()))
                {
                    bgt.skje = Convert.ToDecimal(obj["realTax"].ToString());
                }
                if (!string.IsNullOrEmpty(obj["realTax"].ToString()))
                {
                    bgt.zfje = Convert.ToDecimal(obj["realTax"].ToString());
                }
                bgt.skdwmc = obj["sIncomeName"].ToString();
                bgt.serviceRate = obj["serviceRate"].ToString();
                bgt.subjectCode = obj["subjectCode"].ToString();
                bgt.ysjc = obj["subjectLevel"].ToString();
                bgt.yskmmc = obj["subjectLevel"].ToString();
                bgt.subjectName = obj["subjectName"].ToString();
                bgt.skjedx = obj["taxCapital"].ToString();
                bgt.taxHeadSeqNo = obj["taxHeadSeqNo"].ToString();
                bgt.sdxh = obj["taxId"].ToString();
                bgt.sz = obj["taxType"].ToString();
                bgt.sfzl = obj["taxTypeName"].ToString();
                bgt.taxyRegNo = obj["taxyRegNo"].ToString();
                bgt.tradeCountry = obj["tradeCountry"].ToString();
                bgt.jgfs = obj["tradeMode"].ToString();
                bgt.jgfsmc = obj["tradeModeName"].ToString();
                bgt.trafMode = obj["trafMode"].ToString();
                bgt.ysgjh = obj["trafName"].ToString();
                // The document number is entryId, a dash, then taxType and taxId. For example,
                // entryId 123456789012345678, taxType A and taxId 1 give 123456789012345678-A1.
                // checkItemExist and FailItems use this value.
                bgt.sfdh = obj["entryId"].ToString() + "-" + obj["taxType"].ToString() + obj["taxId"].ToString();
                bgt.jcka = obj["iEPort"].ToString();
                bgt.jckamc = obj["iEPortName"].ToString();
                bgt.sbka = obj["declPort"].ToString();
                bgt.sbkamc = obj["declPortName"].ToString();
                bgt.sbdw = obj["agentCode"].ToString();
                bgt.sbdwmc = obj["agentName"].ToString();
                bgt.sfhdw = obj["tradeCode"].ToString();
                bgt.sfhdwmc = obj["tradeName"].ToString();
                bgt.jydw = obj["ownerCode"].ToString();
                bgt.jydwmc = obj["ownerName"].ToString();
                return bgt;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "表头数据解析");
                return null;
            }
        }
        /// <summary>
        /// Same mapping as GetJksdMxList. It returns null if any key is missing or a numeric field
        /// does not convert.
        /// </summary>
        private List<jksfd_mx> GetJksdMxList_1(string json)
        {
            try
            {
                List<jksfd_mx> lst = new List<jksfd_mx>();

                var reqBody = Newtonsoft.Json.Linq.JArray.Parse(json);
                for (int i = 0; i < reqBody.Count; i++)
                {
                    Newtonsoft.Json.Linq.JObject mxObj = Newtonsoft.Json.Linq.JObject.Parse(reqBody[i].ToString());
                    jksfd_mx mx = new jksfd_mx();
                    mx.sh = mxObj["codeTS"].ToString();
                    mx.zmfs = mxObj["dutyMode"].ToString();
                    mx.zmfsmc = mxObj["dutyModeName"].ToString();
                    if (!string.IsNullOrEmpty(mxObj["dutyValue"].ToString()))
                    {
                        mx.wsjg = Convert.ToDecimal(mxObj["dutyValue"].ToString());
                    }
                    if (!string.IsNullOrEmpty(mxObj["exchangeRate"].ToString()))
                    {
                        mx.whzsl = Convert.ToDecimal(mxObj["exchangeRate"].ToString());
                    }
                    mx.hm = mxObj["goodsName"].ToString();
                    mx.goodsNo = mxObj["goodsNo"].ToString();
                    if (!string.IsNullOrEmpty(mxObj["goodsQty"].ToString()))
                    {
                        mx.sbsl = Convert.ToDecimal(mxObj["goodsQty"].ToString());
                    }
                    mx.hwdw = mxObj["goodsUnit"].ToString();
                    mx.hwxx_sbdw = mxObj["goodsUnitName"].ToString();
                    if (!string.IsNullOrEmpty(mxObj["qtyRate"].ToString()))
                    {
                        mx.clsl = Convert.ToDecimal(mxObj["qtyRate"].ToString());
                    }
                    mx.rateType = mxObj["rateType"].ToString();
                    if (!string.IsNullOrEmpty(mxObj["tax"].ToString()))
                    {
                        mx.se = Convert.ToDecimal(mxObj["tax"].ToString());
                    }
                    mx.taxHeadSeqNo = mxObj["taxHeadSeqNo"].ToString();
                    mx.cjbz = mxObj["tradeCurr"].ToString();
                    if (!string.IsNullOrEmpty(mxObj["valoremRate"].ToString()))
                    {
                        mx.cjsl = Convert.ToDecimal(mxObj["valoremRate"].ToString());
                    }
                    lst.Add(mx);
                }
                return lst;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "表体数据解析");
                return null;
            }
        }
        /// <summary>
        /// Maps each detail object to a jksfd_mx entity. Numeric fields are only converted when
        /// non-empty; Convert.ToDecimal uses the current culture. Any missing key or bad number
        /// returns null, and cmd_downloadJksReports then skips saving that document.
        /// </summary>
        private List<jksfd_mx> GetJksdMxList(string json)
        {
            try
            {
                List<jksfd_mx> lst = new List<jksfd_mx>();

                var reqBody = Newtonsoft.Json.Linq.JArray.Parse(json);
                for (int i = 0; i < reqBody.Count; i++)
                {
                    Newtonsoft.Json.Linq.JObject mxObj = Newtonsoft.Json.Linq.JObject.Parse(reqBody[i].ToString());
                    jksfd_mx mx = new jksfd_mx();
                    mx.sh = mxObj["codeTS"].ToString();
                    mx.zmfs = mxObj["dutyMode"].ToString();
                    mx.zmfsmc = mxObj["dutyModeName"].ToString();
                    if (!string.IsNullOrEmpty(mxObj["dutyValue"].ToString()))
                    {
                        mx.wsjg = Convert.ToDecimal(mxObj["dutyValue"].ToString());
                    }
                    if (!string.IsNullOrEmpty(mxObj["exchangeRate"].ToString()))
                    {
                        mx.whzsl = Convert.ToDecimal(mxObj["exchangeRate"].ToString());
                    }
                    mx.hm = mxObj["goodsName"].ToString();
                    mx.goodsNo = mxObj["goodsNo"].ToString();
                    if (!string.IsNullOrEmpty(mxObj["goodsQty"].ToString()))
                    {
                        mx.sbsl = Convert.ToDecimal(mxObj["goodsQty"].ToString());
                    }
                    mx.hwdw = mxObj["goodsUnit"].ToString();
                    mx.hwxx_sbdw = mxObj["goodsUnitName"].ToString();
                    if (!string.IsNullOrEmpty(mxObj["qtyRate"].ToString()))
                    {
                        mx.clsl = Convert.ToDecimal(mxObj["qtyRate"].ToString());
                    }
                    mx.rateType = mxObj["rateType"].ToString();
                    if (!string.IsNullOrEmpty(mxObj["tax"].ToString()))
                    {
                        mx.se = Convert.ToDecimal(mxObj["tax"].ToString());
                    }
                    mx.taxHeadSeqNo = mxObj["taxHeadSeqNo"].ToString();
                    mx.cjbz = mxObj["tradeCurr"].ToString();
                    if (!string.IsNullOrEmpty(mxObj["valoremRate"].ToString()))
                    {
                        mx.cjsl = Convert.ToDecimal(mxObj["valoremRate"].ToString());
                    }
                    lst.Add(mx);
                }
                return lst;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "表体数据解析");
                return null;
            }
        }
        /// <summary>
        /// Header mapping used by cmd_downloadJksReports. Fields that this response does not carry
        /// are set to empty strings. The pay status comes from transStatusName, and both amounts
        /// come from traAmt. Any missing key or unparsable value returns null, and the row is
        /// skipped.
        /// </summary>
        private jksfd_info GetJksfdInfoEntity(Newtonsoft.Json.Linq.JObject obj)
        {
            try
            {
                jksfd_info bgt = new jksfd_info();
                bgt.tdh = obj["billNo"].ToString();
                bgt.hth = obj["contrNo"].ToString();
                bgt.zmxz = obj["cutMode"].ToString();
                bgt.zmxzmc = obj["cutModeName"].ToString();
                bgt.zbznbz = obj["delayMark"].ToString();
                bgt.tbsbz = obj["dutyFlag"].ToString();
                bgt.dutyFormFlag = "";
                bgt.zsczy = "";
                bgt.bgd_no = obj["entryId"].ToString();
                bgt.skgk = obj["exchequerName"].ToString();
                bgt.extendField1 = obj["extendField1"].ToString();
                if (!string.IsNullOrEmpty(obj["genDateStr"].ToString()))
                {
                    bgt.scrq = Convert.ToDateTime(obj["genDateStr"].ToString());
                }
                if (!string.IsNullOrEmpty(obj["iEDateStr"].ToString()))
                {
                    bgt.jckrq = Convert.ToDateTime(obj["iEDateStr"].ToString());
                }
                bgt.jckbz = obj["iEFlag"].ToString();
                bgt.jckbzmc = obj["iEFlagName"].ToString();
                bgt.skyhzh = "";
                bgt.skyhdm = "";
                bgt.skyhmc = "";
                bgt.srjg = obj["incomeName"].ToString();
                bgt.srxt = obj["incomeSys"].ToString();
                bgt.itemsNumD = "";
                bgt.jkqx = obj["limitDateStr"].ToString();
                bgt.manualNo = "";
                bgt.opType = "";
                bgt.payRemark = "";
                bgt.payStatus = obj["transStatusName"].ToString();
                if (!string.IsNullOrEmpty(obj["printDateStr"].ToString()))
                {
                    bgt.sdkzrq = Convert.ToDateTime(obj["printDateStr"].ToString());
                }
                if (!string.IsNullOrEmpty(obj["traAmt"].ToString()))
                {
                    bgt.skje = Convert.ToDecimal(obj["traAmt"].ToString());
                }
                if (!string.IsNullOrEmpty(obj["traAmt"].ToString()))
                {
                    bgt.zfje = Convert.ToDecimal(obj["traAmt"].ToString());
                }
                bgt.skdwmc = "";
                bgt.serviceRate = "";
                bgt.subjectCode = obj["subjectCode"].ToString();
                bgt.ysjc = obj["subjectLevel"].ToString();
                bgt.yskmmc = obj["subjectLevel"].ToString();
                bgt.subjectName = obj["subjectName"].ToString();
                bgt.skjedx = obj["taxCapital"].ToString();
                bgt.taxHeadSeqNo = obj["taxHeadSeqNo"].ToString();
                bgt.sdxh = obj["taxId"].ToString();
                bgt.sz = obj["taxType"].ToString();
                bgt.sfzl = obj["taxTypeName"].ToString();
                bgt.taxyRegNo = obj["taxyRegNo"].ToString();
                bgt.tradeCountry = "";
                bgt.jgfs = obj["tradeMode"].ToString();
                bgt.jgfsmc = obj["tradeModeName"].ToString();
                bgt.trafMode = "";
                bgt.ysgjh = obj["trafName"].ToString();
                bgt.sfdh = obj["entryId"].ToString() + "-" + obj["taxType"].ToString() + obj["taxId"].ToString();
                bgt.jcka = obj["iEPort"].ToString();
                bgt.jckamc = obj["iEPortName"].ToString();
                bgt.sbka = obj["declPort"].ToString();
                bgt.sbkamc = obj["declPortName"].ToString();
                bgt.sbdw = obj["agentCode"].ToString();
                bgt.sbdwmc = obj["agentName"].ToString();
                bgt.sfhdw = obj["tradeCode"].ToString();
                bgt.sfhdwmc = obj["tradeName"].ToString();
                bgt.jydw = obj["ownerCode"].ToString();
                bgt.jydwmc = obj["ownerName"].ToString();
                return bgt;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "表头数据解析");
                return null;
            }
        }
        /// <summary>
        /// Saves the header and detail entities using the column lists cached by the constructor. A
        /// positive result counts one document and that many detail rows. A result of 0 marks the
        /// newest log entry failed without recording the id. An exception records the document
        /// number in FailItems.
        /// </summary>
        public void saveReport(jksfd_info sfd, List<jksfd_mx> list, bool isC)
        {
            try
            {
                int i = 0;
                i = new InvoiceDataLogic().InsertJKSD(sfd, listSfdColNames, list, listMxColNames, isC);
                if (i > 0)
                {
                    downSdCount++;
                    downCount += i;
                }
                else
                {
                    SdDownInfoItems.First().SdDownStatus = "失败";
                    SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "保存缴款书");
                SdDownInfoItems.First().SdDownStatus = "失败";
                SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
                if (!FailItems.Contains(sfd.sfdh))
                    FailItems.Add(sfd.sfdh);
            }
        }

        /// <summary>
        /// Shared failure display. It marks the newest log entry failed and shows errorMsg in the
        /// result flyout. It moves the step icons so the result step shows Error. The log is not
        /// saved here.
        /// </summary>
        private void SetErrorResultFlyout(string errorMsg)
        {
            SdDownInfoItems.First().SdDownStatus = "失败";
            SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
            DownResult = "下载失败";
            DownInfo = errorMsg;
            this.IsFlyDownloadResult = true;
            this.IsFlyRealtimeInformation = false;
            this.IsDisplayDetailsButton = Visibility.Hidden;
            CheckSdStatus = CheckSdStatus.Succeed;
            this.DSdItem = DownSdItem.下载结束;
            CheckSdStatus = CheckSdStatus.Error;
            DownStatus = "/BraroRex;component/Img/fail.png";
        }
        /// <summary>
        /// Same success summary as the end of cmd_downloadJksReports. It adds the final log line,
        /// pauses, and fills the result text with the skip or overwrite counts. It marks the result
        /// step succeeded and saves both logs.
        /// </summary>
        private void SetDownloadResult()
        {
            SdDownInfoItems.First().SdDownInfo = SdDownInfoItems.First().SdDownInfo.Replace(currentStatus, "");
            ListAdd(new SdDownloadInfo() { SdDownInfo = DateTime.Now.ToLongTimeString() + "    下载完毕！已成功下载 " + downCount + " 条明细数据。", SdDownStatus = "" });
            Thread.Sleep(1000);
            DownResult = "下载完成";
            DownInfo = "本次共下载进口缴款书 " + downSdCount + "份，" + downCount + " 条明细数据";
            this.IsFlyDownloadResult = true;
            this.IsFlyRealtimeInformation = false;
            CheckSdStatus = CheckSdStatus.Succeed;
            this.DSdItem = DownSdItem.下载结束;
            CheckSdStatus = CheckSdStatus.Succeed;
            DownStatus = "/BELMETRA_CustomsDeclaration;component/Img/ok.png";
            if (RepeatItems.Count() == 0 && FailItems.Count() == 0)
            {
                IsDisplayDetailsButton = Visibility.Hidden;
            }
            else
            {
                if (this.isTG)
                    DownInfo += "\r\n跳过 " + RepeatItems.Count() + " 份重复数据，失败 " + FailItems.Count() + " 份";
                else
                    DownInfo += "\r\n覆盖 " + RepeatItems.Count() + " 份重复数据，失败 " + FailItems.Count() + " 份";
                IsDisplayDetailsButton = Visibility.Visible;
            }
            SaveDownloadLog();
        }
    }
}
