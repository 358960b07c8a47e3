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

    /// <summary>A download service answer.</summary>
    public class Response
    {
        public ResContent response { get; set; }
    }

    /// <summary>
    /// One line of the download progress list (GdDownInfoItems): the message, its state, time and notes. The pieces of
    /// CustomsDownloadViewModel come from several versions and use all of these names.
    /// </summary>
    public class GdDownloadInfo : ObservableObject
    {
        private string _gdDownInfo, _gdDownStatus, _dateTimeDisplay, _downMemo, _downMessage, _downMessageSuplement, _downState, _errMessage, _images, _info, _message, _status;
        private string[] _gdDownRD;

        public GdDownloadInfo()
        {
        }

        public GdDownloadInfo(string info, string status)
        {
            GdDownStatus = status;
            GdDownInfo = info;
        }

        public string GdDownInfo { get { return _gdDownInfo; } set { _gdDownInfo = value; RaisePropertyChanged("GdDownInfo"); } }
        public string GdDownStatus { get { return _gdDownStatus; } set { _gdDownStatus = value; RaisePropertyChanged("GdDownStatus"); } }
        public string DateTimeDisplay { get { return _dateTimeDisplay; } set { _dateTimeDisplay = value; RaisePropertyChanged("DateTimeDisplay"); } }
        public string DownMemo { get { return _downMemo; } set { _downMemo = value; RaisePropertyChanged("DownMemo"); } }
        public string DownMessage { get { return _downMessage; } set { _downMessage = value; RaisePropertyChanged("DownMessage"); } }
        public string DownMessageSuplement { get { return _downMessageSuplement; } set { _downMessageSuplement = value; RaisePropertyChanged("DownMessageSuplement"); } }
        public string DownState { get { return _downState; } set { _downState = value; RaisePropertyChanged("DownState"); } }
        public string ErrMessage { get { return _errMessage; } set { _errMessage = value; RaisePropertyChanged("ErrMessage"); } }
        public string Images { get { return _images; } set { _images = value; RaisePropertyChanged("Images"); } }
        public string Info { get { return _info; } set { _info = value; RaisePropertyChanged("Info"); } }
        public string Message { get { return _message; } set { _message = value; RaisePropertyChanged("Message"); } }
        public string Status { get { return _status; } set { _status = value; RaisePropertyChanged("Status"); } }
        /// <summary>The read-card results shown with the line.</summary>
        public string[] GdDownRD { get { return _gdDownRD; } set { _gdDownRD = value; RaisePropertyChanged("GdDownRD"); } }
    }

    /// <summary>One declaration the customs download could not fetch (CustomsDownloadViewModel.10's result list).</summary>
    public class GdDownloadResultItem : ObservableObject
    {
        private string _gdDownRecNo, _gdFailItem, _gdRepeatItem;
        public string GdDownRecNo { get { return _gdDownRecNo; } set { _gdDownRecNo = value; RaisePropertyChanged("GdDownRecNo"); } }
        public string GdFailItem { get { return _gdFailItem; } set { _gdFailItem = value; RaisePropertyChanged("GdFailItem"); } }
        public string GdRepeatItem { get { return _gdRepeatItem; } set { _gdRepeatItem = value; RaisePropertyChanged("GdRepeatItem"); } }
    }
}
