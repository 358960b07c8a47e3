// Members TradeFeedbackViewModel.TimerAndDownload (the feedback poll: Timer_Elapsed -> T_time -> QueryStatus -> DownloadFeedbackFile, and the
// uncalled ReadFeedbackData) names and that stand nowhere, written from those uses: the month the poll handles, the download's
// answers, the step each outcome runs, and the receipt-list statements over the table .TimerAndDownload itself writes (SBYZQ_QD, its
// columns GXSJ/YSDM/JYFH/申报年月, the number sb_no), values quoted as .TimerAndDownload's own statements quote them.
using System;
using System.Data;
using System.Linq;

namespace DalraRex.ViewModel
{
    public partial class TradeFeedbackViewModel
    {
        /// <summary>The month the poll and the records handle.</summary>
        private string oIEh54TCbn { get { return SbYm; } }
        private string KNqhqBuFbJ { get { return SbYm; } }

        /// <summary>DownLoad_FK's answers: the feedback text and the state.</summary>
        private string VAih9Gxra8 = string.Empty;
        private string SWhhV4ycL6 = string.Empty;

        /// <summary>Approved: the receipt is downloaded and read in.</summary>
        private void DownloadApprovedReceipt()
        {
            DownloadFeedbackFile();
        }

        /// <summary>The receipt file read in (StartReadFeedbackFile's task).</summary>
        private void ReadReceiptFile()
        {
            ReadInAuditingFeedbackFile();
        }

        /// <summary>A receipt row added again under the next number.</summary>
        private string AddReceiptRowAgain(DataRow row)
        {
            string[] columns = row.Table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != "sb_no").Select(c => c.ColumnName).ToArray();
            return "INSERT INTO [SBYZQ_QD] (" + string.Join(",", columns.Select(c => "[" + c + "]")) + ",[sb_no]) VALUES ("
                + string.Join(",", columns.Select(c => "'" + EscapeSql(row[c]) + "'")) + ",'" + EscapeSql(FeedBackMaxSb_no) + "')";
        }

        /// <summary>An unanswered row takes the next number.</summary>
        private string qnEwgLhSa(DataRow row)
        {
            return "UPDATE [SBYZQ_QD] SET [sb_no] = '" + EscapeSql(FeedBackMaxSb_no) + "' WHERE [JYFH] = '" + EscapeSql(row["JYFH"])
                + "' AND [申报年月] = '" + EscapeSql(FeedBackSb_ym) + "'";
        }
    }

    /// <summary>Failures of the feedback steps are logged.</summary>
    internal static class ExceptionHelper
    {
        internal static void LogError(Exception ex, string source)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, source);
        }
    }
}
