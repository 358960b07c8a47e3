using System.Data;
using System;
using System.Windows;
using System.Xml;
using ETRIMP_Common;
using System.Collections.Generic;
using Entities;
using ETRIMP_BusinessLogic;
using TalviFen;
using DalraRex.Model;

namespace DalraRex.ViewModel
{
    /// <summary>
    /// Fields the other pieces use under their obfuscated names.
    /// </summary>
    public partial class TradeFeedbackViewModel
    {
        private readonly BizLogic _bizLogic = new BizLogic();
        private Dictionary<string, Declare> declareTables;
        private System.Action O8etbj3wLk;
        private System.Action A0qt2irWAS;
        private System.Action EcKtEaG7P4;
        private System.Action kjZt73i7Ei;
        private System.Timers.Timer feedbackTimer;
        private DataSet receiptDataSet;
        private string cbthzsVjQT;
        private string QE4ter4ci8;
        private object[] readArgs;
        private bool readSucceeded;
        private string YO9hiSetsc;
        private string auditor;
        private string contractNo;
        private string tradeMode;
        private string dGchfC5T2Q;
        private decimal Ip5hBTGvPU;
        // Polling interval in seconds (.WindowHandlers TimeStart); no file sets it, so it takes the 30 of .WindowHandlers's comment (0 would make Timer throw).
        private int pollIntervalSeconds = 30;

        /// <summary>The feedback screen's first load (PIMVerificationViewModel.PageAndTags before it opens it).</summary>
        public void InitData()
        {
            LoadData();
        }

        /// <summary>Opens the screen on the tab of the route (FeedBackState).</summary>
        public void RouteSetCommand(int route)
        {
            TabSelectIndex = route;
        }

        /// <summary>The platform data the feedback screen works with (its declaration way).</summary>
        private void YZSBFeedBackCommon(PlatformProcessing platform)
        {
            platform.InitPlatformData();
        }

        /// <summary>The feedback text of the latest feedback record ("" when none).</summary>
        private string GetFkxxCode()
        {
            var record = bizLogic.QueryLatestYzqRecord();
            return record == null ? string.Empty : record.fkxx + "";
        }

        /// <summary>Query of the declaration number (the query command).</summary>
        private void ExecuteQueryCommand(System.Windows.Window window)
        {
            QueryAuditingResult(window);
        }

        /// <summary>Feedback read of the chosen file (the first feedback command).</summary>
        private void ExtractDataLast(System.Windows.Window window)
        {
            SetProgressBarVisibility(window);
        }

        /// <summary>Feedback by schedule: the month is checked, then the feedback record is polled.</summary>
        private void ExtractDataSetover(System.Windows.Window window)
        {
            CheckFeedbackContent();
            if (string.IsNullOrEmpty(TextMessage) && !string.IsNullOrEmpty(SbYm) && SbYm.Length >= 4) TimeStart();
        }

        /// <summary>The account (ZH) of the feedback head last read.</summary>
        private string eIMhaNCRFR = string.Empty;

        /// <summary>The verification system row (mdt_sysinf_yd) read before a feedback package is imported.</summary>
        private DataRow sysMessageRow;

        /// <summary>Keeps the first row of the verification system table (mdt_sysinf_yd).</summary>
        private void LoadSystemMessageData(DataSet ds)
        {
            sysMessageRow = ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0] : null;
        }

        private void ShowFeedbackFileMissing()
        {
            MessageBox.Show("反馈文件不完整！");
        }

        private void ShowFeedbackHeadEmpty()
        {
            MessageBox.Show("反馈文件表头无数据！");
        }

        private void ShowTradeModeColumnMissing()
        {
            MessageBox.Show("反馈文件缺少贸易方式！");
        }

        private void ShowTradeModeInvalid()
        {
            MessageBox.Show("反馈文件贸易方式无效！");
        }

        /// <summary>The feedback is read only for a signed-in enterprise (the verification system row must be there).</summary>
        private bool EntCheckData()
        {
            if (string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.Cpcode) || sysMessageRow == null)
            {
                MessageBox.Show("未找到当前企业信息，不能读入反馈！");
                return false;
            }
            return true;
        }

        /// <summary>Reads the feedback document's tables into the declarations' data sets (obj: folder, document,
        /// declarations, flag, message, trade mode, machine code); errflag turns false when a table cannot be read.</summary>
        public void Read_SCNewXML(object[] obj)
        {
            try
            {
                XmlDocument xDoc = (XmlDocument)obj[1];
                var declares = (Dictionary<string, Declare>)obj[2];
                string namespaceUri = xDoc.DocumentElement == null ? string.Empty : xDoc.DocumentElement.NamespaceURI;
                var read = new HashSet<DataSet>();
                foreach (Declare item in declares.Values)
                {
                    if (item.Ds == null || item.Ds.Tables.Count == 0) continue;
                    // Two entries over one data set (AM_TAX_RATE_TABLE and its _SC twin) fill it once.
                    if (!read.Add(item.Ds)) { item.Num = item.Ds.Tables[0].Rows.Count; continue; }
                    LoadXmlTableRows(xDoc, namespaceUri, new Dictionary<string, string>(), item.Ds, item.TabName, item, true);
                }
                obj[3] = true;
            }
            catch (Exception ex)
            {
                errflag = false;
                CommonFunctions.WriteExceptionLog(ex, "Read_SCNewXML");
            }
        }

        /// <summary>The read feedback tables are written into the database (each table's added rows through Update).</summary>
        private void FK_IMPORT()
        {
            bool bTran = true;
            var done = new HashSet<DataSet>();
            foreach (Declare item in declareTables.Values)
            {
                if (item.Num == 0 || item.Ds == null || item.Ds.Tables.Count == 0 || !done.Add(item.Ds)) continue;
                Update(item.Ds.Tables[0], item.TabName, ref bTran);
                if (!bTran) break;
            }
            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                MessageBox.Show(bTran ? "反馈数据读入完成！" : "反馈数据读入失败！");
            }));
            readSucceeded = bTran;
        }

        /// <summary>The window the query was started from.</summary>
        private System.Windows.Window YHMhcgviNV;

        /// <summary>A query needs a month (yyyy or yyyyMM).</summary>
        private bool HasQueryMonth()
        {
            return !string.IsNullOrEmpty(SbYm) && SbYm.Length >= 4;
        }

        /// <summary>The mask shows while the query runs.</summary>
        private void ShowQueryMask()
        {
            BorderThicknessVisibility = System.Windows.Visibility.Visible;
        }

        /// <summary>The small window closed: the polling stops.</summary>
        private void StopPolling()
        {
            if (feedbackTimer != null) StopTimer(feedbackTimer);
        }

        /// <summary>Leaves for the business details: the window closes.</summary>
        private void LeaveForDetails(System.Windows.Window window)
        {
            if (window != null) window.Close();
        }

        /// <summary>The feedback search: the latest record is shown again.</summary>
        private void MAXoJjOPm()
        {
            LoadData();
        }

        /// <summary>The read rows' text cells are trimmed.</summary>
        private void TrimTextCells(DataTable table)
        {
            DataColumn_Trim(table);
        }

        /// <summary>Now, as the change time the updates write.</summary>
        private static string GetNow()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>The feedback session: the latest record, the signed-in check, the error box.</summary>
        private readonly FeedbackSession UuZhFskjvU = new FeedbackSession();

        private sealed class FeedbackSession
        {
            /// <summary>The latest feedback record (037 keeps one list of them; the year the caller hands does not narrow it).</summary>
            public Entities.YCSBEntities.YZQRecordInfo QueryLatestYzqRecord(string year)
            {
                return tradeLogic.QueryLatestYzqRecord();
            }

            /// <summary>A user is signed in (the start check set the user); the record says where the check ran.</summary>
            public bool CheckCurUserIsLogin(Entities.YCSBEntities.YZQRecordInfo record)
            {
                return !string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.CurrentLoginCode) || !string.IsNullOrEmpty(ETRIMP_Common.GlobalSystemParam.TheLoginName);
            }

            public void ShowExceptionInfo(Exception ex, string message)
            {
                ElraDor.WPFWindow.ETRIMP_MessageBoxWPF.ShowException(ex, message);
            }

            /// <summary>The processing-trade feedback client (037): the poll's status query, the download, the record.</summary>
            private readonly TalviFen.YZQFeedbackLogic tradeLogic = new TalviFen.YZQFeedbackLogic();

            public System.Collections.Generic.Dictionary<string, string> QueryStatus()
            {
                return tradeLogic.QueryStatus();
            }

            public string DownLoad_FK(ref string fkxx, ref string zt, ref string downloadFileName)
            {
                return tradeLogic.DownLoad_FK(out fkxx, out zt, out downloadFileName);
            }

            public bool InsertOrderID(Entities.YCSBEntities.YZQRecordInfo record)
            {
                return tradeLogic.InsertRecord(record);
            }
        }
    }

    /// <summary>Where the feedback screen opens (PIMVerificationViewModel.PageAndTags): its tab index.</summary>
    public enum FeedBackState { Import }
}
