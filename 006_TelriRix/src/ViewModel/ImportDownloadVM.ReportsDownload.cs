/*
 * Runs one report download pass for the import view model. It posts a login form, and if the reply
 * contains a marker it logs in again through cmd_login, queries a second endpoint built from
 * cpcodeLookup, and checks the reply before calling doLoginPost. Otherwise it follows a link cut
 * out of the reply, loads a code table once through the dispatcher, and waits for LastNote and a
 * token. It then pages through a query ten rows at a time and calls cmd_downloadReport once per
 * distinct item number on each page. Progress goes to GdDownInfoItems and RecordDownloadInfo, and
 * most exit paths set DownResult, DownInfo and the status properties. Exceptions not handled by
 * the inner catches are counted in RetryCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Data;
using System.Windows.Controls;
using System.Net;
using System.Security.Cryptography.X509Certificates;

using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElraDor.Helper;
using TelriRix.Helper;
using TelriRix.Model;
using DDIT.OnlineDeclare;
using System.Runtime.InteropServices;
using mshtml;
using HtmlAgilityPack;

namespace TelriRix.ViewModel
{
    public partial class ImportDownloadVM : ObservableObject
    {
        /// <summary>
        /// map holds the query criteria and is only read here. With more than two entries, the keys
        /// at 4992, 4834 and 4870 are read. With two or fewer, only the key at 4818 is read. A
        /// missing key throws KeyNotFoundException, which an enclosing catch handles.
        /// </summary>
        public void cmd_downloadReports(ref Dictionary<string,string> map)
        {
            // Every exception that escapes the inner handlers lands in the outer catch. That catch
            // logs it and either counts a retry or ends the run with an error state.
            try
            {
                // The target URL and all three name/value pairs of the POST body come from the
                // resource table. The same DownBGDTimeout value is reused for every request in
                // this method.
                string url = GetResourceString(5140);
                var loginMap = new Dictionary<string, string>();
                loginMap.Add(GetResourceString(5236), GetResourceString(5250));
                loginMap.Add(GetResourceString(5258), GetResourceString(5282));
                loginMap.Add(GetResourceString(5348), GetResourceString(5372));
                string result = "";
                HttpWebResponse response = HttpHelpers.CreatePostHttpResponse(url, loginMap, ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null, Encoding.UTF8);
                // Each request in this method closes its response in a finally block, so the
                // connection is released even when reading the body throws. The null check skips
                // Close when no response object came back.
                try
                {
                    result = HttpHelpers.GetResponseString(response, Encoding.UTF8);
                }
                finally
                {
                    if (response != null)
                    {
                        response.Close();
                    }
                }

                // IndexOf greater than -1 means the marker text appears anywhere in the body. That
                // selects the re-login branch. Any other body goes on to the download branch.
                if (result.IndexOf(GetResourceString(5384)) > -1)
                {
                    // isLogin is cleared before cmd_login, so the following check passes only if
                    // isLogin was set back to true during that call.
                    isLogin = false;
                    login_fail = true;
                    cmd_login();
                    if (isLogin)
                    {
                        // A successful re-login resets RetryCount, so the outer catch's budget
                        // starts again from zero.
                        RetryCount = 0;
                        // cpcodeLookup is indexed directly, so a missing key throws into the outer
                        // catch. The URL is a resource prefix plus that entry with one resource
                        // substring replaced by another.
                        var url1 = GetResourceString(5408) + cpcodeLookup[GetResourceString(5476)].Replace(GetResourceString(5486), GetResourceString(5492));

                        // loginMap is cleared and reused, so the second POST carries a single
                        // pair. Its value is a cpcodeLookup entry with a resource substring
                        // removed.
                        loginMap.Clear();
                        loginMap.Add(GetResourceString(5502), cpcodeLookup[GetResourceString(5502)].Replace(GetResourceString(5528), ""));
                        response = HttpHelpers.CreatePostHttpResponse(url1, loginMap, ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null, Encoding.UTF8);
                        try
                        {
                            result = HttpHelpers.GetResponseString(response, Encoding.UTF8);
                        }
                        finally
                        {
                            if (response != null)
                            {
                                response.Close();
                            }
                        }

                        // If the deserializer returns null or Data is null, reading Data throws
                        // NullReferenceException, which the outer catch handles.
                        Response RstResult = JsonHelper.DeserializeJsonToObject<Response>(result);

                        // The reply's month, year and djddh fields are copied into accountCode,
                        // filePath and username, in that order.
                        accountCode = RstResult.Data.month;
                        filePath = RstResult.Data.year;
                        username = RstResult.Data.djddh;
                        // username equal to resource 2278 is the success case. Any other value
                        // takes the failure branch, which ends the run.
                        if (username == GetResourceString(2278))
                        {
                            // First() throws InvalidOperationException if GdDownInfoItems is
                            // empty. DownloadTag inside the first entry's text is replaced with
                            // the success wording.
                            GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "读取报关单登录信息 成功");
                            GdDownloadInfo gdDownInfo3 = new GdDownloadInfo()
                            {
                                GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(5556) + DownloadTag,
                            };
                            gdDownInfo3.GdDownStatus = "检测（转入报关单中心）报关单页面";
                            RecordDownloadInfo(gdDownInfo3);
                            // When doLoginPost returns true, nothing further runs in this method
                            // after the new progress entry is recorded.
                            if (!doLoginPost())
                            {
                                // Failure ending: clear Commands, pause one second, set the result
                                // texts, show the result panel, hide the realtime panel and the
                                // details button, and mark DBgdItem finished. The last
                                // CheckBgdStatus assignment, Error, is the value left after
                                // return.
                                login_fail = true;
                                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "读取报关单登录信息 失败");
                                GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                                Commands.Clear();
                                System.Threading.Thread.Sleep(1000);
                                DownResult = GetResourceString(5588);
                                DownInfo = GetResourceString(5600);
                                IsFlyDownloadResult = true;
                                IsFlyRealtimeInformation = false;
                                IsDisplayDetailsButton = Visibility.Hidden;
                                CheckBgdStatus = CheckBgdStatus.Succeed;
                                DBgdItem = DownBgdItem.下载结束;

                                CheckBgdStatus = CheckBgdStatus.Error;
                                DownStatus = GetResourceString(5618);
                                return;
                            }
                        }
                        else
                        {
                            // Same ending as the doLoginPost failure, except DownInfo comes from
                            // resource 5720 instead of 5600.
                            login_fail = true;
                            GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                            GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "读取报关单登录信息 失败");
                            Commands.Clear();
                            System.Threading.Thread.Sleep(1000);
                            DownResult = GetResourceString(5588);
                            DownInfo = GetResourceString(5720);
                            IsFlyDownloadResult = true;
                            IsFlyRealtimeInformation = false;
                            IsDisplayDetailsButton = Visibility.Hidden;
                            CheckBgdStatus = CheckBgdStatus.Succeed;
                            DBgdItem = DownBgdItem.下载结束;

                            CheckBgdStatus = CheckBgdStatus.Error;
                            DownStatus = GetResourceString(5618);
                            return;
                        }
                    }
                    else
                    {
                        // When cmd_login leaves isLogin false, only the first entry and a new
                        // "登录失败" entry are updated. DownResult, DownInfo and the status flags are
                        // not set on this path.
                        Commands.Clear();
                        GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "读取报关单登录信息 失败");
                        GdDownloadInfo gdDownInfo5 = new GdDownloadInfo()
                        {
                            GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(5754) + DownloadTag,
                        };
                        gdDownInfo5.GdDownStatus = "登录失败";
                        RecordDownloadInfo(gdDownInfo5);
                    }
                }
                else
                {
                    // The login reply had no marker, so RetryCount restarts at zero for the
                    // download branch.
                    RetryCount = 0;
                    // The same resource delimiter is searched twice, and the text between the two
                    // hits becomes the next URL. For example, hits at 10 and 30 give Substring(11,
                    // 19), which is characters 11 through 29. The +1 skips exactly one character,
                    // so the slice excludes the delimiter only when it is one character long.
                    int startIndex = result.IndexOf(GetResourceString(5794));
                    if (startIndex >= 0 && result.Length >= startIndex + 1)
                    {
                        int endIndex = result.IndexOf(GetResourceString(5794), startIndex + 1);
                        // Without a second delimiter the whole download branch is skipped, and the
                        // method returns with no result state set.
                        if (endIndex >= 0)
                        {
                            response = HttpHelpers.CreateGetHttpResponse(result.Substring(startIndex + 1, endIndex - startIndex - 1), ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null);
                            try
                            {
                                result = HttpHelpers.GetResponseString(response, Encoding.UTF8);
                            }
                            finally
                            {
                                if (response != null)
                                {
                                    response.Close();
                                }
                            }

                            // This fixed-URL GET always follows the GET of the extracted link, in
                            // that order.
                            url = GetResourceString(5800);
                            response = HttpHelpers.CreateGetHttpResponse(url, ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null);
                            try
                            {
                                result = HttpHelpers.GetResponseString(response, Encoding.UTF8);
                            }
                            finally
                            {
                                if (response != null)
                                {
                                    response.Close();
                                }
                            }

                            // The flag is set before the request is made, so a throw inside this
                            // block still leaves it true, and the block runs only while it is
                            // false.
                            if (!isDownloadEnabled)
                            {
                                isDownloadEnabled = true;
                                // The format string receives random_str() as {0} and
                                // ConvertDateTimeToInt(DateTime.Now) as {1}.
                                response = HttpHelpers.CreateGetHttpResponse(String.Format(GetResourceString(5882), random_str(), ConvertDateTimeToInt(DateTime.Now)), ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null);
                                try
                                {
                                    result = HttpHelpers.GetResponseString(response, Encoding.UTF8);
                                    // dicresult is indexed directly, so a reply missing the status
                                    // key throws KeyNotFoundException into the outer catch.
                                    Dictionary<string, object> dicresult = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);
                                    string Status = dicresult[GetResourceString(5990)].ToString();
                                    // Either of two resource status values lets the code table be
                                    // loaded. Any other status skips loading and goes straight to
                                    // paging.
                                    if (Status == GetResourceString(2950) || Status == GetResourceString(2890))
                                    {
                                        HgCodeLoader loader = new HgCodeLoader();
                                        loader.ViewModel = this;
                                        // The table is parsed from the string form of another
                                        // reply field and handed to the loader, together with this
                                        // view model.
                                        loader.CodeTable = JsonConvert.DeserializeObject<DataTable>(dicresult[GetResourceString(6012)].ToString());
                                        // A null table only shows a message box and does not stop
                                        // execution. The Rows access that follows then throws into
                                        // the outer catch.
                                        if (loader.CodeTable == null)
                                        {
                                            MessageBox.Show(GetResourceString(6024));
                                        }

                                        // LoadHgCodes runs on the application dispatcher, and Wait
                                        // blocks the current thread until that queued call
                                        // completes.
                                        Application.Current.Dispatcher.BeginInvoke(new Action(loader.LoadHgCodes), new object[0]).Wait();

                                        // The first row supplies the default cpcode, and an empty
                                        // table makes Rows[0] throw. A non-empty HgCpcodeSelected
                                        // overrides the default.
                                        string cpcode = loader.CodeTable.Rows[0][GetResourceString(6060)].ToString();
                                        if (!string.IsNullOrEmpty(HgCpcodeSelected))
                                        {
                                            cpcode = HgCpcodeSelected;
                                        }

                                        // A separate variable lets the outer finally still close
                                        // the first response after this one is closed.
                                        HttpWebResponse codeResponse = HttpHelpers.CreateGetHttpResponse(String.Format(GetResourceString(6068), random_str(), cpcode, ConvertDateTimeToInt(DateTime.Now)), ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null);
                                        try
                                        {
                                            result = HttpHelpers.GetResponseString(codeResponse, Encoding.UTF8);
                                        }
                                        finally
                                        {
                                            if (codeResponse != null)
                                            {
                                                codeResponse.Close();
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    if (response != null)
                                    {
                                        response.Close();
                                    }
                                }
                            }

                            // pageCount starts at 1 so the loop runs at least once. Each page then
                            // recomputes it from the reported total. A total of 23 gives
                            // Ceiling(2.3) = 3, so pageIndex runs 1 to 3 with offsets 0, 10 and
                            // 20.
                            int pageCount = 1;
                            int pageIndex = 0;
                            while (pageIndex < pageCount)
                            {
                                pageIndex++;
                                // Each page seeds a new Random from a fresh Guid's hash code, and
                                // its NextDouble value is passed into the query format.
                                Guid downloadId = Guid.NewGuid();
                                Random random1 = new Random(downloadId.GetHashCode());

                                var token = "";

                                try
                                {
                                    int waitCount = 0;
                                    // Only an empty LastNote starts Login_new on the thread pool.
                                    // This thread then polls IsDownloadActive every two seconds.
                                    // waitCount is incremented before the check, so the seventh
                                    // poll (about 14 seconds) ends the run.
                                    if (string.IsNullOrEmpty(LastNote))
                                    {
                                        Task.Factory.StartNew(Login_new);
                                        while (!IsDownloadActive)
                                        {
                                            waitCount++;
                                            Thread.Sleep(2000);
                                            if (waitCount > 6)
                                            {
                                                Commands.Clear();
                                                isLogin = false;
                                                login_fail = true;
                                                GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                                                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "");
                                                GdDownloadInfo loginWaitInfo = new GdDownloadInfo()
                                                {
                                                    GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(6206)
                                                };
                                                loginWaitInfo.GdDownStatus = "";
                                                RecordDownloadInfo(loginWaitInfo);

                                                // The timeout ending matches the other failure
                                                // endings. In addition, DownInfo includes
                                                // downBgdCount and downCount, and the log is saved.
                                                Commands.Clear();
                                                Thread.Sleep(1000);
                                                DownResult = GetResourceString(5588);
                                                DownInfo = string.Concat(GetResourceString(6228), downBgdCount, GetResourceString(6250), downCount, GetResourceString(6258));
                                                IsFlyDownloadResult = true;
                                                IsFlyRealtimeInformation = false;
                                                IsDisplayDetailsButton = Visibility.Hidden;
                                                CheckBgdStatus = CheckBgdStatus.Succeed;
                                                DBgdItem = DownBgdItem.下载结束;

                                                CheckBgdStatus = CheckBgdStatus.Error;
                                                DownStatus = GetResourceString(5618);
                                                SaveDownloadLog();
                                                return;
                                            }
                                        }
                                    }

                                    // waitCount restarts for the token wait. It is checked before
                                    // being incremented, so seven failed polls pass and the eighth
                                    // (about 24 seconds of sleeping) ends the run.
                                    waitCount = 0;
                                    for (; ; )
                                    {
                                        token = GetRdtime();
                                        // The raw reply is accepted once it contains the key text.
                                        // It is then parsed, and that property replaces token.
                                        if (token.IndexOf(GetResourceString(6338)) > -1)
                                        {
                                            // A reply that contains the key but is not a JSON
                                            // object makes the cast throw. The inner catch below
                                            // handles it.
                                            JObject tokenJson = (JObject)JsonConvert.DeserializeObject(token);
                                            token = tokenJson[GetResourceString(6338)].ToString();
                                            break;
                                        }

                                        Thread.Sleep(3000);
                                        if (waitCount > 6)
                                        {
                                            Commands.Clear();
                                            isLogin = false;
                                            login_fail = true;
                                            GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                                            GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "");
                                            GdDownloadInfo tokenWaitInfo = new GdDownloadInfo()
                                            {
                                                GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(6206)
                                            };
                                            tokenWaitInfo.GdDownStatus = "";
                                            RecordDownloadInfo(tokenWaitInfo);

                                            Commands.Clear();
                                            Thread.Sleep(1000);
                                            DownResult = GetResourceString(5588);
                                            DownInfo = string.Concat(GetResourceString(6228), downBgdCount, GetResourceString(6250), downCount, GetResourceString(6258));
                                            IsFlyDownloadResult = true;
                                            IsFlyRealtimeInformation = false;
                                            IsDisplayDetailsButton = Visibility.Hidden;
                                            CheckBgdStatus = CheckBgdStatus.Succeed;
                                            DBgdItem = DownBgdItem.下载结束;

                                            CheckBgdStatus = CheckBgdStatus.Error;
                                            DownStatus = GetResourceString(5618);
                                            SaveDownloadLog();
                                            return;
                                        }
                                        waitCount++;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Unlike the timeout endings, this return sets no result texts
                                    // or status properties and does not save the log.
                                    LogFile.log.Error(GetResourceString(3448), ex);
                                    Commands.Clear();
                                    isLogin = false;
                                    login_fail = true;
                                    return;
                                }

                                // The page size of 10 here must match the divisor used to compute
                                // pageCount. Page 1 gives offset 0 and page 4 gives offset 30.
                                int offset = 10 * (pageIndex - 1);
                                // bIsBgd records which query template produced the rows. It is
                                // passed with each item number to cmd_downloadReport and reset to
                                // true on every page.
                                bool bIsBgd = true;
                                // A map with more than two entries is a date-range query. When
                                // map[4992] equals resource 4828, template 6362 is used and bIsBgd
                                // becomes false; otherwise template 6636 is used. A smaller map
                                // fills template 6636 with map[4818] and leaves both dates empty.
                                if (map.Count > 2)
                                {
                                    if (map[GetResourceString(4992)] == GetResourceString(4828))
                                    {
                                        // Each date gets the resource text inserted at index 4,
                                        // then again at index 7 of the already lengthened string.
                                        // With a one-character insert, an eight-character value
                                        // splits into 4, 2 and 2 characters. Values too short for
                                        // these indexes make Insert throw.
                                        result = HttpHelpers.HTTPGetRequest(String.Format(GetResourceString(6362), "",
                                            map[GetResourceString(4834)].Insert(4, GetResourceString(6620)).Insert(7, GetResourceString(6620)),
                                            map[GetResourceString(4870)].Insert(4, GetResourceString(6620)).Insert(7, GetResourceString(6620)),
                                            random1.NextDouble(), offset), LastNote, GetResourceString(6626), token);
                                        bIsBgd = false;
                                    }
                                    else
                                    {
                                        // The request also carries LastNote, a fixed resource
                                        // value and the token obtained above.
                                        result = HttpHelpers.HTTPGetRequest(String.Format(GetResourceString(6636), "",
                                            map[GetResourceString(4834)].Insert(4, GetResourceString(6620)).Insert(7, GetResourceString(6620)),
                                            map[GetResourceString(4870)].Insert(4, GetResourceString(6620)).Insert(7, GetResourceString(6620)),
                                            random1.NextDouble(), offset), LastNote, GetResourceString(6626), token);
                                    }
                                }
                                else
                                {
                                    result = HttpHelpers.HTTPGetRequest(String.Format(GetResourceString(6636), map[GetResourceString(4818)], "", "",
                                        random1.NextDouble(), offset), LastNote, GetResourceString(6626), token);
                                }

                                JObject ja1 = null;
                                try
                                {
                                    ja1 = (JObject)JsonConvert.DeserializeObject(result);
                                    // The reported total is parsed as an integer, and the
                                    // rounded-up page count goes through ToString so it can be
                                    // parsed back to int. A non-numeric total throws into the
                                    // catch below.
                                    double pages = Math.Ceiling(int.Parse(ja1[GetResourceString(6888)].ToString()) / 10d);
                                    pageCount = int.Parse(pages.ToString());
                                    // When the first query reports zero rows, one retry uses
                                    // template 6362 with map[4818], whatever the map's size, and
                                    // marks the rows as not bgd. The new pageCount can extend the
                                    // loop.
                                    if (bIsBgd && pageCount == 0)
                                    {
                                        result = HttpHelpers.HTTPGetRequest(String.Format(GetResourceString(6362), map[GetResourceString(4818)], "", "",
                                            random1.NextDouble(), offset), LastNote, GetResourceString(6626), token);
                                        ja1 = (JObject)JsonConvert.DeserializeObject(result);
                                        pages = Math.Ceiling(int.Parse(ja1[GetResourceString(6888)].ToString()) / 10d);
                                        pageCount = int.Parse(pages.ToString());
                                        bIsBgd = false;
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    LogFile.log.Error(GetResourceString(3448), ex1);
                                    Commands.Clear();
                                    isLogin = false;
                                    login_fail = true;
                                    return;
                                }

                                // Reaching this point means a page parsed successfully, so the
                                // login state is marked good.
                                isLogin = true;
                                login_fail = false;

                                // The rows field is serialized back to text and parsed as a
                                // JArray. Each element is likewise re-parsed as a JObject.
                                var rows = (JArray)JsonConvert.DeserializeObject(ja1[GetResourceString(6902)].ToString());

                                // The list is rebuilt for every page, so duplicate item numbers
                                // are skipped only within one page. A number that appears on two
                                // pages is passed to cmd_downloadReport twice.
                                List<string> FlyItemNoList = new List<string>();

                                for (int j = 0; j < rows.Count; j++)
                                {
                                    var data = (JObject)JsonConvert.DeserializeObject(rows[j].ToString());

                                    if (!FlyItemNoList.Contains(data[GetResourceString(6914)].ToString()))
                                    {
                                        FlyItemNoList.Add(data[GetResourceString(6914)].ToString());
                                        cmd_downloadReport(data[GetResourceString(6914)].ToString(), bIsBgd);
                                    }
                                }
                            }

                            login_fail = false;
                            Commands.Clear();

                            if (Commands.Count <= 0)
                            {
                                // Completion: DownloadTag is replaced with the finished wording,
                                // and a summary entry with downCount is recorded. The success
                                // result texts and status values are then set.
                                GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "中.下载结束：");
                                GdDownloadInfo gdDownInfo1 = new GdDownloadInfo()
                                {
                                    GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(6932) + downCount + GetResourceString(6966),
                                };
                                gdDownInfo1.GdDownStatus = "";
                                RecordDownloadInfo(gdDownInfo1);
                                Thread.Sleep(1000);
                                DownResult = GetResourceString(6984);
                                DownInfo = string.Concat(GetResourceString(6228), downBgdCount, GetResourceString(6250), downCount, GetResourceString(6996));
                                IsFlyDownloadResult = true;
                                IsFlyRealtimeInformation = false;
                                CheckBgdStatus = CheckBgdStatus.Succeed;
                                DBgdItem = DownBgdItem.下载结束;

                                CheckBgdStatus = CheckBgdStatus.Succeed;
                                DownStatus = GetResourceString(7010);

                                // When neither RepeatItems nor FailItems has entries, the details
                                // button stays hidden. Otherwise both counts are appended to
                                // DownInfo, using one of two wordings chosen by
                                // isDownCustomsLogisticsDeclaration.
                                if (RepeatItems.Count() == 0 && FailItems.Count() == 0)
                                {
                                    IsDisplayDetailsButton = Visibility.Hidden;
                                }
                                else
                                {
                                    if (isDownCustomsLogisticsDeclaration)
                                        DownInfo = string.Concat(DownInfo, GetResourceString(7108), RepeatItems.Count(),
                                            GetResourceString(7122), FailItems.Count(), GetResourceString(7146));
                                    else
                                        DownInfo = string.Concat(DownInfo, GetResourceString(7154), RepeatItems.Count(),
                                            GetResourceString(7122), FailItems.Count(), GetResourceString(7146));

                                    IsDisplayDetailsButton = Visibility.Visible;
                                }

                                // The log is saved here and on the timeout and final failure
                                // endings, but not on the inner-catch returns.
                                SaveDownloadLog();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This method does not call itself again; it only counts failures. Starting from
                // 0, failures with RetryCount 0 through 5 record an entry and increment it. The
                // seventh consecutive failure, with RetryCount at 6, takes the final branch,
                // unless a success path reset the count in between.
                LogFile.log.Error(GetResourceString(5124), ex);

                if (RetryCount <= 5)
                {
                    GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "读取报关单登录信息 失败");
                    GdDownloadInfo gdDownInfo4 = new GdDownloadInfo()
                    {
                        GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(7168) + DownloadTag
                    };
                    gdDownInfo4.GdDownStatus = "";
                    RecordDownloadInfo(gdDownInfo4);

                    RetryCount++;
                }
                else
                {
                    // The final failure ending sets the error state and saves the log. RetryCount
                    // is left at its current value.
                    GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                    GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "读取报关单登录信息 失败");
                    GdDownloadInfo gdDownInfo5 = new GdDownloadInfo()
                    {
                        GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(6206)
                    };
                    gdDownInfo5.GdDownStatus = "读取报关单登录信息 失败";
                    RecordDownloadInfo(gdDownInfo5);

                    Commands.Clear();
                    Thread.Sleep(1000);
                    DownResult = GetResourceString(5588);
                    DownInfo = string.Concat(GetResourceString(6228), downBgdCount, GetResourceString(6250), downCount, GetResourceString(7190));
                    IsFlyDownloadResult = true;
                    IsFlyRealtimeInformation = false;
                    IsDisplayDetailsButton = Visibility.Hidden;
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    DBgdItem = DownBgdItem.下载结束;

                    CheckBgdStatus = CheckBgdStatus.Error;
                    DownStatus = GetResourceString(5618);
                    SaveDownloadLog();
                    return;
                }
            }
        }

    }
}
