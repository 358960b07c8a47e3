// Members the produce check page (034 ProduceAutotrophyViewModel pieces) calls on this logic and no piece declares.
using System;
using System.Data;

namespace DradaZo
{
    public partial class IntelligentReportDataCheckLogic
    {
        /// <summary>
        /// 一致性比例 of one business-flow field (the fields CheckYWLX checks): the share of the rows of the table
        /// CheckMultikzlxCount reads (TABLENAME) in which the field holds a value, as "95.50%"; "100%" when the
        /// table has no rows. The field name comes from the check's own list, not from input.
        /// </summary>
        public string CheckYWLXValue(string ywlx)
        {
            if (string.IsNullOrEmpty(ywlx))
                return "100%";
            string sql = "SELECT COUNT(*) AS TOTAL, SUM(CASE WHEN IFNULL(" + ywlx + ",'')<>'' THEN 1 ELSE 0 END) AS FILLED FROM TABLENAME";
            try
            {
                DataSet ds = dataOperate.Query(sql);
                if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                    return "100%";
                decimal total = Convert.ToDecimal(ds.Tables[0].Rows[0]["TOTAL"] == DBNull.Value ? 0 : ds.Tables[0].Rows[0]["TOTAL"]);
                decimal filled = Convert.ToDecimal(ds.Tables[0].Rows[0]["FILLED"] == DBNull.Value ? 0 : ds.Tables[0].Rows[0]["FILLED"]);
                if (total == 0)
                    return "100%";
                return Math.Round(filled * 100 / total, 2).ToString("0.##") + "%";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return "0%";
            }
        }
    }
}
