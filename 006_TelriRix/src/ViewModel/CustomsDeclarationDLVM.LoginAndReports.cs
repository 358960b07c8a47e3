/*
 * Runs the declaration download: doCmd starts HandleLogin on a worker task and polls IsReady, then
 * trades the session cookie for sessionToken and SecondToken and fills CryptoParams from a fetched
 * page. It then drains the shared Commands queue from the head. Each entry goes to
 * cmd_downloadReports, or to cmd_downloadReportsByXml when IsNormalDownload is false, and each
 * handler must remove or clear its command or the loop sees it again. cmd_downloadReports pages
 * through the listing, decrypts each page with DecryptJson and CryptoParams, and fetches each
 * listed item through cmd_downloadReport. After every command, values collected in listBgdSpxh are
 * written out as SQL batches and the list is emptied.
 */
using TelriRix.ViewModel;
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ElraDor.Helper;
using System.Threading;
using System.Threading.Tasks;
using TelriRix.Helper;
using ETRIMP_Common;
using System.Windows;
using Newtonsoft.Json.Linq;

using System.Security.Cryptography;
using Newtonsoft.Json;
using DataAccess_CustomsDeclaration;
using DDIT.OnlineDeclare;
using System.Text.RegularExpressions;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        #region 
        /// <summary>
        /// 执行下载
        /// </summary>
        public void doCmd()
        {
            #region log
            // Logs a start line with the time and SaveDirectory before any network work, so a
            // failed login still leaves a line in the download list.
            Helper.GdDownloadInfo gdStartInfo = new Helper.GdDownloadInfo();
            SetGdDownInfo(gdStartInfo, ConcatThreeStrings(DateTime.Now.ToLongTimeString(), Resources2.CryptoHelper.DecryptPayloadText(5092), SaveDirectory));
            SetGdDownStatus(gdStartInfo, "");
            AddDownloadInfo(gdStartInfo);
            #endregion
            DateTime dtStartTime = DateTime.Now;
            try
            {
                int nLoginCount = 0;
                // HandleLogin runs on its own task; this thread only watches the IsReady and
                // IsConnected flags it shares with that task.
                Task.Factory.StartNew(new Action(HandleLogin));
                // Polls every 4 seconds; the count passes 6 after the seventh sleep, so login gets
                // about 28 seconds before status 1 is set and the download stops. A dropped
                // connection ends the wait at once, without setting a status.
                while (!IsReady)
                {
                    nLoginCount += 1;
                    Thread.Sleep(4000);
                    if (nLoginCount > 6)
                    {
                        SetStatus(1, "");
                        return;
                    }
                    if (!IsConnected)
                    {
                        return;
                    }
                }
                // Posts an empty body with SessionCookie; the JSON reply carries the two values
                // read into sessionToken and SecondToken, and sessionToken is then sent with every
                // listing request in cmd_downloadReports.
                HttpWebResponse resp = (HttpWebResponse)PostHttpResponse(Resources2.CryptoHelper.DecryptPayloadText(52612), string.Empty, SessionCookie, Encoding.UTF8, 1);
                try
                {
                    string responseStr = (string)GetResponseText(resp, Encoding.UTF8);//登录交换令牌
                    sessionToken = GetJsonValue(ParseJObject(responseStr), Resources2.CryptoHelper.DecryptPayloadText(14116)).ToString();
                    SecondToken = GetJsonValue(ParseJObject(responseStr), Resources2.CryptoHelper.DecryptPayloadText(52754)).ToString();
                }
                finally
                {
                    // The response is disposed even when reading or parsing throws, so the
                    // connection is released before the outer catch logs the failure.
                    if (resp != null)
                        DisposeObject(resp);
                }
                // Must run after the token exchange and before any listing request, because
                // DecryptJson in cmd_downloadReports reads its three entries; a page without all
                // three matches throws into the outer catch, which sets status 1.
                CryptoParams = FetchCryptoParams();
                #region log
                Helper.GdDownloadInfo gdDownloadInfo = new Helper.GdDownloadInfo();
                SetGdDownInfo(gdDownloadInfo, ConcatThreeStrings(DateTime.Now.ToLongTimeString(), Resources2.CryptoHelper.DecryptPayloadText(52768), SaveDirectory));
                SetGdDownStatus(gdDownloadInfo, "");
                AddDownloadInfo(gdDownloadInfo);
                #endregion

                Thread.Sleep(10000);
                // Each pass handles only Commands[0], so progress depends on the handler removing
                // it; a command whose type value differs from the one checked below empties the
                // whole queue instead.
                while (Commands.Count > 0)
                {
                    if (dtStartTime.Minute * 60 + dtStartTime.Second + 3 < DateTime.Now.Minute * 60 + DateTime.Now.Second)
                    {
                        dtStartTime = DateTime.Now;
                    }
                    try
                    { 
                        Dictionary<string, string> map = Commands[0];
                        string type = map[Resources2.CryptoHelper.DecryptPayloadText(4992)];
                        if (type != null && type == Resources2.CryptoHelper.DecryptPayloadText(2890))
                        {
                            if (IsNormalDownload)
                                cmd_downloadReports(ref map, 1);
                            else
                                cmd_downloadReportsByXml(ref map, 1);
                        }
                        else
                        {
                            Commands.Clear();
                        }
                    }
                    catch (Exception ex)
                    {
                        LogException(ex, Resources2.CryptoHelper.DecryptPayloadText(32430));
                        break;
                    }
                    finally
                    {
                        // Runs after every command, including one that threw: values gathered in
                        // listBgdSpxh are written to the database in batches, and the list is then
                        // emptied so they never carry over into the next command.
                        if (listBgdSpxh.Count > 0)
                        {
                            int nErrorCount = 0;
                            listBgdSpxh.Distinct();

                            List<String> alSql = new List<String>();
                            StringBuilder sb = new StringBuilder();
                            // Each value is formatted into sb, and every 5000th value closes a
                            // batch. Example: 12001 values give batches at 5000 and 10000 inside
                            // the loop and a last batch of 2001 after it.
                            foreach (string value in listBgdSpxh)
                            {
                                sb.Append(string.Format(Resources2.CryptoHelper.DecryptPayloadText(12498), value.ToString()));
                                nErrorCount++;
                                if (nErrorCount % 5000 == 0)
                                {
                                    if (sb.Length > 0)
                                    {
                                        // Drops the final character of the accumulated text before
                                        // it is wrapped into statements.
                                        string SBHs = sb.Remove(sb.Length - 1, 1).ToString();
                                        // The online-declare system gets one statement per batch.
                                        // Otherwise two statements are built, plus two more when
                                        // the foreign service is visible, and each embeds the same
                                        // batch text.
                                        if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.OnlineDeclare)
                                            alSql.Add(Resources2.CryptoHelper.DecryptPayloadText(52796) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53082));
                                        else
                                        {
                                            alSql.Add(Resources2.CryptoHelper.DecryptPayloadText(53220) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53496) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53610));
                                            alSql.Add(Resources2.CryptoHelper.DecryptPayloadText(53618) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53874) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53610));
                                            if (GetForeignServiceVisibility() == Visibility.Visible)
                                            {
                                                alSql.Add(Resources2.CryptoHelper.DecryptPayloadText(53986) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53610));
                                                alSql.Add(Resources2.CryptoHelper.DecryptPayloadText(54262) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(54518) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53610));
                                            }
                                        }
                                    }
                                    sb.Clear();
                                }

                            }
                            // Flushes the values left since the last full batch of 5000; when the
                            // count was an exact multiple, sb was already cleared and nothing is
                            // added.
                            if (sb.Length > 0)
                            {
                                string SBHs = sb.Remove(sb.Length - 1, 1).ToString();
                                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.OnlineDeclare)
                                    alSql.Add(Resources2.CryptoHelper.DecryptPayloadText(52796) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53082));
                                else
                                {
                                    alSql.Add(Resources2.CryptoHelper.DecryptPayloadText(53220) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53496) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53610));
                                    alSql.Add(Resources2.CryptoHelper.DecryptPayloadText(53618) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53874) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53610));
                                    if (GetForeignServiceVisibility() == Visibility.Visible)
                                    {
                                        alSql.Add(Resources2.CryptoHelper.DecryptPayloadText(53986) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53610));
                                        alSql.Add(Resources2.CryptoHelper.DecryptPayloadText(54262) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(54518) + SBHs + Resources2.CryptoHelper.DecryptPayloadText(53610));
                                    }
                                }
                            }

                            // All statements collected for this command are passed to
                            // UserDefineExecute in one call.
                            var mapdata = new CustomsDeclarationDataAccess();
                            mapdata.UserDefineExecute(alSql);

                            listBgdSpxh.Clear();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures in login polling, the token exchange, FetchCryptoParams or the database
                // flush end here and set status 1.
                LogException(e, Resources2.CryptoHelper.DecryptPayloadText(32430));
                SetStatus(1, "");
            }
        }
        public void alertMessage(string s)
        {
            alertText = s;
        }
        /// <summary>
        /// Marshals RunDownloadFlow onto the UI dispatcher and blocks the caller until it finishes.
        /// </summary>
        public void Login()
        {
            Application.Current.Dispatcher.Invoke(new Action(RunDownloadFlow), new object[0]);
        }
        private Dictionary<string, string> FetchCryptoParams()
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            // Fetches a page with the session cookie, then extracts three values with three
            // regular expressions, each taking capture group 1 of its first match.
            string strUrl = Resources2.CryptoHelper.DecryptPayloadText(54630);
            string _html = TelriRix.Helper.HttpHelpers.HTTPGetRequest(strUrl, SessionCookie, Resources2.CryptoHelper.DecryptPayloadText(54730), "");

            string pattern_cookie_key = Resources2.CryptoHelper.DecryptPayloadText(54740);
            string pattern_cookie_ktxhuid = Resources2.CryptoHelper.DecryptPayloadText(54840);
            string pattern_cookie_id = Resources2.CryptoHelper.DecryptPayloadText(54938);
            Regex reg_key = new Regex(pattern_cookie_key);
            Regex reg_ktxhuid = new Regex(pattern_cookie_ktxhuid);
            Regex reg_id = new Regex(pattern_cookie_id);
            Match m_key = reg_key.Match(_html);
            Match m_ktxhuid = reg_ktxhuid.Match(_html);
            Match m_id = reg_id.Match(_html);

            // All three must match; a partial match throws rather than returning an incomplete
            // dictionary, because DecryptJson needs all three values.
            if (m_key.Success && m_ktxhuid.Success && m_id.Success)
            {
                res.Add(Resources2.CryptoHelper.DecryptPayloadText(4992), m_key.Groups[1].Value);
                res.Add(Resources2.CryptoHelper.DecryptPayloadText(55002), m_ktxhuid.Groups[1].Value);
                res.Add(Resources2.CryptoHelper.DecryptPayloadText(55010), m_id.Groups[1].Value);
            }
            else
            {
                throw new Exception(Resources2.CryptoHelper.DecryptPayloadText(55020));
            }
            return res;
        }
        /// <summary>
        /// 下载报关单数据
        /// </summary>
        /// <param name="cardType">1录入卡片</param>
        public void cmd_downloadReports(ref Dictionary<string, string> map, int cardType)
        {
            // Pages are requested one at a time: TotalCount starts at 1 so the first request
            // always runs, and the total in that reply then sets how many pages follow.
            try
            {
                Random rdm = new Random();

                string json = "";
                int TotalCount = 1;
                #region 循环获取报关单列表详细
                for (int i = 0; i < TotalCount; i++)
                {
                    string postContent;
                    string strUrl = Resources2.CryptoHelper.DecryptPayloadText(55032);
                    ModelData list = new ModelData();
                    SetPageSize(list, Resources2.CryptoHelper.DecryptPayloadText(43132));
                    SetDataCurPage(list, (i + 1).ToString());
                    // A command with more than two entries is a date-range query with an empty
                    // entry id; a smaller one queries a single entry id with empty dates.
                    if (map.Count > 2)
                    {
                        SetDataEntryId(list, "");
                        SetDataStartDate(list, map[Resources2.CryptoHelper.DecryptPayloadText(4834)]);
                        SetDataEndDate(list, map[Resources2.CryptoHelper.DecryptPayloadText(4870)]);
                        SetDataDecType(list, Resources2.CryptoHelper.DecryptPayloadText(2890));
                    }
                    else
                    {
                        SetDataEntryId(list, map[Resources2.CryptoHelper.DecryptPayloadText(4818)]);
                        SetDataStartDate(list, "");
                        SetDataEndDate(list, "");
                        SetDataDecType(list, Resources2.CryptoHelper.DecryptPayloadText(2890));
                    }
                    postContent = (string)SerializeToJson(list);
                    HttpWebResponse resp = (HttpWebResponse)PostHttpResponse(strUrl, postContent, SessionCookie, sessionToken, null, null, Encoding.UTF8, 1);
                    try
                    {
                        json = (string)GetResponseText(resp, Encoding.UTF8);
                    }
                    finally
                    {
                        if (resp != null)
                            DisposeObject(resp);
                    }
                    // The reply body is ciphertext; it is decrypted with the key, IV and mix
                    // string from CryptoParams before JSON parsing.
                    json = DecryptJson(json, CryptoParams[Resources2.CryptoHelper.DecryptPayloadText(4992)], CryptoParams[Resources2.CryptoHelper.DecryptPayloadText(55002)], CryptoParams[Resources2.CryptoHelper.DecryptPayloadText(55010)]);
                    JObject jo = null;
                    try
                    {
                        jo = (Newtonsoft.Json.Linq.JObject)ParseJObject(json);
                        jo = (Newtonsoft.Json.Linq.JObject)ParseJObject(GetJsonValue(jo, Resources2.CryptoHelper.DecryptPayloadText(55188)).ToString());
                        // A zero total skips to the next pass, and with TotalCount still 1 that
                        // ends the loop, so an empty result still removes the command normally
                        // below.
                        if (ParseInt(GetJsonValue(jo, Resources2.CryptoHelper.DecryptPayloadText(6888)).ToString()) == 0)
                        {
                            continue;
                        }
                        double TempCount;
                        // The page count is the total divided by 10 and rounded up: a total of 23
                        // gives 2.3, ceiling 3, so pages 1 to 3 are requested.
                        TempCount = CeilingValue(ParseInt(GetJsonValue(jo, Resources2.CryptoHelper.DecryptPayloadText(6888)).ToString()) / 10d);
                        TotalCount = ParseInt(TempCount.ToString());
                    }
                    catch (Exception ex)
                    {
                        // A reply that cannot be decrypted and parsed drops this command and
                        // returns at once. NvBSgecTyH is cleared when the next command has a
                        // different value under the same key.
                        LogException(ex, Resources2.CryptoHelper.DecryptPayloadText(32430));
                        if (Commands.Count > 1 && Commands[0][Resources2.CryptoHelper.DecryptPayloadText(4992)] != Commands[1][Resources2.CryptoHelper.DecryptPayloadText(4992)])
                        {
                            NvBSgecTyH = false;
                        }
                        Commands.RemoveAt(0);
                        return;
                    }
                    Newtonsoft.Json.Linq.JArray jsonArr = (Newtonsoft.Json.Linq.JArray)ParseJsonArray(GetJsonValue(jo, Resources2.CryptoHelper.DecryptPayloadText(6902)).ToString());

                    for (int k = 0; k < JsonContainerCount(jsonArr); k++)
                    {
                        // Each listed item is fetched by cmd_downloadReport after a random 2 to 4
                        // second pause, and another pause follows each page.
                        Thread.Sleep(rdm.Next(2000, 4000));
                        Newtonsoft.Json.Linq.JObject dclPreload = (Newtonsoft.Json.Linq.JObject)ParseJObject(GetJsonArrayItem(jsonArr, k).ToString());
                        cmd_downloadReport(GetJsonValue(dclPreload, Resources2.CryptoHelper.DecryptPayloadText(6914)).ToString(), cardType);
                    }
                    Thread.Sleep(rdm.Next(2000, 4000));
                    // A single-id query that returned no rows queues a follow-up command at the
                    // end of the queue, carrying the same id under another type value.
                    if ((map.Count <= 2) && (jsonArr.Count == 0))
                    {
                        var cmd = new Dictionary<string, string>();
                        cmd[Resources2.CryptoHelper.DecryptPayloadText(4992)] = Resources2.CryptoHelper.DecryptPayloadText(4828);
                        cmd[Resources2.CryptoHelper.DecryptPayloadText(4818)] = map[Resources2.CryptoHelper.DecryptPayloadText(4818)];
                        NvBSgecTyH = false;
                        Commands.Add(cmd);
                    }
                }
                #endregion
                // Removes the finished command; the command that empties the queue sets status 0.
                Commands.RemoveAt(0);
                if (Commands.Count <= 0)
                {
                    SetStatus(0, "");
                }
            }

            catch (Exception ex)
            {
                LogException(ex, Resources2.CryptoHelper.DecryptPayloadText(32430));
                SetStatus(1, "");
            }
        }
        /// <summary>
        /// 解密返回结果
        /// </summary>
        public string DecryptJson(string str, string key, string iv, string mix)
        {
            byte[] toEncryptArray;
            // Null or empty input returns null without decrypting; any other input must be valid
            // Base64, or FromBase64String throws.
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            else
            {
                toEncryptArray = Convert.FromBase64String(str);
            }
            RijndaelManaged rDel = new RijndaelManaged();
            // Key and IV are the UTF-8 bytes of the given strings, so they must encode to a valid
            // AES key length (16, 24 or 32 bytes) and a 16-byte IV, or the setters throw.
            rDel.Key = Encoding.UTF8.GetBytes(key);
            rDel.IV = Encoding.UTF8.GetBytes(iv);
            rDel.Mode = CipherMode.CBC;
            // Zero padding means no padding check on decrypt; trailing zero bytes of the last
            // block stay in the output and decode as NUL characters.
            rDel.Padding = PaddingMode.Zeros;
            byte[] resultArray;
            using (ICryptoTransform cTransform = rDel.CreateDecryptor())
            {
                resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            }
            string res = Encoding.UTF8.GetString(resultArray);
            // Every occurrence of mix is removed from the plaintext before it is returned.
            return res.Replace(mix, "");
        }
        #endregion
    }
}
