using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Newtonsoft.Json;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using System.Threading;
using EvmeBex;
using DradaZo;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using ThoughtWorks.QRCode.Codec;
using DradaZo.Bgd;

namespace DradaZo.Bgd
{
    public partial class BgdDownloadHelper
    {
        /// <summary>
        /// GD文件下载
        /// </summary>
        private void RunDownloadFlow(ref Dictionary<string, string> requestDic)
        {
            // Any exception thrown below, including a failed HTTP call or JSON parse, lands in the
            // outer catch, which counts retries and ends the run once retryCount exceeds 5.
            try
            {
                string result = "";
                using (var response = HttpHelpers.CreatePostHttpResponse(baseUrl, BuildDefaultOptions(), timeoutMs, null, null, Encoding.UTF8))
                {
                    #region 请求该地址服务器得到的结果
                    result = response.GetResponseString(Encoding.UTF8);
                    #endregion
                }

                Dictionary<string, string> dic = new Dictionary<string, string>();

                // The branch taken depends only on whether the first response contains this
                // looked-up marker; otherwise the body is treated as an image-link page.
                if (result.IndexOf(LookupString(219462)) > -1)
                {
                    // Cleared before GetbgdurlHelper so the check that follows reflects only this
                    // attempt; parseSucceeded is otherwise set only after a list response parses
                    // as JSON.
                    parseSucceeded = false;
                    GetbgdurlHelper();
                    if (parseSucceeded)
                    {
                        string getToken = LookupString(219486) + ResponseFields[LookupString(219554)].Replace(LookupString(44404), LookupString(219564));
                        dic.Add(LookupString(219574), ResponseFields[LookupString(219574)].Replace(LookupString(219600), ""));
                        using (var token_response = HttpHelpers.CreatePostHttpResponse(getToken, dic, timeoutMs, null, null, Encoding.UTF8))
                        {
                            result = token_response.GetResponseString(Encoding.UTF8);
                        }
                        // If the token response has no data object, r.data throws here and the
                        // outer catch treats it as a retryable failure.
                        Response r = JsonHelper.DeserializeJsonToObject<Response>(result);
                        ResponseMessage = r.data.token;
                        ResponseData = r.data.a;
                        resultCode = r.data.b;
                        // Only this result code continues to form submission; any other code ends
                        // the run as "card not connected".
                        if (resultCode == LookupString(29904))
                        {
                            GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
                            gdDownloadInfo.time = DateTime.Now.ToLongTimeString() + LookupString(220690) + ConfigKey;
                            gdDownloadInfo.content = "";
                            RaiseLogEvent(gdDownloadInfo);
                            // When submission fails the queue is cleared and isFinished set, so no
                            // further rows are processed in this run.
                            if (!TrySubmitForm())
                            {
                                ResultRows.Clear();
                                Thread.Sleep(1000);
                                lastResult2 = RemoteResult.未连接口岸卡;
                                statusMessage2 = "请确认是否已连接本地口岸卡并重启软件后重试或联系口岸服务人员!";
                                isFinished = true;
                            }
                        }
                        else
                        {
                            ResultRows.Clear();
                            Thread.Sleep(1000);
                            lastResult2 = RemoteResult.未连接口岸卡;
                            statusMessage2 = "获取文件下载令牌失败，请确认是否已连接本地口岸卡并重启软件或联系口岸服务人员";
                            isFinished = true;
                        }
                    }
                    else
                    {
                        // Rows are cleared but isFinished stays unset here, unlike the other
                        // failure paths, so the caller decides whether to stop.
                        ResultRows.Clear();
                        GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
                        gdDownloadInfo.time = DateTime.Now.ToLongTimeString() + "从互联网获取令牌令牌信息失败!" + ConfigKey;
                        gdDownloadInfo.content = "";
                        RaiseLogEvent(gdDownloadInfo);
                    }
                }
                else
                {
                    string MyUrl = "";
                    // The URL is cut from just after the first "<img src=" to just before the
                    // second, so the page must contain at least two such tags or no request is
                    // made.
                    int startIndex = result.IndexOf("<img src=");
                    // The length check always holds once startIndex >= 0; the real guard is the
                    // second IndexOf returning -1.
                    if (startIndex >= 0 && result.Length >= startIndex + 1)
                    {
                        int endIndex = result.IndexOf("<img src=", startIndex + 1);
                        if (endIndex >= 0)
                        {
                            string jpgUrl = result.Substring(startIndex + "<img src=".Length, endIndex - startIndex - "<img src=".Length);
                            using (var jpgResponse = HttpHelpers.CreateGetHttpResponse(jpgUrl, timeoutMs, null, null))
                            {
                                result = jpgResponse.GetResponseString(Encoding.UTF8);
                            }
                            MyUrl = "http://" + (System.Configuration.ConfigurationManager.AppSettings["DataExchangeHost"] ?? "127.0.0.1") + ":8080/ETRIMP_DataExchangePlatform/GetMoveJpg?type=json";
                            using (var myResponse = HttpHelpers.CreateGetHttpResponse(MyUrl, timeoutMs, null, null))
                            {
                                result = myResponse.GetResponseString(Encoding.UTF8);
                            }
                            // Device and login lookup runs once per reset; IsDeviceChecked is
                            // cleared again only when the next two queued rows share a source_url.
                            if (!IsDeviceChecked)
                            {
                                IsDeviceChecked = true;
                                //获取登录信息
                                using (var loginResponse = HttpHelpers.CreateGetHttpResponse(string.Format(LookupString(220894), GenerateRandomToken(), ToUnixMilliseconds(DateTime.Now)), timeoutMs, null, null))
                                {
                                    result = loginResponse.GetResponseString(Encoding.UTF8);
                                    var jjres = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(result);
                                    string jjrescodes = jjres["message"].ToString();
                                    // Both the success and failure messages carry a data table to
                                    // read client codes from; any other message skips the login
                                    // request.
                                    if (jjrescodes == "查询成功" || jjrescodes == "查询失败")
                                    {
                                        DataTable dt = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(jjres["data"].ToString());
                                        // Keys are client_code values with duplicates dropped,
                                        // first org_code kept; only membership is used to choose
                                        // the login.
                                        Dictionary<string, string> companyOrg = new Dictionary<string, string>();
                                        foreach (DataRow item in dt.Rows)
                                        {
                                            if (!companyOrg.ContainsKey(item["client_code"].ToString()))
                                            {
                                                companyOrg.Add(item["client_code"].ToString(), item["org_code"].ToString());
                                            }
                                        }
                                        var myLogin = "";
                                        // The preferred key is used only when it appears among the
                                        // returned client codes; otherwise the first row is taken,
                                        // which throws if the table is empty.
                                        if (!string.IsNullOrEmpty(preferredKey))
                                        {
                                            if (companyOrg.ContainsKey(preferredKey))
                                            {
                                                myLogin = preferredKey;
                                            }
                                            else
                                            {
                                                myLogin = dt.Rows[0]["client_code"].ToString();
                                            }
                                        }
                                        else
                                        {
                                            myLogin = dt.Rows[0]["client_code"].ToString();
                                        }

                                        using (var myLogininfoRes = HttpHelpers.CreateGetHttpResponse(string.Format(LookupString(221054), GenerateRandomToken(), myLogin, ToUnixMilliseconds(DateTime.Now)), timeoutMs, null, null))
                                        {
                                            result = myLogininfoRes.GetResponseString(Encoding.UTF8);
                                        }
                                    }
                                }
                            }
                            // More than two entries means a range request using two keys;
                            // otherwise a single key is used, and each case calls a different
                            // fetch method.
                            if (requestDic.Count > 2)
                            {
                                GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
                                gdDownloadInfo.time = DateTime.Now.ToLongTimeString() + LookupString(221192) + string.Format(LookupString(221204), requestDic[LookupString(220482)], requestDic[LookupString(220498)]) + ConfigKey;
                                gdDownloadInfo.content = "";
                                RaiseLogEvent(gdDownloadInfo);
                                result = FetchAuthorizedPage(requestDic[LookupString(220482)], requestDic[LookupString(220498)]);
                            }
                            else
                            {
                                GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
                                gdDownloadInfo.time = DateTime.Now.ToLongTimeString() + LookupString(221192) + string.Format(LookupString(221244), requestDic[LookupString(220424)]) + ConfigKey;
                                gdDownloadInfo.content = "";
                                RaiseLogEvent(gdDownloadInfo);
                                result = FetchRemoteContent(requestDic[LookupString(220424)]);
                            }
                            JObject jo = null;
                            try
                            {
                                // A non-object JSON value fails the cast and is handled in the
                                // same catch as malformed text.
                                jo = (JObject)JsonConvert.DeserializeObject(result);
                            }
                            catch (Exception ex) //担心接口返回错误json字符串，造成解析错误
                            {
                                LogException(ex, "反序列化返回信息");
                                // Comparing two queued rows' source_url forces the device check to
                                // run again before the next row.
                                if (ResultRows.Count > 1 && ResultRows[0]["source_url"] == ResultRows[1]["source_url"])
                                {
                                    IsDeviceChecked = false;
                                }
                                // The failed row is dropped so the next call moves on instead of
                                // repeating it forever.
                                ResultRows.RemoveAt(0);
                                parseSucceeded = false;
                                return;
                            }
                            parseSucceeded = true;
                            String jsonEntity = string.Empty;
                            if (jo.ToString().Contains("hasMoreDatas"))
                            {
                                String status = jo["hasMoreDatas"].ToString();
                                // The encrypted payload is read from the hasMoreDatas field and
                                // decrypted with Password.
                                jsonEntity = DataDecrypt(Password, status);
                                // Missing baseEntityName marks the run failed and finished, yet
                                // the value is still stored under its path below.
                                if (!jsonEntity.Contains("baseEntityName"))
                                {
                                    ResultRows.Clear();
                                    lastResult2 = RemoteResult.失败;
                                    if ("readertimeout".Equals(jsonEntity))
                                    {
                                        statusMessage2 = "下行中间库接口超时！";
                                    }
                                    else
                                    {
                                        statusMessage2 = "下行中间库接口出错！";
                                    }
                                    isFinished = true;
                                }
                                string path = "";
                                if (requestDic.Count > 2)
                                {
                                    // The range key is built as "first..second", e.g. "A..B", so
                                    // it differs from single-key entries in BgdDictionary.
                                    path = requestDic[LookupString(220482)] + ".." + requestDic[LookupString(220498)];
                                }
                                else
                                {
                                    path = requestDic[LookupString(220424)];
                                }
                                // Dictionary.Add throws on a duplicate path; that exception goes
                                // to the outer catch and counts as a retry.
                                BgdDictionary.Add(path, jsonEntity);

                                if (ResultRows.Count > 1 && ResultRows[0]["source_url"] == ResultRows[1]["source_url"])
                                {
                                    IsDeviceChecked = false;
                                }

                                // The head row is consumed only after its data is stored; an empty
                                // queue then yields the final success summary. A consumed row resets
                                // the retry counter, so the outer catch's limit of more than 5 counts
                                // consecutive failures only.
                                ResultRows.RemoveAt(0);
                                retryCount = 0;
                                if (ResultRows.Count <= 0)
                                {
                                    GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
                                    gdDownloadInfo.time = DateTime.Now.ToLongTimeString() + "正在写入文件...";
                                    gdDownloadInfo.content = "";
                                    RaiseLogEvent(gdDownloadInfo);
                                    Thread.Sleep(1000);
                                    int susCount = 0;
                                    int faiCount = 0;
                                    // Summary counts come only from stored payloads, so rows that
                                    // failed or were skipped earlier are not counted.
                                    CountMarkers(BgdDictionary.Values.ToList(), ref susCount, ref faiCount);
                                    string hintResult = "成功获取清单数据" + susCount + "条," + "下载查验文件" + faiCount + "份";
                                    lastResult2 = RemoteResult.成功;
                                    statusMessage2 = hintResult;
                                    isFinished = true;
                                }
                            }
                            else if (jo.ToString().Contains("success"))
                            {
                                // A success field at this point means the server stopped partway;
                                // its value goes into the failure summary along with the current
                                // row's two range keys.
                                String data = jo["success"].ToString();

                                GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
                                gdDownloadInfo.time = DateTime.Now.ToLongTimeString() + "数据读取成功,开始循环请求大数据部分....";
                                gdDownloadInfo.content = "";
                                RaiseLogEvent(gdDownloadInfo);

                                Thread.Sleep(1000);
                                int susCount = 0;
                                int faiCount = 0;
                                CountMarkers(BgdDictionary.Values.ToList(), ref susCount, ref faiCount);
                                string hintResult = "成功获取清单数据" + susCount + "条," + "下载查验文件" + faiCount + "份";
                                if (FailItems.Count != 0)
                                {
                                    hintResult = hintResult + ",下载失败" + FailItems.Count + "份";
                                }
                                // ResultRows[0] is read before the queue is cleared; this path
                                // assumes at least one row remains.
                                hintResult = hintResult + LookupString(222074) + ResultRows[0][LookupString(220482)] + LookupString(222094)
                                    + ResultRows[0][LookupString(220498)] + LookupString(222102) + data + LookupString(222122);
                                ResultRows.Clear();
                                lastResult2 = RemoteResult.失败;
                                statusMessage2 = hintResult;
                                isFinished = true;
                            }
                            else if (jo.ToString().Contains(LookupString(222176)))
                            {
                                GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
                                gdDownloadInfo.time = DateTime.Now.ToLongTimeString() + LookupString(222204);
                                gdDownloadInfo.content = "";
                                RaiseLogEvent(gdDownloadInfo);

                                // This response moves on to the next row without storing anything
                                // in BgdDictionary.
                                ResultRows.RemoveAt(0);
                                retryCount = 0;
                                if (ResultRows.Count <= 0)
                                {
                                    Thread.Sleep(1000);
                                    int susCount = 0;
                                    int faiCount = 0;
                                    CountMarkers(BgdDictionary.Values.ToList(), ref susCount, ref faiCount);
                                    string hintResult = "成功获取清单数据" + susCount + "条," + "下载查验文件" + faiCount + "份";
                                    if (FailItems.Count > 0)
                                    {
                                        hintResult = hintResult + ",下载失败" + FailItems.Count + "份";
                                    }
                                    ResultRows.Clear();
                                    lastResult2 = RemoteResult.成功;
                                    statusMessage2 = hintResult;
                                    isFinished = true;
                                }
                            }
                            else
                            {
                                // An unrecognised JSON shape is logged in full and ends the run as
                                // a network error with whatever totals exist so far.
                                LogException(new Exception(jo.ToString()), "序列化返回解析错误");
                                int susCount = 0;
                                int faiCount = 0;
                                CountMarkers(BgdDictionary.Values.ToList(), ref susCount, ref faiCount);
                                string hintResult = "成功获取清单数据" + susCount + "条," +
                                                         "下载查验文件" + faiCount + "份";
                                if (FailItems.Count > 0)
                                {
                                    hintResult = hintResult + ",下载失败" + FailItems.Count + "份";
                                }
                                ResultRows.Clear();
                                lastResult2 = RemoteResult.网络异常;
                                statusMessage2 = hintResult;
                                isFinished = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex, "反序列化返回信息");
                // Values 0 through 5 retry, so up to six failures only log before the seventh ends
                // the run.
                if (retryCount <= 5)
                {
                    GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
                    gdDownloadInfo.time = DateTime.Now.ToLongTimeString() + ":尝试连接中间库服务器,请稍候..." + ConfigKey;
                    gdDownloadInfo.content = "";
                    RaiseLogEvent(gdDownloadInfo);
                    // Only the counter is incremented here; the next attempt depends on the caller
                    // invoking this method again.
                    retryCount++;
                }
                else
                {
                    GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
                    gdDownloadInfo.time = DateTime.Now.ToLongTimeString() + ":连接中间库服务器超时！";
                    gdDownloadInfo.content = "";
                    RaiseLogEvent(gdDownloadInfo);
                    ResultRows.Clear();
                    Thread.Sleep(1000);
                    lastResult2 = RemoteResult.失败;
                    int susCount = 0;
                    int faiCount = 0;
                    CountMarkers(BgdDictionary.Values.ToList(), ref susCount, ref faiCount);
                    statusMessage2 = "成功获取清单数据" + susCount + "条," +
                                                 "下载查验文件" + faiCount + "份;连接中间库服务器超时！";
                    isFinished = true;
                }
            }
        }

        /// <summary>
        /// 获取大数据接口所需参数
        /// </summary>
        private void GetbgdurlHelper()
        {
            GdDownloadInfo gdDownloadInfo = new GdDownloadInfo();
            gdDownloadInfo.time = DateTime.Now.ToLongTimeString() + LookupString(222304) + ConfigKey;
            gdDownloadInfo.content = "";
            RaiseLogEvent(gdDownloadInfo);
            string url = LookupString(222324);
            string result;
            using (var response = HttpHelpers.CreateGetHttpResponse(url, timeoutMs, null, null))
            {
                result = response.GetResponseString(Encoding.UTF8);
            }
            try
            {
                // The looked-up pattern is a format string with one placeholder filled by each
                // field name, which must also be the named capture group read from the match.
                string metaPattern = LookupString(222548);
                Regex regMeta = new Regex(string.Format(metaPattern, "userCode"));
                // A missing match gives an empty Value rather than an exception, so these fields
                // may end up empty without any error being logged.
                StatusText = regMeta.Match(result).Groups["userCode"].Value;
                regMeta = new Regex(string.Format(metaPattern, "password"));
                ErrorMessage = regMeta.Match(result).Groups["password"].Value;
                regMeta = new Regex(string.Format(metaPattern, "loginName"));
                FailureReason = regMeta.Match(result).Groups["loginName"].Value;
            }
            catch (Exception ex)
            {
                LogException(ex, "获取userCode出错");
            }
            // The page load is scheduled through a delegate and invoked right away; parseSucceeded
            // is checked by the caller after this returns.
            BrowserTask task = new BrowserTask(ScheduleDocumentLoad);
            task();
        }
    }
}
