/*
 * Prepares declaration data tables for cloud backup and restore, loads the embedded backup
 * configuration, starts a background thread, and uploads the backup package to object storage. The
 * two column-renaming helpers use mirrored pairs of string resource ids, so one undoes what the
 * other applies to the same table. MapRelatedRecords fills a code column by joining the table with
 * a related table, taken from OSSParam.SysCache or from a query. UpLoadFile reads the package path
 * and access info from OSSParam and hands the upload to UploadBackupFile. Only when that upload
 * returns 0 does it delete listed objects through DeleteFlzlObjects.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace DradaZo
{
    /// <summary>
    /// 申报数据云备份功能逻辑
    /// </summary>
    public partial class CloudBackupLogic
    {
        /// <summary>
        /// 按表名重命名数据列
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="tableName"></param>
        private void ApplyTableRules(DataTable dt, string tableName)
        {
            // Each inner array is an id pair {current name, new name}, both resolved through
            // GetStringResource; the table name selects one of three pair sets.
            int[][] renames = null;
            if (GetStringResource(263578) == tableName)
                renames = new[] { new[] { 263596, 263622 }, new[] { 263646, 263672 }, new[] { 263696, 263726 }, new[] { 263748, 263780 } };
            else if (GetStringResource(263804) == tableName)
                renames = new[] { new[] { 263300, 263828 }, new[] { 263850, 263876 } };
            else if (GetStringResource(263898) == tableName)
                renames = new[] { new[] { 263202, 262988 }, new[] { 263932, 263964 } };
            // A table name that matches none of the three resources leaves the table unchanged.
            if (renames == null)
                return;

            foreach (int[] pair in renames)
            {
                string oldName = GetStringResource(pair[0]);
                // Columns absent from dt are skipped; if the new name already belongs to another
                // column, DataColumn throws a DuplicateNameException.
                if (dt.Columns.Contains(oldName))
                    dt.Columns[oldName].ColumnName = GetStringResource(pair[1]);
            }
        }

        /// <summary>
        /// 按表名还原数据列名称
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="tableName"></param>
        private void ApplyTableMappings(DataTable dt, string tableName)
        {
            // Every pair here reverses the matching pair in ApplyTableRules, e.g. 263622 back to
            // 263596, so running both on one table restores the names the first one changed.
            int[][] renames = null;
            if (GetStringResource(263578) == tableName)
                renames = new[] { new[] { 263622, 263596 }, new[] { 263672, 263646 }, new[] { 263726, 263696 }, new[] { 263780, 263748 } };
            else if (GetStringResource(263804) == tableName)
                renames = new[] { new[] { 263828, 263300 }, new[] { 263876, 263850 } };
            else if (GetStringResource(263898) == tableName)
                renames = new[] { new[] { 262988, 263202 }, new[] { 263964, 263932 } };
            if (renames == null)
                return;

            foreach (int[] pair in renames)
            {
                string oldName = GetStringResource(pair[0]);
                if (dt.Columns.Contains(oldName))
                    dt.Columns[oldName].ColumnName = GetStringResource(pair[1]);
            }
        }

        /// <summary>
        /// 通过关联表补全关系列
        /// </summary>
        /// <param name="dt"></param>
        private void MapRelatedRecords(DataTable dt)
        {
            // A null or empty table returns before any column is removed or added.
            if (dt == null || dt.Rows.Count == 0)
                return;
            string targetColName = GetStringResource(28382);
            string sourceColName = GetStringResource(28398);
            // The target is dropped and the source renamed into its place only when both columns
            // exist; with just one of them present, the columns stay as they are.
            if (dt.Columns.Contains(targetColName) && dt.Columns.Contains(sourceColName))
            {
                dt.Columns.Remove(targetColName);
                dt.Columns[sourceColName].ColumnName = targetColName;
            }
            //工具集合
            Dictionary<string, string[]> relationDic = new Dictionary<string, string[]>() 
            {
                {"dt_Asc_DeclarePrimaryKey",new []{"TABLENAME","PRIMARYKEYVALUE","PRIMARYKEYVALUECODE"}}
            };
            // Each entry maps a key column expected in dt to three names: the column to fill, the
            // SysCache key, and the name passed to QueryDataSet.
            foreach (string tableName in relationDic.Keys)
            {
                string columnName = relationDic[tableName][0];
                string relTableName = relationDic[tableName][1];
                string relColName = relationDic[tableName][2];
                // Tables without the key column are skipped entirely, so no code column is added
                // to them.
                if (dt.Columns.Contains(tableName))
                {
                    if (!dt.Columns.Contains(columnName))
                        dt.Columns.Add(columnName, typeof(String));

                    DataTable reltab = null;
                    // A cached JSON copy in OSSParam.SysCache is used when present; otherwise the
                    // related table is queried and its first table taken.
                    if (!OSSParam.SysCache.ContainsKey(relTableName))
                        reltab = QueryDataSet(relColName, "").Tables[0];
                    else
                        reltab = DataInterChange.JsonStrToDatable(OSSParam.SysCache[relTableName]).Tables[0];
                    if (dt.Rows.Count > 0 && reltab.Rows.Count > 0)
                    {
                        var baseEnum = dt.AsEnumerable();
                        var RelEnum = reltab.AsEnumerable();
                        // Inner join on the string form of the key column in both tables; dt rows
                        // with no match keep their value, and a row with several matches is
                        // written once per match, so the last one wins. The related table must
                        // contain both the key column and columnName.
                        var result = baseEnum.Join(RelEnum, (i) => i[tableName].ToString(), (j) => j[tableName].ToString(), (t1, t2) => new { t1 = t1, code = t2[columnName].ToString() });
                        foreach (var g in result)
                        {
                            // t1 is the original dt row, so SetField writes straight into dt.
                            g.t1.SetField(columnName, g.code);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取基表配置XML
        /// </summary>
        /// <returns></returns>
        private XmlDocument LoadConfigXml()
        {
            Stream configStream = null;
            try
            {
                // The GDBA system type loads the GDBA file and every other type loads the GDBH
                // file.
                if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.GDBA)
                {
                    // An exception while reading either resource is caught below, leaving
                    // configStream null.
                    configStream = GetStreamByEmbeddedResource(Assembly.GetExecutingAssembly(), "CloudBackupRestoreConfig_GDBA.xml");
                }
                else
                {
                    configStream = GetStreamByEmbeddedResource(Assembly.GetExecutingAssembly(), "CloudBackupRestoreConfig_GDBH.xml");
                }
            }
            catch (System.Exception e)
            {
                configStream = null;
            }
            XmlDocument docu = new XmlDocument();
            // With no stream the caller gets an empty document with no root element, not null.
            if (configStream != null)
                docu.Load(configStream);
            return docu;
        }


        /// <summary>
        /// 开启数据恢复，静默线程与GL保持连接
        /// </summary>
        private void StartSilentThread() 
        {
            try
            {
                List<string> fileList = new List<string>();
                // The thread receives a one-item object array holding a new, empty file list.
                object[] threadParams = new object[1];
                threadParams[0] = fileList;

                OSSParam.SilentThread = new Thread(() => ThreadSilentAction(threadParams));
                // The apartment state must be set before Start; the background flag lets the
                // process exit without waiting for this thread.
                OSSParam.SilentThread.SetApartmentState(ApartmentState.STA);
                OSSParam.SilentThread.IsBackground = true;
                OSSParam.SilentThread.Start();
            }
            catch (Exception ex) 
            {
                // On failure the shared reference is cleared so it does not hold a thread that
                // never started.
                OSSParam.SilentThread = null;
                CommonFunctions.WriteExceptionLog(ex, string.Concat("【GL连接】开启GL静默线程出现异常：", ex.ToString()));
            }
        }

        /// <summary>
        /// 上传文件，已判断isSilent下文件数量,仅返回最终结果
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="isSilent">是否静默</param>
        /// <returns></returns>
        public int UpLoadFile(List<string> lst,bool isSilent)
        {
            // Stays -1 when there is no package to upload; -89 marks an exception; otherwise it is
            // the upload result.
            int returnValue = -1;
            try
            {

                List<string> lstResult = null;
                List<string> lstManualResult = null;
                if (lst != null)
                {
                    // Manual entries, ending in "M", are collected only in non-silent mode.
                    if (!isSilent)
                    {
                        lstManualResult = lst.FindAll(delegate(string str)
                        {
                            // An entry of exactly two '|' parts whose second part is not an
                            // existing file is dropped; entries with any other part count skip the
                            // file check. For example, "a|b|cM" has three parts and is kept
                            // without any check.
                            string[] file = str.Split('|');
                            if (file.Length == 2 && File.Exists(file[1]) == false)
                                return false;
                            else
                                return str.EndsWith("M") == true;	// 手动附件
                        });
                    }
                    // Entries ending in "I" are collected in both modes.
                    lstResult = lst.FindAll(delegate(string str)
                    {
                        string[] file = str.Split('|');
                        if (file.Length == 2 && File.Exists(file[1]) == false)
                            return false;
                        else
                            return str.EndsWith("I") == true;	// 内部附件
                    });
                }

                // The package path must be non-empty and exist on disk; otherwise nothing is
                // uploaded and the method returns -1.
                if ((!string.IsNullOrEmpty(OSSParam.backUpFilePath))
                    && File.Exists(OSSParam.backUpFilePath))	// 附加材料压包文件
                {
                    returnValue = UploadBackupFile(OSSParam.ossAccessInfo, OSSParam.backUpFilePath);
                }

                if (returnValue == 0)
                {
                    // Deletion runs only after a successful upload and only for a list of three or
                    // more entries: the "I" list when silent, the "M" list when not.
                    if (isSilent && lstResult != null && lstResult.Count >= 3)
                    {
                        DeleteFlzlObjects(OSSParam.ossAccessInfo, lstResult, 3);
                    }
                    if (!isSilent
                         && lstManualResult != null
                         && lstManualResult.Count >= 3)
                    {
                        DeleteFlzlObjects(OSSParam.ossAccessInfo, lstManualResult, 3);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the deletion step, replaces an earlier upload
                // result with -89.
                returnValue = -89;
                CommonFunctions.WriteExceptionLog(ex, string.Format("【上传文件】GL上传文件异常,文件不上传。留档flag【{0}】。"
                    , returnValue));
            }
            return returnValue;
        }

        
        /// <summary>
        /// 上传手工附件
        /// </summary>
        /// <param name="cf"></param>
        /// <param name="filepath"></param>
        /// <returns></returns>
        private int UploadBackupFile(OSSAccessDto cf, string filepath)
        {
            int intReturn = 0;
            try
            {
                // The object key is the path from GetOSS_SB_Path for the account's OSS_SB_ID,
                // followed by the file name from GetFileName.
                intReturn = PutObject(cf, filepath, string.Concat(GetOSS_SB_Path(cf.OSS_SB_ID), GetFileName(filepath)));
            }
            catch (Exception ex)
            {

                // This is the same -89 flag UpLoadFile uses, so callers see one code for an
                // exception at either level.
                intReturn = -89;
                CommonFunctions.WriteExceptionLog(ex, string.Format("【上传文件】GL同步手工上传附件包OSS出现异常,flag【{0}】。", intReturn));
            }
            return intReturn;
        }
    }
}
