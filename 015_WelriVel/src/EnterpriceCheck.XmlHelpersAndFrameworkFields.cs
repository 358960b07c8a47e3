/*
 * Thin static wrappers take object arguments, cast them to XML, file, text-writer, AppDomain or
 * string types, and forward to the matching .NET call, alongside process exit and log and decode
 * pass-throughs. The nested FrameworkInfomation holds process-wide update and database settings,
 * and its initial text values come from GetResourceString, which forwards a numeric id to
 * CryptoHelper.DecryptString. Setting its Remote property also calls refCon.RefreshConnection, so
 * refCon must be assigned first. SqliteDataAccess resolves the database file path at construction
 * from an XML config under the application base directory. Each of its query methods opens its own
 * connection with a password from LoadPassword, binds parameters the same way, and reports failure
 * through its return value rather than by throwing.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Interop;
using System.Windows;
using System.Xml;
using System.Data;
using System.Data.SQLite;
using System.Xml.Linq;

namespace WelriVel
{
    public partial class EnterpriceCheck
    {
        /// <summary>
        /// Ends the process with the given exit code, so nothing after this call in the caller
        /// runs.
        /// </summary>
        internal static void ExitProcess(int code)
        {
            Environment.Exit(code);
        }

        /// <summary>
        /// Every wrapper here casts blindly: a wrong type throws InvalidCastException, and a null
        /// argument gives NullReferenceException on member access.
        /// </summary>
        internal static object GetBaseDirectory(object domain)
        {
            return ((AppDomain)domain).BaseDirectory;
        }

        /// <summary>
        /// Applied to the settings before CreateXmlReader, so readers built from them skip comment
        /// nodes.
        /// </summary>
        internal static void SetIgnoreComments(object settings, bool value)
        {
            ((XmlReaderSettings)settings).IgnoreComments = value;
        }

        /// <summary>
        /// The returned reader holds the file open until CloseXmlReader is called on it.
        /// </summary>
        internal static object CreateXmlReader(object path, object settings)
        {
            return XmlReader.Create((string)path, (XmlReaderSettings)settings);
        }

        internal static void LoadXmlDocument(object document, object path)
        {
            ((XmlDocument)document).Load((string)path);
        }

        /// <summary>
        /// Returns null when the XPath matches nothing, so callers must check before calling
        /// GetAttributes or GetInnerText.
        /// </summary>
        internal static object SelectSingleNode2(object node, object xpath)
        {
            return ((XmlNode)node).SelectSingleNode((string)xpath);
        }

        /// <summary>
        /// Attributes is null for non-element nodes such as text nodes.
        /// </summary>
        internal static object GetAttributes(object node)
        {
            return ((XmlNode)node).Attributes;
        }

        /// <summary>
        /// The indexer yields null when no attribute has that name.
        /// </summary>
        internal static object GetAttribute(object attributes, object name)
        {
            return ((XmlAttributeCollection)attributes)[(string)name];
        }

        internal static object GetInnerText(object node)
        {
            return ((XmlNode)node).InnerText;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison; a null left argument throws, while a null right
        /// argument just gives false.
        /// </summary>
        internal static bool StringEquals(object left, object right)
        {
            return ((string)left).Equals((string)right);
        }

        internal static void CloseXmlReader(object reader)
        {
            ((XmlReader)reader).Close();
        }

        internal static void WriteLogEntry(object message)
        {
            WriteTextLog((string)message);
        }

        internal static bool DecodeCbcFile(object source, object target)
        {
            return BusinessDataBiz.DecodeCBCFile((string)source, (string)target);
        }

        internal static object GetDocumentElement(object document)
        {
            return ((XmlDocument)document).DocumentElement;
        }

        internal static void SetInnerText(object node, object text)
        {
            ((XmlNode)node).InnerText = (string)text;
        }

        /// <summary>
        /// Save overwrites any existing file at the path.
        /// </summary>
        internal static void SaveXmlDocument(object document, object path)
        {
            ((XmlDocument)document).Save((string)path);
        }

        /// <summary>
        /// Searches only the top directory and returns full paths as a string array.
        /// </summary>
        internal static object GetFiles(object path, object pattern)
        {
            return Directory.GetFiles((string)path, (string)pattern);
        }

        /// <summary>
        /// File.Create overwrites an existing file and returns an open FileStream that the caller
        /// must dispose.
        /// </summary>
        internal static object CreateFile(object path)
        {
            return File.Create((string)path);
        }

        internal static void WriteLine2(object writer, object text)
        {
            ((TextWriter)writer).WriteLine((string)text);
        }

        /// <summary>
        /// Local time, not UTC.
        /// </summary>
        internal static DateTime GetNow()
        {
            return DateTime.Now;
        }

        internal static void CloseWriter(object writer)
        {
            ((TextWriter)writer).Close();
        }

        internal static void RunGuardCheck()
        {
            global::App.Core.Bootstrap.Initialize();
        }

        #region 更新主程序
        public partial class FrameworkInfomation
        {
            private static bool remoteMode = false;
            public static bool IsUpdateCall = false;//班组在线更新调用
            /// <summary>
            /// Static initializers run once, when the class is first used, so every
            /// GetResourceString call here runs at that moment; an exception there surfaces as
            /// TypeInitializationException.
            /// </summary>
            public static string LocalFilePathName = (string)GetResourceString(1848);//临时更新文件根目录
            public static string UpdateSysAppName = (string)GetResourceString(1872);//在线升級工具
            public static string BucketName = (string)GetResourceString(1922);
            public static string GetXmlListFileName = (string)GetResourceString(1942);
            /// <summary>
            /// Starts empty; nothing in this file assigns it.
            /// </summary>
            public static string NewSysVerUrl = string.Empty;
            public static string NewSysVerFol = (string)GetResourceString(2062);
            public static string GetXmlInfoFileName = (string)GetResourceString(2152);
            public static string CurrSysVersionType = (string)GetResourceString(2180);
            public static string AppBase = string.Empty;
            public static string DBPath = string.Empty;
            public static string sysDownloadPath = string.Empty;
            public static bool OnlineUpgradeSwitch = false;
            public static bool IsShowHelp = false;
            /// <summary>
            /// A single DataSet instance shared by every caller for the life of the process.
            /// </summary>
            public static DataSet DsHelp = new DataSet();
            public static DataSet DsSysVar = new DataSet();
            public static string DBPassword = "";
            public static string SqlKey = (string)GetResourceString(2212);
            public static string NewSysVersion = string.Empty;
            public static string CurrSysVersion = string.Empty;
            /// <summary>
            /// Must be set before Remote is written, because the setter calls RefreshConnection on
            /// it without a null check.
            /// </summary>
            public static UIBackStatus.IRefreshConnection refCon = null;
            public static bool Remote
            {
                get { return remoteMode; }
                // The new mode is stored before the refresh, so RefreshConnection already sees it.
                set
                {
                    remoteMode = value;
                    refCon.RefreshConnection();
                }
            }

            //标识是否有更新
            public static Boolean FlagIsUpdate = false;
            //是否测试版
            public static bool flagIsTestVer = false;
            public FrameworkInfomation()
            {
            }

            /// <summary>
            /// All resource texts in this file go through this id lookup; the mapping from id to
            /// text lives in CryptoHelper.
            /// </summary>
            internal static object GetResourceString(int id)
            {
                return global::Resources.CryptoHelper.DecryptString(id);
            }

        }
        #endregion

        private partial class SqliteDataAccess : DataAccessBase
        {
            /// <summary>
            /// Holds the database file path built in the constructor; each query method prefixes it
            /// with another resource string to form the connection string.
            /// </summary>
            private object connectionString = string.Empty;
            /// <summary>
            /// Holds the transaction from the latest ExecuteNonQuery2 call so that its catch block
            /// can roll it back.
            /// </summary>
            private object activeTransaction;
            private object connection;
            private object command;
            private object pendingTransaction;
            private object lastQuery;

            /// <summary>
            /// 初始化业务数据模块（SQLite）
            /// </summary>
            public SqliteDataAccess()
            {
                // ReadXmlConfigValue returns "" on any config failure, so the path then consists
                // of the resource suffix alone, and the FileExists check below decides whether
                // construction succeeds.
                this.connectionString = ConcatStrings(this.ReadXmlConfigValue(), GetResourceString(2280));

                if (!FileExists(this.connectionString))
                {
                    // Construction fails outright when the file is missing, so no instance exists
                    // without a path that existed at creation time.
                    throw new CheckException((string)GetResourceString(2306));
                }
            }

            /// <summary>
            /// 获取数据文件名
            /// </summary>
            private string ReadXmlConfigValue()
            {
                string dbFile = "";
                // The config file is located from the AppDomain base directory, not from the
                // working directory.
                string configFile = (string)ConcatStrings(GetBaseDirectory(GetCurrentDomain()), GetResourceString(2350));

                try
                {
                    XElement xml = (XElement)LoadXElement(configFile);
                    // First() throws when no matching element exists; the catch below turns that
                    // into an empty result.
                    XElement element = xml.Elements((XName)ToXName(GetResourceString(2390))).First();
                    dbFile = (string)GetAttributeValue(GetAttribute(element, ToXName(GetResourceString(2422))));
                }
                catch (Exception)
                {
                    // A missing file, malformed XML, or an absent element or attribute all yield
                    // "" instead of an exception.
                    return "";
                }

                return dbFile;
            }
            /// <summary>
            /// 执行SQL，返回影响行数
            /// </summary>
            public int ExecuteNonQuery2(string Sql, params object[] pam)
            {
                int result;

                SetAutoCommit(false);
                // A fresh connection is created on each call and disposed when the using block
                // ends, so no connection state carries over between calls.
                using (SQLiteConnection connection = new SQLiteConnection((string)ConcatStrings(GetResourceString(2474), this.connectionString)))
                {
                    try
                    {
                        string password = "";
                        LoadPassword(ref password);
                        // The password is applied before Open, so the connection opens with it.
                        SetConnectionPassword(connection, password);
                        // A newly constructed connection is Closed, so in practice this branch
                        // always opens it.
                        if (GetConnectionState(connection) == ConnectionState.Closed)
                        {
                            connection.Open();
                        }
                        // The statement runs inside an explicit transaction that is committed only
                        // after execution returns.
                        this.activeTransaction = BeginTransaction2(connection);
                        using (SQLiteCommand command = new SQLiteCommand(Sql, connection))
                        {
                            // The timeout is in seconds, so a statement running past 60 s throws
                            // and lands in the rollback path below.
                            command.CommandTimeout = 60;
                            if (pam != null && pam.Length > 0)
                            {
                                // A SQLiteParameter[] passed as the params array is added in one
                                // range call. Any other object array is added one element at a
                                // time in order; for example, {5, "x"} produces two AddParameter
                                // calls.
                                if (pam is SQLiteParameter[])
                                {
                                    AddParameterRange(GetParameters(command), (SQLiteParameter[])pam);
                                }
                                else
                                {
                                    for (int i = 0; i < pam.Length; i++)
                                    {
                                        AddParameter(GetParameters(command), pam[i]);
                                    }
                                }
                            }
                            result = ExecuteNonQuery3(command);
                            CommitTransaction(this.activeTransaction);
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception, including one during Open or parameter binding, returns
                        // -1, which lets callers tell a failure apart from 0 affected rows.
                        RollbackTransaction(this.activeTransaction);
                        return -1;
                    }
                }
                // Reached only after a successful commit.
                return result;
            }
            /// <summary>
            /// 执行SQL，返回DataSet
            /// </summary>
            public DataSet ExecuteDataSet(string Sql, string dataTableNameStr, params object[] pam)
            {
                SQLiteDataAdapter adap = null;
                DataSet ds = null;

                try
                {
                    SetAutoCommit(false);
                    using (SQLiteConnection connection = new SQLiteConnection((string)ConcatStrings(GetResourceString(2474), this.connectionString)))
                    {
                        string password = "";
                        LoadPassword(ref password);
                        SetConnectionPassword(connection, password);
                        if (GetConnectionState(connection) == ConnectionState.Closed)
                        {
                            connection.Open();
                        }
                        using (SQLiteCommand command = new SQLiteCommand(Sql, connection))
                        {
                            command.CommandTimeout = 60;
                            // The adapter wraps the same command, so the parameters added below
                            // take effect when it fills.
                            adap = new SQLiteDataAdapter(command);
                            if (pam != null && pam.Length > 0)
                            {
                                if (pam is SQLiteParameter[])
                                {
                                    AddParameterRange(GetParameters(command), (SQLiteParameter[])pam);
                                }
                                else
                                {
                                    for (int i = 0; i < pam.Length; i++)
                                    {
                                        AddParameter(GetParameters(command), pam[i]);
                                    }
                                }
                            }
                            ds = new DataSet();
                            // A null or empty table name is replaced by a default taken from the
                            // resources.
                            if (dataTableNameStr == null || StringEquals(dataTableNameStr, "") || StringEquals(dataTableNameStr, string.Empty))
                            {
                                dataTableNameStr = (string)GetResourceString(2502);
                            }
                            FillDataSet(adap, ds, dataTableNameStr);
                            return ds;
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure returns null rather than a DataSet, so callers must check for
                    // it; a query with no rows still returns a DataSet.
                    return null;
                }
            }

           
            /// <summary>
            /// 执行SQL，返回第一行第一列
            /// </summary>
            public object ExecuteScalar(string Sql, params object[] pam)
            {
                object result2;
                try
                {
                    SetAutoCommit(false);
                    using (SQLiteConnection connection = new SQLiteConnection((string)ConcatStrings(GetResourceString(2474), this.connectionString)))
                    {
                        string password = "";
                        LoadPassword(ref password);
                        SetConnectionPassword(connection, password);
                        if (GetConnectionState(connection) == ConnectionState.Closed)
                        {
                            connection.Open();
                        }
                        using (SQLiteCommand command = new SQLiteCommand(Sql, connection))
                        {
                            command.CommandTimeout = 60;
                            if (pam != null && pam.Length > 0)
                            {
                                if (pam is SQLiteParameter[])
                                {
                                    AddParameterRange(GetParameters(command), (SQLiteParameter[])pam);
                                }
                                else
                                {
                                    for (int i = 0; i < pam.Length; i++)
                                    {
                                        AddParameter(GetParameters(command), pam[i]);
                                    }
                                }
                            }
                            object value = ExecuteScalar2(command);
                            // When ExecuteScalar2 yields null, the method returns the string "0"
                            // instead, so callers see a string rather than a number in that case.
                            if (value != null)
                            {
                                result2 = value;
                            }
                            else
                            {
                                int present = 0;
                                result2 = present.ToString();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Null is left to signal an error only, because the no-value case was already
                    // mapped to "0".
                    result2 = null;
                }
                return result2;

            }


        }
    }

}
