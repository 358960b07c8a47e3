using System.Collections.Generic;
using System.Linq;
using EvmeBex;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The data helpers the produce check page's exchange-rate step (ViewModel/CheckData/ProduceAutotrophyViewModel.ExchangeRates)
    /// calls as CommonFunction.X; none stands in the repository under this name. Written from that caller over
    /// the local database (EvmeBex DataOperate).
    /// </summary>
    public static class CommonFunction
    {
        /// <summary>The rows of a table; when the caller hands its own statement, that statement's rows.</summary>
        public static List<T> SelectTableList<T>(string tableName, string sql = "")
        {
            string query = string.IsNullOrEmpty(sql) ? "select * from " + tableName : sql;
            IList<T> rows = new DataOperate().QueryData<T>(query);
            return rows == null ? new List<T>() : rows.ToList();
        }

        /// <summary>
        /// Every confirmed export-declaration line of the given declarations; the caller hands the numbers
        /// already quoted and comma-separated ('A','B').
        /// </summary>
        public static List<T> SelectCkbgdListAll<T>(string quotedBgdNos)
        {
            if (string.IsNullOrEmpty(quotedBgdNos)) return new List<T>();
            return SelectTableList<T>("CustomsDeclarationForExportDataConfirm",
                "select * from CustomsDeclarationForExportDataConfirm where bgd_no in (" + quotedBgdNos + ")");
        }

        /// <summary>Runs the statements in one transaction; false when it fails.</summary>
        public static bool ExcuteSql(List<string> sqlList)
        {
            if (sqlList == null || sqlList.Count == 0) return true;
            return new DataOperate().ExecuteSqlTran(sqlList.ToArray());
        }
    }
}
