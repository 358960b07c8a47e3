/*
 * Signs in with a port card through a browser page and then fetches customs declaration pages over
 * HTTP. ScheduleDocumentLoad runs RunBrowserSession on the WPF dispatcher. OnDocumentCompleted
 * then calls page scripts with StatusText, ErrorMessage and Password. It fills ResponseFields,
 * SessionKey and SharedKey, or sets lastResult2, statusMessage2 and isFinished on failure.
 * TrySubmitForm posts a form built from these shared fields and follows three GET links cut out of
 * each returned page. Each Fetch method sends one GET built from a format string, a random number,
 * its arguments and a millisecond timestamp; the last two also send SharedKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace DradaZo.Bgd
{
    /// <summary>
    /// 通用报关单查询
    /// </summary>
    public partial class BgdDownloadHelper
    {
        private void ScheduleDocumentLoad()
        {
            // Dispatcher.Invoke is synchronous, so this call blocks until RunBrowserSession has
            // run on the dispatcher's thread, where WinForms WebBrowser controls get the STA
            // thread they require.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(RunBrowserSession), new object[0]);
        }

        void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Clears fields from any earlier run so values from a previous card read cannot leak
            // into this one.
            ResponseFields.Clear();
            WebBrowser br = (WebBrowser)sender;
            br.ScriptErrorsSuppressed = true;

            // A null result from the page script is treated like an unconnected card.
            object key = br.Document.InvokeScript(LookupString(222696), new string[] { StatusText, ErrorMessage, Password });
            if (key == null)
            {
                // Each failure branch waits one second on the handler's thread before recording
                // the result.
                System.Threading.Thread.Sleep(1000);
                lastResult2 = RemoteResult.未连接口岸卡;
                statusMessage2 = LookupString(222708);
                isFinished = true;
            }
            else if (key.ToString().StartsWith(LookupString(222748)))
            {
                ResponseFields[LookupString(221286)] = key.ToString();
                ResponseFields[LookupString(219574)] = br.Document.InvokeScript(LookupString(222756)).ToString();
                ResponseFields[LookupString(219554)] = br.Document.InvokeScript(LookupString(222772)).ToString();
                // The chained assignment stores the same script result both in ResponseFields and
                // in SessionKey, which TrySubmitForm later posts.
                SessionKey = ResponseFields[LookupString(222790)] = br.Document.InvokeScript(LookupString(222806)).ToString();

                // A second script call passes Password plus a fixed argument; its result becomes
                // SharedKey unless it is null or contains the failure marker checked below.
                object cardKey = br.Document.InvokeScript(LookupString(222830), new string[] { Password, LookupString(222850) });
                if (cardKey == null)
                {
                    System.Threading.Thread.Sleep(1000);
                    lastResult2 = RemoteResult.未连接口岸卡;
                    statusMessage2 = LookupString(222708);
                    isFinished = true;
                }
                else if (cardKey.ToString().Contains(LookupString(222864)))
                {
                    System.Threading.Thread.Sleep(1000);
                    lastResult2 = RemoteResult.未连接口岸卡;
                    statusMessage2 = LookupString(222708);
                    isFinished = true;
                }
                else
                {
                    SharedKey = cardKey.ToString();
                    // parseSucceeded is set only once the card key is read too, so a run the
                    // checks above marked as finished is not taken for parsed.
                    parseSucceeded = true;
                }
            }
            else if (key.ToString().Contains(LookupString(222872)))
            {
                System.Threading.Thread.Sleep(1000);
                // This branch reports a wrong-password count, taking the script's own text with a
                // fixed prefix removed as the status message.
                lastResult2 = RemoteResult.口岸卡密码错误次数;
                statusMessage2 = key.ToString().Replace(LookupString(222884), "");
                isFinished = true;
            }
            else
            {
                System.Threading.Thread.Sleep(1000);
                lastResult2 = RemoteResult.未连接口岸卡;
                statusMessage2 = LookupString(222708);
                isFinished = true;
            }

            // The handler disposes the control that raised the event, so each WebBrowser is used
            // for one document load.
            br.Dispose();
        }

        /// <summary>
        /// 模拟表单数据提交
        /// </summary>
        /// <returns></returns>
        private bool TrySubmitForm()
        {
            string url = LookupString(222324);
            Dictionary<string, string> data = new Dictionary<string, string>();
            // Entries keep insertion order. Two fields are always posted empty, and the last entry
            // pairs a fixed name with a fixed value.
            data.Add(LookupString(222898), ResponseMessage);
            data.Add(LookupString(222926), "");
            data.Add(LookupString(222942), SessionKey);
            data.Add(LookupString(222672), FailureReason);
            data.Add(LookupString(222958), ResponseData);
            data.Add(LookupString(222632), StatusText);
            data.Add(LookupString(222648), ErrorMessage);
            data.Add(LookupString(222830), "");
            data.Add(LookupString(222980), Password);
            data.Add(LookupString(222998), LookupString(223018));

            string html = "";
            HttpWebResponse response = null;
            try
            {
                // Exceptions from the request or the read propagate to the caller; the finally
                // block only ensures the response is closed.
                response = HttpHelpers.CreatePostHttpResponse(url, data, timeoutMs, null, null, System.Text.Encoding.UTF8);
                html = HttpHelpers.ResponseToString(response, System.Text.Encoding.UTF8);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            WebBrowser webControl = new WebBrowser();
            webControl.ScriptErrorsSuppressed = true;
            // Runs three GETs in sequence, each parsing the page returned by the previous one.
            // Pass 1 uses a different marker and base URL from passes 0 and 2.
            for (int i = 0; i < 3; i++)
            {
                int start;
                if (i == 1)
                {
                    // On pass 1 the link is the text between the first delimiter after this marker
                    // and the next delimiter; a missing marker ends the whole sequence with false.
                    int index = html.IndexOf(LookupString(223034));
                    if (index < 0)
                        return false;
                    start = html.IndexOf(LookupString(220806), index);
                    url = LookupString(223062);
                }
                else
                {
                    // Tracing the rest of the loop, a marker found at position 10 gives start 11,
                    // and the extracted text then begins at position 12.
                    start = html.IndexOf(LookupString(223080)) + 1;
                    if (start < 0)
                        return false;
                    url = LookupString(223088);
                }

                // Guards Substring against a start at or past the last character.
                if (html.Length < start + 1)
                    return false;

                int end = html.IndexOf(LookupString(220806), start + 1);
                if (end < 0)
                    return false;

                // Worked example: delimiters at 10 and 15 give Substring(11, 4), the four
                // characters strictly between them, appended to the base URL.
                url += html.Substring(start + 1, end - start - 1);

                response = HttpHelpers.CreateGetHttpResponse(url, timeoutMs, null, null);
                try
                {
                    // html is overwritten here, so the next pass searches the page just fetched.
                    html = HttpHelpers.ResponseToString(response, System.Text.Encoding.UTF8);
                }
                finally
                {
                    if (response != null)
                        response.Close();
                }
            }

            webControl.Dispose();

            // Only after all three pages load is a log entry raised, combining the local time of
            // day with ConfigKey.
            GdDownloadInfo gd = new GdDownloadInfo();
            //将对象属性赋值
            gd.CreateTime = DateTime.Now.ToLongTimeString() + LookupString(223148) + ConfigKey + LookupString(216974);
            gd.CustomsCode = "";
            RaiseLogEvent(gd);
            return true;
        }

        /// <summary>
        /// 生成一个序列
        /// </summary>
        /// <returns></returns>
        private string GenerateRandomToken()
        {
            // NextDouble's text, e.g. "0.123" (5 characters), is padded with digits 0 to 8
            // (Next(9) excludes 9) up to 16 characters; text already 16 or longer is returned
            // unchanged.
            Random random = new Random();
            double seed = random.NextDouble();
            string randomData = seed.ToString();
            while (randomData.Length < 16)
            {
                randomData += random.Next(9).ToString();
            }
            return randomData;
        }

        /// <summary>
        /// 时间戳
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private string ToUnixMilliseconds(DateTime dateTime)
        {
            // The epoch is shifted into local time so that subtracting it from a local DateTime
            // gives milliseconds since the epoch. Ticks are 100 ns, so dividing by 10000 turns a
            // 10,000,000-tick gap into 1000.
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            return ((dateTime.Ticks - startTime.Ticks) / 10000).ToString();
        }

        private string FetchWithNonce(string index, string timestamp, int re)
        {
            string result = "";
            // Seeding from a new Guid's hash keeps instances created in quick succession from
            // producing the same value.
            Random rd = new Random(Guid.NewGuid().GetHashCode());
            // Format arguments are, in order: the random double, index, timestamp, re, then the
            // current millisecond timestamp.
            string str = string.Format(LookupString(223174), rd.NextDouble(), index, timestamp, re, ToUnixMilliseconds(DateTime.Now));
            // The response is closed in finally; a failed request or read throws to the caller
            // instead of returning "".
            HttpWebResponse response = HttpHelpers.CreateGetHttpResponse(str, timeoutMs, null, null);
            try
            {
                result = HttpHelpers.ResponseToString(response, System.Text.Encoding.UTF8);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
            return result;
        }

        private string FetchSignedResponse(string secret, int re)
        {
            string result = "";
            Random rd = new Random(Guid.NewGuid().GetHashCode());
            // Same pattern as FetchWithNonce, but the secret and re are sent without an index or
            // caller timestamp.
            string str = string.Format(LookupString(223422), rd.NextDouble(), secret, re, ToUnixMilliseconds(DateTime.Now));
            HttpWebResponse response = HttpHelpers.CreateGetHttpResponse(str, timeoutMs, null, null);
            try
            {
                result = HttpHelpers.ResponseToString(response, System.Text.Encoding.UTF8);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
            return result;
        }

        private string FetchSignedPage(string index, string token, int re)
        {
            string result = "";
            Random rd = new Random(Guid.NewGuid().GetHashCode());
            // Format arguments: random double, index, token, re, current millisecond timestamp.
            string url = string.Format(LookupString(223664), rd.NextDouble(), index, token, re, ToUnixMilliseconds(DateTime.Now));
            HttpWebResponse response = HttpHelpers.CreateGetHttpResponse(url, timeoutMs, null, null);
            try
            {
                result = HttpHelpers.ResponseToString(response, System.Text.Encoding.UTF8);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
            return result;
        }

        private string FetchTokenResponse(string secret, int re)
        {
            string result = "";
            Random rd = new Random(Guid.NewGuid().GetHashCode());
            // Same argument order as FetchSignedResponse, but with a different format string.
            string str = string.Format(LookupString(223906), rd.NextDouble(), secret, re, ToUnixMilliseconds(DateTime.Now));
            HttpWebResponse response = HttpHelpers.CreateGetHttpResponse(str, timeoutMs, null, null);
            try
            {
                result = HttpHelpers.ResponseToString(response, System.Text.Encoding.UTF8);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
            return result;
        }

        private string FetchAuthorizedPage(string index, string token)
        {
            string result = "";
            Random rd = new Random(Guid.NewGuid().GetHashCode());
            // Besides index and token, this request carries SharedKey read from the card in
            // OnDocumentCompleted; if that step did not succeed, whatever value SharedKey already
            // holds is used.
            string str = string.Format(LookupString(224142), rd.NextDouble(), index, token, SharedKey, ToUnixMilliseconds(DateTime.Now));
            HttpWebResponse response = HttpHelpers.CreateGetHttpResponse(str, timeoutMs, null, null);
            try
            {
                result = HttpHelpers.ResponseToString(response, System.Text.Encoding.UTF8);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
            return result;
        }

        private string FetchRemoteContent(string secret)
        {
            string result = "";
            Random rd = new Random(Guid.NewGuid().GetHashCode());
            // Sends the secret together with SharedKey and the timestamp; like the other fetches
            // it returns the raw response body as UTF-8 text.
            string str = string.Format(LookupString(224428), rd.NextDouble(), secret, SharedKey, ToUnixMilliseconds(DateTime.Now));
            HttpWebResponse response = HttpHelpers.CreateGetHttpResponse(str, timeoutMs, null, null);
            try
            {
                result = HttpHelpers.ResponseToString(response, System.Text.Encoding.UTF8);
            }
            finally
            {
                if (response != null)
                    response.Close();
            }
            return result;
        }
    }
}
