/*
 * Runs an automatic, month-by-month report download from a remote server on a background STA
 * thread and stores each report through IntelligentBussinessInformationCheckScore. StartDownL
 * builds the date range, splits it into one query dictionary per month in m_cmds and starts doCmd.
 * doCmd repeatedly hands the head of that queue to cmd_downloadReports until the queue is empty.
 * cmd_downloadReports probes a login endpoint and, when a login page comes back, runs the chain
 * cmd_login, readCard, LoginPage_DocumentCompleted and doLoginPost, which share credentials
 * through private fields; otherwise it pages through the query results and calls
 * cmd_downloadReport, checkItemExist and saveReport for each record. Progress goes into
 * GdDownInfoItems, and ExitForm saves that log to XML and ends the thread.
 */
using DradaZo.Bgd;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using HttpHelper = DradaZo.HttpHelpers;
 
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AutoMaticDownloadBgd: ObservableObject
    {
        #region 变量集合
        /// <summary>
        /// Backing store used for the CA password, the start date of the range, the numbers of
        /// reports already stored and the insert of each downloaded report.
        /// </summary>
        private readonly IntelligentBussinessInformationCheckScore cas_business_logic;//系统信息存储业务逻辑
        /// <summary>
        /// Progress log. Nearly every step edits Last() to close or mark the current line, so it
        /// must hold at least one entry before any download method runs; doCmd adds that first
        /// line.
        /// </summary>
        private AsyncObservableCollection<GdDownloadInfo> gdDownInfoItems;

        /// <summary>
        /// Appended to a log line while its step is running and removed with Replace when the next
        /// step begins, so a line that still ends with it never completed.
        /// </summary>
        private string waitSuffix;//进行中标记
        /// <summary>
        /// Read from the store in StartDownL and passed both to the login page script and to the CA
        /// login form.
        /// </summary>
        private string caPassword;
        /// <summary>
        /// Set from the download login response; only "9999" lets the login chain continue to
        /// doLoginPost.
        /// </summary>
        private string returnCode;
        /// <summary>
        /// Taken from the same response and posted back unchanged as the uCertInfo field by
        /// doLoginPost.
        /// </summary>
        private string uCertInfo;
        /// <summary>
        /// Holds the response's otherInfo, posted as the otherInfo field; it is unrelated to the
        /// head parameter of saveReport.
        /// </summary>
        private string head;
        /// <summary>
        /// username, password and code are filled by cmd_login from the login page's input values
        /// and reused by the page script and doLoginPost.
        /// </summary>
        private string username;
        private string password;
        private string code;
        /// <summary>
        /// Set by LoginPage_DocumentCompleted from the script's returnCookie and posted as
        /// fmmpAuthCookie.
        /// </summary>
        private string cookie;

        /// <summary>
        /// Query condition built by StartDownL with nowTime, cardType, startTime and endTime, and
        /// read only by datePreDeal.
        /// </summary>
        private Dictionary<string, string> map;
        /// <summary>
        /// Work queue of per-month conditions with keys decType, startTime and endTime. doCmd
        /// always works on index 0, and an entry leaves the queue only when cmd_downloadReports
        /// removes it or clears the whole list.
        /// </summary>
        public List<Dictionary<string, string>> m_cmds;

        /// <summary>
        /// Filled by LoginPage_DocumentCompleted with data, appKeyValue, userName and
        /// fmmpAuthCookie; cmd_downloadReports reads it only after that handler has set isLogin to
        /// true.
        /// </summary>
        private Dictionary<string, string> cmd_parame_obj_dic;
        /// <summary>
        /// Rows inserted across the whole run; it is reset only in StartDownL, so the summary line
        /// after each month shows a running total.
        /// </summary>
        public int downCount=0;//下载量
        /// <summary>
        /// Both this and downNewCount are raised in checkItemExist; a report that is overwritten
        /// counts in both.
        /// </summary>
        public int downExistCount = 0;//已存在量
        public int downNewCount = 0;//新增量
        /// <summary>
        /// Start time of the run; it names the per-run log file and is written as end_time in
        /// DownRecord.xml.
        /// </summary>
        DateTime downloadTime;

        /// <summary>
        /// Download thread. ExitForm is called on this thread and aborts it.
        /// </summary>
        public Thread tdo;

        /// <summary>
        /// 是否登录失败
        /// </summary>
        public bool login_fail;

        /// <summary>
        /// 是否登录访问
        /// </summary>
        public bool isLogin = false;

        /// <summary>
        /// Set true in the constructor and not changed in this class, so a report whose id is
        /// already stored is skipped rather than overwritten.
        /// </summary>
        bool keepExisting;//已存在的报告不再下载

        DateTime startDate;
        /// <summary>
        /// Set only in the constructor, so every range ends on the day this object was created, not
        /// the day StartDownL runs.
        /// </summary>
        DateTime currentDate;

        /// <summary>
        /// Prevents a second concurrent run. It is cleared by ExitForm or by the early return for a
        /// start date that is too old.
        /// </summary>
        bool is_run;//下载线程运行状态
        /// <summary>
        /// Failure counter for cmd_downloadReports. It is reset to 0 each time the first login
        /// response has been read and one of its branches proceeds.
        /// </summary>
        int ExcutionAttempts = 0;
        /// <summary>
        /// Set to the running value in StartDownL and to the finished value when the last month
        /// completes or a login step fails.
        /// </summary>
        EnumDownload.DownBgdItem downBgdItem;

        #endregion
        #region 属性
        /// <summary>
        /// 下载日志
        /// </summary>
        public AsyncObservableCollection<GdDownloadInfo> GdDownInfoItems
        {
            get { return gdDownInfoItems; }
            set
            {
                gdDownInfoItems = value;
                // Change notification is raised only when the collection object itself is
                // replaced.
                RaisePropertyChanged("GdDownInfoItems");
                
            }
        }

        public EnumDownload.DownBgdItem DBgdItem
        {
            get { return downBgdItem; }
            // Plain store with no change notification, unlike GdDownInfoItems.
            set { downBgdItem = value; }
        }

        #endregion
        

        #region 构造函数
        public AutoMaticDownloadBgd()
        {
            cas_business_logic = new IntelligentBussinessInformationCheckScore();

            gdDownInfoItems = new AsyncObservableCollection<GdDownloadInfo>();

            waitSuffix = "....";
            caPassword = string.Empty;

            map = new Dictionary<string, string>();
            m_cmds = new List<Dictionary<string, string>>();
            cmd_parame_obj_dic = new Dictionary<string, string>();

            keepExisting = true;

            startDate = DateTime.Now;
            currentDate = DateTime.Now;
        }
        #endregion

        #region 核心逻辑
        /// <summary>
        /// 开始下载控制
        /// </summary>
        public void StartDownL()
        {
            // Returns without side effects if a run is already active, so a second call cannot
            // start another thread.
            if (is_run)
            {
                return;
            }
            is_run = true;
            // Counters are reset once per run, so they cover every month of this run.
            downCount = 0;
            downExistCount = 0;
            downNewCount = 0;

            caPassword = cas_business_logic.GetCaPassword();

            // A failed reachability check is only logged. The run continues, and later request
            // errors go through the retry handling in cmd_downloadReports.
            if (!Isconnected())
            {
                CommonFunctions.WriterLog(DateTime.Now + "|无法连接国地后台", AppDomain.CurrentDomain.BaseDirectory + "Log");
            }

            DateTime now = DateTime.Now;
            map["nowTime"] = now.ToString("yyyy-MM-dd HH:mm:ss");
            // cardType "0" becomes decType "0" in each queue entry, which is the only value doCmd
            // downloads.
            map["cardType"] = "0";
            DateTime minDate = DateTime.ParseExact("20180101", "yyyyMMdd", CultureInfo.InvariantCulture);
            startDate = cas_business_logic.GetCkbgdData();
            // A stored start date before 2018-01-01 ends the run at once: is_run is cleared and no
            // thread is started.
            if (startDate < minDate)
            {
                is_run = false;
                return;
            }

            map["cardType"] = "0";
            map["startTime"] = startDate.ToString("yyyy-MM-dd");
            map["endTime"] = currentDate.ToString("yyyy-MM-dd");
            // Cleared before splitting so commands left from an earlier run never mix with this
            // range.
            m_cmds.Clear();
            datePreDeal(map);

            downloadTime = DateTime.Now;
            DBgdItem = EnumDownload.DownBgdItem.执行下载;

            // STA is required because the login steps create WebBrowser controls on this thread.
            // IsBackground lets the process exit while the thread is still running.
            tdo = new Thread(doCmd);
            tdo.IsBackground = true;
            tdo.SetApartmentState(ApartmentState.STA);
            tdo.Start();
        }

        /// <summary>
        /// 检查网络
        /// </summary>
        /// <returns></returns>
        public bool Isconnected()
        {
            // Reachability is judged only by GdDownHelper's ping; any exception thrown while
            // pinging counts as not connected.
            try
            {
                var hh = new GdDownHelper();
                if (hh.PingIpOrDomainName("gd-server.example"))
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
        /// 时间前处理
        /// </summary>
        /// <param name="result">下载条件</param>
        public void datePreDeal(Dictionary<string, string> result)
        {
            //此部分解决开始时间、结束时间不同年、不同月问题
            Dictionary<string, string> newResult;
            // Splits one range into one condition per calendar month. The first piece keeps the
            // original start day and the last keeps the original end day. Example: 2023-11-15 to
            // 2024-01-10 yields 2023-11-15..2023-11-30, 2023-12-01..2023-12-31 and
            // 2024-01-01..2024-01-10. The cardType value is copied into each piece as decType.
            string count = result["cardType"];
            DateTime beginDate = DateTime.ParseExact(result["startTime"], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            int year = beginDate.Year;
            int month = beginDate.Month;

            DateTime endDate = DateTime.ParseExact(result["endTime"], "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            int endYear = endDate.Year;
            // Counts the month boundaries crossed. For the example, (2024-2023)*12 + 1 - 11 = 2.
            int monthSpan = (endYear - year) * 12 + endDate.Month - beginDate.Month;

            newResult = new Dictionary<string, string>();
            // Start and end fall in the same month: one entry with the original dates.
            if (monthSpan == 0)
            {
                newResult["decType"] = count;
                newResult["startTime"] = result["startTime"];
                newResult["endTime"] = result["endTime"];
                m_cmds.Add(newResult);
                return;
            }

            string _date = result["startTime"];
            while (monthSpan > 0)
            {
                newResult = new Dictionary<string, string>();
                newResult["decType"] = count;
                newResult["startTime"] = _date;
                // Builds the month's first day without zero padding and parses it with
                // DateTime.Parse. Adding DaysInMonth-1 days gives the last day; November 2023 has
                // 30 days, so the result is 2023-11-30.
                string todate = string.Format("{0}-{1}-01", year, month);
                int days = DateTime.DaysInMonth(year, month);
                DateTime dtDate = DateTime.Parse(todate);
                todate = dtDate.AddDays(days - 1).ToString("yyyy-MM-dd");
                newResult["endTime"] = todate;
                m_cmds.Add(newResult);
                monthSpan--;
                // Moving past December rolls the year over, so the next piece of the example
                // starts on 2024-01-01.
                month = month + 1;
                if (month > 12)
                {
                    year++;
                    month = 1;
                }
                _date = string.Format("{0}-{1:00}-01", year, month);
            }
            // After the loop, monthSpan is 0 for any forward range, so this adds the final partial
            // month. An end month earlier than the start month makes monthSpan negative; then
            // neither branch runs and nothing is queued.
            if (monthSpan == 0)
            {
                newResult = new Dictionary<string, string>();
                newResult["decType"] = count;
                newResult["startTime"] = _date;
                newResult["endTime"] = result["endTime"];
                m_cmds.Add(newResult);
            }
        }
        /// <summary>
        /// 执行下载
        /// </summary>
        public void doCmd()
        {
            // First log line of the run. Later steps strip its suffix through Last(), so it must
            // exist before cmd_downloadReports runs.
            GdDownInfoItems.Add(new GdDownloadInfo { GdDownInfo = DateTime.Now.ToLongTimeString() + "|开始下载国地报告" + waitSuffix, GdDownStatus = "" });

            #region 检验登录时间
            DateTime checkTime = DateTime.Now;
            // The loop ends only when the queue is empty. When cmd_downloadReports returns without
            // removing the head entry, the same month is requested again; this is how retries
            // happen.
            while (m_cmds.Count > 0)
            {
                if (checkTime.Minute * 60 + checkTime.Second + 3 < DateTime.Now.Minute * 60 + DateTime.Now.Second)
                {
                    checkTime = DateTime.Now;
                }
                Dictionary<string, string> item;
                string count;
                try
                {
                    item = m_cmds[0];
                    // Only decType "0" entries are downloaded, always in detail mode (cardType 1).
                    // Any other value drops the whole queue.
                    if ((count = item["decType"]) != null && count == "0")
                    {
                        cmd_downloadReports(ref item, 1);
                        continue;
                    }
                    m_cmds.Clear();
                }
                catch
                {
                    // An exception raised here, outside cmd_downloadReports' own handling, ends
                    // the run through ExitForm.
                    ExitForm();
                    return;
                }
            }
            #endregion

            #region 执行下载完成
            // Normal end once the queue is empty; ExitForm saves the logs and stops this thread.
            ExitForm();
            #endregion
        }



        /// <summary>
        /// 下载报告和明细的控制方法
        /// </summary>
        /// <param name="map">下载条件(开始时间、结束时间)</param>
        /// <param name="cardType">卡片类型(1-明细;其他-统计)</param>
        public void cmd_downloadReports(ref Dictionary<string, string> map, int cardType)
        {
            // Handles the head of m_cmds. Queue effects: a completed month is removed; a query
            // response that cannot be parsed removes only this month; a failed login clears the
            // queue; a caught exception leaves the entry for retry until the attempt limit is
            // reached; a successful CA re-login leaves the entry, so the same month is retried
            // with the new session.
            string url = "";
            IDictionary<string, string> dic = null;
            try
            {
                #region
                // Posts a fixed login form first. Its response decides whether the full login
                // chain is needed.
                url = "http://gd-server.example/fmmp2/fmmpLoginAction/doLogin.do";
                dic = new Dictionary<string, string>();
                dic.Add("sendTime", "<send-time>");
                dic.Add("fmmpUserName", "<user-name>");
                dic.Add("user_pwd", "<password>");
                string result = "";
                using (HttpWebResponse response = HttpHelper.CreatePostHttpResponse(url, dic, null, null, null, Encoding.UTF8))
                {
                    result = HttpHelper.GetResponseString(response, Encoding.UTF8);
                }
                // A response containing "body" is treated as a page that requires the full login.
                // Any other response is taken as an already valid session.
                if(result.IndexOf("body") > -1)
                {
                    // isLogin is cleared before cmd_login, so only the success branch of
                    // LoginPage_DocumentCompleted, which runs while readCard pumps messages, can
                    // set it true again.
                    isLogin = false;
                    login_fail = true;
                    cmd_login();
                    if (isLogin)
                    {
                        ExcutionAttempts = 0;
                        // Backslashes in userName become forward slashes, and quotes are stripped
                        // from appKeyValue, before both go into the request.
                        url = "http://gd-server.example/bgdwFmmpcalc2/business/download/login?userName=" + cmd_parame_obj_dic["userName"].Replace("\\", "/");
                        dic.Clear();
                        dic.Add("appKeyValue", cmd_parame_obj_dic["appKeyValue"].Replace("\"", ""));
                        using (HttpWebResponse response = HttpHelper.CreatePostHttpResponse(url, dic, null, null, null, Encoding.UTF8))
                        {
                            result = HttpHelper.GetResponseString(response, Encoding.UTF8);
                        }
                        // A missing or malformed response throws here and is handled by the retry
                        // logic in the outer catch.
                        var s = JsonHelper.DeserializeJsonToObject<Response>(result);
                        uCertInfo = s.response.uCertInfo;
                        head = s.response.otherInfo;
                        returnCode = s.response.returnCode;
                        // Only 9999 continues to the CA login post; any other code ends the run.
                        if (returnCode == "9999")
                        {
                            GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                            GdDownInfoItems.Add(new GdDownloadInfo { GdDownInfo = DateTime.Now.ToLongTimeString() + "|尝试重新登录风险管理单元【计算资源管理】" + waitSuffix, GdDownStatus = "" });

                            // On success the queue is left unchanged, so doCmd retries this same
                            // month with the new session.
                            if (!doLoginPost())
                            {
                                login_fail = true;
                                GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                                GdDownInfoItems.Last().GdDownStatus = "查询失败";
                                m_cmds.Clear();
                                Thread.Sleep(1000);
                                DBgdItem = EnumDownload.DownBgdItem.下载结束;
                            }
                        }
                        else
                        {
                            login_fail = true;
                            GdDownInfoItems.Last().GdDownStatus = "查询失败";
                            GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                            m_cmds.Clear();
                            Thread.Sleep(1000);
                            DBgdItem = EnumDownload.DownBgdItem.下载结束;
                        }
                    }
                    else
                    {
                        // The script step of the login failed; clearing all commands ends doCmd's
                        // loop.
                        m_cmds.Clear();
                    }
                }
                else
                {
                    ExcutionAttempts = 0;
                    // Takes the first single-quoted text in the response and requests it. For a
                    // response containing location='x/y.do', the request goes to x/y.do.
                    int beginIndex = result.IndexOf("'");
                    if (beginIndex >= 0 && result.Length >= beginIndex + 1)
                    {
                        int endIndex = result.IndexOf("'", beginIndex + 1);
                        if (endIndex >= 0)
                        {
                            using (HttpWebResponse response = HttpHelper.CreateGetHttpResponse(result.Substring(beginIndex + 1, endIndex - beginIndex - 1)))
                            {
                                result = HttpHelper.GetResponseString(response, Encoding.UTF8);
                            }
                            // These two authCode requests are made for their effect on the session
                            // only; their responses are overwritten without being inspected.
                            url = "http://gd-server.example/DownloadServer/channel/screen/authCode/getGnumber";
                            using (HttpWebResponse response = HttpHelper.CreateGetHttpResponse(url))
                            {
                                result = HttpHelper.GetResponseString(response, Encoding.UTF8);
                            }
                            // random_str adds a random value and ConvertDateTimeToInt a
                            // millisecond timestamp, so each URL differs from the one before.
                            using (HttpWebResponse response = HttpHelper.CreateGetHttpResponse(String.Format("http://gd-server.example/DownloadServer/channel/screen/authCode/check?random={0}&_={1}", random_str(), ConvertDateTimeToInt(DateTime.Now))))
                            {
                                result = HttpHelper.GetResponseString(response, Encoding.UTF8);
                            }

                            // pageCount starts at 1 so the first page is always requested. Each
                            // response replaces it with totalPage; a totalPage of 3 leads to
                            // requests for pages 1, 2 and 3.
                            int pageCount = 1;
                            int pageNo = 0;
                            while (pageNo < pageCount)
                            {
                                pageNo++;
                                Guid g = Guid.NewGuid();
                                Random r = new Random(g.GetHashCode());
                                // Entries from datePreDeal have three keys, so the range form is
                                // used. The month form applies only to a map with at most two
                                // keys.
                                if (map.Count > 2)
                                {
                                    string str = String.Format("http://gd-server.example/DownloadServer/channel/package/query?random={0}&startTime={1}&endTime={2}&cardType={3}&pageNo={4}&_={5}", r.NextDouble(), map["startTime"], map["endTime"], cardType, pageNo, ConvertDateTimeToInt(DateTime.Now));
                                    using (HttpWebResponse response = HttpHelper.CreateGetHttpResponse(str))
                                    {
                                        result = HttpHelper.GetResponseString(response, Encoding.UTF8);
                                    }
                                }
                                else
                                {
                                    string str = String.Format("http://gd-server.example/DownloadServer/channel/package/query?random={0}&month={1}&cardType={2}&pageNo={3}&_={4}", r.NextDouble(), map["month"], cardType, pageNo, ConvertDateTimeToInt(DateTime.Now));
                                    using (HttpWebResponse response = HttpHelper.CreateGetHttpResponse(str))
                                    {
                                        result = HttpHelper.GetResponseString(response, Encoding.UTF8);
                                    }
                                }

                                JObject o = null;
                                try
                                {
                                    o = JObject.Parse(result);
                                    pageCount = int.Parse(o["totalPage"].ToString());
                                }
                                catch
                                {
                                    // A response that is not JSON with a totalPage value drops
                                    // this month and marks the session failed. doCmd then moves to
                                    // the next month, which starts again with the login probe.
                                    m_cmds.RemoveAt(0);
                                    isLogin = false;
                                    login_fail = true;
                                    return;
                                }
                                // Reaching here means the query answered in the expected shape, so
                                // the session counts as logged in.
                                isLogin = true;
                                login_fail = false;
                                JArray jarray = JArray.Parse(o["data"].ToString());
                                for (int j = 0; j < jarray.Count; j++)
                                {
                                    JObject jo = (JObject)JObject.Parse(jarray[j].ToString());
                                    string status = "";
                                    // Detail mode: the three status codes each become text and are
                                    // joined in the order download, dependency check, content
                                    // check. For example, codes 0, 1 and 3 give the three matching
                                    // texts concatenated. An unknown code contributes an empty
                                    // string.
                                    if (cardType == 1)
                                    {
                                        string downloadStatus = jo["downloadStatus"].ToString();
                                        string dependInfoValidateStatus = jo["dependInfoValidateStatus"].ToString();
                                        string checkValidateStatus = jo["checkValidateStatus"].ToString();

                                        if (downloadStatus == "-1")
                                        {
                                            downloadStatus = "报告不存在";
                                        }
                                        else if (downloadStatus == "0")
                                        {
                                            downloadStatus = "报告已生成";
                                        }
                                        else if (downloadStatus == "1")
                                        {
                                            downloadStatus = "报告已删除";
                                        }
                                        else
                                        {
                                            downloadStatus = "";
                                        }

                                        if (dependInfoValidateStatus == "0")
                                        {
                                            dependInfoValidateStatus = "依赖信息未校验";
                                        }
                                        else if (dependInfoValidateStatus == "1")
                                        {
                                            dependInfoValidateStatus = "依赖信息校验通过";
                                        }
                                        else if (dependInfoValidateStatus == "2")
                                        {
                                            dependInfoValidateStatus = "依赖信息校验失败";
                                        }
                                        else if (dependInfoValidateStatus == "3")
                                        {
                                            dependInfoValidateStatus = "依赖信息校验中";
                                        }
                                        else
                                        {
                                            dependInfoValidateStatus = "";
                                        }

                                        if (checkValidateStatus == "0")
                                        {
                                            checkValidateStatus = "核查未校验";
                                        }
                                        else if (checkValidateStatus == "1")
                                        {
                                            checkValidateStatus = "核查通过";
                                        }
                                        else if (checkValidateStatus == "2")
                                        {
                                            checkValidateStatus = "核查失败";
                                        }
                                        else if (checkValidateStatus == "3")
                                        {
                                            checkValidateStatus = "核查中";
                                        }
                                        else
                                        {
                                            checkValidateStatus = "";
                                        }

                                        status = downloadStatus + dependInfoValidateStatus + checkValidateStatus;
                                    }
                                    else
                                    {
                                        // Statistics mode: codes 9999, 0 and 2 map directly. Codes
                                        // 1 or 3 defer to the check status, where 9999 means the
                                        // check failed and anything else means counted. Any other
                                        // code leaves status empty.
                                        string statis_ep = jo["downloadStatus"].ToString();//统计状态
                                        string checkStatus = jo["dependInfoValidateStatus"].ToString();//核查状态
                                        if (statis_ep == "9999")
                                        {
                                            status = "统计失败";
                                        }
                                        else if (statis_ep == "0")
                                        {
                                            status = "未统计";
                                        }
                                        else if (statis_ep != "1" && statis_ep != "3")
                                        {
                                            if (statis_ep == "2")
                                            {
                                                status = "统计异常";
                                            }
                                        }
                                        else if (checkStatus == "9999")
                                        {
                                            status = "核查失败";
                                        }
                                        else
                                        {
                                            status = "已统计";
                                        }
                                    }
                                    // Each record is fetched and stored separately.
                                    // cmd_downloadReport catches its own errors, so one bad record
                                    // does not stop the page.
                                    cmd_downloadReport(jo["id"].ToString(), cardType, status);
                                }
                            }
                            login_fail = false;

                            // A month counts as done only after all of its pages; RemoveAt(0) lets
                            // doCmd move on.
                            m_cmds.RemoveAt(0);
                            GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                            // downCount here is the run total so far, not the count for this month
                            // alone.
                            GdDownInfoItems.Add(new GdDownloadInfo { GdDownInfo = DateTime.Now.ToLongTimeString() + "|通知国地单元本次共下载报告" + downCount + "份", GdDownStatus = "" });
                            // The finished state is set here only when the last month completes.
                            if (m_cmds.Count <= 0)
                            {
                                Thread.Sleep(1000);
                                DBgdItem = EnumDownload.DownBgdItem.下载结束;
                            }
                        }
                    }
                }
                #endregion
            }
            catch
            {
                // While the counter is 0 through 5, a failure logs a retry, increments the counter
                // and leaves the entry queued, so doCmd repeats it. A failure after the counter
                // has reached 6 clears the queue instead.
                if (ExcutionAttempts <= 5)
                {
                    GdDownInfoItems.Last().GdDownStatus = "查询失败";
                    GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                    GdDownInfoItems.Add(new GdDownloadInfo { GdDownInfo = DateTime.Now.ToLongTimeString() + "|尝试重新查询下载" + waitSuffix, GdDownStatus = "" });
                    ExcutionAttempts++;
                }
                else
                {
                    GdDownInfoItems.Last().GdDownStatus = "查询失败";
                    GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                    GdDownInfoItems.Add(new GdDownloadInfo { GdDownInfo = DateTime.Now.ToLongTimeString() + "|重试无效！", GdDownStatus = "" });
                    m_cmds.Clear();
                    return;
                }
            }
       }
        /// <summary>
        /// 国地单元登录
        /// </summary>
        public void cmd_login()
        {
            // Fetches the login page and writes its HTML into a blank, never-shown WebBrowser
            // document so its input elements can be found by tag name. The user_pwd, fmmpUserName
            // and code values are copied into fields, then readCard runs on this same thread.
            string url = "";
            string result;

            GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
            GdDownInfoItems.Add(new GdDownloadInfo { GdDownInfo = DateTime.Now.ToLongTimeString() + "|登录风险管理单元【计算资源管理】" + waitSuffix, GdDownStatus = "" });

            url = "http://gd-server.example/fmmp2/fmmpLoginAction/login.do";
            using (HttpWebResponse response = HttpHelper.CreateGetHttpResponse(url))
            {
                result = HttpHelper.GetResponseString(response, Encoding.UTF8);
            }
            
            WebBrowser wb = new WebBrowser();
            wb.ScriptErrorsSuppressed = true;
            wb.Navigate("about:blank");
            wb.Document.Write(result);

            #region 读取用户和密码
            foreach (HtmlElement h in wb.Document.GetElementsByTagName("input"))
            {
                if (h.Name == "user_pwd")
                {
                    password = h.GetAttribute("value");
                }
                if (h.Name == "fmmpUserName")
                {
                    username = h.GetAttribute("value");
                }
                if (h.Name == "code")
                {
                    code = h.GetAttribute("value");
                }
            }
            #endregion
            wb.Dispose();

            // Invoking the delegate calls readCard synchronously, the same as a direct call.
            WBReadCard read = new WBReadCard(readCard);
            read(); 

        }

        /// <summary>
        /// 生成随机数
        /// </summary>
        /// <returns></returns>
        public string random_str()
        {
            // Returns NextDouble's text padded to at least 16 characters with digits from 0 to 8,
            // the range of Next(9). For example, "0.25" has 4 characters and gains 12 digits. Text
            // that is already 16 or more characters is returned unchanged.
            Random r = new Random();
            double a = r.NextDouble();
            string s = a.ToString();
            while (s.Length < 16)
            {
                s += r.Next(9).ToString();
            }
            return s;
        }

        /// <summary>
        /// Returns milliseconds since the Unix epoch as text. ToLocalTime treats the unspecified
        /// 1970-01-01 value as UTC and shifts it to local time, so subtracting it from a local time
        /// gives the elapsed ticks. A tick is 100 ns, so dividing by 10000 gives milliseconds.
        /// </summary>
        public static string ConvertDateTimeToInt(System.DateTime time)
        {

            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            string t = ((time.Ticks - startTime.Ticks) / 10000).ToString();

            return t;
        }

        /// <summary>
        /// 下载卡记录和报告
        /// </summary>
        /// <param name="id">卡id</param>
        /// <param name="decType">卡类型</param>
        /// <param name="bgdStatus">报告生成状态</param>
        public void cmd_downloadReport(string id, int decType, string bgdStatus)
        {
            // Downloads one record's report unless it is already stored and keepExisting applies,
            // then hands the report to saveReport. A failure marks only this record's log line,
            // and the exception does not propagate.
            string url = "";
            string result = "";
            try
            {

                #region
                // Closes the previous log line and opens one for this id, which checkItemExist and
                // saveReport then mark.
                GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                GdDownInfoItems.Add(new GdDownloadInfo { GdDownInfo = DateTime.Now.ToLongTimeString() + "|" + string.Format("下载ID:{0}的报告", id) + waitSuffix, GdDownStatus ="" });

                bool isCover = false;
                //如果国地单元中的报告已经存在，就不再重新下载；不存在，重新下载
                if (!checkItemExist(id, ref isCover))
                {
                    Guid g = Guid.NewGuid();
                    Random r = new Random(g.GetHashCode());
                    // decType carries the card type passed down from doCmd, which is 1.
                    url = String.Format("http://gd-server.example/bgdwFmmpcalc2/business/download/report?random={0}&id={1}&decType={2}&_={3}", r.NextDouble(), id, decType, ConvertDateTimeToInt(DateTime.Now));
                    using (HttpWebResponse response = HttpHelper.CreateGetHttpResponse(url))
                    {
                        result = HttpHelper.GetResponseString(response, Encoding.UTF8);
                    }
                    // Escaped quotes become plain quotes before JSON parsing; saveReport repeats
                    // the same replacement.
                    string body = result.Replace("\\\"", "\"");
                    string t = "";
                    // head is always passed as an empty string, and saveReport does not read it.
                    string status = bgdStatus;
                    saveReport(t, body, status, isCover);
                }
                #endregion
            }
            catch
            {
                GdDownInfoItems.Last().GdDownStatus = "查询失败";
                GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
            }
        }
       /// <summary>
       /// 判断数据是否存在
       /// </summary>
       /// <param name="id">卡编号</param>
       /// <param name="isCover">是否覆盖数据记录</param>
       /// <returns></returns>
        public bool checkItemExist(string id,ref bool isCover)
        {
            // Decides whether to skip a record, updates the counters and sets isCover to tell
            // saveReport whether it replaces a stored report. Returns true only when the id is
            // found and keepExisting is true. GetBgdNo returns one string tested with Contains, so
            // any stored text that contains the id as a substring counts as a match.
            try
            {
                bool checkItemExist = false;
                isCover = false;
                string bgdNos = cas_business_logic.GetBgdNo();
                if (bgdNos.Contains(id))
                {
                    if (keepExisting)
                    {
                        checkItemExist = true;
                        GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                        GdDownInfoItems.Last().GdDownStatus = "已存在";
                        downExistCount++;
                    }
                    else//如果存在报告，则覆盖
                    {
                        isCover = true;
                        checkItemExist = false;
                        downExistCount++;
                        downNewCount++;
                        GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                        GdDownInfoItems.Last().GdDownStatus = "覆盖下载";
                    }
                }
                else
                {
                    downNewCount++;
                }
                return checkItemExist;
            }
            catch
            {
                // An exception counts as not stored: the record is downloaded as new, isCover
                // stays false and no counter changes.
                return false;
            }
        }

        /// <summary>
        /// 保存报告
        /// </summary>
        /// <param name="head"></param>
        /// <param name="body"></param>
        /// <param name="bgd_status"></param>
        /// <param name="isC"></param>
        public void saveReport(String head, String body, String bgd_status, bool isC)
        {
            // Parses the report into its map object and data array, copies the map values into
            // every data row, and inserts the table with isC as the overwrite flag. Any failure
            // marks the log line failed.
            try
            {
                body = body.Replace("\\\"", "\"");
                bgd_status = bgd_status.Replace("\\\"", "\"");
                JObject body_obj = JObject.Parse(body);

                // The map must parse as a JSON object; otherwise the save stops and goes to the
                // outer catch.
                JObject.Parse(body_obj["map"].ToString());
                JArray items = JArray.Parse(body_obj["data"].ToString());
                decimal t_time = 0;
                decimal t_money = 0;
                // Every data item must carry sk34 and sk35 values that decimal.Parse accepts. One
                // bad value throws, and the whole report is marked failed.
                foreach (JObject item in items)//计算时间、损失总值
                {
                     t_time = t_time + decimal.Parse(item["sk34"].ToString());
                }
                foreach (JObject item in items)//计算时间、损失总值
                {
                    t_money = t_money + decimal.Parse(item["sk35"].ToString());
                }
                Dictionary<string, string> map1 = JsonConvert.DeserializeObject<Dictionary<string, string>>(body_obj["map"].ToString());
                DataTable dataTable = JsonConvert.DeserializeObject<DataTable>(body_obj["data"].ToString());
                try
                {
                    // Merges each map entry into the rows. A new key becomes a column filled with
                    // the map value. For an existing key, the old cell moves to a column named
                    // "sk0" plus the key and the map value replaces it; with map sk1=A and a row
                    // sk1=x, the row ends with sk01=x and sk1=A.
                    foreach (KeyValuePair<string, string> entry in map1)
                    {
                        int op;
                        if (!dataTable.Columns.Contains(entry.Key))
                        {
                            dataTable.Columns.Add(entry.Key, typeof(string));
                            op = 0;//插入新值
                        }
                        else
                        {
                            // If a column with the "sk0" name already exists, Add throws and the
                            // report fails.
                            dataTable.Columns.Add("sk0" + entry.Key, typeof(string));
                            op = 1;//旧值移到新列
                        }
                        foreach (DataRow dr in dataTable.Rows)
                        {
                            if (op == 0)
                            {
                                dr[entry.Key] = entry.Value;
                            }
                            else if (op == 1)
                            {
                                dr["sk0" + entry.Key] = dr[entry.Key];
                                dr[entry.Key] = entry.Value;//插入新值
                            }
                        }
                    }
                    int x = 0;
                    // A positive result adds every row of the table to downCount; zero or less
                    // marks the line failed.
                    x = cas_business_logic.InsertCKTS(dataTable, isC);
                    if (x > 0)
                    {
                        GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                        downCount = downCount + dataTable.Rows.Count;
                    }
                    else
                    {
                        GdDownInfoItems.Last().GdDownStatus = "查询失败";
                        GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            catch
            {
                GdDownInfoItems.Last().GdDownStatus = "查询失败";
                GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                // Re-parsing here throws again when body is not valid JSON, so that failure
                // reaches the catch in cmd_downloadReport.
                JObject body_obj = JObject.Parse(body);
                JObject.Parse(body_obj["map"].ToString());
            }
        }
        /// <summary>
        /// 读取登录接口返回值
        /// </summary>
        public void readCard()
        {
            // Loads the local login.html into a hidden WebBrowser and pumps messages until loading
            // is complete, so LoginPage_DocumentCompleted runs on this thread before readCard
            // returns. Exceptions while polling are swallowed, so control always returns to
            // cmd_login; the outcome shows only through isLogin.
            GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
            GdDownInfoItems.Add(new GdDownloadInfo { GdDownInfo = DateTime.Now.ToLongTimeString() + "|读取登录信息" + waitSuffix, GdDownStatus = "" });

            WebBrowser wb = new WebBrowser();
            wb.ScriptErrorsSuppressed = true;

            // The path is taken from the application base directory, with forward slashes turned
            // into backslashes.
            string url = (AppDomain.CurrentDomain.BaseDirectory + "html/login.html").Replace("/", "\\");
            wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(LoginPage_DocumentCompleted);
            wb.Navigate(url);
            try
            {
                while (wb.ReadyState != WebBrowserReadyState.Complete || wb.IsBusy == true)  // 等待完全载入网页
                {
                    // DoEvents processes the messages the WebBrowser needs to finish loading and
                    // raise DocumentCompleted on this STA thread.
                    Application.DoEvents();
                }
            }
            catch (Exception)
            {
               
            }
        }
        /// <summary>
        /// 提交登录数据
        /// </summary>
          /// <returns></returns>
        public bool doLoginPost()
        {
            // Posts the CA login form built from values set by cmd_login,
            // LoginPage_DocumentCompleted and the download login response, then follows three
            // responses in turn. Returns false as soon as a response lacks the expected marker,
            // and true after all three requests.
            string url = "http://gd-server.example/fmmp2/fmmpLoginAction/login.do";
            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("uCertInfo", uCertInfo);
            dic.Add("randomDou", "");
            dic.Add("fmmpAuthCookie", cookie);
            dic.Add("code", code);
            dic.Add("otherInfo", head);
            dic.Add("fmmpUserName", username);
            dic.Add("user_pwd", password);
            dic.Add("goto", "");
            dic.Add("caPassword", caPassword);
            dic.Add("loginType", "ca");
            string result = "";
            using (HttpWebResponse response = HttpHelper.CreatePostHttpResponse(url, dic, null, null, null, Encoding.UTF8))
            {
                result = HttpHelper.GetResponseString(response, Encoding.UTF8);
            }
            var browser = new WebBrowser();
            browser.ScriptErrorsSuppressed = true;
            int count = 0;
            // Steps 0 and 2 take the first quoted text and request it under the fmmp2 base path.
            // Step 1 takes the first quoted text after fmmpAuthCookie and sends it to
            // setCookie.do; for a response containing fmmpAuthCookie='abc', it requests
            // setCookie.do?fmmpAuthCookie=abc.
            while (count < 3)
            {
                int beginIndex = 0;
                url = "";
                if (count != 1)
                {
                    beginIndex = result.IndexOf("'");
                    if (beginIndex < 0)
                    {
                        return false;
                    }
                    url = "http://gd-server.example/fmmp2/";
                }
                else
                {
                    int keyIndex = result.IndexOf("fmmpAuthCookie");
                    if (keyIndex < 0)
                    {
                        return false;
                    }
                    beginIndex = result.IndexOf("'", keyIndex);
                    url = "http://gd-server.example/fmmp2/fmmpLoginAction/setCookie.do?fmmpAuthCookie=";
                }
                if (result.Length < beginIndex + 1)
                {
                    return false;
                }
                int endIndex = result.IndexOf("'", beginIndex + 1);
                if (endIndex < 0)
                {
                    return false;
                }
                string json = result.Substring(beginIndex + 1, endIndex - beginIndex - 1);
                url = url + json;
                using (HttpWebResponse response = HttpHelper.CreateGetHttpResponse(url))
                {
                    result = HttpHelper.GetResponseString(response, Encoding.UTF8);
                }
                count++;
            }
            browser.Dispose();

            GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
            GdDownInfoItems.Add(new GdDownloadInfo { GdDownInfo = DateTime.Now.ToLongTimeString() + "|登录风险管理单元成功" + waitSuffix + "√", GdDownStatus = "" });
            
            return true;
        }


        #region 浏览器导航处理
        /// <summary>
        /// Runs once login.html has loaded and calls its writeBody script with username, password
        /// and caPassword. Only a result of "true" stores appKeyValue, userName and the cookie and
        /// sets isLogin. Any other result marks the log line failed and sets the finished state.
        /// </summary>
        private void LoginPage_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Cleared first so values from an earlier login are never reused after a failed one.
            cmd_parame_obj_dic.Clear();
            WebBrowser wb = (WebBrowser)sender;
            wb.ScriptErrorsSuppressed = true;
            object result = wb.Document.InvokeScript("writeBody", new string[] { username, password, caPassword });
            if (result != null && result.ToString() == "true")
            {
                cmd_parame_obj_dic["data"] = result.ToString();
                cmd_parame_obj_dic["appKeyValue"] = wb.Document.InvokeScript("returnAppKeyValue").ToString();
                cmd_parame_obj_dic["userName"] = wb.Document.InvokeScript("returnUserName").ToString();

                //记录登录访问
                cookie = cmd_parame_obj_dic["fmmpAuthCookie"] = wb.Document.InvokeScript("returnCookie").ToString();
                isLogin = true;
            }
            else
            {
                GdDownInfoItems.Last().GdDownStatus = "查询失败";
                GdDownInfoItems.Last().GdDownInfo = GdDownInfoItems.Last().GdDownInfo.Replace(waitSuffix, "");
                Thread.Sleep(1000);
                DBgdItem = EnumDownload.DownBgdItem.下载结束;
            }
            wb.Dispose();
        }
        #endregion
        /// <summary>
        /// 自动下载是程序退出控制
        /// </summary>
        public void ExitForm()
        {
            // Saves the run log and a summary record, then stops the download thread. All paths
            // are relative to the process's current directory, and Record\DownLog is created when
            // missing.
            try
            {
                #region 保存下载记录数据
                if (!Directory.Exists("Record"))
                {
                    Directory.CreateDirectory("Record");
                    Directory.CreateDirectory("Record\\DownLog");
                }
                else if (!Directory.Exists("Record\\DownLog"))
                {
                    Directory.CreateDirectory("Record\\DownLog");
                }
                // The run's start time names the log file: a run started at 09:05:03 on 10 January
                // 2024 writes Record\DownLog\20240110090503.xml.
                string fileName = downloadTime.ToString("yyyyMMddHHmmss");

                XmlDocument xd = new XmlDocument();

                #region 保存日志
                StringWriter p = new StringWriter();
                try
                {
                    // XmlSerializer writes the whole collection. Loading the result into an
                    // XmlDocument before saving requires it to be well-formed XML.
                    XmlSerializer xs = new XmlSerializer(GdDownInfoItems.GetType());
                    xs.Serialize(p, GdDownInfoItems);
                    Console.WriteLine(p.ToString());
                    xd.LoadXml(p.ToString());

                    xd.Save("Record\\DownLog\\" + fileName + ".xml");

                }
                finally
                {
                    p.Dispose();
                }
                #endregion

                #region 保存日志记录
                XmlDocument xm = new XmlDocument();
                // 创建节点  
                if (!File.Exists("Record\\DownRecord.xml"))
                {
                    XmlNode root = xm.CreateXmlDeclaration("1.0", "UTF-8", "");
                    xm.AppendChild(root);
                    XmlNode nodeRoot = xm.CreateElement("root");
                    xm.AppendChild(nodeRoot);

                    xm.Save("Record\\DownRecord.xml");
                }

                xm.Load("Record\\DownRecord.xml");

                XmlNode xn = xm.SelectSingleNode("root");
                XmlElement xe = (XmlElement)xm.CreateElement("log");
                XmlElement xe2 = (XmlElement)xm.CreateElement("end_time");
                // end_time holds the run's start time (downloadTime), while download_start_time
                // holds the queried date range.
                xe2.InnerText = downloadTime.ToString("yyyy/MM/dd HH:mm:ss");
                xe.AppendChild(xe2);
                XmlElement xe5 = (XmlElement)xm.CreateElement("download_type");
                xe5.InnerText = "auto";
                xe.AppendChild(xe5);
                XmlElement xe3 = (XmlElement)xm.CreateElement("download_start_time");
                xe3.InnerText = startDate.ToString("yyyy-MM-dd") + "----" + currentDate.ToString("yyyy-MM-dd");
                xe.AppendChild(xe3);
                XmlElement xe4 = (XmlElement)xm.CreateElement("end_file");
                xe4.InnerText = fileName + ".xml";//下载日志文件
                xe.AppendChild(xe4);
                xn.AppendChild(xe);
                xm.Save("Record\\DownRecord.xml");

                #endregion
                #endregion

                // ExitForm runs on tdo itself, so Abort throws on this thread and the lines after
                // it do not run. In that case the catch below is what clears is_run.
                this.tdo.Abort();//停止线程
                tdo.Join(1000);
                tdo.DisableComObjectEagerCleanup();
                is_run = false;
            }
            catch (Exception)
            {
                // Any failure while saving the records also ends here; is_run is cleared so a new
                // run can start.
                is_run = false;
            }
        }
        #endregion


        /// <summary>
        /// Parameterless delegate that cmd_login uses to invoke readCard.
        /// </summary>
        public delegate void WBReadCard();
    }
}
