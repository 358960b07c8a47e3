using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using EvmeBex;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the keyed SQL store of another edition that the notice create tab's Invoice()
    /// (InvoiceNotificationCreateViewModel.cs) calls. SQL texts are looked up by key in
    /// XmlFile\SqlMapping.xml (&lt;sql key="..."&gt;text&lt;/sql&gt;); a key without a text gives no result
    /// (null / an empty table). No SQL text is held here. SqlKey's keys are their own names.
    /// </summary>
    internal static class SqlKey
    {
        internal const string SecondLeveleBusiness1ZhongXiaoQi = "SecondLeveleBusiness1ZhongXiaoQi";
        internal const string SecondLeveleBusiness1GongMianBu = "SecondLeveleBusiness1GongMianBu";
        internal const string SecondLeveleBusiness1FanTiao = "SecondLeveleBusiness1FanTiao";
        internal const string SecondLeveleBusiness1ShangPing = "SecondLeveleBusiness1ShangPing";
    }

    internal static class SqlManager
    {
        /// <summary>the SQL text stored under the key, or null</summary>
        internal static string GetSql(string key)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XmlFile", "SqlMapping.xml");
            if (!File.Exists(path))
            {
                return null;
            }
            var node = XDocument.Load(path).Descendants("sql").FirstOrDefault(e => (string)e.Attribute("key") == key);
            return node == null || string.IsNullOrWhiteSpace(node.Value) ? null : node.Value;
        }

        internal static object GetObject(string key)
        {
            return GetObject(key, null);
        }

        /// <summary>the first value the keyed SQL returns (with the first row of values as its @column parameters), or null</summary>
        internal static object GetObject(string key, DataTable values)
        {
            var paras = new Dictionary<string, object>();
            if (values != null && values.Rows.Count > 0)
            {
                foreach (DataColumn c in values.Columns)
                {
                    paras[c.ColumnName] = values.Rows[0][c];
                }
            }
            DataTable table = new DalHelper.ETRIMP_DBHelper().ExecuteDataTable(key, paras, null).Data;
            return table.Rows.Count > 0 && table.Columns.Count > 0 ? table.Rows[0][0] : null;
        }
    }

    /// <summary>the row type of a filter query</summary>
    internal class ListTx
    {
    }

    /// <summary>the parameters a filter gives (column → value)</summary>
    internal class ListReturnResult
    {
        public Dictionary<string, object> SelectParas = new Dictionary<string, object>();
    }

    internal static class QueryBiz
    {
        /// <summary>the column/value pairs of a filter &lt;and&gt;&lt;equal col=".." value=".."/&gt;&lt;/and&gt;</summary>
        internal static ListReturnResult GetCollectionByPrams<T>(string filterXml)
        {
            var result = new ListReturnResult();
            foreach (var e in XElement.Parse(filterXml).DescendantsAndSelf("equal"))
            {
                result.SelectParas[(string)e.Attribute("col")] = (string)e.Attribute("value");
            }
            return result;
        }
    }
}

namespace DalHelper
{
    /// <summary>the result of a keyed query</summary>
    internal class DbResult
    {
        public DataTable Data = new DataTable();
    }

    /// <summary>
    /// Written for the build (the caller names it BELMETRA_DBHelper, pointed at the ETRIMP_ name): runs the SQL
    /// text stored under a key (LannoRel.ViewModel.SqlManager) on the program's database; @column placeholders
    /// take the given values as quoted literals.
    /// </summary>
    internal class ETRIMP_DBHelper
    {
        public DbResult ExecuteDataTable(string key, Dictionary<string, object> paras, string connectionName)
        {
            var result = new DbResult();
            string sql = LannoRel.ViewModel.SqlManager.GetSql(key);
            if (sql == null)
            {
                return result;
            }
            foreach (var p in paras.OrderByDescending(p => p.Key.Length))
            {
                sql = sql.Replace("@" + p.Key, "'" + Convert.ToString(p.Value).Replace("'", "''") + "'");
            }
            DataSet ds = new DataOperate().GetDataSet(sql);
            if (ds != null && ds.Tables.Count > 0)
            {
                result.Data = ds.Tables[0];
            }
            return result;
        }
    }
}
