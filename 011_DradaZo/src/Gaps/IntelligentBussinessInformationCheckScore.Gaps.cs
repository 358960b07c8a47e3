using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>the stored system information the next feedback is checked against (.CheckSysInfo, after a reload)</summary>
        private void SetSourceDataSet(DataSet ds)
        {
            SourceDataSet = ds;
        }

        // Small helpers the pieces .SchxRelation/.SbfkDataSet/.DsRelation/.HxAndMsck call, declared nowhere (written as their call sites use them).

        /// <summary>the statement .ShFlagUpdates Upd_tshz_lj runs: 003 SimplifyMergeTax.Upd_tshz_lj, called as 042's copy of this class calls it</summary>
        private static string addTshzByLj(string keyname, string keyValue)
        {
            return ETRIMP_BusinessLogic.SimplifyMergeTax.Upd_tshz_lj(keyname, keyValue);
        }

        /// <summary>the row's value of the column named (as written)</summary>
        private static string GetRowField(DataRow row, string column)
        {
            return row[column].ToString();
        }

        private static string ConcatStringArray(string[] parts)
        {
            return string.Concat(parts);
        }

        private static string ConcatTwoStrings(string first, string second)
        {
            return string.Concat(first, second);
        }

        private static string GetSubstring(string text, int start, int length)
        {
            return text.Substring(start, length);
        }

        private static int ParseCommonInt(string text)
        {
            return int.Parse(text);
        }

        private static bool AreStringsEqual(string first, string second)
        {
            return string.Equals(first, second);
        }

        private static DataSet ExecuteQuery(DataOperate operate, string sql)
        {
            return operate.QueryDataSet(sql);
        }

        /// <summary>runs one statement; the number of rows it changed</summary>
        private static int ExecuteSqlCommand(DataOperate operate, string sql)
        {
            return operate.ExecuteSql(sql);
        }

        /// <summary>runs the statements together (DataOperate.UserDefineExecute)</summary>
        private static bool ExecuteSqlBatch(DataOperate operate, List<string> sqlList)
        {
            return operate.UserDefineExecute(sqlList);
        }

        /// <summary>the statements to run, empty ones left out</summary>
        private static List<string> ConvertSqlList(List<string> sqlList)
        {
            return sqlList.FindAll(sql => !string.IsNullOrWhiteSpace(sql));
        }

        /// <summary>the local database's page cache in MB (PRAGMA cache_size: negative = KiB, positive = pages)</summary>
        private static int GetCacheSize()
        {
            long size = Convert.ToInt64(dataOperate.ExecuteScalar("PRAGMA cache_size"));
            long bytes = size < 0 ? -size * 1024 : size * Convert.ToInt64(dataOperate.ExecuteScalar("PRAGMA page_size"));
            return (int)(bytes / (1024 * 1024));
        }
    }

    /// <summary>File helpers .AuditingFeedbackFile calls (written from the call: remove the temporary folder of one import).</summary>
    internal static class CommonCheck
    {
        /// <summary>deletes a folder (with what it holds when recursive) or a file; nothing when neither exists</summary>
        internal static void DelFileOrFolder(string path, bool recursive)
        {
            if (Directory.Exists(path)) Directory.Delete(path, recursive);
            else if (File.Exists(path)) File.Delete(path);
        }
    }
}
