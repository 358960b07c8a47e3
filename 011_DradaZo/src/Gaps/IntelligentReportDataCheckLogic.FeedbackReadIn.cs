// The intelligence-item update of 014's feedback read-in (WinYZQFKViewModel.CmInfoAndXxbq UpdateXxbqCheck) and its time stamp
// (.CollectionPeriodFeedback GetNow) call these members, which stand nowhere in the repository; written from that caller. The item table xxbq_check marks each
// item the read added (flag 'I') or changed (flag 'U'); the notice goes to the system notices (mdt_sysinf_yd,
// which ReadSystemMessageData shows). Table and column names chosen plainly: nothing in the code reveals them.
using System;
using System.Data;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>the counts of items added (i_num) and changed (xg_num)</summary>
        public DataSet UpdateXxbqCheck()
        {
            return dataOperate.Query("select count(case when flag = 'I' then 1 end) as i_num, count(case when flag = 'U' then 1 end) as xg_num from xxbq_check");
        }

        /// <summary>posts a system notice of the given kind</summary>
        public void MessageUpdate(string type, string text)
        {
            dataOperate.SqlExecuteNonQuery("insert into mdt_sysinf_yd (msgtype, content, addtime) values (?, ?, ?)",
                new[] { type ?? string.Empty, text ?? string.Empty, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
        }

        /// <summary>a single value from the database: "GetNow" is the database's current time, any other text is selected as given</summary>
        public object Sel_Scalar(string what)
        {
            DataSet ds = dataOperate.Query("select " + (what == "GetNow" ? "datetime('now','localtime')" : what));
            return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0][0] : string.Empty;
        }

        /// <summary>the rows of a query as entities (WinYZQFKViewModel.SCXmlAndDecrypt: the system extension rows SysinfKZ)</summary>
        public System.Collections.Generic.IList<T> QueryData<T>(string sql)
        {
            return dataOperate.QueryData<T>(sql);
        }
    }
}
