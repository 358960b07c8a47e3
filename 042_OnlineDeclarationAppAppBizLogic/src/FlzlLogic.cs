// FlzlLogic (附列资料 records, table flzl_info) is named by 042 (also 005, 014, 029) but stands nowhere
// in the repository; written from 042's caller: FlzlInsertSql only.
using System.Collections.Generic;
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
    }
}
