using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.ServiceModel;
using System.Text;
using ETRIMP_Common;
using EvmeBex.ETRIMP_ServiceReference;
using SqliteDataAccess;

namespace EvmeBex
{
    /// <summary>
    /// 类说明：其他程序集调用的数据操作方法及本类所需的辅助方法
    /// </summary>
    public partial class DataOperate : IDataOperate
    {
        /// <summary>
        /// 字符串是否全部为 ISO-8859-1 字符
        /// </summary>
        private static bool IsIsoCharset(string value)
        {
            return value != null && value.All(c => c <= '\u00FF');
        }

        /// <summary>
        /// 远程分组分页查询
        /// </summary>
        private IList<T> QueryPagedList<T>(String username, string selectColumnNames, string fromTableName, string whereStr, string groupByStr, string orderStr, int oneGridCount, int pageNo, out int tableTotalCount)
        {
            if (String.IsNullOrWhiteSpace(groupByStr))
            {
                return QueryPagedList<T>(username, selectColumnNames, fromTableName, whereStr, orderStr, oneGridCount, pageNo, out tableTotalCount);
            }
            if (!TryOpenChannel())
            {
                tableTotalCount = 0;
                return null;
            }
            try
            {
                using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    this.username = GlobalSystemParam.LoginUser.User_Name;
                    MessageHeader<string> messageHeader = new MessageHeader<string>(this.username ?? string.Empty);
                    OperationContext.Current.OutgoingMessageHeaders.Add(messageHeader.GetUntypedHeader("CodeSecurity", "http://sep/"));

                    StringBuilder sql = new StringBuilder(string.Format("select {0} from {1} where 1=1 ", String.IsNullOrWhiteSpace(selectColumnNames) ? "*" : selectColumnNames, fromTableName));
                    if (!String.IsNullOrWhiteSpace(whereStr))
                    {
                        sql.Append(string.Format(" and {0} ", whereStr));
                    }
                    sql.Append(string.Format(" group by {0} ", groupByStr));
                    tableTotalCount = Convert.ToInt32(dbOprService.ExecuteScalar(GlobalSystemParam.SeverBaseName, string.Format("select count(1) from ({0})", sql), CommandType.Text));
                    if (!String.IsNullOrWhiteSpace(orderStr))
                    {
                        sql.Append(string.Format(" order by {0} ", orderStr));
                    }
                    if (oneGridCount > 0)
                    {
                        sql.Append(string.Format(" limit {0} offset {1} ", oneGridCount, pageNo > 0 ? (pageNo - 1) * oneGridCount : 0));
                    }
                    DataSet ds = dbOprService.ExecuteDataSetTab(sql.ToString(), "", GlobalSystemParam.SeverBaseName);
                    return DataTableToList<T>(ds != null ? ds.Tables[0] : new DataTable());
                }
            }
            catch (Exception)
            {
                GlobalSystemParam.ErrServersMessage = "请查看网络是否正常";
                tableTotalCount = 0;
                return null;
            }
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet GetDataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet QueryDataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ExecDataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ExcuteData(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet OnceQueryAllData(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ForIdataReader(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ExecuteDataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ReturnDataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet GetDataSetString(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet UserDefineQueryRes(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ReadData(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet GetDataSetBySQl(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ExecuteDataset(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet Exec_Sql_Get_DataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet SearchDataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet Sel_DataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet QueryTable(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ExecuteDataSetString(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet SelectDataTable(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询并给结果表命名, 同 QueryData(string)
        /// </summary>
        public DataSet ExecDataSet(string sql, string tabName)
        {
            DataSet ds = QueryData(sql);
            if (ds.Tables.Count > 0) ds.Tables[0].TableName = tabName;
            return ds;
        }

        /// <summary>
        /// 查询指定数据库, 同 ExecuteDataSet_L
        /// </summary>
        public DataSet GetDataSet(string dbPath, string dbName, string sql, string tabName, params object[] pam)
        {
            return ExecuteDataSet_L(dbPath, dbName, sql, tabName, pam);
        }

        /// <summary>
        /// 查询指定数据库, 同 ExecuteDataSet_L
        /// </summary>
        public DataSet OnceQueryAllData(string dbPath, string dbName, string sql)
        {
            return ExecuteDataSet_L(dbPath, dbName, sql, "Table");
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object GetSingle(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object ExcuteScalar(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object queryforsca(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object FirstColumn(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object GetSclareData(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object ScalarValue(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object GetSingleData(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object QueryValue(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object GetResultSingleRow(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object GetScalarData(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object Get_First_Column(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object ReadOneResult(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object GetResultForObject(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object GetSingleResult(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int Execute(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int DoCommand(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int UserDefineExecuteNonQuery(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int DoCUDByRecord(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int InsertData(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int UpdateDataBySql(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int SqlExecute(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExecuteNoQuery(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int DbUpdate(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int Update(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 事务执行语句数组, 同 ExecuteNonQuery(string[])
        /// </summary>
        public bool Update(string[] sqlStr)
        {
            return ExecuteNonQuery(sqlStr);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExecSqlStr(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExcuteSQL(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExecSQL(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExecSql(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 保存一条数据（insert/update/delete 语句）, 同 ExecuteSql(string)
        /// </summary>
        public int SaveOneData(string action, string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExecuteNonQueryData(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int InsertOrUpdateOrDeleteBySql(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExecDataInsertUpdateOrDeleteSql(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 事务执行语句数组, 同 ExecuteNonQuery(string[])
        /// </summary>
        public bool ExecuteNonQueryData(string[] sqlStr)
        {
            return ExecuteNonQuery(sqlStr);
        }

        /// <summary>
        /// 选项配置文件(Option.xml)路径
        /// </summary>
        public string GetPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory + ProjectData._fileDirectoryProFilePath;
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ExecuteSqlTrans(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ExecuteQuery(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet UseDefindSqlQuery(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet Get(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet GetDataSetOrTable(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ExecuteSqlReturnDataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet Query_DataSetWitSingle(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet DbLookupDataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ExecDataSetPro(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet GetTable(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object DoScalar(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object QueryResult(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object GetData(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object Sel_Frist(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object DbLookup(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int RunSqlNew(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExecuteData(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExecuteNonQuerySql(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int UpdateTableData(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int db_delete(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 一行一列(指定数据库), 同 DataScalar_L
        /// </summary>
        public object DoScalar(string dbPath, string dbName, string sql)
        {
            return DataScalar_L(dbPath, dbName, sql);
        }

        /// <summary>
        /// 查询, 结果为DataSet, 同 QueryData(string)
        /// </summary>
        public object GetValueByHQL(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询指定数据库, 同 ExecuteDataSet_L
        /// </summary>
        public object GetValueByHQL(string dbPath, string dbName, string sql)
        {
            return ExecuteDataSet_L(dbPath, dbName, sql, "Table");
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet RefreshDSData(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 查询指定数据库, 同 ExecuteDataSet_L
        /// </summary>
        public DataSet RefreshDSData(string dbPath, string dbName, string sql, string tabName, params object[] pam)
        {
            return ExecuteDataSet_L(dbPath, dbName, sql, tabName, pam);
        }

        /// <summary>
        /// 按条件查询表, 同 Query(string, Tuple[])
        /// </summary>
        public DataSet GetDsByTableNameAndWhere(string tableName, Tuple<string, QueryCondition, object>[] condition)
        {
            return Query(tableName, condition);
        }

        /// <summary>
        /// 格式化字段值, 同 FormatFieldContent
        /// </summary>
        public string FormatSQL(object content)
        {
            return FormatFieldContent(content);
        }

        /// <summary>
        /// 记录数, condition 为不带 where 的条件(可为空)
        /// </summary>
        public int GetTableCount(string tableName, string condition)
        {
            return GetDataAmount(tableName, string.IsNullOrWhiteSpace(condition) ? string.Empty : " where " + condition);
        }

        /// <summary>
        /// 记录数: the callers hand either a whole count statement (037 checkSbInfoCount) or a bare condition
        /// without "where" (037 IsExitHgdlc_no)
        /// </summary>
        public int queryforint(string tableName, string condition)
        {
            if (string.IsNullOrWhiteSpace(condition))
                return GetDataAmount(tableName, string.Empty);
            if (condition.TrimStart().StartsWith("select", StringComparison.OrdinalIgnoreCase))
                return Convert.ToInt32(ExecuteScalar(condition));
            return GetDataAmount(tableName, " where " + condition);
        }

        /// <summary>
        /// 记录数, 同 GetDataAmount(string, string)
        /// </summary>
        public int GetDataCount(string tableName, string condition)
        {
            return GetDataAmount(tableName, condition);
        }

        /// <summary>
        /// 记录数(count 语句)
        /// </summary>
        public int GetDataCount(string sql)
        {
            return Convert.ToInt32(ExecuteScalar(sql));
        }

        /// <summary>
        /// 一行一列(count 语句)
        /// </summary>
        public int QueryResultInt(string sql)
        {
            return Convert.ToInt32(ExecuteScalar(sql));
        }

        /// <summary>
        /// 一行一列, 转为 T
        /// </summary>
        public T QueryScalar<T>(string name, string sql)
        {
            return (T)Convert.ChangeType(ExecuteScalar(sql), typeof(T));
        }

        /// <summary>
        /// 事务执行语句数组, 同 ExecuteNonQuery(string[])
        /// </summary>
        public bool ExecuteTransaction(string[] sqlStr)
        {
            return ExecuteNonQuery(sqlStr);
        }

        /// <summary>
        /// 执行语句, 返回是否成功
        /// </summary>
        public bool ExecCommand(string sql)
        {
            return ExecuteSql(sql) >= 0;
        }

        /// <summary>
        /// 服务器下发的配置 XML, 同 ReadXML
        /// </summary>
        public string GetOptionXmlStringByVersion()
        {
            return ReadXML();
        }

        /// <summary>
        /// 查询, 同 QueryData(string)
        /// </summary>
        public DataSet ToDataSet(string sql)
        {
            return QueryData(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object ExecReturnSingleObject(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object DoExecuteScaleByRecord(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object GetFirstColumnOfFirstRow(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 同 ExecuteScalar(string)
        /// </summary>
        public object ScalarTableRow(string sql)
        {
            return ExecuteScalar(sql);
        }

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExecuteNonQueryBySql(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 事务执行语句数组, 同 ExecuteNonQuery(string[])
        /// </summary>
        public bool ExecBatch(string[] sqlStr)
        {
            return ExecuteNonQuery(sqlStr);
        }

        /// <summary>
        /// 事务执行语句数组, 同 ExecuteNonQuery(string[])
        /// </summary>
        public bool ExecuteSqlTran(string[] sqlStr)
        {
            return ExecuteNonQuery(sqlStr);
        }

        /// <summary>
        /// 记录数, 同 GetDataAmount(string, string)
        /// </summary>
        public int GetConditionalDataAmount(string tableName, string condition)
        {
            return GetDataAmount(tableName, condition);
        }

        /// <summary>
        /// 一行一列(count 语句)
        /// </summary>
        public int ReadInt32(string sql)
        {
            return Convert.ToInt32(ExecuteScalar(sql));
        }

        /// <summary>
        /// 查询结果的行数
        /// </summary>
        public int GetCount(string sql)
        {
            DataSet ds = QueryData(sql);
            return ds.Tables.Count > 0 ? ds.Tables[0].Rows.Count : 0;
        }

        /// <summary>
        /// 本地库执行带位置参数(?)的语句
        /// </summary>
        public int SqlExecuteNonQuery(string sql, string[] param)
        {
            return SqliteHelper.ExecuteNonQueryWithParams(_conn, sql, CommandType.Text, param.Select(p => new SQLiteParameter { Value = p }).ToArray());
        }

        /// <summary>
        /// 本地库查询带位置参数(?)的语句
        /// </summary>
        public DataSet SqlQuery(string sql, string[] param)
        {
            return SqliteHelper.ExecuteDataSetWithParams(_conn, sql, CommandType.Text, param.Select(p => new SQLiteParameter { Value = p }).ToArray());
        }

        /// <summary>
        /// 本地库查询带位置参数(?)的语句, 各行转为实体 (as QueryData&lt;T&gt;)
        /// </summary>
        public IList<T> SqlQuery<T>(string sql, string[] param)
        {
            return SqliteHelper.QueryEntitiesWithParams<T>(_conn, sql, CommandType.Text, param.Select(p => new SQLiteParameter { Value = p }).ToArray());
        }
    

        /// <summary>
        /// 执行语句, 同 ExecuteSql(string)
        /// </summary>
        public int ExecuteNonQuery(string sql)
        {
            return ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句(指定数据库), 同 ExecuteNonQuery_L
        /// </summary>
        public int ExecuteNonQuery(string dbPath, string dbName, string sql, params object[] pam)
        {
            return ExecuteNonQuery_L(dbPath, dbName, sql, pam);
        }

        /// <summary>
        /// 一行一列(指定数据库), 同 DataScalar_L
        /// </summary>
        public object ExecuteScalar(string dbPath, string dbName, string sql)
        {
            return DataScalar_L(dbPath, dbName, sql);
        }

        /// <summary>
        /// 查询结果的行数, 同 GetCount(string)
        /// </summary>
        public int ExecuteByStringYbsb(string sql)
        {
            return GetCount(sql);
        }

        /// <summary>
        /// 查询结果(表名 tabName)的行数, 同 ExecDataSet(string, string)
        /// </summary>
        public int GetRecordCountByRefresh(string sql, string tabName)
        {
            DataSet ds = ExecDataSet(sql, tabName);
            return ds.Tables.Count > 0 ? ds.Tables[0].Rows.Count : 0;
        }

        /// <summary>
        /// 在子查询 sql 上取一行一列: select selectColumns from (sql) aliasName
        /// </summary>
        public object Select_Max(string sql, string aliasName, string selectColumns)
        {
            return ExecuteScalar(string.Format("select {0} from ({1}) {2}", selectColumns, sql, aliasName));
        }

        /// <summary>
        /// 后台登录时客户端的选项配置 XML(服务器下发), 同 ReadXML
        /// </summary>
        public object GetClientNsrdj_noParam()
        {
            return ReadXML();
        }
    

        /// <summary>
        /// 一行一列, 在程序配置(connectionStrings)中名为 connectionName 的连接上执行
        /// </summary>
        public object ExecuteScalar(string sql, string connectionName)
        {
            System.Configuration.ConnectionStringSettings setting = System.Configuration.ConfigurationManager.ConnectionStrings[connectionName];
            if (setting == null)
                throw new ArgumentException("connectionStrings: " + connectionName);
            return new DataOperate(setting.ConnectionString).ExecuteScalar(sql);
        }
    

        /// <summary>
        /// 数据库类型
        /// </summary>
        public enum DataBaseTypeEnum
        {
            SqlServer,
            MySql,
            Sqlite
        }

        /// <summary>
        /// 所连接数据库的类型: 本地库与服务端(WCFImplementService)都是 SQLite
        /// </summary>
        public DataBaseTypeEnum DataBaseType
        {
            get { return DataBaseTypeEnum.Sqlite; }
        }

        /// <summary>
        /// 逗号分隔的值串转为 in (...) 所用的列表: 各项转为 T 后同 FormatFieldContent 格式化
        /// </summary>
        public string ConvertIntList<T>(string values)
        {
            return string.Join(",", values.Split(',').Select(v => FormatFieldContent(Convert.ChangeType(v, typeof(T)))));
        }
    }
}
