/*
 * Builds SQL text and runs it through dataOperate to insert records for a period and batch, count
 * records, run create statements, and read single values back. Caller values pass through
 * EscapeSqlValue before being joined into SQL, and results come back as counts, scalars or a
 * concatenated string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using EvmeBex;
using ETRIMP_BusinessLogic;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 实名编码台帐监管社保贴息
        /// </summary>
        public void Ins_ldlp_no_tssb(string sb_ym, string sb_pc)
        {
            StringBuilder ss = new StringBuilder();

            ss.Append(" ");
            ss.Append(" ");
            ss.Append(" ");
            ss.Append(" ");
            // The period and batch values are escaped and placed into the text here and again two
            // lines below, so the statement uses them twice.
            ss.Append(" " + EscapeSqlValue(sb_ym) + " " + EscapeSqlValue(sb_pc) + " ");
            ss.Append(" ");
            ss.Append(" " + EscapeSqlValue(sb_ym) + " " + EscapeSqlValue(sb_pc) + " ");
            ss.Append(" ");
            ss.Append(" ");

            dataOperate.ExecuteSql(ss.ToString());
        }

        public void Ins_ldlp_no_lsl(string sb_ym, string sb_pc)
        {
            StringBuilder ss = new StringBuilder();

            ss.Append(" ");
            ss.Append(" ");
            ss.Append(" ");
            ss.Append(" ");
            ss.Append(" " + EscapeSqlValue(sb_ym) + " " + EscapeSqlValue(sb_pc) + " ");
            ss.Append(" ");
            ss.Append(" " + EscapeSqlValue(sb_ym) + " " + EscapeSqlValue(sb_pc) + " ");
            ss.Append(" ");
            ss.Append(" ");

            dataOperate.ExecuteSql(ss.ToString());
        }

        public int Chk_qrsb_ldlp_no_tssb()
        {
            string aa = @" ";
            string bb = @" ";
            // The two strings go to GetRecordCountByRefresh, and its count is returned unchanged.
            return dataOperate.GetRecordCountByRefresh(aa,bb);
        }

        public void Create_qrsb_ldlp_no_tssb()
        {
            string aa = @" ";
            dataOperate.ExecuteSql(aa);
        }

        public int Chk_qrsb_ldlp_no_lsl()
        {
            string aa = @" ";
            string bb = @" ";
            return dataOperate.GetRecordCountByRefresh(aa, bb);
        }

        public void Create_qrsb_ldlp_no_lsl()
        {
            string aa = @" ";
            dataOperate.ExecuteSql(aa);
        }

        /// <summary>
        /// 查询社保统筹未录入的人
        /// </summary>
        public string SelectTssbDataSb_no(string key)
        {
            string sql = @" ";
            // The key is escaped before string.Format places it into the query's placeholder.
            sql = string.Format(sql, EscapeSqlValue(key));
            DataSet ds = (DataSet)dataOperate.GetDataSetOrTable(sql);
            // A result is built only when exactly one row comes back; a null DataSet, zero rows or
            // several rows all return an empty string.
            if (ds != null && ds.Tables[0].Rows.Count == 1)
            {
                // Five parts are joined: fixed text alternates with two column values read from
                // that single row.
                string[] ab = new string[5];
                ab[0] = @" ";
                ab[1] = ds.Tables[0].Rows[0][" "].ToString();        
                ab[2] = @" ";
                ab[3] = ds.Tables[0].Rows[0][" "].ToString();
                ab[4] = @" ";
                return string.Concat(ab);
            }
            else
            { 
                return "";
            }
        }

        public string SelectMaxSb_no(List<string> list)
        {
            // The statements in the list are run first, and the scalar is read only if that
            // execution reports true; otherwise the method returns an empty string.
            bool result = dataOperate.UserDefineExecute(list);

            if (result)
            {
                return dataOperate.GetDataScalar(@" ").ToString();
            }
            return "";
        }

    }
}
