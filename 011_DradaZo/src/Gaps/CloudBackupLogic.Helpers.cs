// Helpers the CloudBackupLogic pieces call and that stand nowhere (obfuscated call-throughs and
// small classes), written from their callers. Hidden strings stay hidden: the SQL texts the pieces
// build from GetStringResource / CryptoHelpers.DecryptString are empty here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using static Entities.PlatFormEntities.SystemInfoEntities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;

namespace DradaZo
{
    /// <summary>
    /// Names of the backup package and of the databases a restore offers (the keys of
    /// OSSParam.RestoreDataBaseList and the value of OSSParam.LeadinData that chooses the base data).
    /// </summary>
    internal static class StringEnum
    {
        /// <summary>
        /// The file extension of the backup package; the other constants below are names of the
        /// databases a restore can offer.
        /// </summary>
        public const string Enum_Zip = ".zip";
        public const string EasyDOBaseStr = "EasyDOBase";
        public const string Restore_AvailableData = "AvailableData";
        public const string EasyDOData = "EasyDOData";
        public const string TempData = "TempData";
        public const string RuleManageData = "RuleManageData";
        public const string HistoryData = "HistoryData";
        public const string TenementDataBase = "TenementDataBase";
        public const string TenementData = "TenementData";

        /// <summary>
        /// Returns its argument unchanged, so GetStringValue(EasyDOData) yields the constant text
        /// "EasyDOData" itself.
        /// </summary>
        public static string GetStringValue(string value)
        {
            return value;
        }
    }

    /// <summary>The user settings file of the program (the folder of the cloud backup's temporary files sits beside it).</summary>
    internal static class Configer
    {
        public static string UserConfigFile
        {
            // PerUserRoamingAndLocal selects the per-user local configuration rather than the
            // executable's own config; only its FilePath is read here.
            get { return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath; }
        }
    }

    /// <summary>Log of the cloud backup.</summary>
    internal static class OSSHelp
    {
        public static void WriteLog(string machineId, string text)
        {
            // Machine id and text are joined with one space and passed with the fixed name
            // "CloudBackup" as the second argument.
            CommonFunctions.WriterLog(machineId + " " + text, "CloudBackup");
        }
    }

    /// <summary>Cached tables (OSSParam.SysCache) as a data set.</summary>
    internal static class DataInterChange
    {
        public static DataSet JsonStrToDatable(CacheMB cache)
        {
            // A null cache gives null, which callers must check; otherwise the cache's existing
            // data set is returned and no JSON is parsed here.
            return cache == null ? null : cache.GetdsSource;
        }
    }

    public partial class CloudBackupLogic
    {
        /// <summary>Table names of the restore that are never matched with the code table (none named).</summary>
        private string nTableName = string.Empty;

        private InterfaceClassLibrary wdumLwDdet
        {
            // Returns the interfaceClassObj field, so this property and that field reach the same
            // object.
            get { return interfaceClassObj; }
        }

        private sealed partial class BackupRun
        {
            /// <summary>
            /// ThreadSilentAction sets Owner and Arguments before calling Run; each call builds a
            /// new instance, so runs share no state through these fields.
            /// </summary>
            public CloudBackupLogic Owner;
            public List<object> AccessResults;
            public int Result;
            public object[] Arguments;
        }

        /// <summary>The silent thread's work: the automatic upload of the backup (BackupRun).</summary>
        private void ThreadSilentAction(object[] args)
        {
            // Run executes on the calling thread, so the silent work finishes before this method
            // returns.
            new BackupRun { Owner = this, Arguments = args }.Run();
        }

        /// <summary>
        /// Puts the local databases into the backup folder: obj = [backup?, folder, status, archive path];
        /// status 0 when copied, -1 on failure.
        /// </summary>
        private void RunCloudBackup(object[] obj)
        {
            // obj needs at least three elements; a non-bool obj[0] or a null obj[1] throws inside
            // the try and ends as status -1.
            try
            {
                if ((bool)obj[0])
                {
                    // The source folder is AppBase\AppData\DB; a null AppBase gives the relative
                    // path AppData\DB.
                    CommonFunctions.CopyFiles(Path.Combine(OSSParam.AppBase ?? string.Empty, "AppData", "DB"), obj[1].ToString(), true);
                }
                // The status is written back into the caller's array, which is how the caller
                // learns the outcome; when obj[0] is false nothing is copied and the status is
                // still 0.
                obj[2] = 0;
            }
            catch (Exception ex)
            {
                obj[2] = -1;
                // The exception is logged with a fixed message and not rethrown.
                CommonFunctions.WriteExceptionLog(ex, "云备份复制数据库失败");
            }
        }

        /// <summary>
        /// Both this and GetRestoreTableNames return GetTableName(), so backup and restore work
        /// over the same table list.
        /// </summary>
        private List<string> GetBackupTables()
        {
            return GetTableName();
        }

        private List<string> GetRestoreTableNames()
        {
            return GetTableName();
        }

        private void ImportBackupTable(DataTable table, string tableName, ref bool firstDelete, bool isSystemRestore, string columnName)
        {
            bool result = false;
            // firstDelete is passed on by ref, so changes CollectBackupRecords makes to it reach
            // this method's caller across successive tables.
            CollectBackupRecords(table, tableName, ref result, ref firstDelete, isSystemRestore);
        }

        /// <summary>Buffer size statement count (the cache size of the local database).</summary>
        private int GetBackupCount()
        {
            return OSSParam.Pragma_Cache_Size;
        }

        private static string GetOSS_SB_Path(string folderId)
        {
            // A null or empty folderId falls back to GlobalSystemParam.Cpcode; for example "abc"
            // gives "abc/backup/pkgmanage/".
            return (string.IsNullOrEmpty(folderId) ? GlobalSystemParam.Cpcode : folderId) + "/backup/pkgmanage/";
        }

        private static string BucketKey(string bucketName)
        {
            return bucketName;
        }

        private static string SHA1(byte[] content)
        {
            using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
            {
                // Null content is hashed as an empty array; BitConverter gives uppercase pairs
                // like "AB-CD", and removing the dashes leaves 40 uppercase hex characters.
                return BitConverter.ToString(sha.ComputeHash(content ?? new byte[0])).Replace("-", string.Empty);
            }
        }

        private static Stream GetStreamByEmbeddedResource(Assembly assembly, string name)
        {
            // Manifest resource names carry their namespace prefix, so a case-insensitive suffix
            // match finds "Some.Namespace.file.ext" from "file.ext"; the first match wins.
            string resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(name, StringComparison.OrdinalIgnoreCase));
            // Returns null when no resource name ends with name.
            return resource == null ? null : assembly.GetManifestResourceStream(resource);
        }

        private static Stream OpenFile(string path)
        {
            // Returns null for a missing file; an opened stream belongs to the caller, who must
            // dispose it.
            return File.Exists(path) ? File.OpenRead(path) : null;
        }

        private static string DatabaseFile(string name)
        {
            // For example "EasyDOData" maps to AppBase\AppData\DB\EasyDOData.db.
            return Path.Combine(OSSParam.AppBase ?? string.Empty, "AppData", "DB", name + ".db");
        }

        /// <summary>Copies database <paramref name="source"/> to <paramref name="target"/> in the local database folder.</summary>
        private static void CopyDatabase(DataOperationFunctions functions, string source, string target, bool overwrite)
        {
            // The source is closed first so its file is released before the copy; with overwrite
            // false an existing target makes File.Copy throw IOException.
            functions.CloseDatabase(source);
            File.Copy(DatabaseFile(source), DatabaseFile(target), overwrite);
        }

        /// <summary>Copies database <paramref name="name"/> into <paramref name="folder"/>.</summary>
        private static void BackupDatabase(DataOperationFunctions functions, string folder, string name)
        {
            // CreateDirectory does nothing when the folder exists; the copy always overwrites an
            // earlier file of the same name.
            Directory.CreateDirectory(folder);
            File.Copy(DatabaseFile(name), Path.Combine(folder, name + ".db"), true);
        }

        /// <summary>Releases the working copy <paramref name="name"/> made by CopyDatabase.</summary>
        private static void DetachDatabase(DataOperationFunctions functions, string name)
        {
            // The database is closed before deleting so the file is not in use; a missing file is
            // skipped without error.
            functions.CloseDatabase(name);
            if (File.Exists(DatabaseFile(name)))
            {
                File.Delete(DatabaseFile(name));
            }
        }

        private static object ReadDataOperateSetting(DataOperate operate, string key)
        {
            // Reads the key from the executable's appSettings and gives an empty string when the
            // key is absent.
            return ConfigurationManager.AppSettings[key] ?? string.Empty;
        }

        private static object QueryData(DataOperate operate, string sql)
        {
            return operate.ReturnDataSet(sql);
        }

        private static int ExecuteCommand(DataOperate operate, string sql)
        {
            return operate.ExecuteNonQueryBySql(sql);
        }

        private static object CreateFileUri(DataOperate operate, string url)
        {
            return new Uri(url, UriKind.RelativeOrAbsolute);
        }

        private static object GetSysInfoText(SystemInfoEntity sysInfo)
        {
            // A null entity or a null Cpcode both yield an empty string, so callers never receive
            // null.
            return sysInfo == null ? string.Empty : sysInfo.Cpcode ?? string.Empty;
        }

        private static object GetSysInfoValue(SystemInfoEntity sysInfo)
        {
            // Yields the same value as GetSysInfoText.
            return GetSysInfoText(sysInfo);
        }

        private static AppDomain GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }

        private static object GetDomainBaseDirectory(AppDomain domain)
        {
            return domain.BaseDirectory;
        }

        private static string GetFileName(string path)
        {
            return Path.GetFileName(path);
        }

        // Call-throughs over data tables and texts (CollectBackupRecords).
        private static int GetCollectionCount(ICollection items) { return items.Count; }
        /// <summary>
        /// Thin call-throughs over DataTable members; PrepareRow ends any pending edit on the row.
        /// </summary>
        private static DataRowCollection GetTableRows(DataTable table) { return table.Rows; }
        private static DataColumnCollection GetTableColumns(DataTable table) { return table.Columns; }
        private static object GetRowAt(DataRowCollection rows, int index) { return rows[index]; }
        private static DataColumn GetColumnAt(DataColumnCollection columns, int index) { return columns[index]; }
        private static object GetRowItem(DataRow row, int index) { return row[index]; }
        private static void PrepareRow(DataRow row) { row.EndEdit(); }
        private static bool ColumnsContain(DataColumnCollection columns, string name) { return columns.Contains(name); }

        private static object GetColumnValue(DataRow row, string column)
        {
            // Returns null both when the column is missing and when the value is DBNull, so
            // callers cannot tell these cases apart.
            return row.Table.Columns.Contains(column) && !row.IsNull(column) ? row[column] : null;
        }

        /// <summary>
        /// These comparisons are ordinal and case-sensitive; two nulls count as equal.
        /// </summary>
        private static bool TextEquals(string a, string b) { return string.Equals(a, b); }
        private static bool StringEquals(string a, string b) { return string.Equals(a, b); }
        private static bool StringNotEquals(string a, string b) { return !string.Equals(a, b); }
        /// <summary>
        /// Null becomes an empty string; otherwise leading and trailing whitespace is trimmed.
        /// </summary>
        private static object CleanText(string text) { return text == null ? string.Empty : text.Trim(); }
        private static string PrepareText(string text) { return text ?? string.Empty; }
        private static object ConcatArray(string[] parts) { return string.Concat(parts); }
        /// <summary>
        /// string.Concat treats null arguments as empty and converts the others with ToString.
        /// </summary>
        private static object ConcatStrings(object a, object b) { return string.Concat(a, b); }
        private static object ConcatThreeStrings(object a, object b, object c) { return string.Concat(a, b, c); }
        private static object ConcatFourStrings(object a, object b, object c, object d) { return string.Concat(a, b, c, d); }
        /// <summary>
        /// For example ("Rows: ", 5, " done") gives "Rows: 5 done".
        /// </summary>
        private static string FormatText(string head, int count, string tail) { return head + count + tail; }

        private static string FormatMessage(string format, string argument)
        {
            // An empty or null format gives an empty string; a format that refers to {1} or beyond
            // throws FormatException.
            return string.IsNullOrEmpty(format) ? string.Empty : string.Format(format, argument);
        }

        private static object ReplaceText(object text, string oldValue, string newValue)
        {
            // Null text becomes an empty string before replacing.
            string value = text == null ? string.Empty : text.ToString();
            // An empty oldValue returns the text unchanged, since string.Replace rejects it; a
            // null newValue removes every occurrence.
            return string.IsNullOrEmpty(oldValue) ? value : value.Replace(oldValue, newValue ?? string.Empty);
        }

        /// <summary>The statements of one table's restore, empty ones dropped.</summary>
        private static string[] ToBatch(List<string> statements)
        {
            // Null and empty statements are dropped and order is kept; whitespace-only statements
            // remain.
            return statements.Where(s => !string.IsNullOrEmpty(s)).ToArray();
        }

        /// <summary>Runs one table's restore statements together; true when all ran.</summary>
        private static bool ExecuteBatch(DataOperate operate, string[] statements, string tableName)
        {
            // An empty batch counts as success without touching the database; otherwise the result
            // of UserDefineExecute is returned.
            return statements.Length == 0 || operate.UserDefineExecute(statements.ToList());
        }
    }
}
