/*
 * Gathers one-step wrappers used by the customs download view model: each takes loosely typed
 * object arguments, casts them to the framework or project type it needs, and forwards to a single
 * call or property, returning any result boxed as object. They cover string building and
 * comparison, file and XML I/O, thread setup, name resolution and TCP connects, the WPF
 * dispatcher, scripting a WinForms WebBrowser, regex and JSON reads, DataTable access and calls on
 * CustomsDeclarationDataAccess. No wrapper holds state, so they can be called in any order. An
 * argument of the wrong type raises InvalidCastException at its cast, before the wrapped call
 * runs. NoInlining keeps every wrapper as its own call frame.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DataAccess_CustomsDeclaration;
using ETRIMP_Common;
using System.Xml;
using DalraRex.Helper;
using ElraDor.Helper;
using System.Xml.Serialization;
using System.Text;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using DalraRex.Model;
#endregion

namespace DalraRex.ViewModel
{
    public partial class CustomsDownloadViewModel : ElraDor.Helper.ObservableObject
    {
        #region 辅助方法

        /// <summary>
        /// Joins three strings, with a null argument counted as empty, so ConcatThree("a", null,
        /// "c") gives "ac"; a non-string argument fails at its cast instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatThree(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        /// <summary>
        /// Empties the builder in place and returns that same instance, so the result can be
        /// appended to straight away.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ClearBuilder(object builder)
        {
            return ((StringBuilder)builder).Clear();
        }

        /// <summary>
        /// Empties the list in place, so any other holder of the same list also sees it empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearStringList(object list)
        {
            ((List<string>)list).Clear();
        }

        /// <summary>
        /// Uses Thread.Abort; on .NET Framework this raises ThreadAbortException inside the target
        /// thread, whose catch and finally blocks run before it ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AbortThread(object thread)
        {
            ((Thread)thread).Abort();
        }

        /// <summary>
        /// Passes the exception and text to the shared CommonFunctions exception log; the first
        /// argument must be an Exception or nothing is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteException(object ex, object message)
        {
            CommonFunctions.WriteExceptionLog((Exception)ex, (string)message);
        }

        /// <summary>
        /// Directory.Exists returns false, and does not throw, for a null, empty, invalid or
        /// inaccessible path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool DirectoryExists(object path)
        {
            return Directory.Exists((string)path);
        }

        /// <summary>
        /// CreateDirectory also builds any missing parent folders and simply returns the
        /// DirectoryInfo when the folder already exists, so it is safe to call without checking
        /// DirectoryExists first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateFolder(object path)
        {
            return Directory.CreateDirectory((string)path);
        }

        /// <summary>
        /// The serializer must have been built for the runtime type of value, or XmlSerializer
        /// raises InvalidOperationException; nothing is flushed or closed here, so the caller owns
        /// the writer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SerializeToWriter(object serializer, object writer, object value)
        {
            ((XmlSerializer)serializer).Serialize((TextWriter)writer, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteConsole(object text)
        {
            Console.WriteLine((string)text);
        }

        /// <summary>
        /// Replaces the document's whole contents with the parsed string; malformed text raises
        /// XmlException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadXmlText(object document, object xml)
        {
            ((XmlDocument)document).LoadXml((string)xml);
        }

        /// <summary>
        /// Writes the document to the path, overwriting any existing file there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SaveXml(object document, object path)
        {
            ((XmlDocument)document).Save((string)path);
        }

        /// <summary>
        /// Works for any IDisposable, such as writers, streams or clients, so one wrapper covers
        /// them all.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object value)
        {
            ((IDisposable)value).Dispose();
        }

        /// <summary>
        /// Returns false for a directory path, for null and for paths the caller may not read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool FileExists(object path)
        {
            return File.Exists((string)path);
        }

        /// <summary>
        /// Builds the declaration node but leaves it detached until it is passed to
        /// AppendChildNode; version must be "1.0" and standalone "yes", "no", null or empty,
        /// otherwise ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateDeclaration(object document, object version, object encoding, object standalone)
        {
            return ((XmlDocument)document).CreateXmlDeclaration((string)version, (string)encoding, (string)standalone);
        }

        /// <summary>
        /// Returns the child just appended; a node created by a different XmlDocument is rejected
        /// with ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object AppendChildNode(object parent, object child)
        {
            return ((XmlNode)parent).AppendChild((XmlNode)child);
        }

        /// <summary>
        /// The new element belongs to the document but stays detached until it is appended
        /// somewhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateXmlElement(object document, object name)
        {
            return ((XmlDocument)document).CreateElement((string)name);
        }

        /// <summary>
        /// Loading replaces everything already in the document.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LoadXmlFile(object document, object path)
        {
            ((XmlDocument)document).Load((string)path);
        }

        /// <summary>
        /// Yields null when the XPath matches nothing, and passing that null on to SetInnerText
        /// fails, so callers check the result first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SelectNode(object node, object xpath)
        {
            return ((XmlNode)node).SelectSingleNode((string)xpath);
        }

        /// <summary>
        /// Replaces every child of the node with one text node; markup in the text is escaped, so
        /// "a&lt;b" is stored as text, not as an element.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetInnerText(object node, object text)
        {
            ((XmlNode)node).InnerText = (string)text;
        }

        /// <summary>
        /// Same null rule as ConcatThree: ConcatTwo(null, "x") gives "x".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatTwo(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// Clear goes through the collection's ClearItems override, so a derived observable
        /// collection still raises its change notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearDownloadInfos(object collection)
        {
            ((Collection<DalraRex.Helper.GdDownloadInfo>)collection).Clear();
        }

        /// <summary>
        /// Removes every dictionary from the list, not the entries inside each dictionary.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearDictionaryList(object list)
        {
            ((List<Dictionary<string, string>>)list).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearHlModels(object collection)
        {
            ((Collection<DalraRex.Model.HLModelEntity>)collection).Clear();
        }

        /// <summary>
        /// Returns whatever the data-access layer yields for the CA password, boxed as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCaPassword(object dataAccess)
        {
            return ((CustomsDeclarationDataAccess)dataAccess).GetCaPassword();
        }

        /// <summary>
        /// Local clock time, not UTC.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Each argument is turned to text with ToString, so ConcatObjects(5, "x") gives "5x" and a
        /// null becomes empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatObjects(object first, object second)
        {
            return string.Concat(first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }

        /// <summary>
        /// BaseDirectory is the application folder and ends with a path separator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBaseDirectory(object domain)
        {
            return ((AppDomain)domain).BaseDirectory;
        }

        /// <summary>
        /// Forwards the title and message to CommonFunctions.WriterLog.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteLog(object title, object message)
        {
            CommonFunctions.WriterLog((string)title, (string)message);
        }

        /// <summary>
        /// True only for null or "", so " " counts as text; trim first if blanks should count as
        /// empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsNullOrEmptyText(object text)
        {
            return string.IsNullOrEmpty((string)text);
        }

        /// <summary>
        /// Returns the integer result of the data-access UpdatePassword call unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int UpdatePassword(object dataAccess, object password)
        {
            return ((CustomsDeclarationDataAccess)dataAccess).UpdatePassword((string)password);
        }

        /// <summary>
        /// Strips leading and trailing whitespace; a null argument raises NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object TrimText(object text)
        {
            return ((string)text).Trim();
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison that throws on a null first argument, unlike
        /// StringEquals, which accepts nulls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool TextEquals(object text, object other)
        {
            return ((string)text).Equals((string)other);
        }

        /// <summary>
        /// A background thread does not keep the process alive once every foreground thread has
        /// ended.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBackground(object thread, bool isBackground)
        {
            ((Thread)thread).IsBackground = isBackground;
        }

        /// <summary>
        /// The apartment state has to be set before StartThread; once the thread is running,
        /// SetApartmentState raises an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetApartment(object thread, ApartmentState state)
        {
            ((Thread)thread).SetApartmentState(state);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartThread(object thread)
        {
            ((Thread)thread).Start();
        }

        /// <summary>
        /// Accepts dotted IPv4 or IPv6 text and raises FormatException for anything else, host
        /// names included.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseAddress(object address)
        {
            return IPAddress.Parse((string)address);
        }

        /// <summary>
        /// Resolution can block for some time, and raises SocketException when the name cannot be
        /// resolved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHostEntry(object host)
        {
            return Dns.GetHostEntry((string)host);
        }

        /// <summary>
        /// The list may mix IPv4 and IPv6 entries, so callers pick the family they need.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddressList(object entry)
        {
            return ((IPHostEntry)entry).AddressList;
        }

        /// <summary>
        /// Blocks until the connection is made, or raises SocketException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConnectClient(object client, object endPoint)
        {
            ((TcpClient)client).Connect((IPEndPoint)endPoint);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetLength(object text)
        {
            return ((string)text).Length;
        }

        /// <summary>
        /// SubstringOf("ABCDEF", 2, 3) gives "CDE"; a range past the end raises
        /// ArgumentOutOfRangeException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SubstringOf(object text, int startIndex, int length)
        {
            return ((string)text).Substring(startIndex, length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentApplication()
        {
            // Null when no WPF Application object exists in the process.
            return System.Windows.Application.Current;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDispatcher(object dispatcherObject)
        {
            // Returns the dispatcher of the thread that created the object, which is the thread
            // later work is queued on.
            return ((System.Windows.Threading.DispatcherObject)dispatcherObject).Dispatcher;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDownloadInfoCount(object collection)
        {
            return ((Collection<DalraRex.Helper.GdDownloadInfo>)collection).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object ex)
        {
            return ((Exception)ex).Message;
        }

        /// <summary>
        /// Each element becomes text through ToString and null elements count as empty, so { "n=",
        /// 3 } gives "n=3".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatObjectArray(object values)
        {
            return string.Concat((object[])values);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double NextRandomDouble(object random)
        {
            // Result lies in [0, 1), never reaching 1.
            return ((Random)random).NextDouble();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int NextRandomInt(object random, int maxValue)
        {
            // Result lies in [0, maxValue); a maxValue of 0 gives 0, while a negative one throws.
            return ((Random)random).Next(maxValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentTimeZone()
        {
            return TimeZone.CurrentTimeZone;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DateTime ToLocalTime(object timeZone, DateTime time)
        {
            // A time whose Kind is already Local comes back unchanged.
            return ((TimeZone)timeZone).ToLocalTime(time);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGdDownInfo(object info, object text)
        {
            ((DalraRex.Helper.GdDownloadInfo)info).GdDownInfo = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetGdDownStatus(object info, object status)
        {
            ((DalraRex.Helper.GdDownloadInfo)info).GdDownStatus = (string)status;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDictionaryListCount(object list)
        {
            return ((List<Dictionary<string, string>>)list).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object text, object other)
        {
            // Operator comparison accepts nulls: two nulls are equal, but null and "" are not.
            return (string)text == (string)other;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGdDownInfo(object info)
        {
            return ((DalraRex.Helper.GdDownloadInfo)info).GdDownInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReplaceText(object text, object oldValue, object newValue)
        {
            // Replaces every occurrence, so ReplaceText("a-b-c", "-", "") gives "abc"; an empty
            // oldValue raises ArgumentException.
            return ((string)text).Replace((string)oldValue, (string)newValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUtf8()
        {
            return Encoding.UTF8;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResponseString(object response, object encoding)
        {
            // Reads the response body through DradaZo.HttpHelpers using the given encoding,
            // usually UTF-8 from GetUtf8.
            return DradaZo.HttpHelpers.GetResponseString((HttpWebResponse)response, (Encoding)encoding);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object MatchRegex(object regex, object input)
        {
            // Always returns a Match object; when nothing matches, its Success is false.
            return ((Regex)regex).Match((string)input);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGroups(object match)
        {
            return ((Match)match).Groups;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetGroup(object groups, object name)
        {
            // An unknown group name yields a failed group whose Value is "", so GetCaptureValue
            // returns "" rather than throwing.
            return ((GroupCollection)groups)[(string)name];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCaptureValue(object capture)
        {
            return ((Capture)capture).Value;
        }

        /// <summary>
        /// Runs the delegate synchronously on the calling thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeReadCard(object readCard)
        {
            ((CustomsDownloadViewModel.WBReadCard)readCard).Invoke();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetScriptErrorsSuppressed(object browser, bool suppressed)
        {
            ((WebBrowser)browser).ScriptErrorsSuppressed = suppressed;
        }

        /// <summary>
        /// Each call adds one more subscription, so calling it twice runs the handler twice for
        /// every completed page.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddDocumentCompleted(object browser, object handler)
        {
            ((WebBrowser)browser).DocumentCompleted += (WebBrowserDocumentCompletedEventHandler)handler;
        }

        /// <summary>
        /// Returns as soon as navigation starts; the page arrives later, which is why callers poll
        /// the ready state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void NavigateBrowser(object browser, object url)
        {
            ((WebBrowser)browser).Navigate((string)url);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DoEvents()
        {
            // Pumps pending WinForms messages so the browser can keep loading while a caller loops
            // on GetReadyState or IsBrowserBusy.
            System.Windows.Forms.Application.DoEvents();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static WebBrowserReadyState GetReadyState(object browser)
        {
            return ((WebBrowser)browser).ReadyState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsBrowserBusy(object browser)
        {
            return ((WebBrowser)browser).IsBusy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearDictionary(object dictionary)
        {
            ((Dictionary<string, string>)dictionary).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDocument(object browser)
        {
            // May be null before a page has loaded.
            return ((WebBrowser)browser).Document;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeScriptWithArgs(object document, object scriptName, object args)
        {
            // Calls the named script function on the page with the argument array and returns its
            // result, or null when there is none.
            return ((HtmlDocument)document).InvokeScript((string)scriptName, (object[])args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SleepThread(int milliseconds)
        {
            // Blocks the calling thread; on the UI thread the window stops responding for that
            // time.
            Thread.Sleep(milliseconds);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeScript(object document, object scriptName)
        {
            return ((HtmlDocument)document).InvokeScript((string)scriptName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ContainsText(object text, object value)
        {
            // Ordinal match; an empty value gives true and a null value raises
            // ArgumentNullException.
            return ((string)text).Contains((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatThreeObjects(object first, object second, object third)
        {
            return string.Concat(first, second, third);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeComponent(object component)
        {
            ((Component)component).Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int IndexOfText(object text, object value)
        {
            // Uses the current culture and returns -1 when the value is absent.
            return ((string)text).IndexOf((string)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int IndexOfTextFrom(object text, object value, int startIndex)
        {
            // Searches from startIndex onward: IndexOfTextFrom("a,b,c", ",", 2) gives 3.
            return ((string)text).IndexOf((string)value, startIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatFour(object first, object second, object third, object fourth)
        {
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }

        /// <summary>
        /// Goes through the ICollection interface, so a dictionary or a list of pairs can both be
        /// passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ClearPairs(object pairs)
        {
            ((ICollection<KeyValuePair<string, string>>)pairs).Clear();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetResponseContent(object response)
        {
            // A plain field read with no null check, as are GetCertInfo, GetOtherInfo and
            // GetReturnCode below; a null argument raises NullReferenceException.
            return ((DalraRex.Helper.Response)response).response;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCertInfo(object content)
        {
            return ((DalraRex.Helper.ResContent)content).uCertInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetOtherInfo(object content)
        {
            return ((DalraRex.Helper.ResContent)content).otherInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetReturnCode(object content)
        {
            return ((DalraRex.Helper.ResContent)content).returnCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatTwo(object format, object first, object second)
        {
            // FormatTwo("{0}-{1}", "A", 7) gives "A-7"; a placeholder above {1} raises
            // FormatException.
            return string.Format((string)format, first, second);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BeginInvokeDispatcher(object dispatcher, object method, object args)
        {
            // Queues the delegate on the dispatcher thread and returns its DispatcherOperation at
            // once; pass that to WaitOperation to block until the call finishes.
            return ((System.Windows.Threading.Dispatcher)dispatcher).BeginInvoke((Delegate)method, (object[])args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Windows.Threading.DispatcherOperationStatus WaitOperation(object operation)
        {
            // Blocks until the queued call completes or is aborted, then reports which happened.
            return ((System.Windows.Threading.DispatcherOperation)operation).Wait();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRows(object table)
        {
            return ((DataTable)table).Rows;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRow(object rows, int index)
        {
            // An index outside the row count raises IndexOutOfRangeException.
            return ((DataRowCollection)rows)[index];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowValue(object row, object columnName)
        {
            // A database null comes back as DBNull.Value, so a later string cast fails; an unknown
            // column name raises ArgumentException.
            return ((DataRow)row)[(string)columnName];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatThree(object format, object first, object second, object third)
        {
            return string.Format((string)format, first, second, third);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid NewGuid()
        {
            return Guid.NewGuid();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatArray(object format, object args)
        {
            // The array fills {0}, {1} and so on in order.
            return string.Format((string)format, (object[])args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseJObject(object json)
        {
            // Raises JsonReaderException when the text is not a JSON object, a top-level array
            // included.
            return JObject.Parse((string)json);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetJToken(object jObject, object propertyName)
        {
            // Returns null for a property name that is absent.
            return ((JObject)jObject)[(string)propertyName];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt(object text)
        {
            // Raises FormatException for non-numeric text and OverflowException beyond the Int32
            // range.
            return int.Parse((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringNotEquals(object text, object other)
        {
            return (string)text != (string)other;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveDictionaryAt(object list, int index)
        {
            ((List<Dictionary<string, string>>)list).RemoveAt(index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseJArray(object json)
        {
            return JArray.Parse((string)json);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetJArrayItem(object jArray, int index)
        {
            // An index outside the array raises ArgumentOutOfRangeException.
            return ((JArray)jArray)[index];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetJContainerCount(object container)
        {
            return ((JContainer)container).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object values)
        {
            // Null elements count as empty strings.
            return string.Concat((string[])values);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBgdNoInt(object dataAccess, object bgdNo)
        {
            return ((CustomsDeclarationDataAccess)dataAccess).GetBgdNoInt((string)bgdNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBgdNoInfoInt(object dataAccess, object bgdNo)
        {
            return ((CustomsDeclarationDataAccess)dataAccess).GetBgdNoInfoInt((string)bgdNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DeleteBgdDrTable(object dataAccess, object bgdNo)
        {
            return ((CustomsDeclarationDataAccess)dataAccess).DeleteBgdDrTable((string)bgdNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBgdNoIntWithKey(object dataAccess, object bgdNo, object key)
        {
            // The key variant calls the GetBgdNoInt overload that also takes a second string.
            return ((CustomsDeclarationDataAccess)dataAccess).GetBgdNoInt((string)bgdNo, (string)key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBgdNoInfoIntWithKey(object dataAccess, object bgdNo, object key)
        {
            return ((CustomsDeclarationDataAccess)dataAccess).GetBgdNoInfoInt((string)bgdNo, (string)key);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal ParseDecimal(object text)
        {
            // Parsing uses the current culture, so the decimal separator depends on machine
            // settings.
            return decimal.Parse((string)text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static decimal AddDecimal(decimal first, decimal second)
        {
            // AddDecimal(0.1m, 0.2m) gives exactly 0.3m; sums beyond the decimal range raise
            // OverflowException.
            return first + second;
        }

        #endregion
    }
}
