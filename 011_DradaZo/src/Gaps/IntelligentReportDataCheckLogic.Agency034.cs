// What the agency check page (034 ForeignTradeAgencyViewModel .2, its first two balls) asks of the report-data
// check logic and no piece declares; written from the callers, over the declaration table the neighbouring
// agency statements use (tblCJTSSBSJ: sb_ym, cpgsbpc, jkzt '1' = declared, '0' = not yet declared).
using System.Data;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        private static int CountOf(DataSet ds)
        {
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0) return 0;
            object value = ds.Tables[0].Rows[0][0];
            return value == null || value is System.DBNull ? 0 : System.Convert.ToInt32(value);
        }

        /// <summary>Rows of the period and batch already declared (jkzt '1'): the check stops while any stand.</summary>
        public int CheckSBType(string sbYm, string sbPc)
        {
            return CountOf(dataOperate.SqlQuery("select count(*) from tblCJTSSBSJ where jkzt = '1' and sb_ym = ? and cpgsbpc = ?", new[] { sbYm ?? "", sbPc ?? "" }));
        }

        /// <summary>Rows of the period and batch not yet declared (jkzt '0'), which the check will take.</summary>
        public int CheckTSType(string sbYm, string sbPc)
        {
            return CountOf(dataOperate.SqlQuery("select count(*) from tblCJTSSBSJ where jkzt = '0' and sb_ym = ? and cpgsbpc = ?", new[] { sbYm ?? "", sbPc ?? "" }));
        }

        /// <summary>The same count, read again after the user confirmed the rows to take.</summary>
        public int CheckAFR(string sbYm, string sbPc)
        {
            return CheckTSType(sbYm, sbPc);
        }

        /// <summary>With nothing undeclared in the batch, the period's rows of every state are looked up.</summary>
        public DataSet NeedIssueSearch(string sbYm, string sbPc)
        {
            return dataOperate.SqlQuery("select * from tblCJTSSBSJ where sb_ym = ? and cpgsbpc = ?", new[] { sbYm ?? "", sbPc ?? "" });
        }

        /// <summary>
        /// 绑定台账: the period's undeclared rows take the batch (cpgsbpc) of the check where they have none.
        /// </summary>
        public int AddLedgerInformation(string sbYm, string sbPc)
        {
            return dataOperate.SqlExecuteNonQuery("update tblCJTSSBSJ set cpgsbpc = ? where jkzt = '0' and sb_ym = ? and (cpgsbpc is null or cpgsbpc = '')", new[] { sbPc ?? "", sbYm ?? "" });
        }

        /// <summary>
        /// Two rows of one count each: row 0 the rows already declared (jkzt '1'), row 1 the rows to declare (jkzt '0').
        /// </summary>
        public DataSet QuerySbData()
        {
            return dataOperate.QueryDataSet("select count(*) from tblCJTSSBSJ where jkzt = '1' union all select count(*) from tblCJTSSBSJ where jkzt = '0'");
        }
    }
}
