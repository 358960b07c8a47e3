/*
 * Builds a backup of the shared base data under AppBase\BAF and reads data back out of that
 * folder. ExecuteBackup sets OSSParam.CloudDBPath to that folder. ReadConfigValue, QueryDataSet2,
 * CountRecords and QueryDataByParams all resolve their paths from OSSParam.CloudDBPath, so they
 * read from wherever it last pointed. In cloud login the database is copied, backed up into the
 * folder and detached; otherwise the local database files are copied. ImportTableRows turns
 * DataTable rows into statements for a VFPDBHelper, whose table CreateTableFromColumns can create
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using System.Runtime.CompilerServices;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_BusinessLogic;

namespace DradaZo
{
    /// <summary>
    /// 分公司和企业的基础的同步机制采用这天云备份系统
    /// </summary>
    public partial class CloudBackupLogic
    {
        /// <summary>
        /// Returns the inner XML of the node root/nodeName in a file under CloudDBPath. It returns
        /// an empty string when the file can't be opened, the node is absent or any exception
        /// occurs, so callers can't tell these cases from an empty node.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ReadConfigValue(string fileName, string nodeName)
        {
            Stream stream = null;
            XmlDocument document = new XmlDocument();
            XmlNode node = null;
            try
            {
                stream = OpenFile((@OSSParam.CloudDBPath + "\\" + @fileName).ToString().Trim());
                if (stream == null) { return ""; }
                document.Load(stream);
                node = document.SelectSingleNode(@"root/" + nodeName);
                if (node == null) { return ""; }
                return node.InnerXml;
            }
            catch (Exception) { return ""; }
        }

        /// <summary>
        /// Chooses the config file by system type: BAFBeltTable when the current type is Belt,
        /// BAFHandPackTable for every other type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ReadVersionedConfig(string nodeName)
        {
            if (ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType == ETRIMP_Common.CommonEnum.DeclareSystemType.Belt)
            {
                return ReadConfigValue("BAFBeltTable", nodeName);
            }
            return ReadConfigValue("BAFHandPackTable", nodeName);
        }

        /// <summary>
        /// Reports failure only by setting result[0] to -1, when CheckBAXX fails or an exception is
        /// caught. On success result[0] is left as the caller set it, so the array needs at least
        /// one element.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExecuteBackup(object[] result)
        {
            string backupDir = "";
            try
            {
                if (CheckBAXX() == false)
                {
                    result[0] = -1;
                    return;
                }
                backupDir = OSSParam.AppBase + "\\BAF";
                // This assignment redirects every later path built from CloudDBPath, including the
                // backup target below, into the BAF folder.
                OSSParam.CloudDBPath = backupDir;
                if (!Directory.Exists(backupDir))
                {
                    Directory.CreateDirectory(backupDir);
                }
                if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus.Cloud)
                {
                    if (GlobalSystemParam.IsAnyCompanyLogin == true)
                    {
                        // With company login the source name repeats SeverBaseName. For
                        // SeverBaseName "X" it copies 基础信息X_X_BAF into 基础信息X_BAF, then backs up
                        // and detaches that copy.
                        EvmeBex.DataOperationFunctions functions = dataOperationFunctions;
                        string[] nameParts = new string[5];
                        nameParts[0] = "基础信息";
                        nameParts[1] = ETRIMP_Common.GlobalSystemParam.SeverBaseName;
                        nameParts[2] = "_";
                        nameParts[3] = ETRIMP_Common.GlobalSystemParam.SeverBaseName;
                        nameParts[4] = "_BAF";
                        CopyDatabase(functions, String.Concat(nameParts), "基础信息" + ETRIMP_Common.GlobalSystemParam.SeverBaseName + "_BAF", true);
                        BackupDatabase(dataOperationFunctions, OSSParam.CloudDBPath + "\\AppData\\DB", "基础信息" + ETRIMP_Common.GlobalSystemParam.SeverBaseName + "_BAF");
                        DetachDatabase(dataOperationFunctions, "基础信息" + ETRIMP_Common.GlobalSystemParam.SeverBaseName + "_BAF");
                    }
                    else
                    {
                        // Copies the database, backs the copy up into BAF\AppData\DB and then
                        // detaches it. The detach comes last because the backup still needs the
                        // copy attached.
                        CopyDatabase(dataOperationFunctions, "基础信息", @"基础信息_BAF", true);
                        BackupDatabase(dataOperationFunctions, OSSParam.CloudDBPath + "\\AppData\\DB", @"基础信息_BAF");
                        DetachDatabase(dataOperationFunctions, "基础信息_BAF");
                    }
                }
                else
                {
                    // Outside cloud login no database server is used; the local AppData\DB files
                    // are copied into the same relative path under BAF.
                    object[] copyArgs = new object[3];
                    copyArgs[0] = OSSParam.AppBase + "\\AppData\\DB";
                    copyArgs[1] = backupDir + "\\AppData\\DB";
                    copyArgs[2] = true;
                    FileCopy(copyArgs);
                }
            }
            catch (System.Exception err)
            { result[0] = -1; CommonFunctions.WriteExceptionLog(err, "从服务器复制基础信息不成功"); }
        }

        /// <summary>
        /// Expects obj as {source path, destination path, bool}. A missing element or a non-bool
        /// third element is caught and logged, not thrown, so callers get no failure signal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FileCopy(object[] obj)
        {
            try
            {
                string sourcePath = obj[0].ToString();
                string destPath = obj[1].ToString();
                bool isConvert = (bool)obj[2];
                ETRIMP_Common.CommonFunctions.CopyFiles(sourcePath, destPath, isConvert);
            }
            catch (System.Exception err)
            { CommonFunctions.WriteExceptionLog(err, "通过load方式复制文件不成功" + err.ToString()); }
        }

        /// <summary>
        /// Zips the folder into savePath, then encrypts that same file with the configured key in
        /// mode 1. It always returns 0; exceptions from zipping or encryption reach the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ZipAndEncrypt(string sourcePath, string savePath)
        {
            ZipFolder(sourcePath, savePath);
            Crypt(savePath, OSSParam.Crypt_key, 1);
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ZipFolder(string sourcePath, string savePath, bool isConvert = false)
        {
            FolderZip zip = new ETRIMP_Common.FolderZip();
            zip.ZipFromFolder(sourcePath, savePath, isConvert);
        }

        /// <summary>
        /// If tableName contains "Select" (case-sensitive) it is used as the whole SQL. The filter
        /// is appended after a space, so "Jobman" with "where a=1" gives "Select * From Jobman
        /// where a=1".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataSet QueryDataSet2(string tableName, string filter = "")
        {
            string sql = "Select * From " + tableName;
            if (tableName.Contains("Select"))
            {
                sql = tableName;
            }
            if (filter != null && filter.Length != 0)
            {
                sql = sql + " " + filter;
            }
            return QueryDataSet(OSSParam.CloudDBPath, @"FileString=", sql, tableName, new object[] { });
        }

        /// <summary>
        /// Builds the query the same way as QueryDataSet2 but always as a count over tableName,
        /// with no whole-SQL pass-through.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CountRecords(string tableName, string filter = "")
        {
            string sql = "Select Count(*) From " + tableName;
            if (filter != null && filter.Length != 0)
            {
                sql = sql + " " + filter;
            }
            return GetDataCount_L(OSSParam.CloudDBPath, @"FileString=", sql);
        }

        /// <summary>
        /// Pages with the limit offset,count form, so start 100 and count 50 gives "Select * From T
        /// limit 100,50", rows 101 to 150.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataSet QueryDataByParams(string tableName, int start, int count)
        {
            string sql = "Select * From " + tableName + " limit " + start + "," + count;
            return QueryDataSet(OSSParam.CloudDBPath, @"FileString=", sql, tableName, new object[] { });
        }

        /// <summary>
        /// Columns whose names are longer than 10 characters are left out, matching the dBase
        /// field-name limit. Columns A N(10) and LongColName1 C(5) give "create table T(A N(10))".
        /// Returns 0 if an exception is caught.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CreateTableFromColumns(List<DBFColumn> columns, string tableName, string filePath)
        {
            try
            {
                VFPDBHelper helper = new VFPDBHelper(filePath);
                StringBuilder builder = new System.Text.StringBuilder(@"create table " + tableName + "(");
                foreach (DBFColumn column in columns)
                {
                    if (column.ColName.Length <= 10)
                    {
                        builder.Append(column.ColName + @" " + column.DateType + ",");
                    }
                }
                // Drops the comma left after the last appended column before closing the list.
                builder.Remove(builder.Length - 1, 1);
                builder.Append(")");
                return helper.ExecuteNonQuery(builder.ToString(), new object[] { });
            }
            catch (Exception err) { ETRIMP_Common.CommonFunctions.WriteExceptionLog(err, tableName + @"创建保存的DBF文件不成功"); return 0; }
        }

        /// <summary>
        /// Returns a one-entry map from table.TableName to the result of executing all built
        /// statements in one batch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<string, int> ImportTableRows(DataTable table, string tableName, string connString, string columnName = "")
        {
            int result = 0;
            List<string> m_strsBack = new List<string>();
            Dictionary<string, int> dic = new Dictionary<string, int>();
            GetConnectionString();
            // These tables get per-value length checks; every other table is converted row by row
            // without them.
            if (tableName == @"Jobman" || tableName == @"JobHop" || tableName == @"TsjResult" || tableName == @"TsjResult_SC" || tableName == @"TsjResult_CT"
                || tableName == @"TsjResult_BZ" || tableName == @"TsjResult_WQ" || tableName == @"TsjResult_TC" || tableName == @"TsjResult_ZB" || tableName == @"TsjResult_LD"
                || tableName == @"TsjResult_ZPS" || tableName == @"TsjResult_SJ" || tableName == @"TsjResult_CY" || tableName == @"TsjResult_QB" || tableName == @"TsjResult_BJ"
                || tableName == @"TsjResult_LT" || tableName == @"DBMONITORINF" || tableName == @"ztInfo" || tableName == @"WRESults_C_V_CP")
            {
                string PrimaryKeystring = "";
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    row.EndEdit();
                    PrimaryKeystring = row[0].ToString();
                    for (int j = 0; j < table.Columns.Count; j++)
                    {
                        // Measures values in bytes of the default encoding, not characters. Any
                        // value over 254 bytes is blanked in the row, and a separate statement
                        // keyed on the first column's value records the escaped original.
                        int ss = Encoding.Default.GetByteCount(row[j].ToString());
                        if (ss > 254)
                        {
                            m_strsBack.Add(@"备份不完整语句" + tableName + @" error val " + table.Columns[j].ColumnName + @"=" +
                                            EscapeSqlText(row[j].ToString()) + @" where " + table.Columns[0].ColumnName + @" ='"
                                            + EscapeQuotes(PrimaryKeystring) + @"';");
                            row[j] = "";
                        }

                    }

                    string sql = @"备份不完整语句" + tableName + @" " + FindMatchingColumnValue(table, tableName, columnName) + @" values " + FormatRowValues(row, tableName, columnName) + @")" + @" df";
                    // Each row statement goes to the front of the list while the overlong-value
                    // statements were appended. All row statements therefore run in reverse row
                    // order before any of those value statements.
                    m_strsBack.Insert(0, sql);
                }
            }
            else
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DataRow row = table.Rows[i];
                    row.EndEdit();
                    // Ordinary tables keep row order, one statement per row, with no trailing
                    // marker.
                    string sql = @"备份不完整语句" + tableName + @" " + FindMatchingColumnValue(table, tableName, columnName) + @" values " + FormatRowValues(row, tableName, columnName) + @")";
                    m_strsBack.Add(sql);
                }
            }

            VFPDBHelper dbHelper = new VFPDBHelper(connString);
            result = dbHelper.ExecuteNonQuery(m_strsBack.ToArray());
            dic.Add(table.TableName, result);
            return dic;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetConnectionString() { return ReadDataOperateSetting(dataOperate, "YOUR_CONNECTION_KEY").ToString(); }
    }
}
