/*
 * Reads single values from a table through dataOperate.GetSingle and resets a processing status
 * flag on sy_dw_tzsc rows. The two readers build a scalar query, append any extra condition text,
 * and return an empty string instead of null. UpdateSyYm sets jlhxProcDataStatus to '0' for one
 * period, with the type argument choosing which extra row filter applies.
 */
using EvmeBex;
using System;
using System.Linq;
using System.Text;

namespace DradaZo
{
    /// <summary>
    /// 智能报告数据核查业务类
    /// </summary>
    public partial class IntelligentReportDataCheckLogic
    {
        public string Get_MaxColumnValue(string colName, string tabName, string args)
        {    
            // Converting to decimal makes Max compare numbers rather than text, so values '9' and
            // '10' give 10.
            string strSql = @"select Max(Convert(decimal," + colName + @")) as MaxValue from " + tabName;
            if (!string.IsNullOrEmpty(args)) strSql += " and " + args;
            object obj = dataOperate.GetSingle(strSql);
            string value;
            if (obj == null)
            {
                value = "";
            }
            else
            {
                value = obj.ToString();
            }

            return value;
        }

        public string Get_ColumnValue(string colName, string tabName, string args)
        {
            string strSql = @"select top 1 " + colName + @" from " + tabName;
            if (!string.IsNullOrEmpty(args)) strSql += " and " + args;
            object obj = dataOperate.GetSingle(strSql);
            string value;
            if (obj == null)
            {
                value = "";
            }
            else
            {
                value = obj.ToString();
            }

            return value;
        }

        public void UpdateSyYm(string sy_ym, string keyName = "", string keyValue = "", string type = "")
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append(@"update sy_dw_tzsc set ");
            sbSql.Append(@"jlhxProcDataStatus='0' ");
            // Doubling single quotes keeps sy_ym inside the literal, so 2021'01 is sent as
            // 2021''01.
            sbSql.Append(@" where sy_ym='" + (sy_ym ?? "").Replace("'", "''") + @"'");
            sbSql.Append(@" and toolName='工具1_end' and sy_sjkm='预算审批数据核查' ");
            // Type "jlhxProcDataStatus" limits the update to sy_nd='2021'; any other type adds a
            // group of three alternatives joined by or.
            if (type != "jlhxProcDataStatus")
            {
                sbSql.Append(@" and ");
                sbSql.Append(@"(");
                sbSql.Append(@"sy_dwqc='样本单位' or ");
                sbSql.Append(@"(");
                sbSql.Append(@"sy_nd='2021'");
                sbSql.Append(@" and 11部印发文件名='标准核查系统'");
                sbSql.Append(@")");
                sbSql.Append(@" or ");
                // The third alternative holds when at most 1000 matching mid_binzhengxx rows
                // exist.
                sbSql.Append(@"((SELECT COUNT(*) FROM mid_binzhengxx binzhengxx WHERE binzhengxx.xzqhdm = '000000'");
                sbSql.Append(@" AND binzhengxx.jgzzdm = '000000000')");
                sbSql.Append(@"<=1000");
                if (type == "jlhxResult")
                {
                    // For type "jlhxResult" the third alternative also requires the column named
                    // by keyName to equal keyValue, with its quotes doubled.
                    sbSql.Append(" and " + keyName + "='" + (keyValue ?? "").Replace("'", "''") + "'");
                }
                sbSql.Append(@")");
                sbSql.Append(@")");
            }
            else
            {
                sbSql.Append(@" and ");
                sbSql.Append(@"sy_nd='2021' ");
            }
            dataOperate.ExecuteSql(sbSql.ToString());
        }
    }
}
