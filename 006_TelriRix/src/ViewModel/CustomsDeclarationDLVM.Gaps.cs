using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using ETRIMP_Common;
using TelriRix.Helper;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Members the customs message download calls and that stand nowhere, written from their uses.
    /// Texts come from the class's own first-commit texts (CloseForm) and hidden-string ids.
    /// </summary>
    public partial class CustomsDeclarationDLVM
    {
        /// <summary>Backing field of IsNormalDownload.</summary>
        private bool isNormalDownload;

        /// <summary>Alert text the portal page raised (WindowWebBrowser.AlertText).</summary>
        private string alertText;

        /// <summary>Session token of the portal (read from the login answer, sent with each request).</summary>
        private string sessionToken;

        /// <summary>Set false when a pass ends (nothing reads it).</summary>
        private bool NvBSgecTyH;

        /// <summary>
        /// Called by the openers before the window shows: loads the code table the download reads
        /// (the unit table, GlobalSystemParam.UnitCodeList) on a worker through PlatformProcessing.InitMB.
        /// </summary>
        public void InitDeclarationDL()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => InitializeProcessing(platformProcessor, new string[] { "Select * From UnitType" }));
        }

        /// <summary>The close/back/details buttons work while no download thread runs.</summary>
        private bool CanQD()
        {
            return DownloadThread == null || !DownloadThread.IsAlive;
        }

        /// <summary>Puts one progress line at the top of the list (on the UI thread) and keeps it for the log.</summary>
        public void AddDownloadInfo(GdDownloadInfo info)
        {
            LogList.Add(info);
            DownloadInfoInserter inserter = new DownloadInfoInserter();
            inserter.Owner = this;
            inserter.DownloadInfo = info;
            Application.Current.Dispatcher.Invoke(new Action(inserter.InsertDownloadInfo));
        }

        /// <summary>
        /// Ends a pass: 0/2 with the received counts (the summary CloseForm shows), 1 as failed with
        /// msg (when given) as its detail; the queue is cleared on failure.
        /// </summary>
        public void SetStatus(int index, string msg = "")
        {
            DBgdItem = DownBgdItem.下载结束;
            if (index == 1)
            {
                Commands.Clear();
                CheckBgdStatus = CheckBgdStatus.Error;
                DownResult = (string)LookupText(5588);
                DownInfo = string.IsNullOrEmpty(msg) ? "共检索 " + downBgdCount + "单, 成功接收 " + downCount + "单。" : msg;
                DownStatus = (string)LookupText(5618);
                IsDisplayDetailsButton = Visibility.Hidden;
            }
            else
            {
                CheckBgdStatus = CheckBgdStatus.Succeed;
                DownStatus = "本次查询已完毕：";
                DownResult = "下载成功！";
                DownInfo = "共检索 " + downBgdCount + "单, 成功接收 " + downCount + "单。";
                IsDisplayDetailsButton = RepeatItems.Count == 0 && FailItems.Count == 0 ? Visibility.Hidden : Visibility.Visible;
            }
            IsFlyDownloadResult = true;
            IsFlyRealtimeInformation = false;
        }

        /// <summary>The date-range request queued as one command (the form's range as given).</summary>
        private void datePreDeal(Dictionary<string, string> formData)
        {
            Commands.Add(new Dictionary<string, string>(formData));
        }

        /// <summary>Whether the log file named exceeds maxMegabytes (the start line is then not written).</summary>
        private static bool IsLogSuppressed(string logFile, int maxMegabytes)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, logFile ?? string.Empty);
            return File.Exists(path) && new FileInfo(path).Length > maxMegabytes * 1024L * 1024L;
        }

        /// <summary>Milliseconds since 1970 (local time), as ImportDownloadVM.ConvertDateTimeToInt.</summary>
        private static string ConvertDateTimeToInt(DateTime time)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
            return ((time.Ticks - startTime.Ticks) / 10000).ToString();
        }

        private static class Logger
        {
            public static void WriteException(Exception ex, string message)
            {
                CommonFunctions.WriteExceptionLog(ex, message);
            }
        }

        private sealed class ETRIMPLogWpf
        {
            public static readonly ETRIMPLogWpf Instance = new ETRIMPLogWpf();

            public void Error(Exception ex, string message)
            {
                CommonFunctions.WriteExceptionLog(ex, message);
            }
        }

        private static class DataStringHelper
        {
            public static string StringPlus(string first, string second)
            {
                return string.Concat(first, second);
            }
        }

        private static class AppSettingsConfigure
        {
            /// <summary>The program setting of the same name, else the value the system holds.</summary>
            public static string Three_DES_Crypt_Key
            {
                get
                {
                    string value = ConfigurationBase.ConfigSystem("Three_DES_Crypt_Key");
                    return string.IsNullOrEmpty(value) ? GlobalSystemParam.Three_DES_Crypt_Key : value;
                }
            }
        }

        /// <summary>Address of the e-tax platform (the program's ETaxInterface_URL setting).</summary>
        private static class DeclarationWebserviceClientUrl
        {
            public static string sURL(ETRIMP_InterfaceClassLibraryLogic.InterfaceClassLibrary library)
            {
                return library.ETaxInterface_URL;
            }
        }

        /// <summary>The query model as the portal's XML request body.</summary>
        private sealed class ModelConvert
        {
            public static ModelConvert Instance()
            {
                return new ModelConvert();
            }

            public string GetModelDataXMLContentForModel(ModelDataXML model)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ModelDataXML));
                using (StringWriter writer = new StringWriter())
                {
                    serializer.Serialize(writer, model);
                    return writer.ToString();
                }
            }
        }

        /// <summary>
        /// The portal's DATASET: base64 of the gzip-compressed message; a text that is not that is
        /// returned as it came.
        /// </summary>
        private sealed class CustomsDeclarationBizLogic
        {
            public static readonly CustomsDeclarationBizLogic Instance = new CustomsDeclarationBizLogic();

            public string unCompress(string cardPassword, string data)
            {
                try
                {
                    byte[] bytes = Convert.FromBase64String(data);
                    using (GZipStream zip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
                    using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }
                }
                catch (Exception)
                {
                    return data;
                }
            }
        }

        /// <summary>POST of the portal's XML/JSON requests (the shape of TelriRix.Helper.HttpHelpers).</summary>
        private static class HttpHelper
        {
            public static HttpWebResponse CreateHttpPostWebRequest(string url, string data, string cookie, string token, string sign, string referer, Encoding encoding, int contentType)
            {
                return HttpHelpers.CreatePostHttpResponseDLRdTime(url, data, cookie, token, sign, referer, encoding, contentType);
            }

            public static string GetHttpResponseContent(HttpWebResponse response, Encoding encoding)
            {
                return HttpHelpers.GetResponseString(response, encoding);
            }
        }
    }
}

namespace ETRIMP_BusinessLogic
{
    /// <summary>Exception log the customs message download writes to.</summary>
    internal static class LogsFactory
    {
        internal static void WriteExceptionLog(System.Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}
