/*
 * Drives an embedded WinForms WebBrowser through a download page. It navigates to downloadUrl and
 * pumps the message loop until the page is complete. It then fills a password field with the card
 * password, clicks a query button and polls the page for a marker text, an alert or a three-minute
 * limit. The outcome goes either to RecordDownloadInfo and IsDownloadActive, or to SetStatus and
 * IsCompleted, and both browser methods replace the shared browser field. The remaining members
 * are thin static wrappers that cast object arguments to concrete types and forward to framework
 * or project calls, throwing InvalidCastException when given the wrong type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using ETRIMP_Common;
using ElraDor.Helper;
using ElraDor.Model;
using ElraDor.WPFWindow;
using MiroMex;
using TelriRix.Helper;

namespace TelriRix.ViewModel
{
    /// <summary>
    ///     下载进口报关单服务操作界面
    /// </summary>
    public partial class ImportDownloadVM : ObservableObject
    {
        #region 窗体方法

        /// <summary>
        /// Blocks the caller until the flow ends. Application.DoEvents only processes the current
        /// thread's message queue, so the browser advances only when this runs on the thread that
        /// created it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunDownloadFlow()
        {
            try
            {
                // Anchor for the elapsed-time check inside the polling loop below.
                DateTime StartTime = DateTime.Now;
                browser = new WindowWebBrowser();
                //navigate就是得到返回结果需要花费时间，需要注意窗体同异步
                browser.Navigate(downloadUrl);
                // No messages are pumped between Navigate and these lines, so both handlers are
                // attached before the wait loop dispatches any navigation events.
                browser.Navigated += ((WindowWebBrowser)browser).webBrowser1_Navigated;
                browser.Navigated += ((WindowWebBrowser)browser).webBrowser1_Navigated2;
                // Suppressing script error dialogs keeps a modal prompt from stalling the wait
                // loops.
                browser.ScriptErrorsSuppressed = true;
                browser.Refresh();
                // Read before waiting so it is ready for the field fill below. A null value makes
                // Trim throw, which lands in the catch and is only logged.
                CardPassword = CustomsDeclarationDownloader.GetCaPassword();

                // There is no timeout here: a page that never reaches Complete, or stays busy,
                // keeps this loop spinning.
                while (browser.ReadyState < WebBrowserReadyState.Complete || browser.IsBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (browser.ReadyState != WebBrowserReadyState.Complete)
                {
                    return;
                }

                // Either marker on the first load is treated as success without submitting
                // anything. The record is the current long time string, then a resource text, then
                // DownloadTag, for example "14:05:09" + text + tag, with an empty status.
                if (browser.DocumentText.Contains(GetResourceString(10226))
                    || browser.DocumentText.Contains(GetResourceString(10470)))
                {
                    LastNote = GetPageNote(downloadUrl);
                    TelriRix.Helper.GdDownloadInfo model = new TelriRix.Helper.GdDownloadInfo();
                    model.GdDownInfo = string.Concat(DateTime.Now.ToLongTimeString(), GetResourceString(10506), DownloadTag);
                    model.GdDownStatus = "";
                    RecordDownloadInfo(model);
                    IsDownloadActive = true;
                    return;
                }

                var doc = browser.Document;
                // The password element is not null-checked, so a missing id throws
                // NullReferenceException and ends in the catch. The query button, by contrast, is
                // checked and the method silently returns.
                HtmlElement cardPwd = doc.GetElementById(GetResourceString(10526));
                cardPwd.SetAttribute(GetResourceString(10546), CardPassword.Trim());
                //得到查询按钮
                HtmlElement input = doc.GetElementById(GetResourceString(10560));
                if (input == null)
                {
                    return;
                }
                // Invokes the element member named by the resource text. This starts the query,
                // and the loop below waits for its result.
                input.InvokeMember(GetResourceString(10590));

                // Leaves only on the success marker, a non-empty alert, the time limit or an
                // exception.
                while (true)
                {
                    if (browser.ReadyState >= WebBrowserReadyState.Complete
                        && !browser.IsBusy
                        && browser.DocumentText.Contains(GetResourceString(10226)))
                    {
                        LastNote = GetPageNote(downloadUrl);
                        TelriRix.Helper.GdDownloadInfo downloadResult = new TelriRix.Helper.GdDownloadInfo();
                        downloadResult.GdDownInfo = string.Concat(DateTime.Now.ToLongTimeString(), GetResourceString(10506), DownloadTag);
                        downloadResult.GdDownStatus = "";
                        RecordDownloadInfo(downloadResult);
                        IsDownloadActive = true;
                        return;
                    }

                    StreamReader reader = new StreamReader(browser.DocumentStream, Encoding.GetEncoding(GetResourceString(10608)));
                    reader.ReadToEnd();
                    // AlertText is captured by WindowWebBrowser. A non-empty value ends the flow
                    // as a failure with status code 1 and that text.
                    alertText = ((WindowWebBrowser)browser).AlertText;
                    if (!IsNullOrEmptyString(alertText))
                    {
                        SetStatus(1, alertText);
                        IsCompleted = false;
                        return;
                    }

                    var timeDiffer = DateTime.Now - StartTime;
                    // Minutes is the minutes component (0–59), not TotalMinutes. At 2m59s it is 2,
                    // and from 3m00s to 3m59s it is 3, which ends the flow with status 1 and an
                    // empty message.
                    if (timeDiffer.Minutes == 3)
                    {
                        SetStatus(1, "");
                        IsCompleted = false;
                        return;
                    }
                    // Without pumping, ReadyState and DocumentText never change and the loop would
                    // spin forever.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including a missing element or null password, is only logged;
                // IsCompleted and IsDownloadActive are left as they were.
                LogException(ex, GetResourceString(10624));
            }
        }

        /// <summary>
        /// Performs the same load, fill and click as RunDownloadFlow, but on a plain WebBrowser
        /// with no Navigated handlers. It returns right after the click, so the query result is
        /// neither awaited nor recorded here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeBrowser()
        {
            try
            {
                browser = new WebBrowser();
                //navigate就是得到返回结果需要花费时间，需要注意窗体同异步
                browser.Navigate(downloadUrl);
                browser.ScriptErrorsSuppressed = true;
                browser.Refresh();
                CardPassword = CustomsDeclarationDownloader.GetCaPassword();
                //等Complete然后去得到返回结果。
                while (browser.ReadyState < WebBrowserReadyState.Complete || browser.IsBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                if (browser.ReadyState != WebBrowserReadyState.Complete)
                {
                    return;
                }
                //得到返回的对象
                var doc = browser.Document;
                HtmlElement cardPwd = doc.GetElementById(GetResourceString(10526));
                cardPwd.SetAttribute(GetResourceString(10546), CardPassword.Trim());
                //得到查询按钮
                HtmlElement input = doc.GetElementById(GetResourceString(10560));
                // Unlike RunDownloadFlow, a missing button is simply skipped, and no status is set
                // either way.
                if (input != null)
                {
                    input.InvokeMember(GetResourceString(10590));
                }
            }
            catch (System.Exception ex)
            {
                LogException(ex, GetResourceString(10624));
            }
        }
        #endregion

        /// <summary>
        /// Builds the path by plain concatenation, with no separator inserted, of the application
        /// base directory and a resource text, then starts it. On failure it first shows an
        /// exclamation hint box and then logs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CheckBaseDirectoryFile()
        {
            try
            {
                StartProcess(CombineStrings(
                    GetBaseDirectory(GetCurrentAppDomain()),
                    GetResourceString(10636)));
            }
            catch (System.Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(null
                    , GetResourceString(10692)
                    , ETRIMP_MessageBoxCaption.Hint
                    , ETRIMP_MessageBoxIcon.Exclamation
                    , ETRIMP_MessageBoxButtons.OK);
                LogException(ex, GetResourceString(10824));
            }   
        }

        /// <summary>
        /// Same pattern as CheckBaseDirectoryFile with different resource keys for the target, the
        /// message and the log text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void VerifyBaseDirectoryFile()
        {
            try
            {
                StartProcess(CombineStrings(
                       GetBaseDirectory(GetCurrentAppDomain()),
                       GetResourceString(10850)));
            }
            catch (System.Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(null
                    , GetResourceString(10934)
                    , ETRIMP_MessageBoxCaption.Hint
                    , ETRIMP_MessageBoxIcon.Exclamation
                    , ETRIMP_MessageBoxButtons.OK);
                LogException(ex, GetResourceString(11132));
            }   
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DoNothing()
        {
        }

        /// <summary>
        /// Extracts the entered password from the PasswordBox through GetPassword and starts the
        /// download with it as a string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPasswordSubmitted(System.Windows.Controls.PasswordBox e)
        {
            StartDownL((string)GetPassword(e));
        }

        /// <summary>
        /// Hides the card password entry, clears the three fly flags and then delegates the
        /// remaining reset to ResetBgdState.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetFlyState()
        {
            IsShowCardPwd = Visibility.Hidden;
            IsFlyDownloadResult = false;
            IsFlyRealtimeInformation = false;
            IsFlyAchieve1 = false;
            ResetBgdState();
        }


        #region 函数

        /// <summary>
        /// Every element id, attribute name, marker text and message in this file is looked up by
        /// integer key through this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetResourceString(int e)
        {
            return Resources2.CryptoHelper.DecryptPayloadText(e);
        }

        /// <summary>
        /// o is the property name passed to RaisePropertyChanged; e must be an ObservableObject.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RaisePropertyChangedOn(object e, object o)
        {
            ((ObservableObject)e).RaisePropertyChanged((string)o);
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous: the caller blocks until the delegate has run on the
        /// dispatcher's thread, and the delegate's return value is passed back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeOnDispatcher(object e, object o, object s)
        {
            return ((Dispatcher)e).Invoke((Delegate)o, (object[])s);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTaskFactory()
        {
            return Task.Factory;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartTask(object e, object o)
        {
            // StartNew queues the action on the default scheduler and returns the Task without
            // waiting.
            return ((TaskFactory)e).StartNew((Action)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentApplication()
        {
            return System.Windows.Application.Current;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispatcher(object e)
        {
            // Works for any DispatcherObject, such as the Application returned by
            // GetCurrentApplication.
            return ((DispatcherObject)e).Dispatcher;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDownloadInfoCount(object e)
        {
            return ((Collection<TelriRix.Helper.GdDownloadInfo>)e).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object e)
        {
            return ((Exception)e).Message;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object e)
        {
            // Null elements of the array contribute empty text rather than throwing.
            return string.Concat((object[])e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentAppDomain()
        {
            return AppDomain.CurrentDomain;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBaseDirectory(object e)
        {
            return ((AppDomain)e).BaseDirectory;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CombineStrings(object e, object o)
        {
            // No path separator is added, so the result is correct only when e already ends with
            // one, as AppDomain.BaseDirectory normally does.
            return string.Concat((string)e, (string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteLog(object e, object o)
        {
            CommonFunctions.WriterLog((string)e, (string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RunCleanup()
        {
            AppBootstrap.Bootstrap.Warmup();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentDispatcher()
        {
            // CurrentDispatcher creates a dispatcher for the calling thread if it has none, so
            // calling it off the UI thread does not return the UI dispatcher.
            return Dispatcher.CurrentDispatcher;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime SelectMaxImportDateTime(object e)
        {
            return ((CustomsDeclarationDownload)e).SelectMaxImportLjDateTime();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringContains(object e, object o)
        {
            return ((string)e).Contains((string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetDataDownCover2(object e)
        {
            return ((OptionXmlCommon)e).GetDataDownCover();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseIpAddress(object e)
        {
            return IPAddress.Parse((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHostEntry(object e)
        {
            // Performs a blocking DNS lookup and throws SocketException when the host cannot be
            // resolved.
            return Dns.GetHostEntry((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddressList(object e)
        {
            return ((IPHostEntry)e).AddressList;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConnectTcpClient(object e, object o)
        {
            ((TcpClient)e).Connect((IPEndPoint)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearStringList(object e)
        {
            ((List<string>)e).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearDownloadInfos(object e)
        {
            ((Collection<TelriRix.Helper.GdDownloadInfo>)e).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCaPassword2(object e)
        {
            return ((CustomsDeclarationDownload)e).GetCaPassword();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOsVersion()
        {
            return Environment.OSVersion;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVersion(object e)
        {
            return ((OperatingSystem)e).Version;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetMajorVersion(object e)
        {
            // Major of the OS Version obtained through GetOsVersion and GetVersion.
            return ((Version)e).Major;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatObjects(object e, object o)
        {
            // Uses the object overload, so a null argument becomes empty text.
            return string.Concat(e, o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNullOrEmptyString(object e)
        {
            // A non-null argument that is not a string throws InvalidCastException rather than
            // returning false.
            return string.IsNullOrEmpty((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int UpdatePassword2(object e, object o)
        {
            return ((CustomsDeclarationDownload)e).UpdatePassword((string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimString(object e)
        {
            return ((string)e).Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object e, object o)
        {
            // Ordinal, case-sensitive comparison; a null e throws NullReferenceException, while a
            // null o just gives false.
            return ((string)e).Equals((string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInvariantCulture()
        {
            return CultureInfo.InvariantCulture;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime ParseDateExact(object e, object o, object s)
        {
            // Throws FormatException when the text does not match the format exactly under the
            // given provider, for example the one from GetInvariantCulture.
            return DateTime.ParseExact((string)e, (string)o, (IFormatProvider)s);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsGreaterThan(DateTime e, DateTime o)
        {
            return e > o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object e)
        {
            return ((string)e).Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool RegexIsMatch(object e, object o)
        {
            // e is the input and o is the pattern; an invalid pattern throws ArgumentException.
            return Regex.IsMatch((string)e, (string)o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLessThan(DateTime e, DateTime o)
        {
            return e < o;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearDictionaryList(object e)
        {
            ((List<Dictionary<string, string>>)e).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt(object e)
        {
            // Parses with the current culture and throws FormatException on non-digits and
            // OverflowException past int range, for example "2147483648".
            return int.Parse((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatString(object e, object o, object s)
        {
            return string.Format((string)e, o, s);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime ParseDateTime(object e)
        {
            // Unlike ParseDateExact, this uses the current culture and accepts any format that
            // culture recognises.
            return DateTime.Parse((string)e);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDaysInMonth(int e, int o)
        {
            // e is the year and o is the month. For example, (2000, 2) gives 29 and (1900, 2)
            // gives 28, and a month outside 1–12 throws ArgumentOutOfRangeException.
            return DateTime.DaysInMonth(e, o);
        }
        #endregion
    }
}
