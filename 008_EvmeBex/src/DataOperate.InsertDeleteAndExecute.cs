/*
 * Runs inserts, deletes, custom statements, scalars and data sets either on a local SQLite
 * database or through the remote data service, choosing by GlobalSystemParam.isNotServers. Every
 * remote branch follows the same order: TryOpenChannel, then an OperationContextScope on
 * dbOprService, then a "CodeSecurity" header carrying the login name (or "USER" when it is empty),
 * then the service call. A remote failure sets GlobalSystemParam.ErrServersMessage and returns a
 * sentinel (false, -1, DBNull.Value or an empty DataSet) instead of throwing. The _L methods send
 * the statement to SeverBaseName when remote, and the _LTSFF methods always run locally.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using ETRIMP_Common;
using System.ServiceModel;
using EvmeBex.ETRIMP_ServiceReference;
using System.Data;
using SqliteDataAccess;

namespace EvmeBex
{
    public partial class DataOperate : IDataOperate
    {
        /// <summary>
        ///  执行插入记录
        /// </summary>
        /// <param name="dicInsertSQL">插入项，字段名和字段值列表</param>
        /// <param name="tabName">表名</param>
        /// <returns>影响行数</returns>
        public int Insert(Dictionary<string, Dictionary<string, object>> dicInsertSQL, string tabName)
        {
            // Builds one INSERT per inner dictionary; the outer keys are never read. Each inner
            // dictionary must hold at least one entry, because Remove(0, 1) strips a leading comma
            // that is only there once a column has been appended.
            List<string> sqlStaments = new List<string>();
            StringBuilder sbCols = new StringBuilder();
            StringBuilder sbCorrlues = new StringBuilder();
            foreach (Dictionary<string, object> item in dicInsertSQL.Values)
            {
                sbCols.Clear();
                sbCorrlues.Clear();
                // Columns and values are appended in one pass over the same dictionary, so the
                // i-th column always lines up with the i-th value. For {A=1, B="x"} the builders
                // read ",A,B" and ",1,<formatted x>" before the leading commas are removed.
                foreach (var entity in item)
                {
                    sbCols.Append(string.Format(",{0}", entity.Key));
                    sbCorrlues.Append(string.Format(",{0}", FormatFieldContent(entity.Value)));
                }
                string sql = string.Format("insert into {0} ({1})values({2})", tabName, sbCols.Remove(0, 1),
                   sbCorrlues.Remove(0, 1));
                sqlStaments.Add(sql);
            }
            // All statements go to ExcuteSql as one list, and its count of affected rows is
            // returned.
            return ExcuteSql(sqlStaments);
        }
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="condition">组合条件</param>
        /// <returns>影响行数</returns>
        public int Delete(string tableName, params Tuple<string, QueryCondition, object>[] condition)
        {
            string sql = null;
            int rowAffected;
            // With no conditions nothing runs and 0 is returned, so an empty condition array can
            // never turn into a DELETE of the whole table.
            if (condition.Length > 0)
            {
                // The WHERE text comes from CombCondition, which joins the (column,
                // QueryCondition, value) tuples.
                sql = string.Format("DELETE FROM {0} WHERE {1}", tableName, CombCondition(condition));

                rowAffected = ExecuteSql(sql);
            }
            else
            {
                //为了安全，不允许无条件删除表数据
                rowAffected = 0;
            }
            return rowAffected;
        }      

        /// <summary>
        /// 执行自定义语句
        /// </summary>
        /// <param name="sqlStatement">sql语句</param>
        /// <returns>影响行数</returns>
        public int UserDefinedExecute(string sqlStatement)
        {
            return ExecuteSql(sqlStatement);
        }
        /// <summary>
        /// 执行自定义语句
        /// </summary>
        /// <param name="sqlStatements">sql语句</param>
        /// <returns>是否执行成功</returns>
        public bool UserDefineExecute(List<string> sqlStatements)
        {
            // a list holding statements with their values (DataOperationFunctions.WithValues) runs them as parameters
            // in one transaction on the local database (the data server's list call takes texts only)
            List<object[]> values = sqlStatements.Select(DataOperationFunctions.ValuesOf).ToList();
            // If any statement carries values, the whole list runs on the local _conn with
            // parameters, even when a data server is configured. Statements without values get a
            // null entry in the list.
            if (values.Any(v => v != null))
                return SqliteHelper.ExecuteBatch(_conn, sqlStatements, values);
            if (GlobalSystemParam.isNotServers)
            {
                return SqliteHelper.ExecuteBatch(_conn, sqlStatements);
            }
            else
            {
                // A channel that cannot be opened gives false without setting an error message.
                if (!TryOpenChannel())
                    return false;

                try
                {
                    using (new System.ServiceModel.OperationContextScope(dbOprService as System.ServiceModel.IContextChannel))
                    {
                        // This writes the shared username field, so every remote call in this
                        // class leaves the last login name there.
                        this.username = GlobalSystemParam.LoginUser.User_Name;
                        if (string.IsNullOrEmpty(username))
                            username = "USER";
                        var header = new System.ServiceModel.MessageHeader<string>(username);
                        var untyped = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                        OperationContext.Current.OutgoingMessageHeaders.Add(untyped);
                        // The whole statement array goes to the server in one call for
                        // SeverBaseName, and its bool result is returned as is.
                        return dbOprService.ExecuteNonQueryList(GlobalSystemParam.SeverBaseName, sqlStatements.ToArray());
                    }
                }
                catch (Exception)
                {
                    //发错错误"服务端出错"
                    GlobalSystemParam.ErrServersMessage = "服务端出错";
                    return false;
                }
            }
        }

        /// <summary>
        /// 自定义语句 执行一行一列对象
        /// </summary>
        /// <param name="sqlStatement">执行语句</param>
        public object UserDefineExecuteScalar(string sqlStatement)
        {
            // Local and remote paths both return whatever object the executor produces; a remote
            // failure returns DBNull.Value rather than null, so callers can tell "no server" apart
            // from a null result.
            object returnValue;
            if (GlobalSystemParam.isNotServers)
            {
                // This local path uses ExecuteScalarWithType, while ExecuteScalar below uses
                // TryExecuteScalarWithParams with an empty parameter array; apart from that the
                // two methods are the same.
                returnValue = SqliteHelper.ExecuteScalarWithType(_conn, sqlStatement, CommandType.Text);
            }
            else
            {
                if (TryOpenChannel())
                {
                    try
                    {
                        using (new System.ServiceModel.OperationContextScope(dbOprService as System.ServiceModel.IContextChannel))
                        {
                            this.username = GlobalSystemParam.LoginUser.User_Name;
                            if (string.IsNullOrEmpty(username))
                                username = "USER";
                            var header = new System.ServiceModel.MessageHeader<string>(username);
                            var untyped = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                            OperationContext.Current.OutgoingMessageHeaders.Add(untyped);
                            returnValue = dbOprService.ExecuteScalar(GlobalSystemParam.SeverBaseName, sqlStatement, CommandType.Text);
                        }
                    }
                    catch (Exception)
                    {
                        //发错错误"服务端出错"
                        GlobalSystemParam.ErrServersMessage = "服务端出错";
                        returnValue = DBNull.Value;
                    }
                }
                else
                {
                    returnValue = DBNull.Value;
                }
            }
            return returnValue;
        }
        /// <summary>
        /// 用户定义查询，返回List轻量级对象
        /// </summary>
        /// <typeparam name="T">强类型</typeparam>
        /// <param name="sqlStatement">查询语句</param>
        /// <returns>List集合对象</returns>
        public IList<T> UserDefineQuery<T>(string sqlStatement)
        {
            // Goes straight to QueryData<T>, so the local or remote choice happens there.
            return QueryData<T>(sqlStatement);
        }
        /// <summary>
        /// 执行一行一列对象
        /// </summary>
        /// <param name="sqlStatement">执行语句</param>
        public object ExecuteScalar(string sqlStatement)
        {
            object returnValue;
            if (GlobalSystemParam.isNotServers)
            {
                // Passes an empty object array, so the statement runs with no parameters.
                returnValue = SqliteHelper.TryExecuteScalarWithParams(_conn, sqlStatement, new object[0]);
            }
            else
            {
                if (TryOpenChannel())
                {
                    try
                    {
                        using (new System.ServiceModel.OperationContextScope(dbOprService as System.ServiceModel.IContextChannel))
                        {
                            this.username = GlobalSystemParam.LoginUser.User_Name;
                            if (string.IsNullOrEmpty(username))
                                username = "USER";
                            var header = new System.ServiceModel.MessageHeader<string>(username);
                            var untyped = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                            OperationContext.Current.OutgoingMessageHeaders.Add(untyped);
                            returnValue = dbOprService.ExecuteScalar(GlobalSystemParam.SeverBaseName, sqlStatement, CommandType.Text);
                        }
                    }
                    catch (Exception)
                    {
                        //发错错误"服务端出错"
                        GlobalSystemParam.ErrServersMessage = "服务端出错";
                        returnValue = DBNull.Value;

                    }
                }
                else
                {
                    returnValue = DBNull.Value;
                }
            }
            return returnValue;
        }
        /// <summary>
        /// 执行sql语句，返回影响的记录数
        /// </summary>
        /// <param name="sqlStr">SQL语句</param>
        /// <returns>影响的记录数</returns>
        public int ExecuteNonQuery_L(string dbPath, string dbName, string sqlStr, params object[] pam)
        {
            // strConn is built from dbPath and dbName and used only on the local path; the remote
            // call ignores dbPath, dbName and pam and targets SeverBaseName instead.
            int result = 0;
            string strConn = "Data Source=" + Path.Combine(dbPath, dbName);  //获取连接字符串
            if (GlobalSystemParam.isNotServers)
            {
                // the caller's values (pam) go in as the statement's parameters (the data server's call takes the text only)
                result = SqliteHelper.ExecuteNonQueryWithParams(strConn, sqlStr, CommandType.Text, pam.Select(p => new SQLiteParameter { Value = p }).ToArray());
            }
            else
            {
                // -1 marks both an unopened channel and a failed server call, kept apart from a
                // real count of 0 affected rows.
                if (!TryOpenChannel())
                    result = -1;
                else
                {
                    try
                    {
                        using (new System.ServiceModel.OperationContextScope(dbOprService as System.ServiceModel.IContextChannel))
                        {
                            this.username = GlobalSystemParam.LoginUser.User_Name;
                            if (string.IsNullOrEmpty(username))
                                username = "USER";
                            var header = new System.ServiceModel.MessageHeader<string>(username);
                            var untyped = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                            OperationContext.Current.OutgoingMessageHeaders.Add(untyped);
                            result = dbOprService.ExecuteNonQuery(GlobalSystemParam.SeverBaseName, sqlStr, CommandType.Text);
                        }
                    }
                    catch (Exception)
                    {
                        //发错错误"服务端出错"
                        GlobalSystemParam.ErrServersMessage = "服务端出错";
                        result = -1;
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// 执行sql语句，返回结果集DataSet
        /// </summary>
        public DataSet ExecuteDataSet_L(string dbPath, string dbName, string sqlStr, string TabName,params object[] pam)
        {
            // ds starts as an empty DataSet, so the unopened-channel and exception paths never
            // hand back null.
            DataSet ds = new DataSet();
            string strConn = "Data Source=" + Path.Combine(dbPath, dbName);  //获取连接字符串
            if (GlobalSystemParam.isNotServers)
            {
                // The result table is named TabName, and pam is bound as positional parameters in
                // the same way as in ExecuteNonQuery_L.
                ds = SqliteHelper.FillNamedDataSet(strConn, sqlStr, CommandType.Text, TabName, pam.Select(p => new SQLiteParameter { Value = p }).ToArray());
            }
            else
            {
                if (!TryOpenChannel())
                    return ds;
                else
                {
                    try
                    {
                        using (new System.ServiceModel.OperationContextScope(dbOprService as System.ServiceModel.IContextChannel))
                        {
                            this.username = GlobalSystemParam.LoginUser.User_Name;
                            if (string.IsNullOrEmpty(username))
                                username = "USER";
                            var header = new System.ServiceModel.MessageHeader<string>(username);
                            var untyped = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                            OperationContext.Current.OutgoingMessageHeaders.Add(untyped);
                            // TabName is passed to the server, but pam is not.
                            ds = dbOprService.ExecuteDataSet_L(GlobalSystemParam.SeverBaseName, sqlStr, CommandType.Text, TabName);
                        }
                    }
                    catch (Exception)
                    {
                        //发错错误"服务端出错"
                        GlobalSystemParam.ErrServersMessage = "服务端出错";
                        ds = new DataSet();
                    }
                }

            }
            return ds;
        }

        /// <summary>
        /// 执行sql语句，返回查找到的第一个对象
        /// </summary>
        /// <param name="sqlStr">SQL语句</param>
        /// <returns>查找到的第一个对象</returns>
        public object DataScalar_L(string dbPath, string dbName, string sqlStr)
        {
            // Local results come from the database file at dbPath\dbName; remote ones from
            // SeverBaseName, with DBNull.Value on any failure.
            object result = null;
            string strConn = "Data Source=" + Path.Combine(dbPath, dbName);  //获取连接字符串
            if (GlobalSystemParam.isNotServers)
            {
                result = SqliteHelper.ExecuteScalarWithType(strConn, sqlStr, CommandType.Text);
            }
            else
            {
                if (!TryOpenChannel())
                    result = DBNull.Value;
                else
                {
                    try
                    {
                        using (new System.ServiceModel.OperationContextScope(dbOprService as System.ServiceModel.IContextChannel))
                        {
                            this.username = GlobalSystemParam.LoginUser.User_Name;
                            if (string.IsNullOrEmpty(username))
                                username = "USER";
                            var header = new System.ServiceModel.MessageHeader<string>(username);
                            var untyped = header.GetUntypedHeader("CodeSecurity", "http://sep/");
                            OperationContext.Current.OutgoingMessageHeaders.Add(untyped);
                            result = dbOprService.ExecuteScalar(GlobalSystemParam.SeverBaseName, sqlStr, CommandType.Text);
                        }
                    }
                    catch (Exception)
                    {
                        //发错错误"服务端出错"
                        GlobalSystemParam.ErrServersMessage = "服务端出错";
                        result = DBNull.Value;

                    }
                }

            }
            return result;

        }

        /// <summary>
        ///  执行sql语句，返回影响的记录数 某个具体的数据库 _LTSFF 后缀 sql lite
        /// </summary>
        /// <param name="dbPath">路径</param>
        /// <param name="dbName">数据库名</param>
        /// <param name="sqlStr">sql</param>
        /// <returns>影响的记录数</returns>
        public int ExecuteNonQuery_LTSFF(string dbPath, string dbName, string sqlStr)
        {
            // The _LTSFF methods never check isNotServers, so they always open the given SQLite
            // file, even when a data server is in use.
            string strConn = "Data Source=" + Path.Combine(dbPath, dbName);  //获取连接字符串
            return SqliteHelper.ExecuteNonQueryWithType(strConn, sqlStr, CommandType.Text);
        }

        /// <summary>
        ///  执行sql语句，返回结果集DataSet 某个具体的数据库 _LTSFF 后缀 sql lite
        /// </summary>
        public DataSet ExecuteNonQuery_LTSFF(string dbPath, string dbName, string sqlStr, string TabName)
        {
            string strConn = "Data Source=" + Path.Combine(dbPath, dbName);  //获取连接字符串
            // This overload shares the name ExecuteNonQuery_LTSFF but returns a DataSet; only the
            // extra TabName parameter picks it.
            return SqliteHelper.FillNamedDataSet(strConn, sqlStr, CommandType.Text, TabName, new SQLiteParameter[0]);
        }

        /// <summary>
        ///  执行sql语句，返回查找到的第一个对象 某个具体的数据库 _LTSFF 后缀 sql lite
        /// </summary>
        public object DataScalar_LTSFF(string dbPath, string dbName, string sqlStr)
        {
            string strConn = "Data Source=" + Path.Combine(dbPath, dbName);  //获取连接字符串
            return SqliteHelper.ExecuteScalarWithType(strConn, sqlStr, CommandType.Text);
        }

        /// <summary>
        /// 通过List拼SQL删除一组ID
        /// </summary>
        /// <param name="DeleteOrUpdateSql">删除或修改SQL的前半串Update XXX Set ...或 Delete From XXX</param>
        /// <param name="fieldID">要筛选的字段</param>
        /// <param name="ListID">删除的ID</param>
        /// <returns>返回是否执行成功</returns>
        public bool DelOrUpdByIDList(string DeleteOrUpdateSql, string fieldID, List<string> ListID)
        {
            // Splits the IDs into several "where field in (...)" statements. Single quotes are
            // doubled and a null ID becomes ''.
            List<string> sqlList = new List<string>();
            StringBuilder strBuilder = new StringBuilder();
            for (int i = 0; i < ListID.Count; i++)
            {
                strBuilder.AppendFormat("'{0}',", (ListID[i] ?? string.Empty).Replace("'", "''"));
                // A batch is flushed when i is a nonzero multiple of 50 or the last index. The
                // first batch therefore holds indices 0 to 50, which is 51 IDs, and later batches
                // hold 50. For 120 IDs the flushes fall at i = 50, 100 and 119, giving batches of
                // 51, 50 and 19.
                if ((i != 0 && i % 50 == 0) || i == ListID.Count - 1)
                {
                    // The trailing comma left by the last AppendFormat is trimmed, and the builder
                    // is cleared so the next batch starts fresh.
                    sqlList.Add(string.Format("{0} where {1} in ({2})", DeleteOrUpdateSql, fieldID, strBuilder.ToString().TrimEnd(',')));
                    strBuilder.Clear();
                }
            }
            // All batches go to ExecuteNonQuery together, and its bool result is returned. An
            // empty ListID builds no statements, so the array passed is empty.
            return ExecuteNonQuery(sqlList.ToArray());
        }
    }
}
