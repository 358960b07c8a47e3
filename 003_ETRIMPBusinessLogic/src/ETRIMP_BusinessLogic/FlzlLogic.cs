// FlzlLogic (附列资料 records, table flzl_info) is named by 005 (UpLoadFileViewModel, AttachedInformationViewModel), 014,
// 029 (the declaration screen) and 042 (DeclarationProgressBizLogic) but stands nowhere in the repository; every caller
// names it through ETRIMP_BusinessLogic. Written from those callers (it stood in 042 as OnlineDeclarationAppAppBizLogic.FlzlLogic,
// which 005 cannot see: 042 builds on 005). Where-clauses are handed as text by the callers (values quoted and escaped there).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Entities;
using Entities.YCSBEntities;
using EvmeBex;

namespace ETRIMP_BusinessLogic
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
        private readonly DataOperate dataOperate = new EvmeBex.DataOperate();

        /// <summary>附列资料 of a declaration (empty arguments match any value)</summary>
        private DataRow[] FlzlRows(string sb_ym, string sb_pc, string slzl_code, string sb_id)
        {
            List<Tuple<string, QueryCondition, object>> condition = new List<Tuple<string, QueryCondition, object>>();
            foreach (KeyValuePair<string, string> c in new Dictionary<string, string> { { "sb_ym", sb_ym }, { "sb_pc", sb_pc }, { "slzl_code", slzl_code }, { "sb_id", sb_id } })
            {
                if (!string.IsNullOrEmpty(c.Value))
                {
                    condition.Add(Tuple.Create(c.Key, QueryCondition.等于, (object)c.Value));
                }
            }
            return dataOperate.Query("flzl_info", condition.ToArray()).Tables[0].Select();
        }

        /// <summary>受理资料代码 of the data table (flzl_info.tabname)</summary>
        public string FlzlGetSlzlCode(string tabName)
        {
            DataRow row = dataOperate.Query("flzl_info", new[] { Tuple.Create("tabname", QueryCondition.等于, (object)tabName) }).Tables[0].Select().FirstOrDefault();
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

        private static string Where(string where)
        {
            string w = (where ?? string.Empty).Trim();
            if (w.Length == 0)
                return string.Empty;
            return w.StartsWith("where", StringComparison.OrdinalIgnoreCase) ? " " + w : " where " + w;
        }

        /// <summary>删除附列资料的语句 (the where-clause as the caller writes it, with or without "where")</summary>
        public string FlzlDeleteSql(string where)
        {
            return "delete from flzl_info" + Where(where) + ";";
        }

        /// <summary>修改附列资料的语句: set-clause and where-clause as the caller writes them</summary>
        public string FlzlUpdateSql(string set, string where)
        {
            return "update flzl_info set " + set + Where(where) + ";";
        }

        /// <summary>修改附列资料的语句: column -> value (quotes doubled)</summary>
        public string FlzlUpdateSqlDic(Dictionary<string, string> values, string where)
        {
            string set = string.Join(", ", values.Select(v => v.Key + " = '" + (v.Value ?? string.Empty).Replace("'", "''") + "'"));
            return FlzlUpdateSql(set, where);
        }

        /// <summary>附列资料 matching the where-clause</summary>
        public List<flzl_info> FlzlGetByWhere(string where)
        {
            return dataOperate.QueryData<flzl_info>("select * from flzl_info" + Where(where)).ToList();
        }

        /// <summary>附列资料加密用的CA密码 stored where the CA check reads it (HL_KPS_P_CONFIG, 加密码)</summary>
        public void FlzlUpdateCapwd(string pwd)
        {
            dataOperate.Update("HL_KPS_P_CONFIG", new Dictionary<string, object> { { "crypt_ca_pwd", pwd } },
                Tuple.Create("config_id", QueryCondition.等于, (object)"101"), Tuple.Create("property", QueryCondition.等于, (object)"加密码"));
        }

        /// <summary>申报流程 of the declaration (Ycsb_ZSSB_Query, as 042 reads it; empty arguments match any)</summary>
        public List<YcsblshInfo> GetYcsb(string sb_ym, string sb_pc, string sb_id)
        {
            List<Tuple<string, QueryCondition, object>> condition = new List<Tuple<string, QueryCondition, object>>();
            if (!string.IsNullOrEmpty(sb_ym)) condition.Add(Tuple.Create("sb_ym", QueryCondition.等于, (object)sb_ym));
            if (!string.IsNullOrEmpty(sb_pc)) condition.Add(Tuple.Create("sb_pc", QueryCondition.等于, (object)sb_pc));
            if (!string.IsNullOrEmpty(sb_id)) condition.Add(Tuple.Create("zssb_id", QueryCondition.等于, (object)sb_id));
            return dataOperate.Query<YcsblshInfo>("Ycsb_ZSSB_Query", condition.ToArray()).ToList();
        }

        public bool ExecuteSqlBool(string sql)
        {
            return new DataOperationFunctions().ExecuteSqlListBool(new List<string> { sql });
        }

        public bool ExecuteSqlListBool(List<string> sqlList)
        {
            return new DataOperationFunctions().ExecuteSqlListBool(sqlList);
        }
    }
}
