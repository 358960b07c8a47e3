// Members 014's customs-reply read (WinYZQFKViewModel.SCNewXmlRead Read_SCNewXML) calls on this logic and that stand nowhere
// in the repository, written from that caller (and the read-in's ShowException, WinYZQFKViewModel.XmlFeedbackUpdate): the rows of a reply table, and the statement re-saving one row's
// converted code by its key, its values beside it (the caller collects them for UpdateNsbData, whose list runs them as parameters).
using System.Data;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>the rows of a table, all of them when the condition is empty</summary>
        public DataSet Get_All_By_Search(string table, string where)
        {
            string sql = "select * from " + table;
            if (!string.IsNullOrEmpty(where))
                sql += " where " + where;
            return dao.Query(sql);
        }

        /// <summary>logs a failed step of the feedback read-in under its message (WinYZQFKViewModel.XmlFeedbackUpdate)</summary>
        public static void ShowException(System.Exception e, string message)
        {
            ElraDor.LogTools.LogHelper.WriteLog(e, message);
        }

        public string Update_sql(string table, string convencode, string key, string keyColumn)
        {
            return EvmeBex.DataOperationFunctions.WithValues("update " + table + " set convencode = ? where " + keyColumn + " = ?",
                (convencode ?? string.Empty).Trim(), key ?? string.Empty);
        }
    }
}
