/*
 * Reads report records from the tshz_jljg table through dataOperate, either every record of one
 * reporting month or one column of the lowest-id record, which GetCheckState uses for the review
 * state.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 上报记录查询
        /// 根据上报年月获得上报记录信息
        /// </summary>
        public DataSet Get_tshz_jljg_2(string sb_ym)
        {
            // A null month is sent as an empty value, and each single quote is doubled, so a'b
            // becomes a''b inside the literal.
            string strSql = string.Format("select * from tshz_jljg where sb_ym='{0}' ", (sb_ym ?? string.Empty).Replace("'", "''"));
            return (DataSet)dataOperate.ExecuteSqlTrans(strSql);
        }

        /// <summary>
        /// 智能报表审核状态: the review state (shzt) of the first report record, empty when there is none.
        /// </summary>
        public string GetCheckState()
        {
            string state = string.Empty;
            // state stays empty when there are no records or no shzt column, because GetRdxxValue
            // then leaves it untouched.
            GetRdxxValue("shzt", ref state);
            return state;
        }

        /// <summary>
        /// 根据输入列名，获取首条上报记录中该列的值
        /// </summary>
        public void GetRdxxValue(string colName,ref string colValue)
        {
            DataSet ds = (DataSet)dataOperate.ExecuteSqlTrans("select * from tshz_jljg order by id ");

            try
            { 
                if (ds != null && ds.Tables.Count != 0)
                {
                    // Ordering by id makes Rows[0] the lowest-id record; an empty table or unknown
                    // column keeps the caller's colValue as passed.
                    if (ds.Tables[0].Rows.Count != 0 && ds.Tables[0].Columns.Contains(colName))
                    {
                        colValue = ds.Tables[0].Rows[0][colName].ToString();
                    }
                }
            }
            finally
            {
                if (ds != null)
                    ds.Dispose();
            }
        }
    }
}
