/*
 * Runs the login and report download steps of the helper: constructor defaults, a card login
 * through scripts on a loaded browser page, an HTTP login that follows a chain of pages, single
 * report downloads, and small cast and lookup helpers. OnLoginPageCompleted either stores a signed
 * value in the static SharedSecret and sets IsInitialized, or records a failure in lastResult and
 * statusMessage and sets IsCompleted. TryLoginSession posts a form, then makes three GET requests,
 * each to a URL cut out of the previous response. jk_cmd_downloadReport fills fetchedReports or
 * failedReportNumbers, and FinalizeDownloads clears both.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Threading;
using ETRIMP_Common;
using System.Runtime.InteropServices;
using System.Windows.Forms; // The WebBrowser control is defined here.
using CylaVio;

namespace DradaZo.Bgd
{
    public partial class BgdDownloadHelper
    {
        /// <summary>
        /// The shared values start as empty strings rather than null, and keep that value until a
        /// successful card login writes SharedSecret.
        /// </summary>
        static BgdDownloadHelper()
        {
            SharedKey = string.Empty;
            SharedSecret = string.Empty;
        }

        /// <summary>
        /// Every collection is created here, so later code can add and clear without null checks;
        /// the three dates all start at construction time.
        /// </summary>
        public BgdDownloadHelper()
        {
            this.BgdNo = string.Empty;
            this.StartDate = GetNow();
            this.EndDate = GetNow();
            this.Password = string.Empty;
            this.preferredKey = string.Empty;
            this.UseJson = true;
            this.ResponseFields = new Dictionary<string, string>();
            this.ResultRows = new List<Dictionary<string, string>>();
            this.ConfigKey = LookupString(226392);
            this.BgdDictionary = new Dictionary<string, string>();
            this.FailItems = new List<string>();
            this.statusMessage2 = string.Empty;
            // 180000 ms is three minutes, passed as the timeout to every POST and GET in this
            // file.
            this.timeoutMs = 180000;
            this.baseUrl = LookupString(226402);
            this.LastResponse = string.Empty;
            this.RequestTime = GetNow();
            this.ResponseTime = GetNow();
            this.Remark = string.Empty;
            this.ProviderCode = string.Empty;
            this.ParameterMap = new Dictionary<string, string>();
            this.RecordList = new List<Dictionary<string, string>>();
            this.fetchedReports = new Dictionary<string, string>();
            this.failedReportNumbers = new List<string>();
            this.statusMessage = string.Empty;
        }

        /// <summary>
        /// Handles a finished page load: the sender is cast to WebBrowser, and its first script
        /// call gets PortName, RegionCode and Remark.
        /// </summary>
        private void OnLoginPageCompleted(object c, WebBrowserDocumentCompletedEventArgs e)
        {
            // Cleared first so that values from an earlier login cannot remain beside the new
            // ones.
            this.ParameterMap.Clear();
            WebBrowser wb = (WebBrowser)c;
            wb.ScriptErrorsSuppressed = true;
            object loginResult = wb.Document.InvokeScript(LookupString(222696), new string[] { this.PortName, this.RegionCode, this.Remark });
            // A null script result means the page call returned nothing, and is reported the same
            // way as a missing card.
            if (loginResult == null)
            {
                System.Threading.Thread.Sleep(1000);
                this.lastResult = RemoteResult.未连接口岸卡;
                this.statusMessage = LookupString(222708);
                this.IsCompleted = true;
            }
            else if (loginResult.ToString() == LookupString(222748))
            {
                // The stored values are read back from further page scripts; the last of them also
                // becomes TerminalId, which TryLoginSession posts.
                this.ParameterMap[LookupString(221286)] = loginResult.ToString();
                this.ParameterMap[LookupString(219574)] = wb.Document.InvokeScript(LookupString(222756)).ToString();
                this.ParameterMap[LookupString(219554)] = wb.Document.InvokeScript(LookupString(222772)).ToString();
                this.TerminalId = this.ParameterMap[LookupString(222790)] = wb.Document.InvokeScript(LookupString(222806)).ToString();
                // The second script call signs with Remark; a null answer or one containing the
                // failure marker ends the login.
                object signResult = wb.Document.InvokeScript(LookupString(222830), new string[] { this.Remark, LookupString(222850) });
                if (signResult == null || signResult.ToString().Contains(LookupString(222864)))
                {
                    System.Threading.Thread.Sleep(1000);
                    this.lastResult = RemoteResult.未连接口岸卡;
                    this.statusMessage = LookupString(222708);
                    this.IsCompleted = true;
                }
                else
                {
                    // The field is static, so the signed value is seen by every instance in the
                    // process.
                    BgdDownloadHelper.SharedSecret = signResult.ToString();
                    this.IsInitialized = true;
                }
            }
            else if (loginResult.ToString().Contains(LookupString(222872)))
            {
                // Password failure: the message shown is the script's own text with one marker
                // removed.
                System.Threading.Thread.Sleep(1000);
                this.lastResult = RemoteResult.口岸卡密码错误次数;
                this.statusMessage = loginResult.ToString().Replace(LookupString(222884), "");
                this.IsCompleted = true;
            }
            else
            {
                // Any other script answer is treated as no card connected.
                System.Threading.Thread.Sleep(1000);
                this.lastResult = RemoteResult.未连接口岸卡;
                this.statusMessage = LookupString(222708);
                this.IsCompleted = true;
            }
            // The browser is disposed after every branch, so the handler owns it once the page has
            // loaded.
            wb.Dispose();
        }

        /// <summary>
        /// Posts the login form, reads the body as UTF-8, then follows three hops. Each hop cuts a
        /// fragment between delimiters out of the current body, appends it to a base URL and
        /// fetches that page, which becomes the new body. Returns false as soon as a marker or
        /// delimiter is missing, and true after logging success.
        /// </summary>
        private bool TryLoginSession()
        {
            string url = LookupString(222324);
            Dictionary<string, string> inputParameters = new Dictionary<string, string>();
            inputParameters.Add(LookupString(222898), this.DeviceSerial);
            inputParameters.Add(LookupString(222926), "");
            inputParameters.Add(LookupString(222942), this.TerminalId);
            inputParameters.Add(LookupString(222672), this.ChannelName);
            inputParameters.Add(LookupString(222958), this.OperatorCode);
            inputParameters.Add(LookupString(222632), this.PortName);
            inputParameters.Add(LookupString(222648), this.RegionCode);
            inputParameters.Add(LookupString(222830), "");
            inputParameters.Add(LookupString(222980), this.Remark);
            inputParameters.Add(LookupString(222998), LookupString(223018));
            string result = "";
            HttpWebResponse bgdResponse = HttpHelpers.CreatePostHttpResponse(url, inputParameters, this.timeoutMs, null, null, Encoding.UTF8);
            try
            {
                result = bgdResponse.GetResponseStream().AsString(Encoding.UTF8);
            }
            finally
            {
                if (bgdResponse != null)
                {
                    ((IDisposable)bgdResponse).Dispose();
                }
            }
            WebBrowser wb = new WebBrowser();
            wb.ScriptErrorsSuppressed = true;
            // Pass 1 looks for an anchor and takes the delimiter after it; passes 0 and 2 use a
            // different start marker and base URL.
            for (int iCount = 0; iCount < 3; iCount++)
            {
                int start;
                if (iCount == 1)
                {
                    int anchor = result.IndexOf(LookupString(223034));
                    if (anchor < 0)
                    {
                        return false;
                    }
                    start = result.IndexOf(LookupString(220806), anchor);
                    url = LookupString(223062);
                }
                else
                {
                    // Example: if the marker is found at index 10, start becomes 11 and the
                    // fragment is read from index 12 up to the next delimiter.
                    start = result.IndexOf(LookupString(223080)) + 1;
                    if (start < 0)
                    {
                        return false;
                    }
                    url = LookupString(223088);
                }
                // Stops Substring from reading past the end when start sits on the last character.
                if (result.Length < start + 1)
                {
                    return false;
                }
                int end = result.IndexOf(LookupString(220806), start + 1);
                if (end < 0)
                {
                    return false;
                }
                // The characters at start and at end are both excluded from the fragment.
                url = (string)ConcatStrings(url, result.Substring(start + 1, end - start - 1));
                HttpWebResponse reader = HttpHelpers.CreateGetHttpResponse(url, this.timeoutMs, null, null);
                try
                {
                    result = reader.GetResponseStream().AsString(Encoding.UTF8);
                }
                finally
                {
                    if (reader != null)
                    {
                        ((IDisposable)reader).Dispose();
                    }
                }
            }
            wb.Dispose();
            GdDownloadInfo info = new GdDownloadInfo();
            // Logs the time and ConfigKey once all three hops have succeeded.
            info.Msg = string.Concat(GetNow().ToLongTimeString(), LookupString(223148), this.ConfigKey, LookupString(216974));
            info.code = "";
            this.RaiseLogEvent(info);
            return true;
        }

        /// <summary>
        /// Fetches one report by id. The URL is filled from a template with a random number, the id
        /// and the current Unix milliseconds, so repeated requests get different URLs. Any
        /// exception is logged, and the id is added to failedReportNumbers once.
        /// </summary>
        public void jk_cmd_downloadReport(string id)
        {
            string result = "";
            try
            {
                Guid g = Guid.NewGuid();
                // Seeding from a new Guid's hash keeps generators created in quick succession from
                // sharing a time-based seed.
                Random rd = new Random(g.GetHashCode());
                HttpWebResponse reader = HttpHelpers.CreateGetHttpResponse(string.Format(LookupString(226218), rd.Next(), id, ToUnixMilliseconds(GetNow())), this.timeoutMs, null, null);
                try
                {
                    result = reader.GetResponseStream().AsString(Encoding.UTF8);
                }
                finally
                {
                    if (reader != null)
                    {
                        ((IDisposable)reader).Dispose();
                    }
                }
                // Dictionary.Add throws on a duplicate id, so a second download of the same id
                // goes to the catch and is recorded as failed.
                fetchedReports.Add(id, result);
            }
            catch (Exception ex)
            {
                LogException(ex, LookupString(226368));
                if (!failedReportNumbers.Contains(id))
                {
                    failedReportNumbers.Add(id);
                }
            }
        }

        /// <summary>
        /// Resets the outcome to 失败, empties the message and clears both report collections.
        /// </summary>
        private void FinalizeDownloads()
        {
            this.lastResult = RemoteResult.失败;
            this.statusMessage = "";
            fetchedReports.Clear();
            failedReportNumbers.Clear();
        }

        /// <summary>
        /// Logs the start, then loads a local page under the application base directory into a new
        /// browser, with one substring of the path replaced. OnDocumentCompleted is attached before
        /// navigating so the load event cannot be missed.
        /// </summary>
        private void RunBrowserSession()
        {
            GdDownloadInfo info = new GdDownloadInfo();
            info.Msg = string.Concat(GetNow().ToLongTimeString(), LookupString(226160), this.ConfigKey);
            info.code = "";
            this.RaiseLogEvent(info);
            WebBrowser wb = new WebBrowser();
            wb.ScriptErrorsSuppressed = true;
            string pageUrl = ((string)ConcatStrings(AppDomain.CurrentDomain.BaseDirectory, LookupString(226184))).Replace(LookupString(219564), LookupString(44404));
            wb.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(OnDocumentCompleted);
            wb.Navigate(pageUrl);
            try
            {
                // Waits on this thread until loading finishes; any exception during the wait is
                // swallowed.
                while (wb.ReadyState < WebBrowserReadyState.Complete || wb.IsBusy)
                {
                    // DoEvents lets the browser process its messages here; without it ReadyState
                    // would not advance and the loop would never end.
                    Application.DoEvents();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Null and "" both give true; a non-string argument throws InvalidCastException.
        /// </summary>
        internal static bool IsEmptyString(object value)
        {
            return string.IsNullOrEmpty((string)value);
        }

        internal static void SetResultCode(object result, object code)
        {
            ((BgdDownloadResult)result).code = (string)code;
        }

        /// <summary>
        /// The URLs, form keys and messages used above are all fetched by numeric id through this
        /// call.
        /// </summary>
        internal static string LookupString(int id)
        {
            return CryptoUtilities.CryptoHelpers.DecryptString(id);
        }

        internal static void SetResultMessage(object result, object message)
        {
            ((BgdDownloadResult)result).Msg = (string)message;
        }

        /// <summary>
        /// Local time, used for log stamps, the default dates and the report URL's millisecond
        /// value.
        /// </summary>
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        internal static int GetDictionaryCount(object dictionary)
        {
            return ((Dictionary<string, string>)dictionary).Count;
        }

        internal static int GetListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        internal static void LogException(object ex, object source)
        {
            CommonFunctions.WriteExceptionLog((Exception)ex, (string)source);
        }

        /// <summary>
        /// string.Concat treats a null argument as empty, so a null base or fragment gives no
        /// exception here.
        /// </summary>
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }
    }
}
