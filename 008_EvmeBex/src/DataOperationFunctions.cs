using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace EvmeBex
{
    /// <summary>
    /// 数据操作外部接口函数, 经 DataOperate 访问数据库(本地或服务器)
    /// </summary>
    public class DataOperationFunctions
    {
        private readonly DataOperate dataOperate = new DataOperate();

        /// <summary>
        /// The server file operations the cloud-backup screen calls on this class (034 CloudBackupWindow.xaml.cs):
        /// they are DataOperate's, which take the signed-in user's name first.
        /// </summary>
        private static string FileUserName()
        {
            return ETRIMP_Common.GlobalSystemParam.LoginUser == null ? string.Empty : ETRIMP_Common.GlobalSystemParam.LoginUser.User_Name;
        }

        public bool DownLoadFile(string savePath, string serverFile)
        {
            return dataOperate.DownLoadFile(FileUserName(), savePath, serverFile);
        }

        public void CopyFile(string fromFile, string toFile, bool overwrite)
        {
            dataOperate.CopyFile(FileUserName(), fromFile, toFile, overwrite);
        }

        public void DeleteFile(string filePath)
        {
            dataOperate.DeleteFile(FileUserName(), filePath);
        }

        public void DeleteDirectory(string filePath)
        {
            dataOperate.DeleteDirectory(FileUserName(), filePath);
        }

        public string SendFile(string filePath, string serverbasename)
        {
            return dataOperate.SendFile(FileUserName(), filePath, serverbasename);
        }

        public string GetFilePath(string filePath)
        {
            return dataOperate.GetFilePath(FileUserName(), filePath);
        }

        /// <summary>
        /// The names of the folders directly under path (the version folders, e.g. "2.1.5"); an
        /// empty list when path does not exist.
        /// </summary>
        public List<string> GetAllFileList(string path)
        {
            List<string> names = new List<string>();
            if (System.IO.Directory.Exists(path))
            {
                foreach (string dir in System.IO.Directory.GetDirectories(path))
                {
                    names.Add(System.IO.Path.GetFileName(dir));
                }
            }
            return names;
        }

        /// <summary>
        /// 查询表; condition 可为空、条件、where 子句或整条 select 语句
        /// </summary>
        public IList<T> QueryData<T>(string tableName, string condition)
        {
            string text = (condition ?? string.Empty).Trim();
            if (text.StartsWith("select", StringComparison.OrdinalIgnoreCase))
            {
                return dataOperate.QueryData<T>(text);
            }
            if (text.Length > 0 && !text.StartsWith("where", StringComparison.OrdinalIgnoreCase))
            {
                text = "where " + text;
            }
            return dataOperate.QueryData<T>(string.Format("select * from {0} {1}", tableName, text));
        }

        /// <summary>
        /// 按字段值查询实体
        /// </summary>
        public IList<T> QueryEntityByColum<T>(string tableName, string column, string value)
        {
            return dataOperate.Query<T>(tableName, column, new List<string> { value });
        }

        /// <summary>
        /// 查询语句返回实体列表
        /// </summary>
        public IList<T> QueryDataSqlIList<T>(string sql)
        {
            return dataOperate.QueryData<T>(sql);
        }

        /// <summary>
        /// 查询语句返回DataSet
        /// </summary>
        public DataSet QueryDataSqlDs(string sql)
        {
            return dataOperate.QueryData(sql);
        }

        /// <summary>
        /// 查询语句返回DataSet
        /// </summary>
        public DataSet GetDataSet(string sql)
        {
            return dataOperate.QueryData(sql);
        }

        /// <summary>
        /// 查询语句返回DataSet, 表名不用
        /// </summary>
        public DataSet QueryDataDs(string sql, string tableName)
        {
            return dataOperate.QueryData(sql);
        }

        /// <summary>
        /// 查询语句返回第一个表
        /// </summary>
        public DataTable QueryDataSqlDt(string sql)
        {
            return dataOperate.QueryData(sql).Tables[0];
        }

        /// <summary>
        /// 查询语句返回第一个表
        /// </summary>
        public DataTable GetDataSetObjects(string sql)
        {
            return QueryDataSqlDt(sql);
        }

        /// <summary>
        /// 按条件查询表, 返回第一个表
        /// </summary>
        public DataTable QueryDataDtWitnTuple(string tableName, Tuple<string, QueryCondition, object>[] condition)
        {
            return dataOperate.Query(tableName, condition).Tables[0];
        }

        /// <summary>
        /// 查询是否有记录
        /// </summary>
        public bool ExecuteSqlCountBool(string sql)
        {
            return QueryDataSqlDt(sql).Rows.Count > 0;
        }

        /// <summary>
        /// 执行语句, 返回受影响行数
        /// </summary>
        public int ExecuteSql(string sql)
        {
            return dataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 返回受影响行数
        /// </summary>
        public int ExecuteSqlInt(string sql)
        {
            return dataOperate.ExecuteSql(sql);
        }

        /// <summary>
        /// 执行语句, 返回是否成功
        /// </summary>
        public bool ExecuteSqlBool(string sql)
        {
            return dataOperate.ExecuteSql(sql) >= 0;
        }

        /// <summary>
        /// 执行过程(语句), 不要结果
        /// </summary>
        public void ExcuteProcedureNoResult(string sql)
        {
            dataOperate.ExecuteSql(sql);
        }

        // The values of statements that a written builder hands to a first-commit caller, which collects the texts into
        // one list for ExecuteSqlListBool: kept beside the very string the builder returned, so that the statement runs
        // with them as its parameters (?) while the caller handles it as plain text.
        private static readonly ConditionalWeakTable<string, object[]> StatementValues = new ConditionalWeakTable<string, object[]>();

        /// <summary>
        /// 带位置参数(?)的语句: a copy of sql, its values kept beside it (a fresh instance each time, since a literal
        /// statement text is one and the same string for every row of a batch)
        /// </summary>
        public static string WithValues(string sql, params object[] values)
        {
            string statement = new string(sql.ToCharArray());
            StatementValues.Add(statement, values);
            return statement;
        }

        /// <summary>
        /// the values of a caller's quoted list ('a','b', ... with its quotes doubled inside; a trailing comma is none), so that
        /// a statement takes them as its parameters (?) rather than the list's text
        /// </summary>
        public static string[] QuotedListValues(string quotedList)
        {
            return System.Text.RegularExpressions.Regex.Matches(quotedList ?? string.Empty, "'((?:[^']|'')*)'").Cast<System.Text.RegularExpressions.Match>()
                .Select(m => m.Groups[1].Value.Replace("''", "'")).ToArray();
        }

        /// <summary>
        /// 语句的参数值 (WithValues), 无则 null
        /// </summary>
        public static object[] ValuesOf(string sql)
        {
            object[] values;
            return sql != null && StatementValues.TryGetValue(sql, out values) ? values : null;
        }

        /// <summary>
        /// 事务执行语句列表, 返回是否成功 (a list holding statements with values, WithValues, runs them as parameters:
        /// DataOperate.UserDefineExecute)
        /// </summary>
        public bool ExecuteSqlListBool(IEnumerable<string> sqlList)
        {
            return dataOperate.UserDefineExecute(sqlList.ToList());
        }

        /// <summary>
        /// 事务执行语句列表, 返回执行的语句数(失败为0)
        /// </summary>
        public int ExcuteSqlListInt(List<string> sqlList)
        {
            return dataOperate.ExcuteSql(sqlList);
        }

        /// <summary>
        /// 事务执行语句数组, 返回是否成功
        /// </summary>
        public bool ExecuteSqlArrBool(string[] sqlArr)
        {
            return dataOperate.ExecuteNonQuery(sqlArr);
        }

        /// <summary>
        /// 一行一列
        /// </summary>
        public object ExecuteScalar(string sql)
        {
            return dataOperate.ExecuteScalar(sql);
        }

        /// <summary>
        /// 一行一列, 字符串
        /// </summary>
        public string SelectMax(string sql)
        {
            return Convert.ToString(dataOperate.ExecuteScalar(sql));
        }

        /// <summary>
        /// 一行一列
        /// </summary>
        public object GetDataScalar(string sql)
        {
            return dataOperate.GetDataScalar(sql);
        }

        /// <summary>
        /// 表中某字段的值, condition 为不带 where 的条件(可为空)
        /// </summary>
        public object GetDataScalar(string tableName, string field, string condition)
        {
            return dataOperate.GetDataScalar(tableName, field, WhereClause(condition));
        }

        /// <summary>
        /// 表中某字段的值, condition 为不带 where 的条件(可为空)
        /// </summary>
        public static object Get_colValue(string tableName, string field, string condition)
        {
            return new DataOperationFunctions().GetDataScalar(tableName, field, condition);
        }

        /// <summary>
        /// 记录数, condition 为不带 where 的条件(可为空)
        /// </summary>
        public int GetTableCountInt(string tableName, string condition)
        {
            return dataOperate.GetDataAmount(tableName, WhereClause(condition));
        }

        /// <summary>
        /// 记录数, condition 为不带 where 的条件(可为空)
        /// </summary>
        public int GetDataResultInt(string tableName, string condition)
        {
            return GetTableCountInt(tableName, condition);
        }

        /// <summary>
        /// 插入一条记录
        /// </summary>
        public int InsertData(Dictionary<string, object> data, string tableName)
        {
            return dataOperate.Insert(tableName, data);
        }

        /// <summary>
        /// 插入语句
        /// </summary>
        public string GetInsSql(string tableName, Dictionary<string, object> data)
        {
            return dataOperate.GetInsSql(tableName, data);
        }

        /// <summary>
        /// 按条件更新
        /// </summary>
        public int Update(string tableName, Dictionary<string, object> data, params Tuple<string, QueryCondition, object>[] condition)
        {
            return dataOperate.Update(tableName, data, condition);
        }

        /// <summary>
        /// 按主键更新
        /// </summary>
        public bool UpdateData(Dictionary<string, object> data, string tableName, string keyField)
        {
            return dataOperate.Update(data, tableName, keyField);
        }

        /// <summary>
        /// 按ID列表删除或修改
        /// </summary>
        public bool DelOrUpdByIDList(string deleteOrUpdateSql, string fieldID, List<string> listID)
        {
            return dataOperate.DelOrUpdByIDList(deleteOrUpdateSql, fieldID, listID);
        }

        /// <summary>
        /// 单引号转义
        /// </summary>
        public string ChangeSpStrForSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 开始批量操作前, 提交并释放缓存的连接
        /// </summary>
        public void BeginTransaction(string name)
        {
            dataOperate.Flush(true);
        }

        /// <summary>
        /// 批量操作后, 提交并释放缓存的连接
        /// </summary>
        public void CloseDatabase(string name)
        {
            dataOperate.Flush(true);
        }

        // DataOperate's GetDataScalar and GetDataAmount append the condition to "from <table>" as it is, so it takes
        // its "where" here; the callers pass a bare condition (a few pass one that starts with "where").
        private static string WhereClause(string condition)
        {
            if (string.IsNullOrWhiteSpace(condition)) return "";
            return condition.TrimStart().StartsWith("where", StringComparison.OrdinalIgnoreCase) ? " " + condition : " where " + condition;
        }
    }
}
