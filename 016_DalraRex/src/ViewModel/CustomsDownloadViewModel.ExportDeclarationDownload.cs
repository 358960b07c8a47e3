/*
 * Runs one pass of a queued customs-declaration download for the entry described by map, on a
 * background thread. It first asks for the agency task page. A permission message sends it into
 * cmd_login and a proxied login query, which ends the pass. Otherwise it may set up the customs
 * session once, then pages through either the new-style or the older declaration query and hands
 * each returned row to a detail-download method. Contracts whose query returns no rows are
 * requeued into GdDownList or RepeatDownList under another ImportType. Progress appears as
 * GdDownloadInfo entries, and the flags HasFlyLogin, HasEmapssave and TimeOutRetryTimes carry
 * state from one call to the next, with a summary written once the queue is empty.
 */
using static ETRIMP_Common.CommonFunctions;
using DalraRex.Helper;
using DalraRex.Model;
using WelveLio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Runtime.CompilerServices;
using ETRIMP_BusinessLogic;
using TalviFen;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElraDor.Helper;
using Entities.YCSBEntities;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;
using System.Windows.Threading;
using MahApps.Metro.Controls.Dialogs;
namespace DalraRex.ViewModel
{
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        /// <summary>
        /// Handles the declaration described by map, which must hold the keys ImportType,
        /// ContractNo and DownFrom; a missing key throws KeyNotFoundException into the outer catch.
        /// cardType goes out as the action parameter of the new-style query and selects how each
        /// row's status text is built. NoInlining keeps this method as its own frame, so it shows
        /// by name in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void cmd_downloadExportBgd(ref Dictionary<string, string> map, int cardType)
        {
            try
            {
                // Cleared at the start of every pass; only the outer catch sets it to true again,
                // once the retry counter is used up.
                IfLoginWithErr = false;
                // The answer to this first request decides the whole pass: a permission message
                // diverts to login, and any other page is scanned for its record-count marker.
                string url = StaticSourceFile.URL + "FlylogAction.do?method=downloadAgencyTask";
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("Action-Type", "ok");
                parameters.Add("action", "agency");
                parameters.Add("queryType", "carryout");

                // html is reused for every response below, so each read replaces the previous
                // body.
                string html = "";
                // The using block disposes the response as soon as its body has been read into
                // html; every request below follows the same pattern.
                using (var m_Response = DradaZo.HttpHelpers.CreatePostHttpResponse(url, parameters, GlobalSystemParam.DownBGDTimeout, null, null, System.Text.Encoding.UTF8))
                {
                    html = DradaZo.HttpHelpers.GetResponseString(m_Response, System.Text.Encoding.UTF8);
                }
                // The server sends this message (no confirmation permission) instead of the task
                // page when the session lacks the right, so the code logs in again rather than
                // parsing the page.
                if (html.IndexOf("您没有确权权限") > -1)
                {
                    // Cleared before cmd_login, so a true value afterwards can only come from the
                    // login call.
                    HasFlyLogin = false;
                    this.cmd_login();
                    if (HasFlyLogin)
                    {
                        // The login URL and the consume-type value both come from dicFlyLoginUrl
                        // and are escaped before going into the proxy query and the form data; a
                        // missing key there throws into the outer catch.
                        url = StaticSourceFile.URL + "FlyProxy.jsp?url=" + Uri.EscapeDataString(dicFlyLoginUrl["login_url"]);
                        parameters.Clear();
                        parameters.Add("params_comsume_type", Uri.EscapeDataString(dicFlyLoginUrl["params_comsume_type"]));
                        using (var m_Response = DradaZo.HttpHelpers.CreatePostHttpResponse(url, parameters, GlobalSystemParam.DownBGDTimeout, null, null, System.Text.Encoding.UTF8))
                        {
                            html = DradaZo.HttpHelpers.GetResponseString(m_Response, System.Text.Encoding.UTF8);
                        }
                        // The proxy answer is JSON mapped onto Response, and result, info and
                        // total are copied into view-model properties. Total is tested as a
                        // string, so only the text "0" selects the no-record path.
                        Response r1 = JsonHelper.DeserializeJsonToObject<Response>(html);
                        this.Result = r1.result;
                        this.Info = r1.info;
                        this.Total = r1.total;


                        // With zero records, an entry marked 无关单 (no declaration) is added and
                        // doLoginPost is tried. When that succeeds the pass ends here with the
                        // queue untouched; only a failed login closes the run.
                        if (Total == "0")
                        {//无记录
                            //添加下载结果             
                            GdDownInfoItems.First().DateTimeDisplay = GdDownInfoItems.First().DateTimeDisplay.Replace(DownloadingMark, "");
                            // The previous first entry has just had DownloadingMark stripped, and
                            // this new entry carries it, so only the newest line shows as in
                            // progress.
                            GdDownloadInfo gdDownInfo = new GdDownloadInfo();
                            gdDownInfo.DateTimeDisplay = DateTime.Now.ToLongTimeString() +  " 【无关单】" + DownloadingMark;
                            gdDownInfo.DownMessageSuplement = "";
                            AddGdDownInfo(gdDownInfo);
                            //读取查询登录参数
                            if (!doLoginPost())//登录失败
                            {
                                // Failure ending: the queue is emptied so nothing more is
                                // processed. After a one-second pause the status properties are
                                // written in a fixed order that ends with CheckBgdStatus Error,
                                // DBgdItem 下载结束 and the retry button visible.
                                GdDownInfoItems.First().DateTimeDisplay = GdDownInfoItems.First().DateTimeDisplay.Replace(DownloadingMark, "");
                                GdDownInfoItems.First().DownMessageSuplement = "【失败】";
                                GdDownList.Clear();
                                System.Threading.Thread.Sleep(1000);
                                this.DownResult = ResultsText;
                                // Both counts are reported as zero because no entry was handled in
                                // this pass.
                                this.DownInfo = "  - 进口关单下载完成已下载0份，申请失败0份";
                                this.IsFlyDownloadResult = true;
                                this.IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                                this.CheckBgdStatus = CheckBgdStatus.Succeed;
                                this.DBgdItem = DownBgdItem.进口关单;
                                this.CheckBgdStatus = CheckBgdStatus.Succeed;
                                this.DBgdItem = DownBgdItem.下载结束;
                                this.CheckBgdStatus = CheckBgdStatus.Error;
                                this.DownStatus ="关单下载结束!";
                                this.RetryVisibility = System.Windows.Visibility.Visible;
                            }
                        }
                        else
                        {
                            //添加下载结果 
                            GdDownInfoItems.First().DownMessageSuplement = "【失败】";
                            // Same failure ending as the login-failure case, used when the proxy
                            // reports a non-zero total. Its DownInfo text also suggests running
                            // 更新报关文件.
                            GdDownInfoItems.First().DateTimeDisplay = GdDownInfoItems.First().DateTimeDisplay.Replace(DownloadingMark, "");
                            GdDownList.Clear();
                            System.Threading.Thread.Sleep(1000);
                            this.DownResult = ResultsText;
                            this.DownInfo = "  - 进口关单下载完成已下载0份，申请失败0份（近期关单可能未下载，可尝试【更新报关文件】）";
                            this.IsFlyDownloadResult = true;
                            this.IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                            this.CheckBgdStatus = CheckBgdStatus.Succeed;
                            this.DBgdItem = DownBgdItem.进口关单;
                            this.CheckBgdStatus = CheckBgdStatus.Succeed;
                            this.DBgdItem = DownBgdItem.下载结束;
                            this.CheckBgdStatus = CheckBgdStatus.Error;
                            this.DownStatus = "关单下载结束!";
                            this.RetryVisibility = System.Windows.Visibility.Visible;
                        }
                    }
                    else
                    {
                        // cmd_login did not set HasFlyLogin, so the whole queue is dropped and
                        // only the in-progress mark is removed. No summary or status change is
                        // written.
                        GdDownList.Clear();
                        GdDownInfoItems.First().DateTimeDisplay = GdDownInfoItems.First().DateTimeDisplay.Replace(DownloadingMark, "");
                    }
                }
                else
                {
                    // The marker is searched for twice. The second search starts one character
                    // past the first hit, and the text from just after the first hit up to the
                    // second hit becomes the address of a GET request. If the marker appears fewer
                    // than two times, nothing in this branch runs and the pass ends with the queue
                    // as it was.
                    int totalIndex = html.IndexOf("共有 <span class=\"blue\">");
                    if (totalIndex >= 0 && html.Length >= totalIndex + 1)
                    {
                        int separatorIndex = html.IndexOf("共有 <span class=\"blue\">", totalIndex + 1);
                        if (separatorIndex >= 0)
                        {
                            using (var m_Response = DradaZo.HttpHelpers.CreateGetHttpResponse(html.Substring(totalIndex + 1, separatorIndex - totalIndex - 1), GlobalSystemParam.DownBGDTimeout, null, null))
                            {
                                html = DradaZo.HttpHelpers.GetResponseString(m_Response, System.Text.Encoding.UTF8);
                            }

                            // ImportType "1" uses the new-style query (loadHgCodo,
                            // flyNewQueryGdInfoUrl, rows keyed by baoguancode). Any other value,
                            // including the "3" this method requeues, takes the older query in the
                            // else branch.
                            if (StringHelper.Equals(map["ImportType"], "1"))
                            {
                                url = StaticSourceFile.URL + "invengtoryCustdecAction.do?method=loadHgCodo";
                                using (var m_Response = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                                {
                                    html = DradaZo.HttpHelpers.GetResponseString(m_Response, System.Text.Encoding.UTF8);
                                }
                                // HasEmapssave records that the customs session exchange has been
                                // done. It is set before the requests, so it stays true even if
                                // they throw. It is cleared again only where an entry is requeued
                                // or the next queued entry shares this ImportType.
                                if (!HasEmapssave)
                                {
                                    HasEmapssave = true;

                                    // The login endpoint returns a JSON object, and baoguanStatus
                                    // must be present or the indexer throws into the outer catch.
                                    // Only Y or y leads to choosing a customs unit; any other
                                    // value leaves the exchange at this single request.
                                    using (var m_Response = DradaZo.HttpHelpers.CreateGetHttpResponse(StaticSourceFile.customLogInURL + "?ts=" + random_str() + "&timestamp=" + ConvertDateTimeToInt(DateTime.Now), GlobalSystemParam.DownBGDTimeout, null, null))
                                    {
                                        html = DradaZo.HttpHelpers.GetResponseString(m_Response, System.Text.Encoding.UTF8);
                                        Dictionary<string, Object> dic_json = JsonConvert.DeserializeObject<Dictionary<string, Object>>(html);

                                        string baoguanStatus = dic_json["baoguanStatus"].ToString();
                                        if (StringHelper.Equals(baoguanStatus, "Y") || StringHelper.Equals(baoguanStatus, "y"))
                                        {
                                            // hgCode holds a JSON array as text, deserialized into
                                            // a DataTable whose rows carry the unit codes in
                                            // column A080.
                                            DataTable hgCodeData = JsonConvert.DeserializeObject<DataTable>(dic_json["hgCode"].ToString());
                                            // The Wait blocks this background thread until the
                                            // dispatcher has run the delegate: GetHgCodeData offers
                                            // the codes in WPF_HGCodeSelection (modal when more than
                                            // one), so the choice is made before the wait ends.
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                GetHgCodeData(hgCodeData);
                                            })).Wait();
                                            // Row 0 gives the default code, so hgCodeData needs at
                                            // least one row; an empty table throws into the outer
                                            // catch. A non-empty HgCpcodeSelected replaces the
                                            // default.
                                            string haiGuanDanWei = hgCodeData.Rows[0]["A080"].ToString();
                                            if (!StringHelper.IsNullOrEmpty(HgCpcodeSelected))
                                            {
                                                haiGuanDanWei = HgCpcodeSelected;
                                            }
                                            // The chosen code is sent to custompostInURL as
                                            // chooseCode, along with a random ts value and the
                                            // current timestamp from ConvertDateTimeToInt.
                                            using (var m_Response1 = DradaZo.HttpHelpers.CreateGetHttpResponse(StaticSourceFile.custompostInURL + "?ts=" + random_str() + "&chooseCode=" + haiGuanDanWei + "&timestamp=" + ConvertDateTimeToInt(DateTime.Now), GlobalSystemParam.DownBGDTimeout, null, null))
                                            {
                                                html = DradaZo.HttpHelpers.GetResponseString(m_Response1, System.Text.Encoding.UTF8);
                                            }
                                        }                                        
                                    }
                                }

                                // pages starts at 1, so the loop always runs once, and each
                                // response resets pages from totalpages. Example: totalpages 3
                                // fetches pageNo 1, 2 and 3; totalpages 0 or 1 stops after the
                                // first page.
                                int pages = 1; int pageNums = 0; Random ran;
                                while (pageNums < pages)
                                {
                                    pageNums++;
                                    Guid ran_guid = System.Guid.NewGuid();
                                    // A Random seeded from a new GUID's hash gives each page
                                    // request its own _tm value.
                                    ran = new Random(ran_guid.GetHashCode());
                                    // GdDownInfoItems must not be empty, since First throws
                                    // InvalidOperationException on an empty sequence; the new
                                    // entry names the ContractNo being queried.
                                    this.GdDownInfoItems.First().DateTimeDisplay = this.GdDownInfoItems.First().DateTimeDisplay.Replace(DownloadingMark, "");
                                    GdDownloadInfo gdDownInfo = new GdDownloadInfo();
                                    gdDownInfo.DateTimeDisplay = DateTime.Now.ToLongTimeString() + "    【开始查询第" + map["ContractNo"] + "份关单】" + DownloadingMark;
                                    gdDownInfo.DownMessageSuplement = "";
                                    AddGdDownInfo(gdDownInfo);
                                    // Query parameters: action carries cardType, pageNo the
                                    // current page and serialno the ContractNo; sortOrder is fixed
                                    // at 0, and a random _tm and a timestamp are added.
                                    using (var m_Response = DradaZo.HttpHelpers.CreateGetHttpResponse(StaticSourceFile.flyNewQueryGdInfoUrl + "?action=" + cardType + "&_tm=" + ran.NextDouble() + "&pageNo=" + pageNums + "&sortOrder=0&serialno=" + map["ContractNo"] + "&timestamp=" + ConvertDateTimeToInt(DateTime.Now), GlobalSystemParam.DownBGDTimeout, null, null))
                                    {
                                        html = DradaZo.HttpHelpers.GetResponseString(m_Response,Encoding.UTF8);
                                    }
                                    JObject jo = null;
                                    try
                                    {
                                        // A non-JSON body, or one whose totalpages is missing or
                                        // not numeric, throws here and goes to the inner catch
                                        // rather than the outer retry logic.
                                        jo = (JObject)JsonConvert.DeserializeObject(html);
                                        pages = Int32.Parse(jo["totalpages"].ToString()); 
                                    }
                                    catch (Exception e)
                                    {
                                        // The entry is abandoned rather than retried. HasEmapssave
                                        // is cleared when the next queued entry has the same
                                        // ImportType, the head is removed, HasFlyLogin is cleared,
                                        // and the method returns, skipping the end-of-queue
                                        // summary even when the queue is now empty.
                                        LogHelper.Error(e.Message);
                                        if (GdDownList.Count > 1 && GdDownList[0]["ImportType"] == GdDownList[1]["ImportType"])
                                        {
                                            HasEmapssave = false;
                                        }                                        
                                        GdDownList.RemoveAt(0);
                                        HasFlyLogin = false;
                                        return;
                                    }
                                    // Reaching this line means the query gave valid paging JSON,
                                    // so the login is marked as live.
                                    HasFlyLogin = true;
                                    // rows must be a JSON array. Anything else fails the cast and,
                                    // being outside the inner try, goes to the outer catch, where
                                    // the entry stays at the head of the queue.
                                    JArray ja = (JArray)JsonConvert.DeserializeObject(jo["rows"].ToString());
                                    for (int i = 0; i < ja.Count; i++)
                                    {
                                        // Each row is parsed on its own. A missing temp_1, temp_2
                                        // or baoguancode field throws into the outer catch and
                                        // skips the rest of the page.
                                        JObject jobj = (JObject)JsonConvert.DeserializeObject(ja[i].ToString());
                                        string statusDesc = "";
                                        // For cardType 1 the status joins three inspection labels,
                                        // and each unknown code adds an empty string. Example:
                                        // temp_1 TS2, temp_2 CQ and temp_3 XX give
                                        // 查符(货物标识核查和外观核查)查缉.
                                        if (cardType == 1)
                                        {
                                            string temp_1 = jobj["temp_1"].ToString();
                                            string temp_2 = jobj["temp_2"].ToString();
                                            string temp_3 = jobj["temp_3"].ToString();
                                            if (temp_1 == "TS1")
                                            {
                                                temp_1 = "查随(随附单据核查)";
                                            }
                                            else if (temp_1 == "TS2")
                                            {
                                                temp_1 = "查符(货物标识核查和外观核查)";
                                            }
                                            else if (temp_1 == "TS3")
                                            {
                                                temp_1 = "单证复核";
                                            }
                                            else
                                            {
                                                temp_1 = "";
                                            }
                                            // temp_2 and temp_3 share one code table: CQ, CS and
                                            // CF.
                                            if (temp_2 == "CQ")
                                            {
                                                temp_2 = "查缉";
                                            }
                                            else if (temp_2 == "CS")
                                            {
                                                temp_2 = "查私";
                                            }
                                            else if (temp_2 == "CF")
                                            {
                                                temp_2 = "查赋";
                                            }
                                            else
                                            {
                                                temp_2 = "";
                                            }
                                            if (temp_3 == "CQ")
                                            {
                                                temp_3 = "查缉";
                                            }
                                            else if (temp_3 == "CS")
                                            {
                                                temp_3 = "查私";
                                            }
                                            else if (temp_3 == "CF")
                                            {
                                                temp_3 = "查赋";
                                            }
                                            else
                                            {
                                                temp_3 = "";
                                            }
                                            statusDesc = temp_1 + temp_2 + temp_3;
                                        }
                                        else
                                        {
                                            // For other card types, temp_1 is the declaration
                                            // status and temp_2 says whether execution has
                                            // finished (Y or N).
                                            string declStatus = jobj["temp_1"].ToString();
                                            string decStatusIsExe = jobj["temp_2"].ToString();
                                            // Mapping: 7 gives 放行, 9 gives 报关中 and 10 gives 处理中.
                                            // Codes 8 and 3 give 放行 when temp_2 is Y and 查验
                                            // otherwise. Any other code, such as 5, leaves
                                            // statusDesc empty. Example: temp_1 8 with temp_2 N
                                            // yields 查验.
                                            if (declStatus == "7")
                                            {//查验/放行
                                                statusDesc = "放行";
                                            }
                                            else if (declStatus == "9")
                                            {//报关中
                                                statusDesc = "报关中";
                                            }
                                            else if (declStatus != "8" && declStatus != "3")
                                            {//申请中
                                                if (declStatus == "10")
                                                {//处理中
                                                    statusDesc = "处理中";
                                                }
                                            }
                                            else
                                            {
                                                if (decStatusIsExe == "Y")
                                                {//是否执行完成  Y-是 N-否
                                                    statusDesc = "放行";
                                                }
                                                else
                                                {
                                                    statusDesc = "查验";
                                                }
                                            }
                                        }
                                        // Each row's detail download finishes before the next row
                                        // starts. It gets the declaration code, the card type and
                                        // the status text built above.
                                        cmd_downloadExportBgdDetail(jobj["baoguancode"].ToString(), cardType, statusDesc);
                                    }
                                    // An empty page requeues the contract into GdDownList with
                                    // ImportType 3, which a later pass sends to the older query
                                    // branch. The 失败 mark is shown only when DownFrom is not
                                    // exportdown. The entry is appended behind the current head,
                                    // so removing the head below leaves it queued. The check runs
                                    // per page, so an empty later page also requeues.
                                    if (ja.Count <= 0)
                                    {
                                        if (!StringHelper.Equals("exportdown", map["DownFrom"]))
                                        {
                                            this.GdDownInfoItems.First().DownMessageSuplement = "【失败】";
                                        }
                                        Dictionary<string, string> repaet = new Dictionary<string, string>();
                                        repaet["ImportType"] = "3";
                                        repaet["ContractNo"] = map["ContractNo"];
                                        repaet["DownFrom"] = map["DownFrom"]; 
                                        // Clearing the flag makes the requeued entry's pass repeat
                                        // the customs session exchange.
                                        this.HasEmapssave = false;
                                        GdDownList.Add(repaet);
                                    }
                                }
                            }
                            else
                            {
                                // Older query path: hp12TwoLogin is requested first, then the
                                // one-time customs session exchange follows as in the ImportType 1
                                // branch.
                                url = StaticSourceFile.URL + "flylogAction.do?method=hp12TwoLogin";
                                using (var m_Response = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                                {
                                    html = DradaZo.HttpHelpers.GetResponseString(m_Response, System.Text.Encoding.UTF8);
                                }
                                if (!HasEmapssave)
                                {
                                    HasEmapssave = true;
                                    url = StaticSourceFile.customLogInURL + "?ts=" + random_str() + "&timestamp=" + ConvertDateTimeToInt(DateTime.Now);
                                    using (var m_Response = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                                    {
                                        html = DradaZo.HttpHelpers.GetResponseString(m_Response, System.Text.Encoding.UTF8);
                                        Dictionary<string, Object> dic_json = JsonConvert.DeserializeObject<Dictionary<string, Object>>(html);

                                        // As in the other branch, Y or y requires an hgCode table
                                        // with at least one row. Any other status stops after the
                                        // login request.
                                        string baoguanStatus = dic_json["baoguanStatus"].ToString();
                                        if (StringHelper.Equals(baoguanStatus, "Y") || StringHelper.Equals(baoguanStatus, "y"))
                                        {
                                            DataTable hgCodeData = JsonConvert.DeserializeObject<DataTable>(dic_json["hgCode"].ToString());
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                GetHgCodeData(hgCodeData);
                                            })).Wait();
                                            string haiGuanDanWei = hgCodeData.Rows[0]["A080"].ToString();
                                            if (!StringHelper.IsNullOrEmpty(HgCpcodeSelected))
                                            {
                                                haiGuanDanWei = HgCpcodeSelected;
                                            }
                                            url = StaticSourceFile.custompostInURL + "?ts=" + random_str() + "&chooseCode=" + haiGuanDanWei + "&timestamp=" + ConvertDateTimeToInt(DateTime.Now);
                                            using (var m_Response1 = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                                            {
                                                html = DradaZo.HttpHelpers.GetResponseString(m_Response1, System.Text.Encoding.UTF8);
                                            }
                                        }
                                    } 
                                }
                                // Paging works as in the new-style branch, but pages are fixed at
                                // 50 rows and the contract goes in orderNo.
                                int pages = 1; int pageNums = 0; Random ran;
                                while (pageNums < pages)
                                {
                                    pageNums++;
                                    Guid ran_guid = System.Guid.NewGuid();
                                    ran = new Random(ran_guid.GetHashCode());
                                    this.GdDownInfoItems.First().DateTimeDisplay = this.GdDownInfoItems.First().DateTimeDisplay.Replace(DownloadingMark, "");
                                    GdDownloadInfo gdDownInfo = new GdDownloadInfo();
                                    gdDownInfo.DateTimeDisplay = DateTime.Now.ToLongTimeString() + "    【开始查询第" + map["ContractNo"] + "份关单】" + DownloadingMark;
                                    gdDownInfo.DownMessageSuplement = "";
                                    AddGdDownInfo(gdDownInfo);
                                    url = StaticSourceFile.flyQueryGdInfoUrl + "?param=" + ran.NextDouble() + "&page=" + pageNums + "&pageSize=50&orderNo=" + map["ContractNo"] + "&timestamp=" + ConvertDateTimeToInt(DateTime.Now);
                                    using (var m_Response = DradaZo.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null))
                                    {
                                        html = DradaZo.HttpHelpers.GetResponseString(m_Response, System.Text.Encoding.UTF8);
                                    }
                                    JObject jo = null;
                                    try
                                    {
                                        jo = (JObject)JsonConvert.DeserializeObject(html);
                                        pages = Int32.Parse(jo["totalpages"].ToString());
                                    }
                                    catch (Exception e)
                                    {
                                        // As in the new-style branch, a bad page response abandons
                                        // the entry and returns before the summary.
                                        LogHelper.Error(e.Message);
                                        if (GdDownList.Count > 1 && GdDownList[0]["ImportType"] == GdDownList[1]["ImportType"])
                                        {
                                            HasEmapssave = false;
                                        }
                                        GdDownList.RemoveAt(0);
                                        HasFlyLogin = false;
                                        return;
                                    }
                                    HasFlyLogin = true;
                                    JArray ja = (JArray)JsonConvert.DeserializeObject(jo["rows"].ToString());
                                    for (int i = 0; i < ja.Count; i++)
                                    {
                                        JObject jobj = (JObject)JsonConvert.DeserializeObject(ja[i].ToString());
                                        // Only entrynum2 is passed to the older detail download;
                                        // no status text is built in this branch.
                                        cmd_downloadOldExportBgdDetail(jobj["entrynum2"].ToString());
                                    }
                                    // On an empty page with DownFrom exportdown, the contract goes
                                    // to RepeatDownList with ImportType 1, the new-style query
                                    // value, instead of back into GdDownList. Otherwise it is
                                    // marked 失败 and recorded in FailExportItems as 第 plus the
                                    // ContractNo.
                                    if (ja.Count <= 0)
                                    {
                                        if (map["DownFrom"] == "exportdown")
                                        {
                                            Dictionary<string, string> repaet = new Dictionary<string, string>();
                                            repaet["ImportType"] = "1";
                                            repaet["ContractNo"] = map["ContractNo"];
                                            repaet["DownFrom"] = map["DownFrom"];
                                            this.HasEmapssave = false;
                                            RepeatDownList.Add(repaet);
                                        }
                                        else
                                        {
                                            this.GdDownInfoItems.First().DownMessageSuplement = "【失败】";
                                            // The Contains check keeps FailExportItems free of
                                            // duplicates when the same contract comes back empty
                                            // more than once.
                                            if (!FailExportItems.Contains("第" + map["ContractNo"]))
                                            {
                                                FailExportItems.Add("第" + map["ContractNo"]);
                                            }
                                        }
                                    }
                                }
                            }
                            // Normal completion removes the head entry. If the next entry has the
                            // same ImportType, HasEmapssave is cleared so that entry's pass redoes
                            // the session exchange; with a different ImportType the flag keeps its
                            // value.
                            if (GdDownList.Count > 1 && GdDownList[0]["ImportType"] == GdDownList[1]["ImportType"])
                            {
                                HasEmapssave = false;
                            }
                            GdDownList.RemoveAt(0);

                            //判断最后一次的下载是否执行完毕
                            if (GdDownList.Count <= 0)
                            {
                                // Runs only when this pass emptied the queue. A closing line is
                                // added, and after a one-second pause DownResult and DownInfo
                                // report successCount and failCount.
                                GdDownInfoItems.First().DateTimeDisplay = this.GdDownInfoItems.First().DateTimeDisplay.Replace(DownloadingMark, "");
                                GdDownloadInfo gdDownInfo = new GdDownloadInfo();
                                // failCount here is the running total of failed applications, not
                                // the number of items left in the queue.
                                gdDownInfo.DateTimeDisplay = DateTime.Now.ToLongTimeString() + " " + "还有" + failCount + "份关单未下载成功，放弃";
                                gdDownInfo.DownMessageSuplement = "";
                                AddGdDownInfo(gdDownInfo);
                                System.Threading.Thread.Sleep(1000);
                                this.CheckBgdStatus = CheckBgdStatus.Succeed;
                                this.DBgdItem = DownBgdItem.进口关单;
                                this.CheckBgdStatus = CheckBgdStatus.Proceed;
                                this.DownResult = "下载完成";
                                this.DownInfo = "  - 进口关单下载完成已下载" + successCount + "份，申请失败" + failCount + "份";
                                // When RepeatExportItems and FailExportItems are both empty, the
                                // details button is collapsed. Otherwise a remark with both counts
                                // is appended, worded slightly differently when hasCDownWithGood
                                // is true, and the button is shown. Example: 2 repeat items and 1
                                // fail item give 第2份 and 第1份 in the remark.
                                if (RepeatExportItems.Count() == 0 && FailExportItems.Count() == 0)
                                {
                                    this.IsDisplayDetailsButton = System.Windows.Visibility.Collapsed;
                                }
                                else
                                {
                                    if (hasCDownWithGood)
                                    {
                                        this.DownInfo = this.DownInfo + "\r\n备注：第" + RepeatExportItems.Count() + "份关单当前完全没有数据需再次下载，第" + FailExportItems.Count() + "份关单当前没有仓帐可以关联";
                                    }
                                    else
                                    {
                                        this.DownInfo = this.DownInfo + "\r\n备注：第" + RepeatExportItems.Count() + "份关单当前没有数据需再次下载，第" + FailExportItems.Count() + "份关单当前没有仓帐可以关联";
                                    }
                                    this.IsDisplayDetailsButton = System.Windows.Visibility.Visible;
                                }
                                // The finished state (下载结束, 本阶段已执行完毕) is written only when
                                // RepeatDownList is empty and IsFlyHl is false. Otherwise the
                                // status stays at Proceed with DownResult 下载完成.
                                if (RepeatDownList.Count <= 0 && !IsFlyHl)
                                {
                                    this.IsFlyDownloadResult = true;
                                    this.CheckBgdStatus = CheckBgdStatus.Succeed;
                                    this.DBgdItem = DownBgdItem.进口关单;
                                    this.CheckBgdStatus = CheckBgdStatus.Succeed;
                                    this.DBgdItem = DownBgdItem.下载结束;
                                    this.CheckBgdStatus = CheckBgdStatus.Succeed;
                                    this.DownStatus = "本阶段已执行完毕";
                                }                            
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception not handled inside the paging loops lands here, including missing
                // JSON fields, bad casts and an empty hgCode table.
                LogHelper.Error(e.Message);
                // While TimeOutRetryTimes is at most 5, the failure is only reported and counted.
                // GdDownList is not touched, so the same entry stays at the head for the next
                // pass. Example: a counter at 5 still takes this branch and becomes 6, and the
                // next failure gives up.
                if (TimeOutRetryTimes <= 5)
                {
                    GdDownInfoItems.First().DownMessageSuplement = "【失败】";
                    GdDownInfoItems.First().DateTimeDisplay = GdDownInfoItems.First().DateTimeDisplay.Replace(DownloadingMark, "");
                    GdDownloadInfo gdDownInfo = new GdDownloadInfo();
                    gdDownInfo.DateTimeDisplay = DateTime.Now.ToLongTimeString() + " " + "页面访问出错，不是超时" + DownloadingMark;
                    gdDownInfo.DownMessageSuplement = "";
                    AddGdDownInfo(gdDownInfo);
                    TimeOutRetryTimes++;
                }
                else
                {
                    //停下
                    IfLoginWithErr = true;
                    // Giving up: the queue is emptied, and after a one-second pause the status
                    // properties are written in the fixed failure order, with counts taken from
                    // successCount and failCount and the retry button shown.
                    GdDownInfoItems.First().DownMessageSuplement = "【失败】";
                    //添加下载结果             
                    GdDownInfoItems.First().DateTimeDisplay = GdDownInfoItems.First().DateTimeDisplay.Replace(DownloadingMark, "");
                    GdDownloadInfo gdDownInfo = new GdDownloadInfo();
                    gdDownInfo.DateTimeDisplay = DateTime.Now.ToLongTimeString() + " " + "已超过最大重试次数（共5次），放弃";
                    gdDownInfo.DownMessageSuplement = "";
                    AddGdDownInfo(gdDownInfo);
                    GdDownList.Clear();
                    System.Threading.Thread.Sleep(1000);
                    this.CheckBgdStatus = CheckBgdStatus.Succeed;
                    this.DBgdItem = DownBgdItem.进口关单;
                    this.CheckBgdStatus = CheckBgdStatus.Proceed;
                    this.DownResult = ResultsText;
                    this.DownInfo = "  - 进口关单下载完成已下载" + successCount + "份，申请失败" + failCount + "份";
                    this.CheckBgdStatus = CheckBgdStatus.Succeed;
                    this.DBgdItem = DownBgdItem.下载结束;
                    this.CheckBgdStatus = CheckBgdStatus.Error;
                    this.DownStatus = "关单下载结束!";
                    this.IsFlyDownloadResult = true;
                    this.IsDisplayDetailsButton = System.Windows.Visibility.Hidden;
                    this.RetryVisibility = System.Windows.Visibility.Visible;
                    return;
                }
            }
        }
    }
}
