/*
 * Rebuilds the summary row for one period. Existing rows for sb_ym are deleted, totals come from
 * calcu_tshzb and FillReportTotals, and one statement is assembled from resource-string fragments
 * and values, then executed through dataOperate. Only if that statement affects rows do
 * GenerateTshzFbData and BuildCheckReport run, in that order, with the same period and totals.
 * AppendColumnValues turns lists of resource ids into dictionary lookups, so the order of ids
 * passed fixes the order of values in the statement.
 */
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using ETRIMP_BusinessLogic;
using CylaVio;
namespace DradaZo
{
    /// <summary>
    /// 智能化报表数据校验
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// Returns true only when the insert affects rows and both follow-up steps finish. Any
        /// exception, including a missing dictionary key or an sb_ym shorter than four characters,
        /// is logged and gives false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool InsertHzbData(string sb_ym, bool isNoYbnsrZxgm)
        {
            bool ret = false;
            try
            {
                String sql = (string)FormatText(GetResourceString(392572), sb_ym);
                // Rows matching the period are counted first, so the delete only runs when there
                // is something to remove.
                int count = GetConditionalDataAmount(dataOperate, GetResourceString(24824), sql);
                if (count > 0)
                {
                    string deleteSql = (string)FormatText(GetResourceString(394234), sb_ym);
                    ExecuteSqlCommand(dataOperate, deleteSql);
                }
                // This maximum is read from a query that embeds sb_ym and is handed to calcu_tshzb
                // together with the start value below.
                string maxColumnValue = Get_MaxColumnValue(GetResourceString(290), GetResourceString(24824), (string)ConcatThree(GetResourceString(394320), sb_ym, GetResourceString(394344)));
                // The query uses both the full period and its first four characters, so "202403"
                // also contributes "2024".
                string[] startMonthSqlParts = new string[]
                {
                    GetResourceString(394390),
                    sb_ym,
                    GetResourceString(145970),
                    sb_ym.Substring(0, 4),
                    GetResourceString(394410)
                };
                string smkssb_ym = Get_MaxColumnValue(GetResourceString(290), GetResourceString(24824), (string)ConcatArray(startMonthSqlParts));
                Dictionary<string, decimal> totalValue = calcu_tshzb(sb_ym, maxColumnValue, false, true, smkssb_ym);
                Dictionary<string, decimal> sumValue = new Dictionary<string, decimal>();
                // sumValue starts empty and is filled here; it supplies the second block of values
                // appended after fragment 396766.
                FillReportTotals(sb_ym, sumValue, totalValue);

                StringBuilder sqlBuilder = new StringBuilder();
                sqlBuilder.Append(GetResourceString(394462));
                sqlBuilder.Append(GetResourceString(394490));
                sqlBuilder.Append(GetResourceString(394520));
                sqlBuilder.Append(GetResourceString(396300));
                // A new GUID is generated on every call and written, wrapped in fragments 1654 and
                // 30472, ahead of the period value.
                sqlBuilder.Append(ConcatValues(GetResourceString(1654), CreateGuid(), GetResourceString(30472)));
                sqlBuilder.Append(ConcatThree(GetResourceString(1654), sb_ym, GetResourceString(30472)));

                AppendColumnValues(sqlBuilder, totalValue, 396328, 396352, 72492, 396376, 396400, 47356, 396424, 49276, 180738);
                sqlBuilder.Append(ConcatTwo(GetTshzAdjustValue(GlobalSystemParam.CommonTshzCalEntiy), GetResourceString(55544)));
                // Derived value: total 49276 minus the adjust value plus total 396448, so 100, 20
                // and 5 give 85.
                sqlBuilder.Append(ConcatTwo(AddDecimal(SubtractDecimal(totalValue[GetResourceString(49276)], GetTshzAdjustValue(GlobalSystemParam.CommonTshzCalEntiy)), totalValue[GetResourceString(396448)]), GetResourceString(55544)));
                AppendColumnValues(sqlBuilder, totalValue, 396470, 272434, 396494, 272482, 272458, 47680, 47640, 272504, 272682, 272808, 396516, 396536, 48128, 47942, 47182, 47202, 181204);

                // Both branches append two values, so the value count stays the same whichever way
                // the flag is set.
                if (isNoYbnsrZxgm)
                {
                    sqlBuilder.Append(ConcatTwo(GetNoYbnsrZxgmValue(GlobalSystemParam.CommonTshzCalEntiy), GetResourceString(55544)));
                    sqlBuilder.Append(ConcatTwo(AddDecimal(SubtractDecimal(totalValue[GetResourceString(47202)], GetNoYbnsrZxgmValue(GlobalSystemParam.CommonTshzCalEntiy)), totalValue[GetResourceString(396556)]), GetResourceString(55544)));
                }
                else
                {
                    sqlBuilder.Append(ConcatTwo(0, GetResourceString(55544)));
                    sqlBuilder.Append(ConcatTwo(0, GetResourceString(55544)));
                }

                AppendColumnValues(sqlBuilder, totalValue, 47438, 396586, 396608, 68072, 47966, 47526, 28916, 48076);
                sqlBuilder.Append(ConcatTwo(GetTshzExtraValue(GlobalSystemParam.CommonTshzCalEntiy), GetResourceString(55544)));
                AppendColumnValues(sqlBuilder, totalValue, 47418, 396630, 396648, 47260, 396666, 396684, 47482, 396702, 396726, 396748);
                // This value is total 272458 minus total 396702.
                sqlBuilder.Append(ConcatTwo(SubtractDecimal(totalValue[GetResourceString(272458)], totalValue[GetResourceString(396702)]), GetResourceString(55544)));
                AppendColumnValues(sqlBuilder, totalValue, 272542, 272706, 272832);

                sqlBuilder.Append(GetResourceString(396766));
                AppendColumnValues(sqlBuilder, sumValue, 396854, 261582, 261632, 261682, 261732, 261782, 261832, 261882, 261932, 262082, 262142, 262196, 262244, 262292, 262342, 262392, 396878, 262442, 262486, 262576, 396900, 262664, 262714, 396922, 396944, 396964);
                sqlBuilder.Append(ConcatThree(GetResourceString(1654), GetTshzCalText(GlobalSystemParam.CommonTshzCalEntiy), GetResourceString(30472)));
                // The last sum is appended without the 55544 separator, and closing fragment 31164
                // follows it.
                sqlBuilder.Append(sumValue[GetResourceString(396982)]);
                sqlBuilder.Append(GetResourceString(31164));

                // If no rows are affected, ret stays false and nothing is logged.
                if (ExecuteSqlCommand(dataOperate, sqlBuilder.ToString()) > 0)
                {
                    GenerateTshzFbData(sb_ym, totalValue);
                    BuildCheckReport(sb_ym);
                    ret = true;
                }
            }
            catch (System.Exception ex)
            {
                YCSBConsole.WriteErrorLog(ex, "重点企业行业和规模大类汇总表(按企业注册类型)落库过程出现异常！");
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Each id is resolved to a key, looked up in values and appended with separator 55544. A
        /// key that is absent throws and ends InsertHzbData through its catch.
        /// </summary>
        private void AppendColumnValues(StringBuilder sqlBuilder, Dictionary<string, decimal> values, params int[] keyIds)
        {
            foreach (int keyId in keyIds)
            {
                sqlBuilder.Append(ConcatTwo(values[GetResourceString(keyId)], GetResourceString(55544)));
            }
        }
    }
}
