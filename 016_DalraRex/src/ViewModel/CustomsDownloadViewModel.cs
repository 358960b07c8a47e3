/*
 * Runs a customs declaration download from a view model by working through two shared queues,
 * GdDownList for export queries and subTaskItems for import queries, one head item at a time until
 * both are empty. After each step, the finally block turns any collected listBgdSpxh values into
 * batched SQL text, hands the batches to JXnIIbQooN.UserDefineExecute and clears the list.
 * Progress is shown by appending GdDownloadInfo entries. Each new entry carries the FIdIRumB7i
 * marker, and the next stage strips that marker from the first entry in GdDownInfoItems. cmd_login
 * fetches a page, pulls three named regex groups from it into fields, then calls readCard, which
 * loads a local page in a WebBrowser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElraDor.Helper;
using ETRIMP_Common;
using DalraRex.Model;
using DalraRex.Helper;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

namespace DalraRex.ViewModel
{
    public partial class CustomsDownloadViewModel : ObservableObject
    {
        public void doCmd()
        {
            GdDownloadInfo startInfo = new GdDownloadInfo();
            startInfo.Message = DateTime.Now.ToLongTimeString() + GetString(29992) + FIdIRumB7i;
            startInfo.Status = "";
            AddGdDownInfo(startInfo);
            DateTime lastTime = DateTime.Now;
            // When there are no export queries but import queries are waiting, the status passes
            // through Succeed and then Proceed, with DBgdItem set between the two, so the import
            // stage is announced before the loop starts.
            if (GdDownList.Count <= 0 && subTaskItems.Count > 0)
            {
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DBgdItem = DownBgdItem.进口关单;
                CheckBgdStatus = CheckBgdStatus.Proceed;
            }
            while (GdDownList.Count > 0 || subTaskItems.Count > 0)
            {
                // Times are reduced to seconds within the current hour. lastTime is reset once
                // more than three seconds have passed: 10:05 gives 5*60+5+3 = 308, and a check at
                // 10:09 gives 309, which is larger.
                int lastSeconds = lastTime.Minute * 60 + lastTime.Second + 3;
                int nowMinutes = DateTime.Now.Minute * 60;
                if (lastSeconds < nowMinutes + DateTime.Now.Second)
                {
                    lastTime = DateTime.Now;
                }
                try
                {
                    try
                    {
                        if (GdDownList.Count > 0)
                        {
                            // Only the head item is read here. The item is passed by ref, so the
                            // download call may replace it.
                            Dictionary<string, string> exportQuery = GdDownList[0];
                            string reportType = exportQuery[GetString(29904)];
                            if (reportType == GetString(1814))
                            {
                                // Export items take the mode argument 1 or 3, depending on which
                                // of the two type strings matches.
                                cmd_downloadExportBgd(ref exportQuery, 1);
                            }
                            else if (reportType == GetString(1744))
                            {
                                cmd_downloadExportBgd(ref exportQuery, 3);
                            }
                            else
                            {
                                // Any other type clears the whole export queue, so the loop does
                                // not keep meeting the same unhandled item.
                                GdDownList.Clear();
                            }
                        }
                        else if (subTaskItems.Count > 0)
                        {
                            Dictionary<string, string> importQuery = subTaskItems[0];
                            string importType = importQuery[GetString(29904)];
                            if (importType == GetString(1814))
                            {
                                cmd_downloadImportBgd(ref importQuery);
                            }
                            else
                            {
                                // Import items have only one recognised type, and anything else
                                // empties the import queue.
                                subTaskItems.Clear();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, GetString(29228));
                        // Returning here still runs the finally block, so values collected before
                        // the failure are written out first.
                        return;
                    }
                }
                finally
                {
                    if (listBgdSpxh != null && listBgdSpxh.Count > 0)
                    {
                        int count = 0;
                        // Values are de-duplicated, and single quotes are doubled before
                        // formatting, so O'Brien becomes O''Brien inside the SQL text.
                        List<string> distinctSpxh = listBgdSpxh.Distinct().ToList();
                        List<string> sqlList = new List<string>();
                        StringBuilder spxhBuilder = new StringBuilder();
                        foreach (string spxh in distinctSpxh)
                        {
                            spxhBuilder.Append(string.Format(GetString(1938), spxh.Replace("'", "''")));
                            count++;
                            // A statement is emitted after every 5000 distinct values. For 12000
                            // values, that gives batches at 5000 and 10000, and the remaining 2000
                            // are handled after the loop.
                            if (count % 5000 != 0)
                            {
                                continue;
                            }
                            if (spxhBuilder.Length > 0)
                            {
                                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.OldSystem)
                                {
                                    // Remove drops the builder's last character before the
                                    // statement is built.
                                    sqlList.Add(GetString(28270) + spxhBuilder.Remove(spxhBuilder.Length - 1, 1).ToString() + GetString(2582));
                                }
                                else
                                {
                                    sqlList.Add(GetString(28648) + spxhBuilder.Remove(spxhBuilder.Length - 1, 1).ToString() + GetString(2582));
                                    // Remove has already changed the builder, so this second
                                    // statement uses the same trimmed text as the one before it.
                                    sqlList.Add(GetString(28914) + spxhBuilder.ToString() + GetString(2582));
                                }
                            }
                            spxhBuilder.Clear();
                        }
                        // Flushes the final partial batch. It is skipped when the count was an
                        // exact multiple of 5000, because the builder was cleared at that point.
                        if (spxhBuilder.Length > 0)
                        {
                            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.OldSystem)
                            {
                                sqlList.Add(GetString(28270) + spxhBuilder.Remove(spxhBuilder.Length - 1, 1).ToString() + GetString(2582));
                            }
                            else
                            {
                                sqlList.Add(GetString(28648) + spxhBuilder.Remove(spxhBuilder.Length - 1, 1).ToString() + GetString(2582));
                                sqlList.Add(GetString(28914) + spxhBuilder.ToString() + GetString(2582));
                            }
                        }
                        JXnIIbQooN.UserDefineExecute(sqlList);
                        // Clearing the list after execution keeps the next loop pass from writing
                        // the same values again.
                        listBgdSpxh.Clear();
                    }
                }
            }
        }

        public void cmd_login()
        {
            GdDownloadInfo lastInfo = GdDownInfoItems.First();
            lastInfo.Message = lastInfo.Message.Replace(FIdIRumB7i, "");
            GdDownloadInfo loginInfo = new GdDownloadInfo();
            loginInfo.Message = DateTime.Now.ToLongTimeString() + GetString(30024) + FIdIRumB7i;
            loginInfo.Status = "";
            AddGdDownInfo(loginInfo);
            string loginUrl = GetString(30044);
            // The GET request uses the configured download timeout.
            HttpWebResponse response = DradaZo.HttpHelpers.CreateGetHttpResponse(loginUrl, GlobalSystemParam.DownBGDTimeout, null, null);
            string html;
            try
            {
                html = DradaZo.HttpHelpers.GetResponseString(response, Encoding.UTF8);
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            try
            {
                string pattern = GetString(30268);
                // One pattern template is filled with three different group names. If a pattern
                // finds no match, its field gets an empty string.
                lnnIs6w6Sd = new Regex(string.Format(pattern, GetString(30352))).Match(html).Groups[GetString(30352)].Value;
                LgPIxK0Jlv = new Regex(string.Format(pattern, GetString(30368))).Match(html).Groups[GetString(30368)].Value;
                Re7IjS80Hw = new Regex(string.Format(pattern, GetString(30392))).Match(html).Groups[GetString(30392)].Value;
            }
            catch (Exception ex)
            {
                // If parsing fails, the error is logged with no context text, and any field not
                // yet assigned keeps its earlier value.
                CommonFunctions.WriteExceptionLog(ex, "");
            }
            WBReadCard readCardHandler = new WBReadCard(readCard);
            // Invoking the delegate directly runs readCard synchronously, on the same thread,
            // before cmd_login returns.
            readCardHandler.Invoke();
        }

        public void readCard()
        {
            GdDownloadInfo lastInfo = GdDownInfoItems.First();
            lastInfo.Message = lastInfo.Message.Replace(FIdIRumB7i, "");
            GdDownloadInfo readInfo = new GdDownloadInfo();
            readInfo.Message = DateTime.Now.ToLongTimeString() + GetString(30400) + FIdIRumB7i;
            readInfo.Status = "";
            AddGdDownInfo(readInfo);
            WebBrowser browser = new WebBrowser();
            browser.ScriptErrorsSuppressed = true;
            // Builds the page path under the application's base directory, then replaces one
            // substring in it.
            string pageUrl = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GetString(30424)).Replace(GetString(30458), GetString(30468));
            // The handler is attached before Navigate so that the completion event is not missed.
            browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wb_Navigated);
            browser.Navigate(pageUrl);
            try
            {
                // The method blocks here, and Application.DoEvents pumps messages so the browser
                // can load and wb_Navigated can run. Any exception while waiting is swallowed, and
                // the method simply returns.
                while (browser.ReadyState < WebBrowserReadyState.Complete || browser.IsBusy)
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
