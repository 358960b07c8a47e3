// FlzlLogic (附列资料 records, table flzl_info) is named by 042 (also 005, 014, 029) but stands nowhere
// in the repository; written from its callers: FlzlInsertSql (042), and the declaration screen's (029)
// checks FlzlGetSlzlCode / FlzlBbflagSelect / FlzlIsHaveNoJqflag over flzl_info.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Entities;

namespace OnlineDeclarationAppAppBizLogic
{
    /// <summary>
    /// 附列资料
    /// </summary>
    public class FlzlLogic
    {
        /// <summary>
        /// Insert statements for the given records (one per record, each ending in ';'); the columns
        /// are the record's text members that hold a value.
        /// </summary>
        public string FlzlInsertSql(List<flzl_info> list)
        {
            StringBuilder sql = new StringBuilder();
            if (list == null)
            {
                return string.Empty;
            }
            PropertyInfo[] props = typeof(flzl_info).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanRead).ToArray();
            foreach (flzl_info item in list)
            {
                List<string> cols = new List<string>();
                List<string> values = new List<string>();
                foreach (PropertyInfo p in props)
                {
                    string value = (string)p.GetValue(item, null);
                    if (value == null)
                    {
                        continue;
                    }
                    cols.Add(p.Name);
                    values.Add("'" + value.Replace("'", "''") + "'");
                }
                sql.Append("insert into flzl_info (" + string.Join(",", cols) + ") values (" + string.Join(",", values) + ");");
            }
            return sql.ToString();
        }
        private readonly EvmeBex.DataOperate dataOperate = new EvmeBex.DataOperate();

        /// <summary>附列资料 of a declaration (empty arguments match any value)</summary>
        private DataRow[] FlzlRows(string sb_ym, string sb_pc, string slzl_code, string sb_id)
        {
            List<Tuple<string, EvmeBex.QueryCondition, object>> condition = new List<Tuple<string, EvmeBex.QueryCondition, object>>();
            foreach (KeyValuePair<string, string> c in new Dictionary<string, string> { { "sb_ym", sb_ym }, { "sb_pc", sb_pc }, { "slzl_code", slzl_code }, { "sb_id", sb_id } })
            {
                if (!string.IsNullOrEmpty(c.Value))
                {
                    condition.Add(Tuple.Create(c.Key, EvmeBex.QueryCondition.等于, (object)c.Value));
                }
            }
            return dataOperate.Query("flzl_info", condition.ToArray()).Tables[0].Select();
        }

        /// <summary>受理资料代码 of the data table (flzl_info.tabname)</summary>
        public string FlzlGetSlzlCode(string tabName)
        {
            DataRow row = dataOperate.Query("flzl_info", new[] { Tuple.Create("tabname", EvmeBex.QueryCondition.等于, (object)tabName) }).Tables[0].Select().FirstOrDefault();
            return row == null ? string.Empty : row["slzl_code"].ToString();
        }

        /// <summary>附列资料 whose 币别标示 is set</summary>
        public int FlzlBbflagSelect(string sb_ym, string sb_pc, string slzl_code, string sb_id)
        {
            return FlzlRows(sb_ym, sb_pc, slzl_code, sb_id).Count(r => r["bb_flag"].ToString() == "1");
        }

        /// <summary>附列资料 not marked complete (jq_flag)</summary>
        public bool FlzlIsHaveNoJqflag(string sb_ym, string sb_pc, string slzl_code, string sb_id)
        {
            return FlzlRows(sb_ym, sb_pc, slzl_code, sb_id).Any(r => r["jq_flag"].ToString() != "1");
        }
    }
}
