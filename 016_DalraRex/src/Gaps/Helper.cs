using System;
using System.Configuration;
using System.IO;
using ElraDor.Helper;
using ETRIMP_Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalraRex.Helper
{
    /// <summary>
    /// Text helpers the customs download (CustomsDownloadViewModel) calls.
    /// </summary>
    public static class StringHelper
    {
        public static new bool Equals(string a, string b)
        {
            return string.Equals(a, b);
        }

        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    /// <summary>
    /// Json conversion of the customs download's answers (Newtonsoft.Json).
    /// </summary>
    public static class JsonHelper
    {
        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>The value at a dotted path ("data.GXDATA.row") of a parsed answer; null when absent.</summary>
        public static JToken GetJsonValue(JObject json, string path)
        {
            return json == null ? null : json.SelectToken(path);
        }
    }

    /// <summary>
    /// Addresses of the declaration download service. They point at this machine unless the setting
    /// "DownloadServiceUrl" (app.config) names another base address.
    /// </summary>
    public static class StaticSourceFile
    {
        public static readonly string URL = ConfigurationManager.AppSettings["DownloadServiceUrl"] ?? "http://127.0.0.1/";
        public static readonly string customLogInURL = URL + "customLogin";
        public static readonly string custompostInURL = URL + "customPost";
        public static readonly string flyQueryGdInfoUrl = URL + "flyQueryGdInfo";
        public static readonly string flyNewQueryGdInfoUrl = URL + "flyNewQueryGdInfo";
    }

    /// <summary>
    /// Local paths and switches of the download's trade-data fetch.
    /// </summary>
    public static class IOCommon
    {
        /// <summary>The program's folder under the user's local application data, ending with a separator.</summary>
        public static string AppDataHomeLocalPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DalraRex") + Path.DirectorySeparatorChar; }
        }

        /// <summary>Today as yyyyMMdd (the day's log file name).</summary>
        public static string ToDayDate
        {
            get { return DateTime.Today.ToString("yyyyMMdd"); }
        }

        /// <summary>Which trade-data sources the download fetches (settings CTS_Trade_*, "true" to fetch; off by default).</summary>
        public static bool CTS_Trade_PerCountry { get { return Switch("CTS_Trade_PerCountry"); } }
        public static bool CTS_Trade_USAHSCode { get { return Switch("CTS_Trade_USAHSCode"); } }
        public static bool CTS_Trade_BiJia { get { return Switch("CTS_Trade_BiJia"); } }
        public static bool CTS_Trade_YBB { get { return Switch("CTS_Trade_YBB"); } }

        private static bool Switch(string name)
        {
            return string.Equals(ConfigurationManager.AppSettings[name], "true", StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// The download's logging: exceptions go to the program's exception log, texts to its test log (004 CommonFunctions).
    /// </summary>
    public static class LogHelper
    {
        public static void WriteLog(Exception ex, string name = "")
        {
            CommonFunctions.WriteExceptionLog(ex, name);
        }

        public static void LogError(Exception ex, string name)
        {
            CommonFunctions.WriteExceptionLog(ex, name);
        }

        public static void WriteLine(Exception ex, string name)
        {
            CommonFunctions.WriteExceptionLog(ex, name);
        }

        public static void BaseError(string message, Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }

        public static void Debug(string text)
        {
            CommonFunctions.WriterTestLog(text);
        }

        public static void Error(string text)
        {
            CommonFunctions.WriterTestLog(text);
        }
    }

    /// <summary>The common part of a download service answer.</summary>
    public class ResContent
    {
        public string otherInfo { get; set; }
        public string returnCode { get; set; }
        public string uCertInfo { get; set; }
    }

    /// <summary>A download service answer; the proxy's (CustomsDownloadViewModel.ExportDeclarationDownload) and the customs site's (.ImportDeclarationDownload) carry
    /// their result, text, count and page data.</summary>
    public class Response
    {
        public ResContent response { get; set; }
        public string result { get; set; }
        public string info { get; set; }
        public string total { get; set; }
        public ResData data { get; set; }
    }

    /// <summary>The paging data of the customs site's answer (CustomsDownloadViewModel.ImportDeclarationDownload).</summary>
    public class ResData
    {
        public string countPage { get; set; }
        public string falgCheckBGD { get; set; }
        public string curPage { get; set; }
    }

    /// <summary>
    /// One line of the download progress list (GdDownInfoItems): its text and its state. The pieces of
    /// CustomsDownloadViewModel come from several versions and name the two under other names too; each of those is the
    /// same text (Message, Info, DateTimeDisplay, DownMemo, ErrMessage) or state (Status, Images, DownMessageSuplement,
    /// DownState, DownMessage), so a piece that marks the line another piece added finds its text.
    /// </summary>
    public class GdDownloadInfo : ObservableObject
    {
        private string _gdDownInfo = string.Empty, _gdDownStatus = string.Empty;
        private string[] _gdDownRD;

        public GdDownloadInfo()
        {
        }

        public GdDownloadInfo(string info, string status)
        {
            GdDownStatus = status;
            GdDownInfo = info;
        }

        public string GdDownInfo { get { return _gdDownInfo; } set { _gdDownInfo = value ?? string.Empty; RaisePropertyChanged("GdDownInfo"); } }
        public string GdDownStatus { get { return _gdDownStatus; } set { _gdDownStatus = value ?? string.Empty; RaisePropertyChanged("GdDownStatus"); } }
        public string Message { get { return GdDownInfo; } set { GdDownInfo = value; } }
        public string Info { get { return GdDownInfo; } set { GdDownInfo = value; } }
        public string DateTimeDisplay { get { return GdDownInfo; } set { GdDownInfo = value; } }
        public string DownMemo { get { return GdDownInfo; } set { GdDownInfo = value; } }
        public string ErrMessage { get { return GdDownInfo; } set { GdDownInfo = value; } }
        public string Status { get { return GdDownStatus; } set { GdDownStatus = value; } }
        public string Images { get { return GdDownStatus; } set { GdDownStatus = value; } }
        public string DownMessageSuplement { get { return GdDownStatus; } set { GdDownStatus = value; } }
        public string DownState { get { return GdDownStatus; } set { GdDownStatus = value; } }
        public string DownMessage { get { return GdDownStatus; } set { GdDownStatus = value; } }
        /// <summary>The read-card results shown with the line.</summary>
        public string[] GdDownRD { get { return _gdDownRD; } set { _gdDownRD = value; RaisePropertyChanged("GdDownRD"); } }
    }

    /// <summary>One declaration the customs download could not fetch (CustomsDownloadViewModel.XmlRecords's result list).</summary>
    public class GdDownloadResultItem : ObservableObject
    {
        private string _gdDownRecNo, _gdFailItem, _gdRepeatItem;
        public string GdDownRecNo { get { return _gdDownRecNo; } set { _gdDownRecNo = value; RaisePropertyChanged("GdDownRecNo"); } }
        public string GdFailItem { get { return _gdFailItem; } set { _gdFailItem = value; RaisePropertyChanged("GdFailItem"); } }
        public string GdRepeatItem { get { return _gdRepeatItem; } set { _gdRepeatItem = value; RaisePropertyChanged("GdRepeatItem"); } }
    }
}
