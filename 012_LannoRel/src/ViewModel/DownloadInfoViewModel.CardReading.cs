/*
 * Reads an SD card's data by loading a local HTML page in a WinForms WebBrowser, calling its
 * script functions to log in and fetch card details, then splits a requested flight-date range
 * into per-month download commands and runs them. readCard logs a start line, navigates to
 * SD_New.html and pumps messages until the page finishes loading, which fires
 * _wb_DocumentCompleted. That handler calls getImageUrl with loginLt, loginExecution and
 * CardPassword, and either fills cardPageResult and sets isLogin or puts the view model into a
 * failed state. datePreDeal appends entries to m_cmds, and doCmd repeatedly hands m_cmds[0] to
 * cmd_downloadReports; log lines go through SingleTonLogList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElraDor.Helper;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Windows;
using LannoRel.View;
using LannoRel.Model;
using System.Threading;
using ETRIMP_Common;

namespace LannoRel.ViewModel
{
    public partial class DownloadInfoViewModel : ObservableObject
    {
        /// <summary>
        /// 读取SD卡数据
        /// </summary>
        public void readCard()
        {
            // Removes newestLogMark from the first item's text before the new line is logged, so only
            // the newest entry carries it.
            SdDownInfoItems.First().Info = SdDownInfoItems.First().Info.Replace(newestLogMark, "");
            SdDownloadInfo d = new SdDownloadInfo();
            // Only this new line carries newestLogMark, because the mark was just stripped from
            // the first item above.
            d.Info = DateTime.Now.ToLongTimeString() + ":" + "检测到SD卡,开始加载Contoso系统..." + newestLogMark;
            d.Files = "";
            SingleTonLogList(d);

            // A new browser is created on every call, and _wb_DocumentCompleted disposes it once
            // the page has been handled.
            System.Windows.Forms.WebBrowser browser = new System.Windows.Forms.WebBrowser();
            browser.ScriptErrorsSuppressed = true;
            // The path is built from the application folder, with backslashes turned into forward
            // slashes before navigating.
            string pagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SD_New.html").Replace("\\", "/");
            browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(_wb_DocumentCompleted);
            browser.Navigate(pagePath);
            try
            {
                // This waits on the calling thread, and DoEvents keeps messages flowing so
                // DocumentCompleted can fire; the loop ends when the page is complete and the
                // browser is no longer busy.
                while ((browser.ReadyState != WebBrowserReadyState.Complete) || browser.IsBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// SD卡和服务器网络是否连接
        /// </summary>
        public bool Isconnected()
        {
            // The result is true only when the ping succeeds; a failed ping or any exception gives
            // false.
            bool connected = false;
            try
            {
                if (new SdDownHelper().PingIpOrDomainName("sdserver.example"))
                {
                    connected = true;
                }
                else
                {
                    connected = false;
                }
            }
            catch
            {
                connected = false;
            }
            return connected;
        }

        void _wb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Results from an earlier card read are cleared, so a failed read leaves
            // cardPageResult empty.
            cardPageResult.Clear();
            System.Windows.Forms.WebBrowser wb = (System.Windows.Forms.WebBrowser)sender;
            wb.ScriptErrorsSuppressed = true;
            // The script gets the login tokens and the card password; its return value picks one
            // of three branches: null, exactly "success", or text containing "error".
            object watb = wb.Document.InvokeScript("getImageUrl", new string[] { loginLt, loginExecution, CardPassword });
            if (watb != null)
            {
                if (watb.ToString() == "success")
                {
                    cardPageResult["RESULT"] = watb.ToString();
                    // These calls assume each script function returns a value; a null return would
                    // throw on ToString.
                    cardPageResult["BOX_NO"] = wb.Document.InvokeScript("getBoxNo").ToString();
                    cardPageResult["TOTAL"] = wb.Document.InvokeScript("getTotal").ToString();
                    // The password is kept both in cardPagePassword and under the "PWD" key.
                    cardPagePassword = cardPageResult["PWD"] = wb.Document.InvokeScript("getPwd").ToString();
                    isLogin = true;
                }
                else if (watb.ToString().Contains("error"))
                {
                    //网站主动关闭
                    SdDownInfoItems.First().Files = "无";
                    SdDownInfoItems.First().Info = SdDownInfoItems.First().Info.Replace(newestLogMark, "");
                    // Pauses one second on the handler's thread before the failure status is
                    // published.
                    Thread.Sleep(1000);
                    DownResult = "读取失败";
                    DownInfo = "网站主动关闭";

                    IsFlyRealtimeInformation = false;

                    IsDisplayDetailsButton = Visibility.Hidden;
                    // CheckSdStatus is set to Succeed and then to Error, so its final value is
                    // Error.
                    CheckSdStatus = CheckSdStatus.Succeed;
                    DSdItem = DownSdItem.下载结束;
                    CheckSdStatus = CheckSdStatus.Error;

                    string logText = DateTime.Now + ":html 驱动锁页失败，服务器验证失败." + CardPassword;
                    LogHelper.Write(logText, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DownloadLog.txt"));
                    // Only the "error:" prefix is removed for display, e.g. "error:timeout"
                    // becomes "timeout".
                    ErrorMessage = watb.ToString().Replace("error:", "");
                    // After this failure the card password entry is made visible so it can be
                    // entered again.
                    IsShowCardPwd = Visibility.Visible;
                }
                else
                {
                    // Reached for any non-null result that is neither "success" nor contains
                    // "error".
                    SdDownInfoItems.First().Files = "无";
                    SdDownInfoItems.First().Info = SdDownInfoItems.First().Info.Replace(newestLogMark, "");
                    Thread.Sleep(1000);
                    DownResult = "读取失败";
                    DownInfo = "网站无实体卡信息";
                    IsFlyDownloadResult = true;
                    IsFlyRealtimeInformation = false;

                    IsDisplayDetailsButton = Visibility.Hidden;
                    CheckSdStatus = CheckSdStatus.Succeed;
                    DSdItem = DownSdItem.下载结束;
                    CheckSdStatus = CheckSdStatus.Error;
                    this.DownStatus = "停止下载！";
                }
            }
            else
            {
                // A null script result is reported as the card being removed or the file not
                // opening.
                SdDownInfoItems.First().Files = "无";
                SdDownInfoItems.First().Info = SdDownInfoItems.First().Info.Replace(newestLogMark, "");
                Thread.Sleep(1000);
                DownResult = "读取失败";
                this.DownInfo = "SD卡被拔掉或者文件无法打开";
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = false;

                IsDisplayDetailsButton = Visibility.Hidden;
                CheckSdStatus = CheckSdStatus.Succeed;
                DSdItem = DownSdItem.下载结束;
                CheckSdStatus = CheckSdStatus.Error;
                this.DownStatus = "停止下载！";
            }
            // The browser is disposed here, at the end of every branch.
            wb.Dispose();
        }

        /// <summary>
        /// 写定单条下载信息
        /// </summary>
        /// <param name="addedSdDownloadInfo"></param>
        private void SingleTonLogList(SdDownloadInfo addedSdDownloadInfo)
        {
            try
            {
                LogList.Add(addedSdDownloadInfo);
                // Dispatcher.Invoke runs the scroll on the main window's thread and waits for it,
                // so this method can be called from another thread.
                WindowManager.MainWindow.Dispatcher.Invoke(new Action(() =>
                {
                    WindowManager.MainWindow._readInfoScroll.ScrollToBottom();
                }), new object[0]);
            }
            catch (Exception ex)
            {
                // A failure to add or scroll is only written to DownloadLog.txt along with the
                // current item count; the entry is not retried.
                LogHelper.Write(DateTime.Now + "  send0--" + SdDownInfoItems.Count.ToString() + "   e -- " + ex.ToString(), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DownloadLog.txt"));
            }
        }

        /// <summary>
        /// 按月拆分日期区间并加入命令集
        /// </summary>
        /// <param name="result">包含起止日期的命令</param>
        public void datePreDeal(Dictionary<string, string> result)
        {
            try
            {
                // The cutoff is the last day of the month five months before now; pieces ending
                // after it get ISREPORT "YES", the others "NO".
                DateTime lastDate = DateTime.Now.AddMonths(-5);
                DateTime FirstDayOfMonth = new DateTime(lastDate.Year, lastDate.Month, 1);
                DateTime lastDayOfMonth = FirstDayOfMonth.AddMonths(1).AddDays(-1);

                // Both dates must be "yyyyMMdd"; a missing key or a bad format throws and is
                // logged by the catch below.
                DateTime beginDt = DateTime.ParseExact(result["FLIGHT_DATE"], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                int year = beginDt.Year;
                int month = beginDt.Month;

                DateTime endDt = DateTime.ParseExact(result["NEW_FLIGHT_DATE"], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                int year2 = endDt.Year;
                int month2 = endDt.Month;
                // monthlen counts month boundaries between the two dates and ignores the day, e.g.
                // the 15th of one month to the 10th two months later gives 2.
                int monthlen = (year2 - year) * 12 + (endDt.Month - beginDt.Month);
                Dictionary<string, string> item;
                if (monthlen == 0)
                {
                    // The single-month case keeps the original range unchanged as one command.
                    if (endDt <= lastDayOfMonth)
                    {
                        item = new Dictionary<string, string>();
                        item["ISREPORT"] = "NO";
                        item["FLIGHT_DATE"] = result["FLIGHT_DATE"];
                        item["NEW_FLIGHT_DATE"] = result["NEW_FLIGHT_DATE"];
                        m_cmds.Add(item);
                    }
                    else
                    {
                        item = new Dictionary<string, string>();
                        item["ISREPORT"] = "YES";
                        item["FLIGHT_DATE"] = result["FLIGHT_DATE"];
                        item["NEW_FLIGHT_DATE"] = result["NEW_FLIGHT_DATE"];
                        m_cmds.Add(item);
                    }
                }
                else
                {
                    string startdate = result["FLIGHT_DATE"];
                    // For that example the loop adds the 15th to the end of the first month, then
                    // the 1st to the end of the second month, and the last piece below runs from
                    // the 1st of the third month to the 10th.
                    while (monthlen > 0)
                    {
                        item = new Dictionary<string, string>();
                        item["FLIGHT_DATE"] = startdate;
                        string enddd = string.Format("{0}-{1}", year, month);
                        int day = DateTime.DaysInMonth(year, month);
                        // The "year-month" text parses to the first of that month, and adding
                        // DaysInMonth minus one days gives its last day.
                        DateTime dt = DateTime.Parse(enddd).AddDays(day - 1);
                        if (dt <= lastDayOfMonth)
                        {
                            item["ISREPORT"] = "NO";
                        }
                        else
                        {
                            item["ISREPORT"] = "YES";
                        }
                        enddd = DateTime.Parse(enddd).AddDays(day - 1).ToString("yyyyMMdd");
                        item["NEW_FLIGHT_DATE"] = enddd;
                        m_cmds.Add(item);
                        monthlen--;
                        month++;
                        if (month > 12)
                        {
                            year++;
                            month = 1;
                        }
                        // From here on the start date is the first of the next month, in the same
                        // "yyyyMMdd" form as the original FLIGHT_DATE.
                        startdate = new DateTime(year, month, 1).ToString("yyyyMMdd");
                    }
                    // The loop leaves monthlen at 0, so the final partial month is always added.
                    if (monthlen == 0)
                    {
                        item = new Dictionary<string, string>();
                        // The comparison here is strict, so an end date equal to the cutoff gets
                        // "YES", while the single-month case above gives it "NO".
                        if (endDt < lastDayOfMonth)
                        {
                            item["ISREPORT"] = "NO";
                        }
                        else
                        {
                            item["ISREPORT"] = "YES";
                        }
                        item["FLIGHT_DATE"] = startdate;
                        item["NEW_FLIGHT_DATE"] = result["NEW_FLIGHT_DATE"];
                        m_cmds.Add(item);
                    }
                }
            }

            catch (Exception ex)
            {
                // Pieces added before an exception remain in m_cmds.
                ex.WriteExceptionLog($"{"datePreDeal"} Error:");
            }
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public void doCmd()
        {
            SdDownloadInfo startInfo = new SdDownloadInfo();
            startInfo.Info = DateTime.Now.ToLongTimeString() + ":开始下载..." + newestLogMark;
            startInfo.Files = "";
            SingleTonLogList(startInfo);

            DateTime current = DateTime.Now;
            // The loop body never removes m_cmds[0] itself; it exits when the list becomes empty,
            // including after the Clear below, or when an exception breaks out.
            while (m_cmds.Count > 0)
            {
                //若执行时间已超过3秒，重新计时
                if (current.Minute * 60 + current.Second + 3 < DateTime.Now.Minute * 60 + DateTime.Now.Second)
                {
                    current = DateTime.Now;
                }
                try
                {
                    Dictionary<string, string> days;
                    days = m_cmds[0];
                    string str;
                    // A missing "ISREPORT" key throws, which is logged and stops the loop.
                    if ((str = days["ISREPORT"]) != null && (str == "YES" || str == "NO"))
                    {
                        cmd_downloadReports(ref days);
                    }
                    else
                    {
                        // Any value other than "YES" or "NO" discards every pending command.
                        m_cmds.Clear();
                    }
                }
                catch (Exception ex)
                {
                    ex.WriteExceptionLog($"{"doCmd"} Error:");
                    break;
                }
            }

            // The mark is moved off the first item so the completion line, which carries no mark,
            // follows the same logging pattern.
            SdDownInfoItems.First().Info = SdDownInfoItems.First().Info.Replace(newestLogMark, "");
            SdDownloadInfo endInfo = new SdDownloadInfo();
            // downCount is reported as it stands after all commands have run.
            endInfo.Info = DateTime.Now.ToLongTimeString() + ":下载完成,共下载" + downCount + "个文件.";
            endInfo.Files = "";
            SingleTonLogList(endInfo);
        }
    }
}
