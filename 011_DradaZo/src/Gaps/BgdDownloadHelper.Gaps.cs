// Members the BgdDownloadHelper pieces call but that stand in none of them (declared here, typed
// and written as their call sites need), and the small reply/JSON helpers they use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace DradaZo.Bgd
{
    public partial class BgdDownloadHelper
    {
        /// <summary>Reports fetched by the record-list download (report number -> content).</summary>
        private Dictionary<string, string> fetchedReports;
        /// <summary>Report numbers whose download failed.</summary>
        private List<string> failedReportNumbers;

        private Encoding GetRequestEncoding()
        {
            return Encoding.UTF8;
        }

        private static Encoding GetResponseEncoding()
        {
            return Encoding.UTF8;
        }

        private string ReadResponseText(HttpWebResponse response, Encoding encoding)
        {
            return HttpHelpers.GetResponseString(response, encoding);
        }

        private static int NextRandom(Random random)
        {
            return random.Next();
        }

        /// <summary>Adds the default request options (those of the first request) to a login request.</summary>
        private void AddCommonParameters(IDictionary<string, string> parameters)
        {
            foreach (KeyValuePair<string, string> option in BuildDefaultOptions())
                parameters[option.Key] = option.Value;
        }

        private static void SetDownloadInfoMessage(GdDownloadInfo info, string message)
        {
            info.time = message;
        }

        private static void SetDownloadInfoRemark(GdDownloadInfo info, string remark)
        {
            info.content = remark;
        }

        /// <summary>Drops the record at the head of the queue (the one just examined).</summary>
        private static void DiscardRecord(List<Dictionary<string, string>> records)
        {
            if (records.Count > 0)
                records.RemoveAt(0);
        }
    }

    /// <summary>Keys and formats of the date-range rows the download loop works through.</summary>
    internal static class ProjectConstant
    {
        /// <summary>The key the download loop reads the row's action from.</summary>
        internal const string DateIsComplete = "actionKey";
        internal const string DateTrueStr = "true";
        internal const string DateFalseStr = "false";
        internal const string SelectDateTxt = "startDate";
        internal const string SelectEndTime = "endDate";
        internal const string DateShortFormat = "yyyy-MM-dd";
        internal const string DateLongFormat = "yyyy-MM-dd HH:mm:ss";
        internal const string DateMonthFormat = "{0}-{1}-1";
        internal const string DateMonthsDayFormat = "{0}-{1}-1";
        internal const string SZeroTime = "1900-01-01 00:00:00";
    }

    /// <summary>Reply of the port-card service (JSON).</summary>
    internal class Response
    {
        public string token { get; set; }
        public string gateCertCardNo { get; set; }
        public string controlID { get; set; }
        public ResponseData Data { get; set; }
        public ResponseData data { get; set; }
    }

    internal class ResponseData
    {
        public string Info { get; set; }
        public string LastTime { get; set; }
        public string State { get; set; }
        public string token { get; set; }
        public string a { get; set; }
        public string b { get; set; }
        public string qsdkaUrl { get; set; }
        public string __viewstate { get; set; }
        public string __EVENTVALIDATION { get; set; }
    }

    internal static class JsonHelper
    {
        internal static T DeserializeJsonToObject<T>(string json) where T : class
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    internal static class ResponseExtensions
    {
        internal static string GetResponseString(this HttpWebResponse response, Encoding encoding)
        {
            return HttpHelpers.GetResponseString(response, encoding);
        }

        internal static string AsString(this Stream stream, Encoding encoding)
        {
            using (StreamReader reader = new StreamReader(stream, encoding))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
