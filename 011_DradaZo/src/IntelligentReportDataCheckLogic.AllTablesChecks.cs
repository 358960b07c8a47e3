/*
 * Runs completeness checks over declaration tables for one month and batch, returning the records
 * that lack follow-up data, or a count of them. Each method builds its SQL as text, escapes the
 * month, batch and ldlp_no values with EscapeSqlLiteral, and runs it through the shared
 * dataOperate object. The two missing-record checks return the first result table or null, the
 * follow-up listing returns the whole DataSet, and the file-count method returns a single integer.
 * Where text and group columns from the caller are spliced in verbatim, so they must already be
 * valid SQL.
 */
using EvmeBex;
using System;
using System.Data;
using System.Text;

namespace DradaZo
{
    /// <summary>
    /// 智能报表 数据校验逻辑
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        #region 数据校验

        /// <summary>
        /// 获取缺失存档明细判断不存在的数据
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <param name="Where">条件</param>
        /// <param name="sGroup">分组字段</param>
        /// <param name="isWzf">是否为外资</param>
        /// <returns>填充</returns>
        public DataTable Chk_AllTables_Hpc_No_ReInfo(string tabName, string sb_ym, string sb_pc, string Where, string sGroup, bool isWzf)
        {
            string sIsExists = string.Empty;
            // Chooses the column returned for each listed table, and tables that share a case
            // return the same column. t_sb_wzqjsmjjbzxxb returns sjgs_h under the alias tm.
            switch (tabName)
            {
                case "t_sb_wzqjskmxb":
                case "t_sb_wzqjcfyjmxb":
                case "t_sb_wzqjgyjmxb":
                case "t_sb_wzqjjbxxyjmxb":
                case "t_sb_wzqjtzymxb":
                    sIsExists = "w.jsk_no";
                    break;
                case "t_sb_wzqjtzmxb":
                    sIsExists = "w.tz_no";
                    break;
                case "t_sb_wzqjgmxb":
                case "t_sb_wzqjgqmxb":
                case "t_sb_wzqjzbzcfmxb":
                    sIsExists = "w.gq_no";
                    break;
                case "t_sb_wzqjqtsdswjzbmxb":
                    sIsExists = "w.fj_sj_no";
                    break;
                case "t_sb_wzqjzcsdjsqkmxb":
                    sIsExists = "w.zhsy_no";
                    break;
                case "t_sb_wzqjsmjjbzxxb":
                    sIsExists = "w.sjgs_h as tm";
                    break;
                default:
                    break;
            }

            // sWhere begins with the alias w, so it goes straight after the table name and serves
            // both the outer query and the subquery.
            string sWhere = string.Format(" w where w.sb_ym = '{0}' and w.sb_pc = '{1}' ", EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc));
            // Padding with commas makes this an exact-name check for the three tables that get an
            // extra filter.
            if (",t_sb_wzqjskmxb,t_sb_wzqjcfyjmxb,t_sb_wzqjgyjmxb,".Contains("," + tabName + ","))
            {
                // With isWzf set, a row counts only if t_b_sbdwxxsjb_zsgszgjg has a row for the
                // same month, batch, b7 and b8 with sjzt 0 or 1. Otherwise, rows with b39 equal to
                // '0' are dropped.
                sWhere += isWzf ? @" and exists(select * from [t_b_sbdwxxsjb_zsgszgjg] f where f.sb_ym = w.sb_ym and f.sb_pc = w.sb_pc and f.b7 = w.b7 and f.b8 = w.b8 and f.sjzt in ('0','1')) " : " and w.b39 != '0' ";
            }

            // The optional group columns are added only to the inner select lists, which lets
            // Where refer to them on the derived table t.
            string GroupColumn = string.IsNullOrEmpty(sGroup) ? "" : "," + sGroup;
            // Returns rows of the period whose qsjlid is not among the rows that have a qsyy_dm
            // and pass Where. Where must begin with a connector such as and. It is applied both
            // inside the w-aliased query and again on t, so it must be valid in both places.
            string sSql = "select " + sIsExists + " from " + tabName + sWhere
                + " and w.qsjlid not in (select qsjlid from (select qsjlid" + GroupColumn
                + " from (select w.qsjlid" + GroupColumn + " from " + tabName + sWhere
                + " and w.qsyy_dm is not null " + Where + ") t where 1 = 1 " + Where + ") g)";

            DataSet ds = dataOperate.GetDataSet(sSql);
            // A missing DataSet, or one with no tables, gives null, so callers must check for null
            // before reading rows.
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }
        /// <summary>
        /// 获取缺失存档明细判断不存在的数据,无批次
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <param name="Where"></param>
        /// <returns></returns>
        public DataTable Chk_AllTables_Npc_No_ReInfo(string tabName, string sb_ym,string Where)
        {
            // Picks the returned column per table, just as the batched check does, but from its
            // own list of tables.
            string sIsExists = string.Empty;
            switch (tabName)
            {
                case "t_sb_wzqjqysdsmxb":
                case "t_sb_wzqjslmxb":
                    sIsExists = "w.sds_no";
                    break;
                case "t_sb_wzqjtzmxb":
                    sIsExists = "w.tz_no";
                    break;
                case "t_sb_wzqjgmxb":
                case "t_sb_wzqjgqmxb":
                    sIsExists = "w.gq_no";
                    break;
                case "t_sb_wzqjjnxmyjsssrmxb":
                case "t_sb_wzqjzcsdjsqkmxb":
                    sIsExists = "w.zhsy_no";
                    break;
                default:
                    break;
            }

            // The batch is fixed at 000000 and no group columns are taken, so the subquery selects
            // only w.qsjlid.
            string sWhere = string.Format(" w where w.sb_ym = '{0}' and w.sb_pc = '000000' ", EscapeSqlLiteral(sb_ym));
            string sSql = "select " + sIsExists + " from " + tabName + sWhere
                + " and w.qsjlid not in (select qsjlid from (select w.qsjlid from " + tabName + sWhere
                + " and w.qsyy_dm is not null " + Where + ") t where 1 = 1 " + Where + ")";

            DataSet ds = dataOperate.GetDataSet(sSql);
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 获取批次内为空的业务逻辑
        /// </summary>
        /// <param name="ldlp_no">联动号</param>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次号</param>
        /// <returns></returns>
        public DataSet Sel_ywlxcode(string ldlp_no, string sb_ym, string sb_pc)
        {
            // Builds one UNION of five queries with {0}, {1} and an optional {2} placeholder,
            // filled by string.Format at the end, so any text added here must not contain other
            // braces. Every branch yields the same five columns, plus a literal in 后续表 that names
            // which case matched.
            StringBuilder sbSql = new StringBuilder();

            sbSql.Append("select ");
            // '00' rows are t_sb_dwqjxsbt records for the month and batch with ld_status '20'.
            sbSql.Append("QSJLID reportid1,SB_YM reportid3,SB_PC reportid4,TAX_ORG_CODE reportid5,'00' 后续表 from t_sb_dwqjxsbt where sb_ym = '{0}' and sb_pc = '{1}' and ld_status = '20'");
            sbSql.Append("\r\n");
            sbSql.Append(" union ");
            sbSql.Append("\r\n");
            // 'wb' rows are t_sb_dwwzqjsjnsrdmxxb records that have REPORTID2 000000 and a qsyy_dm
            // but no _fj attachment row with REPORTID2 000000. Grouping folds repeated records
            // into one.
            sbSql.Append("select QSJLID reportid1,SB_YM reportid3,SB_PC reportid4,TAX_ORG_CODE reportid5,'wb' 后续表 from (select dwz.QSJLID,dwz.SB_YM,dwz.SB_PC,dwz.TAX_ORG_CODE from t_sb_dwwzqjsjnsrdmxxb dwz");
            sbSql.Append(" where dwz.sb_ym = '{0}'");
            sbSql.Append(" and dwz.sb_pc = '{1}'");
            sbSql.Append(" and dwz.REPORTID2 = '000000'");
            sbSql.Append(" and dwz.qsyy_dm is not null");
            sbSql.Append(" and not exists(select 1 from t_sb_dwwzqjsjnsrdmxxb_fj fj where fj.REPORTID1 = dwz.QSJLID and fj.REPORTID2 = '000000'");
            // ldlp_no narrows only the attachment lookup, so when it is given a record counts as
            // lacking if it has no attachment for that ldlp_no.
            if (!string.IsNullOrEmpty(ldlp_no))
            {
                sbSql.Append(" and ldlp_no = '{2}'");
            }
            sbSql.Append(")");
            sbSql.Append(" group by dwz.QSJLID,dwz.SB_YM,dwz.SB_PC,dwz.TAX_ORG_CODE");
            sbSql.Append(") t");
            sbSql.Append(" union ");
            sbSql.Append("\r\n");
            // 'fj_nrrzb' rows are the same records when they lack an attachment whose FJ_MC is
            // fj_nrrzb.
            sbSql.Append("select QSJLID reportid1,SB_YM reportid3,SB_PC reportid4,TAX_ORG_CODE reportid5,'fj_nrrzb' 后续表 from (");
            sbSql.Append("select dwz.QSJLID,dwz.SB_YM,dwz.SB_PC,dwz.TAX_ORG_CODE from t_sb_dwwzqjsjnsrdmxxb dwz");
            sbSql.Append(" where dwz.sb_ym = '{0}' and dwz.sb_pc = '{1}'");
            sbSql.Append(" and dwz.REPORTID2 = '000000'");
            sbSql.Append(" and dwz.qsyy_dm is not null");
            sbSql.Append(" and not exists(select 1 from t_sb_dwwzqjsjnsrdmxxb_fj fj where fj.REPORTID1 = dwz.QSJLID and fj.FJ_MC = 'fj_nrrzb'");
            if (!string.IsNullOrEmpty(ldlp_no))
            {
                sbSql.Append(" and ldlp_no = '{2}'");
            }
            sbSql.Append(")");
            sbSql.Append(" group by dwz.QSJLID,dwz.SB_YM,dwz.SB_PC,dwz.TAX_ORG_CODE");
            sbSql.Append(") t");
            sbSql.Append(" union ");
            sbSql.Append("\r\n");
            // '12' rows are t_sb_qsxxb records whose qsyy_dm is six characters long, that lack a
            // REPORTID2 000000 attachment, and whose qsyy_dm appears as qsyymc in FMOFMAP_ERR.
            sbSql.Append("select * from (select dwz.QSJLID reportid1,dwz.SB_YM reportid3,dwz.SB_PC reportid4,dwz.TAX_ORG_CODE reportid5,'12' 后续表 from t_sb_qsxxb dwz");
            sbSql.Append(" where dwz.sb_ym = '{0}' and dwz.sb_pc = '{1}' and LEN(dwz.qsyy_dm) = 6");
            sbSql.Append(" and not exists(select 1 from t_sb_dwwzqjsjnsrdmxxb_fj fj where fj.REPORTID1 = dwz.QSJLID and fj.REPORTID2 = '000000'");
            if (!string.IsNullOrEmpty(ldlp_no))
            {
                sbSql.Append(" and ldlp_no = '{2}'");
            }
            sbSql.Append(") and exists(select 1 from FMOFMAP_ERR a where a.qsyymc = dwz.qsyy_dm)");
            sbSql.Append("\r\n");
            sbSql.Append(" group by dwz.QSJLID,dwz.SB_YM,dwz.SB_PC,dwz.TAX_ORG_CODE,dwz.qsyy_dm");
            sbSql.Append(") t");
            sbSql.Append(" union ");
            sbSql.Append("\r\n");
            // '13' rows are t_sb_qsxxb records whose qsyy_dm is not six characters long, that lack
            // a fj_nrrzb attachment, and that appear in FMOFMAP_ERR. A null qsyy_dm never matches
            // FMOFMAP_ERR, so such records are not listed.
            sbSql.Append("select dwz.QSJLID reportid1,dwz.SB_YM reportid3,dwz.SB_PC reportid4,dwz.TAX_ORG_CODE reportid5,'13' 后续表 from t_sb_qsxxb dwz");
            sbSql.Append(" where dwz.sb_ym = '{0}' and dwz.sb_pc = '{1}' and LEN(dwz.qsyy_dm) <> 6");
            sbSql.Append(" and not exists(select 1 from t_sb_dwwzqjsjnsrdmxxb_fj fj where fj.REPORTID1 = dwz.QSJLID and fj.FJ_MC = 'fj_nrrzb'");
            if (!string.IsNullOrEmpty(ldlp_no))
            {
                sbSql.Append(" and ldlp_no = '{2}'");
            }
            sbSql.Append(") and exists(select 1 from FMOFMAP_ERR a where a.qsyymc = dwz.qsyy_dm)");
            sbSql.Append("\r\n");
            sbSql.Append(" group by dwz.QSJLID,dwz.SB_YM,dwz.SB_PC,dwz.TAX_ORG_CODE");
            sbSql.Append("\r\n");
            // UNION removes duplicate rows across branches, and the final ORDER BY sorts the whole
            // combined result.
            sbSql.Append(" order by reportid1");

            string sSql;
            // The third argument is passed only when {2} was appended.
            if (!string.IsNullOrEmpty(ldlp_no))
            {
                sSql = string.Format(sbSql.ToString(), EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc), EscapeSqlLiteral(ldlp_no));
            }
            else
            {
                sSql = string.Format(sbSql.ToString(), EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc));
            }

            return dataOperate.GetDataSet(sSql);
        }

        /// <summary>
        /// 批次内未报文件个数
        /// </summary>
        /// <param name="ldlp_no">联动号</param>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次号</param>
        /// <returns></returns>
        public int Sel_QYGcount(string ldlp_no, string sb_ym, string sb_pc)
        {
            // Counts distinct report keys (REPORTID1, 3, 4 and 5) that have a REPORTID2 000000
            // attachment in the batch but no attachment with the required FJ_MC under the same
            // key.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@" select count(*) from ( ");
            sbSql.Append(@"SELECT DISTINCT a.REPORTID1,a.REPORTID3,a.REPORTID4,a.REPORTID5 FROM t_sb_dwwzqjsjnsrdmxxb_fj a WHERE a.REPORTID2 IN ('000000') AND a.REPORTID3 = '{0}' AND a.REPORTID4 = '{1}'");
            // With ldlp_no, the candidates are keys with attachments for that ldlp_no, and the
            // required attachment name is the ldlp_no value itself. Without it, the candidates are
            // keys holding fj_sb_ywbsmx or a 填报指南 file, and the required name is fj_sb_ywbsmx.
            if (!string.IsNullOrEmpty(ldlp_no))
            {
                sbSql.Append(@" and ldlp_no = '{2}'");
            }
            else
            {
                sbSql.Append(@" AND (a.FJ_MC = 'fj_sb_ywbsmx' OR a.FJ_MC like '%填报指南%')");
            }
            sbSql.Append(@") t");
            // For example, without ldlp_no a key that holds only a 填报指南 file counts 1, until an
            // fj_sb_ywbsmx row with the same key appears.
            sbSql.Append(@" where NOT EXISTS(SELECT 1 FROM t_sb_dwwzqjsjnsrdmxxb_fj b WHERE b.REPORTID2 = '000000' AND t.REPORTID1 = b.REPORTID1 AND t.REPORTID3 = b.REPORTID3 AND t.REPORTID4 = b.REPORTID4 and t.REPORTID5 = b.REPORTID5");
            /// 若批次存在表名，则按照该批次判断完成情况，若不存在，则根据申报年月判断完成情况
            if (!string.IsNullOrEmpty(ldlp_no))
            {
                sbSql.Append(@" and b.FJ_MC = '{2}')");
            }
            else
            {
                sbSql.Append(@" and b.FJ_MC = 'fj_sb_ywbsmx')");
            }

            string sSql;
            if (!string.IsNullOrEmpty(ldlp_no))
            {
                sSql = string.Format(sbSql.ToString(), EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc), EscapeSqlLiteral(ldlp_no));
            }
            else
            {
                sSql = string.Format(sbSql.ToString(), EscapeSqlLiteral(sb_ym), EscapeSqlLiteral(sb_pc));
            }
            // A null result from Sel_Frist is read as 0. Otherwise the value's text is parsed, and
            // text that is not numeric throws.
            object obj = dataOperate.Sel_Frist(sSql);
            return int.Parse( object.ReferenceEquals(obj, null) ? 0 + "" : obj.ToString());

        }


    }
}
