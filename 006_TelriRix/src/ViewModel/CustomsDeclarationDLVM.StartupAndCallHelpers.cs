/*
 * Wraps framework, UI, HTTP, JSON and threading calls behind static helpers that mostly take and
 * return object and cast to the concrete type inside, so a wrong argument type fails with
 * InvalidCastException at the helper. The instance methods use these helpers to launch a startup
 * program, start a download with a password, reset the flyout state and set a default start date.
 * Display and log text is fetched by integer id through LookupText. The static constructor runs
 * the bootstrap warmup before defaultText is assigned, and the CLR runs it once, before the type
 * is first used.
 */
using System;
using System.Windows.Controls;
using MiroMex;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using TelriRix.Helper;
using ElraDor.Helper;
using ElraDor.WPFWindow;
using ETRIMP_Common;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ETRIMP_InterfaceClassLibraryLogic;
using Entities;
using ETRIMP_BusinessLogic;

namespace TelriRix.ViewModel
{
    public partial class CustomsDeclarationDLVM : ObservableObject
    {
        /// <summary>
        /// 启动辅助程序
        /// </summary>
        private static void RunStartupLoad()
        {
            // The path is the application base directory joined directly to text 10636, with no
            // separator added. Any failure is swallowed: an error dialog with text 10692 is shown
            // first, then the exception is logged under text 10824.
            try
            {
                StartProcess(CombineStrings(GetBaseDirectory(GetCurrentAppDomain()), LookupText(10636)));
            }
            catch (Exception ex)
            {
                ETRIMP_MessageBoxWPF.Show(null, (string)LookupText(10692), ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
                LogException(ex, LookupText(10824));
            }
        }

        /// <summary>
        /// 使用输入的卡密码开始下载
        /// </summary>
        /// <param name="passwordBox"></param>
        private void StartDownloadWithPassword(PasswordBox passwordBox)
        {
            // Failures here are only logged under text 32430, with no dialog, unlike
            // RunStartupLoad.
            try
            {
                StartDownLNew((string)GetPassword(passwordBox));
            }
            catch (Exception ex)
            {
                LogException(ex, LookupText(32430));
            }
        }

        /// <summary>
        /// 重置展示状态
        /// </summary>
        private void ResetFlyState()
        {
            // Resets the download-result, realtime-information and achievement flags and hides the
            // password area, then calls PrepareBgdCheck last, after the flags are cleared.
            IsFlyDownloadResult = false;
            IsFlyRealtimeInformation = false;
            // Hidden keeps the element's layout space, whereas Collapsed would let surrounding
            // controls move into it.
            IsShowCardPwd = Visibility.Hidden;
            IsFlyAchieve1 = false;
            PrepareBgdCheck();
        }

        /// <summary>
        /// 开始时间默认为3个月前
        /// </summary>
        private void InitializeDefaultDate()
        {
            // AddMonths keeps the time of day and clamps the day to the target month's length, so
            // day 31 landing in a 30-day month becomes day 30.
            SDate = GetNow().AddMonths(-3);
        }

        static CustomsDeclarationDLVM()
        {
            // Warmup runs before defaultText is set, so anything it triggers that reads
            // defaultText still sees its default of null.
            InitializeStatics();
            defaultText = string.Empty;
        }

        /// <summary>
        /// Returns object, so each caller casts the decrypted text to string itself.
        /// </summary>
        internal static object LookupText(int id)
        {
            return Resources2.CryptoHelper.DecryptPayloadText(id);
        }

        internal static void RaisePropertyChangedOn(object target, object propertyName)
        {
            ((ObservableObject)target).RaisePropertyChanged((string)propertyName);
        }

        internal static bool AlwaysTrue()
        {
            return true;
        }

        internal static bool AlwaysFalse()
        {
            return false;
        }

        /// <summary>
        /// Dispatcher.Invoke is synchronous: the caller blocks until the delegate has run on the
        /// dispatcher's thread. args must be an object array or null.
        /// </summary>
        internal static object InvokeOnDispatcher(object dispatcher, object method, object args)
        {
            return ((Dispatcher)dispatcher).Invoke((Delegate)method, (object[])args);
        }

        internal static void InitializeStatics()
        {
            AppBootstrap.Bootstrap.Warmup();
        }

        internal static object GetCurrentDispatcher()
        {
            // Dispatcher.CurrentDispatcher creates a new dispatcher for the calling thread if that
            // thread has none, so on a worker thread this does not return the UI dispatcher.
            return Dispatcher.CurrentDispatcher;
        }

        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        internal static DateTime GetMaxLjDateTime(object download)
        {
            return ((CustomsDeclarationDownload)download).SelectMaxLjDateTime();
        }

        internal static bool StringContains(object text, object value)
        {
            // The comparison is ordinal, and a null value throws ArgumentNullException.
            return ((string)text).Contains((string)value);
        }

        internal static object GetTripleDesKey()
        {
            return FrameworkInfomation.Three_DES_Crypt_Key;
        }

        internal static bool ShouldDownloadCover(object option)
        {
            return ((ElraDor.Model.OptionXmlCommon)option).GetDataDownCover();
        }

        internal static void ClearStringList(object list)
        {
            ((List<string>)list).Clear();
        }

        internal static void ClearDownloadInfos(object infos)
        {
            ((Collection<GdDownloadInfo>)infos).Clear();
        }

        internal static object ReadCaPassword(object download)
        {
            return ((CustomsDeclarationDownload)download).GetCaPassword();
        }

        internal static object ConcatObjects(object first, object second)
        {
            // The object overload converts each argument with ToString and treats null as empty.
            return string.Concat(first, second);
        }

        internal static object GetCurrentAppDomain()
        {
            return AppDomain.CurrentDomain;
        }

        internal static object GetBaseDirectory(object domain)
        {
            return ((AppDomain)domain).BaseDirectory;
        }

        internal static object CombineStrings(object first, object second)
        {
            // Performs no path joining. A base directory ending in a separator plus "x.exe" gives
            // a full path, while a missing separator would merge the two names.
            return string.Concat((string)first, (string)second);
        }

        internal static void WriteLog(object title, object message)
        {
            CommonFunctions.WriterLog((string)title, (string)message);
        }

        internal static bool IsNullOrEmptyString(object text)
        {
            // A null reference gives true, but a non-string argument throws at the cast.
            return string.IsNullOrEmpty((string)text);
        }

        internal static int UpdateCaPassword(object download, object password)
        {
            return ((CustomsDeclarationDownload)download).UpdatePassword((string)password);
        }

        internal static object TrimString(object text)
        {
            // A null argument throws NullReferenceException.
            return ((string)text).Trim();
        }

        internal static bool StringEquals(object first, object second)
        {
            // Instance Equals throws if first is null. AreStringsEqual tolerates null in either
            // argument.
            return ((string)first).Equals((string)second);
        }

        internal static bool IsAfter(DateTime first, DateTime second)
        {
            // Strict comparison: equal DateTimes give false.
            return first > second;
        }

        internal static int GetStringLength(object text)
        {
            return ((string)text).Length;
        }

        internal static bool IsRegexMatch(object input, object pattern)
        {
            // A null input or pattern throws ArgumentNullException, and an invalid pattern throws
            // ArgumentException.
            return Regex.IsMatch((string)input, (string)pattern);
        }

        internal static void ClearRecords(object records)
        {
            ((List<Dictionary<string, string>>)records).Clear();
        }

        internal static int ParseInt(object text)
        {
            // Throws FormatException for non-numeric text and OverflowException beyond the int
            // range: "2147483647" parses, "2147483648" throws.
            return int.Parse((string)text);
        }

        internal static void SetThreadBackground(object thread, bool isBackground)
        {
            ((Thread)thread).IsBackground = isBackground;
        }

        /// <summary>
        /// SetApartmentState must be called before StartThread; on an already started thread it
        /// throws.
        /// </summary>
        internal static void SetApartment(object thread, ApartmentState state)
        {
            ((Thread)thread).SetApartmentState(state);
        }

        internal static void StartThread(object thread)
        {
            ((Thread)thread).Start();
        }

        internal static object ConcatThreeStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        internal static void SetGdDownInfo(object info, object value)
        {
            ((GdDownloadInfo)info).GdDownInfo = (string)value;
        }

        internal static void SetGdDownStatus(object info, object value)
        {
            ((GdDownloadInfo)info).GdDownStatus = (string)value;
        }

        internal static object GetTaskFactory()
        {
            return Task.Factory;
        }

        internal static object StartNewTask(object factory, object action)
        {
            // Uses the factory's default scheduler. The returned Task is not awaited here, so
            // exceptions stay on the task.
            return ((TaskFactory)factory).StartNew((Action)action);
        }

        internal static void SleepThread(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        internal static object GetUtf8Encoding()
        {
            return Encoding.UTF8;
        }

        internal static object PostHttpResponse(object target, object body, object extra, object encoding, int content)
        {
            return HttpHelpers.CreatePostHttpResponseDL((string)target, (string)body, (string)extra, (Encoding)encoding, content);
        }

        internal static object GetResponseText(object response, object encoding)
        {
            // response must be an HttpWebResponse, or the cast throws.
            return HttpHelpers.GetResponseString((HttpWebResponse)response, (Encoding)encoding);
        }

        internal static object ParseJObject(object json)
        {
            // Malformed JSON, or JSON whose root is not an object, throws JsonReaderException.
            return JObject.Parse((string)json);
        }

        internal static object GetJsonValue(object jsonObject, object key)
        {
            // The JObject indexer returns null for a missing key, so callers see null rather than
            // an exception.
            return ((JObject)jsonObject)[(string)key];
        }

        internal static void DisposeObject(object target)
        {
            ((IDisposable)target).Dispose();
        }

        internal static bool AreStringsEqual(object first, object second)
        {
            // The == operator compares by value and treats two nulls as equal.
            return (string)first == (string)second;
        }

        internal static void LogException(object exception, object message)
        {
            CommonFunctions.WriteExceptionLog((Exception)exception, (string)message);
        }

        internal static int GetListCount(object list)
        {
            return ((List<string>)list).Count;
        }

        internal static object FormatString2(object format, object arg)
        {
            // Only {0} can be filled. A format referencing {1} throws FormatException.
            return string.Format((string)format, arg);
        }

        internal static object AppendToBuilder(object builder, object text)
        {
            // Returns the same builder, which allows chained calls.
            return ((StringBuilder)builder).Append((string)text);
        }

        internal static int GetBuilderLength(object builder)
        {
            return ((StringBuilder)builder).Length;
        }

        internal static object RemoveFromBuilder(object builder, int startIndex, int length)
        {
            // Throws ArgumentOutOfRangeException when startIndex + length exceeds Length: with
            // length 10, Remove(8, 2) works but Remove(8, 3) throws.
            return ((StringBuilder)builder).Remove(startIndex, length);
        }

        internal static object ConcatArray(object values)
        {
            // Null entries in the array are treated as empty.
            return string.Concat((string[])values);
        }

        internal static Visibility GetForeignServiceVisibility()
        {
            return ETRIMP_Common.GlobalSystemParam.ForeignServiceVisibility;
        }

        internal static object ClearBuilder(object builder)
        {
            return ((StringBuilder)builder).Clear();
        }

        internal static int GetRecordCount(object records)
        {
            return ((List<Dictionary<string, string>>)records).Count;
        }

        internal static object GetCurrentApplication()
        {
            // Application.Current is null when no WPF Application object exists in the process.
            return Application.Current;
        }

        internal static object GetDispatcher(object dispatcherObject)
        {
            // Returns the dispatcher the object was created on, for marshalling calls back to that
            // thread.
            return ((DispatcherObject)dispatcherObject).Dispatcher;
        }

        internal static void SetPageSize(object modelData, object pageSize)
        {
            ((ModelData)modelData).pageSize = (string)pageSize;
        }
    }
}
