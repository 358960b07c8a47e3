/*
 * Drives the login and status-reporting part of a download flow. Login_new runs RunDownloadFlow on
 * the WPF dispatcher. cmd_login fetches a page, pulls three values out of it with regular
 * expressions into shared fields, and then calls readCard. doLoginPost posts those fields together
 * with account and file values, then follows links scraped from three successive responses.
 * SetStatus ends a run by adding a timestamped log entry, filling the result properties and saving
 * the log. Each log write first strips DownloadTag from the first GdDownInfoItems entry, so only
 * the newest entry carries the tag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using System.Windows;
using TelriRix.Model;
using TelriRix.Helper;
using ETRIMP_Common;
using System.Net;
using System.Security.Cryptography;
using mshtml;
using System.Windows.Forms;

using System.Text.RegularExpressions;
using System.Collections;

namespace TelriRix.ViewModel
{
    public partial class ImportDownloadVM : ElraDor.Helper.ObservableObject
    {
        public void Login_new()
        {
            // Dispatcher.Invoke runs synchronously, so the caller is blocked until RunDownloadFlow
            // returns on the UI thread. The empty argument array matches the parameterless Action.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(RunDownloadFlow), new object[0]);
        }

        /// <summary>
        /// Index 0 and index 2 report completion, and only index 0 includes downCount in the log
        /// line. Index 1 reports failure and is the only case that reads msg. Any other index only
        /// strips the tag and saves the log.
        /// </summary>
        public void SetStatus(int index, string msg = "")
        {
            // GdDownInfoItems must hold at least one item, because First throws on an empty
            // sequence.
            GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "");
            switch (index)
            {
                case 0:
                case 2:
                    GdDownloadInfo downLoadInfo1 = new GdDownloadInfo();
                    if (index == 0)
                    {
                        downLoadInfo1.GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(6932) + downCount + GetResourceString(6966);
                    }
                    else
                    {
                        downLoadInfo1.GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(7242);
                    }
                    downLoadInfo1.GdDownStatus = "";
                    RecordDownloadInfo(downLoadInfo1);
                    // Pauses the calling thread for one second between writing the log entry and
                    // setting the result properties.
                    System.Threading.Thread.Sleep(1000);
                    DownResult = GetResourceString(6984);
                    DownInfo = GetResourceString(6228) + downBgdCount + GetResourceString(6250) + downCount + GetResourceString(7284);
                    IsFlyDownloadResult = true;
                    IsFlyRealtimeInformation = false;
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    DBgdItem = DownBgdItem.下载结束;
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    DownStatus = GetResourceString(7010);
                    // The details button is shown only when there are repeated or failed items.
                    // The text differs with noDataDownCover, while the counts stay the same.
                    if (RepeatItems.Count() != 0 || FailItems.Count() != 0)
                    {
                        if (noDataDownCover)
                        {
                            DownInfo = DownInfo + GetResourceString(7108) + RepeatItems.Count() + GetResourceString(7296) + FailItems.Count() + GetResourceString(7146);
                        }
                        else
                        {
                            DownInfo = DownInfo + GetResourceString(7154) + RepeatItems.Count() + GetResourceString(7296) + FailItems.Count() + GetResourceString(7146);
                        }
                        IsDisplayDetailsButton = Visibility.Visible;
                    }
                    else
                    {
                        IsDisplayDetailsButton = Visibility.Hidden;
                    }
                    break;
                case 1:
                    GdDownInfoItems.First().GdDownStatus = GetResourceString(5580);
                    GdDownloadInfo downLoadInfo2 = new GdDownloadInfo();
                    downLoadInfo2.GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(6206);
                    downLoadInfo2.GdDownStatus = "";
                    RecordDownloadInfo(downLoadInfo2);
                    // Only the failure path clears Commands.
                    Commands.Clear();
                    System.Threading.Thread.Sleep(1000);
                    DownResult = GetResourceString(5588);
                    // When the caller passes a message, it replaces the default failure text built
                    // from downBgdCount and downCount.
                    if (!string.IsNullOrEmpty(msg))
                    {
                        DownInfo = msg;
                    }
                    else
                    {
                        DownInfo = GetResourceString(7320) + downBgdCount + GetResourceString(6250) + downCount + GetResourceString(6258);
                    }
                    IsFlyDownloadResult = true;
                    IsFlyRealtimeInformation = false;
                    IsDisplayDetailsButton = Visibility.Hidden;
                    CheckBgdStatus = CheckBgdStatus.Succeed;
                    DBgdItem = DownBgdItem.下载结束;
                    CheckBgdStatus = CheckBgdStatus.Error;
                    DownStatus = GetResourceString(5618);
                    break;
                default:
                    break;
            }
            // The log is saved on every path, including an unrecognised index.
            SaveDownloadLog();
        }

        public void cmd_login()
        {
            GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "");
            GdDownloadInfo downLoadInfo = new GdDownloadInfo();
            // This entry ends with DownloadTag. The next log write removes the tag, so it marks
            // the step that is still in progress.
            downLoadInfo.GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(7346) + DownloadTag;
            downLoadInfo.GdDownStatus = "";
            RecordDownloadInfo(downLoadInfo);

            string url = GetResourceString(7366);
            // The GET uses GlobalSystemParam.DownBGDTimeout. The using block disposes the response
            // once its body has been read as UTF-8.
            HttpWebResponse response = TelriRix.Helper.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null);
            string pageData;
            using (response)
            {
                pageData = HttpHelpers.GetResponseString(response, Encoding.UTF8);
            }

            try
            {
                // Each pattern is this shared prefix plus a field name, and the value is read from
                // the named group of the same name. If the pattern does not match, the group's
                // Value is an empty string, so the field is cleared instead of an exception being
                // thrown.
                string compile = GetResourceString(7590);
                bgdNo = new Regex(compile + GetResourceString(7674)).Match(pageData).Groups[GetResourceString(7674)].Value;
                cardPassword = new Regex(compile + GetResourceString(7690)).Match(pageData).Groups[GetResourceString(7690)].Value;
                cookie = new Regex(compile + GetResourceString(7714)).Match(pageData).Groups[GetResourceString(7714)].Value;
            }
            catch (Exception err)
            {
                // The exception is passed to ExManager and execution goes on to readCard with
                // whatever fields were assigned before the failure.
                new ExManager().ProcessException(err, "");
            }

            // readCard is invoked synchronously through the WBReadCard delegate.
            WBReadCard readCardCallback = new WBReadCard(readCard);
            readCardCallback();
        }

        /// <summary>
        /// 登录模拟HttpRequest请求
        /// </summary>
        /// <returns>是否登录成功</returns>
        public bool doLoginPost()
        {
            string url = GetResourceString(7366);
            // The form carries the shared fields, including bgdNo, cardPassword and cookie taken
            // from the page in cmd_login. It also holds two empty values and one constant value.
            // Both cardPassword and CardPassword are sent, under different keys.
            IDictionary<string, string> data = new Dictionary<string, string>();
            data.Add(GetResourceString(7722), accountCode);
            data.Add(GetResourceString(7750), "");
            data.Add(GetResourceString(7766), fileName);
            data.Add(GetResourceString(7714), cookie);
            data.Add(GetResourceString(7782), filePath);
            data.Add(GetResourceString(7674), bgdNo);
            data.Add(GetResourceString(7690), cardPassword);
            data.Add(GetResourceString(7804), "");
            data.Add(GetResourceString(7824), CardPassword);
            data.Add(GetResourceString(7842), GetResourceString(7862));

            string s = "";
            HttpWebResponse response = HttpHelpers.CreatePostHttpResponse(url, data, GlobalSystemParam.DownBGDTimeout, null, null, Encoding.UTF8);
            using (response)
            {
                s = HttpHelpers.GetResponseString(response, Encoding.UTF8);
            }

            WebBrowser browser = new WebBrowser();
            browser.ScriptErrorsSuppressed = true;

            // Makes three hops. Each hop takes the text between two occurrences of the same
            // delimiter in the current response, appends it to a base URL, fetches that URL, and
            // replaces s with the new body.
            for (int i = 0; i < 3; i++)
            {
                int nIndex = 0;
                url = "";
                // On the second hop, the delimiter search starts at a marker string. If the marker
                // is absent, the login is reported as failed.
                if (i == 1)
                {
                    int nStart = s.IndexOf(GetResourceString(7878));
                    if (nStart < 0)
                    {
                        return false;
                    }
                    nIndex = s.IndexOf(GetResourceString(5794), nStart);
                    url = GetResourceString(7906);
                }
                else
                {
                    nIndex = s.IndexOf(GetResourceString(5794));
                    if (nIndex < 0)
                    {
                        return false;
                    }
                    url = GetResourceString(7924);
                }

                // Requires at least one character after the opening delimiter before the closing
                // delimiter is searched for.
                if (s.Length < nIndex + 1)
                {
                    return false;
                }
                int nEnd = s.IndexOf(GetResourceString(5794), nIndex + 1);
                if (nEnd < 0)
                {
                    return false;
                }
                // For example, with the opening delimiter at index 3 and the closing one at index
                // 7, Substring(4, 3) takes the three characters between them.
                url = url + s.Substring(nIndex + 1, nEnd - nIndex - 1);

                HttpWebResponse pageResponse = TelriRix.Helper.HttpHelpers.CreateGetHttpResponse(url, GlobalSystemParam.DownBGDTimeout, null, null);
                using (pageResponse)
                {
                    s = HttpHelpers.GetResponseString(pageResponse, Encoding.UTF8);
                }
            }

            browser.Dispose();

            // This success entry is written only after all three hops have succeeded. Each early
            // return of false skips it and leaves the earlier tagged entry in place.
            GdDownInfoItems.First().GdDownInfo = GdDownInfoItems.First().GdDownInfo.Replace(DownloadTag, "");
            GdDownloadInfo downLoadInfo1 = new GdDownloadInfo();
            downLoadInfo1.GdDownInfo = DateTime.Now.ToLongTimeString() + GetResourceString(7984) + DownloadTag + GetResourceString(8010);
            downLoadInfo1.GdDownStatus = "";
            RecordDownloadInfo(downLoadInfo1);
            return true;
        }

        /// <summary>
        /// 生成随机字符串函数
        /// </summary>
        /// <returns>产生的随机字符串</returns>
        public string random_str()
        {
            Random ran = new Random();
            double myran;
            myran = ran.NextDouble();
            // Starts from the string form of NextDouble, which is culture-dependent. For example,
            // "0.5" has length 3, so 13 digits are appended to reach 16. Next(9) yields 0 through
            // 8, so a 9 is never appended. A string that is already 16 characters or longer is
            // returned unchanged.
            string str = myran.ToString();
            while (true)
            {
                if (str.Length < 16)
                {
                    str += ran.Next(9).ToString();
                    continue;
                }
                return str;
            }
        }

        //ConvertDateTimeToInt函数，将DateTime转为毫秒级的Int
        public static String ConvertDateTimeToInt(System.DateTime time)
        {

            // The 1970-01-01 epoch is converted to local time, so passing a local DateTime gives
            // milliseconds elapsed since the Unix epoch.
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));

            // One tick is 100 nanoseconds, so dividing by 10000 gives milliseconds, and integer
            // division truncates the remainder. For example, 10,000,000 ticks after the epoch
            // returns "1000".
            return ((time.Ticks - startTime.Ticks) / 10000).ToString();
        }
    }
}
