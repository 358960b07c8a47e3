/*
 * Counts rows of the itc_qksm_bn_sp_zfsqb table for one sb_ym and sb_pc pair, each method building
 * its own SQL text and running it through dataOperate. Every filter value is embedded as a literal
 * by QuoteSqlValue rather than passed as a parameter. CountCksb and CountBnsb share a flag: when
 * isWzf is true they keep only rows whose rzjg is one of two listed values, otherwise they append
 * a filter from GetResourceString(633408). Each method returns 0 when the query yields null.
 */
using EvmeBex;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {

        /// <summary>
        /// 统计请款数量
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int CountQksm(string sb_ym, string sb_pc)
        {
            int count;
            try
            {
                DataSet dataSet = new DataSet();
                StringBuilder sql = new StringBuilder();
                sql.Append("select count(1) from itc_qksm_bn_sp_zfsqb where 1=1");
                sql.Append($" and sb_ym = {QuoteSqlValue(sb_ym)}");
                sql.Append($" and sb_pc = {QuoteSqlValue(sb_pc)}");
                sql.Append(" and (rzjg = '已入账' or rzjg = '未入账')");

                dataSet = dataOperate.GetDataSet(sql.ToString());
                // The first cell of the first row holds the count; any exception during the query
                // or this conversion makes the method return 0.
                count = Convert.ToInt32(dataSet.Tables[0].Rows[0][0]);
            }
            catch (Exception)
            {
                count = 0;
            }
            return count;
        }

        /// <summary>
        /// 统计参考申报数量
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int CountCksb(string sb_ym, string sb_pc, bool isWzf)
        {
            object result;
            int count;
            StringBuilder sql = new StringBuilder();
            // MAX over a per-row value: CK rows whose two usage fields both meet their thresholds
            // give kszj - skj; DCK, UFF, SFF or SDCK rows with gndyybzyl >= ycxyl give a
            // percentage rounded to 2 places, for example gndyybzyl 150 and ycxyl 100 give 50.00
            // for DCK and 150.00 for the others; all remaining rows give kszj - skj.
            sql.Append(@"SELECT 
max(case when
	(qksmlx = 'CK' AND bnngbz = '1' AND gndyybzyl >= ycxyl AND gndyybzblyl >= ycgdybzblyl) then
		(kszj - skj)
	else
	case when 
	(qksmlx in ('DCK','UFF','SFF','SDCK') and CAST(gndyybzyl AS decimal(19, 5)) >= CAST(ycxyl as decimal(19, 5))) then
		case when
			qksmlx = 'DCK' then
			round(cast(((CAST(gndyybzyl AS decimal(19, 5)) - CAST(ycxyl AS decimal(19, 5))) / (CAST(ycxyl AS decimal(19, 5))))* 100 as decimal(19, 5)), 2)
			else
			round(cast(((CAST(gndyybzyl AS decimal(19, 5))) / (CAST(ycxyl AS decimal(19, 5))))* 100 as decimal(19, 5)), 2)
		end
		else(kszj - skj)
	end
end) as '参考申报数量'
FROM `itc_qksm_bn_sp_zfsqb` where 1=1");
            sql.Append($" and sb_ym = {QuoteSqlValue(sb_ym)} ");
            sql.Append($" and sb_pc = {QuoteSqlValue(sb_pc)} ");
            if (isWzf)
            {
                sql.Append(" and (rzjg = '已入账' or rzjg = '未入账')");
            }
            else
            {
                sql.Append(GetResourceString(633408));
            }

            result = dataOperate.GetSingleResult(sql.ToString());
            if (result != null)
            {
                // Convert.ToInt32 on a decimal rounds half to even, so 50.50 becomes 50 and 51.50
                // becomes 52.
                count = Convert.ToInt32(Convert.ToDecimal(result, CultureInfo.InvariantCulture));
            }
            else
            {
                count = 0;
            }

            return count;
        }

        /// <summary>
        /// 统计不纳税数量
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int CountBnsb(string sb_ym, string sb_pc, bool isWzf)
        {
            int count;
            StringBuilder sql = new StringBuilder();
            sql.Append("select count(1) from itc_qksm_bn_sp_zfsqb where 1 = 1");
            // A row counts when bnngbz is '0', or when a CK, UFF, SFF, SDCK or DCK row with bnngbz
            // '1' is below threshold (CK also by ratio) and its gndyybzyl is 0; every other row
            // yields NULL here, which never equals 0.
            sql.Append(@" and (bnngbz = '0' or ((CASE
WHEN (qksmlx = 'CK' AND bnngbz = '1') THEN
(CASE 
WHEN gndyybzyl < ycxyl or gndyybzblyl < ycgdybzblyl THEN
gndyybzyl
END) 
ELSE
(case 
WHEN (qksmlx = 'UFF' AND bnngbz = '1') THEN
(CASE
WHEN gndyybzyl < ycxyl THEN
gndyybzyl
END)
ELSE
(CASE
WHEN (qksmlx = 'SFF' AND bnngbz = '1') THEN
(CASE
WHEN gndyybzyl < ycxyl THEN
gndyybzyl
END)
ELSE
(CASE
WHEN (qksmlx = 'SDCK' AND bnngbz = '1') THEN
(CASE
WHEN gndyybzyl < ycxyl THEN
gndyybzyl
END)
ELSE
(CASE
WHEN (qksmlx = 'DCK' AND bnngbz = '1') THEN
(CASE
WHEN gndyybzyl < ycxyl THEN
gndyybzyl
END)
END)
END)
END)
END)
END) = 0))");
            sql.Append($" and sb_ym = {QuoteSqlValue(sb_ym)} ");
            sql.Append($" and sb_pc = {QuoteSqlValue(sb_pc)} ");
            if (isWzf)
            {
                sql.Append(" and (rzjg = '已入账' or rzjg = '未入账')");
            }
            else
            {
                sql.Append(GetResourceString(633408));
            }
            var result = dataOperate.GetSingleResult(sql.ToString());
            if (result != null)
            {
                count = Convert.ToInt32(result.ToString());
            }
            else
            {
                count = 0;
            }

            return count;
        }



        /// <summary>
        /// 统计请款未录入数
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int CountQksmNotEnter(string sb_ym, string sb_pc, string ldlp_no)
        {
            int count;
            StringBuilder sql = new StringBuilder();
            sql.Append("select count(1) from itc_qksm_bn_sp_zfsqb where 1 = 1");
            sql.Append($" and sb_ym = {QuoteSqlValue(sb_ym)} ");
            sql.Append($" and sb_pc = {QuoteSqlValue(sb_pc)} ");
            // SQL <> is never true against NULL, so rows whose ldlp_no is NULL are not counted.
            sql.Append($" and ldlp_no <> {QuoteSqlValue(ldlp_no)}");

            var result = dataOperate.GetSingleResult(sql.ToString());
            if (result != null)
            {
                count = Convert.ToInt32(result.ToString());
            }
            else
            {
                count = 0;
            }

            return count;
        }

        private static string QuoteSqlValue(string value)
        {
            // Null becomes an empty quoted string; backslashes are doubled before quotes so the
            // added escapes are not escaped again, e.g. a'b becomes 'a''b'.
            return "'" + (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''") + "'";
        }
    }
}
