/*
 * Exposes to COM a helper that downloads records either by a single number or by a date range, and
 * checks the connection to a local port program. Each public call stores its arguments in instance
 * fields, calls ResetState, and rejects an empty password with code 307. The two download calls
 * then start a main loop and wait until isFinished is set; DeviceCheck instead posts directly to
 * baseUrl and may go on to log in. Results travel back through the fields lastResult2,
 * statusMessage2, BgdDictionary and FailItems, which are copied into a BgdDownloadResult. Because
 * all state lives in fields, concurrent calls on one instance would overwrite each other's values.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;

namespace DradaZo.Bgd
{
    [ComVisible(true)]
    public partial class BgdDownloadHelper
    {
        #region ==变量==
        /// <summary>
        /// Set by DownloadByBgdNo, while StartDate and EndDate are set by DownloadByDate;
        /// ByBgdNoMode records which of the two inputs was supplied.
        /// </summary>
        private string BgdNo;
        private DateTime StartDate;
        private DateTime EndDate;
        private string Password;
        private string preferredKey;
        /// <summary>
        /// Holds the inverse of the callers' isXml argument.
        /// </summary>
        private bool UseJson;
        private bool ByBgdNoMode;
        private int retryCount;
        private DateTime ExecutedAt;
        private string resultCode;
        private string ResponseMessage;
        private string ResponseData;
        private string SessionKey;
        private string StatusText;
        private string ErrorMessage;
        private string FailureReason;
        private Dictionary<string, string> ResponseFields;
        private List<Dictionary<string, string>> ResultRows;
        private bool parseSucceeded;
        private readonly string ConfigKey;
        /// <summary>
        /// Static, so one value is shared by every instance of the helper rather than held per
        /// call.
        /// </summary>
        private static string SharedKey;
        private bool IsDeviceChecked;
        private Dictionary<string, string> BgdDictionary;
        private List<string> FailItems;
        /// <summary>
        /// Polled by the download methods' empty wait loop; they return only after it becomes true.
        /// </summary>
        private bool isFinished;
        /// <summary>
        /// Holds the outcome whose integer value becomes InfoDownloadResults, while statusMessage2
        /// supplies Errmsg.
        /// </summary>
        private RemoteResult lastResult2;
        private string statusMessage2;
        /// <summary>
        /// Readonly timeout in milliseconds and target URL, used by the first POST in DeviceCheck.
        /// </summary>
        private readonly int timeoutMs;
        private readonly string baseUrl;
        /// <summary>
        /// Backing delegate for the downLoadLog event.
        /// </summary>
        private EventHandler<BgdDownloadLogEventArgs> LogHandler;
        private string LastResponse;
        private DateTime RequestTime;
        private DateTime ResponseTime;
        private string Remark;
        private string ProviderCode;
        private bool IsSuccess;
        private int RetryLimit;
        private DateTime CompletedAt;
        private string ResponseBody;
        private string DeviceSerial;
        private string OperatorCode;
        private string TerminalId;
        private string PortName;
        private string RegionCode;
        private string ChannelName;
        private Dictionary<string, string> ParameterMap;
        private List<Dictionary<string, string>> RecordList;
        private bool IsInitialized;
        private static string SharedSecret;
        private bool IsDownloading;
        private Dictionary<string, string> downloadedRecords;
        private List<string> failedNumbers;
        private bool IsCompleted;
        private RemoteResult lastResult;
        private string statusMessage;

        /// <summary>
        /// Native entry point in a crypto library; both strings are marshalled as ANSI, and the
        /// result comes back as a raw pointer that is not converted here.
        /// </summary>
        [DllImport("EportCrypto.dll", EntryPoint = "dataDecrypt2", CharSet = CharSet.Ansi)]
        private static extern IntPtr DataDecrypt2(string p0, string p1);
        #endregion

        #region 委托定义
        /// <summary>
        /// 定义一个接收数据的委托
        /// </summary>
        public event System.EventHandler<BgdDownloadLogEventArgs> downLoadLog
        {
            // Custom accessors keep subscribers in LogHandler, so code raising the log invokes
            // that field rather than the event.
            add { LogHandler += value; }
            remove { LogHandler -= value; }
        }
        #endregion

        /// <summary>
        /// Downloads by a single number and reports the numeric RemoteResult as a string in
        /// InfoDownloadResults; any exception is logged and reported as "0", with the full
        /// exception text in Errmsg.
        /// </summary>
        public BgdDownloadResult DownloadByBgdNo(string password, string bgdno, bool isXml,string cpcode)
        {
            BgdDownloadResult cBgdDownloadResult = new BgdDownloadResult();
            try
            {
                #region
                this.ByBgdNoMode = true;
                this.BgdNo = bgdno;
                this.UseJson = !isXml;
                this.Password = password;
                this.preferredKey = cpcode;

                //初始化其他参数
                this.ResetState();
                // An empty password stops the call before any network work, returning 307 with a
                // port-program error message.
                if (IsEmptyString(password))
                {
                    cBgdDownloadResult.InfoDownloadResults = 307.ToString();
                    cBgdDownloadResult.Errmsg = "口岸导致的错误,请检查口岸程序是否正常!";
                    return cBgdDownloadResult;
                }

                // ResultRows is rebuilt from BuildMonthlyRanges on every call, before the loop
                // starts.
                this.ResultRows = BuildMonthlyRanges();
                this.ExecutedAt = DateTime.Now;
                this.StartMainLoop();
                // Blocks the calling thread in a busy loop; the method continues only once
                // isFinished turns true.
                while (!this.isFinished)
                {
                }

                cBgdDownloadResult.InfoDownloadResults = ((int)this.lastResult2).ToString();
                cBgdDownloadResult.Errmsg = this.statusMessage2;
                // The dictionary and failure list are attached only when non-empty; otherwise
                // BgdDic and FailItems keep whatever defaults BgdDownloadResult gives them.
                if (this.BgdDictionary != null && this.BgdDictionary.Count > 0)
                {
                    cBgdDownloadResult.BgdDic = this.BgdDictionary;
                }
                if (this.FailItems != null && this.FailItems.Count > 0)
                {
                    cBgdDownloadResult.FailItems = this.FailItems;
                }
                return cBgdDownloadResult;
                #endregion
            }
            catch (Exception ex)
            {
                LogException(ex, "分点下载BgdDownloadHelper");
                cBgdDownloadResult.InfoDownloadResults = 0.ToString();
                cBgdDownloadResult.Errmsg = "口岸下载数据异常：错误信息" + ex.ToString();
                return cBgdDownloadResult;
            }
        }
        /// <summary>
        /// Same flow as DownloadByBgdNo, but stores a StartDate/EndDate range and clears
        /// ByBgdNoMode; results and error codes are built the same way.
        /// </summary>
        public BgdDownloadResult DownloadByDate(string password, DateTime startDate, DateTime endDate, bool isXml, string cpcode)
        {
            BgdDownloadResult cBgdDownloadResult = new BgdDownloadResult();
            try
            {
                #region
                this.ByBgdNoMode = false;
                this.StartDate = startDate;
                this.EndDate = endDate;
                this.UseJson = !isXml;
                this.Password = password;
                this.preferredKey = cpcode;

                //初始化其他参数
                this.ResetState();
                if (IsEmptyString(password))
                {
                    cBgdDownloadResult.InfoDownloadResults = 307.ToString();
                    cBgdDownloadResult.Errmsg = "口岸导致的错误,请检查口岸程序是否正常!";
                    return cBgdDownloadResult;
                }

                this.ResultRows = BuildMonthlyRanges();
                this.ExecutedAt = DateTime.Now;
                this.StartMainLoop();
                while (!this.isFinished)
                {
                }

                cBgdDownloadResult.InfoDownloadResults = ((int)this.lastResult2).ToString();
                cBgdDownloadResult.Errmsg = this.statusMessage2;
                if (this.BgdDictionary != null && this.BgdDictionary.Count > 0)
                {
                    cBgdDownloadResult.BgdDic = this.BgdDictionary;
                }
                if (this.FailItems != null && this.FailItems.Count > 0)
                {
                    cBgdDownloadResult.FailItems = this.FailItems;
                }
                return cBgdDownloadResult;
                #endregion
            }
            catch (Exception ex)
            {
                LogException(ex, "分点下载BgdDownloadHelper");
                cBgdDownloadResult.InfoDownloadResults = 0.ToString();
                cBgdDownloadResult.Errmsg = "口岸下载数据异常：错误信息" + ex.ToString();
                return cBgdDownloadResult;
            }
        }
        /// <summary>
        /// Checks whether the port program answers and is logged in, without downloading anything.
        /// </summary>
        public BgdDownloadResult DeviceCheck(string password)
        {
            //初始化其他参数
            this.ResetState();
            this.Password = password;
            BgdDownloadResult cBgdDownloadResult = new BgdDownloadResult();

            try
            {
                if (IsEmptyString(password))
                {
                    cBgdDownloadResult.InfoDownloadResults = 307.ToString();
                    cBgdDownloadResult.Errmsg = "口岸导致的错误,请检查口岸程序是否正常!";
                    return cBgdDownloadResult;
                }

                string sssssssssss = "";

                // The first probe posts the default options to baseUrl with timeoutMs; the
                // response is disposed in finally even if reading it throws.
                HttpWebResponse response = HttpHelpers.CreatePostHttpResponse(baseUrl, this.BuildDefaultOptions(), new Nullable<int>(timeoutMs), null, null, this.GetRequestEncoding());

                try
                {
                    sssssssssss = this.ReadResponseText(response, this.GetRequestEncoding());
                }
                finally
                {
                    if (response != null) ((IDisposable)response).Dispose();
                }

                Dictionary<string, string> loginParam = new Dictionary<string, string>();
                // A body without the text "没有数据" counts as success at once; only when that text
                // appears does the method try to load and log in.
                if (sssssssssss.IndexOf("没有数据") > -1)
                {
                    this.parseSucceeded = false;
                    // parseSucceeded is cleared first and checked right after
                    // ScheduleDocumentLoad, so a true left over from earlier work cannot skip this
                    // check.
                    this.ScheduleDocumentLoad();
                    if (parseSucceeded)
                    {
                        this.retryCount = 0;
                        // The login URL and Username are built from ResponseFields entries after
                        // LookupString substitutions; a missing key throws and lands in the outer
                        // catch.
                        string urlLogin = LookupString(219486) + this.ResponseFields[LookupString(219554)].Replace(LookupString(44404), LookupString(219564));
                        this.AddCommonParameters(loginParam);
                        loginParam.Add("Username", this.ResponseFields["Username"].Replace(LookupString(219600), ""));

                        HttpWebResponse responseLogin = HttpHelpers.CreatePostHttpResponse(urlLogin, loginParam, new Nullable<int>(timeoutMs), null, null, this.GetRequestEncoding());

                        try
                        {
                            sssssssssss = this.ReadResponseText(responseLogin, this.GetRequestEncoding());
                        }
                        finally
                        {
                            if (responseLogin != null) ((IDisposable)responseLogin).Dispose();
                        }

                        // The login reply is parsed as JSON, and its Data.State string must equal
                        // "200" before form submission is attempted; a null Data throws into the
                        // outer catch.
                        Response loginResponse = JsonHelper.DeserializeJsonToObject<Response>(sssssssssss);
                        this.ResponseMessage = loginResponse.Data.Info;
                        this.ResponseData = loginResponse.Data.LastTime;
                        this.resultCode = loginResponse.Data.State;

                        if (this.resultCode.Equals("200"))
                        {
                            // TrySubmitForm decides the final outcome; on failure a one-second
                            // pause comes before 未连接口岸卡 is reported.
                            if (!this.TrySubmitForm())
                            {
                                Thread.Sleep(1000);
                                this.lastResult2 = RemoteResult.未连接口岸卡;
                                this.statusMessage2 = "口岸程序未登录";
                            }
                            else
                            {
                                this.lastResult2 = RemoteResult.成功;
                                this.statusMessage2 = "";
                            }
                        }
                        else
                        {
                            Thread.Sleep(1000);
                            this.lastResult2 = RemoteResult.未连接口岸卡;
                            this.statusMessage2 = "口岸程序未登录";
                        }
                    }
                    else
                    {
                        // When parsing fails, the method only pauses, leaving lastResult2 and
                        // statusMessage2 as earlier steps set them.
                        Thread.Sleep(1000);
                    }
                }
                else
                {
                    this.lastResult2 = RemoteResult.成功;
                    this.statusMessage2 = "";
                }
                // Whichever branch ran, the result reports lastResult2 as its integer string and
                // statusMessage2 as Errmsg.
                cBgdDownloadResult.InfoDownloadResults = ((int)lastResult2).ToString();
                cBgdDownloadResult.Errmsg = this.statusMessage2;
                return cBgdDownloadResult;
            }
            catch (Exception ex)
            {
                // Exceptions from any request or parse are logged and returned as code "0" with
                // the exception text.
                LogException(ex, "口岸连接情况校验BgdDownloadHelper");
                cBgdDownloadResult.InfoDownloadResults = 0.ToString();
                cBgdDownloadResult.Errmsg = "口岸连接情况校验：" + ex.ToString();
                return cBgdDownloadResult;
            }
        }
    }
}
