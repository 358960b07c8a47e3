/*
 * Reads object sizes from Aliyun OSS and applies a differential upgrade to the local database from
 * an encrypted version XML file. GetObjectSize asks the shared static OSS client for an object's
 * metadata. UpdateDB_XX decodes the XML and compares its Version with the client version and its
 * DatabaseVersion with the full version string. If both match, it gathers SQL text from the
 * utTables child nodes plus a configured script, runs it as one batch and reports the outcome
 * through two ref flags. The decoded file is deleted afterwards in every case. The nested
 * interfaces declare data access and UI refresh contracts.
 */
using Aliyun.OpenServices.OpenStorageService;
using Resources;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace WelriVel
{
    /// <summary>
    /// 网元环境检查类
    /// </summary>
    public partial class EnterpriceCheck
    {
        /// <summary>
        /// 处理类
        /// </summary>
        public partial class SysBusinessLogic
        {
            /// <summary>
            /// One client instance, created once when the class is first used, serves every
            /// GetObjectSize call.
            /// </summary>
            private static OssClient ossClient = new OssClient("http://oss-cn-shenzhen.aliyuncs.com", "YOUR_ACCESS_KEY_ID", "YOUR_ACCESS_KEY_SECRET");
            /// <summary>
            /// 取得特定文件的大小
            /// </summary>
            /// <param name="bucketName"></param>
            /// <param name="key">特定文件</param>
            /// <returns>文件的大小</returns>
            public static long GetObjectSize(string bucketName, string key)
            {
                // Any failure, such as a missing object or a network error, is caught and reported
                // as size 0, the same value an empty object gives.
                try
                {
                    ObjectMetadata m = ossClient.GetObjectMetadata(bucketName, key);
                    // ContentLength comes from the object's metadata, so the object body is not
                    // downloaded.
                    long fileSize = m.ContentLength; // 文件大小，单位：字节
                    return fileSize;
                }
                catch (Exception)
                {
                }
                return 0;
            }

            /// <summary>
            /// 差异升级DbVersion.xml文件自动升级永久数据库
            /// </summary>
            /// <param name="version">Ai客户端当前版本</param>
            /// <param name="xmlPath">包含Xml的路径名</param>
            public static void UpdateDB_XX(string version, string xmlPath,ref bool isUp,ref bool upComplete)
            {
                Regex reg = null;
                try
                {
                    //解密dbversion.xml
                    BusinessDataBiz.DecodeCBCFile(xmlPath, FrameworkInfomation.SqlKey);
                    #region 定义模式文件是否已经有版本对于客户端 取得最新的数据库信息
                    XmlDocument xmlUpdate = new XmlDocument();
                    xmlUpdate.Load(xmlPath);
                    if (xmlUpdate != null)
                    {
                        StringBuilder sbFullSql = new StringBuilder();
                        XmlElement root = xmlUpdate.DocumentElement;
                        //当前数据库版本
                        string dbVersion = DatabaseQueryHelper.BuildAndRunQuery(CryptoHelper.DecryptString(3356), CryptoHelper.DecryptString(3380), "");
                        //xml的版本
                        string serverVersion = root.SelectSingleNode("Version").InnerText;
                        //实际数据库版本
                        string dbDatabaseVersion = root.SelectSingleNode("DatabaseVersion").InnerText;
                        // Drops the HOTFIX suffix so the string parses as a Version, for example
                        // "2.3.1HOTFIX2" becomes "2.3.1".
                        string AIversion = version.Contains("HOTFIX") ? version.Substring(0, version.IndexOf("HOTFIX")) : version;
                        Version dbVe = new Version(dbVersion);
                        Version serverVej = new Version(serverVersion);
                        Version versionInfoj = new Version(AIversion);
                        // Only an XML built for this client release goes further, and Version
                        // equality compares every component.
                        if (serverVej != versionInfoj) return;
                        //如果数据库版本号不相同 则不需要更新 
                        if (!string.Equals(dbDatabaseVersion,version))
                            return;

                        // Without a utTables node nothing runs, and both ref flags keep the values
                        // the caller passed in.
                        XmlNode oneUpDateNode = root.SelectSingleNode("utTables");
                        if (oneUpDateNode == null) return;
                        foreach (XmlNode xml in oneUpDateNode.ChildNodes)
                        {
                            // Children whose XML contains this delete statement are left out.
                            // Every other child's text is concatenated with no separator, so each
                            // one must end its own statement.
                            reg = new Regex("delete from FontRanking where highlight=");
                            if (reg.IsMatch(xml.OuterXml))
                                continue;
                            sbFullSql.Append(xml.InnerText);
                        }
                        // Adds the configured script for serverVersion when the database is older
                        // and both versions have the same number of parts, for example 1.2 against
                        // 1.3.
                        if (dbVe < serverVej)
                        {
                            if ((dbVersion.Split('.').Length == serverVersion.Split('.').Length))
                            {
                                sbFullSql.Append(DatabaseQueryHelper.GetConfigValue(serverVersion));
                            }
                        }

                        if ((dbVersion.Split('.').Length < serverVersion.Split('.').Length))
                        {
                            sbFullSql.Append(DatabaseQueryHelper.GetConfigValue(serverVersion));
                        }
                        // isUp is only ever set to true here; otherwise it keeps the value passed
                        // in.
                        if(dbDatabaseVersion.Contains("HOTFIX"))
                        {
                            isUp = true;
                        }

                        // upComplete becomes true only when the batch reports more than zero
                        // affected rows.
                        upComplete = DatabaseGateway.ExecuteNonQuery4(sbFullSql.ToString(), new object[0]) > 0;

                    }
                    #endregion

                    
                }
                catch (Exception ex)
                {
                    // Rethrown with only the message, so the original exception type and stack
                    // trace are not passed on.
                    throw new Exception(ex.Message);
                }
                finally
                {
                    // Runs after early returns and exceptions too, so the decoded file does not
                    // stay on disk.
                    if (xmlPath != string.Empty)
                        if (File.Exists(xmlPath))
                            File.Delete(xmlPath);
                }
            }
        }

        /// <summary>
        /// Private to EnterpriceCheck, so only code nested in it can use or implement this data
        /// access contract.
        /// </summary>
        private interface DataAccessBase
        {
            int ExecuteNonQuery2(string sql, params object[] pam);
            DataSet ExecuteDataSet(string sql, string tableName, params object[] p);
            object ExecuteScalar(string sql, params object[] p);
            object ReadValue(string key, object defaultValue);
            object[] GetRowValues(int index);
            bool HasTables(string[] tableNames);
            bool HasTable(string[] tableNames, string tableName);
            void SetAutoCommit(bool autoCommit);
            int ExecuteUpdate(string tableName, string setClause, string whereClause, params object[] pam);
            DataSet ExecuteDataSetWithTable(string sql, string tableName, string orderBy, string whereClause, params object[] p);
            object ExecuteScalarWithTable(string sql, string tableName, string whereClause, params object[] p);
            bool UpdateRowsChecked(string tableName, string columnName, string[] values);
        }

        public static class UIBackStatus
        {
            /// <summary>
            /// 主界面刷新数据库连接信息
            /// </summary>
            public interface IRefreshConnection
            {
                /// <summary>
                /// Takes no arguments and returns nothing, so implementers work out the current
                /// connection details themselves when called.
                /// </summary>
                void RefreshConnection();
            }
        }
    }
}
