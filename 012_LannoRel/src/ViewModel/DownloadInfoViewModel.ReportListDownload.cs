/*
 * Downloads the detail rows for the command at the head of m_cmds, one page at a time, and checks
 * whether an invoice id is already stored. cmd_downloadReports first posts a session check. If the
 * session has expired it logs in again; otherwise it builds a paged query URL from the map,
 * filters each page's rows and hands them to cmd_downloadReport. After a command's pages are
 * handled it removes the head of m_cmds, and once the queue is empty it writes the completion
 * summary and the download log. Exceptions are counted in login_loopcount and the method silently
 * returns until that counter passes its limit. checkItemExist records repeats in RepeatItems and
 * tells the caller whether to skip or overwrite.
 */
using LannoRel.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using ETRIMP_Common;
using LannoRel.View;
using SeldaLix;
using Newtonsoft.Json;
using ElraDor.Helper;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.Net;
using System.Text;

namespace LannoRel.ViewModel
{
    public partial class DownloadInfoViewModel : ObservableObject
    {
        #region 通过缓文件反推到获取明细列表 出错则自动调用摸拟登录后重新尝试
        /// <summary>
        /// map must contain exportID and summaryid, because they are read with the indexer and a
        /// missing key throws into the outer catch. nsrsbh is read only when map has more than two
        /// entries and exportID is empty. Although map is passed by ref, it is only read here.
        /// </summary>
        public void cmd_downloadReports(ref Dictionary<string, string> map)
        {
            try
            {
                string url = GlobalSystemParam.SdEeportDownFlowStrURL;
                // The check request posts only the interface, operation and refresh-menu codes.
                // Its body is used only to look for the expired-session marker or, in the other
                // branch, for a rows field.
                IDictionary<string, string> stationPostParas = new Dictionary<string, string>();
                stationPostParas.Add(GlobalSystemParam.SOAP_SERVICE_PARAM_INTERFACECODE, "homepageService"); //接口编码
                stationPostParas.Add(GlobalSystemParam.SOAP_SERVICE_PARAM_OPERATIONCODE, "FPCX_ASYC"); //操作代码
                stationPostParas.Add(GlobalSystemParam.SOAP_SERVICE_PARAM_ISREFRESHMENU, "N"); //设置为N 
                string checkLoginStr = "";
                HttpWebResponse checkLoginWR = HttpHelper.CreatePostHttpResponse(url, stationPostParas, null, null, null, Encoding.UTF8);
                // The response is closed in finally, so the connection is released even if reading
                // the body throws; every request below uses the same pattern.
                try
                {
                    checkLoginStr = HttpHelper.GetResponseString(checkLoginWR, Encoding.UTF8);
                }
                finally
                {
                    if (checkLoginWR != null)
                    {
                        checkLoginWR.Close();
                    }
                }


                // A response that contains DLSkipPageController means the session has expired. The
                // login branch runs whenever that happens, even after earlier pages were fetched.
                if (checkLoginStr.IndexOf("DLSkipPageController") > -1)
                {
                    // isLogin is cleared before cmd_login, so the test that follows shows whether
                    // cmd_login set it back to true.
                    isLogin = false;
                    login_fail = true;
                    cmd_login(); //重新登录
                    if (isLogin)
                    {
                        // A successful relogin resets the retry counter that the outer catch uses.
                        login_loopcount = 0;
                        // The detail address is the SOAP base address, the report path and the
                        // stored query string. The reused parameter dictionary is cleared so that
                        // only the ticket is posted.
                        string reportdetail_s = commonParameter[GlobalSystemParam.SOAP_URL] + GlobalSystemParam.SdEeportDownFlowStrURL + "?" +
                        commonParameter[GlobalSystemParam.SOAP_PARAM];
                        stationPostParas.Clear();
                        stationPostParas.Add(GlobalSystemParam.SOAP_SERVICE_PARAM_TICKET, commonParameter[GlobalSystemParam.SOAP_SERVICE_PARAM_TICKET]); //TICKET
                        HttpWebResponse detailRequest = HttpHelper.CreatePostHttpResponse(reportdetail_s, stationPostParas, null, null, null, Encoding.UTF8);
                        try
                        {
                            checkLoginStr = HttpHelper.GetResponseString(detailRequest, Encoding.UTF8);
                        }
                        finally
                        {
                            if (detailRequest != null)
                            {
                                detailRequest.Close();
                            }
                        }
                        //检测导出界面
                        Response e = JsonHelper.DeserializeJsonToObject<Response>(checkLoginStr);
                        //当前登陆用户 根据新接口调整
                        safeGuardSessionId = e.safeguard_sessionId;
                        safeGuardEncryptKey = e.safeguard_encryptKey;
                        // isRefreshMenu picks the branch: "Y" leads to a second login post through
                        // doLoginPost, and any other value ends the run with a platform-state
                        // error.
                        isRefreshMenu = e.isRefreshMenu;
                        if (isRefreshMenu == "Y")
                        {
                            // Strips the SdInfoItemId marker from the first status entry before a
                            // new entry carrying the marker is appended. The same strip comes
                            // before each later status change.
                            SdDownInfoItems.First().Message = SdDownInfoItems.First().Message.Replace(SdInfoItemId, "");

                            SdDownloadInfo item = new SdDownloadInfo
                            {
                                Message = DateTime.Now.ToLongTimeString() + "查询执行成功" + SdInfoItemId,
                                SelectionStatus = ""
                            };

                            SdDownInfoItems.Add(item);

                            //执行登陆
                            var result = doLoginPost();
                            // If doLoginPost fails, the queue is cleared so no further command
                            // runs, and the view is switched to its interrupted, login-failed
                            // state.
                            if (result == false)
                            {
                                login_fail = true;
                                SdDownInfoItems.First().Message = SdDownInfoItems.First().Message.Replace(SdInfoItemId, "");
                                SdDownInfoItems.Remove(SdDownInfoItems.First());
                                m_cmds.Clear();
                                System.Threading.Thread.Sleep(1000);
                                //插入下载结束的标识
                                DownResult = "下载中断";
                                DownInfo = "未能成功的登录全电平台，请核查未登录问题并重新执行";
                                IsFlyDownloadResult = true;
                                IsFlyRealtimeInformation = false;
                                IsDisplayDetailsButton = Visibility.Hidden;
                                CheckSdStatus = CheckSdStatus.Succeed;
                                DSdItem = DownSdItem.下载结束;
                                CheckSdStatus = CheckSdStatus.Error;
                                DownStatus = "登录失败";
                            }
                        }
                        else
                        {
                            login_fail = true;
                            Message = Message + DateTime.Now.ToLongTimeString() + "全电平台状态异常，请手动登录并刷新查询验证系统状态";
                            // Here the first entry is removed before the marker is stripped, so
                            // the strip applies to the entry that becomes first. If only one entry
                            // existed, First throws into the outer catch.
                            SdDownInfoItems.Remove(SdDownInfoItems.First());
                            SdDownInfoItems.First().Message = SdDownInfoItems.First().Message.Replace(SdInfoItemId, "");
                            m_cmds.Clear();
                            System.Threading.Thread.Sleep(1000);
                            //插入下载结束的标识
                            DownResult = "下载中断";
                            DownInfo = "已尝试重新登录过，但全电平台状态异常，请核查问题并重新执行";
                            IsFlyDownloadResult = true;
                            IsFlyRealtimeInformation = false;
                            IsDisplayDetailsButton = Visibility.Hidden;
                            CheckSdStatus = CheckSdStatus.Succeed;
                            DSdItem = DownSdItem.下载结束;
                            CheckSdStatus = CheckSdStatus.Error;
                            DownStatus = "登录失败";
                        }
                    }
                    else
                    {
                        // If cmd_login left isLogin false, the queue is cleared without changing
                        // the status text or the result properties.
                        m_cmds.Clear();
                    }
                }
                else
                {
                    // The session is valid here, so the retry counter of the outer catch is reset.
                    login_loopcount = 0;
                    // Detail queries run only when the check response contains a "rows": field.
                    int i = checkLoginStr.IndexOf(@"""rows"":");
                    if (i >= 0 && checkLoginStr.Length >= i + 1)
                    {
                        // rowchushu starts at 1 so the loop fetches the first page. After that, it
                        // is replaced by the reported total. For example, a total of 25 gives
                        // offsets 0, 10 and 20, and j = 3 stops because 30 is not below 25. A
                        // total of 0 ends the loop after one request.
                        int rowchushu = 1;
                        for (int j = 0; j * 10 < rowchushu; j++)
                        {
                            // There are four query forms. With more than two map entries, the
                            // query uses exportID plus summaryID, or nsrsbh plus summaryID with
                            // notStored=1. Otherwise it uses exportID alone or summaryID alone.
                            // Each form asks for 10 rows at offset j*10.
                            if (map.Count > 2)
                            {
                                if (CommonHelper.IsNotEmpty(map["exportID"]) == true)
                                {
                                    url = string.Format(
                                     "https://verify.example/query/querySdFpQmcxCommonReimbursementItem?exportID={0}&nsrsbh={1}&summaryID={2}&limit=10&offset={3}",
                                     map["exportID"], GlobalSystemParam.USER_NSRSBH, map["summaryid"], j * 10);
                                }
                                else
                                {
                                    url = string.Format(
                                    "https://verify.example/query/querySdFpQmcxCommonCommerceResourceItem?notStored=1&nsrsbh={0}&summaryID={1}&limit=10&offset={2}",
                                    map["nsrsbh"], map["summaryid"], j * 10);
                                }
                            }
                            else
                            {
                                if (CommonHelper.IsNotEmpty(map["exportID"]) == true)
                                {
                                    url = string.Format(
                                     "https://verify.example/query/querySdFpQmcxCommonReimbursementItem?exportID={0}&nsrsbh={1}&limit=10&offset={2}",
                                     map["exportID"], GlobalSystemParam.USER_NSRSBH, j * 10);
                                }
                                else
                                {
                                    url = string.Format(
                                    "https://verify.example/query/querySdFpSumCommonCommerceResourceItem?summaryID={0}&limit=10&offset={1}",
                                    map["summaryid"], j * 10);
                                }
                            }
                            // Detail pages are fetched with GET and the DownBGDTimeout value,
                            // unlike the POST requests above.
                            HttpWebResponse detailRequest2 = HttpHelper.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null);
                            try
                            {
                                checkLoginStr = HttpHelper.GetResponseString(detailRequest2, Encoding.UTF8);
                            }
                            finally
                            {
                                if (detailRequest2 != null)
                                {
                                    detailRequest2.Close();
                                }
                            }
                            JObject checkResultObj = null;
                            try
                            {
                                checkResultObj = (JObject)JsonConvert.DeserializeObject(checkLoginStr);
                                // Only a code of "200" updates rowchushu. msg is itself JSON text
                                // whose state field becomes the row total that bounds the paging
                                // loop. With any other code, rowchushu keeps its previous value.
                                if (checkResultObj["code"].ToString().Equals("200"))
                                {
                                    Dictionary<string, string> checkLoginStrMap = JsonConvert.DeserializeObject<Dictionary<string, string>>(checkResultObj["msg"].ToString());
                                    rowchushu = Int32.Parse(checkLoginStrMap["state"].ToString());
                                }
                            }
                            catch (Exception ex)
                            {
                                // A response that cannot be parsed is passed to the outer handler,
                                // which logs it and applies the retry limit.
                                throw;
                            }

                            // Reaching here means the page was parsed, so the session flags are
                            // marked good before the rows are used.
                            isLogin = true;
                            login_fail = false;
                            if (rowchushu != 0)
                            {
                                // rows is read whenever rowchushu is non-zero, including when the
                                // code was not "200" and rowchushu kept its earlier value.
                                DataTable checkTable = JsonConvert.DeserializeObject<DataTable>(checkResultObj["rows"].ToString());
                                if (checkTable != null)
                                {
                                    // The loop runs backwards so that marking rows deleted does
                                    // not disturb the indexes still to be visited.
                                    for (int k = checkTable.Rows.Count - 1; k >= 0; k--)
                                    {
                                        string fphm = checkTable.Rows[k]["fphm"].ToString();
                                        // A row is dropped when its fphm is non-empty, longer than
                                        // 20 characters and its 20th character is neither "9" nor
                                        // "5". Shorter or empty numbers are always kept.
                                        if (CommonHelper.IsNotEmpty(fphm) == true && fphm.Length > 20 && fphm.Substring(19, 1) != "9" && fphm.Substring(19, 1) != "5") //如果是电子发票 2位
                                        {
                                            checkTable.Rows[k].Delete();
                                        }
                                    }
                                    // AcceptChanges physically removes the rows marked deleted, so
                                    // cmd_downloadReport receives only the kept rows.
                                    checkTable.AcceptChanges();
                                    cmd_downloadReport(checkTable);
                                }
                            }
                            else
                            {
                                // When a summary-only command (at most two map entries, empty
                                // exportID) returns a zero total, a setstatus command for that
                                // summaryid is queued. It is appended at the end of m_cmds, so the
                                // RemoveAt(0) below does not drop it.
                                if (map.Count <= 2)
                                {
                                    if (CommonHelper.IsNotEmpty(map["exportID"]) != true)
                                    {
                                        Dictionary<string, string> cmd = new Dictionary<string, string>();
                                        cmd["type"] = "setstatus";
                                        cmd["summaryid"] = map["summaryid"];
                                        m_cmds.Add(cmd);
                                    }

                                }
                            }
                        }
                        login_fail = false;
                        // The head of m_cmds is taken as the command just processed and is removed
                        // after all its pages are handled.
                        m_cmds.RemoveAt(0);
                        // Only when no commands remain is the final summary written. Otherwise the
                        // method returns and leaves the next command for a later call.
                        if (m_cmds.Count <= 0)
                        {
                            SdDownInfoItems.First().Message = SdDownInfoItems.First().Message.Replace(SdInfoItemId, "");

                            SdDownloadInfo item = new SdDownloadInfo
                            {
                                Message = DateTime.Now.ToLongTimeString() + " 数电发票下载" + downCount + "份,下载结束",
                                SelectionStatus = ""
                            };

                            SdDownInfoItems.Add(item);
                            System.Threading.Thread.Sleep(1000);
                            DownResult = "下载完成";
                            DownInfo = String.Format("总计: {0} 张, 实际下载 {1} 张", downSdCount, downCount);
                            IsFlyDownloadResult = true;
                            IsFlyRealtimeInformation = false;
                            CheckSdStatus = CheckSdStatus.Succeed;
                            DSdItem = DownSdItem.下载结束;
                            CheckSdStatus = CheckSdStatus.Succeed;
                            DownStatus = "全部下载完成";
                            // The details button is shown only when there are repeat or failed
                            // items, and then their counts are appended to DownInfo.
                            if (RepeatItems.Count() == 0 && FailItems.Count() == 0)
                            {
                                IsDisplayDetailsButton = Visibility.Hidden;
                            }
                            else
                            {
                                // QueryViaUploadBGDStatus only changes the wording of the appended
                                // counts, in the same way it changes repeat handling in
                                // checkItemExist.
                                if (QueryViaUploadBGDStatus)
                                {
                                    DownInfo = DownInfo + " ,重复报告 " + RepeatItems.Count() + "张,失败报告 " + FailItems.Count() + "份";
                                }
                                else
                                {
                                    DownInfo = DownInfo + " ,重复报销 " + RepeatItems.Count() + "张,失败报销 " + FailItems.Count() + "份";
                                }
                                IsDisplayDetailsButton = Visibility.Visible;
                            }
                            //记录下载日志数据
                            SaveDownloadLog();
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                WriteLog(ex, "cmd_downloadReports");
                // Each exception adds one to login_loopcount and returns silently while the
                // counter is 5 or less. The counter therefore goes 0 to 6 over six consecutive
                // failures, and the seventh ends the run. A successful check resets it to 0.
                if (login_loopcount <= 5)
                {
                    login_loopcount++;
                    return;
                }
                else
                {
                    // The terminal error path removes the first status entry, adds an error entry,
                    // clears the queue and saves the download log with the totals reached so far.
                    SdDownInfoItems.First().Message = SdDownInfoItems.First().Message.Replace(SdInfoItemId, "");
                    SdDownInfoItems.Remove(SdDownInfoItems.First());

                    SdDownloadInfo item = new SdDownloadInfo
                    {
                        Message = DateTime.Now.ToLongTimeString() + "系统执行出错",
                        SelectionStatus = ""
                    };

                    SdDownInfoItems.Add(item);
                    m_cmds.Clear();
                    System.Threading.Thread.Sleep(1000);
                    //插入下载结束的标识
                    DownResult = "下载中断";
                    DownInfo = String.Format("总计: {0} 张, 实际下载 {1} 张, 出现未知问题", downSdCount, downCount);
                    IsFlyDownloadResult = true;
                    IsFlyRealtimeInformation = false;
                    IsDisplayDetailsButton = Visibility.Hidden;
                    CheckSdStatus = CheckSdStatus.Succeed;
                    DSdItem = DownSdItem.下载结束;
                    CheckSdStatus = CheckSdStatus.Error;
                    DownStatus = "出现异常";

                    //记录下载日志数据
                    SaveDownloadLog();
                    return;
                }
            }
        }
        #endregion
        #region 检测是否存在该邀请码信息
        /// <summary>
        /// 检测是否存在该邀请码信息
        /// </summary>
        /// <param name="isCover">标识为是否覆盖已存在数据</param>

        public bool checkItemExist(string id, ref bool isCover)
        {
            try
            {
                // b becomes true only when the id exists and QueryViaUploadBGDStatus is set. That
                // true result tells the caller to skip the item.
                bool b = false;
                // isCover is reset first, so a value the caller passed in never survives, even
                // when the lookup throws.
                isCover = false;
                int count = 0;
                // count is the number of stored records for the id, and any positive value counts
                // as a repeat.
                count = new InvoiceDataLogic().QueryInvoiceInfoById(id); //id 为 开票结果明细上的 fphm

                if (count > 0)
                {
                    // In upload-status mode an existing id is skipped. Otherwise isCover is set
                    // and the method returns false, so the caller downloads again and overwrites.
                    // Either way the id is added to RepeatItems at most once.
                    if (QueryViaUploadBGDStatus)
                    {
                        b = true;
                        Message = Message + DateTime.Now.ToLongTimeString() + " 全电发票：" + id + " 为重复报告，将跳过当前项目的检查，请核查！";
                        SdDownInfoItems.First().Message = SdDownInfoItems.First().Message.Replace(SdInfoItemId, "");
                        if (!RepeatItems.Contains(id))
                            RepeatItems.Add(id);
                    }
                    else
                    {
                        isCover = true;
                        Message = Message + DateTime.Now.ToLongTimeString() + " 全电发票：" + id + " 存在，重复下载如果覆盖之前的数据，将会重新覆盖";
                        SdDownInfoItems.First().Message = SdDownInfoItems.First().Message.Replace(SdInfoItemId, "");
                        if (!RepeatItems.Contains(id))
                            RepeatItems.Add(id);
                    }
                }
                return b;
            }
            catch (Exception error)
            {
                WriteLog(error, "checkItemExist");
            }
            // Any exception is logged and reported as not existing, so the caller goes on with
            // isCover false.
            return false;
        }
        #endregion
    }
}
