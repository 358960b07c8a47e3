/*
 * Each method takes its arguments as object, casts them to one concrete type and forwards to a
 * single framework or project call, returning any result boxed as object or as a primitive. The
 * calls cover filling request models, JSON and HTTP work, symmetric decryption, regex, DNS and
 * TCP, WebBrowser automation, DataTable and XML handling, and saving download records. The methods
 * keep no state of their own, so any order comes from the wrapped objects: a cipher needs key, IV,
 * mode and padding set before its decryptor is created. A cast to the wrong type throws
 * InvalidCastException; a null cast to string passes through as null.
 */
using DDIT.OnlineDeclare;
using ETRIMP_Common;
using ElraDor.Helper;
using MiroMex;
using TelriRix.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
#pragma warning disable CS0105, CS0108, CS0219, CS0414, CS0649, CS0162, CS1591
namespace TelriRix.ViewModel {
public partial class CustomsDeclarationDLVM : ObservableObject {

    internal static void SetDataCurPage(object e, object o) { ((ModelData)e).curPage = (string)o; }

    internal static int DictionaryCount(object e) { return ((Dictionary<string, string>)e).Count; }

    internal static void SetDataEntryId(object e, object o) { ((ModelData)e).entryId = (string)o; }

    internal static void SetDataStartDate(object e, object o) { ((ModelData)e).startDate = (string)o; }

    internal static void SetDataEndDate(object e, object o) { ((ModelData)e).endDate = (string)o; }

    internal static void SetDataDecType(object e, object o) { ((ModelData)e).decType = (string)o; }

    internal static object SerializeToJson(object e) { return JsonConvert.SerializeObject(e); }

    /// <summary>
    /// The six strings, the Encoding and the int are passed through in this exact position, so
    /// callers must order their arguments the way CreatePostHttpResponseDLRdTime expects them.
    /// </summary>
    internal static object PostHttpResponse(object e, object o, object s, object z, object aa, object ab, object ac, int Content) { return HttpHelpers.CreatePostHttpResponseDLRdTime((string)e, (string)o, (string)s, (string)z, (string)aa, (string)ab, (Encoding)ac, Content); }

    /// <summary>
    /// Rounds toward positive infinity: 2.25 gives 3 and -2.25 gives -2.
    /// </summary>
    internal static double CeilingValue(double e) { return ((Math.Ceiling(e))); }

    /// <summary>
    /// Compares by value, ordinally; null against "" counts as different and returns true.
    /// </summary>
    internal static bool IsNotEqualString(object e, object o) { return ((string)e != (string)o); }

    /// <summary>
    /// Later items shift down one index; an index outside 0..Count-1 throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal static void RemoveDictionaryAt(object e, int o) { ((List<Dictionary<string, string>>)e).RemoveAt(o); }

    /// <summary>
    /// Text whose top level is not a JSON array makes JArray.Parse throw a JsonReaderException.
    /// </summary>
    internal static object ParseJsonArray(object e) { return JArray.Parse((string)e); }

    /// <summary>
    /// The lower bound is inclusive and the upper exclusive, so Next(1, 4) yields 1, 2 or 3; a
    /// lower bound above the upper throws.
    /// </summary>
    internal static int NextRandomInRange(object e, int o, int s) { return ((Random)e).Next(o, s); }

    internal static object GetJsonArrayItem(object e, int o) { return (((JArray)e)[o]); }

    /// <summary>
    /// Counts only the direct children of the array or object.
    /// </summary>
    internal static int JsonContainerCount(object e) { return ((JContainer)e).Count; }

    /// <summary>
    /// Input that is not valid Base64 throws FormatException.
    /// </summary>
    internal static object DecodeBase64(object e) { return Convert.FromBase64String((string)e); }

    internal static object EncodeToBytes(object e, object o) { return ((Encoding)e).GetBytes((string)o); }

    /// <summary>
    /// The Key and IV setters check the byte length against the algorithm's allowed sizes and throw
    /// CryptographicException on a mismatch.
    /// </summary>
    internal static void SetCipherKey(object e, object o) { ((SymmetricAlgorithm)e).Key = (byte[])o; }

    internal static void SetCipherIv(object e, object o) { ((SymmetricAlgorithm)e).IV = (byte[])o; }

    internal static void SetCipherMode(object e, CipherMode o) { ((SymmetricAlgorithm)e).Mode = o; }

    internal static void SetCipherPadding(object e, PaddingMode o) { ((SymmetricAlgorithm)e).Padding = o; }

    /// <summary>
    /// The decryptor captures the Key, IV, mode and padding that are set at this moment; setting
    /// them afterwards does not change it.
    /// </summary>
    internal static object CreateCipherDecryptor(object e) { return ((SymmetricAlgorithm)e).CreateDecryptor(); }

    /// <summary>
    /// Decrypts z bytes starting at offset s and strips padding according to the padding mode;
    /// input that does not end in valid padding throws CryptographicException.
    /// </summary>
    internal static object TransformFinalBlockBytes(object e, object o, int s, int z) { return ((ICryptoTransform)e).TransformFinalBlock((byte[])o, s, z); }

    internal static object DecodeBytesToString(object e, object o) { return ((Encoding)e).GetString((byte[])o); }

    /// <summary>
    /// Replaces every occurrence; an empty search string throws ArgumentException.
    /// </summary>
    internal static object ReplaceText(object e, object o, object s) { return ((string)e).Replace((string)o, (string)s); }

    internal static void SetXmlPageSize(object e, object o) { ((ModelDataXML)e).pageSize = (string)o; }

    internal static void SetXmlCurPage(object e, object o) { ((ModelDataXML)e).curPage = (string)o; }

    internal static void SetXmlEntryId(object e, object o) { ((ModelDataXML)e).entryId = (string)o; }

    internal static void SetXmlStartDate(object e, object o) { ((ModelDataXML)e).startDate = (string)o; }

    internal static void SetXmlEndDate(object e, object o) { ((ModelDataXML)e).endDate = (string)o; }

    internal static void SetXmlDecType(object e, object o) { ((ModelDataXML)e).decType = (string)o; }

    internal static void SetXmlCertNo(object e, object o) { ((ModelDataXML)e).certno = (string)o; }

    internal static object DecryptData(object e, object o) { return CommonFunctions.DataDecrypt((string)e, (string)o); }

    internal static object GetGdDownInfo(object e) { return ((GdDownloadInfo)e).GdDownInfo; }

    /// <summary>
    /// The + operator treats a null operand as empty, so "a", null, "b", "c" gives "abc".
    /// </summary>
    internal static object ConcatFourStrings(object e, object o, object s, object z) { return (((((string)e + (string)o) + (string)s) + (string)z)); }

    /// <summary>
    /// Calls ToString on each element and treats null elements as empty.
    /// </summary>
    internal static object ConcatObjectArray(object e) { return string.Concat((object[])e); }

    internal static int GetDownloadInfoCount(object e) { return ((Collection<GdDownloadInfo>)e).Count; }

    internal static object GetExceptionMessage(object e) { return ((Exception)e).Message; }

    internal static object ParseIpAddress(object e) { return IPAddress.Parse((string)e); }

    /// <summary>
    /// Blocks the calling thread until the DNS lookup returns or throws SocketException.
    /// </summary>
    internal static object ResolveHostEntry(object e) { return Dns.GetHostEntry((string)e); }

    internal static object GetHostAddressList(object e) { return ((IPHostEntry)e).AddressList; }

    /// <summary>
    /// Blocks until the connection is made; a refused or unreachable endpoint throws
    /// SocketException.
    /// </summary>
    internal static void ConnectTcpClient(object e, object o) { ((TcpClient)e).Connect((IPEndPoint)o); }

    /// <summary>
    /// Used as a chain: Match, then Groups, then a named group, then its Value; a group that did
    /// not take part in the match has an empty Value.
    /// </summary>
    internal static object MatchRegex(object e, object o) { return ((Regex)e).Match((string)o); }

    internal static object GetMatchGroups(object e) { return ((Match)e).Groups; }

    internal static object GetGroupByName(object e, object o) { return ((GroupCollection)e)[(string)o]; }

    internal static object GetCaptureValue(object e) { return ((Capture)e).Value; }

    internal static void InvokeReadCard(object e) { ((WBReadCard)e)(); }

    /// <summary>
    /// When true, the control hides script error dialogs instead of showing them to the user.
    /// </summary>
    internal static void SetScriptErrorsSuppressed(object e, bool o) { ((System.Windows.Forms.WebBrowser)e).ScriptErrorsSuppressed = o; }

    /// <summary>
    /// IndexOf with a string argument is culture-sensitive and returns -1 when the text is absent;
    /// the overload below starts its search at index s.
    /// </summary>
    internal static int IndexOfText(object e, object o) { return ((string)e).IndexOf((string)o); }

    internal static int IndexOfTextFrom(object e, object o, int s) { return (((string)e).IndexOf((string)o, s)); }

    /// <summary>
    /// The second number is a length, not an end index: "ABCDEF", 1, 3 gives "BCD".
    /// </summary>
    internal static object SubstringRange(object e, int o, int s) { return (((string)e).Substring(o, s)); }

    internal static void DisposeComponent(object e) { ((Component)e).Dispose(); }

    /// <summary>
    /// Returns a value in [0, 1); NextRandomBelow returns an int in [0, o).
    /// </summary>
    internal static double NextRandomDouble(object e) { return (((Random)e).NextDouble()); }

    internal static int NextRandomBelow(object e, int o) { return ((Random)e).Next(o); }

    internal static object GetCurrentTimeZone() { return TimeZone.CurrentTimeZone; }

    /// <summary>
    /// Treats the input as UTC and shifts it by the current time zone's offset.
    /// </summary>
    internal static DateTime ConvertToLocalTime(object e, DateTime o) { return ((TimeZone)e).ToLocalTime(o); }

    /// <summary>
    /// Each call adds another subscription, so calling it twice for one browser makes the handler
    /// run twice per loaded document.
    /// </summary>
    internal static void AddDocumentCompletedHandler(object e, object o) { ((System.Windows.Forms.WebBrowser)e).DocumentCompleted += (System.Windows.Forms.WebBrowserDocumentCompletedEventHandler)o; }

    internal static void NavigateToUrl(object e, object o) { ((System.Windows.Forms.WebBrowser)e).Navigate((string)o); }

    /// <summary>
    /// Pumps the message queue so the WebBrowser can move forward while a caller loops on
    /// ReadyState or IsBusy.
    /// </summary>
    internal static void ProcessPendingEvents() { System.Windows.Forms.Application.DoEvents(); }

    internal static System.Windows.Forms.WebBrowserReadyState GetBrowserReadyState(object e) { return (((System.Windows.Forms.WebBrowser)e).ReadyState); }

    internal static bool IsBrowserBusy(object e) { return (((System.Windows.Forms.WebBrowser)e).IsBusy); }

    internal static void ClearDictionary(object e) { ((Dictionary<string, string>)e).Clear(); }

    internal static object GetBrowserDocument(object e) { return (((System.Windows.Forms.WebBrowser)e).Document); }

    /// <summary>
    /// Returns whatever the called script function returns, or null when it returns nothing.
    /// </summary>
    internal static object InvokeDocumentScriptWithArgs(object e, object o, object s) { return ((System.Windows.Forms.HtmlDocument)e).InvokeScript((string)o, (object[])s); }

    internal static object InvokeDocumentScript(object e, object o) { return ((System.Windows.Forms.HtmlDocument)e).InvokeScript((string)o); }

    internal static object ConcatThreeObjects(object e, object o, object s) { return string.Concat(e, o, s); }

    internal static void SetDetailsEntryId(object e, object o) { ((ModelDataDetails)e).entryId = (string)o; }

    internal static void SetDetailsDecType(object e, object o) { ((ModelDataDetails)e).decType = (string)o; }

    internal static Guid NewGuidValue() { return Guid.NewGuid(); }

    /// <summary>
    /// Boxes the result of this class's ConvertDateTimeToInt.
    /// </summary>
    internal static object ConvertTimeToInt(DateTime time) { return (ConvertDateTimeToInt(time)); }

    /// <summary>
    /// A placeholder index at or past the array length throws FormatException.
    /// </summary>
    internal static object FormatString(object e, object o) { return string.Format((string)e, (object[])o); }

    internal static int GetBgdNumber(object e, object o) { return (((CustomsDeclarationDownload)e).GetBgdNoInt((string)o)); }

    internal static int GetBgdInfoNumber(object e, object o) { return ((CustomsDeclarationDownload)e).GetBgdNoInfoInt((string)o); }

    internal static int DeleteBgdTableRows(object e, object o) { return ((CustomsDeclarationDownload)e).DeleteBgdDrTable((string)o); }

    internal static object GetTableColumns(object e) { return ((DataTable)e).Columns; }

    internal static bool ColumnCollectionContains(object e, object o) { return ((DataColumnCollection)e).Contains((string)o); }

    internal static Type ResolveTypeFromHandle(RuntimeTypeHandle e) { return Type.GetTypeFromHandle(e); }

    /// <summary>
    /// Adding a name that already exists throws DuplicateNameException, which
    /// ColumnCollectionContains can be used to check first.
    /// </summary>
    internal static object AddDataColumn(object e, object o, Type s) { return ((DataColumnCollection)e).Add((string)o, s); }

    internal static object GetTableRows(object e) { return ((DataTable)e).Rows; }

    /// <summary>
    /// Current has no valid value until MoveEnumeratorNext has returned true, so the calls must go
    /// enumerator, MoveNext, then Current.
    /// </summary>
    internal static object GetCollectionEnumerator(object e) { return ((InternalDataCollectionBase)e).GetEnumerator(); }

    internal static object GetEnumeratorCurrent(object e) { return ((IEnumerator)e).Current; }

    /// <summary>
    /// A column name the table lacks throws ArgumentException, as does reading it through
    /// GetRowValue.
    /// </summary>
    internal static void SetRowValue(object e, object o, object s) { ((DataRow)e)[(string)o] = s; }

    internal static object GetRowValue(object e, object o) { return ((DataRow)e)[(string)o]; }

    internal static bool MoveEnumeratorNext(object e) { return ((IEnumerator)e).MoveNext(); }

    internal static void SetImageSource(object e, object o) { ((System.Windows.Controls.Image)e).Source = (System.Windows.Media.ImageSource)o; }

    internal static void AbortThread(object e) { ((Thread)e).Abort(); }

    internal static void ClearDownloadResults(object e) { ((Collection<GdDownloadResultItem>)e).Clear(); }

    internal static void SetResultRecNo(object e, object o) { ((GdDownloadResultItem)e).GdDownRecNo = (string)o; }

    internal static void SetResultFailItem(object e, object o) { ((GdDownloadResultItem)e).GdFailItem = (string)o; }

    internal static void SetResultRepeatItem(object e, object o) { ((GdDownloadResultItem)e).GdRepeatItem = (string)o; }

    internal static bool DirectoryExists(object e) { return (Directory.Exists((string)e)); }

    /// <summary>
    /// Creates every missing parent folder and does nothing when the path already exists.
    /// </summary>
    internal static object CreateDirectoryPath(object e) { return Directory.CreateDirectory((string)e); }

    internal static void SerializeToWriter(object e, object o, object s) { ((XmlSerializer)e).Serialize((TextWriter)o, s); }

    /// <summary>
    /// The cast to Action&lt;string&gt; picks the string overload of Console.WriteLine.
    /// </summary>
    internal static void WriteConsoleLine(object e) { ((Action<string>)Console.WriteLine)((string)e); }

    /// <summary>
    /// With XmlResolver set to null, the loaded text cannot pull in external DTDs or entities;
    /// LoadXmlFile does the same before loading from a path.
    /// </summary>
    internal static void LoadXmlText(object e, object o) { ((XmlDocument)e).XmlResolver = null; ((XmlDocument)e).LoadXml((string)o); }

    internal static void SaveXmlFile(object e, object o) { ((XmlDocument)e).Save((string)o); }

    internal static bool FileExists(object e) { return (File.Exists((string)e)); }

    /// <summary>
    /// The declaration is only created here; it joins the document once AppendXmlNode attaches it.
    /// </summary>
    internal static object CreateXmlDeclarationNode(object e, object o, object s, object z) { return ((XmlDocument)e).CreateXmlDeclaration((string)o, (string)s, (string)z); }

    internal static object AppendXmlNode(object e, object o) { return ((XmlNode)e).AppendChild((XmlNode)o); }

    internal static object CreateXmlElement(object e, object o) { return ((XmlDocument)e).CreateElement((string)o); }

    internal static void LoadXmlFile(object e, object o) { ((XmlDocument)e).XmlResolver = null; ((XmlDocument)e).Load((string)o); }

    /// <summary>
    /// Returns null when the XPath matches no node, and SetXmlInnerText would then throw on that
    /// null.
    /// </summary>
    internal static object SelectXmlNode(object e, object o) { return ((XmlNode)e).SelectSingleNode((string)o); }

    internal static void SetXmlInnerText(object e, object o) { ((XmlNode)e).InnerText = (string)o; }

    internal static void SaveDownloadRecord(object e, object o, object s, object z, object aa) { ((CustomsDeclarationDownloadDiSanFang)e).SaveDownRecord((string)o, (string)s, (string)z, (string)aa); }

    internal static void UpdateDownloadRecord(object e, object o) { ((CustomsDeclarationDownloadDiSanFang)e).UpdDownRecordZt((string)o); }

    internal static object SaveBgdFileContent(object e, object o, object s) { return ((CustomsDeclarationDownloadDiSanFang)e).SaveBgdFile((string)o, (string)s); }

    internal static int NestedDictionaryCount(object e) { return ((Dictionary<string, Dictionary<string, object>>)e).Count; }

    /// <summary>
    /// The BgdType value passes through unboxed, while the other three arguments are cast to
    /// string.
    /// </summary>
    internal static object UploadBgdDeclaration(object e, BgdType o, object s, object z, object aa) { return ((ETaxPlatformInterface)e).BGD_UP(o, (string)s, (string)z, (string)aa); }
}
}
