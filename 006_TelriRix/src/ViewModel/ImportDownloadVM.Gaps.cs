using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using Newtonsoft.Json;
using TelriRix.Helper;
using TelriRix.Model;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Members the import download calls and that stand nowhere, written from their uses.
    /// </summary>
    public partial class ImportDownloadVM
    {
        /// <summary>Wording of the closing summary (customs logistics declaration / current download); nothing sets them.</summary>
        private bool isDownCustomsLogisticsDeclaration;
        private bool isDetailNow;

        /// <summary>
        /// The window's commands, under the names the declaration download (CustomsDeclarationDLVM.Commands) gives
        /// its own: the download with the card password (.DownloadFlowAndHelpers OnPasswordSubmitted), continue (.DownloadFlowAndHelpers ResetFlyState),
        /// back to the result (.ReportSaving BackForm). Their handlers stood without them.
        /// </summary>
        public System.Windows.Input.ICommand SDownL
        {
            get { return new ElraDor.Helper.RelayCommand<System.Windows.Controls.PasswordBox>(OnPasswordSubmitted); }
        }

        public System.Windows.Input.ICommand ContinueDowloadCommand
        {
            get { return new ElraDor.Helper.RelayCommand(ResetFlyState); }
        }

        public System.Windows.Input.ICommand BForm
        {
            get { return new ElraDor.Helper.RelayCommand(BackForm); }
        }

        /// <summary>
        /// The download thread (StartDownL starts it): runs the queued requests in order. Each pass
        /// removes its request from Commands when done, or clears the queue when it gives up.
        /// </summary>
        private void doCmd()
        {
            while (Commands.Count > 0)
            {
                Dictionary<string, string> map = Commands[0];
                cmd_downloadReports_new(ref map);
            }
        }

        /// <summary>The session cookie note of the portal page the browser holds (empty before login).</summary>
        private string GetPageNote(string url)
        {
            if (browser == null || browser.Document == null) return string.Empty;
            return browser.Document.Cookie ?? string.Empty;
        }

        /// <summary>
        /// The token reply the download waits for: the portal page read with the session's note; the
        /// callers look for the token key in it and parse it as JSON.
        /// </summary>
        private string GetRdtime()
        {
            try
            {
                return HttpHelpers.HTTPGetRequest(downloadUrl, LastNote, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ImportDownloadVM.GetRdtime");
                return string.Empty;
            }
        }

        /// <summary>The items of a downloaded declaration (JSON) as a table; a malformed text throws.</summary>
        private static DataTable DataTableConvert(string json)
        {
            return JsonConvert.DeserializeObject<DataTable>(json);
        }

        internal static void LogException(Exception ex, object message)
        {
            CommonFunctions.WriteExceptionLog(ex, (string)message);
        }

        internal static void StartProcess(object fileName)
        {
            Process.Start((string)fileName);
        }

        internal static object GetPassword(System.Windows.Controls.PasswordBox box)
        {
            return box.Password;
        }

        /// <summary>Back to the first step, as the constructor leaves it.</summary>
        private void ResetBgdState()
        {
            DBgdItem = DownBgdItem.设置条件;
            CheckBgdStatus = CheckBgdStatus.Proceed;
        }

        /// <summary>
        /// Run by InitMB on a worker: loads the code table (码表) the download screens read, the unit
        /// table, through PlatformProcessing.InitMB (as the export download's InitializeProcessing).
        /// </summary>
        private void InitMBTask()
        {
            platformProcessing.InitMB(new string[] { "Select * From UnitType" });
        }

        /// <summary>Obfuscator runtime hook of the constructor: plain stand-in.</summary>
        private static void InitializeViewModel(object viewModel)
        {
            AppBootstrap.Bootstrap.Warmup();
        }

        /// <summary>
        /// Writes the download's progress lines (LogList) to the download log file, the file the
        /// failed-insert log of RecordDownloadInfo names.
        /// </summary>
        private void SaveDownloadLog()
        {
            try
            {
                StringBuilder text = new StringBuilder();
                foreach (GdDownloadInfo item in LogList.ToList())
                {
                    text.AppendLine(item.GdDownInfo + " " + item.GdDownStatus);
                }
                WriteLog(text.ToString(), CombineStrings(GetBaseDirectory(GetCurrentAppDomain()), GetResourceString(4238)));
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "ImportDownloadVM.SaveDownloadLog");
            }
        }

        /// <summary>Puts one progress line at the top of the list the window shows (on the UI thread).</summary>
        private sealed class DownloadInfoInserter
        {
            public GdDownloadInfo DownloadInfo;
            public ImportDownloadVM ViewModel;

            public void InsertDownloadInfo()
            {
                ViewModel.GdDownInfoItems.Insert(0, DownloadInfo);
            }
        }

        /// <summary>Fills the port (customs office) list from the code table the portal returns.</summary>
        private sealed class HgCodeLoader
        {
            public ImportDownloadVM ViewModel;
            public DataTable CodeTable;

            public void LoadHgCodes()
            {
                if (CodeTable == null) return;
                string codeColumn = GetResourceString(6060);
                Dictionary<string, string> codes = new Dictionary<string, string>();
                foreach (DataRow row in CodeTable.Rows)
                {
                    string code = CodeTable.Columns.Contains(codeColumn) ? row[codeColumn].ToString() : row[0].ToString();
                    string name = CodeTable.Columns.Count > 1 ? row[1].ToString() : code;
                    if (!codes.ContainsKey(code)) codes.Add(code, name);
                }
                ViewModel.HgCpcodeDic = codes;
            }
        }
    }
}
