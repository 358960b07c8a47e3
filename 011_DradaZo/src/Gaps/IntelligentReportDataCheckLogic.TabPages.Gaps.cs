// CheckPeriodGaps, which IntelligentReportDataCheckLogic.TabPages (SelectSbContinuousCheck, the continuity check of the
// tax returns) calls but which stands in no piece; written from its call: for the master table of one tax (rows
// filtered by the caller's condition), the months of sb_ym's year up to sb_ym that have no return add one row to the
// result (HZSJ the period checked, BBBM the SBLB code of the condition, FS the number of missing returns, CSMC the
// tax's name, JDSM the missing months). The period column is sb_ym, as in the other return tables .TabPages reads.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        private void CheckPeriodGaps(ref DataTable dt_result, string masterTable, string taxName, string condition, string sb_ym)
        {
            if (string.IsNullOrEmpty(sb_ym) || sb_ym.Length < 6) return;
            string year = sb_ym.Substring(0, 4);
            int lastMonth = int.Parse(sb_ym.Substring(4, 2));
            string sql = string.Format("select distinct sb_ym from {0} where {1} and sb_ym >= '{2}01' and sb_ym <= '{3}'",
                masterTable, condition, year, sb_ym.Replace("'", "''"));
            HashSet<string> declared = new HashSet<string>();
            DataSet ds = dataOperate.Query(sql);
            if (ds != null && ds.Tables.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows) declared.Add(Convert.ToString(row[0]));
            }
            List<string> missing = new List<string>();
            for (int month = 1; month <= lastMonth; month++)
            {
                string period = year + month.ToString("00");
                if (!declared.Contains(period)) missing.Add(period);
            }
            if (missing.Count == 0) return;
            DataRow gap = dt_result.NewRow();
            gap["HZSJ"] = sb_ym;
            gap["BBBM"] = Regex.Match(condition, @"'([^']*)'").Groups[1].Value;
            gap["FS"] = missing.Count.ToString();
            gap["CSMC"] = taxName;
            gap["JDSM"] = string.Join(",", missing);
            dt_result.Rows.Add(gap);
        }
    }
}
