/*
 * Logs in to the customs page and downloads declaration reports for this view model.
 * OnDocumentCompleted runs once a WebBrowser page has loaded. It calls page scripts with the
 * declarant code, declaration code and card password, then either fills downloadParams, bgdNumber,
 * defaultText and isLogin, or publishes a finished-with-error state through the bound properties.
 * cmd_downloadReport posts a serialized request using SessionCookie and sessionToken, decrypts the
 * reply with CryptoParams and branches on its flowNo. When a signature is required, it runs a page
 * script on the UI thread and waits for browser.sginText before posting again.
 * cmd_downloadOldReport fetches a report with a plain GET and hands the text to saveOldReport;
 * both download methods add a progress entry first and record the id in FailItems on any
 * exception.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// 海关报文下载ViewModel
    /// </summary>
    public partial class CustomsDeclarationDLVM : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// 登录界面完成后
        /// </summary>
        /// <param name="e"></param>
        /// <param name="o"></param>
        private void OnDocumentCompleted(object e, WebBrowserDocumentCompletedEventArgs o)
        {
            // downloadParams is cleared on every page completion, so values from an earlier login
            // never carry over. It is refilled only when the login script returns the expected
            // text.
            downloadParams.Clear();
            WebBrowser b = (WebBrowser)e;
            b.ScriptErrorsSuppressed = true;
            // The login script gets declarantCode, declarationCode and cardPassword as arguments.
            // Its return value, which may be null, selects one of the three branches below.
            object loginResult = b.Document.InvokeScript((string)LookupText(8076), new object[] { declarantCode, declarationCode, cardPassword });
            if (loginResult != null && loginResult.ToString() == (string)LookupText(8128))
            {
                downloadParams[(string)LookupText(8136)] = loginResult.ToString();
                downloadParams[(string)LookupText(5502)] = b.Document.InvokeScript((string)LookupText(8152)).ToString();
                downloadParams[(string)LookupText(5476)] = b.Document.InvokeScript((string)LookupText(8168)).ToString();
                // The chained assignment stores the same script result both in downloadParams and
                // in bgdNumber.
                bgdNumber = downloadParams[(string)LookupText(8186)] = b.Document.InvokeScript((string)LookupText(8202)).ToString();
                // A second script call passes cardPassword and a fixed text. A null result, or one
                // containing the LookupText(5580) text, ends the flow as a failure.
                object signResult = b.Document.InvokeScript((string)LookupText(7804), new object[] { cardPassword, (string)LookupText(55656) });
                if (signResult == null || signResult.ToString().Contains((string)LookupText(5580)))
                {
                    // Like the other failure branches, this marks the first GdDownInfoItems entry
                    // with the status text and removes SaveDirectory from its info text.
                    SetGdDownStatus(GdDownInfoItems.First(), LookupText(5580));
                    SetGdDownInfo(GdDownInfoItems.First(), ReplaceText(GetGdDownInfo(GdDownInfoItems.First()), SaveDirectory, ""));
                    // Thread.Sleep blocks the calling thread for one second before the final
                    // status properties are published.
                    Thread.Sleep(1000);
                    DownResult = "下载进程已完成";
                    DownInfo = (string)LookupText(55670);
                    IsFlyDownloadResult = true;
                    IsFlyRealtimeInformation = false;
                    IsDisplayDetailsButton = Visibility.Hidden;
                    CheckBgdStatus = Model.CheckBgdStatus.Succeed;
                    DBgdItem = Model.DownBgdItem.下载结束;
                    CheckBgdStatus = Model.CheckBgdStatus.Error;
                    DownStatus = (string)LookupText(5618);
                    // This early return skips the exception logging and the b.Dispose call at the
                    // end of the method.
                    return;
                }
                // On success the signing result is kept in defaultText and isLogin is set. The
                // closing log and dispose still run.
                defaultText = signResult.ToString();
                isLogin = true;
            }
            else if (loginResult != null && loginResult.ToString().Contains((string)LookupText(8226)))
            {
                SetGdDownStatus(GdDownInfoItems.First(), LookupText(5580));
                SetGdDownInfo(GdDownInfoItems.First(), ReplaceText(GetGdDownInfo(GdDownInfoItems.First()), SaveDirectory, ""));
                Thread.Sleep(1000);
                DownResult = "下载进程已完成";
                DownInfo = (string)LookupText(8238);
                IsFlyRealtimeInformation = false;
                IsDisplayDetailsButton = Visibility.Hidden;
                CheckBgdStatus = Model.CheckBgdStatus.Succeed;
                DBgdItem = Model.DownBgdItem.下载结束;
                CheckBgdStatus = Model.CheckBgdStatus.Error;
                string logText = string.Concat(DateTime.Now, LookupText(8270));
                WriteLog(logText, CombineStrings(AppDomain.CurrentDomain.BaseDirectory, LookupText(4238)));
                // ErrorMessage is the login result with the LookupText(8312) text removed.
                ErrorMessage = loginResult.ToString().Replace((string)LookupText(8312), "");
                IsShowCardPwd = Visibility.Visible;
            }
            else
            {
                SetGdDownStatus(GdDownInfoItems.First(), LookupText(5580));
                SetGdDownInfo(GdDownInfoItems.First(), ReplaceText(GetGdDownInfo(GdDownInfoItems.First()), SaveDirectory, ""));
                Thread.Sleep(1000);
                DownResult = "下载进程已完成";
                DownInfo = (string)LookupText(8088);
                IsFlyDownloadResult = true;
                IsFlyRealtimeInformation = false;
                IsDisplayDetailsButton = Visibility.Hidden;
                CheckBgdStatus = Model.CheckBgdStatus.Succeed;
                DBgdItem = Model.DownBgdItem.下载结束;
                CheckBgdStatus = Model.CheckBgdStatus.Error;
                DownStatus = (string)LookupText(5618);
            }
            // The login result is logged between two copies of the same text after the success
            // branch and both failure branches. The early return above is the only path that skips
            // this.
            LogException(new Exception(string.Concat(LookupText(55734), loginResult, LookupText(55734))), LookupText(55748));
            b.Dispose();
        }

        /// <summary>
        /// 报关单下载
        /// </summary>
        /// <param name="id"></param>
        /// <param name="decType"></param>
        public void cmd_downloadReport(string id, int decType)
        {
            // The injector carries the id as ScriptSuffix and this view model as Owner. It is
            // invoked only when the first reply asks for a signature.
            PageScriptInjector injector = new PageScriptInjector();
            injector.ScriptSuffix = id;
            injector.Owner = this;
            string response = "";
            try
            {
                // SaveDirectory is removed from the first entry's text. A new progress entry is
                // then added with the current time, the formatted id and SaveDirectory.
                SetGdDownInfo(GdDownInfoItems.First(), ReplaceText(GetGdDownInfo(GdDownInfoItems.First()), SaveDirectory, ""));
                Helper.GdDownloadInfo info = new Helper.GdDownloadInfo();
                SetGdDownInfo(info, DateTime.Now.ToLongTimeString() + LookupText(8326) + string.Format((string)LookupText(8338), id) + SaveDirectory);
                SetGdDownStatus(info, "");
                AddDownloadInfo(info);
                // isOld never changes on this path, so saveReport always receives false here.
                bool isOld = false;
                string url = (string)LookupText(55764);
                ModelDataDetails details = new ModelDataDetails();
                SetDetailsEntryId(details, id);
                SetDetailsDecType(details, LookupText(2890));
                string postData = (string)SerializeToJson(details);
                // The first attempt sends no signature values. The using block disposes the
                // response once its body has been read.
                using (HttpWebResponse postResult = (HttpWebResponse)PostHttpResponse(url, postData, SessionCookie, sessionToken, null, null, Encoding.UTF8, 2))
                {
                    response = (string)GetResponseText(postResult, Encoding.UTF8);
                }

                string username = CryptoParams["username"];
                string key = CryptoParams["key"];
                string encodingCharset = CryptoParams["encodingCharset"];
                // The reply is decrypted with the username, key and encodingCharset from
                // CryptoParams before it is parsed as JSON.
                response = DecryptJson(response, username, key, encodingCharset);
                JObject result = JsonConvert.DeserializeObject<JObject>(response);
                if (result["flowNo"].ToString() == "0000")
                {
                    saveReport(response, isOld);
                }
                else if (result["flowNo"].ToString() == "1043")
                {
                    // sginText is cleared first so that the polling loop below waits for a newly
                    // produced signature, not a stale one.
                    browser.sginText = string.Empty;
                    // Dispatcher.Invoke runs the page script synchronously on the UI thread while
                    // this method stays on its own thread.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(injector.ExecutePageScript), new object[0]);
                    // Polling sleeps 2 seconds per pass and gives up once i exceeds 6. That
                    // happens after the seventh sleep, about 14 seconds, and SetStatus(1, "") is
                    // called before returning.
                    int i = 0;
                    while (string.IsNullOrEmpty(browser.sginText))
                    {
                        i++;
                        Thread.Sleep(2000);
                        if (i > 6)
                        {
                            SetStatus(1, "");
                            return;
                        }
                    }
                    // The same postData is sent again, now with the signature and the same text
                    // that was used as the declaration type.
                    using (HttpWebResponse sginResult = (HttpWebResponse)PostHttpResponse(url, postData, SessionCookie, sessionToken, browser.sginText, LookupText(2890), Encoding.UTF8, 2))
                    {
                        response = (string)GetResponseText(sginResult, Encoding.UTF8);
                    }
                    response = DecryptJson(response, username, key, encodingCharset);
                    result = JsonConvert.DeserializeObject<JObject>(response);
                    if (result["flowNo"].ToString() == "0000")
                    {
                        saveReport(response, isOld);
                    }
                    else
                    {
                        SetStatus(1, "");
                        return;
                    }
                }
                else
                {
                    // Any flowNo other than the two handled codes is still passed to saveReport.
                    saveReport(response, isOld);
                }
            }
            catch (Exception ex)
            {
                LogException(ex, LookupText(32430));
                SetGdDownStatus(GdDownInfoItems.First(), LookupText(5580));
                // The Contains check keeps each failed id in FailItems at most once across
                // repeated attempts.
                if (!FailItems.Contains(id))
                {
                    FailItems.Add(id);
                }
            }
        }

        /// <summary>
        /// 老的报关单下载
        /// </summary>
        /// <param name="id"></param>
        public void cmd_downloadOldReport(string id)
        {
            string response = "";
            try
            {
                SetGdDownInfo(GdDownInfoItems.First(), ReplaceText(GetGdDownInfo(GdDownInfoItems.First()), SaveDirectory, ""));
                Helper.GdDownloadInfo info = new Helper.GdDownloadInfo();
                SetGdDownInfo(info, DateTime.Now.ToLongTimeString() + LookupText(8326) + string.Format((string)LookupText(8338), id) + SaveDirectory);
                SetGdDownStatus(info, "");
                AddDownloadInfo(info);

                // Random is seeded from a new Guid's hash. Its NextDouble value goes into the
                // query together with the id and the converted current time.
                Guid g = Guid.NewGuid();
                Random random = new Random(g.GetHashCode());
                // This path uses the DownBGDTimeout setting and sends no session cookie or token,
                // and its reply is not decrypted.
                using (HttpWebResponse expiresInResult = Helper.HttpHelpers.CreateGetHttpResponse(string.Format("https://esbsvc.diitsz.gov.cn/jk-common?url=BGDSearchDetail&cc_no={1}&rd={0}&time={2}", random.NextDouble(), id, ConvertTimeToInt(DateTime.Now)), ETRIMP_Common.GlobalSystemParam.DownBGDTimeout, null, null))
                {
                    response = (string)GetResponseText(expiresInResult, Encoding.UTF8);
                }

                // The raw response text goes to saveOldReport with false.
                saveOldReport(response, false);
            }
            catch (Exception ex)
            {
                // Failures are handled as in cmd_downloadReport: logged, the first entry is marked
                // with the status text, and the id is recorded once.
                LogException(ex, LookupText(32430));
                SetGdDownStatus(GdDownInfoItems.First(), LookupText(5580));
                if (!FailItems.Contains(id))
                {
                    FailItems.Add(id);
                }
            }
        }
    }
}
