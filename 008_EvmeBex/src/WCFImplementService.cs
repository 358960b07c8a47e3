/*
 * Exposes a WCF service that runs client SQL against SQLite database files, moves files to and
 * from the install folder, compares version strings and reads or writes the service configuration
 * XML. Most operations read the caller's user name from an incoming message header when a WCF
 * context exists, then delegate to SqliteHelper, and on failure log through RecBD and return a
 * sentinel such as -1, false, an empty string or null. Database names pick the file path: the name
 * equal to resource 3082 maps under BaseDir, and any other name maps to a same-named subfolder
 * under DataDir. The static host and the static files cache are shared by every instance, and
 * OpenHost must run before calls arrive, with CloseHost ending the service.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Data.Common;
using System.Data.SQLite;
using System.Data;
using System.IO;
using System.Xml;
using System.ServiceModel.Channels;
using CalteVik;
using System.Collections.Generic;
using ETRIMP_Common;
using SqliteDataAccess;

namespace EvmeBex
{
    /// <summary>
    /// 数据访问WCF服务实现
    /// </summary>
    public class WCFImplementService : IDBOprService
    {
        /// <summary>
        /// 主机服务
        /// </summary>
        private static ServiceHost host = null;
        /// <summary>
        /// 数据库目录
        /// </summary>
        private string DataDir;
        /// <summary>
        /// 服务器安装全路径
        /// </summary>
        private string BaseDir;

        /// <summary>
        /// 服务配置文件路径
        /// </summary>
        private string ConfigFilePath
        {
            // The application base directory and resource 256 are joined by plain concatenation,
            // so that resource text must carry any separator or subfolder it needs. The property
            // is re-evaluated on every read.
            get { return AppDomain.CurrentDomain.BaseDirectory + GetResourceString(256); }
        }

        /// <summary>
        /// init WCFImplementService
        /// </summary>
        public WCFImplementService()
        {
            // Both fields are set to empty before ReadXML runs, so if ReadXML fails and logs
            // through RecBD, the log database path is built from an empty BaseDir rather than from
            // null.
            DataDir = String.Empty;
            BaseDir = String.Empty;
            // The returned XML is discarded here. The call only loads the configuration and logs
            // any failure, and it runs before DataDir and BaseDir receive their final values.
            this.ReadXML();
            // Both directories come from formatting resource 3002 with the base directory, and
            // DataDir also appends resource 3036. Every database path in this class starts with
            // one of these two values.
            DataDir = String.Format(GetResourceString(3002), AppDomain.CurrentDomain.BaseDirectory + GetResourceString(3036));
            BaseDir = String.Format(GetResourceString(3002), AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// 读取资源字符串
        /// </summary>
        private static string GetResourceString(int id)
        {
            // All literal text used by the class, including header names, file suffixes, log text
            // and status codes, comes from ResourceLookup by numeric id. Comparisons against these
            // strings are plain ordinal equality.
            return ResourceLookup.ResourceLookup.Get(id);
        }

        /// <summary>
        /// 连接测试
        /// </summary>
        public void IsConnection()
        {
        }

        /// <summary>
        /// 根据服务库名称执行Insert、Delete或Update语句 
        /// </summary>
        /// <param name="commandText">要执行的SQL语句</param>
        /// <param name="commandType">SQL语句的类型(CommandType.Text, 或 CommandType.StoredProcedure)</param>
        /// <returns>执行SQL语句所影响的行数</returns>
        public int ExecuteNonQuery(String serverBaseName, String commandText, CommandType commandType)
        {
            // iCount stays 0 unless the helper returns a count, and it becomes -1 only in the
            // catch. Callers can therefore tell a failed statement (-1) from one that changed zero
            // rows (0).
            int iCount = 0;
            String userName = String.Empty;
            try
            {
                // OperationContext.Current is null when the method is called directly rather than
                // through WCF. The user name then stays empty, and RecBD substitutes resource 3828
                // for it.
                if (OperationContext.Current != null)
                {
                    // MessageHeaders.GetHeader throws when the named header is absent. Because
                    // this call is inside the try, a call without the user header goes straight to
                    // the catch, and the SQL never runs.
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                // The path choice is the same in every data method. The name equal to resource
                // 3082 gives BaseDir + name + r3102. Any other name, such as "X", gives DataDir +
                // "X" + r3112 + "X" + r3102, so each such database sits in a folder named after
                // itself.
                if (serverBaseName == GetResourceString(3082))
                {
                    iCount = SqliteHelper.ExecuteNonQueryWithType(BaseDir + serverBaseName + GetResourceString(3102), commandText, commandType);
                }
                else
                {
                    iCount = SqliteHelper.ExecuteNonQueryWithType(DataDir + serverBaseName + GetResourceString(3112) + serverBaseName + GetResourceString(3102), commandText, commandType);
                }
            }
            catch (Exception ex)
            {
                // RecBD swallows its own failures, so this catch always goes on to return -1,
                // whatever happens while logging.
                RecBD(commandText, userName, serverBaseName, ex.Message);
                iCount = -1;
            }
            return iCount;
        }

        /// <summary>
        /// 执行创建表并更新数据的方法
        /// </summary>
        /// <param name="sqlStr">要执行的SQL语句</param>
        /// <returns>执行成功返回true，否则返回false</returns>
        public bool ExecuteNonQueryTab(String serverBaseName, string[] sqlStr, string tabName)
        {
            // flag becomes true only when ExecuteCachedCommand reports success. Any exception
            // leaves it false after logging.
            bool flag = false;
            String userName = String.Empty;
            try
            {
                // The user name is read the same way as in ExecuteNonQuery, and a missing header
                // again aborts before any statement runs.
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (serverBaseName == GetResourceString(3082))
                {
                    // The whole statement array and the table name go to the helper in a single
                    // call. How the statements are grouped or cached is decided by SqliteHelper,
                    // not here.
                    flag = SqliteHelper.ExecuteCachedCommand(BaseDir + serverBaseName + GetResourceString(3102), sqlStr, tabName);
                }
                else
                {
                    flag = SqliteHelper.ExecuteCachedCommand(DataDir + serverBaseName + GetResourceString(3112) + serverBaseName + GetResourceString(3102), sqlStr, tabName);
                }
            }
            catch (Exception ex)
            {
                // Only the first statement of the array is logged. Because the catch indexes
                // sqlStr[0], this logging path expects a non-empty array.
                RecBD(sqlStr[0], userName, serverBaseName, ex.Message);
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 批量执行SQL语句
        /// </summary>
        /// <param name="serverBaseName">服务库名称</param>
        /// <param name="sqlStatements">SQL语句列表</param>
        /// <returns>执行成功返回true，否则返回false</returns>
        public bool ExecuteNonQueryList(String serverBaseName, List<String> sqlStatements)
        {
            // There is no result variable here. Both branches return the helper's bool directly,
            // and the catch returns false.
            String userName = String.Empty;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (serverBaseName == GetResourceString(3082))
                {
                    // ExecuteBatch receives the list unchanged. Whether the batch runs
                    // all-or-nothing is decided inside SqliteHelper.
                    return SqliteHelper.ExecuteBatch(BaseDir + serverBaseName + GetResourceString(3102), sqlStatements);
                }
                else
                {
                    return SqliteHelper.ExecuteBatch(DataDir + serverBaseName + GetResourceString(3112) + serverBaseName + GetResourceString(3102), sqlStatements);
                }
            }
            catch (Exception ex)
            {
                // As in ExecuteNonQueryTab, only the first statement in the list is written to the
                // log, so this path expects at least one entry.
                RecBD(sqlStatements[0], userName, serverBaseName, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 根据服务库名称，执行查询语句，并返回返回一个DataSet 
        /// </summary>
        /// <param name="commandText">查询语句</param>
        /// <param name="commandType">SQL语句的类型(CommandType.Text, 或 CommandType.StoredProcedure)</param>
        /// <returns>查询结果集(DataSet)</returns>
        public DataSet ExecuteDataSet(String serverBaseName, String commandText, CommandType commandType)
        {
            // ds stays null on failure, which is the only failure signal callers of the DataSet
            // methods receive.
            DataSet ds = null;
            String userName = String.Empty;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (serverBaseName == GetResourceString(3082))
                {
                    // commandType is passed through as given, so callers can choose Text or
                    // StoredProcedure for the helper.
                    ds = SqliteHelper.ExecuteDataSetWithType(BaseDir + serverBaseName + GetResourceString(3102), commandText, commandType);
                }
                else
                {
                    ds = SqliteHelper.ExecuteDataSetWithType(DataDir + serverBaseName + GetResourceString(3112) + serverBaseName + GetResourceString(3102), commandText, commandType);
                }
            }
            catch (Exception ex)
            {
                RecBD(commandText, userName, serverBaseName, ex.Message);
                ds = null;
            }

            return ds;
        }

        /// <summary>
        /// 根据服务库名称，执行文本查询语句，并返回一个DataSet
        /// </summary>
        /// <param name="serverBaseName">服务库名称</param>
        /// <param name="commandText">查询语句</param>
        /// <returns>查询结果集(DataSet)</returns>
        public DataSet ExecuteToDataSet(String serverBaseName, String commandText)
        {
            // This is a shortcut that fixes CommandType.Text. It inherits the logging, path rules
            // and null-on-failure result of ExecuteDataSet.
            return ExecuteDataSet(serverBaseName, commandText, CommandType.Text);
        }

        /// <summary>
        /// 执行查询语句，返回用户定义的表名称的dataSet
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <param name="TabName">表名称</param>
        /// <returns>查询结果集(DataSet)</returns>
        public DataSet ExecuteDataSetTab(String sqlStr, String TabName, String serverBaseName)
        {
            // The argument order differs from the other methods: SQL first, then table name, then
            // database name.
            DataSet ds = null;
            String userName = String.Empty;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (serverBaseName == GetResourceString(3082))
                {
                    // FillDataSet takes the database path as its last argument, unlike the other
                    // helpers, which take it first.
                    ds = SqliteHelper.FillDataSet(sqlStr, TabName, BaseDir + serverBaseName + GetResourceString(3102));
                }
                else
                {
                    ds = SqliteHelper.FillDataSet(sqlStr, TabName, DataDir + serverBaseName + GetResourceString(3112) + serverBaseName + GetResourceString(3102));
                }
            }
            catch (Exception ex)
            {
                // The raw SQL is logged, together with the database name, but not the requested
                // table name.
                RecBD(sqlStr, userName, serverBaseName, ex.Message);
                ds = null;
            }

            return ds;
        }

        /// <summary>
        /// 根据服务库名称，执行查询语句，并返回第一行第一列的值
        /// </summary>
        /// <param name="commandText">查询语句</param>
        /// <param name="commandType">SQL语句的类型(CommandType.Text, 或 CommandType.StoredProcedure)</param>
        /// <returns>查询结果</returns>
        public object ExecuteScalar(string serverBaseName, string commandText, CommandType commandType)
        {
            String userName = String.Empty;
            // A null return means either a logged failure or a null scalar from the helper, and
            // callers cannot tell the two apart.
            object obj = null;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (serverBaseName == GetResourceString(3082))
                {
                    // The command type is forwarded, so this overload honours StoredProcedure as
                    // well as Text.
                    obj = SqliteHelper.ExecuteScalarWithType(BaseDir + serverBaseName + GetResourceString(3102), commandText, commandType);
                }
                else
                {
                    obj = SqliteHelper.ExecuteScalarWithType(DataDir + serverBaseName + GetResourceString(3112) + serverBaseName + GetResourceString(3102), commandText, commandType);
                }
            }
            catch (Exception ex)
            {
                RecBD(commandText, userName, serverBaseName, ex.Message);
                obj = null;
            }

            return obj;
        }

        /// <summary>
        /// 根据服务库名称，执行查询语句，并返回第一行第一列的值
        /// </summary>
        /// <param name="commandText">查询语句</param>
        /// <returns>查询结果</returns>
        public object ExecuteScalar_tszy(string serverBaseName, string commandText)
        {
            String userName = String.Empty;
            object obj = null;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (serverBaseName == GetResourceString(3082))
                {
                    // TryExecuteScalar takes no command type. It is still wrapped in the same
                    // catch, so any exception it lets through is logged and yields null.
                    obj = SqliteHelper.TryExecuteScalar(BaseDir + serverBaseName + GetResourceString(3102), commandText);
                }
                else
                {
                    obj = SqliteHelper.TryExecuteScalar(DataDir + serverBaseName + GetResourceString(3112) + serverBaseName + GetResourceString(3102), commandText);
                }
            }
            catch (Exception ex)
            {
                RecBD(commandText, userName, serverBaseName, ex.Message);
                obj = null;
            }

            return obj;
        }

        /// <summary>
        /// 根据服务库名称，执行查询语句，并返回返回一个DbDataReader 
        /// </summary>
        /// <param name="commandText">查询语句</param>
        /// <param name="commandType">SQL语句的类型(CommandType.Text, 或 CommandType.StoredProcedure)</param>
        /// <returns>查询结果(DbDataReader)</returns>
        public DbDataReader ExecuteReader(string serverBaseName, string commandText, CommandType commandType)
        {
            // The reader is returned to the caller as produced by the helper. This method opens
            // nothing itself and closes nothing.
            DbDataReader dr = null;
            String userName = String.Empty;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (serverBaseName == GetResourceString(3082))
                {
                    // The same path rule applies as for the other data methods, using resources
                    // 3082, 3102 and 3112.
                    dr = SqliteHelper.ExecuteReaderWithType(BaseDir + serverBaseName + GetResourceString(3102), commandText, commandType);
                }
                else
                {
                    dr = SqliteHelper.ExecuteReaderWithType(DataDir + serverBaseName + GetResourceString(3112) + serverBaseName + GetResourceString(3102), commandText, commandType);
                }
            }
            catch (Exception ex)
            {
                RecBD(commandText, userName, serverBaseName, ex.Message);
                dr = null;
            }

            return dr;
        }

        /// <summary>
        /// 根据服务库名称，查询分页数据集，并返回单表的数据集总条数
        /// </summary>
        /// <param name="serverBaseName">服务库名称</param>
        /// <param name="tableName">表名称</param>
        /// <param name="strColumns">需要查询的列,逗号隔开</param>
        /// <param name="strWhere">查询条件</param>
        /// <param name="strOrder">排序字段</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="currentIndex">当前页码</param>
        /// <param name="recordOut">返回的总行数</param>
        /// <returns>分页数据集(DataTable)</returns>
        public DataTable SelectPaging(String serverBaseName, String tableName, String strColumns, String strWhere, String strOrder, int pageSize, int currentIndex, out int recordOut)
        {
            // recordOut is an out parameter, so every path must assign it. The helper assigns it
            // on success, and the catch sets it to 0.
            DataTable dt = null;
            String userName = String.Empty;
            int record;
            string sqlstr;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (serverBaseName == GetResourceString(3082))
                {
                    // Paging, counting and SQL building all happen inside GetPagedTable. This
                    // method only selects the database path.
                    dt = SqliteHelper.GetPagedTable(BaseDir + serverBaseName + GetResourceString(3102), tableName, strColumns, strWhere, strOrder, pageSize, currentIndex, out recordOut);
                }
                else
                {
                    dt = SqliteHelper.GetPagedTable(DataDir + serverBaseName + GetResourceString(3112) + serverBaseName + GetResourceString(3102), tableName, strColumns, strWhere, strOrder, pageSize, currentIndex, out recordOut);
                }
            }
            catch (Exception ex)
            {
                // The offset is rebuilt only so the failing query can be logged. Page numbers are
                // 1-based: with currentIndex 3 and pageSize 20 the offset is (3-1)*20 = 40, and
                // page 1 gives offset 0.
                record = (currentIndex - 1) * pageSize;
                // Resource 3118 is a format string filled in the order columns, table, where,
                // order, page size and offset. The result is a text reconstruction for the log,
                // not the statement that actually ran.
                sqlstr = String.Format(GetResourceString(3118), strColumns, tableName, strWhere, strOrder, pageSize.ToString(), record.ToString());
                RecBD(sqlstr, userName, serverBaseName, ex.Message);
                recordOut = 0;
                dt = null;
            }

            return dt;
        }

        /// <summary>
        /// 检查并创建指定数据库
        /// </summary>
        /// <param name="dbPath">指定的数据库名称</param>
        /// <returns>返回布尔值</returns>
        public bool SQLiteSchema_Viewsc(string dbPath)
        {
            // Despite its name, dbPath is a database name and goes through the same base or data
            // directory rule as serverBaseName elsewhere.
            bool blResult = false;
            String userName = String.Empty;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (dbPath == GetResourceString(3082))
                {
                    // EnsureDatabase returns the helper's bool, and any exception becomes false
                    // after logging.
                    blResult = SqliteHelper.EnsureDatabase(BaseDir + dbPath + GetResourceString(3102));
                }
                else
                {
                    blResult = SqliteHelper.EnsureDatabase(DataDir + dbPath + GetResourceString(3112) + dbPath + GetResourceString(3102));
                }
            }
            catch (Exception ex)
            {
                // The logged statement is the fixed text resource 3250, because no SQL is supplied
                // here.
                RecBD(GetResourceString(3250), userName, dbPath, ex.Message);
                blResult = false;
            }
            return blResult;
        }

        /// <summary>
        /// 执行查询语句返回指定表名称的数据集（按CommandType.Text执行）
        /// </summary>
        /// <param name="serverBaseName"></param>
        /// <param name="commandText"></param>
        /// <param name="commandType"></param>
        /// <param name="TabName"></param>
        /// <returns></returns>
        public DataSet ExecuteDataSet_L(String serverBaseName, String commandText, CommandType commandType, String TabName)
        {
            // The commandType argument is not forwarded. FillNamedDataSet always receives
            // CommandType.Text, an empty parameter array and the caller's table name.
            DataSet ds = null;
            string userName = String.Empty;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (serverBaseName == GetResourceString(3082))
                {
                    ds = SqliteHelper.FillNamedDataSet(BaseDir + serverBaseName + GetResourceString(3102), commandText, CommandType.Text, TabName, new SQLiteParameter[0]);
                }
                else
                {
                    ds = SqliteHelper.FillNamedDataSet(DataDir + serverBaseName + GetResourceString(3112) + serverBaseName + GetResourceString(3102), commandText, CommandType.Text, TabName, new SQLiteParameter[0]);
                }
            }
            catch (Exception ex)
            {
                RecBD(commandText, userName, serverBaseName, ex.Message);
                // This method returns null from inside the catch instead of through ds, but the
                // result is the same as in the other DataSet methods.
                return null;
            }
            return ds;
        }

        /// <summary>
        /// 结束当前事务
        /// </summary>
        /// <param name="flag"></param>
        public void Flush(bool flag)
        {
            // No database name is passed, so this ends whatever transaction SqliteHelper is
            // tracking. There is no try here, so exceptions reach the WCF caller and are not
            // logged.
            SqliteHelper.EndTransaction(flag);
        }

        /// <summary>
        /// 分块下载文件，返回文件流
        /// </summary>
        /// <param name="path"></param>
        /// <param name="offset"></param>
        /// <param name="count"></param>
        /// <param name="GUID"></param>
        /// <returns></returns>
        public Stream DownloadFileStream(string path, long offset = 0, long count = 0, string GUID = "")
        {
            // Downloads are served in chunks from an in-memory copy of the file kept in the static
            // files dictionary under the caller's GUID. Later chunk calls with the same GUID reuse
            // that copy.
            Stream streamSmall = null;
            FileInfo fi = null;
            String userName = String.Empty;
            bool blerror = false;
            // The shared cache is created on the first download and then reused by every instance
            // of the service.
            if (files == null)
            {
                files = new Dictionary<string, Stream>();
            }
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                // The requested path is resolved under the install directory. A path that leaves
                // it throws UnauthorizedAccessException, which lands in the catch, so null is
                // returned and the failure is logged.
                fi = new FileInfo(ResolveUnderBaseDirectory(path));
                // The file is loaded only when a non-empty GUID is not yet cached. With an empty
                // GUID nothing is loaded, and unless an entry for "" exists, the method returns
                // null.
                if (!(String.IsNullOrEmpty(GUID) || files.ContainsKey(GUID)))
                {
                    // For a missing file, blerror is set before returning null so that the finally
                    // block clears the GUID.
                    if (!File.Exists(fi.FullName))
                    {
                        blerror = true;
                        return null;
                    }
                    using (Stream streamLarge = new FileStream(fi.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // The whole file is copied into a MemoryStream whose initial capacity is
                        // the file length cast to int. The cached copy therefore holds the entire
                        // file in memory, however small the requested chunk is.
                        Stream streamCache = new MemoryStream((int)streamLarge.Length);
                        streamLarge.CopyTo(streamCache);
                        streamLarge.Close();
                        // Add would throw on a duplicate key, but the ContainsKey test above keeps
                        // an existing GUID from reaching this line.
                        files.Add(GUID, streamCache);
                    }
                }
                if (files.ContainsKey(GUID))
                {
                    // fi.Length is re-read from disk, not from the cached copy. An offset at or
                    // past that length returns an empty reader and ends the download; for example,
                    // with length 1000 and offset 1000 the cache entry is dropped.
                    if (offset >= fi.Length)
                    {
                        streamSmall = new CusStreamReader(files[GUID], 0, 0);
                        blerror = true;
                        return streamSmall;
                    }
                    // A count of 0 means the rest of the file. For a length of 1000 and an offset
                    // of 200 this gives a count of 800, and because everything left is sent,
                    // blerror is also set so the cached copy is released.
                    if (count == 0) { count = fi.Length - offset; blerror = true; }
                    // CusStreamReader is given the shared cached stream together with an offset
                    // and count. The cached MemoryStream itself is never sliced or copied here.
                    streamSmall = new CusStreamReader(files[GUID], offset, count);
                }
                return streamSmall;
            }
            catch (Exception ex)
            {
                RecBD(GetResourceString(3262), userName, path, ex.Message);
                blerror = true;
                return null;
            }
            finally
            {
                // blerror is set on errors, on a missing file, on reads past the end and on
                // whole-remainder reads. Each of these clears the GUID's cache entry, while
                // ordinary partial chunks keep it for the next call.
                if (blerror) RemoveFile(GUID);
                if (streamSmall != null) streamSmall.Close();
                if (streamSmall != null) streamSmall.Dispose();
            }
        }

        /// <summary>
        /// 移除缓存的文件流
        /// </summary>
        /// <param name="guid"></param>
        private void RemoveFile(string guid)
        {
            // The key is checked first, so removing a GUID that was never cached, or was already
            // removed, does nothing.
            if (files.ContainsKey(guid)) { files.Remove(guid); }
        }

        /// <summary>
        /// 将相对路径解析为服务安装目录下的绝对路径，超出该目录时抛出异常
        /// </summary>
        /// <param name="relativePath">相对路径</param>
        /// <returns>绝对路径</returns>
        private static string ResolveUnderBaseDirectory(string relativePath)
        {
            // The base directory is normalised to a full path ending in a separator. Without the
            // trailing separator, a sibling such as C:\app2\x would pass a prefix test against
            // C:\app.
            string baseDir = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }
            // GetFullPath collapses ".." segments before the check. From base C:\app\, "..\x"
            // becomes C:\x, which fails the case-insensitive prefix test and throws with the
            // relative path as the message.
            string fullPath = Path.GetFullPath(baseDir + relativePath);
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException(relativePath);
            }
            return fullPath;
        }

        /// <summary>
        /// 拷贝服务器端文件
        /// </summary>
        /// <param name="fromFile">本服务器端源文件路径</param>
        /// <param name="toFile">本服务器端目标文件路径</param>
        /// <param name="overwrite">是否覆盖</param>
        public void CopyFile(String fromFile, String toFile, bool overwrite)
        {
            String userName = String.Empty;
            string str1;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                // Both paths are resolved before anything on disk changes, so a path outside the
                // install directory throws before any folder is created.
                string fromFullPath = ResolveUnderBaseDirectory(fromFile);
                string toFullPath = ResolveUnderBaseDirectory(toFile);
                str1 = String.Empty;
                // If the target path contains resource 2976, the folder to ensure is the text
                // before the last occurrence of resource 3112. Otherwise the whole target path is
                // treated as a folder and created.
                if (!toFullPath.Contains(GetResourceString(2976)))
                {
                    str1 = toFullPath;
                }
                else
                {
                    str1 = toFullPath.Substring(0, toFullPath.LastIndexOf(GetResourceString(3112)));
                }
                if (!Directory.Exists(str1))
                {
                    Directory.CreateDirectory(str1);
                }
                // A missing source file is not an error. Nothing is copied, nothing is logged, and
                // the call returns normally.
                if (File.Exists(fromFullPath))
                {
                    File.Copy(fromFullPath, toFullPath, overwrite);
                }
            }
            catch (Exception ex)
            {
                RecBD(GetResourceString(3274), userName, GetResourceString(3286) + fromFile + GetResourceString(3300) + toFile, ex.Message);
                // Unlike most operations here, the failure is logged and then rethrown, so the WCF
                // caller receives the exception.
                throw;
            }
        }

        /// <summary>
        /// 删除服务器指定文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public void DeleteFile(string filePath)
        {
            // The method has no result. Failures are logged and never rethrown, so callers such as
            // ReceiveFile simply continue after calling it.
            String userName = String.Empty;
            String exceptionMsg = String.Empty;

            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                if (File.Exists(filePath))
                {
                    // The delete goes through ResolveUnderBaseDirectory, so a path outside the
                    // install directory throws and is logged rather than deleted.
                    File.Delete(ResolveUnderBaseDirectory(filePath));
                }
                else
                {
                    exceptionMsg = GetResourceString(3314);
                }
            }
            catch (Exception ex)
            {
                exceptionMsg = ex.Message;
                RecBD(GetResourceString(3334), userName, filePath, exceptionMsg);
            }
        }

        /// <summary>
        /// 删除服务器指定文件目录
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public void DeleteDirectory(string filePath)
        {
            String userName = String.Empty;
            String exceptionMsg = String.Empty;

            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                // The resolution happens before the existence test, so both the test and the
                // delete use the same absolute path under the install directory.
                string fullPath = ResolveUnderBaseDirectory(filePath);
                if (Directory.Exists(fullPath))
                {
                    // The recursive flag removes every file and subfolder beneath the directory in
                    // a single call.
                    Directory.Delete(fullPath, true);
                }
                else
                {
                    exceptionMsg = GetResourceString(3346);
                }
            }
            catch (Exception ex)
            {
                exceptionMsg = ex.Message;
                // A directory that does not exist is not logged. Only exceptions reach RecBD, with
                // the caller's path as given.
                RecBD(GetResourceString(3362), userName, filePath, exceptionMsg);
            }
        }

        /// <summary>
        /// 接收文件（客户端-WCF-服务端）
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public bool ReceiveFile(Stream stream)
        {
            // The upload body arrives as the stream, while the destination comes from a separate
            // message header. An existing file is extended by appending; otherwise a new file is
            // created.
            String userName = String.Empty;
            String toFilePath = String.Empty;
            String upFilePath = String.Empty;
            Boolean flag = false;
            Stream fs = null;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                    // The destination path is read from header 3376 in the same namespace as the
                    // user name. Without a WCF context it stays empty and resolves to the install
                    // directory itself.
                    upFilePath = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3376), GetResourceString(3070));
                }
                toFilePath = upFilePath;
                string toFullPath = ResolveUnderBaseDirectory(toFilePath);
                // An existing target is opened in Append mode, so repeated calls with the same
                // header send a file in consecutive pieces.
                if (File.Exists(toFullPath))
                {
                    using (fs = new FileStream(toFullPath, FileMode.Append))
                    {
                        // CopyStream disposes both streams and returns false when the source
                        // yielded no bytes.
                        flag = CopyStream(stream, fs);
                        if (flag == false)
                        {
                            // An empty upload is treated as a failure: the whole target file is
                            // deleted, including data written by earlier append calls.
                            DeleteFile(toFilePath);
                            flag = false;
                        }
                        else
                        {
                            flag = true;
                        }
                    }
                }
                else
                {
                    string TEMP_BaseDir = "";
                    // The folder created depends on GlobalSystemParam.IsAnyCompanyLogin. When it
                    // is set, the folder is the part of the relative path before the last resource
                    // 3112; otherwise it is the fixed folder resource 3396. The file is still
                    // written at toFullPath.
                    if (GlobalSystemParam.IsAnyCompanyLogin)
                    {
                        TEMP_BaseDir = AppDomain.CurrentDomain.BaseDirectory + toFilePath.Substring(0, toFilePath.LastIndexOf(GetResourceString(3112)));
                    }
                    else
                    {
                        TEMP_BaseDir = AppDomain.CurrentDomain.BaseDirectory + GetResourceString(3396);
                    }
                    if (!Directory.Exists(TEMP_BaseDir))
                    {
                        Directory.CreateDirectory(TEMP_BaseDir);
                    }
                    // CreateNew throws if the file appeared after the existence check above. That
                    // exception goes to the catch, which deletes the target and returns false.
                    using (fs = new FileStream(toFullPath, FileMode.CreateNew))
                    {
                        flag = CopyStream(stream, fs);
                        if (flag == false)
                        {
                            DeleteFile(toFilePath);
                            flag = false;
                        }
                        else
                        {
                            flag = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RecBD(GetResourceString(3418), userName, toFilePath, ex.Message);
                // Any failure, including a rejected path, triggers a delete of the target. That
                // delete logs its own failure and does not throw.
                DeleteFile(toFilePath);
                flag = false;
            }
           return  flag;
        }

        /// <summary>
        /// 拷贝DLDB版本文件
        /// </summary>
        /// <param name="qylx">企业类型</param>
        /// <param name="cpcode">产品代码</param>
        /// <param name="nsrdj_no">纳税人登记号</param>
        public bool CopyDLDBFile(int qylx, string cpcode, string nsrdj_no)
        {
            // This call delegates entirely to CommonFunctions, with no user lookup, logging or
            // catch at this level.
            return CommonFunctions.CopyDLDBFile(qylx, cpcode, nsrdj_no);
        }

        /// <summary>
        /// 根据相对路径获取服务器上文件的绝对路径
        /// </summary>
        /// <param name="filePath">文件相对路径</param>
        /// <returns>文件绝对路径</returns>
        public string GetFilePath(string filePath)
        {
            String fileFullPath = String.Empty;
            String userName = String.Empty;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }

                // The path is resolved only so the existence check stays inside the install
                // directory.
                string resolvedPath = ResolveUnderBaseDirectory(filePath);
                if (File.Exists(resolvedPath))
                {
                    // The returned path is the base directory joined with the caller's text as
                    // given, not the normalised resolved path. So "a\..\b.txt" comes back with its
                    // ".." segments still in place.
                    fileFullPath = AppDomain.CurrentDomain.BaseDirectory + filePath;
                }
            }
            catch (Exception)
            {
                // Errors, including paths outside the install directory, produce an empty string
                // and are not logged.
                fileFullPath = String.Empty;
            }

            return fileFullPath;
        }

        /// <summary>
        /// 获取相关文件名称
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public string[] GetSetUpInfo(String type)
        {
            List<string> str = new List<string>();
            // Only the names of subdirectories of the folder given by resource 3430 are collected,
            // not file names. A missing folder yields an empty array rather than null.
            String path = AppDomain.CurrentDomain.BaseDirectory + GetResourceString(3430);
            if (Directory.Exists(path))
            {
                DirectoryInfo di = new DirectoryInfo(path);
                DirectoryInfo[] dis = di.GetDirectories();
                foreach (var item in dis)
                {
                    str.Add(item.Name);
                }
            }

            return str.ToArray();
        }

        /// <summary>
        /// 文件流拷贝（2M缓冲）
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        private bool CopyStream(Stream source, Stream target)
        {
            bool flag = false;
            // The buffer is 2 MiB (2,097,152 bytes) and is filled completely before each write.
            // For example, reads of 1.5 MiB and then 0.5 MiB trigger exactly one write, and
            // writeCount is reset to 0.
            int bufferSize = 1024 * 1024 * 2;
            byte[] buffer = new byte[bufferSize];
            int readCount = 0;
            int writeCount = 0;
            try
            {
                // Each read is placed after the bytes already buffered and asks only for the space
                // left. This lets short reads from network streams accumulate into full blocks.
                while ((readCount = source.Read(buffer, writeCount, bufferSize - writeCount)) > 0)
                {
                    // flag turns true once any byte is read, so an empty source returns false
                    // without writing anything.
                    flag = true;
                    writeCount += readCount;
                    if (writeCount == bufferSize)
                    {
                        target.Write(buffer, 0, writeCount);
                        writeCount = 0;
                    }
                }
                // After the source ends, whatever partial block remains in the buffer is written
                // out.
                if (writeCount > 0) target.Write(buffer, 0, writeCount);
                if (target != null) target.Close();
            }
            catch (Exception ex)
            {
                flag = false;
                throw ex;
            }
            finally
            {
                // Both streams are disposed here on every path. Callers must not use either stream
                // afterwards, and the target's using block disposes it again.
                source.Dispose();
                target.Dispose();
            }
            return flag;
        }

        /// <summary>
        /// 通用的后台方法
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="pams">参数数组</param>
        /// <returns></returns>
        public object CommonMethod(String methodName, String systype = "", object[] pams = null)
        {
            String userName = String.Empty;
           
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                // Dispatch compares methodName with resource strings, and each match creates a new
                // UpdateServersOperate and passes pams along. Every branch returns null, and an
                // unrecognised name also returns null without logging anything.
                if (methodName == GetResourceString(3442))
                {
                    new UpdateServersOperate().Record_qy_sb_ym(pams);
                    return null;
                }
                if (methodName == GetResourceString(3518))
                {
                    new UpdateServersOperate().create_khdaFile();
                    return null;
                }
                if (methodName == GetResourceString(3476))
                {
                     new UpdateServersOperate().UpdSysInf(pams);
                    return null;
                }
                if (methodName == GetResourceString(3498))
                {
                    new UpdateServersOperate().DelOldDB(pams);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // systype is used only as the database-name field of the log entry when an
                // operation fails.
                RecBD(methodName, userName, systype, ex.Message);
                return null;
            }
            return null;
        }

        /// <summary>
        /// 检测服务端是否有更高版本
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="sb_version">版本</param>
        /// <returns></returns>
        public string[] ChkVersion(String type, String sb_version, String patchVersion)
        {
            String userName = String.Empty;
            String currentVersion = String.Empty;
            String exceptionMsg = String.Empty;
            string[] info = null;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }

                // The server's version comes from GlobalSystemParam.CurrSysVersion, not from the
                // request.
                currentVersion = GlobalSystemParam.CurrSysVersion;
                // The last version segment is compared only when patchVersion equals resource
                // 3548, which is the same text GetVersionResult returns for equal versions.
                info = GetVersionResult(sb_version, currentVersion, GetResourceString(3548) == patchVersion);
            }
            catch (Exception ex)
            {
                // The log line joins the type, both client version fields, the server version and
                // exceptionMsg using resource separators.
                RecBD(GetResourceString(3554), userName, String.Concat(new string[] { type,
                               GetResourceString(3566),
                               sb_version,
                               GetResourceString(3584),
                               patchVersion,
                               GetResourceString(3590),
                               currentVersion,
                               GetResourceString(3584),
                               exceptionMsg }), ex.Message);
                info = null;
            }
            return info;
        }

        /// <summary>
        /// 比较版本并生成检测结果
        /// </summary>
        /// <param name="sbVersion">客户端版本</param>
        /// <param name="currentVersion">服务器版本</param>
        /// <param name="blSmallVer">是否比较最后一段</param>
        /// <returns></returns>
        private string[] GetVersionResult(String sbVersion, String currentVersion, bool blSmallVer)
        {
            String sx = String.Empty;
            String cx = String.Empty;
            string[] strArray = null;
            int intResult = 0;

            sx = sbVersion;
            cx = currentVersion;
            // The result always has two slots. Slot 0 holds a status, and slot 1 holds a message
            // or stays null.
            strArray = new string[2];
            intResult = CompareVersion(sx, cx, blSmallVer);
            // Equal versions give status 3548 with a null message. Otherwise the status is 3618,
            // and the message names the client version first when the client is newer, or the
            // server version first when the server is newer.
            if (intResult == 0)
            {
                strArray[0] = GetResourceString(3548);
            }
            else if (intResult > 0)
            {
                strArray[0] = GetResourceString(3618);
                strArray[1] = String.Concat(new string[] { GetResourceString(3696), sx, GetResourceString(3712), cx, GetResourceString(3746) });
            }
            else
            {
                strArray[0] = GetResourceString(3618);
                strArray[1] = String.Concat(new string[] { GetResourceString(3624), cx, GetResourceString(3652), sx, GetResourceString(3674) });
            }
            return strArray;
        }

        /// <summary>
        /// 获取最大版本号
        /// </summary>
        /// <param name="versions"></param>
        /// <returns></returns>
        public string MaxVersion(string[] versions)
        {
            // maxVer starts as null, so the first element is compared with null through
            // SqliteHelper.CompareStrings. A null or empty array returns null without comparing
            // anything.
            String maxVer = null;
            if (versions == null || versions.Length == 0)
            {
                return maxVer;
            }
            for (var i = 0; i < versions.Length; i++)
            {
                // An element replaces the current maximum only when it compares strictly greater,
                // so among equal versions the earliest one is kept.
                if (SqliteHelper.CompareStrings(versions[i], maxVer) > 0)
                {
                    maxVer = versions[i];
                }
            }
            return maxVer;
        }

        /// <summary>
        /// 比较大小
        /// </summary>
        /// <param name="strCliVer"></param>
        /// <param name="strSerVer"></param>
        /// <param name="blSmallVer">是否比较最后一段</param>
        /// <returns>返回相等为0、大于1、小于-1</returns>
        public int CompareVersion(string strCliVer, string strSerVer, bool blSmallVer)
        {
            string[] sArray = null;
            string[] serArray = null;
            int i;
            int size;
            int intResult = 0;

            // Both versions are split on '.' only, so "1.2.3" gives three segments.
            sArray = strCliVer.Split(new char[] { '.' });
            serArray = strSerVer.Split(new char[] { '.' });
            if (sArray == null || serArray == null)
            {
                intResult = 0;
            }
            else if (strCliVer == strSerVer)
            {
                intResult = 0;
            }
            else if (sArray.Length != serArray.Length || sArray.Length == 0)
            {
                if (sArray.Length < serArray.Length)
                {
                    intResult = -1;
                }
                else if (sArray.Length > serArray.Length)
                {
                    intResult = 1;
                }
                else
                {
                    intResult = 0;
                }
            }
            else
            {
                // When blSmallVer is false, the last segment is skipped. "1.2.3" against "1.2.9"
                // returns 0 in that case, and -1 when blSmallVer is true.
                size = blSmallVer ? sArray.Length : sArray.Length - 1;
                for (i = 0; i < size; i++)
                {
                    if (!(sArray[i] == serArray[i]))
                    {
                        // Segments are compared as text first and parsed only when they differ,
                        // and <= sends numerically equal pairs to -1. So "01" against "1" returns
                        // -1. A non-numeric segment makes int.Parse throw, which ChkVersion
                        // catches.
                        if (int.Parse(sArray[i]) <= int.Parse(serArray[i]))
                        {
                            intResult = -1;
                            break;
                        }
                        else
                        {
                            intResult = 1;
                            break;
                        }
                    }
                }
            }
            return intResult;
        }

        /// <summary>
        /// 记录业务日志
        /// </summary>
        public void RecBD(string sqlStr, string username, string serverBaseName, string exMsg)
        {
            String ipAddress = String.Empty;
            try
            {
                // GetIP rethrows its failures. Here they are caught, the address becomes resource
                // 3772, and the error text is appended to the logged message.
                ipAddress = GetIP();
            }
            catch (Exception ex)
            {
                ipAddress = GetResourceString(3772);
                exMsg = exMsg + GetResourceString(3794) + ex.Message;
            }

            // Empty addresses and user names are both replaced by resource 3828, the same value
            // GetIP returns outside a WCF call.
            if (String.IsNullOrEmpty(ipAddress))
            {
                ipAddress = GetResourceString(3828);
            }
            if (String.IsNullOrEmpty(username))
            {
                username = GetResourceString(3828);
            }
            try
            {
                // Values are inserted straight into SQL text. Each has every occurrence of
                // resource 4080 replaced by resource 4086 and is then wrapped between resources
                // 4056 and 4070, with a new Guid formatted by resource 4064 as the first value.
                String quote = GetResourceString(4080);
                String escapedQuote = GetResourceString(4086);
                StringBuilder parSql = new StringBuilder();
                parSql.Append(GetResourceString(3846));
                parSql.Append(GetResourceString(3900));
                parSql.Append(GetResourceString(4032));
                parSql.Append(GetResourceString(4056) + Guid.NewGuid().ToString(GetResourceString(4064)) + GetResourceString(4070));
                parSql.Append(GetResourceString(4056) + (ipAddress ?? String.Empty).Replace(quote, escapedQuote) + GetResourceString(4070));
                // sqlStr and exMsg are not null-coalesced like the other values. A null in either
                // throws inside this try and is swallowed, so no entry is written.
                parSql.Append(GetResourceString(4056) + sqlStr.Replace(quote, escapedQuote) + GetResourceString(4070));
                parSql.Append(GetResourceString(4056) + (username ?? String.Empty).Replace(quote, escapedQuote) + GetResourceString(4070));
                parSql.Append(GetResourceString(4056) + (serverBaseName ?? String.Empty).Replace(quote, escapedQuote) + GetResourceString(4070));
                parSql.Append(GetResourceString(4056) + exMsg.Replace(quote, escapedQuote) + GetResourceString(4094));
                parSql.Append(GetResourceString(4102));
                // The log goes to the database at BaseDir + resource 4110. Any failure is silently
                // ignored, so logging never affects the operation being logged.
                SqliteHelper.ExecuteNonQueryWithType(BaseDir + GetResourceString(4110), parSql.ToString(), System.Data.CommandType.Text);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 获取客户端IP地址
        /// </summary>
        /// <returns></returns>
        public string GetIP()
        {
            String result;
            try
            {
                OperationContext context = OperationContext.Current;
                if (context == null)
                {
                    // Without a WCF context, resource 3828 is returned instead of an address.
                    result = GetResourceString(3828);
                }
                else
                {
                    MessageProperties properties = context.IncomingMessageProperties;
                    // The as-cast yields null if the property is not a
                    // RemoteEndpointMessageProperty. Reading Address would then throw, and that
                    // exception is rethrown to the caller.
                    RemoteEndpointMessageProperty endpointProperty = properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                    result = endpointProperty.Address;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// 打开服务主机
        /// </summary>
        /// <param name="serviceType">服务的类型</param>
        /// <param name="uri">服务的Url</param>
        public static void OpenHost(Type serviceType, String uri)
        {
            try
            {
                // The new host replaces the static reference, and the Closing handler is attached
                // before Open so that it also fires when a failed open is closed.
                host = new ServiceHost(serviceType, new Uri(uri));
                host.Closing += new EventHandler(OnHostClosing);
                host.Open();
            }
            catch (Exception)
            {
                // On failure the host is aborted and closed unless it is already closed, and then
                // the exception is rethrown to the caller.
                if (host != null && host.State != CommunicationState.Closed)
                {
                    host.Abort();
                    host.Close();
                }
                throw;
            }
        }

        /// <summary>
        /// 服务关闭时删除更新目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnHostClosing(object sender, EventArgs e)
        {
            // When the host closes, the folder named by resource 4136 under the base directory is
            // removed recursively together with its contents.
            if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + GetResourceString(4136)))
            {
                Directory.Delete(AppDomain.CurrentDomain.BaseDirectory + GetResourceString(4136), true);
            }
        }

        /// <summary>
        /// 关闭服务主机
        /// </summary>
        public static void CloseHost()
        {
            // The method does nothing if no host was opened or the host is already closed, so
            // repeated calls are harmless.
            if (host == null || host.State == CommunicationState.Closed)
            {
                return;
            }
            // Abort is called before Close, so in-flight calls are dropped rather than allowed to
            // finish, and Closing still fires.
            host.Abort();
            host.Close();
        }

        /// <summary>
        /// 读取服务配置文件
        /// </summary>
        /// <returns></returns>
        public string ReadXML()
        {
            String userName = String.Empty;
            XmlReader reader = null;
            String readResult = "";
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                XmlDocument xmlDoc = new XmlDocument();
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // Comments are dropped on load, so the returned OuterXml never contains the file's
                // XML comments.
                readerSettings.IgnoreComments = true;
                reader = XmlReader.Create(ConfigFilePath, readerSettings);
                xmlDoc.Load(reader);
                readResult = xmlDoc.OuterXml;
                // The whole document is returned as one string, and the constructor ignores it.
                return readResult;
            }
            catch (Exception ex)
            {
                // On failure the error is logged twice, to the log database through RecBD and
                // through WriteExceptionLog, and an empty string is returned.
                RecBD(GetResourceString(4164), userName, GetResourceString(4176), ex.Message);
                CommonFunctions.WriteExceptionLog(ex, GetResourceString(4192));
                return readResult;
            }
            finally
            {
                // The reader is closed on every path, including a failed load, so the
                // configuration file is not left open.
                if (reader != null) reader.Close();
            }
        }

        /// <summary>
        /// 写入服务配置文件
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool SaveXML(String text)
        {
            String userName = String.Empty;
            XmlDocument xmlDoc = null;
            try
            {
                if (OperationContext.Current != null)
                {
                    userName = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(GetResourceString(3050), GetResourceString(3070));
                }
                xmlDoc = new XmlDocument();
                // The text is parsed before anything is written, so malformed XML throws and
                // returns false without touching the existing file.
                xmlDoc.LoadXml(text);
                // Save overwrites the configuration file in place at ConfigFilePath.
                xmlDoc.Save(ConfigFilePath);
                return true;
            }
            catch (Exception ex)
            {
                RecBD(GetResourceString(4212), userName, GetResourceString(4176), ex.Message);
                CommonFunctions.WriteExceptionLog(ex, GetResourceString(4192));
                return false;
            }
        }
        /// <summary>
        /// 下载文件缓存流
        /// </summary>
        public static Dictionary<String, Stream> files;
    }
}
