/*
 * Builds the data sets behind a tax-report check screen for one filing period. Most public methods
 * normalise the period the same way: null becomes empty and single quotes are doubled. Each then
 * splices the period into SQL text and runs it through dataOperate.Query, so the database does all
 * the summing. The period format differs by method. Get_ss_ytse_lj reads month first, while
 * GetTshzbShowCol and the ishz branch of GetDqNsbInfo concatenate year then month. GetDqNsbInfo
 * and SelectSbContinuousCheck catch exceptions and return null; the others let them reach the
 * caller. CalculatePageCount does no querying and only counts pages in a DataSet that has already
 * been loaded.
 */
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ETRIMP_BusinessLogic;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// Returns deduction figures per rate band for one filing period. It combines the purchase
        /// ledger (tag CGFP_2_bq) with the purchase draw table (tag CGFP_2_1_bq) in one result, and
        /// XGBZ tells the caller which source each row came from.
        /// </summary>
        public DataSet Get_tabNum(string  sb_ym)
        {
            // Null becomes an empty string, and each single quote is doubled, so the value stays
            // inside the quoted sb_ym literal in both branches.
            sb_ym = (sb_ym ?? string.Empty).Replace("'", "''");
            // The SQL is built in pieces: an outer SELECT over a derived table T, and then the
            // two-branch body of T.
            StringBuilder sbr = new StringBuilder();
            // The outer list exposes T's lower-case aliases under upper-case names. Callers read
            // the result by these outer names, not by the source table columns.
            sbr.Append(@"
SELECT
	T.RATE_10,
	T.RATE_6,
	T.RATE_5,
	T.RATE_3,
	T.RATE_0,
	T.RATE__,
	T.TOTAL,
");
            // PURCHASE_SSRQQ_TIME reaches the caller as SSRQQ.
            sbr.Append(" T.ssrqq_time AS SSRQQ, ");
            // The end-date column is exposed as SSRQJ, not SSRQZ, so callers must look it up under
            // SSRQJ.
            sbr.Append(" T.ssrqz_time AS SSRQJ, ");
            // bdksm comes from PURCHASE_BENQISHUIE in both branches, so this column means the same
            // thing whichever source a row came from.
            sbr.Append("T.bdksm AS BDKSM,");
            // The literal tag chosen in each branch ends up here, and XGBZ is the only column that
            // tells the two sources apart.
            sbr.Append("T.xgbz AS XGBZ,");
            // This is the last item in the list and has no trailing comma, unlike the appends
            // above it. A column added after SBZT needs a comma placed before it.
            sbr.Append(" T.SBZT ");
            // UNION, not UNION ALL, so two rows with identical values in every column collapse
            // into one.
            sbr.Append(@"FROM (
       (SELECT
	                   (PURCHASE_DK_TAX_SUM10+PURCHASE_DK_TAX_SUM9) AS RATE_10,
	                   (PURCHASE_DK_TAX_SUM6 + PURCHASE_DK_TAX_SUM5) AS RATE_6,
	                   (PURCHASE_DK_TAX_SUM5+ PURCHASE_DK_TAX_SUM99 + PURCHASE_DK_TAX_SUM88) AS RATE_5,
	                   (PURCHASE_DK_TAX_SUM3 + PURCHASE_DK_TAX_SUM4) AS RATE_3,
	                   (PURCHASE_DK_TAX_SUM0 +PURCHASE_DK_TAX_SUM31+PURCHASE_DK_TAX_SUM2+PURCHASE_DK_TAX_SUM8+PURCHASE_DK_TAX_SUM71+PURCHASE_DK_TAX_SUM72+PURCHASE_DK_TAX_SUM7) AS RATE_0,
	                   (PURCHASE_DK_TAX_SUM23+PURCHASE_DK_TAX_SUM22+PURCHASE_DK_TAX_SUM21+PURCHASE_DK_TAX_SUM20+PURCHASE_DK_TAX_SUM19+PURCHASE_DK_TAX_SUM18+PURCHASE_DK_TAX_SUM17+PURCHASE_DK_TAX_SUM16+PURCHASE_DK_TAX_SUM15+PURCHASE_DK_TAX_SUM14+PURCHASE_DK_TAX_SUM13+PURCHASE_DK_TAX_SUM12+PURCHASE_DK_TAX_SUM11+PURCHASE_DK_TAX_SUM10+PURCHASE_DK_TAX_SUM9 +PURCHASE_DK_TAX_SUM6+PURCHASE_DK_TAX_SUM5+PURCHASE_DK_TAX_SUM99 +PURCHASE_DK_TAX_SUM88+PURCHASE_DK_TAX_SUM0+PURCHASE_DK_TAX_SUM31+PURCHASE_DK_TAX_SUM2+PURCHASE_DK_TAX_SUM8+PURCHASE_DK_TAX_SUM71+PURCHASE_DK_TAX_SUM72+PURCHASE_DK_TAX_SUM7+PURCHASE_DK_TAX_SUM3+PURCHASE_DK_TAX_SUM1+PURCHASE_DK_TAX_SUM4) AS TOTAL,
                    PURCHASE_BENQISHUIE as bdksm,
                    PURCHASE_SSRQQ_TIME as ssrqq_time,
                    PURCHASE_SSRQZ_TIME as ssrqz_time,
	                   'CGFP_2_bq' as xgbz,
	                   SB_STATE as SBZT
	                   FROM
	                   W070103PURCHASELED where sb_ym='" + sb_ym + @"') 
             UNION
	          (SELECT
		                   FYJXSE_10 AS RATE_10,
		                   FYJXSE_6 AS RATE_6,
		                   FYJXSE_5 AS RATE_5,
		                   FYJXSE_3 AS RATE_3,
		                   FYJXSE_0 AS RATE_0,
		                   FYJXSE_OTHER AS RATE__,
		                   (FYJXSE_10+FYJXSE_6+FYJXSE_5+FYJXSE_3+FYJXSE_0+FYJXSE_OTHER) AS TOTAL,
                            PURCHASE_BENQISHUIE as bdksm,
                            PURCHASE_SSRQQ_TIME as ssrqq_time,
                            PURCHASE_SSRQZ_TIME as ssrqz_time,
		                   'CGFP_2_1_bq' as xgbz,
		                   SB_STATE as SBZT
		                   FROM
		                   W070103PURCHASEDRAW where sb_ym='" + sb_ym +@"'))T");
            // No ORDER BY is given, so ledger rows and draw rows come back in whatever order the
            // database returns them. In the draw branch TOTAL is the sum of the six band columns.
            // For example, 100, 60, 0, 30, 0 and 10 give 200.
            return dataOperate.Query(sbr.ToString());
        }

        /// <summary>
        /// Counts the pages needed for one form type. Rows are first filtered by columnName ==
        /// typeValue. When pageSize is 0, the method returns the matching row count as-is rather
        /// than dividing.
        /// </summary>
        private int CalculatePageCount(int pageSize, string columnName, string typeValue, DataSet data)
        {
            // pageCount is the running total that is returned. It stays 0 when no row matches.
            int pageCount = 0;
            // rowPages lives outside the loop, so its value carries from one row to the next.
            int rowPages = 0;
            // Only rows for which filter.MatchesRow returns true are counted or paged. The match
            // rule lives in RowFilter, not here.
            RowFilter filter = new RowFilter();
            filter.ColumnName = columnName;
            filter.ExpectedValue = typeValue;
            // Where is deferred, so the filter runs once for Count below and again for the foreach
            // loop.
            EnumerableRowCollection<DataRow> rows = data.Tables[0].AsEnumerable().Where(filter.MatchesRow);
            int rowCount = rows.Count();
            // Returning early here also keeps the division and modulo below from running with a
            // zero divisor. With three matching rows and pageSize 0, the result is 3.
            if (pageSize == 0)
            {
                return rowCount;
            }
            // No matching rows means zero pages.
            if (rowCount <= 0)
            {
                return pageCount;
            }
            // Trace for a type outside the three special ones, with pageSize 10 and counts 25, 0
            // and 7. The first row sets rowPages to 3, giving a total of 3. The second row leaves
            // rowPages at 3, giving 6. The third sets it to 1, giving 7. For the three special
            // types, a count of 0 computes 0 / pageSize + 0 and resets rowPages to 0.
            foreach (DataRow row in rows)
            {
                // int.Parse throws if the count column is empty or not an integer, so every
                // matching row must hold a whole number there.
                int count = int.Parse(row[GetResourceString(420858)].ToString());
                // Three form types are always paged, even when their count is 0. Other types
                // recompute rowPages only when count > 0.
                if (typeValue == GetResourceString(126942)
                    || typeValue == GetResourceString(410268)
                    || typeValue == GetResourceString(410290)
                    || count > 0)
                {
                    // This is ceiling division. With count 25 and pageSize 10 it gives 2 + 1 = 3
                    // pages; with count 20 it gives exactly 2.
                    rowPages = count / pageSize + (count % pageSize > 0 ? 1 : 0);
                }
                // rowPages is declared outside the loop, so it is added on every pass, including
                // passes where it was not recomputed.
                pageCount += rowPages;
            }
            // The result is the sum of the per-row values that the loop added up.
            return pageCount;
        }

        /// <summary>
        /// For each rate band, returns the base tax plus the carried-over amounts, from the
        /// continued draw and purchase draw tables. The union drops fully identical rows.
        /// </summary>
        public DataSet Get_tabCount(string sb_ym)
        {
            // Doubling single quotes keeps the value inside the quoted SB_YM literals.
            sb_ym = (sb_ym ?? string.Empty).Replace("'", "''");
            // The builder holds two SELECTs joined by UNION. They are matched by position, so both
            // must list the same number of columns in the same order.
            StringBuilder sbr = new StringBuilder();
            // The continued-draw branch adds each band's FYJXDEBTFROM_SUMxx to its FYJXSE_xx. For
            // example, FYJXSE_10 = 100 and FYJXDEBTFROM_SUM10 = 20 give RATE_10 = 120. TOTAL is
            // the six base amounts plus the six carried amounts.
            sbr.Append(@"
			SELECT	T.RATE_10	,
			        T.RATE_6  ,	
			        T.RATE_5  ,	
			        T.RATE_3  ,	
			        T.RATE_0  ,	
			        T.RATE__  ,	
			        T.TOTAL    	
			FROM (					
							(SELECT					
								(FYJXSE_10+FYJXDEBTFROM_SUM10) AS RATE_10,
								(FYJXSE_6+FYJXDEBTFROM_SUM6) AS RATE_6,
								(FYJXSE_5+FYJXDEBTFROM_SUM5) AS RATE_5,
								(FYJXSE_3+FYJXDEBTFROM_SUM3) AS RATE_3,
								(FYJXSE_0+FYJXDEBTFROM_SUM0) AS RATE_0,
								(FYJXSE_OTHER+FYJXDEBTFROM_SUMOTHER) AS RATE__,
								(FYJXSE_10+FYJXSE_6+FYJXSE_5+FYJXSE_3+FYJXSE_0+FYJXSE_OTHER) + (FYJXDEBTFROM_SUM10+FYJXDEBTFROM_SUM6+FYJXDEBTFROM_SUM5+FYJXDEBTFROM_SUM3+FYJXDEBTFROM_SUM0+FYJXDEBTFROM_SUMOTHER) AS TOTAL
								FROM 	W070102CONTINUEDRAW  where SB_YM = '" + sb_ym + @"'
							) ");
            // The purchase-draw branch spreads many numbered FYJXDEBTFROM columns across the
            // bands. TOTAL adds the base amounts to its own list of those columns. No source tag
            // is selected, so a caller cannot tell from the result which table a row came from.
            sbr.Append(@"
			UNION
	(
			SELECT						
				(FYJXSE_10+FYJXDEBTFROM10+FYJXDEBTFROM9) AS RATE_10,
				(FYJXSE_6+FYJXDEBTFROM6+FYJXDEBTFROM5) AS RATE_6,
				(FYJXSE_5+FYJXDEBTFROM5+FYJXDEBTFROM99+FYJXDEBTFROM88) AS RATE_5,
				(FYJXSE_3+FYJXDEBTFROM3+FYJXDEBTFROM4) AS RATE_3,
				(FYJXSE_0+FYJXDEBTFROM0+FYJXDEBTFROM31+FYJXDEBTFROM2+FYJXDEBTFROM1+FYJXDEBTFROM8+FYJXDEBTFROM71+FYJXDEBTFROM72+FYJXDEBTFROM7) AS RATE_0,
				(FYJXSE_OTHER+FYJXDEBTFROM13+FYJXDEBTFROM12+FYJXDEBTFROM11+FYJXDEBTFROM10+FYJXDEBTFROM9+FYJXDEBTFROM6+FYJXDEBTFROM5+FYJXDEBTFROM99+FYJXDEBTFROM88+FYJXDEBTFROM0+FYJXDEBTFROM31+FYJXDEBTFROM2+FYJXDEBTFROM1+FYJXDEBTFROM8+FYJXDEBTFROM71+FYJXDEBTFROM72+FYJXDEBTFROM7+FYJXDEBTFROM3+FYJXDEBTFROM4+FYJXDEBTFROM14+FYJXDEBTFROM15+FYJXDEBTFROM16+FYJXDEBTFROM17+FYJXDEBTFROM18+FYJXDEBTFROM19+FYJXDEBTFROM20+FYJXDEBTFROM21+FYJXDEBTFROM22+FYJXDEBTFROM23) AS RATE__,
				(FYJXSE_10+FYJXSE_6+FYJXSE_5+FYJXSE_3+FYJXSE_0+FYJXSE_OTHER) + (FYJXDEBTFROM10+FYJXDEBTFROM9+FYJXDEBTFROM6+FYJXDEBTFROM5+FYJXDEBTFROM99+FYJXDEBTFROM88+FYJXDEBTFROM0+FYJXDEBTFROM31+FYJXDEBTFROM2+FYJXDEBTFROM1+FYJXDEBTFROM8+FYJXDEBTFROM71+FYJXDEBTFROM72+FYJXDEBTFROM7+FYJXDEBTFROM3+FYJXDEBTFROM4+FYJXDEBTFROM14+FYJXDEBTFROM15+FYJXDEBTFROM16+FYJXDEBTFROM17+FYJXDEBTFROM18+FYJXDEBTFROM19+FYJXDEBTFROM20+FYJXDEBTFROM21+FYJXDEBTFROM22+FYJXDEBTFROM23+FYJXDEBTFROM13+FYJXDEBTFROM12+FYJXDEBTFROM11) AS TOTAL
				FROM 	W070103PURCHASEDRAW  where SB_YM = '" + sb_ym + @"'
			)
		) T
");
            // The result has seven numeric columns for each distinct row from either table.
            return dataOperate.Query(sbr.ToString());
        }

        /// <summary>
        /// Lists the continued-credit lines for the period from four sources. YWBH gets the prefix
        /// S2_, S4_, S5_ or S7_ so that equal business numbers from different tables stay distinct
        /// rows under UNION.
        /// </summary>
        public DataSet Get_tabPageCalculate(string sb_ym)
        {
            // The same escaped period is used in all four WHERE clauses.
            sb_ym = (sb_ym ?? string.Empty).Replace("'", "''");
            // The four branches are appended in order: S2, S4, S5 and then S7. Each one after the
            // first starts with a union keyword.
            StringBuilder sbr = new StringBuilder();
            // The outer list leaves out YWBH, so the prefixed number only affects the duplicate
            // check inside T and is never returned. YWLX in the result is SBSD_BQ, and YWLXDM is
            // the table's own YWLX column. In the S2 branch CK and TOTAL compute the same sum. For
            // example, ZJGS_BQ 100, JTXFS_BQ 50, HJ_YJSE_CX 30, XFSPCKS_YCE_QM 10 and
            // XFSPCKS_YCE_OTHERQM 5 give 100 + 50 + 30 - 10 + 5 = 175 for both.
            sbr.Append(@"SELECT
			        T.YWLX,
			        T.YWMC,
			        T.YWLXDM,
	        T.CK,
	        T.TOTAL    
        FROM (
		        (SELECT 
                       'S2_' +YWBH AS YWBH,
			        SBSD_BQ AS YWLX,
			        YWMC,
			        YWLX AS YWLXDM,
	                (ZJGS_BQ+JTXFS_BQ+(HJ_YJSE_CX-XFSPCKS_YCE_QM+XFSPCKS_YCE_OTHERQM)) AS CK,
	                (ZJGS_BQ+JTXFS_BQ+HJ_YJSE_CX-XFSPCKS_YCE_QM+XFSPCKS_YCE_OTHERQM) AS TOTAL
	                FROM 	QS_S2CONTINUEDCREDIT
			        where sb_ym = '" + sb_ym + @"' ");
            // In the S4 branch CK and TOTAL are both QJDEBT_SUM_BQ, with no adjustment.
            sbr.Append(@" union
                        SELECT 
                       'S4_'+YWBH AS YWBH,
			        SBSD_BQ AS YWLX,
			        YWMC,
			        YWLX AS YWLXDM,
	                QJDEBT_SUM_BQ AS CK,
	                QJDEBT_SUM_BQ AS TOTAL
	                FROM 	QS_S4CONTINUEDOTHER
			        where sb_ym = '" + sb_ym + @"'");
            // The S5 and S7 tables have no business code or name columns, so fixed codes and names
            // are supplied. Callers that key on YWLX or YWLXDM depend on these literal values.
            sbr.Append(@" union 
                            ( SELECT 
                            'S5_'+ '36' AS YWBH,
	                        '36' AS YWLX,
                            '增值税即征即退明细表' AS YWMC,
                            '8001'  AS YWLXDM,
                            JZJTE_ALL AS CK,
                            JZJTE_ALL AS TOTAL
                            FROM QS_S5SELFACTREFUND
                            WHERE SB_YM = '" + sb_ym + @"')");
            // Because S5 and S7 use fixed YWBH values, every row from one of those tables gets the
            // same prefixed number. If two such rows also have equal amounts, UNION collapses them
            // into one.
            sbr.Append(@" union
                            (SELECT
                            'S7_'+ '34' AS YWBH,
                            '34' AS YWLX,
                            '延期缴纳图书、软件进项税额抵减应纳增值税额明细表' AS YWMC,
                            '8002' AS YWLXDM,
                            DZQQ_AMT_ALL AS CK,
                            DZQQ_AMT_ALL AS TOTAL
                            FROM 
                            QS_S7EXTENSIONPAY
                            WHERE SB_YM ='" + sb_ym + @"')
        
        ) T");
            // The result has five columns for each distinct line from the four sources.
            return dataOperate.Query(sbr.ToString());
        }

        /// <summary>
        /// Builds one row per numbered summary series from ETDSALE_SFEB2 for the period. Each
        /// series is left-joined to a fixed list of skssxz codes, then to a per-code count (zxdy).
        /// A series whose number is not in that list keeps its row but gets a null skssxz, and so
        /// it never matches s3.
        /// </summary>
        public DataSet Get_ss_ytse_lj(string sb_ym)
        {
            // Each numbered branch reads ETDSALE_SFEB2 for the period. Most compare a column with
            // isnull(FN_GetLastTaxByRZProportion(...), column). When the function returns null,
            // that test becomes column = column and passes for any non-null value; otherwise only
            // rows equal to the returned value pass. Most branches use the same column for etl and
            // total. Series 3 is an exception: SFXSEEB 100 with SHFYTEEB 20 gives etl 100 and
            // total 120. Some branches are joined with plain union, which removes duplicate rows
            // from the result built so far. Several series numbers (7, 17, 21, 36) come from more
            // than one branch.
            string sql = @"
			SELECT s2.series, s2.etl, s2.total, s2.skssxz ,s3.zxdy
 FROM (
select t.series, t.etl, t.total, s1.skssxz from (
select  SERIES, SUM(etl) etl, SUM(total) as total from 
                    (
select 1 series, t.sfeb2 etl, t.sfeb2 total from ETDSALE_SFEB2 t where t.sfeb2 is not null and 
 -- t.sfeb2 <> 0 and
 -- t.sfeb1 = 0
 t.sfeb2 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'qfob','',''),t.sfeb2)
and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
union all

select 2 series, t.XSZCZEB2 etl, t.XSZCZEB2 total from ETDSALE_SFEB2 t where t.XSZCZEB2 is not null  and
              --   t.XSZCZEB2 <> 0 and
 -- t.XSZCZEB1 = 0
 t.XSZCZEB2 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','0807','2'),t.XSZCZEB2)
and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

union all
select 3 series, t.SFXSEEB   etl, t.SFXSEEB + t.SHFYTEEB total from ETDSALE_SFEB2 t where t.SFXSEEB is not null and
                   --   t.SFXSEEB <> 0 and
 -- t.SFXSEEB_LJ = 0
 t.SFXSEEB = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'qcvh','',''),t.SFXSEEB)
and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

union all

select 4 series, t.FYEB3 etl, t.FYEB3 total from ETDSALE_SFEB2 t where t.FYEB3 is not null and 
  --   t.FYEB3 <> 0 
     t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
     
     and t.FYEB3 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'refoot','',''),t.FYEB3) union

select 5 series, t.FYEB4 etl, t.FYEB4 total from ETDSALE_SFEB2 t where t.FYEB4 is not null and
               --  t.FYEB4 <> 0 
     t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
     
     and t.FYEB4 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'mo','6','2'),t.FYEB4) union

select 6 series, t.SSZSEB1 + t.SSZSEB2 etl, t.SSZSEB1 + t.SSZSEB2 total from ETDSALE_SFEB2 t where 
t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) and t.SSZSEB1 is not null and  t.SSZSEB2 is not null 
                    --and t.SSZSEB = 0
                    and t.SSZSEB1 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'vbe','16','1'),t.SSZSEB1) 
                    and t.SSZSEB2 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'vbe','16','2'),t.SSZSEB2)
                    and (t.SSZSEB1 <> 0 or t.SSZSEB2 <> 0) 



           --     and t.SSZSEB <> 0 union

--select 7 series, t.ETRIME6B57 etl, t.ETRIME6B57 total from ETDSALE_SFEB2 t where t.ETRIME6B57 is not null and
               -- t.ETRIME6B57 <> 0 and t.ETRIME6B57 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'nqi','12','2'),t.ETRIME6B57) union
/*select 7 series, t.ETRIME6B57 etl, t.ETRIME6B57 total from ETDSALE_SFEB2 t where t.ETRIME6B57 is not null and
               -- t.ETRIME6B57 <> 0 and t.ETRIME6B57 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'nqi','12','2'),t.ETRIME6B57) 

 -- t.ETRIME6B57 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'keg','7','17'),t.ETRIME6B57)
or 
 -- t.ETRIME6B57 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'keg','','29'),t.ETRIME6B57)
--union all
  -- t.ETRIME6B57 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'keg','7','17'),t.ETRIME6B57)
  t.ETRIME6B57 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'nqi','12','2'),t.ETRIME6B57)
  and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
   union all

select 7 series, 
( t.ETRIME6B57 + case when ETRIMP.dbo.FN_GetLastTaxByRZProportion(t.yr_num,t.mo_num,'keg','7','17') is not null then 
ETRIMP.dbo.FN_GetLastTaxByRZProportion(t.yr_num,t.mo_num,'keg','9','17') else 0 end) etl,
t.ETRIME6B57 total from ETDSALE_SFEB2 t where  t.ETRIME6B57 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'keg','7','17'),t.ETRIME6B57) and (t.ETRIME6B57 <> 0 or ETRIMP.dbo.FN_GetLastTaxByRZProportion(t.yr_num,t.mo_num,'keg','9','17') <> 0)
and ETRIMP.dbo.FN_GetLastTaxByRZProportion(t.yr_num,t.mo_num,'keg','7','17') is not null
and ETRIMP.dbo.FN_GetLastTaxByRZProportion(t.yr_num,t.mo_num,'keg','7','29') is null
and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

   union all

select 7 series, 
( t.ETRIME6B57
+ case when ETRIMP.dbo.FN_GetLastTaxByRZProportion(t.yr_num,t.mo_num,'keg','','29') is not null then 
ETRIMP.dbo.FN_GetLastTaxByRZProportion(t.yr_num,t.mo_num,'keg','10','20') else 0 end					
 + case when t.JZQYSE_MATCH_MANU is not null then t.JZQYSE_MATCH_MANU else 0 end) etl,
t.ETRIME6B57 total from ETDSALE_SFEB2 t where t.ETRIME6B57 = ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'keg','','29') (t.ETRIME6B57 <> 0 or t.JZQYSE_MATCH_MANU <> 0)
and ETRIMP.dbo.FN_GetLastTaxByRZProportion(t.yr_num,t.mo_num,'keg','7','29') is not null
and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)*/


select 7 series, 
 ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'rkg','9','2') + ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'rkg','10','2') etl,
ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'rkg','9','2') +
ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'rkg','10','2') +
case when t.JZQYSE_MATCH_MANU is not null then t.JZQYSE_MATCH_MANU else 0 end
 total from ETDSALE_SFEB2 t where 
(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'rkg','9','2') <> 0 
or 
 ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'rkg','10','2') <> 0) or (t.JZQYSE_MATCH_MANU <> 0)
and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
union
select 7 series, 
 t.ETRIME6B57 etl,
 t.ETRIME6B57 total from ETDSALE_SFEB2 t where  t.ETRIME6B57 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','29'),t.ETRIME6B57) and (t.ETRIME6B57 <> 0) and
ETRIMP.dbo.FN_GetLastTaxByRZProportion(t.yr_num,t.mo_num,'rkg','9','2') is null and ETRIMP.dbo.FN_GetLastTaxByRZProportion(t.yr_num,t.mo_num,'rkg','10','2') is null and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

union all
select 8 series, 
t.JZQYSE_MATCH_EBU8 etl,
t.JZQYSE_MATCH_EBU8 total from ETDSALE_SFEB2 t where t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
union all
select 9 series, t.ETRIME71 etl, t.ETRIME71 total from ETDSALE_SFEB2 t where t.ETRIME71 is not null and  
--t.ETRIME71 <> 0 
 t.ETRIME71 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','76'),t.ETRIME71)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
 union all
select 10 series,
t.ETRIME72 etl,
t.ETRIME72 total
 from ETDSALE_SFEB2 t where t.ETRIME72 is not null and  
--t.ETRIME71 <> 0 
 t.ETRIME72 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','77'),t.ETRIME72)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
union all
select 11 series, t.ETRIME67 etl, t.ETRIME67 total from ETDSALE_SFEB2 t where t.ETRIME67 is not null and  
--t.ETRIME71 <> 0 
 t.ETRIME67 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','',''),t.ETRIME67)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 12 series, t.qcje etl, t.qcje total from ETDSALE_SFEB2 t where t.qcje is not null and 
--t.qcje <> 0 
t.qcje = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','',''),t.qcje)


 and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union

select 13 series, t.zcfkje etl, t.zcfkje total from ETDSALE_SFEB2 t where t.zcfkje is not null and  
--t.ETRIME71 <> 0 
 t.zcfkje = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','',''),t.zcfkje)


and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

union all

select 14 series, t.HJYTEEB21 etl, t.HJYTEEB21 total from ETDSALE_SFEB2 t where t.HJYTEEB21 is not null and  
--t.ETRIME71 <> 0 
 t.HJYTEEB21 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','76'),t.HJYTEEB21)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

union all

select 15 series, t.HJYTEEB22 etl, t.HJYTEEB22 total from ETDSALE_SFEB2 t where t.HJYTEEB22 is not null and  
--t.ETRIME71 <> 0 
 t.HJYTEEB22 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','76'),t.HJYTEEB22)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

union all

select 16 series, t.HJYTEEB23 etl, t.HJYTEEB23 total from ETDSALE_SFEB2 t where t.HJYTEEB23 is not null and  
--t.ETRIME71 <> 0 
 t.HJYTEEB23 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','76'),t.HJYTEEB23)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 17 series, t.hedSB_EEB30 etl, t.hedSB_EEB30 total from ETDSALE_SFEB2 t where t.hedSB_EEB30 is not null and  
--t.ETRIME71 <> 0 
 t.hedSB_EEB30 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','71'),t.hedSB_EEB30)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 17 series, t.HJYTEEB24 etl, t.HJYTEEB24 total from ETDSALE_SFEB2 t where t.HJYTEEB24 is not null and  
--t.ETRIME71 <> 0 
 t.HJYTEEB24 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','76'),t.HJYTEEB24)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 18 series, t.HJYTEEB25 etl, t.HJYTEEB25 total from ETDSALE_SFEB2 t where t.HJYTEEB25 is not null and  
--t.ETRIME71 <> 0 
 t.HJYTEEB25 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','76'),t.HJYTEEB25)


and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union

select 19 series,t.HJYTEEB26 etl, t.HJYTEEB26 total from ETDSALE_SFEB2 t where t.HJYTEEB26 is not null and  
--t.ETRIME71 <> 0 
 t.HJYTEEB26 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','76'),t.HJYTEEB26)


and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 20 series, t.hedSB_EEB31 etl, t.hedSB_EEB31 total from ETDSALE_SFEB2 t where t.hedSB_EEB31 is not null and  
--t.ETRIME71 <> 0 
 t.hedSB_EEB31 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','71'),t.hedSB_EEB31)


and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)


union all

select 21 series, t.HJYTEEB28 etl, t.HJYTEEB28 total from ETDSALE_SFEB2 t where t.HJYTEEB28 is not null and  
--t.ETRIME71 <> 0 
 t.HJYTEEB28 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','76'),t.HJYTEEB28)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 21 series,t.HJYTEEB29 etl, t.HJYTEEB29 total from ETDSALE_SFEB2 t where t.HJYTEEB29 is not null and  
--t.ETRIME71 <> 0 
 t.HJYTEEB29 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','76'),t.HJYTEEB29)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 22 series, t.qzshflcj etl, t.qzshflcj total from ETDSALE_SFEB2 t where t.qzshflcj is not null and 
--t.qcje <> 0 
t.qzshflcj = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','',''),t.qzshflcj)

 and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 23 series, t.hedSB_EEB32 etl, t.hedSB_EEB32 total from ETDSALE_SFEB2 t where t.hedSB_EEB32 is not null and  
--t.ETRIME71 <> 0 
 t.hedSB_EEB32 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','71'),t.hedSB_EEB32)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

union all

select 24 series, t.hedSB_EEB26 etl, t.hedSB_EEB26 total from ETDSALE_SFEB2 t where t.hedSB_EEB26 is not null and  
--t.ETRIME71 <> 0 
 t.hedSB_EEB26 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','71'),t.hedSB_EEB26)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 25 series,t.hedSB_EEB27 etl, t.hedSB_EEB27 total from ETDSALE_SFEB2 t where t.hedSB_EEB27 is not null and  
--t.ETRIME71 <> 0 
 t.hedSB_EEB27 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','71'),t.hedSB_EEB27)


and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 26 series,t.hedSB_EEB28 etl, t.hedSB_EEB28 total from ETDSALE_SFEB2 t where t.hedSB_EEB28 is not null and  
--t.ETRIME71 <> 0 
 t.hedSB_EEB28 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','71'),t.hedSB_EEB28)


and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 27 series, t.hedSB_EEB29 etl, t.hedSB_EEB29 total from ETDSALE_SFEB2 t where t.hedSB_EEB29 is not null and  
--t.ETRIME71 <> 0 
 t.hedSB_EEB29 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','71'),t.hedSB_EEB29)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 28 series, t.ETRIME66 etl, t.ETRIME66 total from ETDSALE_SFEB2 t where t.ETRIME66 is not null and  
--t.ETRIME71 <> 0 
 t.ETRIME66 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','',''),t.ETRIME66)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 29 series, t.ETRIME70 etl, t.ETRIME70 total from ETDSALE_SFEB2 t where t.ETRIME70 is not null and  
--t.ETRIME71 <> 0 
 t.ETRIME70 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','',''),t.ETRIME70)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 30 series, t.ETRIME69 etl, t.ETRIME69 total from ETDSALE_SFEB2 t where t.ETRIME69 is not null and  
--t.ETRIME71 <> 0 
 t.ETRIME69 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','',''),t.ETRIME69)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 31 series, t.ETRIME68 etl, t.ETRIME68 total from ETDSALE_SFEB2 t where t.ETRIME68 is not null and  
--t.ETRIME71 <> 0 
 t.ETRIME68 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','',''),t.ETRIME68)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

union all

select 32 series, t.HJYTEEB39 etl, t.HJYTEEB39 total from ETDSALE_SFEB2 t where t.HJYTEEB39 is not null and  
--t.ETRIME71 <> 0 
 t.HJYTEEB39 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','76'),t.HJYTEEB39)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

union all

select 34 series, t.etleb41 etl, t.etleb41 total from ETDSALE_SFEB2 t where t.etleb41 is not null and 
--t.qcje <> 0 
t.etleb41 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','',''),t.etleb41)
and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
union all
select 35 series, t.HJJMEB35 etl, t.HJJMEB35 total from ETDSALE_SFEB2 t where t.HJJMEB35 is not null and
--t.ETRIME71 <> 0 
 t.HJJMEB35 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','78'),t.HJJMEB35)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
union all

select 36 series, t.HJJMEB37etl, t.HJJMEB37etl total from ETDSALE_SFEB2 t where t.HJJMEB37etl is not null and  
--t.ETRIME71 <> 0 
 t.HJJMEB37etl = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','78'),t.HJJMEB37etl)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
union all
select 36 series, t.HJJMEB38 etl, t.HJJMEB38 total from ETDSALE_SFEB2 t where t.HJJMEB38 is not null and  
--t.ETRIME71 <> 0 
 t.HJJMEB38 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','78'),t.HJJMEB38)

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2) union all

select 37 series,t.HJJMEB39 etl, t.HJJMEB39 total from ETDSALE_SFEB2 t where t.HJJMEB39 is not null and  
--t.ETRIME71 <> 0 
 t.HJJMEB39 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','78'),t.HJJMEB39)


and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
union

select 38 series,t.hedSB_EEB29 etl, t.hedSB_EEB29 total from ETDSALE_SFEB2 t where t.hedSB_EEB29 is not null and  
--t.ETRIME71 <> 0 
 t.hedSB_EEB29 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','82'),t.hedSB_EEB29)


and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)

union all

select 39 series, t.hedSB_EEB30 etl, t.hedSB_EEB30 total from ETDSALE_SFEB2 t where t.hedSB_EEB30 is not null and  
--t.ETRIME71 <> 0 
 t.hedSB_EEB30 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','82'),t.hedSB_EEB30)


and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
union all

select 40 series,  
( t.Other_Taxbackgroun
 + ifnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'dp','65','2'),0.00)) etl, t.Other_Taxbackgroun total from ETDSALE_SFEB2 t where t.Other_Taxbackgroun is not null and t.Other_Taxbackgroun <> 0 and t.Other_Taxbackgroun = ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'dp','','')

and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)
union all

select 41 series, t.ETRIME80 etl, t.ETRIME80 total from ETDSALE_SFEB2 t where t.ETRIME80 is not null and  
--t.ETRIME71 <> 0 
 t.ETRIME80 = isnull(ETRIMP.dbo.FN_GetLastTaxByRZProportion(yr_num,mo_num,'','','82'),t.ETRIME80)
and t.yr_num = right('{0}',4)
 and t.mo_num = left('{0}',2)


) t left join (
select '1' skssxz from dual
union all
select '2' skssxz from dual
union all
select '3' skssxz from dual
union all
select '4' skssxz from dual
union all
select '5' skssxz from dual
union all
select '6' skssxz from dual

union all
select '8' skssxz from dual
union all
select '9' skssxz from dual
union all
select '10' skssxz from dual
union all
select '11' skssxz from dual
union all
select '12' skssxz from dual
union all
select '13' skssxz from dual
union all
select '18' skssxz from dual
union all
select '21' skssxz from dual
union all
select '31' skssxz from dual
union all
select '32' skssxz from dual
union all
select '34' skssxz from dual
union all
select '35' skssxz from dual
union all
select '36' skssxz from dual
union all
select '37' skssxz from dual
union all
select '41' skssxz from dual
union all
select '26' skssxz from dual
union all
select '40' skssxz from dual
union all
select '42' skssxz from dual
union all
select '43' skssxz from dual
union all
select '44' skssxz from dual
union all
select '45' skssxz from dual
union all
select '50' skssxz from dual
union all
select '51' skssxz from dual

union all
select '60' skssxz from dual
union all
select '99' skssxz from dual
union all
select '49' skssxz from dual
union all
select '100' skssxz from dual


) s1 on s1.skssxz = t.series ) s2
left join 
(select count(bb.yhxx_zfy) zxdy ,bb.DZSWJ_JG_DL_DM_AM_P9 ,bb.SKSSXZ_DM_AM_P5 FROM dm_amix.kfxx bb
left join 
(select cc.DZSWJ_JG_DL_DM_AM_P9 dljgdm, cc.SKSSXZ_DM_AM_P5 skssdldm, count(1) ljzs from dm_amix.kfxx cc 
where yhxx_zfbz_jl = 'Y' and cc.SJLY_DM_AM_P7 <>'YJK' and cc.DZSWJ_JG_DL_DM_AM_P9 = '10383266 ' 
and FWBM_DM_AM_P0 <> 'SD' and YHXX_YXBZ = '0' and JSRQ <> '' and FWBM_DM_AM_P0 <> 'JD' and YHXX_SD_BZ = '0' 
and YHXX_ZFRJZT_GSY < 10 and left(cc.YHXX_ZFRHGD_GSY,6) < left(cc.YHXX_ZFRJZT_GSY,6) and ((cc.YHXX_ZFRJZT_GSY = '' and cc.YHXX_ZFRHGD_GSY <> '') 
or (FWBM_DM_AM_P0 = 'BC' and YHXX_DJZÇ_ZT_DL_DM_AM_P1 = '01')) and yhxx_zfrhgd_gsy <> '' group by cc.DZSWJ_JG_DL_DM_AM_P9,cc.SKSSXZ_DM_AM_P5) dd
 on dd.dljgdm = bb.DZSWJ_JG_DL_DM_AM_P9 and dd.skssdldm = bb.SKSSXZ_DM_AM_P5
where bb.yhxx_zfbz_jl = 'Y' and bb.SJLY_DM_AM_P7 <>'YJK' and bb.DZSWJ_JG_DL_DM_AM_P9 = '10383266'
and bb.FWBM_DM_AM_P0 <> 'SD' and bb.YHXX_YXBZ = '0' and bb.JSRQ <> '' and bb.FWBM_DM_AM_P0 <> 'JD' and bb.YHXX_SD_BZ = '0' 
and bb.YHXX_ZFRJZT_GSY < 10 and ((bb.YHXX_ZFRJZT_GSY = '' and bb.YHXX_ZFRHGD_GSY <> '') or 
(bb.FWBM_DM_AM_P0 = 'BC' and bb.YHXX_DJZÇ_ZT_DL_DM_AM_P1 = '01')) group by bb.DZSWJ_JG_DL_DM_AM_P9,bb.SKSSXZ_DM_AM_P5
*/

select t.DZSWJ_JG_DL_DM_AM_P9 as DZSWJ_JG_DL_DM_AM_P9, max(t.SKSSXZ_DM_AM_P5) as SKSSXZ_DM_AM_P5,COUNT(1) zxdy from dm_amix.kfxx t where t.qxdm='1013' 
and t.djzclxdm in('110','120','130','140','151','159','160','170','171','172','173','174','175','176','240','270','900') 
and t.zfjgdm='1013' 
and t.DZSWJ_JG_DL_DM_AM_P9 = '53982617'
and t.skssxz <>'' and t.yhxx_zfrhgd_gsy is not NULL
group by t.DZSWJ_JG_DL_DM_AM_P9) s3
on s2.skssxz = s3.SKSSXZ_DM_AM_P5 

";
            // The period is spliced into every {0} through string.Format, so each branch reads
            // year as the last four characters and month as the first two. For "062023" that gives
            // year "2023" and month "06". Doubling single quotes first keeps the value inside its
            // SQL literals. Any literal brace added to this SQL would have to be written as {{ or
            // }}, or Format would throw.
            return dataOperate.Query(string.Format(sql, (sb_ym ?? string.Empty).Replace("'", "''")));

        }

        /// <summary>
        /// The decimal parameters are fallbacks, returned unchanged when no row matches the period.
        /// Only the first matching row is read.
        /// </summary>
        public Dictionary<string,decimal> GetTshzbShowCol(string sb_ym,decimal dzqq_amt,decimal ytse,decimal syqmldse,decimal mdtse,decimal bddkce)
        {
            // The dictionary is filled only after the query, so it holds either the values from
            // the database or the fallbacks passed in.
            Dictionary<string, decimal> data = new Dictionary<string,decimal>();
            // This query matches YR_NUM+MO_NUM, so sb_ym must be year followed by month here, for
            // example "202306". Get_ss_ytse_lj reads its period the other way round.
            sb_ym = (sb_ym ?? string.Empty).Replace("'", "''");
            // Four columns go through dbo.FN_Format, but DELAYTAX is read as stored. Every value
            // is converted back with ToString and then CommonFunctions.ToDecimal.
            string sql = string.Format(@" select dbo.FN_Format(DZQQ_AMT_ALL) DZQQ_AMT_ALL,
                                                 dbo.FN_Format(YTSE) YTSE ,
                                                 dbo.FN_Format(YSTSE) YSTSE ,
                                                 dbo.FN_Format(SYSE) SYSE,
                                                 DELAYTAX DELAYTAX  from ETDSALE_SFEB2 where YR_NUM+MO_NUM='{0}'", sb_ym);
            // Every needed value is copied into a local decimal inside the using block. The
            // DataSet is disposed when the block ends and is not touched afterwards.
            using (DataSet DS = dataOperate.Query(sql))
            {
                // These checks cover a null DataSet, a DataSet with no table, and an empty table.
                // In each case all five fallbacks are kept.
                if (DS != null && DS.Tables.Count > 0 && DS.Tables[0].Rows.Count > 0)
                {
                    // Only Rows[0] is read; any further rows for the same period are ignored.
                    dzqq_amt = ETRIMP_Common.CommonFunctions.ToDecimal(DS.Tables[0].Rows[0]["DZQQ_AMT_ALL"].ToString());
                    // The names cross over here. ytse takes the YSTSE column and mdtse takes the
                    // YTSE column, and the keys added below follow the columns.
                    ytse = ETRIMP_Common.CommonFunctions.ToDecimal(DS.Tables[0].Rows[0]["YSTSE"].ToString());
                    mdtse = ETRIMP_Common.CommonFunctions.ToDecimal(DS.Tables[0].Rows[0]["YTSE"].ToString());
                    // sye is used only to derive SYQMLDSE and is not itself returned.
                    decimal sye = ETRIMP_Common.CommonFunctions.ToDecimal(DS.Tables[0].Rows[0]["SYSE"].ToString());
                    // SYQMLDSE is only overwritten when SYSE exceeds YTSE. For example, SYSE 500
                    // and YTSE 300 give 200. Otherwise the caller's syqmldse is kept, so a caller
                    // wanting 0 must pass 0.
                    if(sye>mdtse)
                    {
                        // Equal values, such as SYSE 300 and YTSE 300, do not pass the test, so
                        // the caller's syqmldse stays.
                        syqmldse = sye - mdtse;
                    }
                    // When a row exists, DELAYTAX always replaces the bddkce fallback, unlike
                    // SYQMLDSE, which is replaced only under the condition above.
                    bddkce = ETRIMP_Common.CommonFunctions.ToDecimal(DS.Tables[0].Rows[0]["DELAYTAX"].ToString());
                }
            }
            // Each key is added exactly once to a fresh dictionary, so Add cannot hit a duplicate.
            data.Add("DZQQ_AMT_ALL", dzqq_amt);
            data.Add("YSTSE", ytse);
            data.Add("SYQMLDSE", syqmldse);
            data.Add("YTSE", mdtse);
            data.Add("DELAYTAX", bddkce);
            // The dictionary always holds the same five keys, found row or not, so callers can
            // index it without checking for keys.
            return data;
        }

        /// <summary>
        /// When ishz is true, reads QS_DQNSB by year||month. Otherwise it reads QS_BDQNSB, matching
        /// the first six characters of sb_lcsjstr. On any failure the error is logged and null is
        /// returned, so callers must test for null rather than an empty set.
        /// </summary>
        public DataSet GetDqNsbInfo(string sbym, bool ishz)
        {
            try
            {
                // The escaping sits inside the try, so an exception from here on is logged and
                // returned as null.
                sbym = (sbym ?? string.Empty).Replace("'", "''");
                string selectSql = string.Empty;
                if (ishz)
                {
                    // The || operator joins the two columns as text. If yr_num holds "2023" and
                    // mo_num holds "06", only sbym "202306" matches.
                    selectSql = string.Format(@"select * from QS_DQNSB where yr_num||mo_num = '{0}'", sbym);
                }
                else
                {
                    // substr(...,1,6) only matches when sb_lcsjstr begins with the same
                    // six-character period that sbym holds.
                    selectSql = string.Format(@"select * from QS_BDQNSB where substr(sb_lcsjstr,1,6) =  '{0}'",sbym);
                }
                // An exception from Query is caught below. A DataSet that comes back without error
                // is returned as it is, even if it has no rows.
                return dataOperate.Query(selectSql);

            }
            catch (Exception ex)
            {
                // The tag "GetDqNsbInfo" goes into the log entry so the failure can be traced to
                // this method.
                LogHelper.WriteExceptionLog(ex, "GetDqNsbInfo");
                return null;
            }
        }
        /// <summary>
        /// 申报表连续性校验
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <returns>DataTable</returns>
        public DataTable SelectSbContinuousCheck(string sb_ym)
        {
            // Any exception is logged and null is returned in place of a partial table.
            try
            {
                // The result table is built in memory with a fixed schema and filled only by the
                // CheckPeriodGaps calls below.
                DataTable dt_result = new DataTable();
                // Column lengths cap what can be stored. Setting a longer value in a row throws an
                // ArgumentException. JDSM has no limit.
                DataColumn db_hzsj = new DataColumn("HZSJ");//合作时间
                // A DataColumn built from a name alone holds strings, so MaxLength counts
                // characters.
                db_hzsj.MaxLength = 10;
                // BBBM is capped at six characters per value.
                DataColumn db_bbbm = new DataColumn("BBBM");//报表编码
                db_bbbm.MaxLength = 6;
                // FS is a string column capped at four characters, so the count it holds is stored
                // as text.
                DataColumn db_fs = new DataColumn("FS");//缺失份数
                db_fs.MaxLength = 4;
                // CSMC is capped at 80 characters.
                DataColumn db_csmc = new DataColumn("CSMC");//城市名称
                db_csmc.MaxLength = 80;
                // JDSM keeps the default MaxLength, so its values have no length cap.
                DataColumn db_jdsm = new DataColumn("JDSM");//缺失申报月

                // The columns are added in this order, so by index HZSJ is 0 and JDSM is 4.
                dt_result.Columns.Add(db_hzsj);
                dt_result.Columns.Add(db_bbbm);
                dt_result.Columns.Add(db_fs);
                dt_result.Columns.Add(db_csmc);
                dt_result.Columns.Add(db_jdsm);

                // The table is filled in call order, so rows for the land use tax come before rows
                // for the city maintenance tax. Each call adds rows for its own master table and
                // filter only.
                CheckPeriodGaps(ref dt_result, "W010101MASTER", "城镇土地使用税（年）", "SBLB='32'", sb_ym);
                // dt_result is passed by ref, so each call may replace the table. The method
                // returns whatever reference dt_result holds after both calls.
                CheckPeriodGaps(ref dt_result, "EDRCSJSSBMASTER", "城市维护建设税", "SBLB='29'", sb_ym);

                // A table is returned even when neither check added a row, so no rows means
                // nothing was added, not that the check failed.
                return dt_result;
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, goes to sLog before null is
                // returned.
                sLog(ex.ToString());
                return null;
            }
        }
    }


}
