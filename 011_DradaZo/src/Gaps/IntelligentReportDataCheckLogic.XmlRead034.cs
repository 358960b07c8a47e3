// Written for the build: the server-time read that 034's audit-feedback page (AuditingFeedbackViewModel.ColumnHelpers GetNow, through
// its field KShA9d31Gu) calls with the server method name "getSysTime"; the local database's clock answers it.
namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        public object GetNow(string method)
        {
            return dataOperate.ExecReturnSingleObject("select datetime('now', 'localtime')");
        }
    }
}

namespace DradaZo
{
    // the check-result summary of 034's UpdateXxbqCheck (AuditingFeedbackViewModel.StatusUpdates): table hz_jcjgxxbq (lx: the check kind,
    // jcjg: its result, "ok" when passed)
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>the number of passed (yes) and failed (no) check results</summary>
        public System.Data.DataSet QueryCheckResults()
        {
            return dataOperate.ForIdataReader("select ifnull(sum(case when jcjg = 'ok' then 1 else 0 end), 0) as yes, ifnull(sum(case when jcjg = 'ok' then 0 else 1 end), 0) as no from hz_jcjgxxbq");
        }

        /// <summary>records one check result</summary>
        public void InsertHzJcjgxxbq(string kind, string result)
        {
            dataOperate.SqlExecuteNonQuery("insert into hz_jcjgxxbq (lx, jcjg) values (?, ?)", new[] { kind, result });
        }
    }
}
