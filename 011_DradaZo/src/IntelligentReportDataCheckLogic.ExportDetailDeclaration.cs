/*
 * Runs data checks on customs declaration records for one declaration year-month and batch. Each
 * count method formats its SQL with escaped arguments, runs it through ExecuteScalar and parses
 * the scalar, returning 0 for null. The read methods load invoice, customs-declaration and
 * commodity-code rows through DataOperate, mostly from resource SQL. GetInvoice adds receipt
 * amounts from matching invoices onto rows fetched by GetInvoiceYzjsList.
 * InsertExportDetailDeclaration executes nothing: it builds multi-row INSERT statements and
 * appends them to the caller's list for the caller to run.
 */
using ETRIMP_BusinessLogic;
using EvmeBex;
using Entities;
using Entities.MatchingDocuments;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 查询报关报检跨月的报关单数量---沿用老的逻辑
        /// </summary>
        /// <param name="sb_ym">报检年月</param>
        /// <param name="sb_pc">批次</param>
        public int CntBqsbzzsfp(string sb_ym, string sb_pc)
        {
            string sql = "";
            // Counts the distinct declaration, customs date and sb_date groups where sb_date
            // differs from the first seven characters of hg_date; because the WHERE tests t's
            // columns, declarations with no master row drop out despite the left join.
            sql = string.Format(@"SELECT count(*) from(SELECT h.bgd_no,h.hg_date,t.sb_date from hg_top10_cmdy_hdvw h "
                + " left JOIN hg_ldl_master t on h.bgd_no = t.bgd_no where t.sb_ym='{0}' and t.sb_pc='{1}' "
                + " GROUP BY h.bgd_no,h.hg_date,t.sb_date HAVING t.sb_date<>LEFT (h.hg_date, 7))t", EscapeSqlValue(sb_ym), EscapeSqlValue(sb_pc));
            object Count = dataOperate.ExecuteScalar(sql);
            // A null scalar is reported as zero; any other value is parsed from its string form,
            // so a non-integer result would throw.
            if (Count == null) return 0;
            return int.Parse(Count.ToString());
        }

        /// <summary>
        /// 查询报关报检跨月的报关单数量---跨月监管证件同用外加工的逻辑
        /// </summary>
        /// <param name="sb_ym">报检年月</param>
        /// <param name="sb_pc">批次</param>
        public int CntBqsbzzsfp_WZF(string sb_ym, string sb_pc)
        {
            string sql = "";
            // The eight LIKE substrings cover upper and lower case spellings with and without a
            // separator; grouping by hg_date can leave several rows per declaration, so the count
            // uses distinct bgd_no.
            sql = string.Format(@"SELECT count(distinct(bgd_no)) from (SELECT  h.bgd_no,h.hg_date from hg_top10_cmdy_hdvw h
left join hg_ldl_master t on h.bgd_no =t.bgd_no where t.sb_ym='{0}' and t.sb_pc='{1}' and
(jgzjxx like '%u-7%' or jgzjxx like '%u 7%' or jgzjxx like '%u3%' or jgzjxx like '%u 3%' or jgzjxx like '%U 7%' or jgzjxx like '%U-7%' or jgzjxx like '%U3%' or jgzjxx like '%U 3%') GROUP BY h.bgd_no,h.hg_date)a", EscapeSqlValue(sb_ym), EscapeSqlValue(sb_pc));
            object Count = dataOperate.ExecuteScalar(sql);
            if (Count == null) return 0;
            return int.Parse(Count.ToString());
        }

        /// <summary>
        /// 查询保税核注清单表头录入单耗 直接物料消耗的发票跨批次表头数量
        /// </summary>
        /// <param name="sb_ym">报检年月</param>
        /// <param name="sb_pc">批次</param>
        public int CntQzbfsbfp_WZF(string sb_ym, string sb_pc)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            // Counts distinct bgd_no and fph pairs from hg_old with a positive id whose
            // declaration has a master row for the month and batch; the null test turns the left
            // join into a match-only filter.
            sb.AppendFormat(@"select count(*) from(select * from (select bgd_no, fph from hg_old where id>0 group by bgd_no, fph)a
left join 
(select bgd_no from hg_ldl_master where sb_ym='{0}' and  sb_pc='{1}' )b
on a.bgd_no=b.bgd_no where b.bgd_no is not null)qrqr", EscapeSqlValue(sb_ym), EscapeSqlValue(sb_pc));
            object Count = dataOperate.ExecuteScalar(sb.ToString());
            if (Count == null) return 0;
            return int.Parse(Count.ToString());
        }
        /// <summary>
        /// 查询保税核注清单表头录入单耗 直接物料消耗的发票跨批次表头数量
        /// </summary>
        /// <param name="sb_ym">报检年月</param>
        /// <param name="sb_pc">批次</param>
        public int CntQzbfsbfp(string sb_ym, string sb_pc)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            // Only {0} appears in the format, so sb_pc is passed but does not filter and the count
            // covers every batch of the month.
            sb.AppendFormat(@" select count(*) from(SELECT h.bgd_no,h.hg_date,m.sb_ym from v_hg_inv h
    LEFT JOIN hg_ldl_master m on h.bgd_no = m.bgd_no where m.sb_ym='{0}'
    GROUP BY h.bgd_no,h.hg_date,m.sb_ym HAVING m.sb_ym<>LEFT (h.hg_date, 7))m", EscapeSqlValue(sb_ym), EscapeSqlValue(sb_pc));
            object Count = dataOperate.ExecuteScalar(sb.ToString());
            if (Count == null) return 0;
            return int.Parse(Count.ToString());
        }


        /// <summary>
        /// 查询导入原材料未入库明细
        /// </summary>
        public IList<Invoice> GetInvoice()
        {
            // Loads invoice rows from the resource query and key, then the accumulation rows they
            // are matched against.
            var result = new DataOperate().Query<Invoice>(Resource.TSBGBCheck, Resource.TSBGBCheckKey);
            IList<InvoiceYzjs> InvoiceYzjsList = GetInvoiceYzjsList();

            // Group join followed by from s in g pairs each invoice with every accumulation row
            // sharing its hg_inv_t_id, and invoices with no match are skipped.
            foreach (var item in from t1 in result.AsEnumerable()
                                 join t2 in InvoiceYzjsList.AsEnumerable() on t1.hg_inv_t_id equals t2.hg_inv_t_id into g
                                 from s in g
                                 select new { t1, s })
            {
                // Adds the three receipt amounts onto the accumulation row, for example 10 + 5 + 2
                // adds 17; an accumulation row matched by two invoices receives both sums.
                item.s.yzjs_amt += item.t1.jh_amt + item.t1.jhsb_amt + item.t1.ckjh_amt;
            }

            return result;
        }

        private IList<InvoiceYzjs> GetInvoiceYzjsList()
        {
            // The six resource parameter names are handed to Query with the resource SQL in this
            // order.
            string[] paramName = { Resource.TSBGBCheckyzjs_B, Resource.TSBGBCheckyzjs_Z, Resource.TSBGBCheckyzjs_H, Resource.TSBGBCheckyzjs_HD, Resource.TSBGBCheckyzjs_T, Resource.TSBGBCheckyzjs_TD };
            string sql = Resource.TSBGBCheckyzjs;
            return new DataOperate().Query<InvoiceYzjs>(sql, paramName);
        }


        public IList<Entities.CustomsDeclaration.CustomsDeclarationForExport> GetCustomsDeclaration()
        {
            string sql = Resource.CustomsDeclarationCheck;
            return dataOperate.QueryData<Entities.CustomsDeclaration.CustomsDeclarationForExport>(sql);
        }
        /// <summary>
        /// 商品编码是否在一段时间内未更新
        /// </summary>
        public IList<Entities.CommodityCode> GetCommodityCode(DateTime date)
        {
            // Style 120 cut to seven characters gives year-month text, which is compared as a
            // string with the date's default ToString form concatenated into the condition.
            return dataOperate.Query<Entities.CommodityCode>(@"select * from t_commodity_code where",
                                                           @"Convert(Varchar(7),updated_at,120)<'" + date + "'");
        }

        public IList<DetailEntities.WM.cmdy_info> GetAdjustmentCommodityCode()
        {
            // Left join plus the null test returns only cmdy_info rows whose cmdy_no has no
            // commodity-code entry; NOLOCK reads without taking shared locks.
            return dataOperate.Query<DetailEntities.WM.cmdy_info>(@"SELECT Convert(varchar(50),ci.id) as id, ci.sys_no, ci.cmdy_no,
                               ci.qty, ci.unit_code,
                               ci.ori_country_code, ci.currency, ci.created_at AS YearMonth
                               FROM dbo.cmdy_info AS ci WITH (NOLOCK) LEFT OUTER JOIN
                                dbo.t_commodity_code AS tcc WITH (NOLOCK) ON ci.cmdy_no = tcc.commodity_code WHERE tcc.commodity_code is null", @"id,sys_no,cmdy_no,qty,unit_code,ori_country_code,currency,created_at");
        }

        /// <summary>
        /// 批量导入报关明细
        /// </summary>
        public string InsertExportDetailDeclaration(IList<DetailEntities.WM.ExportDetailDeclarationEntity> edds, bool sbcmcode_flag, List<string> insertList)
        {
            System.Text.StringBuilder insertIntoStr = new StringBuilder();
            insertIntoStr.Append("INSERT INTO [bw_main].[dbo].[ExportDetailDeclaration](tssb_Id, ldlp_no, dpcode, sb_ym, sb_pc, sb_no, inv_no, lj_date, bgd_no, usd_amt, usd_hl, cmcode, cmname, hgcmname");
            // The two sbcmcode columns sit after hgcmname only when the flag is set, and the
            // values below must follow the same order.
            if (sbcmcode_flag)
            {
                insertIntoStr.Append(",sbcmcode, sbcmname");
            }
            insertIntoStr.Append(", cmunit, qnt, ywlxcode, ywlx, note, rmb_amt, hgdjc_no, yw_no");

            // {0} is later replaced by up to 1000 comma-joined value tuples.
            insertIntoStr.Append(") VALUES {0}");
            StringBuilder sbsql = new StringBuilder();
            // k counts rows so that a statement is emitted every 1000 rows.
            int k = 0;
            foreach (var edd in edds)
            {
                k++;
                StringBuilder sbs = new StringBuilder();

                // Every value starts with a comma; the leading one is stripped when the tuple is
                // wrapped.
                sbs.Append(string.Format(",'{0}'", EscapeSqlValue(Convert.ToString(edd.tssb_ID))));
                sbs.Append(string.Format(",'{0}'", EscapeSqlValue(Convert.ToString(edd.ldlp_no))));
                sbs.Append(string.Format(",'{0}'", EscapeSqlValue(edd.dpcode ?? "")));
                sbs.Append(string.Format(",'{0}'", EscapeSqlValue(Convert.ToString(edd.sb_ym))));
                sbs.Append(string.Format(",'{0}'", EscapeSqlValue(Convert.ToString(edd.sb_pc))));
                sbs.Append(string.Format(",'{0}'", EscapeSqlValue(Convert.ToString(edd.sb_no))));
                sbs.Append(string.Format(",'{0}'", EscapeSqlValue(edd.inv_no ?? "")));
                // A null lj_date formats as an empty string, giving the literal ''.
                sbs.Append(string.Format(",'{0}'", edd.lj_date?.ToString("yyyy-MM-dd")));
                sbs.Append(string.Format(",'{0}'", EscapeSqlValue(Convert.ToString(edd.bgd_no))));
                // Numeric fields go in unquoted, in the current culture's default number format.
                sbs.Append(string.Format(",{0}", edd.usd_amt));
                sbs.Append(string.Format(",{0}", edd.usd_hl));
                // cmcode and cmname must be non-null since Replace is called directly; single
                // quotes are removed rather than doubled.
                sbs.Append(string.Format(",'{0}'", edd.cmcode.Replace("'", "")));
                sbs.Append(string.Format(",'{0}'", edd.cmname.Replace("'", "")));
                sbs.Append(string.Format(",'{0}'", edd.hgcmname == null ? "" : edd.hgcmname.Replace("'", "")));
                if (sbcmcode_flag)
                {
                    sbs.Append(string.Format(",'{0}'", edd.sbcmcode.Replace("'", "")));
                    sbs.Append(string.Format(",'{0}'", edd.sbcmname.Replace("'", "")));
                }
                sbs.Append(string.Format(",'{0}'", edd.cmunit == null ? "" : edd.cmunit.Replace("'", "")));
                sbs.Append(string.Format(",{0}", edd.qnt));
                sbs.Append(string.Format(",'{0}'", edd.ywlxcode == null ? "" : edd.ywlxcode.Replace("'", "")));
                sbs.Append(string.Format(",'{0}'", edd.ywlx == null ? "" : edd.ywlx.Replace("'", "")));
                // note is kept only when it equals that exact literal; any other note is stored as
                // empty.
                sbs.Append(string.Format(",'{0}'", edd.note == "缺少物料编号" ? edd.note : ""));
                sbs.Append(string.Format(",{0}", edd.rmb_amt));
                sbs.Append(string.Format(",'{0}'", edd.hgdjc_no == null ? "" : edd.hgdjc_no.Replace("'", "")));
                sbs.Append(string.Format(",'{0}'", edd.yw_no == null ? "" : edd.yw_no.Replace("'", "")));
                sbsql.Append(string.Format(",({0})", sbs.Remove(0, 1).ToString()));
                // SQL Server accepts at most 1000 rows in one VALUES list, so 2500 rows become
                // statements of 1000, 1000 and 500.
                if (k % 1000 == 0)
                {
                    insertList.Add(string.Format(insertIntoStr.ToString(), sbsql.Remove(0, 1).ToString()));
                    sbsql.Clear();
                }

            }
            // Flushes the remaining rows; an empty edds adds no statement.
            if (sbsql.Length > 0)
            {
                insertList.Add(string.Format(insertIntoStr.ToString(), sbsql.Remove(0, 1).ToString()));

            }
            // Always returns an empty string; the statements reach the caller only through
            // insertList.
            return "";
        }
    }
}
