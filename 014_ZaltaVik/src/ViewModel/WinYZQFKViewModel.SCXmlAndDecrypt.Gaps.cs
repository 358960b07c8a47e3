// Members of WinYZQFKViewModel.SCXmlAndDecrypt (Read_XML_SC: the reply's write-back, with the licence-status write-back
// UpdateLicenceStatus, kept as written) and .WindowAndAlerts (the window's callbacks) used there and declared nowhere, written from
// their uses. Built together with .SCXmlAndDecrypt/.WindowAndAlerts. The obfuscated fields name the state of one read: the feedback data set
// (UA3dL17VPd = fkDataSet, whose Sysinf table carries the licence), the reply's argument arrays and the SC waybill values.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ZaltaVik.Model;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel
    {
        /// <summary>the feedback data set read from the file (its Sysinf table: device, card, version, licence)</summary>
        private DataSet UA3dL17VPd { get { return fkDataSet; } }
        /// <summary>the read is a customs (SC) reply: Read_SCNewXML, else the WM read</summary>
        private bool YJZdCSeaV9 { get { return FaSdHecSpK == "SC"; } }
        /// <summary>the SC reply's arguments (Read_SCNewXML) and the WM read's tables</summary>
        private object[] lXOdVgJkk7 { get { return scReadArgs; } }
        private Dictionary<string, Declare> tVcd9Cbghl { get { return declareDict; } }
        /// <summary>the waybill type and number (YDLX, YDH), the manifest number (CDH) and piece count (JS) of the reply's packing
        /// ratio, and the waybill kept when the reply has no goods: nothing in this program's read sets them</summary>
        private string xEudu5Ptcv = string.Empty;
        private string ymcdTM4Ukp = string.Empty;
        private string kfcdU5tn7S = string.Empty;
        private string Itddpp6Cso = "0";
        private string ob2dAYBAmC = string.Empty;
        /// <summary>the folder of the reply's original files</summary>
        private string HaAdqstcFR { get { return SBPath; } }
        /// <summary>the feedback of the results runs after the write-back (fkxx_cl / fkxxWm_cl)</summary>
        private bool zsgde7HCoX = true;
        /// <summary>the enterprise the results are fed back for</summary>
        private string UuNdhvD3YX { get { return GlobalSystemParam.Cpcode; } }

        /// <summary>a file of the read failed (errflag false): the write-back waits, the failure is shown</summary>
        private void 此_errflag_主要作用是_处理完一个文件后立刻开启下一个文件的处理_直到所有的文件处理完成再执行最后一步()
        {
            ShowReadFailed();
        }

        /// <summary>the feedback of the results of the document reply: SC through fkxx_cl, WM through fkxxWm_cl</summary>
        private void fkxxSCWmDz_cl(string cpcode)
        {
            if (FaSdHecSpK == "SC")
                fkxx_cl(cpcode);
            else if (FaSdHecSpK == "WM")
                fkxxWm_cl(cpcode, ckbainfoCount);
        }

        private static void WriteExceptionLog(Exception ex, string text)
        {
            LogService.WriteException(ex, text);
        }

        /// <summary>the warehouse object data the write-back changed, saved as the program's XML beside it</summary>
        private static void UpdateWMXML(DataSet dataBeans)
        {
            if (dataBeans != null && dataBeans.Tables.Count > 0)
                dataBeans.WriteXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WMXML.xml"));
        }

        // .WindowAndAlerts: the window's callbacks
        /// <summary>closing and logout stop the status poll</summary>
        private void StopPollOnClose() { StopStartupTimer(); }
        private void StopPollOnLogout() { StopStartupTimer(); }
        /// <summary>the view is refreshed: the download history</summary>
        private void RefreshDownloadHistory() { RefreshCommandExecute(); }

        private static void ClearFeedbackEntities(ObservableCollection<CertificationFeedBackEnties> list) { list.Clear(); }
        private static void ClearFeedbackColumns(ObservableCollection<CertificationFeedBackDataColumn> list) { list.Clear(); }

        /// <summary>the download folder of the feedback kind, closing the message's bracket</summary>
        private static string DownloadFolderText(BatchModifying settings, string kind)
        {
            return settings.DownloadFolder(kind) + "）";
        }
    }

    /// <summary>the download settings the feedback names in its messages</summary>
    internal sealed class BatchModifying
    {
        public string DownloadFolder(string kind)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, kind ?? string.Empty);
        }
    }

    /// <summary>a value shown in a message: text trimmed, anything else as it is</summary>
    internal static class DataExtend
    {
        public static object FormatValue(object value)
        {
            string text = value as string;
            return text != null ? text.Trim() : value;
        }
    }
}
