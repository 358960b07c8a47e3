/*
 * DataOperate sends SQL either to a local SQLite database through SqliteHelper, when
 * GlobalSystemParam.isNotServers is set, or to a remote IDBOprService over a WCF channel. Each
 * remote call first calls TryOpenChannel. It then opens an OperationContextScope on the static
 * service proxy and adds a "CodeSecurity" header carrying the login user name. Remote failures are
 * swallowed: ErrServersMessage gets a fixed text and the caller receives -1, an empty list or an
 * empty DataSet. FormatFieldContent turns values into SQL literal text, and CombCondition joins
 * condition triples into an "and"-separated WHERE fragment.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using ETRIMP_Common;
using EvmeBex.ETRIMP_ServiceReference;
using System.Data;
using System.Text;
using SqliteDataAccess;

namespace EvmeBex
{

    /// <summary>
    /// 数据访问抽象层 基类
    /// </summary>
    public partial class DataOperate : IDataOperate
    {

        static ChannelFactory<IDBOprService> channelFactory;
        /// <summary>
        /// Static, so every DataOperate instance shares this one proxy; the query methods cast it
        /// to IContextChannel to open an operation scope on it.
        /// </summary>
        private static IDBOprService dbOprService;
        /// <summary>
        /// Empty means no explicit connection string, and _conn then falls back to the configured
        /// one.
        /// </summary>
        string connectionString = "";
        public string username = "";


        /// <summary>
        /// 连接数据库字符串
        /// </summary>
        public string _conn
        {
            get
            {
                // A non-empty string given to the constructor always wins over configuration.
                if (connectionString != null && !string.IsNullOrEmpty(connectionString))
                {
                    return connectionString;
                }
     
                    // The configured DataConnectionString, read from ConfigPath, is used as a
                    // format string with LocalBaseName filled in; it is rebuilt on every access,
                    // not cached.
                    return string.Format(ConfigLibrary.ConfigurationManager.Get().DataConnectionString(GeCommonPaths.ConfigPath), GlobalSystemParam.LocalBaseName);

            }
        }
        /// <summary>
        /// 空构造函数
        /// </summary>
        public DataOperate()
        {
            this.connectionString = "";
            username = "";
        }
        /// <summary>
        /// 有参构造函数
        /// </summary>
        /// <param name="strCon"></param>
        public DataOperate(string strCon)
        {
            // Passing null or "" here behaves like the empty constructor, because _conn then falls
            // back to configuration.
            this.connectionString = strCon;
         
        }

        /// <summary>
        /// 执行语句
        /// </summary>
        /// <param name="sqlStatement">相应sql语句</param>
        /// <returns>执行受影响行数，如果为-1则发生了异常情况</returns>
        public int ExecuteSql(string sqlStatement)
        {
            bool isConnected = false;
            // The local path returns the SQLite result directly, with no channel or header;
            // exceptions from SqliteHelper are not caught here, unlike the remote path.
            if (GlobalSystemParam.isNotServers)
            {
                return SqliteHelper.ExecuteNonQueryWithType(_conn, sqlStatement, CommandType.Text);
            }
            else
            {
                isConnected = TryOpenChannel();
            }

            // A failed channel open returns -1, the same value as an exception, so the caller
            // cannot tell the two apart.
            if (!isConnected) return -1;
            try
            {
                // The scope makes this channel's context current, so the header added below goes
                // only on calls made inside this using block.
                using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    
                    // Overwrites the public username field on every call; if LoginUser is null the
                    // resulting exception is caught below and -1 is returned.
                    username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username)) username = "安全备查报警";
                    MessageHeader<string> messageHeader = new MessageHeader<string>(username);
                    // Serializes the user-name string as an untyped header under a fixed name and
                    // namespace.
                    System.ServiceModel.Channels.MessageHeader header = messageHeader.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(header);

                    // The remote side receives SeverBaseName as the database name; _conn is not
                    // used on this path.
                    return dbOprService.ExecuteNonQuery(GlobalSystemParam.SeverBaseName, sqlStatement, CommandType.Text);
                }
            }
            catch (Exception)
            {
                // The exception detail is discarded; only this fixed message records the failure.
                GlobalSystemParam.ErrServersMessage = "执行数据操作出错";
            }
            return -1;

        }
        /// <summary>
        /// 执行查询
        /// </summary>
        /// <typeparam name="T">T类型</typeparam>
        /// <param name="queryContent">查询语句</param>
        /// <returns>查询结果对应IList<T></returns>
        public IList<T> QueryData<T>(string queryContent)
        {
            if (GlobalSystemParam.isNotServers)
            {
                return SqliteHelper.QueryEntitiesText<T>(_conn, queryContent);
            }
            // Created up front so a failed open or an exception yields an empty list, never null;
            // an empty result only differs from a failure through ErrServersMessage.
            IList<T> list = new List<T>();
            bool isConnected = TryOpenChannel();
            if (!isConnected) return list;

           
            try
            {
                using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                {

                    username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username)) username = "安全备查报警";
                    MessageHeader<string> messageHeader = new MessageHeader<string>(username);
                    System.ServiceModel.Channels.MessageHeader header = messageHeader.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(header);

                    // QueryList runs inside the scope, so its service call carries the user
                    // header.
                    return QueryList<T>(GlobalSystemParam.SeverBaseName, queryContent);
                }
            }
            catch (Exception)
            {
                GlobalSystemParam.ErrServersMessage = "执行数据操作出错";
            }
            return list;
        }
        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="queryContent">查询语句</param>
        /// <returns>查询结果为数据集</returns>
        public DataSet QueryData(string queryContent)
        {
            if (GlobalSystemParam.isNotServers)
            {
                return SqliteHelper.ExecuteDataSetWithType(_conn, queryContent, CommandType.Text);
            }
            // An empty DataSet, not null, is what callers get on failure.
            DataSet ds = new DataSet();
            bool isConnected = TryOpenChannel();
            if (!isConnected) return ds;

            try
            {
                using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                {

                    username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username)) username = "安全备查报警";
                    MessageHeader<string> messageHeader = new MessageHeader<string>(username);
                    System.ServiceModel.Channels.MessageHeader header = messageHeader.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(header);

                    // The DataSet is returned from inside the scope, so the header applies to this
                    // call.
                    return dbOprService.ExecuteToDataSet(GlobalSystemParam.SeverBaseName, queryContent);
                }
            }
            catch (Exception)
            {
                GlobalSystemParam.ErrServersMessage = "执行数据操作出错";
            }
            return ds;
        }
        /// <summary>
        /// 执行分页查询
        /// </summary>
        /// <typeparam name="T">T类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="strColumns">字段数组</param>
        /// <param name="strWhere">查询条件</param>
        /// <param name="strOrder">排序条件</param>
        /// <param name="pageSize">返回记录条数</param>
        /// <param name="currentIndex">当前页</param>
        /// <param name="recordOut">查询返回总记录条数 </param>
        /// <returns></returns>
        public IList<T> QueryDataAndPaging<T>(string tableName, string strColumns, string strWhere,
           string strOrder, int pageSize, int currentIndex, out int recordOut)
        {

            if (GlobalSystemParam.isNotServers)
            {
                return SqliteHelper.GetPagedEntities<T>(_conn, tableName, strColumns, strWhere,
                   strOrder, pageSize, currentIndex, out recordOut);
            }
            // The remote paging path passes _conn rather than SeverBaseName, adds no header scope
            // of its own, and gives strColumns before tableName, unlike this method's own
            // parameter order.
            return QueryPagedList<T>(_conn, strColumns, tableName, strWhere, strOrder, pageSize, currentIndex, out recordOut);
        }
        /// <summary>
        /// 执行带分组的分页查询
        /// </summary>
        /// <typeparam name="T">T类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="strColumns">字段数组</param>
        /// <param name="strWhere">查询条件</param>
        /// <param name="strGroupBy">分组条件</param>
        /// <param name="strOrder">排序条件</param>
        /// <param name="pageSize">返回记录条数</param>
        /// <param name="currentIndex">当前页</param>
        /// <param name="recordOut">查询返回总记录条数 </param>
        /// <returns></returns>
        public IList<T> QueryDataAndPagingGroupBy<T>(string tableName, string strColumns, string strWhere,
          string strGroupBy, string strOrder, int pageSize, int currentIndex, out int recordOut)
        {

            if (GlobalSystemParam.isNotServers)
            {
                // a condition with values (DataOperationFunctions.WithValues) runs with them as its parameters
                return SqliteHelper.GetPagedEntitiesWithOrder<T>(_conn, tableName, strColumns, strWhere, strGroupBy,
                  strOrder, pageSize, currentIndex, out recordOut, DataOperationFunctions.ValuesOf(strWhere));
            }

            // Remote grouped paging gets strGroupBy as an extra argument and no parameter values
            // split out of strWhere.
            return QueryPagedList<T>(_conn, strColumns, tableName, strWhere, strGroupBy, strOrder, pageSize, currentIndex, out recordOut);
        }

        /// <summary>
        /// Joins with commas and no trailing separator, e.g. {"a","b","c"} gives "a,b,c"; a null or
        /// empty array gives an empty string.
        /// </summary>
        string JoinStrings(string[] o)
        {
            if (o != null && o.Length != 0)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < o.Length; i++)
                {
                    sb.Append(i == o.Length - 1 ? o[i] : o[i] + ",");
                }
                return sb.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 格式化查询内容
        /// </summary>
        /// <param name="content">Object类型的数据</param>
        /// <returns>格式化后的string</returns>
        public string FormatFieldContent(object content)
        {
            // Every path assigns z, either the literal "NULL" or a SQL literal, so null is never
            // returned.
            string z = null;
            // an empty cell (DBNull) is NULL as null is
            bool isNotNull = content != null && content != DBNull.Value;
            if (isNotNull)
            {
                // The exact string "NULL" (case-sensitive) is treated like a missing value and
                // yields the SQL keyword.
                isNotNull = !content.Equals("NULL");
                if (isNotNull)
                {
                    string _ZcsLienxingTypeStr = content.GetType().ToString();
                    // A DateTime whose date is 0001-01-01, such as DateTime.MinValue, is written
                    // as NULL instead of a date.
                    bool flag = _ZcsLienxingTypeStr.Equals("System.DateTime") ? !((DateTime)content).ToString("yyyy-MM-dd").Equals("0001-01-01") : true; //在数据库日期不能为空的情况下，避免常见的0001-01-01
                    isNotNull = flag;
                    if (isNotNull)
                    {
                        // Type checks compare the runtime type's full name text, so subclasses or
                        // other string-like types fall to the ToString branch.
                        isNotNull = "System.String".Equals(_ZcsLienxingTypeStr);
                        if (isNotNull)
                        {
                            // Single quotes are doubled before wrapping, e.g. O'Brien becomes
                            // 'O''Brien'.
                            z = "\'" + content.ToString().Replace("\'", "\'\'") + "\'";
                        }
                        else
                        {
                            isNotNull = _ZcsLienxingTypeStr.Equals("System.DateTime");
                            if (isNotNull)
                            {
                                // Dates are written to whole seconds; fractional seconds are
                                // dropped.
                                string date_string = ((DateTime)content).ToString("yyyy-MM-dd HH:mm:ss");
                                z = "\'" + date_string + "\'";
                            }

                            else
                            {
                                // Numbers and other types are written unquoted from ToString, e.g.
                                // the int 5 gives 5 and a bool gives True.
                                z = content.ToString();
                            }
                        }
                    }
                    else
                    {
                        z = "NULL";
                    }
                }
                else
                {
                    z = "NULL";
                }
            }
            else
            {
                z = "NULL";
            }
            return z;
        }
        /// <summary>
        /// 条件合并
        /// </summary>
        /// <param name="o">三元组</param>
        /// <returns>合并为字符串</returns>
        string CombCondition(Tuple<string, QueryCondition, object>[] o)
        {
            StringBuilder sb = new StringBuilder();
            string ret;
            bool isNotNull;
            if (o != null)
            {
                // An empty or null array yields an empty string rather than a fragment.
                isNotNull = !(o.Length == 0);
            }
            else
            {
                isNotNull = false;
            }
            if (isNotNull)
            {
                sb = new StringBuilder();
                for (int i = 0; i < o.Length; i++)
                {
                    // Comparison cases pass the value through FormatFieldContent, while Like,
                    // Between, In and 自定义 insert Item3 as raw text, so the caller must supply
                    // quoting there.
                    switch (o[i].Item2)
                    {
                        
                        case QueryCondition.等于:
                            sb.Append(string.Format(" and {0}={1}", o[i].Item1, FormatFieldContent(o[i].Item3)));
                            break;
                        case QueryCondition.大于:
                            sb.Append(string.Format(" and {0}>{1}", o[i].Item1, FormatFieldContent(o[i].Item3)));
                            break;
                        case QueryCondition.大于等于:
                            sb.Append(string.Format(" and {0}>={1}", o[i].Item1, FormatFieldContent(o[i].Item3)));
                            break;
                        case QueryCondition.小于:
                            sb.Append(string.Format(" and {0}<{1}", o[i].Item1, FormatFieldContent(o[i].Item3)));
                            break;
                        case QueryCondition.小于等于:
                            sb.Append(string.Format(" and {0}<={1}", o[i].Item1, FormatFieldContent(o[i].Item3)));
                            break;
                        case QueryCondition.Like:
                            // E.g. ("Name", Like, "'%a%'") appends " and Name like '%a%'".
                            sb.Append(string.Format(" and {0} like {1}", o[i].Item1, o[i].Item3));
                            break;
                        case QueryCondition.Between:
                            // Item3 must hold both bounds, e.g. "1 and 5" gives " and Age between
                            // 1 and 5".
                            sb.Append(string.Format(" and {0} between {1}", o[i].Item1, o[i].Item3));
                            break;
                       
                        case QueryCondition.自定义:
                            // Item3 comes before Item1 with no "and", so Item3 "or " with Item1
                            // "x=1" appends " or x=1".
                            sb.Append(string.Format(" {0}{1}", o[i].Item3, o[i].Item1));
                            break;
                        case QueryCondition.In:
                            // Item3 is the comma-separated list body; the parentheses are added
                            // here.
                            sb.Append(string.Format(" and {0} in ({1})", o[i].Item1, o[i].Item3));
                            break;

                    }
                }
                // Drops the first four characters, the leading " and" of the first fragment; e.g.
                // " and a=1 and b=2" becomes " a=1 and b=2".
                ret = sb.ToString().Substring(4, sb.Length - 4);

            }
            else
            {
                ret = string.Empty;
            }
            return ret;
        }
    }
}
