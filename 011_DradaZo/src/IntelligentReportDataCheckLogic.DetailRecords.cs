/*
 * Runs the data checks for one declaration period (sb_ym, sb_pc) and returns the results, mostly
 * as CheckItem rows. CollectDetailRecords runs one stored procedure, then a series of UPDATE …
 * OUTPUT statements that mark failing invoice rows with SB_XH and SB_INFO and return the marked
 * rows. It adds a zero-rate comparison query only when zeroTaxRateDataCheck reports such data, and
 * ends by running a procedure on the declaration middle table. SummarizeRateRows splits the
 * billing statistics rows around a configured COUNT threshold, and GetQksmTableData maps the
 * explanation table to any T. Every method doubles single quotes in its arguments before placing
 * them inside SQL string literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using EvmeBex;
using CylaVio;
using System.Runtime.CompilerServices;

namespace DradaZo
{
    /// <summary>
    /// 智能化报告数据校验业务逻辑
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        #region 公开方法

        /// <summary>
        /// 公共校验数据检测
        /// </summary>
        /// <param name="sb_ym">申报月份</param>
        /// <param name="sb_pc">申报批次</param>
        /// <returns>返回检测对象列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<DetailEntities.WM.CheckItem> CollectDetailRecords(string sb_ym,string sb_pc)
        {
            // Doubling quotes keeps a quote inside the literal. A null argument stays null, and
            // string.Format then renders it as an empty string.
            sb_ym = sb_ym == null ? null : sb_ym.Replace("'", "''");
            sb_pc = sb_pc == null ? null : sb_pc.Replace("'", "''");

            // Collects the flagged rows of every check below, in the order the checks run.
            List<DetailEntities.WM.CheckItem> entitys = new List<DetailEntities.WM.CheckItem>();

            string sql = "";

            //发票存根数数据检测
            sql = "exec WM_SJGX_SLGL_FPCG_JC '{0}','{1}'";
            // Runs before the checks below, which read WM_SJGX_SLGL_SLSB_FPCG_TEMP.
            dataOperate.UserDefinedExecute(string.Format(sql, sb_ym, sb_pc));
            //检测入账发票是否已填开
            //增加所属期限制，所属月应该匹配
            StringBuilder updateSql = new StringBuilder();
            // "output inserted.*" makes the UPDATE return each row it changed, so one statement
            // both marks the rows and yields them to QueryData.
            updateSql.Append("update A set A.SB_XH='1',A.SB_INFO='该发票未开具' output inserted.* ");
            updateSql.Append("from WM_SJGX_SLGL_SLSB_FPCG A ");
            updateSql.Append("where A.SB_YM ='{0}' and A.SB_PC = '{1}' ");
            updateSql.Append("and A.XSJYLX = '真票' ");
            updateSql.Append("and UPPER(A.FP_ZTAI) is null ");
            // Skips rows that already carry this message, so a repeated run returns only newly
            // marked rows. The separate "is null" test is needed because "<>" against NULL is
            // never true.
            updateSql.Append("and ( A.SB_INFO <> '该发票未开具' or A.SB_INFO is null ) ");
            // The two subqueries flag a row only when the temp table has the same code and number
            // but none with the same issue date. A row with no temp match at all is left alone.
            updateSql.Append("and NOT EXISTS ( select 1 from WM_SJGX_SLGL_SLSB_FPCG_TEMP ");
            updateSql.Append("where FPDM = A.FP_DM and FPQH = A.FP_HM and KPRQ = A.FP_KPRQ) ");
            updateSql.Append("AND EXISTS ( SELECT 1 FROM WM_SJGX_SLGL_SLSB_FPCG_TEMP ");
            updateSql.Append("where FPDM = A.FP_DM and FPQH = A.FP_HM) ");
            // The issue date's year is compared with the sb_ym text and its month with the sb_pc
            // text.
            updateSql.Append("and YEAR(A.FP_KPRQ) = '{0}' and month(A.FP_KPRQ) = '{1}' ");
            IList<DetailEntities.WM.CheckItem> entitysOne = dataOperate.QueryData<DetailEntities.WM.CheckItem>(string.Format(updateSql.ToString(), sb_ym, sb_pc));
            if (entitysOne.Any())
            {
                // Copies the marked rows into the result. Clearing entitysOne afterwards does not
                // remove them from entitys.
                entitysOne.ToList().ForEach(e =>
                    {
                        entitys.Add(e);
                    }
                );
                entitysOne.Clear();
            }
            //检测入账发票是否已填开
            //增加所属期限制，所属月应该匹配
            updateSql = new StringBuilder();
            // Same unissued-invoice check as above, but on WM_SJGX_SLGL_SLSB_FPCT, without the
            // XSJYLX filter, and marked with SB_XH '2'.
            updateSql.Append("update A set A.SB_XH='2',A.SB_INFO='该发票未开具' output inserted.* ");
            updateSql.Append("from WM_SJGX_SLGL_SLSB_FPCT A ");
            updateSql.Append("where A.SB_YM ='{0}' and A.SB_PC = '{1}' ");
            updateSql.Append("and UPPER(A.FP_ZTAI) is null ");
            updateSql.Append("and ( A.SB_INFO <> '该发票未开具' or A.SB_INFO is null ) ");
            updateSql.Append("and NOT EXISTS ( select 1 from WM_SJGX_SLGL_SLSB_FPCG_TEMP ");
            updateSql.Append("where FPDM = A.FP_DM and FPQH = A.FP_HM and KPRQ = A.FP_KPRQ) ");
            updateSql.Append("AND EXISTS ( SELECT 1 FROM WM_SJGX_SLGL_SLSB_FPCG_TEMP ");
            updateSql.Append("where FPDM = A.FP_DM and FPQH = A.FP_HM) ");
            updateSql.Append("and YEAR(A.FP_KPRQ) = '{0}' and month(A.FP_KPRQ) = '{1}' ");
            IList<DetailEntities.WM.CheckItem> entitysTwo = dataOperate.QueryData<DetailEntities.WM.CheckItem>(string.Format(updateSql.ToString(), sb_ym, sb_pc));
            if (entitysTwo.Any())
            {
                entitysTwo.ToList().ForEach(e =>
                {
                        entitys.Add(e);
                });
                entitysTwo.Clear();
            }
            //发票抬头（发票存根）检测发票购方名称检测
            updateSql = new StringBuilder();
            // The left join matches the buyer by tax number. When no B row matches, the isnull
            // calls turn both names into '', so any non-empty FP_GFMC is flagged.
            updateSql.Append("update A set A.SB_XH='3',A.SB_INFO='发票购方单位与电子相关资料不符' output inserted.* ");
            updateSql.Append("from WM_SJGX_SLGL_SLSB_FPCT A ");
            updateSql.Append("left join SWGL.JHSK_GXDZFP_XXB_FPXX B ");
            updateSql.Append("on B.GF_NSRSBH = A.FP_GFSH ");
            updateSql.Append("where A.SB_YM ='{0}' and A.SB_PC = '{1}'  ");
            updateSql.Append("and A.XSJYLX = '真票' ");
            updateSql.Append("and UPPER(A.FP_ZTAI) is null ");
            updateSql.Append("and ( A.SB_INFO <> '发票购方单位与电子相关资料不符' or A.SB_INFO is null ) ");
            updateSql.Append("and A.FP_GFMC not in( isnull(B.GF_DWJC,''),isnull(B.GF_DWMC,'')) ");
            updateSql.Append("and YEAR(A.FP_KPRQ) = '{0}' and month(A.FP_KPRQ) = '{1}' ");
            IList<DetailEntities.WM.CheckItem> entitysThree = dataOperate.QueryData<DetailEntities.WM.CheckItem>(string.Format(updateSql.ToString(), sb_ym, sb_pc));
            if (entitysThree.Any())
            {
                entitysThree.ToList().ForEach(e =>
                {
                    entitys.Add(e);
                });
                entitysThree.Clear();
            }
            //发票抬头（发票存根）信息全部判断
            updateSql = new StringBuilder();
            // Marks rows whose amount differs from the matched B.JE. isnull makes a NULL amount
            // count as 0, so NULL against 0 is not flagged.
            updateSql.Append("update A set A.SB_XH='3',A.SB_INFO='发票信息与电子相关不符' output inserted.* ");
            updateSql.Append("from WM_SJGX_SLGL_SLSB_FPCT A ");
            updateSql.Append("left join SWGL.JHSK_GXDZFP_XXB_FPXX B ");
            updateSql.Append("on B.GF_NSRSBH = A.FP_GFSH ");
            updateSql.Append("where A.SB_YM ='{0}' and A.SB_PC = '{1}'  ");
            updateSql.Append("and A.XSJYLX = '真票' ");
            updateSql.Append("and UPPER(A.FP_ZTAI) is null ");
            // The exclusion tests the buyer-name message, so rows already marked by the previous
            // check are skipped here.
            updateSql.Append("and ( A.SB_INFO <> '发票购方单位与电子相关资料不符' or A.SB_INFO is null ) ");
            updateSql.Append("and isnull(A.FP_JE,0) <> isnull(B.JE,0) ");
            updateSql.Append("and YEAR(A.FP_KPRQ) = '{0}' and month(A.FP_KPRQ) = '{1}' ");
            IList<DetailEntities.WM.CheckItem> entitysFour = dataOperate.QueryData<DetailEntities.WM.CheckItem>(string.Format(updateSql.ToString(), sb_ym, sb_pc));
            if (entitysFour.Any())
            {
                entitysFour.ToList().ForEach(e =>
                {
                    entitys.Add(e);
                });
                entitysFour.Clear();
            }
            //发票抬头（发票存根）超warning发票购方公司名低于9个字
            updateSql = new StringBuilder();
            updateSql.Append("update A set A.SB_XH='3',A.SB_INFO='发票购方单位名称低于9个字' output inserted.* ");
            updateSql.Append("from WM_SJGX_SLGL_SLSB_FPCT A ");
            updateSql.Append("where A.SB_YM ='{0}' and A.SB_PC = '{1}'  ");
            updateSql.Append("and A.XSJYLX = '真票' ");
            updateSql.Append("and UPPER(A.FP_ZTAI) is null ");
            updateSql.Append("and ( A.SB_INFO <> '发票购方单位名称低于9个字' or A.SB_INFO is null ) ");
            // SQL Server LEN counts characters and ignores trailing spaces. For example, an
            // 8-character name is flagged and a 9-character name is not.
            updateSql.Append("and len(A.FP_GFMC) < 9 ");
            updateSql.Append("and YEAR(A.FP_KPRQ) = '{0}' and month(A.FP_KPRQ) = '{1}'  ");
            IList<DetailEntities.WM.CheckItem> entitysFive = dataOperate.QueryData<DetailEntities.WM.CheckItem>(string.Format(updateSql.ToString(), sb_ym, sb_pc));
            if (entitysFive.Any())
            {
                entitysFive.ToList().ForEach(e =>
                {
                    entitys.Add(e);
                });
                entitysFive.Clear();
            }

            //零税率、免税申报表检测
            if (zeroTaxRateDataCheck.IsHaveZeroRaxRate())
            {
                // This procedure and the comparison below run only when zero-rate data exists.
                sql = "exec WM_SJGX_SLGL_SLSB_LSLG '{0}','{1}'";
                dataOperate.UserDefinedExecute(string.Format(sql, sb_ym, sb_pc));
                StringBuilder updateSql1 = new StringBuilder();
                // CASE yields only the first difference in the listed order. A row that differs in
                // both name and amount reports only the name.
                updateSql1.AppendLine("SELECT case when(a.NSRMC <> b.NSRMC) then '纳税人名称存在差异' ");
                updateSql1.AppendLine("when(a.NSRSBH <> b.NSRSBH) then '纳税人识别号存在差异' ");
                updateSql1.AppendLine("when(a.NSRLX <> b.NSRLX) then '纳税人类型存在错误' ");
                updateSql1.AppendLine("when(a.FPLX <> b.BGLX) then '发票类型不匹配' ");
                updateSql1.AppendLine("when(a.FPDM <> b.FPDM) then '发票代码存在差异' ");
                updateSql1.AppendLine("when(a.QSHM <> b.FPQH) then '发票起始号存在差异' ");
                // The expected end number is start + count - 1. For example, FPQH 100 with FPZS 5
                // expects ZZHM 104.
                updateSql1.AppendLine("when(a.ZZHM <> b.FPQH + b.FPZS - 1) then '发票终止号存在差异' ");
                updateSql1.AppendLine("when(a.SKLB <> 500) then '收款类别不匹配' ");
                updateSql1.AppendLine("when(a.zero <> b.SE_SL) then '税率不匹配' ");
                // b.SL is converted to text and rewritten by the same replace chain used in the
                // join, so both sides are compared in a.SL's text form.
                updateSql1.AppendLine("when(a.SL <> replace(replace(replace(replace(replace(replace(convert(varchar, b.SL),'0.20','0 .2'),'0.01','0 .1'),'0.17','0 .17'),'0.13','0 .13'),'0.11','0 .11'),'0.06','0 .06')) then 'SL不匹配' ");
                updateSql1.AppendLine("when(a.FPZS <> b.FPZS) then '发票份数不正确' ");
                // b.JE passes through float and a two-decimal format before it is compared with
                // a.JE as decimal(18,2).
                updateSql1.AppendLine("when(a.JE <> convert(decimal(18, 2), format(convert(float, b.JE), '#,0.00'))) then '金额不匹配' ");
                updateSql1.AppendLine("when(a.SE <> convert(decimal(18, 2), format(convert(float, b.SE), '#,0.00'))) then '税额不匹配' ");
                updateSql1.AppendLine("end CWYY ");
                updateSql1.AppendLine("FROM[SJGXDB].[dbo].[WM_SJGX_SLGL_SLSB_LSLGC] a ");
                // Although this is a right join, the WHERE conditions on a's columns drop b rows
                // that have no match, because those columns are NULL.
                updateSql1.AppendLine("right join[SJGXDB].[dbo].[WM_SJGX_SLGL_SLSB_LSLG] b ");
                // Rows are paired on a.ZERO against the rewritten text of b.SE_SL.
                updateSql1.AppendLine("on a.ZERO = replace(replace(replace(replace(replace(replace(convert(varchar, b.SE_SL),'0.20','0 .2'),'0.01','0 .1'),'0.17','0 .17'),'0.13','0 .13'),'0.11','0 .11'),'0.06','0 .06')  ");
                updateSql1.AppendLine("where a.SB_YM ='{0}' and a.SB_PC = '{1}' ");
                // Repeats the CASE conditions so that only rows with at least one difference are
                // returned. Only the CWYY column is selected.
                updateSql1.AppendLine("and ( ");
                updateSql1.AppendLine("			 a.NSRMC <> b.NSRMC ");
                updateSql1.AppendLine("		 or a.NSRSBH <> b.NSRSBH ");
                updateSql1.AppendLine("		 or a.NSRLX <> b.NSRLX ");
                updateSql1.AppendLine("		 or a.FPLX <> b.BGLX ");
                updateSql1.AppendLine("		 or a.FPDM <> b.FPDM ");
                updateSql1.AppendLine("		 or a.QSHM <> b.FPQH ");
                updateSql1.AppendLine("		 or a.ZZHM <> b.FPQH + b.FPZS - 1 ");
                updateSql1.AppendLine("		 or a.SKLB <> 500 ");
                updateSql1.AppendLine("		 or a.zero <> b.SE_SL ");
                updateSql1.AppendLine("		 or a.SL <> replace(replace(replace(replace(replace(replace(convert(varchar, b.SL),'0.20','0 .2'),'0.01','0 .1'),'0.17','0 .17'),'0.13','0 .13'),'0.11','0 .11'),'0.06','0 .06') ");
                updateSql1.AppendLine("		 or a.FPZS <> b.FPZS ");
                updateSql1.AppendLine("		 or a.JE <> convert(decimal(18, 2),format(convert(float, b.JE),'#,0.00')) ");
                updateSql1.AppendLine("		 or a.SE <> convert(decimal(18, 2),format(convert(float, b.SE),'#,0.00')) ");
                updateSql1.AppendLine("	) ");

                IList<DetailEntities.WM.CheckItem> entitys1 = dataOperate.QueryData<DetailEntities.WM.CheckItem>(string.Format(updateSql1.ToString(), sb_ym, sb_pc));
                if (entitys1.Any())
                {
                    entitys1.ToList().ForEach(e =>
                    {
                        entitys.Add(e);
                    });
                    entitys1.Clear();
                }
            }



            //更新申报中间表
            String fhsql = string.Format("exec WM_SJGX_SLGL_SB_SJZX '{0}','{1}'",sb_ym, sb_pc);
            // Runs last, after all marking updates, through ExecuteSql rather than
            // UserDefinedExecute.
            dataOperate.ExecuteSql(fhsql);

            // Empty when no check marked or returned any row.
            return entitys;
        }

        /// <summary>
        /// 税控开票情况统计检测页面方法
        /// </summary>
        /// <returns>返回检测对象列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<object> SummarizeRateRows(string sb_ym, string sb_pc)
        {
            // Same quote doubling as in CollectDetailRecords.
            sb_ym = sb_ym == null ? null : sb_ym.Replace("'", "''");
            sb_pc = sb_pc == null ? null : sb_pc.Replace("'", "''");

            //定义返回值
            IList<object> obj = new List<object>();
            string sql = "select * from WM_SJGX_SLGL_SKKP_TJJC_HH where SB_YM = '{0}' and SB_PC = '{1}'";
            using (DataSet ds = dataOperate.Query(string.Format(sql, sb_ym, sb_pc)))
            {
                // With no statistics rows, the method skips all work and returns an empty list.
                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        // The CONFIG_VALUE of this configuration row is the COUNT threshold used
                        // below.
                        using (DataSet dsone = dataOperate.Query("select * from WM_SJGX_CONFIG where CONFIG_CODE = 'WM_SJCJ_HHCBJC_EL'"))
                        {
                            if (dsone != null && dsone.Tables.Count > 0)
                            {
                                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                                {
                                    // Null RATE values are set to 0 only in the in-memory table,
                                    // so the copied tables carry 0 instead of DBNull.
                                    if (dr["RATE"] == System.DBNull.Value)
                                    {
                                        dr["RATE"] = 0;
                                    }
                                }

                                double maxRow = ds.Tables[0].AsEnumerable().Select(x => Convert.ToDouble(x["COUNT"])).Max();
                                double minRow = ds.Tables[0].AsEnumerable().Select(x => Convert.ToDouble(x["COUNT"])).Min();
                                // The filter text is built by concatenation. For example,
                                // CONFIG_VALUE 10 gives "COUNT >10". Rows exactly equal to the
                                // threshold land in neither table.
                                System.Data.DataRow[] moreRows = ds.Tables[0].Select("COUNT >" + dsone.Tables[0].Rows[0]["CONFIG_VALUE"] + "");
                                System.Data.DataRow[] lessRows = ds.Tables[0].Select("COUNT <" + dsone.Tables[0].Rows[0]["CONFIG_VALUE"] + "");
                                // Clone copies only the schema, so a side with no matching rows is
                                // still an empty table with the same columns.
                                System.Data.DataTable dtmoreRows = ds.Tables[0].Clone();
                                System.Data.DataTable dtlessRows = ds.Tables[0].Clone();
                                if (moreRows.Length != 0)
                                {
                                    // CopyToDataTable is called only for a non-empty array, which
                                    // is why the clones act as the fallback.
                                    dtmoreRows = moreRows.CopyToDataTable();
                                }
                                if (lessRows.Length != 0)
                                {
                                    dtlessRows = lessRows.CopyToDataTable();
                                }

                                // The list holds four items in a fixed order: max COUNT, min
                                // COUNT, rows above the threshold, rows below it.
                                obj.Add(maxRow);
                                obj.Add(minRow);
                                obj.Add(dtmoreRows);
                                obj.Add(dtlessRows);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            // Empty when there are no statistics rows or the configuration query returned no
            // table.
            return obj;
        }

        /// <summary>
        /// GetQksmTableData
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> GetQksmTableData<T>(string sb_ym, string sb_pc)
        {
            // Same quote doubling as the other methods.
            sb_ym = sb_ym == null ? null : sb_ym.Replace("'", "''");
            sb_pc = sb_pc == null ? null : sb_pc.Replace("'", "''");

            // string.Concat receives one already-joined string, so the SQL is just the
            // concatenated text.
            string sql = string.Concat("select * from WM_SJGX_SLGL_SKKP_QKSM where SB_YM = '" + sb_ym + "' and SB_PC = '" + sb_pc + "'");

            // Columns are mapped onto whatever T the caller supplies.
            return dataOperate.QueryData<T>(sql);

        }

        #endregion
    }
}
