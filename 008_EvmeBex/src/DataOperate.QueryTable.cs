using System.Data;

namespace EvmeBex
{
    public partial class DataOperate
    {
        /// <summary>The rows a query returns, as one table named tableName (empty when the query gives none).</summary>
        public DataTable QueryData(string tableName, string sql)
        {
            DataSet ds = QueryData(sql);
            DataTable table = ds != null && ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
            if (table.DataSet != null) table.DataSet.Tables.Remove(table);
            table.TableName = tableName ?? string.Empty;
            return table;
        }
    }
}
