/*
 * Runs one step of a queued download: it takes the entry at the head of ResultRows, talks to a
 * remote endpoint and local card services over HTTP, and fetches every report GUID the services
 * list for that entry. The first POST response picks the path. If it holds the authorization
 * marker, the code goes through ScheduleDocumentLoad, ResponseFields and a JSON Response.
 * Otherwise it follows a quoted URL and then one of two local service branches chosen by the
 * entry's gate code. State carried between calls lives in fields: IsDeviceChecked gates the
 * one-time token and user fetch, parseSucceeded reports whether the last listing parsed, and
 * retryCount counts consecutive failures. The run ends when isFinished is set with lastResult2 and
 * statusMessage2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace DradaZo.Bgd
{
    public partial class BgdDownloadHelper
    {
        /// <summary>
        /// deviceInfo decides how listings are requested. With more than two entries, two values
        /// read under looked-up keys are used; otherwise only the "specificGATEOrgCode" value is
        /// used. remoteNo is passed on only to FetchReportPage in the first local branch.
        /// </summary>
        private void ProcessDownload(ref Dictionary<string, string> deviceInfo, int remoteNo)
        {
            // Every step runs inside this try, so a network error, a JSON error, a missing key or
            // an empty table all end up in the outer catch. That catch counts the failure against
            // retryCount.
            try
            {
                // tokenRes is reused for every response in turn. Each request overwrites it, so
                // each check reads only the latest body.
                string tokenRes = "";
                // The response is disposed in finally, so the connection is released even when
                // reading the body throws.
                HttpWebResponse httpWebResponse1 = HttpHelpers.CreatePostHttpResponse(baseUrl, BuildDefaultOptions(), timeoutMs, null, null, Encoding.UTF8);
                try
                {
                    tokenRes = HttpHelpers.GetResponseString(httpWebResponse1, Encoding.UTF8);
                }
                finally
                {
                    if (httpWebResponse1 != null) ((IDisposable)httpWebResponse1).Dispose();
                }
                IDictionary<string, string> param = new Dictionary<string, string>();
                // The marker text in the first response chooses the authorization path; any other
                // body is treated as carrying a quoted URL.
                if (tokenRes.IndexOf("传输授权数据") > -1)
                {
                    // parseSucceeded is cleared first so that the check below reads only what
                    // ScheduleDocumentLoad leaves in it, not a true left from an earlier listing.
                    parseSucceeded = false;
                    ScheduleDocumentLoad();
                    if (parseSucceeded)
                    {
                        // The target URL is a looked-up prefix plus one ResponseFields value with
                        // a looked-up substring replaced. A missing key in ResponseFields throws
                        // into the outer catch.
                        string url = LookupString(219486) + ResponseFields[LookupString(219554)].Replace(LookupString(44404), LookupString(219564));
                        param.Add("token", ResponseFields["token"].Replace(LookupString(219600), ""));
                        HttpWebResponse httpWebResponse2 = HttpHelpers.CreatePostHttpResponse(url, param, timeoutMs, null, null, Encoding.UTF8);
                        try
                        {
                            tokenRes = HttpHelpers.GetResponseString(httpWebResponse2, Encoding.UTF8);
                        }
                        finally
                        {
                            if (httpWebResponse2 != null) ((IDisposable)httpWebResponse2).Dispose();
                        }
                        // The reply must deserialize into Response. Its token, gateCertCardNo and
                        // controlID fields are copied into ResponseMessage, ResponseData and
                        // resultCode.
                        Response response = JsonHelper.DeserializeJsonToObject<Response>(tokenRes);

                        ResponseMessage = response.token;
                        ResponseData = response.gateCertCardNo;
                        resultCode = response.controlID;
                        // Only "-1" lets the run go on, and only if TrySubmitForm returns true; in
                        // that case nothing more happens in this call. Any other controlID ends
                        // the run with the timeout message below.
                        if (resultCode == "-1")
                        {
                            var di = new GdDownloadInfo();
                            di.SetRemark(DateTime.Now.ToLongTimeString() + "未找到当前授权信息。" + ConfigKey);
                            di.SetValue("");
                            RaiseLogEvent(di);

                            if (!TrySubmitForm())
                            {
                                // This finishing sequence, used throughout the method, empties the
                                // queue, pauses one second, records the result and status text,
                                // and sets isFinished so the run stops.
                                ResultRows.Clear();
                                System.Threading.Thread.Sleep(1000);
                                lastResult2 = RemoteResult.未连接口岸卡;
                                statusMessage2 = "用户退出";
                                isFinished = true;
                                return;
                            }
                        }
                        else
                        {
                            ResultRows.Clear();
                            System.Threading.Thread.Sleep(1000);
                            lastResult2 = RemoteResult.未连接口岸卡;
                            statusMessage2 = "连接分机服务操作超时";
                            isFinished = true;
                            return;
                        }
                    }
                    else
                    {
                        // The queue is emptied and the user is asked to connect the card, but
                        // isFinished and lastResult2 are left as they are here.
                        ResultRows.Clear();
                        GdDownloadInfo dg = new GdDownloadInfo();
                        dg.SetRemark(DateTime.Now.ToLongTimeString() + "请先连接口岸卡。" + ConfigKey);
                        dg.SetValue("");
                        RaiseLogEvent(dg);
                    }
                }
                else
                {
                    // The URL is the text between the first two double quotes of the response. For
                    // example, a body of "abc" gives i1 = 0 and i2 = 4, so Substring(1, 3) yields
                    // abc. With fewer than two quotes nothing is requested and the queue does not
                    // advance.
                    string url = "";
                    int i1 = tokenRes.IndexOf("\"");
                    if (i1 >= 0 && tokenRes.Length >= i1 + 1)
                    {
                        int i2 = tokenRes.IndexOf("\"", i1 + 1);
                        if (i2 >= 0)
                        {
                            HttpWebResponse httpWebResponse3 = HttpHelpers.CreateGetHttpResponse(tokenRes.Substring(i1 + 1, i2 - i1 - 1), timeoutMs, null, null);
                            try
                            {
                                tokenRes = HttpHelpers.GetResponseString(httpWebResponse3, Encoding.UTF8);
                            }
                            finally
                            {
                                if (httpWebResponse3 != null) ((IDisposable)httpWebResponse3).Dispose();
                            }
                            // The "specificGateOrgCode" key (mixed case) picks the local service.
                            // The default Dictionary comparer is case-sensitive, so this is a
                            // separate key from "specificGATEOrgCode" used further down, and an
                            // entry needs both.
                            if (deviceInfo["specificGateOrgCode"] == LookupString(28696))
                            {
                                url = "http://" + (System.Configuration.ConfigurationManager.AppSettings["ServerHost"] ?? "127.0.0.1") + ":29090/ws/api";
                                HttpWebResponse httpWebResponse4 = HttpHelpers.CreateGetHttpResponse(url, timeoutMs, null, null);
                                try
                                {
                                    tokenRes = HttpHelpers.GetResponseString(httpWebResponse4, Encoding.UTF8);
                                }
                                finally
                                {
                                    if (httpWebResponse4 != null) ((IDisposable)httpWebResponse4).Dispose();
                                }
                                // The token and user fetch runs only while IsDeviceChecked is
                                // false. It is set back to false when the next queued entry shares
                                // the gate code, or when an empty listing is re-queued, so that
                                // the next entry fetches again.
                                if (!IsDeviceChecked)
                                {
                                    IsDeviceChecked = true; //第一次只获取token
                                    // The request URL is a looked-up format string filled with a
                                    // fresh random token and the current Unix time in
                                    // milliseconds.
                                    HttpWebResponse httpWebResponse5 = HttpHelpers.CreateGetHttpResponse(string.Format(LookupString(220894), GenerateRandomToken(), ToUnixMilliseconds(DateTime.Now)), timeoutMs, null, null);
                                    try
                                    {
                                        tokenRes = HttpHelpers.GetResponseString(httpWebResponse5, Encoding.UTF8);
                                        Dictionary<string, Object> obs = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Object>>(tokenRes);
                                        // "success" is compared as text, either with "true" or
                                        // with a looked-up value. Any other text skips the user
                                        // selection, and the listing loop below still runs.
                                        string rs = obs["success"].ToString();
                                        if (rs == "true" || rs == LookupString(28696))
                                        {
                                            DataTable certifiInfoTmp = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(obs["data"].ToString());
                                            Dictionary<string, string> dic = new Dictionary<string, string>();
                                            // Only the first username for each BIZID is kept.
                                            // Repeated BIZIDs are skipped so that Add cannot throw
                                            // on a duplicate key.
                                            foreach (DataRow dr in certifiInfoTmp.Rows)
                                            {
                                                if (dic.ContainsKey(dr["BIZID"].ToString())) continue;
                                                dic.Add(dr["BIZID"].ToString(), dr["GUU_USERNAME"].ToString());
                                            }
                                            string users = "";
                                            // preferredKey is used only when it appears among the
                                            // returned BIZIDs; otherwise the first row's BIZID is
                                            // chosen. For example, with rows B1 and B2, a
                                            // preferredKey of B2 picks B2 and a preferredKey of B9
                                            // picks B1. An empty table makes Rows[0] throw into
                                            // the outer catch.
                                            if (!String.IsNullOrEmpty(preferredKey))
                                            {
                                                if (dic.ContainsKey(preferredKey))
                                                {
                                                    users = preferredKey;
                                                }
                                                else
                                                {
                                                    users = certifiInfoTmp.Rows[0]["BIZID"].ToString();
                                                }
                                            }
                                            else
                                            {
                                                users = certifiInfoTmp.Rows[0]["BIZID"].ToString();
                                            }
                                            // This second request sends the chosen BIZID together
                                            // with a new random token and timestamp.
                                            HttpWebResponse httpWebResponse6 = HttpHelpers.CreateGetHttpResponse(string.Format(LookupString(221054), GenerateRandomToken(), users, ToUnixMilliseconds(DateTime.Now)), timeoutMs, null, null);
                                            try
                                            {
                                                tokenRes = HttpHelpers.GetResponseString(httpWebResponse6, Encoding.UTF8);
                                            }
                                            finally
                                            {
                                                if (httpWebResponse6 != null) ((IDisposable)httpWebResponse6).Dispose();
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (httpWebResponse5 != null) ((IDisposable)httpWebResponse5).Dispose();
                                    }
                                }
                                // count starts at 1 so the loop runs at least once, and each
                                // parsed response replaces count with its "error" value. For
                                // example, if the first reply has error 3, i3 goes 1, 2, 3 and
                                // three requests are made, each given its 1-based pass number.
                                int count = 1, i3 = 0;
                                while (i3 < count)
                                {
                                    i3++;
                                    // An entry with more than two values logs and sends both
                                    // looked-up values. A smaller entry sends only its
                                    // "specificGATEOrgCode".
                                    if (deviceInfo.Count > 2)
                                    {
                                        var di = new GdDownloadInfo();
                                        di.SetRemark(DateTime.Now.ToLongTimeString() + "电子卡连接成功！" + ("授权号" + deviceInfo[LookupString(220482)] + ":" + deviceInfo[LookupString(220498)]) + ConfigKey);
                                        di.SetValue("");
                                        RaiseLogEvent(di);
                                        tokenRes = FetchWithNonce(deviceInfo[LookupString(220482)], deviceInfo[LookupString(220498)], i3);
                                    }
                                    else
                                    {
                                        var di = new GdDownloadInfo();
                                        di.SetRemark(DateTime.Now.ToLongTimeString() + "电子卡连接成功！" + ("随机抽取授权代码" + deviceInfo["specificGATEOrgCode"]) + ConfigKey);
                                        di.SetValue("");
                                        RaiseLogEvent(di);
                                        tokenRes = FetchSignedResponse(deviceInfo["specificGATEOrgCode"], i3);
                                    }
                                    //建立json字符串
                                    JObject jObject = null;
                                    // A reply that is not a JSON object, or has no integer "error"
                                    // field, ends this call. The head entry is dropped,
                                    // parseSucceeded is set to false, retryCount is left unchanged
                                    // and the run is not marked finished.
                                    try
                                    {
                                        jObject = (JObject)JsonConvert.DeserializeObject(tokenRes);
                                        count = int.Parse(jObject["error"].ToString());
                                    }
                                    catch (Exception)
                                    {
                                        // The IsDeviceChecked reset depends on whether the next
                                        // queued entry has the same "specificGateOrgCode" as the
                                        // head. On an empty queue, RemoveAt throws, and the outer
                                        // catch counts it.
                                        if (ResultRows.Count > 1 && (ResultRows[0]["specificGateOrgCode"] == ResultRows[1]["specificGateOrgCode"])) IsDeviceChecked = false;
                                        ResultRows.RemoveAt(0);
                                        parseSucceeded = false;
                                        return;
                                    }
                                    parseSucceeded = true;
                                    // The listing array sits under a looked-up key. Each element
                                    // is parsed again as an object to read its GUID, and every
                                    // GUID is passed to FetchReportPage in order.
                                    JArray jsonArray = (JArray)JsonConvert.DeserializeObject(jObject[LookupString(221286)].ToString());
                                    for (var i = 0; i < jsonArray.Count; i++)
                                    {
                                        JObject job = (JObject)(JsonConvert.DeserializeObject(jsonArray[i].ToString()));
                                        FetchReportPage(job["GUID"].ToString(), remoteNo);

                                    }
                                    // Only single-code entries with an empty listing are
                                    // re-queued. The new entry carries "-2" as its gate code and
                                    // the same "specificGATEOrgCode", and IsDeviceChecked is
                                    // cleared, so this code is tried again when the new entry
                                    // reaches the head.
                                    if (deviceInfo.Count <= 2 && jsonArray.Count == 0)
                                    {
                                        Dictionary<string, string> keyValues = new Dictionary<string, string>();
                                        keyValues.Add("specificGateOrgCode", "-2");//授权信息获取失败
                                        keyValues.Add("specificGATEOrgCode", deviceInfo["specificGATEOrgCode"]);
                                        IsDeviceChecked = false;
                                        ResultRows.Add(keyValues);
                                    }
                                    
                                }
                            }
                            else
                            {
                                // This branch has the same structure as the one above, but it uses
                                // a fixed local host, FetchSignedPage and FetchTokenResponse for
                                // listings, and FetchReport without remoteNo. It has no re-queue
                                // on an empty listing.
                                url = "http://local.barreaderhttp.sdk.com";
                                HttpWebResponse httpWebResponse7 = HttpHelpers.CreateGetHttpResponse(url, timeoutMs, null, null);
                                try
                                {
                                    tokenRes = HttpHelpers.GetResponseString(httpWebResponse7, Encoding.UTF8);
                                }
                                finally
                                {
                                    if (httpWebResponse7 != null) ((IDisposable)httpWebResponse7).Dispose();
                                }
                                if (!IsDeviceChecked)
                                {
                                    IsDeviceChecked = true; //第一次只获取token
                                    // The format string comes from its own looked-up entry, so it
                                    // is distinct from the one in the other branch.
                                    url = string.Format(LookupString(221402), GenerateRandomToken(), ToUnixMilliseconds(DateTime.Now));
                                    HttpWebResponse httpWebResponse8 = HttpHelpers.CreateGetHttpResponse(url, timeoutMs, null, null);
                                    try
                                    {
                                        tokenRes = HttpHelpers.GetResponseString(httpWebResponse8, Encoding.UTF8);
                                        Dictionary<string, Object> obs = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, Object>>(tokenRes);
                                        string rs = obs["success"].ToString();
                                        if (rs == "true" || rs == LookupString(28696))
                                        {
                                            DataTable certifiInfoTmp = Newtonsoft.Json.JsonConvert.DeserializeObject<DataTable>(obs["data"].ToString());
                                            Dictionary<string, string> dic = new Dictionary<string, string>();
                                            foreach (DataRow dr in certifiInfoTmp.Rows)
                                            {
                                                if (dic.ContainsKey(dr["BIZID"].ToString())) continue;
                                                dic.Add(dr["BIZID"].ToString(), dr["GUU_USERNAME"].ToString());
                                            }
                                            string users = "";
                                            if (!String.IsNullOrEmpty(preferredKey))
                                            {
                                                if (dic.ContainsKey(preferredKey))
                                                {
                                                    users = preferredKey;
                                                }
                                                else
                                                {
                                                    users = certifiInfoTmp.Rows[0]["BIZID"].ToString();
                                                }
                                            }
                                            else
                                            {
                                                users = certifiInfoTmp.Rows[0]["BIZID"].ToString();
                                            }
                                            // As in the other branch, the chosen BIZID is sent
                                            // with a fresh random token and the current Unix time
                                            // in milliseconds.
                                            url = string.Format(LookupString(221516), GenerateRandomToken(), users, ToUnixMilliseconds(DateTime.Now));
                                            HttpWebResponse httpWebResponse9 = HttpHelpers.CreateGetHttpResponse(url, timeoutMs, null, null);
                                            try
                                            {
                                                tokenRes = HttpHelpers.GetResponseString(httpWebResponse9, Encoding.UTF8);
                                            }
                                            finally
                                            {
                                                if (httpWebResponse9 != null) ((IDisposable)httpWebResponse9).Dispose();
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (httpWebResponse8 != null) ((IDisposable)httpWebResponse8).Dispose();
                                    }
                                }
                                // Pass counting follows the same rule as the other branch: the
                                // "error" value of each reply sets how many passes run in total.
                                int count = 1, i3 = 0;
                                while (i3 < count)
                                {
                                    i3++;
                                    if (deviceInfo.Count > 2)
                                    {
                                        var di = new GdDownloadInfo();
                                        di.SetRemark(DateTime.Now.ToLongTimeString() + "电子卡连接成功！" + ("授权号" + deviceInfo[LookupString(220482)] + ":" + deviceInfo[LookupString(220498)]) + ConfigKey);
                                        di.SetValue("");
                                        RaiseLogEvent(di);
                                        tokenRes = FetchSignedPage(deviceInfo[LookupString(220482)], deviceInfo[LookupString(220498)], i3);
                                    }
                                    else
                                    {
                                        var di = new GdDownloadInfo();
                                        di.SetRemark(DateTime.Now.ToLongTimeString() + "电子卡连接成功！" + ("随机抽取授权代码" + deviceInfo["specificGATEOrgCode"]) + ConfigKey);
                                        di.SetValue("");
                                        RaiseLogEvent(di);
                                        tokenRes = FetchTokenResponse(deviceInfo["specificGATEOrgCode"], i3);
                                    }
                                    //建立json字符串
                                    JObject jObject = null;
                                    try
                                    {
                                        jObject = (JObject)JsonConvert.DeserializeObject(tokenRes);
                                        // A reply that fails to parse drops the head entry and
                                        // returns, as in the other branch.
                                        count = int.Parse(jObject["error"].ToString());
                                    }
                                    catch (Exception)
                                    {
                                        if (ResultRows.Count > 1 && (ResultRows[0]["specificGateOrgCode"] == ResultRows[1]["specificGateOrgCode"])) IsDeviceChecked = false;
                                        ResultRows.RemoveAt(0);
                                        parseSucceeded = false;
                                        return;
                                    }
                                    parseSucceeded = true;
                                    // Each GUID from the array under this branch's looked-up key
                                    // is fetched through FetchReport.
                                    JArray jsonArray = (JArray)JsonConvert.DeserializeObject(jObject[LookupString(221654)].ToString());
                                    for (var i = 0; i < jsonArray.Count; i++)
                                    {
                                        JObject job = (JObject)(JsonConvert.DeserializeObject(jsonArray[i].ToString()));
                                        FetchReport(job["GUID"].ToString());

                                    }
                                }
                            }
                            // Reached after either local branch finishes its listings. For
                            // example, with a queue of [A, A, B] the first two codes match, so
                            // IsDeviceChecked is cleared; A is removed, leaving [A, B].
                            if (ResultRows.Count > 1 && (ResultRows[0]["specificGateOrgCode"] == ResultRows[1]["specificGateOrgCode"])) IsDeviceChecked = false;
                            ResultRows.RemoveAt(0);
                            // A finished entry is the only progress, so the retry counter of the
                            // outer catch starts over here.
                            retryCount = 0;
                            // An empty queue means every entry was handled, so the run ends as a
                            // success. The status text includes the BgdDictionary count.
                            if (ResultRows.Count <= 0)
                            {
                                var di = new GdDownloadInfo();
                                di.SetRemark(DateTime.Now.ToLongTimeString() + "本地单证无需更新,已是最新。");
                                di.SetValue("");
                                RaiseLogEvent(di);
                                System.Threading.Thread.Sleep(1000);
                                lastResult2 = RemoteResult.成功;
                                statusMessage2 = LookupString(221704) + BgdDictionary.Count + "条记录需要更新。";
                                isFinished = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged under a looked-up caption before the counter decides
                // whether to go on.
                LogException(ex, LookupString(221732));
                // Values 0 through 5 only log and increment, so six failures are absorbed and the
                // seventh ends the run as failed. Only a finished entry above sets the counter back to 0.
                if (retryCount <= 5)
                {
                    var di = new GdDownloadInfo();
                    di.SetRemark(DateTime.Now.ToLongTimeString() + "正在建立连接，请稍后" + ConfigKey);
                    di.SetValue("");
                    RaiseLogEvent(di);
                    retryCount++;
                }
                else
                {
                    // Past the limit, the queue is emptied and the run ends as failed, with the
                    // BgdDictionary count in the status text.
                    var di = new GdDownloadInfo();
                    di.SetRemark(DateTime.Now.ToLongTimeString() + "下载超时…… ");
                    di.SetValue("");
                    RaiseLogEvent(di);
                    ResultRows.Clear();
                    System.Threading.Thread.Sleep(1000);
                    lastResult2 = RemoteResult.失败;
                    statusMessage2 = LookupString(221704) + BgdDictionary.Count + LookupString(221788);
                    isFinished = true;
                }

            }
            // Every path leaves through here or through an earlier return. Whether another step
            // runs is decided by the caller from isFinished and ResultRows.
            return;
        }
    }
}
