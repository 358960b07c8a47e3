using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SyneTiaBizLogic
{
    /// <summary>
    /// 反馈读入 (ReadInFeedBackViewModel): code lists and table helpers, written from the view model's calls.
    /// </summary>
    public partial class CertificationCollectingBizLogic
    {
        /// <summary>按SQL查询实体集合</summary>
        public IList<T> QueryData<T>(string sql)
        {
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 代码表: code -> name (column MC) of the code table named, keyed by the column named
        /// (ZD_XZWJYJGL by WJZLDM: the feedback file kind -> the read-in table)
        /// </summary>
        public Dictionary<string, string> Get_NewbzdsDm_List(string table, string keyColumn)
        {
            var map = new Dictionary<string, string>();
            DataSet ds = dataOperate.QueryData("select [" + keyColumn + "], MC from [" + table + "]");
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                string key = r[0].ToString().Trim();
                if (key != string.Empty && !map.ContainsKey(key))
                    map.Add(key, r[1].ToString().Trim());
            }
            return map;
        }

        /// <summary>重复行去除 (rows equal in every column: the first is kept)</summary>
        public void TableDistinct(DataTable table)
        {
            var seen = new HashSet<string>();
            foreach (DataRow r in table.Rows.Cast<DataRow>().ToList())
            {
                if (!seen.Add(string.Join("\u0001", r.ItemArray.Select(v => v == null ? string.Empty : v.ToString()))))
                    table.Rows.Remove(r);
            }
        }

        /// <summary>人员NC: filled from the people list (PEOPLE_NC) by the person's name (people_name)</summary>
        public void Complete_People_NC(DataTable table, DataTable people)
        {
            if (!table.Columns.Contains("people_name") || !people.Columns.Contains("people_name") || !people.Columns.Contains("people_NC"))
                return;
            var map = people.Rows.Cast<DataRow>().GroupBy(r => r["people_name"].ToString()).ToDictionary(g => g.Key, g => g.First()["people_NC"]);
            foreach (DataRow r in table.Rows)
            {
                object nc;
                if (map.TryGetValue(r["people_name"].ToString(), out nc))
                    r["people_NC"] = nc;
            }
        }
    }
}
