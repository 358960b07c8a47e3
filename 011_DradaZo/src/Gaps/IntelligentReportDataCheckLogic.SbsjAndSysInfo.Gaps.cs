// Helpers IntelligentReportDataCheckLogic.SbsjAndSysInfo calls that stand nowhere in the repository (written
// from its calls: the period held for the declaration system, the where-clause lookup of a data
// set, and lower-casing of the column names the declaration system returns in upper case).
using System.Data;

namespace DradaZo
{
    /// <summary>Year and month of the declaration period in use (read when no YCSB message exists).</summary>
    internal static class SbrqStorgeClas
    {
        public static string SB_YEAR = string.Empty;
        public static string SB_MONTH = string.Empty;
    }

    internal static class QueryFormAssistanceClass
    {
        /// <summary>[0] the physical table of a data set, [1] its where clause: the data set is its own table, unfiltered.</summary>
        public static string[] GetPhysicalStorageTableName(string dsName)
        {
            return new string[] { dsName, string.Empty };
        }
    }

    internal static class DataTableHelper
    {
        /// <summary>Column names of the row's table in lower case (the row's values stay).</summary>
        public static void replaceColNamecase(DataRow row, string tabName)
        {
            TableColumnLower(row.Table);
        }

        public static void TableColumnLower(DataTable table)
        {
            foreach (DataColumn column in table.Columns)
                column.ColumnName = column.ColumnName.ToLower();
        }
    }
}
