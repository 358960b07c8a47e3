/*
 * Runs one step of the import declaration download against the customs web service and updates the
 * view-model fields the download screen binds to. A first POST checks the session. If the reply is
 * the logged-out page, it logs in through cmd_login, posts the login form action and reads the
 * paging fields. Otherwise it follows a URL cut out of the reply, optionally looks up the company
 * code once, then pages through search results for map["yiwucode"] and passes each row's listDitem
 * to the one-string cmd_downloadImportBgd. The GdDownInfoItems log, the subTaskItems queue and the
 * success/fail counters are shared across calls, and the catch block counts retries in
 * CountTimesIMG.
 */
using static ETRIMP_Common.CommonFunctions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ETRIMP_Common;
using ElraDor.Helper;
using DalraRex.Helper;
using DalraRex.Model;
using DataTable = System.Data.DataTable;
using HtmlAgilityPack;
using ETRIMP_BusinessLogic;
using TalviFen;
using ElraDor;
using System.Text;
using System.Security.Cryptography;
using Entities;
using DataAccess_CustomsDeclaration;
using Entities.MatchingDocuments;

namespace DalraRex.ViewModel
{
    //导出报关单下载界面DataContext
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        #region 【《进口》自动下载海关报关单】

        /// <summary>
        /// 【进口-下载海关关单】：提交下载进口报关单请求 <参考>cmd_DownLoad--2015-08-17
        /// </summary>
        /// <param name="map">传递参数</param>
        public void cmd_downloadImportBgd(ref Dictionary<string, string> map)
        {
            // Any exception from the requests, JSON parsing or dictionary lookups below goes to
            // the outer catch, which uses CountTimesIMG to decide between logging a retry and
            // ending the whole download.
            try
            {
                #region 【第零步：准备工作】
                // Only the outer catch's give-up branch sets this back to true, so after a call it
                // reflects just that call's outcome.
                this.isPostFailed = false;
                string url = "http://bgsj.hzpc.customs.gov.cn/WebbgsjMainAction.do";

                var values = new Dictionary<String, String>();
                values.Add("actionparam", "custservicepublic");
                values.Add("riqi1", "");
                values.Add("riqi2", "");

                string responseString = "";
                // The body is read inside the using block because the response is disposed when
                // the block ends.
                using (var response = DradaZo.HttpHelpers.CreatePostHttpResponse(url, values, GlobalSystemParam.DownBGDTimeout, null, null, Encoding.UTF8))
                {
                    responseString = DradaZo.HttpHelpers.GetResponseString(response, Encoding.UTF8);
                }
                #endregion

                // IndexOf returns -1 when the tag is absent. Any other position, including 0, is
                // taken as the logged-out page.
                if (responseString.IndexOf("<META HTTP-EQUIV=\"Pragma\" CONTENT=\"no-cache\">") > -1)//未登陆，需要重新登陆
                {
                    // Reset first so the check below is true only if cmd_login sets it. Otherwise
                    // the login-failed branch further down runs.
                    this.isSeatchSucceeded = false;
                    this.cmd_login();

                    if (this.isSeatchSucceeded)
                    {
                        // loginFormValues must already hold "action" and "isExport", or the lookup
                        // throws into the outer catch. HTML-escaped "&amp;" is turned back into
                        // "&" before the action is appended after the semicolon.
                        string urlAction = @"http://bgsj.hzpc.customs.gov.cn/WebbgsjMainAction.do;" + loginFormValues["action"].Replace("&amp;", "&");
                        // Cleared so that isExport is the only field in the second post.
                        values.Clear();
                        // Spaces are removed from the form value, e.g. " 1 " is posted as "1".
                        values.Add("isExport", loginFormValues["isExport"].Replace(" ", ""));

                        using (var response2 = DradaZo.HttpHelpers.CreatePostHttpResponse(urlAction, values, GlobalSystemParam.DownBGDTimeout, null, null, Encoding.UTF8))
                        {
                            responseString = DradaZo.HttpHelpers.GetResponseString(response2, Encoding.UTF8);
                        }
                        // If the reply has no data object, reading the fields below throws into
                        // the outer catch.
                        DalraRex.Helper.Response dataJObj = JsonHelper.DeserializeJsonToObject<Response>(responseString);
                        countPage = dataJObj.data.countPage;
                        falgCheckBGD = dataJObj.data.falgCheckBGD;
                        curPage = dataJObj.data.curPage;

                        // curPage is compared as text. Any other value, including null, takes the
                        // failure branch below.
                        if (curPage == "1") //自动下载时 只下载第一个时间段、第一页内容
                        {
                            #region 自动下载：处理子任务队列中的第一个子任务
                            // loadingTip is stripped from the first log entry before a new entry
                            // carrying loadingTip is added. The same pattern recurs before every
                            // AddGdDownInfo call.
                            GdDownInfoItems.First().DownMemo = GdDownInfoItems.First().DownMemo.Replace(loadingTip, "");
                            GdDownloadInfo loginInfo = new GdDownloadInfo();
                            loginInfo.DownMemo = DateTime.Now.ToLongTimeString() + "获取访问海关报文成功，访问海关业务单界面成功。" + loadingTip;
                            loginInfo.DownState = "";
                            AddGdDownInfo(loginInfo);
                            // doLoginPost reports success as a bool. On false, the queue is
                            // dropped and the screen is switched to the error result.
                            if (!doLoginPost())
                            {
                                GdDownInfoItems.First().DownMemo = GdDownInfoItems.First().DownMemo.Replace(loadingTip, "");
                                GdDownInfoItems.First().DownState = "失败";
                                // Clearing the queue stops any later sub-task from running after
                                // this failure.
                                subTaskItems.Clear();
                                // The one-second pause blocks the calling thread before the result
                                // fields are set.
                                System.Threading.Thread.Sleep(1000);
                                DownResult = "下载失败";
                                DownInfo = "获取访问海关报文成功，但访问海关业务单失败。";
                                IsFlyDownloadResult = true;
                                IsDisplayDetailsButton = Visibility.Hidden;
                                // The status fields are set in sequence and end with DBgdItem as
                                // 下载结束 and CheckBgdStatus as Error. The same sequence is used by
                                // the other failure paths.
                                CheckBgdStatus = CheckBgdStatus.Succeed;
                                DBgdItem = DownBgdItem.进口关单;
                                CheckBgdStatus = CheckBgdStatus.Succeed;
                                DBgdItem = DownBgdItem.下载结束;
                                CheckBgdStatus = CheckBgdStatus.Error;
                                DownStatus = "下载出错";
                                //显示重新下载按钮
                                RetryVisibility = Visibility.Visible;
                            }
                            #endregion
                        }
                        else
                        {
                            #region 自动下载：已登陆海关系统但获取报文出错（一般为服务器端不正常导致）
                            // Same end state as the doLoginPost failure above, but the entry is
                            // marked failed before loadingTip is stripped.
                            GdDownInfoItems.First().DownState = "失败";
                            GdDownInfoItems.First().DownMemo = GdDownInfoItems.First().DownMemo.Replace(loadingTip, "");
                            subTaskItems.Clear();
                            System.Threading.Thread.Sleep(1000);
                            DownResult = "下载失败";
                            DownInfo = "已登陆海关系统，但访问报文i服务端返回数据格式不匹配，访问海关业务单失败。";
                            IsFlyDownloadResult = true;
                            IsDisplayDetailsButton = Visibility.Hidden;
                            CheckBgdStatus = CheckBgdStatus.Succeed;
                            DBgdItem = DownBgdItem.进口关单;
                            CheckBgdStatus = CheckBgdStatus.Succeed;
                            DBgdItem = DownBgdItem.下载结束;
                            CheckBgdStatus = CheckBgdStatus.Error;
                            DownStatus = "下载出错";
                            //显示重新下载按钮
                            RetryVisibility = Visibility.Visible;
                            #endregion
                        }
                    }
                    else
                    {
                        #region 自动下载：无法打开海关业务界面（登录方法执行出错导致）
                        // Login failed. The queue is cleared, but no result text or status is set
                        // here.
                        subTaskItems.Clear();
                        GdDownInfoItems.First().DownMemo = GdDownInfoItems.First().DownMemo.Replace(loadingTip, "");
                        #endregion
                    }
                }
                else
                {
                    // The text between the first marker and the second marker is used as a URL.
                    // This only happens when the marker occurs twice; otherwise nothing further
                    // in this branch runs.
                    int start = responseString.IndexOf(@"登录失败次数已达");
                    // Worked example: the marker is 8 characters long. If it is found at 10 and
                    // again at 50, the substring starts at 18 with length 50 - 10 - 8 = 32, i.e.
                    // exactly the text between them.
                    if (start >= 0 && responseString.Length >= start + 1)
                    {
                        // The search starts at start + 1 so it finds the second occurrence, not
                        // the same one again.
                        int end = responseString.IndexOf(@"登录失败次数已达", start + 1);
                        if (end >= 0)
                        {
                            string retCode = responseString.Substring(start + @"登录失败次数已达".Length, end - start - @"登录失败次数已达".Length);

                            // Each body in this chain is overwritten by the next request, so only
                            // the requests themselves matter here.
                            using (var response = DradaZo.HttpHelpers.CreateGetHttpResponse(retCode, GlobalSystemParam.DownBGDTimeout, null, null))
                            {
                                responseString = DradaZo.HttpHelpers.GetResponseString(response, Encoding.UTF8);
                            }

                            url = @"http://www.hzpc.customs.gov.cn/dzsword_check.html";
                            using (var response = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                            {
                                responseString = DradaZo.HttpHelpers.GetResponseString(response, Encoding.UTF8);
                            }

                            // The URL is built from the LoginHttp prefix, a random_str() path
                            // segment and a timestamp from ConvertDateTimeToInt.
                            url = string.Format(GlobalSystemParam.LoginHttp + "index.jsp/{0}/?timestamp={1}", random_str(), ConvertDateTimeToInt(DateTime.Now));
                            using (var response = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                            {
                                responseString = DradaZo.HttpHelpers.GetResponseString(response, Encoding.UTF8);
                            }

                            // The flag is set before the request, so the company-code lookup runs
                            // at most once per instance even if it fails, unless something else
                            // resets runOnceTime_Reg.
                            if (!this.runOnceTime_Reg)
                            {
                                this.runOnceTime_Reg = true;
                                url = string.Format(GlobalSystemParam.LoginHttp + "index.jsp/{0}/?timestamp={1}", random_str(), ConvertDateTimeToInt(DateTime.Now));
                                using (var response = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                                {
                                    responseString = DradaZo.HttpHelpers.GetResponseString(response, Encoding.UTF8);
                                    LogHelper.Debug(responseString);

                                    // The reply must be a JSON object with "code" and "data" keys.
                                    // A missing key throws into the outer catch.
                                    Dictionary<string, object> result = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseString);
                                    string code = result["code"].ToString();
                                    // Only "0" and "200" count as success. Any other code skips
                                    // the lookup silently.
                                    if (code == "0" || code == "200")
                                    {
                                        DataTable HGCodeData = JsonConvert.DeserializeObject<DataTable>(result["data"].ToString());
                                        if (HGCodeData == null)
                                        {
                                            LogHelper.Debug("获取企业海关编码数据为空");
                                        }
                                        // GetHgCodeData runs on the UI dispatcher, and Wait blocks
                                        // this thread until that operation has run.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(() => GetHgCodeData(HGCodeData))).Wait();

                                        // The first row's code is the default. A non-blank
                                        // HgCpcodeSelected overrides it.
                                        string hgCpcode = HGCodeData.Rows[0]["企业注册海关编码"].ToString();
                                        if (!string.IsNullOrWhiteSpace(HgCpcodeSelected))
                                        {
                                            hgCpcode = HgCpcodeSelected;
                                        }
                                        // The format placeholders take a random_str() value, the
                                        // chosen company code and a timestamp.
                                        url = string.Format(GlobalSystemParam.LoginYCSBDataPageHttpHead, random_str(), hgCpcode, ConvertDateTimeToInt(DateTime.Now));

                                        using (var response2 = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                                        {
                                            responseString = DradaZo.HttpHelpers.GetResponseString(response2, Encoding.UTF8);
                                            LogHelper.Debug(responseString);
                                        }
                                    }
                                }
                            }

                            // Starts at 1 so the loop runs once, then is overwritten with
                            // data.count from the first reply. With a count of 3, iterations 0, 1
                            // and 2 request pages 1, 2 and 3. With a count of 0, the loop ends
                            // after the first page.
                            int downTimes = 1;

                            for (int i = 0; i < downTimes; i++)
                            {
                                #region 自动下载：加载初始化子任务队列
                                Guid obj = Guid.NewGuid();
                                // Seeding from a fresh GUID's hash gives each iteration its own
                                // seed. randomBGD.Next() fills the first placeholder of the search
                                // URL.
                                Random randomBGD = new Random(obj.GetHashCode());
                                GdDownInfoItems.First().DownMemo = GdDownInfoItems.First().DownMemo.Replace(loadingTip, "");
                                GdDownloadInfo searchInfo = new GdDownloadInfo();
                                // map must contain "yiwucode", or this throws into the outer
                                // catch.
                                searchInfo.DownMemo = DateTime.Now.ToLongTimeString() + "访问海关业务单成功，正在保存下载的关单。" + ("当前访问URL：" + map["yiwucode"]) + loadingTip;
                                searchInfo.DownState = "";
                                AddGdDownInfo(searchInfo);

                                // Placeholders in order: a random number, the yiwucode, the
                                // 1-based page number and a timestamp.
                                url = String.Format(GlobalSystemParam.YCSBQSearchHttp, randomBGD.Next(), map["yiwucode"], i + 1, ConvertDateTimeToInt(DateTime.Now));

                                using (var response = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                                {
                                    responseString = DradaZo.HttpHelpers.GetResponseString(response, Encoding.UTF8);
                                }
                                JObject jsonObj = null;
                                try
                                {
                                    // If parsing fails or data.count is missing or not numeric,
                                    // the inner catch logs the error, drops the head sub-task,
                                    // clears isSeatchSucceeded and returns without the final
                                    // summary.
                                    jsonObj = (JObject)JsonConvert.DeserializeObject(responseString);
                                    downTimes = Convert.ToInt32(JsonHelper.GetJsonValue(jsonObj, "data.count").ToString());
                                }
                                catch (Exception subex)
                                {
                                    LogHelper.BaseError("Exception on Task[竞速下载修改备案]", subex);
                                    subTaskItems.RemoveAt(0);
                                    isSeatchSucceeded = false;
                                    return;
                                }

                                // Set once a page has been parsed and its count read.
                                isSeatchSucceeded = true;

                                // data.GXDATA.row is read as an array. Each row is parsed again as
                                // an object, and its listDitem text goes to the per-declaration
                                // download overload.
                                JArray jsonArray = (JArray)JsonConvert.DeserializeObject(JsonHelper.GetJsonValue(jsonObj, "data.GXDATA.row").ToString());
                                for (int j = 0; j < jsonArray.Count; j++)
                                {
                                    JObject ditemJsonObj = (JObject)JsonConvert.DeserializeObject(jsonArray[j].ToString());
                                    cmd_downloadImportBgd(JsonHelper.GetJsonValue(ditemJsonObj, "listDitem").ToString());
                                }
                                #endregion

                                #region 自动下载：第一子任务下载完毕

                                // An empty page marks the first log entry failed and records the
                                // yiwucode once in FailImportItems. The Contains check avoids
                                // duplicates when several pages come back empty.
                                if (jsonArray.Count <= 0)
                                {
                                    GdDownInfoItems.First().DownState = "失败";

                                    // bjtj "1" files the entry under the 导入报关单 prefix. Any other
                                    // value uses the 导入订单号 prefix.
                                    if (map["bjtj"] == "1")
                                    {
                                        if (!FailImportItems.Contains("导入报关单" + map["yiwucode"]))
                                        {
                                            FailImportItems.Add("导入报关单" + map["yiwucode"]);
                                        }
                                    }
                                    else
                                    {
                                        if (!FailImportItems.Contains("导入订单号" + map["yiwucode"]))
                                        {
                                            FailImportItems.Add("导入订单号" + map["yiwucode"]);
                                        }
                                    }
                                }
                                #endregion
                            }

                            #region 自动下载：下载完毕全部关单
                            // The head sub-task is removed only after all its pages are processed.
                            // The summary runs only when this empties the queue.
                            subTaskItems.RemoveAt(0);
                            if (subTaskItems.Count <= 0)
                            {
                                GdDownInfoItems.First().DownMemo = GdDownInfoItems.First().DownMemo.Replace(loadingTip, "");
                                GdDownloadInfo finishInfo = new GdDownloadInfo();
                                // failCount and successCount are read here, but nothing in this
                                // method changes them.
                                finishInfo.DownMemo = DateTime.Now.ToLongTimeString() + "全部关单下载完毕，下载失败" + failCount + "条数据。";
                                finishInfo.DownState = "";
                                AddGdDownInfo(finishInfo);
                                System.Threading.Thread.Sleep(1000);

                                //下载完毕全部关单
                                DownResult = "下载成功";
                                // Existing result text is kept and the summary is appended after a
                                // separator.
                                if (string.IsNullOrWhiteSpace(DownInfo))
                                {
                                    DownInfo = "下载完毕，成功" + successCount + "条，失败" + failCount + "条。";
                                }
                                else
                                {
                                    DownInfo = DownInfo + "；下载完毕，成功" + successCount + "条，失败" + failCount + "条。";
                                }
                                //下载进程结束
                                CheckBgdStatus = CheckBgdStatus.Succeed;

                                // When IsFlyHl is true, the final status, text and button updates
                                // below are skipped.
                                if (!IsFlyHl)
                                {
                                    IsFlyDownloadResult = true;
                                    DBgdItem = DownBgdItem.下载结束;
                                    //下载进程结束
                                    CheckBgdStatus = CheckBgdStatus.Succeed;
                                    DownStatus = "下载结束";

                                    //显示查看下载报错确认按钮
                                    if (RepeatImportItems.Count() == 0 && FailImportItems.Count() == 0 && RepeatExportItems.Count() == 0 && FailExportItems.Count() == 0)
                                    {
                                        IsDisplayDetailsButton = Visibility.Hidden;
                                    }

                                    //前提下载成功，出现重复的进出口关单列表
                                    if (RepeatImportItems.Count() != 0 || FailImportItems.Count() != 0)
                                    {
                                        //存在重复或者下载失败关单
                                        if (isUpdateMode)
                                        {
                                            DownInfo += "下载完毕,更新" + RepeatImportItems.Count() + "条导入关单，下载失败" + FailImportItems.Count() + "条数据。";
                                        }
                                        else
                                        {
                                            DownInfo += "下载完毕,新增" + RepeatImportItems.Count() + "条导入关单，下载失败" + FailImportItems.Count() + "条数据。";
                                        }
                                        //显示查看下载报错确认按钮
                                        IsDisplayDetailsButton = Visibility.Visible;
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.BaseError("Exception on Task[竞速下载修改备案]", ex);
                // While CountTimesIMG is at most 5, the error is only logged as a retry and the
                // counter goes up, with the queue left intact. The first exception after it
                // exceeds 5 ends the download.
                if (CountTimesIMG <= 5)
                {
                    GdDownInfoItems.First().DownState = "失败";
                    GdDownInfoItems.First().DownMemo = GdDownInfoItems.First().DownMemo.Replace(loadingTip, "");
                    GdDownloadInfo retryInfo = new GdDownloadInfo();
                    retryInfo.DownMemo = DateTime.Now.ToLongTimeString() + "访问子任务队列中的子任务出错。" + loadingTip;
                    retryInfo.DownState = "";
                    AddGdDownInfo(retryInfo);
                    CountTimesIMG++;
                }
                else
                {
                    // Only this give-up branch sets isPostFailed.
                    isPostFailed = true;
                    GdDownInfoItems.First().DownState = "失败";
                    GdDownInfoItems.First().DownMemo = GdDownInfoItems.First().DownMemo.Replace(loadingTip, "");
                    GdDownloadInfo errorInfo = new GdDownloadInfo();
                    errorInfo.DownMemo = DateTime.Now.ToLongTimeString() + "访问子任务队列中的子任务出错，重试3次仍未成功。";
                    errorInfo.DownState = "";
                    AddGdDownInfo(errorInfo);

                    // Dropping all queued sub-tasks stops any further processing.
                    subTaskItems.Clear();
                    System.Threading.Thread.Sleep(1000);
                    DownResult = "下载失败";
                    // As in the success summary, existing DownInfo text is kept and the error
                    // summary is appended.
                    if (string.IsNullOrWhiteSpace(DownInfo))
                    {
                        DownInfo = "下载完毕，成功" + successCount + "条，失败" + failCount + "条，访问出错。";
                    }
                    else
                    {
                        DownInfo = DownInfo + "；下载完毕，成功" + successCount + "条，失败" + failCount + "条，访问出错。";
                    }
                    IsFlyDownloadResult = true;
                    IsDisplayDetailsButton = Visibility.Hidden;

                    //下载进程结束
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    // The status sequence here matches the other failure paths and ends as 下载结束
                    // with Error.
                    DBgdItem = DownBgdItem.进口关单;
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    DBgdItem = DownBgdItem.下载结束;
                    CheckBgdStatus = CheckBgdStatus.Error;
                    DownStatus = "下载出错";

                    //显示重新下载按钮
                    RetryVisibility = Visibility.Visible;
                    // Leaves the method after the error state is shown.
                    return;
                }
            }
        }
        #endregion
    }
}
