/*
 * Builds SQL text by joining fixed fragments with EscapeSqlValue-processed arguments, then runs it
 * through the shared dataOperate object. One method deletes a report's rows, and four query
 * methods each sum a quantity per product code and add a constant 't' unit column. Check_Numeric
 * tests a decimal against the largest value that a precision caption such as "(16,2)" allows. The
 * methods share no state beyond dataOperate and can be called in any order.
 */
using System;
using System.Linq;
using System.Data;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 删除填报时产生的化肥数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int Del_tshz_fb(string sb_ym)
        {
            // Removes every row whose SBID matches sb_ym; the returned int is whatever
            // dataOperate.ExecuteSql reports.
            string sql = Convert.ToString("DELETE a FROM DataReport_TSHZ_FB AS a WHERE a.SBID" + "='" + EscapeSqlValue(sb_ym) + "';");
            return dataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// 获得填报时产生的化肥数据
        /// </summary>
        /// <returns></returns>
        public DataSet Get_tshz_fb(string sb_ym, string ss_year)
        {
            string sql = string.Empty;
            string[] strArray = new string[5];
            strArray[0] = Convert.ToString("SELECT a.作业代码,SUM(a.化肥施用量) AS 数量,'t' AS 单位 FROM DataReport_TSHZ_FB AS a WHERE a.SBID='");
            strArray[1] = EscapeSqlValue(sb_ym);
            // 作业类型 must equal the 单位名称 that SS_SYS_DW holds for an empty 市州 under 树形结构 '农业用品', and
            // the second argument, ss_year, is compared against 所在地区.
            strArray[2] = Convert.ToString("' AND a.作业类型=(SELECT 单位名称 FROM SS_SYS_DW WHERE 市州='' AND 树形结构='农业用品') AND a.所在地区='");
            strArray[3] = EscapeSqlValue(ss_year);
            strArray[4] = Convert.ToString("' GROUP BY a.作业代码 ORDER BY a.作业代码;");

            sql = Convert.ToString(string.Concat(strArray));

            return (DataSet)dataOperate.GetDataSet(sql);
        }

        /// <summary>
        /// 获得填报时产生的化肥数据
        /// </summary>
        /// <returns></returns>
        public DataSet Get_tshz_hwck1(string sb_ym, string ss_year)
        {
            string sql = string.Empty;
            string[] strArray = new string[5];
            // Each row is joined to v_tshz_base by 药名, and its 化肥混施量 is summed under the matched
            // 农业用品代码; rows whose name has no match drop out of the totals.
            strArray[0] = Convert.ToString("SELECT b.农业用品代码,SUM(a.化肥混施量) AS 数量,'t' AS 单位 FROM DataReport_TSHZ_HWCK1 AS a, v_tshz_base AS b WHERE a.SBID='");
            strArray[1] = EscapeSqlValue(sb_ym);
            strArray[2] = Convert.ToString("' AND a.药名=b.药名 AND a.所在地区='");
            strArray[3] = EscapeSqlValue(ss_year);
            strArray[4] = Convert.ToString("' GROUP BY b.农业用品代码 ORDER BY b.农业用品代码;");

            sql = Convert.ToString(string.Concat(strArray));

            return (DataSet)dataOperate.GetDataSet(sql);
        }

        /// <summary>
        /// 获得填报时产生的农药数据
        /// </summary>
        /// <returns></returns>
        public DataSet Get_tshz_hwck4(string sb_ym, string ss_year)
        {
            string sql = string.Empty;
            string[] strArray = new string[5];
            strArray[0] = Convert.ToString("SELECT d.农业用品代码,SUM(a.农药使用量) AS 数量,'t' AS 单位 FROM DataReport_TSHZ_HWCK4 AS a, v_tshz_base AS b, v_tshz_base AS c, v_tshz_base AS d WHERE a.SBID='");
            strArray[1] = EscapeSqlValue(sb_ym);
            // Aliases b and c only filter: a row counts when its 作物名称 appears in v_tshz_base with
            // a 上层代码 that is itself a 代码 there, while d supplies the grouping code through 药名.
            strArray[2] = Convert.ToString("' AND a.药名=d.药名 AND a.作物名称=b.药名 AND b.上层代码 = c.代码 AND a.所在地区='");
            strArray[3] = EscapeSqlValue(ss_year);
            strArray[4] = Convert.ToString("' GROUP BY d.农业用品代码 ORDER BY d.农业用品代码;");

            sql = Convert.ToString(string.Concat(strArray));

            return (DataSet)dataOperate.GetDataSet(sql);
        }

        /// <summary>
        /// 获得填报时产生的化肥数据
        /// </summary>
        /// <returns></returns>
        public DataSet Get_tshz_jljg(string sb_ym, string ss_year)
        {
            string sql = string.Empty;
            string[] strArray = new string[9];
            // The inner query has two UNION ALL branches. This first branch takes only names
            // containing 复合 or 配置 and looks up their 代码 in v_tshz_base. flag becomes 1 when the
            // distinct 品目代码 subquery, matched on the last character of MarketTime, is not null.
            strArray[0] = Convert.ToString("SELECT c.农业用品代码 AS 农业用品代码, SUM(a.数量) AS 数量,'t' AS 单位 FROM (SELECT (CASE WHEN ((select distinct(品目代码) from DataReport_CZXXHZ_CZDJ where 品目代码 like right(s.MarketTime,1) + '%%%') IS NOT NULL) THEN 1 ELSE 0 END) AS flag, (SELECT 代码 FROM v_tshz_base WHERE 名称=s.化肥名称 AND 修改日期>='1890-01-01' AND 修改日期<='9999-12-31') AS 代码,s.化肥实施量 AS 数量 FROM [DataReport_XNCB_SPJGJJLDJ_xxtj] AS s WHERE s.SBID(保证是数字)='");
            strArray[1] = EscapeSqlValue(sb_ym);
            strArray[2] = Convert.ToString("' AND s.地区='");
            strArray[3] = EscapeSqlValue(ss_year);
            // The second branch takes every row for the same SBID and 地区 with the fixed code
            // '21302', so sb_ym and ss_year are each escaped and inserted twice.
            strArray[4] = Convert.ToString("' AND (s.化肥名称 LIKE '%复合%' OR s.化肥名称 LIKE '%配置%') UNION ALL SELECT (CASE WHEN ((select distinct(品目代码) from DataReport_CZXXHZ_CZDJ where 品目代码 like right(s.MarketTime,1) + '%%%') IS NOT NULL) THEN 1 ELSE 0 END) AS flag,'21302' AS 代码,s.化肥实施量 AS 数量 FROM [DataReport_XNCB_SPJGJJLDJ_xxtj] AS s WHERE s.SBID(保证是数字)='");
            strArray[5] = EscapeSqlValue(sb_ym);
            strArray[6] = Convert.ToString("' AND s.地区='");
            strArray[7] = EscapeSqlValue(ss_year);
            // Only rows with a nonzero 数量 and flag 1 are summed, grouped by c.农业用品代码.
            strArray[8] = Convert.ToString("' ) AS a, V_TSHZ_BASE_HF AS b, V_TSHZ_BASE_HF AS c WHERE a.化肥名称=b.级别名称 AND 分类='0' AND a.化肥含量=b.化肥含量 AND ((a.化肥含量!=0) OR (a.化肥含量 IS NULL) OR (a.化肥含量='')) AND a.化肥类型=b.地区 AND a.数量!=0 AND a.flag=1 GROUP BY c.农业用品代码 ORDER BY c.农业用品代码");

            sql = Convert.ToString(string.Concat(strArray));

            return (DataSet)dataOperate.GetDataSet(sql);
        }

        /// <summary>
        /// 验证数字是否不超过指定精度允许的最大值
        /// </summary>
        /// <param name="numeric"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public bool Check_Numeric(decimal numeric, string caption = "(16,2)")
        {
            int num = 0, value = 0;
            // Takes the text between '(' and the last character, which is assumed to be ')': for
            // "(16,2)" the start is 1 and the length is 6-0-2=4, giving "16,2".
            string text = caption.Substring(caption.IndexOf("(") + 1, caption.Length - caption.IndexOf("(") - 2);
            string num_string = "";
            string[] num_array = null;

            num_array = text.Split(',');
            // One part sets only the total width with no decimals, two parts set width and scale,
            // and more parts fall back to 15,2. A non-numeric part makes Convert.ToInt32 throw.
            if (num_array != null && num_array.Length == 1)
            {
                num = Convert.ToInt32(num_array[0]);
            }
            else if (num_array != null && num_array.Length == 2)
            {
                num = Convert.ToInt32(num_array[0]);
                value = Convert.ToInt32(num_array[1]);
            }
            else
            {
                num = 15;
                value = 2;
            }

            if (value == 0)
            {
                // With no scale, as in "(5)", the limit becomes "99999".
                num_string = num_string.PadRight(num, '9');
            }
            else
            {
                // The string's length, including the point, equals num: for 16 and 2 this gives 13
                // nines, a '.', then 2 nines, so the limit is 9999999999999.99.
                num_string = num_string.PadRight(num - value - 1, '9');
                num_string = num_string.PadRight(num_string.Length + 1, '.');
                num_string = num_string.PadRight(num, '9');
            }

            // Only the upper bound is tested; a value equal to the limit passes.
            if (numeric > Convert.ToDecimal(num_string))
            {
                return false;
            }

            return true;
        }


    }
}
