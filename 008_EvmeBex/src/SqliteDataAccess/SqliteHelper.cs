/*
 * Runs SQL against a password-protected SQLite database through System.Data.SQLite, and can map
 * result rows onto objects. Every helper makes its own connection and applies
 * GlobalSystemParam.DBPassword before opening it. It then does one of three things: runs a
 * statement inside a ReadCommitted transaction, returns a reader that owns its connection, or
 * fills a DataSet that DataSetToIList maps onto objects by property name. PrepareCommand is the
 * shared step that opens the connection, binds the command, optionally starts the transaction and
 * appends parameters. All SQL text and messages come from GetResourceString by integer index, and
 * the paging helpers assemble whole statements from those fragments. A separate group keeps one
 * connection, command and transaction in static fields across calls, and EnsureDatabase switches
 * the file to the current password when only an older one opens it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
#region SQLite增加相关引用
using System.Data.SQLite;
using ETRIMP_Common;
#endregion
using System.IO;
using System.Reflection;

namespace SqliteDataAccess
{
    /// <summary>
    /// The class is static, so the three cached fields and the cached key are shared by every
    /// caller in the process. Every other method opens and releases its own connection and holds
    /// nothing between calls.
    /// </summary>
    internal static class SqliteHelper
    {
        /// <summary>
        /// ExecuteCachedCommand creates _cachedConnection, _cachedCommand and _cachedTransaction
        /// together. EndTransaction or the failure path of ExecuteCachedCommand releases them
        /// together, so between calls either all three are set or all are null.
        /// </summary>
        private static SQLiteConnection _cachedConnection;
        private static SQLiteCommand _cachedCommand;
        private static SQLiteTransaction _cachedTransaction;
        /// <summary>
        /// Records the connectionKey that the cached connection was opened for. A different key
        /// passed to ExecuteCachedCommand forces a rollback and a fresh connection. EndTransaction
        /// does not clear it, but the null connection it leaves already forces a rebuild.
        /// </summary>
        private static string _cachedKey;
        /// <summary>
        /// Built once, on first use, by GetPagedEntitiesWithOrder. It maps each module string read
        /// from the resource table to that string's position in keyOffsets, and that position is
        /// the case number the switch there dispatches on.
        /// </summary>
        private static Dictionary<string, int> KeyIndexes;

        /// <summary>
        /// Every SQL fragment, format string and error message in this class is fetched through
        /// this call by integer index. Changing an index changes the text used, not the code path.
        /// </summary>
        internal static string GetResourceString(int index)
        {
            return ResourceLookup.ResourceLookup.Get(index);
        }

        #region 执行 SQLite Sql语句，返回受影响的行数
        /// <summary>
        /// 执行 SQLite Sql语句，返回受影响的行数
        /// </summary>
        internal static int ExecuteNonQuery2(string connectionString, SQLiteCommand cmd)
        {
            // Runs a caller-built command. Its own CommandText and CommandType are fed back
            // through PrepareCommand unchanged, and any parameters already on it stay, because
            // PrepareCommand only appends. The command is bound to a new connection that the using
            // block disposes on return.
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");

            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                // The password is set before PrepareCommand opens the connection, so the open uses
                // it. Every helper here keeps this order.
                connection.SetPassword(GlobalSystemParam.DBPassword);
                SQLiteTransaction trans = null;
                // With useTransaction true, trans comes back holding a ReadCommitted transaction
                // that is already assigned to cmd.
                PrepareCommand(cmd, connection, ref trans, true, cmd.CommandType, cmd.CommandText);
                try
                {
                    int val = cmd.ExecuteNonQuery();
                    // The commit happens only after the statement succeeds. The count returned is
                    // the row count the statement reported.
                    trans.Commit();
                    return val;
                }
                catch (Exception ex)
                {
                    // A failure of either the statement or the commit undoes this transaction's
                    // work before the exception reaches the caller.
                    trans.Rollback();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 执行 SQLite Sql语句，返回受影响的行数
        /// </summary>
        internal static int ExecuteNonQueryWithType(string connectionString, string commandText, CommandType commandType)
        {
            // Follows the same flow as ExecuteNonQuery2 but builds a fresh command from the given
            // text and type. An empty connection string or empty command text is rejected before
            // any connection is made.
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");
            if (string.IsNullOrEmpty(commandText))
                throw new ArgumentNullException(GetResourceString(4260));

            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.SetPassword(GlobalSystemParam.DBPassword);
                SQLiteTransaction trans = null;
                PrepareCommand(cmd, connection, ref trans, true, commandType, commandText);
                try
                {
                    int val = cmd.ExecuteNonQuery();
                    trans.Commit();
                    return val;
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// The given parameters join a fresh command in array order. Passing none yields an empty
        /// params array, which PrepareCommand's loop simply skips.
        /// </summary>
        internal static int ExecuteNonQueryWithParams(string connectionString, string commandText, CommandType commandType, params SQLiteParameter[] cmdParms)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");
            if (string.IsNullOrEmpty(commandText))
                throw new ArgumentNullException(GetResourceString(4260));

            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.SetPassword(GlobalSystemParam.DBPassword);
                SQLiteTransaction trans = null;
                PrepareCommand(cmd, connection, ref trans, true, commandType, commandText, cmdParms);
                try
                {
                    int val = cmd.ExecuteNonQuery();
                    trans.Commit();
                    return val;
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs every statement in commandTextList, in list order, on one reused command inside one
        /// transaction, and reports the outcome as a bool instead of throwing. Only failures after
        /// the transaction has begun become false; an error while opening the connection
        /// propagates. Unlike the helpers above, it does not check the connection string.
        /// </summary>
        internal static bool ExecuteBatch(string connectionString, List<string> commandTextList, IList<object[]> values = null)
        {
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                conn.SetPassword(GlobalSystemParam.DBPassword);
                if (conn.State == ConnectionState.Closed)
                    conn.Open();
                // The transaction is begun before the try, so the catch always has a transaction
                // to roll back.
                SQLiteTransaction trans = conn.BeginTransaction();
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        for (int i = 0; i < commandTextList.Count; i++)
                        {
                            cmd.CommandText = commandTextList[i];
                            // each statement's own positional values (?), where given (DataOperationFunctions.WithValues)
                            cmd.Parameters.Clear();
                            // When values is given, it is indexed in step with commandTextList:
                            // values[i] holds statement i's positional values, and a null entry
                            // means no parameters. A null value binds DBNull.Value, that is, SQL
                            // NULL. Example: commands {A, B} with values {[1, null], null} run A
                            // with 1 and NULL, then B with none. A values list shorter than the
                            // command list makes values[i] throw, which rolls back and returns
                            // false.
                            foreach (object value in (values == null ? null : values[i]) ?? new object[0])
                                cmd.Parameters.Add(new SQLiteParameter { Value = value ?? DBNull.Value });
                            cmd.ExecuteNonQuery();
                        }
                        trans.Commit();
                        return true;
                    }
                }
                catch (Exception)
                {
                    // The exception is swallowed, so callers only see false, and every statement
                    // of the batch is undone.
                    trans.Rollback();
                    return false;
                }
            }
        }
        #endregion
        #region 执行 Sql 语句，返回第一行第一列数据
        /// <summary>
        /// 执行 Sql 语句，返回第一行第一列数据
        /// </summary>
        internal static object ExecuteScalar3(string connectionString, SQLiteCommand cmd)
        {
            // Scalar counterpart of ExecuteNonQuery2. The caller's command keeps its text, type
            // and parameters and runs inside a committed transaction on a new connection.
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");

            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.SetPassword(GlobalSystemParam.DBPassword);
                SQLiteTransaction trans = null;
                PrepareCommand(cmd, connection, ref trans, true, cmd.CommandType, cmd.CommandText);
                try
                {
                    // Returns the first column of the first row. No rows gives null, and a SQL
                    // NULL gives DBNull.Value.
                    object val = cmd.ExecuteScalar();
                    trans.Commit();
                    return val;
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 执行 Sql 语句，返回第一行第一列数据
        /// </summary>
        internal static object ExecuteScalarWithType(string connectionString, string commandText, CommandType commandType)
        {
            // Only this variant uses IsNullOrWhiteSpace, so text made only of spaces is rejected
            // here while the sibling helpers pass it on to SQLite. All three paging helpers get
            // their totals through this method.
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");
            if (string.IsNullOrWhiteSpace(commandText))
                throw new ArgumentNullException(GetResourceString(4260));

            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.SetPassword(GlobalSystemParam.DBPassword);
                SQLiteTransaction trans = null;
                PrepareCommand(cmd, connection, ref trans, true, commandType, commandText);
                try
                {
                    object val = cmd.ExecuteScalar();
                    trans.Commit();
                    return val;
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 执行 Sql 语句，返回第一行第一列数据
        /// </summary>
        internal static object ExecuteScalarWithParams(string connectionString, string commandText, CommandType commandType, params SQLiteParameter[] cmdParms)
        {
            // GetPagedEntitiesWithOrder uses this overload for its count whenever condition values
            // are present, so the count binds the same positional parameters as the final query.
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");
            if (string.IsNullOrEmpty(commandText))
                throw new ArgumentNullException(GetResourceString(4260));

            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.SetPassword(GlobalSystemParam.DBPassword);
                SQLiteTransaction trans = null;
                PrepareCommand(cmd, connection, ref trans, true, commandType, commandText, cmdParms);
                try
                {
                    object val = cmd.ExecuteScalar();
                    trans.Commit();
                    return val;
                }
                catch (Exception)
                {
                    trans.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 执行 Sql 语句，返回第一行第一列数据
        /// </summary>
        internal static object TryExecuteScalarWithParams(string connectionString, object command, params object[] pam)
        {
            // The command arrives as object and is cast, so a non-string command fails inside the
            // try and yields null. Each element of pam is added straight to Parameters, so the
            // elements are expected to be SQLiteParameter objects; anything the collection rejects
            // also ends in null.
            try
            {
                using (SQLiteConnection cnn = new SQLiteConnection(connectionString))
                {
                    cnn.SetPassword(GlobalSystemParam.DBPassword);
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand((string)command, cnn))
                    {
                        cmd.CommandTimeout = 60;
                        for (int i = 0; pam != null && i < pam.Length; i++)
                            cmd.Parameters.Add(pam[i]);
                        object val = cmd.ExecuteScalar();
                        // When no row comes back, the null result is turned into the string "0". A
                        // SQL NULL arrives as DBNull and passes through unchanged. A caller
                        // therefore sees null only when something failed, and "0" when the query
                        // matched nothing.
                        if (val == null)
                        {
                            int cnt = 0;
                            val = cnt.ToString();
                        }
                        return val;
                    }
                }
            }
            catch (Exception)
            {
                // Every failure, including failing to open the connection or a bad password,
                // returns null without any logging.
                return null;
            }
        }

        /// <summary>
        /// 执行 Sql 语句，返回第一行第一列数据
        /// </summary>
        internal static object TryExecuteScalar(string connectionString, object command)
        {
            // Parameterless twin of TryExecuteScalarWithParams: the same 60-second timeout, the
            // same "0" for an empty result, and the same null on failure.
            try
            {
                using (SQLiteConnection cnn = new SQLiteConnection(connectionString))
                {
                    cnn.SetPassword(GlobalSystemParam.DBPassword);
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand((string)command, cnn))
                    {
                        cmd.CommandTimeout = 60;
                        object val = cmd.ExecuteScalar();
                        if (val == null)
                        {
                            int cnt = 0;
                            val = cnt.ToString();
                        }
                        return val;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
        #region 执行SQL 语句，返回DataReader
        /// <summary>
        /// Returns an open reader over a connection that this method never disposes.
        /// CommandBehavior.CloseConnection ties the connection's lifetime to the reader, so the
        /// caller must close or dispose the reader to release it. Reads start no transaction.
        /// </summary>
        internal static DbDataReader ExecuteReader2(string connectionString, SQLiteCommand cmd)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");

            SQLiteConnection cnn = new SQLiteConnection(connectionString);
            cnn.SetPassword(GlobalSystemParam.DBPassword);
            SQLiteTransaction trans = null;
            PrepareCommand(cmd, cnn, ref trans, false, cmd.CommandType, cmd.CommandText);
            try
            {
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                // Rethrows as a new Exception whose message is the original's full ToString text,
                // stack trace included, and whose inner exception is the original's inner
                // exception.
                throw new Exception(ex.ToString(), ex.InnerException);
            }
        }

        /// <summary>
        /// Same lifetime rule as ExecuteReader2: the returned reader owns the connection, and
        /// closing the reader closes it.
        /// </summary>
        internal static DbDataReader ExecuteReaderWithType(string connectionString, string commandText, CommandType commandType)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");
            if (string.IsNullOrEmpty(commandText))
                throw new ArgumentNullException(GetResourceString(4260));

            SQLiteConnection cnn = new SQLiteConnection(connectionString);
            cnn.SetPassword(GlobalSystemParam.DBPassword);
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteTransaction trans = null;
            PrepareCommand(cmd, cnn, ref trans, false, commandType, commandText);
            try
            {
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Parameters are appended in order before the reader opens. As with the other readers,
        /// closing the reader closes the connection.
        /// </summary>
        internal static DbDataReader ExecuteReaderWithParams(string connectionString, string commandText, CommandType commandType, params SQLiteParameter[] cmdParms)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");
            if (string.IsNullOrEmpty(commandText))
                throw new ArgumentNullException(GetResourceString(4260));

            SQLiteConnection cnn = new SQLiteConnection(connectionString);
            cnn.SetPassword(GlobalSystemParam.DBPassword);
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteTransaction trans = null;
            PrepareCommand(cmd, cnn, ref trans, false, commandType, commandText, cmdParms);
            try
            {
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region 执行SQL 语句，返回DataSet

        /// <summary>
        /// Fills a DataSet from a caller-built command without a transaction or a connection-string
        /// check. PrepareCommand has already opened the connection and Fill leaves an already-open
        /// connection open, which is why the finally closes it through cmd.Connection.
        /// </summary>
        internal static DataSet ExecuteDataSet(string connectionString, SQLiteCommand cmd)
        {
            DataSet ds = new DataSet();
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            conn.SetPassword(GlobalSystemParam.DBPassword);
            SQLiteTransaction trans = null;
            PrepareCommand(cmd, conn, ref trans, false, cmd.CommandType, cmd.CommandText);
            try
            {
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                adapter.Fill(ds);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (cmd.Connection != null)
                {
                    if (cmd.Connection.State == ConnectionState.Open)
                    {
                        cmd.Connection.Close();
                    }
                }
            }
            return ds;
        }

        /// <summary>
        /// Maps the first table the statement produced onto a list of T; DataSetToIList holds the
        /// column-to-property rules.
        /// </summary>
        internal static IList<T> QueryEntities<T>(string connectionString, SQLiteCommand cmd)
        {
            DataSet ds = ExecuteDataSet(connectionString, cmd);
            return DataSetToIList<T>(ds.Tables[0]);
        }

        /// <summary>
        /// Checks both strings, then uses the same fill-then-close pattern as ExecuteDataSet with a
        /// command built from text and type.
        /// </summary>
        internal static DataSet ExecuteDataSetWithType(string connectionString, string commandText, CommandType commandType)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");
            if (string.IsNullOrEmpty(commandText))
                throw new ArgumentNullException(GetResourceString(4260));

            DataSet ds = new DataSet();
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            conn.SetPassword(GlobalSystemParam.DBPassword);
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteTransaction trans = null;
            PrepareCommand(cmd, conn, ref trans, false, commandType, commandText);
            try
            {
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                adapter.Fill(ds);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return ds;
        }

        /// <summary>
        /// Shorthand over ExecuteDataSetWithType with CommandType.Text. The first result table is
        /// mapped onto T.
        /// </summary>
        internal static IList<T> QueryEntitiesText<T>(string connectionString, string sql)
        {
            DataSet ds = ExecuteDataSetWithType(connectionString, sql, CommandType.Text);
            return DataSetToIList<T>(ds.Tables[0]);
        }

        internal static IList<T> QueryEntitiesWithType<T>(string connectionString, string sql, CommandType commandType)
        {
            DataSet ds = ExecuteDataSetWithType(connectionString, sql, commandType);
            return DataSetToIList<T>(ds.Tables[0]);
        }

        /// <summary>
        /// Parameters join the command before Fill runs. The fill and the closing of the connection
        /// match ExecuteDataSetWithType.
        /// </summary>
        internal static DataSet ExecuteDataSetWithParams(string connectionString, string commandText, CommandType commandType, params SQLiteParameter[] cmdParms)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");
            if (string.IsNullOrEmpty(commandText))
                throw new ArgumentNullException(GetResourceString(4260));

            DataSet ds = new DataSet();
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            conn.SetPassword(GlobalSystemParam.DBPassword);
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteTransaction trans = null;
            PrepareCommand(cmd, conn, ref trans, false, commandType, commandText, cmdParms);
            try
            {
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                adapter.Fill(ds);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return ds;
        }

        /// <summary>
        /// Works like ExecuteDataSetWithParams but gives the filled table a name. An empty name
        /// falls back to the same default-name resource that FillDataSet uses.
        /// </summary>
        internal static DataSet FillNamedDataSet(string connectionString, string commandText, CommandType commandType, string table, params SQLiteParameter[] cmdParms)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");
            if (string.IsNullOrEmpty(commandText))
                throw new ArgumentNullException(GetResourceString(4260));

            DataSet ds = new DataSet();
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            conn.SetPassword(GlobalSystemParam.DBPassword);
            SQLiteCommand cmd = new SQLiteCommand();
            SQLiteTransaction trans = null;
            PrepareCommand(cmd, conn, ref trans, false, commandType, commandText, cmdParms);
            try
            {
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                if (string.IsNullOrEmpty(table))
                    table = GetResourceString(190);
                adapter.Fill(ds, table);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return ds;
        }

        internal static IList<T> QueryEntitiesWithParams<T>(string connectionString, string sql, CommandType commandType, params SQLiteParameter[] cmdParms)
        {
            DataSet ds = ExecuteDataSetWithParams(connectionString, sql, commandType, cmdParms);
            return DataSetToIList<T>(ds.Tables[0]);
        }

        internal static DataSet ExecuteDataSetText(string connectionString, string sql)
        {
            return ExecuteDataSetWithType(connectionString, sql, CommandType.Text);
        }

        /// <summary>
        /// 执行SQL语句并以指定表名填充DataSet
        /// </summary>
        public static DataSet FillDataSet(object sql, object tableName, object connectionString, params object[] values)
        {
            // Entry point used by all paging helpers. Each element of values binds in order to a
            // positional parameter and is wrapped as-is in a new SQLiteParameter. Failures are
            // logged through CommonFunctions.WriteExceptionLog and turned into null, so every
            // caller must check for null.
            try
            {
                using (SQLiteConnection cnn = new SQLiteConnection((string)connectionString))
                {
                    cnn.SetPassword(GlobalSystemParam.DBPassword);
                    if (cnn.State == ConnectionState.Closed)
                        cnn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand((string)sql, cnn))
                    {
                        cmd.CommandTimeout = 60;
                        foreach (object value in values ?? new object[0])
                            cmd.Parameters.Add(new SQLiteParameter { Value = value });
                        SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        // An empty name gets the default table name. GetPagedTable and
                        // GetPagedEntities pass "" and so always get the default, while
                        // GetPagedEntitiesWithOrder passes the module name.
                        if (string.IsNullOrEmpty((string)tableName))
                            tableName = GetResourceString(190);
                        adapter.Fill(ds, (string)tableName);
                        return ds;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, GetResourceString(4564));
                return null;
            }
        }
        #endregion
        #region 分页方法
        /// <summary>
        /// The count is a resource prefix followed by the bare table name, so totalCount counts the
        /// whole table, not only the rows matching where. The page itself is formatted from one
        /// template with six slots: {0} fields, {1} table, {2} where, {3} orderBy, {4} pageSize,
        /// {5} offset. The where and orderBy strings are inserted verbatim.
        /// </summary>
        internal static DataTable GetPagedTable(string connectionString, string tableName, string fields, string where, string orderBy, int pageSize, int pageIndex, out int totalCount)
        {
            DataTable dt = new DataTable();
            totalCount = Convert.ToInt32(ExecuteScalarWithType(connectionString, GetResourceString(4286) + tableName, CommandType.Text));
            string format = GetResourceString(3118);
            // pageIndex is 1-based. Example: pageSize 20 and pageIndex 3 give offset 40, which
            // skips two full pages; pageIndex 0 would give offset -20.
            int offset = (pageIndex - 1) * pageSize;
            string sql = string.Format(format, fields, tableName, where, orderBy, pageSize.ToString(), offset.ToString());
            // FillDataSet returns null on failure; in that case the empty DataTable created at the
            // start is returned instead.
            using (DataSet ds = FillDataSet(sql, "", connectionString))
            {
                if (ds != null)
                    return ds.Tables[0];
            }
            return dt;
        }

        /// <summary>
        /// Assembles the select in pieces. It takes a fields clause, or an all-columns clause when
        /// fields is blank, then adds optional where, order, limit and offset clauses, each from
        /// its own format string. The count statement receives only the same where clause and runs
        /// before ordering and limits are appended, so totalCount covers every matching row across
        /// all pages.
        /// </summary>
        internal static IList<T> GetPagedEntities<T>(string connectionString, string tableName, string fields, string where, string orderBy, int pageSize, int pageIndex, out int totalCount)
        {
            DataTable dt = new DataTable();
            StringBuilder countSql = new StringBuilder(string.Format(GetResourceString(4332), tableName));
            StringBuilder sql = new StringBuilder(GetResourceString(4386));
            sql.Append(string.IsNullOrWhiteSpace(fields) ? string.Format(GetResourceString(4436), tableName) : string.Format(GetResourceString(4404), fields, tableName));
            if (!string.IsNullOrWhiteSpace(where))
            {
                sql.Append(string.Format(GetResourceString(4464), where));
                countSql.Append(string.Format(GetResourceString(4464), where));
            }
            totalCount = Convert.ToInt32(ExecuteScalarWithType(connectionString, countSql.ToString(), CommandType.Text));
            if (!string.IsNullOrWhiteSpace(orderBy))
                sql.Append(string.Format(GetResourceString(4490), orderBy));
            // A pageSize of zero or less adds no limit, and a pageIndex of zero or less adds no
            // offset. The two checks are independent, so pageSize 10 with pageIndex 0 returns the
            // first ten rows.
            if (pageSize > 0)
                sql.Append(string.Format(GetResourceString(4514), pageSize.ToString()));
            if (pageIndex > 0)
            {
                // Example: pageSize 10 and pageIndex 4 give offset 30, so the page starts at the
                // 31st row.
                int offset = (pageIndex - 1) * pageSize;
                sql.Append(string.Format(GetResourceString(4538), offset.ToString()));
            }
            // After a failed fill, the empty table maps to an empty list rather than null.
            using (DataSet ds = FillDataSet(sql.ToString(), "", connectionString))
            {
                if (ds != null)
                    return DataSetToIList<T>(ds.Tables[0]);
            }
            return DataSetToIList<T>(dt);
        }

        /// <summary>
        /// Builds a module-specific paged query. The default statement selects fields from
        /// moduleName; a module found in KeyIndexes then gets fragments appended or the whole
        /// statement replaced, and its where text rewritten. Next come the where and extra clauses,
        /// a Production-only doubling, the count, ordering, limit, offset and two optional wrapping
        /// rewrites. values are positional parameters shared by the count and the final fill, so
        /// their number must match the placeholders in the finished text.
        /// </summary>
        internal static IList<T> GetPagedEntitiesWithOrder<T>(string connectionString, string moduleName, string fields, string where, string extraClause, string orderBy, int pageSize, int pageIndex, out int totalCount, object[] values = null)
        {
            DataTable dt = new DataTable();
            StringBuilder sql = new StringBuilder(GetResourceString(4386));
            sql.Append(string.Format(GetResourceString(4622), fields, moduleName));
            where = string.Concat(GetResourceString(4660), where);

            string key = moduleName;
            int index;
            // A null moduleName skips the module lookup and keeps the default statement and
            // condition.
            if (key != null)
            {
                // The map is filled on first use and kept for the life of the process.
                // Dictionary.Add throws if two entries resolve to the same string, so the table
                // must hold distinct module strings.
                if (KeyIndexes == null)
                {
                    // Each entry's position in this array is its case number below: the 87 entries
                    // give cases 0 to 86. Entry 18 is index 5112, the same module that the
                    // Production-only branches further down compare against.
                    int[] keyOffsets =
                    {
                        4666, 4694, 4724, 4750, 4772, 4798, 4820, 4844, 4866, 4890,
                        4914, 4940, 4962, 4986, 5010, 5032, 5056, 5086, 5112, 5138,
                        5164, 5192, 5218, 5246, 5276, 5302, 5328, 5356, 5384, 5410,
                        5436, 5466, 5492, 5518, 5542, 5564, 5594, 5614, 5642, 5664,
                        5690, 5712, 5736, 5762, 5784, 5808, 5830, 5856, 5882, 5908,
                        5934, 5956, 5978, 6008, 6038, 6060, 6090, 6110, 6130, 6152,
                        6174, 6196, 6222, 6244, 6266, 6288, 6322, 6354, 6390, 6416,
                        6448, 6474, 6512, 6544, 6580, 6622, 6652, 6688, 6718, 6744,
                        6770, 6796, 6822, 6846, 6880, 6916, 6940
                    };
                    Dictionary<string, int> indexes = new Dictionary<string, int>(keyOffsets.Length);
                    for (int i = 0; i < keyOffsets.Length; i++)
                        indexes.Add(GetResourceString(keyOffsets[i]), i);
                    KeyIndexes = indexes;
                }
                // A module that is not in the table keeps the default statement and the prefixed
                // condition unchanged.
                if (KeyIndexes.TryGetValue(key, out index))
                {
                    // Each case either appends further fragments to the default select or calls
                    // Clear and starts over, several of them through template 7628 with fields and
                    // a per-case fragment. Each where.Replace swaps every occurrence of one
                    // fragment in the condition for another, so the condition fits the statement
                    // the case built. Labels that share a body, such as 2 and 3, build identical
                    // statements.
                    switch (index)
                    {
                        // Case 1 differs from case 0 only in lacking the two appended fragments
                        // 7268 and 7398; the three condition rewrites are identical.
                        case 0:
                            sql.Append(GetResourceString(6962));
                            where = where.Replace(GetResourceString(7074), GetResourceString(7094));
                            sql.Append(GetResourceString(7120));
                            where = where.Replace(GetResourceString(7226), GetResourceString(7244));
                            sql.Append(GetResourceString(7268));
                            sql.Append(GetResourceString(7398));
                            where = where.Replace(GetResourceString(7586), GetResourceString(7604));
                            break;
                        case 1:
                            sql.Append(GetResourceString(6962));
                            where = where.Replace(GetResourceString(7074), GetResourceString(7094));
                            sql.Append(GetResourceString(7120));
                            where = where.Replace(GetResourceString(7226), GetResourceString(7244));
                            where = where.Replace(GetResourceString(7586), GetResourceString(7604));
                            break;
                        // Clear discards the default select built from moduleName, so these
                        // modules run only the statement formatted from the template, with fields
                        // as its first argument.
                        case 2:
                        case 3:
                            sql.Clear();
                            sql.Append(string.Format(GetResourceString(7628), fields, GetResourceString(7678)));
                            break;
                        case 4:
                        case 5:
                            sql.Clear();
                            sql.Append(string.Format(GetResourceString(7628), fields, GetResourceString(7806)));
                            sql.Append(GetResourceString(7934));
                            where = where.Replace(GetResourceString(8040), GetResourceString(8058));
                            break;
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                            sql.Append(GetResourceString(7934));
                            where = where.Replace(GetResourceString(8040), GetResourceString(8058));
                            break;
                        // Cases 10 and 11 do what cases 12 to 15 do, except that they first
                        // replace the default select. Case 26 keeps the 7934 fragment with its
                        // rewrite, and of the five rewrites that follow 8210 it applies only the
                        // last.
                        case 10:
                        case 11:
                            sql.Clear();
                            sql.Append(string.Format(GetResourceString(7628), fields, GetResourceString(8082)));
                            sql.Append(GetResourceString(7934));
                            where = where.Replace(GetResourceString(8040), GetResourceString(8058));
                            sql.Append(GetResourceString(8210));
                            where = where.Replace(GetResourceString(8328), GetResourceString(8338));
                            where = where.Replace(GetResourceString(8354), GetResourceString(8364));
                            where = where.Replace(GetResourceString(8380), GetResourceString(8390));
                            where = where.Replace(GetResourceString(8406), GetResourceString(8420));
                            where = where.Replace(GetResourceString(8440), GetResourceString(8464));
                            break;
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                            sql.Append(GetResourceString(7934));
                            where = where.Replace(GetResourceString(8040), GetResourceString(8058));
                            sql.Append(GetResourceString(8210));
                            where = where.Replace(GetResourceString(8328), GetResourceString(8338));
                            where = where.Replace(GetResourceString(8354), GetResourceString(8364));
                            where = where.Replace(GetResourceString(8380), GetResourceString(8390));
                            where = where.Replace(GetResourceString(8406), GetResourceString(8420));
                            where = where.Replace(GetResourceString(8440), GetResourceString(8464));
                            break;
                        case 16:
                        case 17:
                            sql.Append(GetResourceString(8494));
                            where = where.Replace(GetResourceString(8600), GetResourceString(8618));
                            break;
                        // Case 18 picks its appended fragment by the current system type:
                        // Production gets 8642 and any other type gets 9020. Both then apply the
                        // same condition rewrite.
                        case 18:
                            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Production)
                                sql.Append(GetResourceString(8642));
                            else
                                sql.Append(GetResourceString(9020));
                            where = where.Replace(GetResourceString(7586), GetResourceString(7604));
                            break;
                        // Cases 19 to 24 and 86 all begin with fragment 8494 and its condition
                        // rewrite. Cases 19 and 20 add two more fragments and a rewrite, 21 and 22
                        // add one fragment, and 23, 24 and 86 add fragment 7120 with the rewrite
                        // that cases 0 and 1 also use.
                        case 19:
                        case 20:
                            sql.Append(GetResourceString(8494));
                            where = where.Replace(GetResourceString(8600), GetResourceString(8618));
                            sql.Append(GetResourceString(9396));
                            sql.Append(GetResourceString(9512));
                            where = where.Replace(GetResourceString(9630), GetResourceString(9652));
                            break;
                        case 21:
                        case 22:
                            sql.Append(GetResourceString(8494));
                            where = where.Replace(GetResourceString(8600), GetResourceString(8618));
                            sql.Append(GetResourceString(9396));
                            break;
                        case 23:
                        case 24:
                        case 86:
                            sql.Append(GetResourceString(8494));
                            where = where.Replace(GetResourceString(8600), GetResourceString(8618));
                            sql.Append(GetResourceString(7120));
                            where = where.Replace(GetResourceString(7226), GetResourceString(7244));
                            break;
                        case 25:
                            sql.Append(GetResourceString(9680));
                            where = where.Replace(GetResourceString(9778), GetResourceString(9792));
                            break;
                        case 26:
                            sql.Append(GetResourceString(7934));
                            where = where.Replace(GetResourceString(8040), GetResourceString(8058));
                            sql.Append(GetResourceString(8210));
                            where = where.Replace(GetResourceString(8440), GetResourceString(8464));
                            break;
                        // Besides the shared 7226 rewrite, case 27 branches on the system type:
                        // Production appends only 9918, while any other type appends 10020 and
                        // also rewrites the condition.
                        case 27:
                            sql.Append(GetResourceString(9812));
                            where = where.Replace(GetResourceString(7226), GetResourceString(7244));
                            if (CommonEnum.DeclareSystemType.Production.Equals(GlobalSystemParam.CurrentSBVersionType))
                            {
                                sql.Append(GetResourceString(9918));
                            }
                            else
                            {
                                sql.Append(GetResourceString(10020));
                                where = where.Replace(GetResourceString(10126), GetResourceString(10144));
                            }
                            break;
                        case 28:
                        case 29:
                            sql.Append(GetResourceString(10168));
                            where = where.Replace(GetResourceString(10290), GetResourceString(10314));
                            break;
                        case 30:
                            sql.Append(GetResourceString(10344));
                            break;
                        case 31:
                        case 32:
                            sql.Append(GetResourceString(10444));
                            where = where.Replace(GetResourceString(7226), GetResourceString(7244));
                            break;
                        case 33:
                            sql.Append(GetResourceString(10642));
                            break;
                        case 34:
                        case 35:
                            sql.Append(GetResourceString(10844));
                            break;
                        case 36:
                        case 37:
                            sql.Append(GetResourceString(10954));
                            break;
                        case 38:
                            sql.Append(GetResourceString(11056));
                            sql.Append(GetResourceString(11166));
                            sql.Append(GetResourceString(11272));
                            sql.Append(GetResourceString(11502));
                            break;
                        case 39:
                        case 40:
                            sql.Clear();
                            sql.Append(string.Format(GetResourceString(7628), fields, GetResourceString(11710)));
                            sql.Append(GetResourceString(11056));
                            break;
                        case 41:
                            sql.Append(GetResourceString(11056));
                            break;
                        case 42:
                        case 43:
                            sql.Clear();
                            sql.Append(string.Format(GetResourceString(7628), fields, GetResourceString(11838)));
                            sql.Append(GetResourceString(11966));
                            break;
                        case 44:
                            sql.Append(GetResourceString(11966));
                            break;
                        case 45:
                        case 46:
                        case 47:
                        case 81:
                            sql.Append(GetResourceString(12088));
                            break;
                        case 48:
                        case 50:
                            sql.Append(GetResourceString(12088));
                            sql.Append(GetResourceString(12198));
                            sql.Append(GetResourceString(12314));
                            break;
                        case 49:
                        case 51:
                            sql.Append(GetResourceString(12088));
                            sql.Append(GetResourceString(12424));
                            break;
                        case 52:
                            sql.Append(GetResourceString(12534));
                            sql.Append(GetResourceString(12636));
                            sql.Append(GetResourceString(12752));
                            break;
                        case 53:
                            sql.Append(GetResourceString(12534));
                            sql.Append(GetResourceString(12636));
                            break;
                        case 54:
                            sql.Append(GetResourceString(12872));
                            sql.Append(GetResourceString(12978));
                            sql.Append(GetResourceString(13078));
                            sql.Append(GetResourceString(13192));
                            break;
                        case 55:
                            sql.Append(GetResourceString(12872));
                            sql.Append(GetResourceString(13298));
                            sql.Append(GetResourceString(13078));
                            sql.Append(GetResourceString(13192));
                            break;
                        case 56:
                            sql.Append(GetResourceString(12872));
                            sql.Append(GetResourceString(13406));
                            sql.Append(GetResourceString(13520));
                            break;
                        case 57:
                            sql.Append(GetResourceString(13624));
                            break;
                        case 58:
                        case 60:
                        case 61:
                        case 63:
                            sql.Append(GetResourceString(12872));
                            break;
                        case 59:
                            sql.Append(GetResourceString(12872));
                            sql.Append(GetResourceString(13738));
                            break;
                        case 62:
                            sql.Clear();
                            sql.Append(GetResourceString(13844));
                            break;
                        case 64:
                            sql.Append(GetResourceString(14006));
                            sql.Append(GetResourceString(14112));
                            sql.Append(GetResourceString(14218));
                            break;
                        case 65:
                            sql.Clear();
                            sql.Append(GetResourceString(14332));
                            break;
                        case 66:
                            sql.Clear();
                            sql.Append(GetResourceString(16140));
                            break;
                        case 67:
                            sql.Clear();
                            sql.Append(GetResourceString(17904));
                            sql.Append(GetResourceString(18852));
                            sql.Append(GetResourceString(18994));
                            break;
                        case 68:
                            sql.Append(GetResourceString(19100));
                            sql.Append(GetResourceString(14112));
                            sql.Append(GetResourceString(19200));
                            break;
                        case 69:
                            sql.Append(GetResourceString(19888));
                            sql.Append(GetResourceString(19996));
                            sql.Append(GetResourceString(20110));
                            break;
                        case 70:
                            sql.Append(GetResourceString(20810));
                            break;
                        case 71:
                            sql.Clear();
                            sql.Append(GetResourceString(20916));
                            break;
                        // Case 72 inserts an extra formatted fragment only when the
                        // comma-separated GlobalSystemParam.ModulePermissions contains an entry
                        // exactly equal to resource 21692. The fragment's argument depends on
                        // whether the system type is ForeignTrade. Split(',') does not trim, so an
                        // entry with surrounding spaces does not count.
                        case 72:
                            sql.Clear();
                            sql.Append(GetResourceString(21034));
                            string permissions = GlobalSystemParam.ModulePermissions;
                            if (permissions.Split(',').Contains(GetResourceString(21692)))
                            {
                                sql.Append(string.Format(GetResourceString(21712),
                                    GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.ForeignTrade ? GetResourceString(21914) : GetResourceString(6940)));
                            }
                            sql.Append(GetResourceString(21940));
                            break;
                        case 73:
                            sql.Clear();
                            sql.Append(GetResourceString(21946));
                            break;
                        case 74:
                            sql.Clear();
                            sql.Append(GetResourceString(22872));
                            break;
                        case 75:
                        case 76:
                        case 77:
                            sql.Append(GetResourceString(23256));
                            break;
                        case 78:
                            sql.Append(GetResourceString(23362));
                            break;
                        // Case 79 chooses between two fragments according to
                        // GlobalSystemParam.IsAnyCompanyLogin.
                        case 79:
                            if (GlobalSystemParam.IsAnyCompanyLogin)
                                sql.Append(GetResourceString(23460));
                            else
                                sql.Append(GetResourceString(23570));
                            break;
                        case 80:
                            sql.Append(GetResourceString(23692));
                            break;
                        case 82:
                            sql.Append(GetResourceString(23936));
                            break;
                        case 83:
                            sql.Append(GetResourceString(25104));
                            break;
                        case 84:
                            sql.Clear();
                            sql.Append(GetResourceString(25230));
                            sql.Append(GetResourceString(25304));
                            break;
                        case 85:
                            sql.Clear();
                            sql.Append(GetResourceString(25410));
                            break;
                    }
                }
            }

            // The clause format is chosen by a plain substring test: string.Contains finds
            // moduleName anywhere inside the list text, so a name that is part of a longer listed
            // name also selects format 25702. The delimited tests further down match whole entries
            // instead.
            if (!string.IsNullOrWhiteSpace(where))
            {
                if (GetResourceString(25556).Contains(moduleName))
                    sql.Append(string.Format(GetResourceString(25702), where));
                else
                    sql.Append(string.Format(GetResourceString(4464), where));
            }
            // The extra clause follows the condition and uses its own pair of formats, chosen the
            // same way by a substring test against list 25724.
            if (!string.IsNullOrWhiteSpace(extraClause))
            {
                if (GetResourceString(25724).Contains(moduleName))
                    sql.Append(string.Format(GetResourceString(25870), extraClause));
                else
                    sql.Append(string.Format(GetResourceString(25902), extraClause));
            }
            // Applies only to the table's position-18 module under Production. The statement so
            // far is copied, the copy goes through nine text replacements, and the original and
            // the copy are joined with separator 26414. The join happens before the count,
            // ordering and paging, which therefore apply to the combined text; a condition with
            // two placeholders now has four.
            if (GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Production && moduleName.Equals(GetResourceString(5112)))
            {
                StringBuilder copy = new StringBuilder(sql.ToString());
                copy.Replace(GetResourceString(25938), GetResourceString(25962));
                copy.Replace(GetResourceString(26000), GetResourceString(26016));
                copy.Replace(GetResourceString(26038), GetResourceString(26058));
                copy.Replace(GetResourceString(26084), GetResourceString(26104));
                copy.Replace(GetResourceString(26130), GetResourceString(26148));
                copy.Replace(GetResourceString(26166), GetResourceString(26200));
                copy.Replace(GetResourceString(26234), GetResourceString(26262));
                copy.Replace(GetResourceString(26290), GetResourceString(26354));
                copy.Replace(GetResourceString(4666), GetResourceString(6940));
                sql = new StringBuilder(string.Concat(sql, GetResourceString(26414), copy));
                // the condition now stands twice: so do its values
                values = values == null ? null : values.Concat(values).ToArray();
            }
            // the condition's values (DataOperationFunctions.WithValues) go in as parameters (?)
            totalCount = Convert.ToInt32(values == null ? ExecuteScalarWithType(connectionString, string.Format(GetResourceString(26432), sql), CommandType.Text)
                : ExecuteScalarWithParams(connectionString, string.Format(GetResourceString(26432), sql), CommandType.Text, values.Select(v => new SQLiteParameter { Value = v }).ToArray()));
            // The count above wrapped the statement as it stood before ordering, limit and offset,
            // so totalCount spans all matching rows. Ordering then takes one of three forms.
            // Modules in list 26488 get format 26560. The Production position-18 module gets the
            // whole joined statement wrapped inside template 26590 together with its order clause.
            // Every other module gets the plain clause.
            if (!string.IsNullOrWhiteSpace(orderBy))
            {
                if (GetResourceString(26488).Contains(moduleName))
                    sql.Append(string.Format(GetResourceString(26560), orderBy));
                else if (moduleName.Equals(GetResourceString(5112)) && GlobalSystemParam.CurrentSBVersionType == CommonEnum.DeclareSystemType.Production)
                    sql = new StringBuilder(string.Format(GetResourceString(26590), sql, string.Format(GetResourceString(26642), orderBy)));
                else
                    sql.Append(string.Format(GetResourceString(26674), orderBy));
            }
            // Adds a trailing fragment only for modules in list 26710 whose statement already
            // contains the text of resource 26788.
            if (GetResourceString(26710).Contains(moduleName) && sql.ToString().Contains(GetResourceString(26788)))
                sql.Append(GetResourceString(26808));
            // Limit and offset follow the same rules as in GetPagedEntities: nothing is added for
            // a pageSize or pageIndex of zero or less, and offset is (pageIndex - 1) * pageSize.
            if (pageSize > 0)
                sql.Append(string.Format(GetResourceString(4514), pageSize.ToString()));
            if (pageIndex > 0)
            {
                int offset = (pageIndex - 1) * pageSize;
                sql.Append(string.Format(GetResourceString(4538), offset.ToString()));
            }
            // This list test wraps moduleName in delimiter 26824 on both sides, so only a whole
            // listed entry matches. For such modules the finished statement, including limit and
            // offset, is rebuilt: inner is the full text with one fragment replaced, head is
            // everything before the first occurrence of resource 26874, template 26894 combines
            // the two, and the order clause is appended again.
            if (GetResourceString(26488).Contains(string.Concat(GetResourceString(26824), moduleName, GetResourceString(26824))))
            {
                string inner = sql.ToString().Replace(GetResourceString(2368), GetResourceString(26830));
                // The statement must contain resource 26874, searched in a lowercased copy. If it
                // is absent, position is -1 and Substring throws ArgumentOutOfRangeException.
                int position = sql.ToString().ToLower().IndexOf(GetResourceString(26874), StringComparison.Ordinal);
                string head = sql.ToString().Substring(0, position);
                sql.Clear();
                sql.Append(string.Format(GetResourceString(26894), head, inner));
                if (!string.IsNullOrWhiteSpace(orderBy))
                    sql.Append(string.Format(GetResourceString(26560), orderBy));
            }
            // A second rewrite of the same shape for modules in list 26976, with its own
            // replacement pair, template 27146 and the plain order format. A module found in both
            // lists gets both rewrites in turn.
            if (GetResourceString(26976).Contains(string.Concat(GetResourceString(26824), moduleName, GetResourceString(26824))))
            {
                string inner = sql.ToString().Replace(GetResourceString(27056), GetResourceString(27104));
                int position = sql.ToString().ToLower().IndexOf(GetResourceString(26874), StringComparison.Ordinal);
                string head = sql.ToString().Substring(0, position);
                sql.Clear();
                sql.Append(string.Format(GetResourceString(27146), head, inner));
                if (!string.IsNullOrWhiteSpace(orderBy))
                    sql.Append(string.Format(GetResourceString(26674), orderBy));
            }
            // The fill names its table after moduleName and binds the same values as the count,
            // which are already doubled in the Production case. A failed fill returns an empty
            // list.
            using (DataSet ds = FillDataSet(sql.ToString(), moduleName, connectionString, values))
            {
                if (ds != null)
                    return DataSetToIList<T>(ds.Tables[0]);
            }
            return DataSetToIList<T>(dt);
        }
        #endregion
        #region 准备执行SQL
        /// <summary>
        /// 准备执行一个命令
        /// </summary>
        private static void PrepareCommand(SQLiteCommand cmd, SQLiteConnection conn, ref SQLiteTransaction trans, bool useTransaction, CommandType cmdType, string cmdText, params SQLiteParameter[] cmdParms)
        {
            // The connection is opened only when it isn't open already. Binding the command and
            // starting the transaction both need an open connection, so opening comes first.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            // With useTransaction, the ReadCommitted transaction is handed back through trans so
            // that the caller can commit or roll back. Without it, trans stays as the caller
            // passed it; the reader and DataSet helpers pass null.
            if (useTransaction)
            {
                trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                cmd.Transaction = trans;
            }
            cmd.CommandType = cmdType;
            // Parameters are appended and never cleared, so a caller-built command keeps whatever
            // it already holds, and a command reused across calls accumulates them.
            if (cmdParms != null)
            {
                foreach (SQLiteParameter parameter in cmdParms)
                {
                    cmd.Parameters.Add(parameter);
                }
            }
        }
        #endregion
        #region 将Datatable数据事先转化为List
        /// <summary>
        /// 将Datatable数据事先转化为List
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private static IList<T> DataSetToIList<T>(DataTable table)
        {
            // A null table gives null, while a table with no rows gives an empty list.
            if (table == null)
            {
                return null;
            }
            string oProperty_Name = string.Empty;
            IList<T> olist = new List<T>();
            foreach (DataRow dr in table.Rows)
            {
                // T needs a public parameterless constructor for Activator.CreateInstance. Every
                // public property of the runtime type is then checked, and only those with a
                // column of the same name are set; all other properties keep their default values.
                T ot = (T)Activator.CreateInstance(typeof(T));
                foreach (PropertyInfo oproperty in ot.GetType().GetProperties())
                {
                    oProperty_Name = oproperty.Name;
                    if (table.Columns.Contains(oProperty_Name))
                    {
                        // When the column type equals the property type, the value is assigned
                        // directly, with DBNull turned into null.
                        if (table.Columns[oProperty_Name].DataType != oproperty.PropertyType)
                        {
                            // A DateTime? property gets null both for DBNull and for the value
                            // 1900-01-01, which counts as no date. Any other value is assigned as
                            // it comes from the column.
                            if (oproperty.PropertyType == typeof(DateTime?))
                            {
                                if (dr[oProperty_Name] != DBNull.Value)
                                {
                                    if (dr[oProperty_Name].Equals(new DateTime(1900, 1, 1)))
                                        oproperty.SetValue(ot, null, null);
                                    else
                                        oproperty.SetValue(ot, dr[oProperty_Name], null);
                                }
                                else
                                    oproperty.SetValue(ot, null, null);
                            }
                            else if (oproperty.PropertyType == typeof(Decimal?))
                            {
                                // A Decimal? property takes the raw column value, or null for
                                // DBNull, without any conversion.
                                if (dr[oProperty_Name] != DBNull.Value)
                                    oproperty.SetValue(ot, dr[oProperty_Name], null);
                                else
                                    oproperty.SetValue(ot, null, null);
                            }
                            else
                            {
                                // Every other type mismatch goes through Convert.ChangeType.
                                // Example: an Int64 column value of 42 becomes 42 for an int
                                // property. A value that can't be converted throws out of the
                                // whole mapping.
                                object value = dr[oProperty_Name] == DBNull.Value ? null : Convert.ChangeType(dr[oProperty_Name], oproperty.PropertyType);
                                oproperty.SetValue(ot, value, null);
                            }
                        }
                        else
                        {
                            oproperty.SetValue(ot, dr[oProperty_Name] != DBNull.Value ? dr[oProperty_Name] : null, null);
                        }
                    }
                }
                olist.Add(ot);
            }
            return olist;
        }

        #endregion
        #region 支持事务的数据库访问方法
        /// <summary>
        /// Runs commandTexts in array order on one command within one transaction and returns true
        /// after the commit. The connection-string check throws, but every later failure rolls back
        /// whatever had started and returns false, including statements that already ran. That
        /// covers opening the connection, the password and each statement.
        /// </summary>
        internal static bool ExecuteTransaction(string connectionString, string[] commandTexts)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("请完善数据库连接字符串");

            SQLiteTransaction trans = null;
            using (SQLiteConnection conn = new SQLiteConnection(connectionString))
            {
                try
                {
                    conn.SetPassword(GlobalSystemParam.DBPassword);
                    if (conn.State == ConnectionState.Closed)
                        conn.Open();
                    trans = conn.BeginTransaction();
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        for (int i = 0; i < commandTexts.Length; i++)
                        {
                            cmd.CommandText = commandTexts[i];
                            cmd.ExecuteNonQuery();
                        }
                        trans.Commit();
                        return true;
                    }
                }
                catch (Exception)
                {
                    // trans is still null when the failure came before BeginTransaction, for
                    // example while opening, so there is nothing to roll back.
                    if (trans != null)
                        trans.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// 检查本地数据库能否以当前密码打开，否则尝试历史密码并改为当前密码
        /// </summary>
        public static bool EnsureDatabase(string dbPath = "")
        {
            // Returns true once a probe statement runs, either with the current password or with
            // an older one that the file is then switched from. It returns false when none of the
            // passwords work.
            bool result = false;
            // An empty dbPath means the file named by GlobalSystemParam.LocalBaseName in the
            // application's base directory. The connection string is a resource prefix followed by
            // this path.
            if (string.IsNullOrEmpty(dbPath))
                dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GlobalSystemParam.LocalBaseName);
            SQLiteTransaction trans = null;
            SQLiteCommand cmd = null;
            SQLiteConnection conn = new SQLiteConnection(GetResourceString(27226) + dbPath);
            try
            {
                try
                {
                    cmd = new SQLiteCommand();
                    conn.SetPassword(GlobalSystemParam.DBPassword);
                    // The probe runs inside a transaction that is never committed. The connection
                    // is closed right after the probe succeeds.
                    PrepareCommand(cmd, conn, ref trans, true, CommandType.Text, GetResourceString(27254));
                    try
                    {
                        cmd.ExecuteNonQuery();
                        conn.Close();
                        result = true;
                    }
                    catch (Exception)
                    {
                        // Rethrowing hands the failure to the outer catch, which starts the
                        // fallback to older passwords.
                        throw;
                    }
                }
                catch (Exception)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                    // Older passwords are tried in array order on the same connection and command.
                    // For each attempt, PrepareCommand reopens the closed connection and starts a
                    // fresh transaction.
                    string[] passwords = GlobalSystemParam.DBPasswordCollection;
                    for (int i = 0; i < passwords.Length; i++)
                    {
                        string password = passwords[i];
                        try
                        {
                            conn.SetPassword(password);
                            PrepareCommand(cmd, conn, ref trans, true, CommandType.Text, GetResourceString(27254));
                            try
                            {
                                cmd.ExecuteNonQuery();
                                // On success the file is switched to the current password, so the
                                // next call passes on its first try, and the loop stops.
                                conn.ChangePassword(GlobalSystemParam.DBPassword);
                                conn.Close();
                                result = true;
                                break;
                            }
                            catch (Exception ex)
                            {
                                // Only failures of the probe or the password change are logged.
                                // They are rethrown to the catch below, which closes the
                                // connection and moves on to the next password; a failure while
                                // opening skips the log.
                                CommonFunctions.WriteExceptionLog(ex, GetResourceString(27312));
                                throw;
                            }
                        }
                        catch (Exception)
                        {
                            if (conn.State == ConnectionState.Open)
                                conn.Close();
                        }
                    }
                }
            }
            finally
            {
                // The connection is disposed on every path, whatever the result.
                if (conn != null)
                    conn.Dispose();
            }
            return result;
        }

        /// <summary>
        /// 结束缓存的事务：提交或回滚，并释放缓存的连接
        /// </summary>
        internal static void EndTransaction(bool commit)
        {
            // Ends the work that ExecuteCachedCommand has accumulated: true commits it and false
            // rolls it back. Calling it with nothing cached only clears the state.
            try
            {
                try
                {
                    if (_cachedTransaction != null)
                    {
                        if (commit)
                            _cachedTransaction.Commit();
                        else
                            _cachedTransaction.Rollback();
                    }
                }
                catch (Exception ex)
                {
                    // A failed commit or rollback is rethrown wrapped with a resource message. The
                    // finally still runs as it leaves, so the cache is emptied even when this
                    // throws.
                    throw new Exception(GetResourceString(27326), ex);
                }
            }
            finally
            {
                // Releases the transaction, the command and the connection in that order, and sets
                // each field to null so that the next ExecuteCachedCommand builds everything
                // afresh.
                if (_cachedTransaction != null)
                    _cachedTransaction.Dispose();
                _cachedTransaction = null;
                if (_cachedCommand != null)
                {
                    _cachedCommand.Dispose();
                    _cachedCommand = null;
                }
                if (_cachedConnection != null)
                {
                    _cachedConnection.Dispose();
                    _cachedConnection = null;
                }
            }
        }

        /// <summary>
        /// 在缓存的连接与事务中执行语句，连接标识变化时重新建立连接
        /// </summary>
        internal static bool ExecuteCachedCommand(string connectionString, string[] commandTexts, string connectionKey)
        {
            // Keeps one open connection and one transaction across calls, and the statements run
            // here stay uncommitted until EndTransaction(true). connectionString is read only when
            // a new connection is made, so a changed string under an unchanged key is ignored.
            try
            {
                // A new key, or no connection yet, first calls EndTransaction(false), which rolls
                // back any uncommitted statements from the previous key. A caller switching keys
                // must therefore commit first. Example: calls with keys A, A, then B leave both of
                // A's batches rolled back.
                if (_cachedConnection == null || _cachedKey != connectionKey)
                {
                    EndTransaction(false);
                    _cachedConnection = new SQLiteConnection(connectionString);
                    _cachedConnection.SetPassword(GlobalSystemParam.DBPassword);
                    if (_cachedConnection.State == ConnectionState.Closed)
                        _cachedConnection.Open();
                    _cachedTransaction = _cachedConnection.BeginTransaction();
                    _cachedCommand = new SQLiteCommand(_cachedConnection);
                    _cachedKey = connectionKey;
                }
                // Statements run in array order on the shared command, inside the open
                // transaction.
                for (int i = 0; i < commandTexts.Length; i++)
                {
                    _cachedCommand.CommandText = commandTexts[i];
                    _cachedCommand.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure rolls back the whole cached transaction, including statements from
                // earlier successful calls under the same key. It then clears every cached object
                // and returns false, so the next call starts over.
                if (_cachedTransaction != null)
                {
                    _cachedTransaction.Rollback();
                    _cachedTransaction.Dispose();
                    _cachedTransaction = null;
                }
                if (_cachedCommand != null)
                {
                    _cachedCommand.Dispose();
                    _cachedCommand = null;
                }
                if (_cachedConnection != null)
                {
                    _cachedConnection.Dispose();
                    _cachedConnection = null;
                }
                return false;
            }
        }
        #endregion

        #region 版本比较
        /// <summary>
        /// Extension on object; both arguments must be strings or null, or the casts throw
        /// InvalidCastException. When both contain the separator from resource 2976, the one whose
        /// first separator comes earlier is smaller, whatever its characters. Example: a separator
        /// at index 1 against one at index 2 gives -1. With equal positions, or when either side
        /// lacks the separator, CompareVersions decides.
        /// </summary>
        internal static int CompareStrings(this object value, object other)
        {
            string separator = GetResourceString(2976);
            string left = (string)value;
            string right = (string)other;
            if (left == null || !left.Contains(separator) || right == null || !right.Contains(separator))
                return CompareVersions(left, right);
            int leftIndex = left.IndexOf(separator);
            int rightIndex = right.IndexOf(separator);
            // Equal first-separator positions mean leading parts of equal length, so a
            // character-by-character comparison then orders them correctly.
            if (leftIndex < rightIndex)
                return -1;
            if (leftIndex > rightIndex)
                return 1;
            return CompareVersions(left, right);
        }

        /// <summary>
        /// An ordinal, character-by-character comparison that returns -1, 0 or 1. Equal text gives
        /// 0, and so do two nulls. A null or empty left against a non-null right gives -1;
        /// otherwise a null or empty right gives 1, so "" against null gives 1.
        /// </summary>
        public static int CompareVersions(this object value, object other)
        {
            string left = (string)value;
            string right = (string)other;
            if (left == right)
                return 0;
            if (string.IsNullOrEmpty(left) && right != null)
                return -1;
            if (string.IsNullOrEmpty(right))
                return 1;
            // Characters compare by UTF-16 code value, not as numbers: "10" against "9" gives -1
            // because '1' is below '9'.
            for (int i = 0; i < left.Length; i++)
            {
                // Here right has run out while every character so far matched, so "abc" against
                // "ab" gives 1.
                if (i == right.Length)
                    return 1;
                if (left[i] > right[i])
                    return 1;
                if (left[i] < right[i])
                    return -1;
            }
            // Left has run out with every character matching. Equal lengths would mean equal text,
            // which already returned 0 at the top, so this gives -1 whenever right is longer, as
            // with "ab" against "abc".
            return left.Length >= right.Length ? 0 : -1;
        }
        #endregion
    }
}
