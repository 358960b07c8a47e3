/*
 * Downloads the list of customs declarations for either a date range or a single number, page by
 * page, and hands each distinct row to cmd_downloadReport. It then closes the batch through the
 * view-model's status and display properties. First it makes sure a session exists: when LastNote
 * is empty it starts Login_new on a background task and polls IsDownloadActive, then polls
 * GetRdtime until the reply carries the expected JSON key. Each page's reply supplies bodyCount,
 * which sets the page total at ten rows per page, and bodyDatas, whose rows are deduplicated by
 * gdmsgoodslistno. The shared Commands queue, RetryCount and the counters downCount and
 * downBgdCount connect this method to the rest of the batch.
 */
using TelriRix.Helper;
using TelriRix.Model;
using EvmeBex;
using HtmlAgilityPack;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace TelriRix.ViewModel
{
    #region 登录、下载通关事项详单和报关单
    /// <summary>
    /// 下载报关单
    /// </summary>
    public partial class ImportDownloadVM : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 异步加载报关单
        /// </summary>
        /// <param name="map"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void cmd_downloadReports_new(ref Dictionary<string,string> map)
        {
            try
            {
                // Holds the raw reply of the most recent list request, including a fallback
                // request, for the JSON parse that follows.
                string s = "";//返回数据
                // Starts at 1 so the first page is always requested. Each page's reply then
                // overwrites it, and the loop condition reads the new value. For example,
                // bodyCount 23 gives pages 0, 1 and 2, while bodyCount 0 ends the loop after the
                // first pass.
                int pageCount = 1;
                for (int i0 = 0; i0 < pageCount; ++i0)
                {
                    // Seeds from a new Guid's hash so each page gets its own seed, and rnd.Next()
                    // fills one slot of the query template.
                    Random rnd = new Random(Guid.NewGuid().GetHashCode());
                    string rdTime = "";
                    try
                    {
                        int waitCount = 0;
                        // An empty LastNote means there is no session yet. Login_new runs on a
                        // background task while this thread blocks and polls.
                        if (string.IsNullOrEmpty(LastNote))
                        {
                            Task.Factory.StartNew(Login_new);
                            // Polls every 4 s. After the seventh sleep, roughly 28 s, waitCount
                            // exceeds 6 and the batch is closed as failed.
                            while (!IsDownloadActive)
                            {
                                waitCount++;
                                Thread.Sleep(4000);
                                if (waitCount > 6)
                                {
                                    // On login timeout, drops the head command and marks the login
                                    // as failed. It then writes the failure progress line, clears
                                    // the rest of the queue and sets the failed result display
                                    // before saving the log.
                                    Commands.RemoveAt(0);
                                    isLogin = false; login_fail = true;
                                    GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "");
                                    GdDownloadInfo gdLogin = new GdDownloadInfo();
                                    gdLogin.GdDownInfo = DateTime.Now.ToLongTimeString() + "******加载发生错误5。";
                                    gdLogin.GdDownStatus = "";
                                    RecordDownloadInfo(gdLogin);
                                    Commands.Clear();
                                    Thread.Sleep(1000);
                                    DownResult = "下载失败";
                                    DownInfo = "变更" + downBgdCount + "条；新增" + downCount + GetResourceString(6258);
                                    IsFlyDownloadResult = true;
                                    IsFlyRealtimeInformation = false;
                                    IsDisplayDetailsButton = Visibility.Hidden;
                                    CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Succeed;
                                    DBgdItem = TelriRix.Model.DownBgdItem.下载结束;
                                    CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Error;
                                    DownStatus = "下载失败！";
                                    SaveDownloadLog();
                                    return;
                                }
                                // If IsCompleted turns false during the wait, the method leaves at
                                // once, with no status change and the queue untouched.
                                if (!IsCompleted)
                                {
                                    return;
                                }
                            }
                        }

                        // Runs even when a session already exists, because every page request
                        // needs a fresh rdTime value from GetRdtime.
                        bool isWaiting = true;
                        waitCount = 0;
                        while (isWaiting)
                        {
                            waitCount++;
                            rdTime = GetRdtime();
                            // A plain substring test on the raw reply decides whether to parse it.
                            // Only a reply containing the resource key is read as JSON, and that
                            // key's value replaces rdTime.
                            if (rdTime.IndexOf(GetResourceString(6338)) > -1)
                            {
                                JObject rd = (JObject)JsonConvert.DeserializeObject(rdTime);
                                rdTime = rd[GetResourceString(6338)].ToString();
                                isWaiting = false;
                            }
                            else
                            {
                                Thread.Sleep(3000);
                                // Polls every 3 s. On the seventh failed attempt, about 21 s, the
                                // batch is closed the same way as a login timeout.
                                if (waitCount > 6)
                                {
                                    Commands.RemoveAt(0);
                                    isLogin = false; login_fail = true;
                                    GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "");
                                    GdDownloadInfo gdTime = new GdDownloadInfo();
                                    gdTime.GdDownInfo = DateTime.Now.ToLongTimeString() + "******加载发生错误5。";
                                    gdTime.GdDownStatus = "";
                                    RecordDownloadInfo(gdTime);
                                    Commands.Clear();
                                    Thread.Sleep(1000);
                                    DownResult = "下载失败";
                                    DownInfo = "变更" + downBgdCount + "条；新增" + downCount + GetResourceString(6258);
                                    IsFlyDownloadResult = true;
                                    IsFlyRealtimeInformation = false;
                                    IsDisplayDetailsButton = Visibility.Hidden;
                                    CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Succeed;
                                    DBgdItem = TelriRix.Model.DownBgdItem.下载结束;
                                    CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Error;
                                    DownStatus = "下载失败！";
                                    SaveDownloadLog();
                                    return;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures during login or rdTime polling, including a reply that contains
                        // the key but is not a JSON object, are logged. They drop only the head
                        // command and mark the login failed, without touching the result display.
                        LogClass.logMessages(LogType.Normal, Actions.None, ex.Message, ex.StackTrace);
                        Commands.RemoveAt(0);
                        isLogin = false; login_fail = true;
                        return;
                    }

                    #region 新增代码 2016.01.04 下载进度：
                    // Passed into the query template as a row offset of ten per page: 0, 10, 20
                    // for pages 0 to 2.
                    int Id = 10 * i0;
                    // Starts true and becomes false when the request that used the first template
                    // (6362) produced the rows. It is passed unchanged to each cmd_downloadReport
                    // call for this page.
                    bool isHttpsGet = true;
                    // More than two map entries select the date-range query. Otherwise a single
                    // map value fills the first template slot and both date slots stay empty.
                    if (map.Count > 2)
                    {
                        // Each date value gets the separator inserted at index 4 and then at index
                        // 7, where the second index already counts the first insert. With a
                        // one-character separator, 20200105 becomes 2020-01-05. A value too short
                        // for index 7 throws, and the outer catch handles it.
                        string separator = GetResourceString(6620);
                        // The flag entry is compared with the exact string "false". Any other
                        // value, or a missing key, gives different results: a missing key throws.
                        if (map[GetResourceString(4992)] == "false")
                        {
                            // Each request sends the session value LastNote, a fixed referer page
                            // and the current rdTime along with the formatted query.
                            s = HttpHelpers.HTTPGetRequest(string.Format(GetResourceString(6362), "", map[GetResourceString(4834)].Insert(4, separator).Insert(7, separator), map[GetResourceString(4870)].Insert(4, separator).Insert(7, separator), rnd.Next(), Id), LastNote, "https://ndad.customs.gov.cn/NDAD_TRADE_MAIN_GLOBLE/getBillTableWhiteBlack.jsp?searchType=1&gdmsGoodslstNo=", rdTime);
                            isHttpsGet = false;
                        }
                        else
                        {
                            s = HttpHelpers.HTTPGetRequest(string.Format(GetResourceString(6636), "", map[GetResourceString(4834)].Insert(4, separator).Insert(7, separator), map[GetResourceString(4870)].Insert(4, separator).Insert(7, separator), rnd.Next(), Id), LastNote, "https://ndad.customs.gov.cn/NDAD_TRADE_MAIN_GLOBLE/getBillTableWhiteBlack.jsp?searchType=1&gdmsGoodslstNo=", rdTime);
                        }
                    }
                    else
                    {
                        s = HttpHelpers.HTTPGetRequest(string.Format(GetResourceString(6636), map[GetResourceString(4818)], "", "", rnd.Next(), Id), LastNote, "https://ndad.customs.gov.cn/NDAD_TRADE_MAIN_GLOBLE/getBillTableWhiteBlack.jsp?searchType=1&gdmsGoodslstNo=", rdTime);
                    }

                    JObject o754 = null;
                    try
                    {
                        o754 = (JObject)JsonConvert.DeserializeObject(s);
                        // Converts bodyCount into a page total by dividing by 10 as a double and
                        // rounding up, so 10 gives 1 page and 11 gives 2. The Ceiling result is
                        // formatted to a string and parsed back to an int.
                        pageCount = int.Parse(Math.Ceiling(int.Parse(o754["bodyCount"].ToString()) / 10d).ToString());
                        // When declarations are expected and the first query returned no rows, the
                        // single-number query is retried with the other template. Its row count
                        // replaces the page total.
                        if (IsBgd && pageCount == 0)
                        {
                            s = HttpHelpers.HTTPGetRequest(string.Format(GetResourceString(6362), map[GetResourceString(4818)], "", "", rnd.Next(), Id), LastNote, "https://ndad.customs.gov.cn/NDAD_TRADE_MAIN_GLOBLE/getBillTableWhiteBlack.jsp?searchType=1&gdmsGoodslstNo=", rdTime);
                            o754 = (JObject)JsonConvert.DeserializeObject(s);
                            pageCount = int.Parse(Math.Ceiling(int.Parse(o754["bodyCount"].ToString()) / 10d).ToString());
                            isHttpsGet = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A reply that is not a JSON object, or that lacks bodyCount, is logged
                        // and ends the command the same way a login failure does.
                        LogClass.logMessages(LogType.Normal, Actions.None, ex.Message, ex.StackTrace);
                        Commands.RemoveAt(0);
                        isLogin = false; login_fail = true;
                        return;
                    }

                    // The session is treated as valid only after a page parsed successfully.
                    isLogin = true; login_fail = false;
                    // bodyDatas must be a JSON array; any other shape throws into the outer catch.
                    JArray dr = (JArray)JsonConvert.DeserializeObject(o754["bodyDatas"].ToString());
                    // The list is created anew for each page, so a number is skipped only if it
                    // repeats within the same page.
                    List<string> lst = new List<string>();
                    for (int i = 0; i < dr.Count; i++)
                    {
                        JObject drr = (JObject)JsonConvert.DeserializeObject(dr[i].ToString());
                        if (!lst.Contains(drr["gdmsgoodslistno"].ToString()))
                        {
                            //计算单据数量
                            lst.Add(drr["gdmsgoodslistno"].ToString());
                            // Each new number is downloaded synchronously before the next row is
                            // read, so the whole page waits on these calls.
                            cmd_downloadReport(drr["gdmsgoodslistno"].ToString(), isHttpsGet);
                        }
                    }
                    #endregion 新增代码 2016.01.04
                }//for

                // Reached only after every page finished. It drops this command and resets the
                // error budget for the next command.
                login_fail = false;
                Commands.RemoveAt(0);
                RetryCount = 0;

                // When other commands are still queued, the summary is left for a later command,
                // and only the final one closes the batch.
                if (Commands.Count <= 0)
                {
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "");
                    GdDownloadInfo gd54 = new GdDownloadInfo();
                    gd54.GdDownInfo = DateTime.Now.ToLongTimeString() + "******下载完成。共" + downCount + "条。";
                    gd54.GdDownStatus = "";
                    RecordDownloadInfo(gd54);
                    Thread.Sleep(1000);
                    DownResult = "下载完成。";
                    DownInfo = "变更" + downBgdCount + "条；新增" + downCount + "条，共数据";
                    IsFlyDownloadResult = true;
                    IsFlyRealtimeInformation = false;

                    CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Succeed;
                    DBgdItem = TelriRix.Model.DownBgdItem.下载结束;
                    CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Succeed;
                    DownStatus = "下载成功！";
                    // The details button appears only when at least one repeated or failed item
                    // was collected, and the summary text then reports both counts.
                    if (RepeatItems.Count() == 0 && FailItems.Count() == 0)
                    {
                        IsDisplayDetailsButton = Visibility.Hidden;
                    }
                    else
                    {
                        if (isDetailNow)//如果是当前下载
                        {
                            DownInfo += "电子化报关单" + RepeatItems.Count() + "个条重复下载；"
                              + "电子化报关单" + FailItems.Count() + "个条异常数据！";
                        }
                        else//历史下载
                        {
                            DownInfo += "电子化报关单" + RepeatItems.Count() + "个条重复下载；"
                               + "电子化报关单" + FailItems.Count() + "个条异常数据！";
                        }

                        IsDisplayDetailsButton = Visibility.Visible;//显示异常和重复
                    }
                    #region 新增代码 2016.01.04 保存报关单下载的详细日志
                    // The detailed download log is saved once the batch has finished successfully.
                    SaveDownloadLog();
                    #endregion 新增代码 2016.01.04
                }
                #region 修改代码2018-12-03：捕获异常，防止进度条不消失。-start
            }
            catch (Exception e)
            {
                // Catches anything thrown outside the inner handlers, such as a failed page
                // request or a bad bodyDatas shape. Unlike those handlers, it leaves the head
                // command in Commands.
                AppLogRuleSave.LogMessages(LogType.Normal, Actions.UpDateSave, "异步加载报关单错误：", e.Message + ";" + e.StackTrace);
                // RetryCount is reset to 0 when a command completes or the batch is closed. Up to that limit an error only
                // records a progress entry tagged with DownloadTag and leaves the queue in place.
                // Past it, the queue is cleared and the batch is closed with a failure status and
                // a saved log.
                if (RetryCount <= 5)
                {
                    // Shows the failure status on the first progress entry and strips DownloadTag
                    // from its text, so only the newest entry carries the tag.
                    GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "");
                    GdDownloadInfo gd55 = new GdDownloadInfo();
                    gd55.GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(7168) + DownloadTag;
                    gd55.GdDownStatus = "";
                    RecordDownloadInfo(gd55);
                    RetryCount++;
                }
                else
                {
                    GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "");
                    GdDownloadInfo gd66 = new GdDownloadInfo();
                    gd66.GdDownInfo = DateTime.Now.ToLongTimeString() + "******加载发生错误5。";
                    gd66.GdDownStatus = "";
                    RecordDownloadInfo(gd66);

                    // Clearing the queue stops later commands from running after the error budget
                    // is spent. RetryCount is reset so the next batch starts from zero.
                    Commands.Clear();
                    RetryCount = 0;
                    Thread.Sleep(1000);

                    DownResult = "下载失败";
                    DownInfo = "变更" + downBgdCount + "条；新增" + downCount + "条，共数据";
                    IsFlyDownloadResult = true;
                    IsFlyRealtimeInformation = false;
                    IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                    CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Succeed;
                    DBgdItem = TelriRix.Model.DownBgdItem.下载结束;
                    CheckBgdStatus = TelriRix.Model.CheckBgdStatus.Error;
                    DownStatus = "下载失败！";
                    SaveDownloadLog();
                }

                #endregion 修改代码2018-12-03-end
            }
        }
    }
    #endregion
}
