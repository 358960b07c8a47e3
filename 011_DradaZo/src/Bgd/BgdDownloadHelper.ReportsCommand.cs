/*
 * Downloads report lists from a remote port service for the record at the head of RecordList.
 * First it sends a POST, and if the reply shows the link is down it reconnects. To reconnect,
 * FetchTokens scrapes three values and loads a local page in a WebBrowser, then a cookie endpoint
 * is queried and a login session is tried. Otherwise the method follows a URL embedded in the
 * reply, may pick new_ShipNo while IsDownloading is false, and pages through the report query,
 * passing each item to jk_cmd_downloadReport. Shared fields such as RecordList, RetryLimit,
 * IsInitialized, lastResult, statusMessage and IsCompleted carry the outcome back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using HtmlAgilityPack;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using Newtonsoft.Json;
using System.Net;
using System.Threading;
using CryptoUtilities;

namespace DradaZo.Bgd
{
    /// <summary>
    /// 报告下载
    /// </summary>
    public partial class BgdDownloadHelper
    {
        /// <summary>
        /// 上传报告列表
        /// </summary>
        public void jk_cmd_downloadReports(ref Dictionary<string, string> map)
        {
            
            try
            {
                string html = "";
                // The POST parameters come from BuildPostHeaders, and the reply text picks the
                // branch: reconnect if it contains a marker string, query otherwise.
                using (HttpWebResponse myres = HttpHelpers.CreatePostHttpResponse(baseUrl, BuildPostHeaders(), timeoutMs, null, null, Encoding.UTF8))
                {
                    html = HttpHelpers.GetResponseString(myres, Encoding.UTF8);
                }

                IDictionary<string, string> requestMap = new Dictionary<string, string>();
                // IsInitialized is cleared before FetchTokens so that the check after it reflects
                // only what happens during this reconnect attempt.
                if (html.IndexOf(CryptoHelpers.DecryptString(219462)) > -1) //访问口岸卡失败，采集端断开
                {
                    IsInitialized = false;
                    FetchTokens();
                    if (IsInitialized)//重新间接访问口岸卡成功：动态获取口岸卡地址
                    {
                        // The cookie URL is a fixed prefix plus a ParameterMap value with one
                        // substring replaced. A missing ParameterMap key throws into the outer
                        // catch and counts as a failed attempt.
                        string reqCookieUrl = CryptoHelpers.DecryptString(219486) + ParameterMap[CryptoHelpers.DecryptString(219554)].Replace(CryptoHelpers.DecryptString(44404), CryptoHelpers.DecryptString(219564));
                        requestMap.Clear();
                        // The single form field reuses the ParameterMap value stored under the
                        // same key, with one substring removed.
                        requestMap.Add(CryptoHelpers.DecryptString(219574), ParameterMap[CryptoHelpers.DecryptString(219574)].Replace(CryptoHelpers.DecryptString(219600), ""));

                        using (HttpWebResponse myres1 = HttpHelpers.CreatePostHttpResponse(reqCookieUrl, requestMap, timeoutMs, null, null, Encoding.UTF8))
                        {
                            html = HttpHelpers.GetResponseString(myres1, Encoding.UTF8);
                        }

                        // The three fields of the JSON reply are kept on the instance, and the
                        // third also serves as the success flag tested next. A reply without data
                        // throws into the outer catch.
                        Response kaResponse = JsonHelper.DeserializeJsonToObject<Response>(html);
                        DeviceSerial = kaResponse.data.qsdkaUrl;
                        OperatorCode = kaResponse.data.__viewstate;
                        ResponseBody = kaResponse.data.__EVENTVALIDATION;

                        if (ResponseBody == CryptoHelpers.DecryptString(29904))//尝试访问口岸卡成功
                        {
                            GdDownloadInfo gdLog = new GdDownloadInfo();
                            gdLog.OperateInfo = DateTime.Now.ToLongTimeString() + CryptoHelpers.DecryptString(220690) + ConfigKey;
                            gdLog.Remark = "";
                            RaiseLogEvent(gdLog);//记录日志
                            // Only a failed login ends the run here. On success IsCompleted stays
                            // false and lastResult is left unchanged.
                            if (!TryLoginSession())
                            {
                                RecordList.Clear();
                                Thread.Sleep(1000);
                                lastResult = RemoteResult.未连接口岸卡;
                                statusMessage = CryptoHelpers.DecryptString(220714);
                                IsCompleted = true;
                            }
                        }
                        else
                        {
                            RecordList.Clear();
                            Thread.Sleep(1000);
                            lastResult = RemoteResult.未连接口岸卡;
                            statusMessage = CryptoHelpers.DecryptString(220732);
                            IsCompleted = true;
                        }
                    }
                    else
                    {
                        // Unlike the other failure branches, this one clears RecordList without
                        // setting lastResult, statusMessage or IsCompleted.
                        RecordList.Clear();
                        GdDownloadInfo gdLog = new GdDownloadInfo();
                        gdLog.OperateInfo = DateTime.Now.ToLongTimeString() + CryptoHelpers.DecryptString(220766) + ConfigKey;
                        gdLog.Remark = "";
                        RaiseLogEvent(gdLog);//记录日志
                    }
                }
                //访问口岸能成功，但需要重新申请查询口岸卡报文
                else
                {
                    string getReportList_URL = "";

                    // The embedded URL sits between the first two occurrences of one delimiter,
                    // and the +1 and -1 drop the delimiters themselves. For example, delimiters at
                    // index 10 and 50 give Substring(11, 39). If either one is missing, the rest
                    // of this branch is skipped and the method returns without changing any state.
                    int startIndex = html.IndexOf(CryptoHelpers.DecryptString(220806));
                    if (startIndex >= 0 && html.Length >= startIndex + 1)
                    {
                        int endIndex = html.IndexOf(CryptoHelpers.DecryptString(220806), startIndex + 1);
                        if (endIndex >= 0)
                        {
                            #region 查询口岸服务器

                            using (HttpWebResponse results = HttpHelpers.CreateGetHttpResponse(html.Substring(startIndex + 1, endIndex - startIndex - 1), timeoutMs, null, null))
                            {
                                html = HttpHelpers.GetResponseString(results, Encoding.UTF8);
                            }

                            // A fixed URL is fetched after the embedded one, in that order, before
                            // any report query is made.
                            getReportList_URL = CryptoHelpers.DecryptString(225266);
                            using (HttpWebResponse results1 = HttpHelpers.CreateGetHttpResponse(getReportList_URL, timeoutMs, null, null))
                            {
                                html = HttpHelpers.GetResponseString(results1, Encoding.UTF8);
                            }

                            // IsDownloading is set before the request and is not cleared anywhere
                            // in this method. Later calls therefore skip this block unless other
                            // code resets the flag, and an exception inside the block still leaves
                            // it true.
                            if (!IsDownloading)
                            {
                                IsDownloading = true;
                                using (HttpWebResponse results_gd = HttpHelpers.CreateGetHttpResponse(string.Format(CryptoHelpers.DecryptString(225348), GenerateRandomToken(), ToUnixMilliseconds(DateTime.Now)), timeoutMs, null, null))
                                {
                                    html = HttpHelpers.GetResponseString(results_gd, Encoding.UTF8);
                                    Dictionary<string, object> getSetDeclation_Gd = JsonConvert.DeserializeObject<Dictionary<string, object>>(html);
                                    string GD_IsSuccessGetCookie = getSetDeclation_Gd[CryptoHelpers.DecryptString(221008)].ToString();
                                    // The status field is compared with two accepted values. Any
                                    // other value silently skips both the table and the follow-up
                                    // request.
                                    if (GD_IsSuccessGetCookie == CryptoHelpers.DecryptString(90666) || GD_IsSuccessGetCookie == CryptoHelpers.DecryptString(28696))
                                    {
                                        DataTable JKKHtempTable = JsonConvert.DeserializeObject<DataTable>(getSetDeclation_Gd[CryptoHelpers.DecryptString(221030)].ToString());
                                        Dictionary<string, string> Gd_Report_Map = new Dictionary<string, string>();
                                        // Duplicate keys keep the first row's value. For example,
                                        // rows (A,1), (A,2), (B,3) yield {A:1, B:3}.
                                        foreach (DataRow dr in JKKHtempTable.Rows)
                                        {
                                            if (Gd_Report_Map.ContainsKey(dr[CryptoHelpers.DecryptString(88620)].ToString()))
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                Gd_Report_Map.Add(dr[CryptoHelpers.DecryptString(88620)].ToString(), dr[CryptoHelpers.DecryptString(221042)].ToString());
                                            }
                                        }
                                        var new_ShipNo = "";
                                        //如果有着单号和主单相同那么久一样处理。
                                        if (!string.IsNullOrEmpty(this.ProviderCode))
                                        {
                                            if (Gd_Report_Map.ContainsKey(this.ProviderCode))
                                            {
                                                new_ShipNo = this.ProviderCode;
                                            }
                                            else
                                            {
                                                new_ShipNo = JKKHtempTable.Rows[0][CryptoHelpers.DecryptString(88620)].ToString();
                                            }
                                        }
                                        else
                                        {
                                            new_ShipNo = JKKHtempTable.Rows[0][CryptoHelpers.DecryptString(88620)].ToString();
                                        }

                                        using (HttpWebResponse results_declation_gd = HttpHelpers.CreateGetHttpResponse(string.Format(CryptoHelpers.DecryptString(225456), GenerateRandomToken(), new_ShipNo, ToUnixMilliseconds(DateTime.Now)), timeoutMs, null, null))
                                        {
                                            html = HttpHelpers.GetResponseString(results_declation_gd, Encoding.UTF8);
                                        }
                                    }
                                }
                            }
                            #endregion

                            // tryQueryCount starts at 1, so at least one page is requested, and
                            // each reply replaces it with the reported page count. Because i is
                            // incremented before use, pages are numbered from 1. For example, if
                            // the first reply reports 3, pages 1, 2 and 3 are fetched; if it
                            // reports 0 or 1, the loop stops after page 1.
                            int tryQueryCount = 1;
                            for (int i = 0; i < tryQueryCount;)
                            {
                                i++;

                                Guid randnum = Guid.NewGuid();
                                // Seeding from a fresh Guid's hash gives each request its own
                                // random value, even when several Random objects are created
                                // within the same clock tick.
                                Random random = new Random(randnum.GetHashCode());

                                // More than two entries in map selects the query that takes two
                                // map values; otherwise a single value is used. A missing key
                                // throws into the outer catch.
                                if (map.Count > 2)
                                {
                                    using (HttpWebResponse results = HttpHelpers.CreateGetHttpResponse(string.Format(CryptoHelpers.DecryptString(225594), random.Next(), map[CryptoHelpers.DecryptString(220482)], map[CryptoHelpers.DecryptString(220498)], i, ToUnixMilliseconds(DateTime.Now)), timeoutMs, null, null))
                                    {
                                        html = HttpHelpers.GetResponseString(results, Encoding.UTF8);
                                    }
                                }
                                else
                                {
                                    using (HttpWebResponse results = HttpHelpers.CreateGetHttpResponse(string.Format(CryptoHelpers.DecryptString(225830), random.Next(), map[CryptoHelpers.DecryptString(220424)], i, ToUnixMilliseconds(DateTime.Now)), timeoutMs, null, null))
                                    {
                                        html = HttpHelpers.GetResponseString(results, Encoding.UTF8);
                                    }
                                }


                                JObject o = null;
                                // If the reply cannot be parsed or has no page-count field, the
                                // head record is dropped and the method returns at once, leaving
                                // RetryLimit and the status fields unchanged. If RecordList is
                                // already empty, RemoveAt throws from this catch into the outer
                                // one.
                                try
                                {
                                    o = (JObject)JsonConvert.DeserializeObject(html);
                                    tryQueryCount = int.Parse(o[CryptoHelpers.DecryptString(221262)].ToString());
                                }
                                catch (Exception)
                                {
                                    RecordList.RemoveAt(0);
                                    IsInitialized = false;
                                    return;
                                }


                                IsInitialized = true;
                                // The item array is re-parsed from its string form. Each element
                                // is parsed again, and its field is handed to
                                // jk_cmd_downloadReport, one call per item in array order.
                                JArray jarr = (JArray)JToken.Parse(o[CryptoHelpers.DecryptString(226066)].ToString());

                                for (int j = 0; j < jarr.Count; j++)
                                {
                                    JObject jHost = (JObject)JsonConvert.DeserializeObject(jarr[j].ToString());
                                    jk_cmd_downloadReport(jHost[CryptoHelpers.DecryptString(221302)].ToString());
                                }
                            }//end i 服务端请求次数End
                            // The head record is removed only after every page has been handed on.
                            // An empty RecordList makes this throw, and the outer catch then
                            // counts it as a failed attempt. A removed record restarts the failure
                            // counter.
                            RecordList.RemoveAt(0);
                            RetryLimit = 0;
                            #region 服务端回执与采集端口岸卡读取状态比较分析
                            // The run is marked successful only when the record just removed was
                            // the last one. The message places fetchedReports.Count between two
                            // text parts.
                            if (this.RecordList.Count <= 0)
                            {//表示取数据成功了，但没有取到任何值；
                                GdDownloadInfo gdLog1 = new GdDownloadInfo();
                                gdLog1.OperateInfo = DateTime.Now.ToLongTimeString() + CryptoHelpers.DecryptString(221682);
                                gdLog1.Remark = "";
                                RaiseLogEvent(gdLog1);
                                Thread.Sleep(1000);
                                lastResult = RemoteResult.成功;
                                statusMessage = CryptoHelpers.DecryptString(221704) + fetchedReports.Count + CryptoHelpers.DecryptString(221726);
                                IsCompleted = true;
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e, CryptoHelpers.DecryptString(225250));
                // RetryLimit is reset to 0 whenever a record is finished, so this counts
                // consecutive failures. Values 0 to 5 retry, which allows six logged retries. The
                // seventh consecutive failure gives up.
                if (RetryLimit <= 5)//当次请求失败重试
                {
                    GdDownloadInfo gdLog = new GdDownloadInfo();
                    gdLog.OperateInfo = DateTime.Now.ToLongTimeString() + CryptoHelpers.DecryptString(221744) + ConfigKey;
                    gdLog.Remark = "";
                    RaiseLogEvent(gdLog);//记录日志
                    RetryLimit++;
                }
                else
                {
                    GdDownloadInfo gdLog = new GdDownloadInfo();
                    gdLog.OperateInfo = DateTime.Now.ToLongTimeString() + CryptoHelpers.DecryptString(221766);
                    gdLog.Remark = "";
                    RaiseLogEvent(gdLog);//记录日志

                    // Giving up clears every remaining record, not just the head one, and marks
                    // the run as failed and complete.
                    RecordList.Clear();
                    Thread.Sleep(1000);
                    lastResult = RemoteResult.失败;
                    statusMessage = CryptoHelpers.DecryptString(221704) + fetchedReports.Count + CryptoHelpers.DecryptString(221788);
                    IsCompleted = true;
                    return;
                }
            }
        }
        /// <summary>
        /// 创建报告查询请求参数
        /// </summary>
        /// <returns>请求参数</returns>
        private IDictionary<string, string> BuildPostHeaders()
        {
            // Builds a fresh map of three fixed key/value pairs on each call.
            // jk_cmd_downloadReports passes it as the form parameters of its first POST, in the
            // same argument position used for requestMap.
            IDictionary<string, string> reportMap = new Dictionary<string, string>();
            reportMap.Add(CryptoHelpers.DecryptString(220530), CryptoHelpers.DecryptString(219150));
            reportMap.Add(CryptoHelpers.DecryptString(220544), CryptoHelpers.DecryptString(226094));
            reportMap.Add(CryptoHelpers.DecryptString(220634), CryptoHelpers.DecryptString(123834));
            return reportMap;
        }

        /// <summary>
        /// 尝试动态获取口岸卡地址
        /// </summary>
        private void FetchTokens()
        {
            // Logs the attempt, scrapes three values from a server page, then loads a page in a
            // browser control. The GET is outside the try, so a network failure propagates to
            // jk_cmd_downloadReports and counts toward its retries.
            GdDownloadInfo gdLog = new GdDownloadInfo();
            gdLog.OperateInfo = DateTime.Now.ToLongTimeString() + CryptoHelpers.DecryptString(222304) + ConfigKey;
            gdLog.Remark = "";
            RaiseLogEvent(gdLog);//记录日志

            string getServerURl = CryptoHelpers.DecryptString(222324);
            string html;
            using (HttpWebResponse o11 = HttpHelpers.CreateGetHttpResponse(getServerURl, timeoutMs, null, null))
            {
                html = HttpHelpers.GetResponseString(o11, Encoding.UTF8);
            }

            try
            {
                // The pattern is a format string whose placeholder is filled with each key, and
                // that key then names the group that is read. A page that does not match yields an
                // empty string rather than an exception. The catch covers errors from building the
                // format or the regex, and any value assigned before such an error is kept.
                string pattern = CryptoHelpers.DecryptString(222548);

                string portKey = CryptoHelpers.DecryptString(222632);
                PortName = new Regex(string.Format(pattern, portKey)).Match(html).Groups[portKey].Value;

                string regionKey = CryptoHelpers.DecryptString(222648);
                RegionCode = new Regex(string.Format(pattern, regionKey)).Match(html).Groups[regionKey].Value;

                string channelKey = CryptoHelpers.DecryptString(222672);
                ChannelName = new Regex(string.Format(pattern, channelKey)).Match(html).Groups[channelKey].Value;
            }
            catch (Exception ex)
            {
                LogException(ex, CryptoHelpers.DecryptString(222680));
            }

            // The browser step runs even when scraping failed, synchronously on the current thread
            // through the delegate's Invoke.
            BrowserTask browserTask = new BrowserTask(LoadBrowserPage);
            browserTask.Invoke();
        }

        /// <summary>
        /// 在浏览器控件中加载登录页面并等待加载完成
        /// </summary>
        private void LoadBrowserPage()
        {
            GdDownloadInfo gdLog = new GdDownloadInfo();
            gdLog.OperateInfo = DateTime.Now.ToLongTimeString() + CryptoHelpers.DecryptString(226160) + ConfigKey;
            gdLog.Remark = "";
            RaiseLogEvent(gdLog);//记录日志

            // WebBrowser wraps a COM control, so this method has to run on a single-threaded
            // apartment thread.
            System.Windows.Forms.WebBrowser wb = new System.Windows.Forms.WebBrowser();
            wb.ScriptErrorsSuppressed = true;
            // The page path is the application base directory plus a relative path, with one
            // substring replaced by another. This is the reverse of the replacement applied to the
            // cookie URL.
            string pageUrl = (AppDomain.CurrentDomain.BaseDirectory + CryptoHelpers.DecryptString(226184)).Replace(CryptoHelpers.DecryptString(219564), CryptoHelpers.DecryptString(44404));
            // The handler is attached before Navigate so that the completed event cannot fire
            // before anyone is listening.
            wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(OnLoginPageCompleted);
            wb.Navigate(pageUrl);
            try
            {
                // The wait pumps messages with Application.DoEvents so that navigation and
                // OnLoginPageCompleted can run on this same thread. It ends once the page is
                // complete and the control is idle, and any exception raised during the wait is
                // discarded.
                while (wb.ReadyState < WebBrowserReadyState.Complete || wb.IsBusy)
                {
                    Application.DoEvents();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
