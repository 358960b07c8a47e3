/*
 * Builds SELECT statements by filling DataOperateSql templates with a table name, a joined field
 * list and condition text, then runs them through QueryData, which yields either a typed entity
 * list or a DataSet. Overloads given empty field or condition arrays fall back to a simpler
 * overload, so most paths end in the full-table Query. The paging overloads only prepare their
 * arguments (joined fields, combined conditions, an order clause from BuildOrderClause) and hand
 * them to QueryDataAndPaging or QueryDataAndPagingGroupBy, which report the record count through
 * recordOut. The schema check runs either against the local SQLite file or through the shared
 * remote channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;

using Entities;

using ETRIMP_Common;

using EvmeBex.ETRIMP_ServiceReference;

using CalteVik;

using SqliteDataAccess;

namespace EvmeBex
{
    /// <summary>
    /// 类说明：主要用于数据操作，封装的接口
    /// </summary>
    public partial class DataOperate : IDataOperate
    {
        /// <summary>
        /// 格式化组合条件
        /// </summary>
        /// <param name="o">变长的命名参数列表</param>
        /// <returns>条件字符串</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildOrderClause(params string[] o)
        {
            // Joins the order fields with GlobalSystemParam.OperateOr between items and nothing
            // after the last one, so {"a","b","c"} gives a, separator, b, separator, c, and a
            // single field comes back unchanged.
            StringBuilder sb = null;
            string i_str = string.Empty;
            // A null or empty array yields an empty string, the same value the other paging
            // overloads pass directly as string.Empty.
            if (o == null || o.Length == 0)
            {
                return i_str;
            }
            sb = new StringBuilder();
            for (int i = 0; i < o.Length; i++)
            {
                sb.Append(i == o.Length - 1 ? o[i] : (o[i] + GlobalSystemParam.OperateOr));
            }
            i_str = sb.ToString();
            return i_str;
        }
        /// <summary>
        /// 边界服务查询数据读取接口
        /// </summary>
        /// <param name="dbPath">路径”0“查主库,否则查账套</param>
        /// <returns>返回是/否</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DataOperateSchema_Viewsc(string dbPath = "")
        {
            MessageHeader<string> hd = null;
            MessageHeader header = null;

            // In local mode only the SQLite file is checked, through EnsureDatabase with dbPath;
            // the remote branch below never uses dbPath and asks the server about
            // GlobalSystemParam.SeverBaseName instead.
            if (GlobalSystemParam.isNotServers)
            {
                return SqliteHelper.EnsureDatabase(dbPath);
            }

            // TryOpenChannel reopens or rebuilds the shared channel, and it has already set
            // ErrServersMessage when it fails, so this simply returns false.
            if (!TryOpenChannel())
            {
                return false;
            }

            try
            {
                // The scope limits the header added below to the outgoing call made inside it, so
                // the header must be added before SQLiteSchema_Viewsc is invoked.
                using (OperationContextScope scope = new OperationContextScope(dbOprService as IContextChannel))
                {
                    // The login name is stored in the shared username field and sent as the
                    // CodeSecurity header; here an empty name becomes "default_user", whereas the
                    // execute methods send an empty string.
                    username = GlobalSystemParam.LoginUser.User_Name;
                    if (string.IsNullOrEmpty(username))
                    {
                        username = "default_user";
                    }
                    hd = new MessageHeader<string>(username);
                    header = hd.GetUntypedHeader("CodeSecurity", "http://sep/");
                    OperationContext.Current.OutgoingMessageHeaders.Add(header);
                    return dbOprService.SQLiteSchema_Viewsc(GlobalSystemParam.SeverBaseName);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by the server call, becomes false with a fixed
                // message in ErrServersMessage; the exception itself is not kept.
                GlobalSystemParam.ErrServersMessage = "远程服务器访问失败!";
                return false;
            }
        }
        /// <summary>
        /// 本地查询数据读取接口
        /// </summary>
        /// <param name="dbPath">路径”0“查主库,否则查账套</param>
        /// <returns>返回是/否</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DataOperateSchemaLocal_Viewsc(string dbPath = "")
        {
            // Always local: unlike DataOperateSchema_Viewsc it ignores isNotServers and never goes
            // through the remote channel.
            return SqliteHelper.EnsureDatabase(dbPath);
        }
        /// <summary>
        /// 根据表名查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> Query<T>(string tableName)
        {
            // The table name is placed into the template as given, without quoting.
            string sql = string.Format(DataOperateSql.Query, tableName);
            return this.QueryData<T>(sql);
        }
        /// <summary>
        /// 根据表名和条件查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">条件</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> Query<T>(string tableName, string condition)
        {
            // Callers hand the condition with or without its leading "where"; the template adds it.
            if (condition != null && condition.TrimStart().StartsWith("where", StringComparison.OrdinalIgnoreCase)) condition = condition.TrimStart().Substring(5);
            // After stripping, "where id = 1" becomes " id = 1" (the five letters go, the space
            // stays), so both forms produce the same SQL; a null condition is formatted as an
            // empty slot.
            string sql = string.Format(DataOperateSql.QueryCondtion, tableName, condition);
            return this.QueryData<T>(sql);
        }
        /// <summary>
        /// 根据表名和条件查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">条件</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryEntityList<T>(string tableName, string condition)
        {
            // Delegates to the group-by paging routine with no group, no order fields, page size 0
            // and page index 0; the record count it reports is discarded.
            int recordout = 0;
            return this.QueryAndPagingGroupBy<T>(tableName, condition, null, null, 0, 0, out recordout);
        }
        /// <summary>
        /// 根据表名和字段查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="fields">字段</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> Query<T>(string tableName, string[] fields)
        {
            // fields must not be null because Length is read directly; an empty array reads all
            // columns through the plain table query.
            if (fields.Length == 0)
            {
                return this.Query<T>(tableName);
            }
            // JoinStrings turns the field array into the column list of the QueryField template.
            string sql = string.Format(DataOperateSql.QueryField, tableName, JoinStrings(fields));
            return this.QueryData<T>(sql);
        }
        /// <summary>
        /// 根据表名和条件查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">条件</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> Query<T>(string tableName, Tuple<string, QueryCondition, Object>[] condition)
        {
            // An empty tuple array reads the whole table; otherwise CombCondition turns the tuples
            // into the condition text for QueryCondtion.
            if (condition.Length == 0)
            {
                return this.Query<T>(tableName);
            }
            string sql = string.Format(DataOperateSql.QueryCondtion, tableName, CombCondition(condition));
            return this.QueryData<T>(sql);
        }
        /// <summary>
        /// 根据表名和条件查询明细数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql">附加语句</param>
        /// <param name="tableName">表名</param>
        /// <param name="condition">条件</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryAsDetails<T>(string sql, string tableName, Tuple<string, QueryCondition, Object>[] condition)
        {
            // With no conditions the extra sql text is dropped and the plain table query runs;
            // only when conditions exist is sql passed as the third argument of the QueryAsDetails
            // template.
            if (condition.Length == 0)
            {
                return this.Query<T>(tableName);
            }
            string wheresql = string.Format(DataOperateSql.QueryAsDetails, tableName, CombCondition(condition), sql);
            return this.QueryData<T>(wheresql);
        }
        /// <summary>
        /// 根据表名、字段和条件查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="fields">字段</param>
        /// <param name="condition">条件</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> Query<T>(string tableName, string[] fields, Tuple<string, QueryCondition, Object>[] condition)
        {
            // Dispatches on which arrays are empty so every template gets all its slots filled:
            // both empty reads the table, one empty uses the overload for the other, both present
            // use QueryFieldCondtion.
            if (fields.Length == 0 && condition.Length == 0)
            {
                return this.Query<T>(tableName);
            }
            else if (fields.Length == 0)
            {
                return this.Query<T>(tableName, condition);
            }
            else if (condition.Length == 0)
            {
                return this.Query<T>(tableName, fields);
            }
            string sql = string.Format(DataOperateSql.QueryFieldCondtion, tableName, JoinStrings(fields), CombCondition(condition));
            return this.QueryData<T>(sql);
        }
        /// <summary>
        /// 根据表名和字段值列表查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="colum">字段</param>
        /// <param name="list">字段值列表</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> Query<T>(string tableName, string colum, List<string> list)
        {
            if (list.Count == 0)
            {
                return this.Query<T>(tableName);
            }
            // Each value is passed through FormatFieldContent and wrapped in the OperateOr
            // template; fragments are concatenated in list order, duplicates included.
            StringBuilder strwhere = new StringBuilder();
            foreach (string s in list)
            {
                strwhere.Append(string.Format(DataOperateSql.OperateOr, FormatFieldContent(s)));
            }
            // Remove(0, 1) drops the first character of the joined fragments, which strips the
            // leading separator of the first fragment when OperateOr begins with a one-character
            // separator; the result fills the column's IN template, which then becomes the
            // condition of QueryCondtion.
            string where = string.Format(DataOperateSql.QueryFieldInCondtion, colum, strwhere.Remove(0, 1));
            string sql = string.Format(DataOperateSql.QueryCondtion, tableName, where);
            return this.QueryData<T>(sql);
        }
        /// <summary>
        /// 根据表名和字段值列表查询数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="colum">字段</param>
        /// <param name="list">字段值列表</param>
        /// <returns>指定表名的DataTable</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable QueryWhereIn(string tableName, string colum, List<string> list)
        {
            // Same IN-list construction as the generic overload, but returns the first table of
            // the DataSet; an empty list returns the whole table rather than no rows.
            if (list.Count == 0)
            {
                return QueryData(string.Format(DataOperateSql.Query, tableName)).Tables[0];
            }
            StringBuilder strwhere = new StringBuilder();
            foreach (string s in list)
            {
                strwhere.Append(string.Format(DataOperateSql.OperateOr, FormatFieldContent(s)));
            }
            string where = string.Format(DataOperateSql.QueryFieldInCondtion, colum, strwhere.Remove(0, 1));
            string sql = string.Format(DataOperateSql.QueryCondtion, tableName, where);
            return QueryData(sql).Tables[0];
        }
        /// <summary>
        /// 根据SQL查询数据
        /// </summary>
        /// <param name="query">SQL语句</param>
        /// <returns>查询结果的DataSet</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Query(string query)
        {
            // Runs the caller's SQL unchanged through QueryData.
            return QueryData(query);
        }
        /// <summary>
        /// 根据表名和条件查询数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="condition">条件</param>
        /// <returns>指定表名的DataSet</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Query(string tableName, Tuple<string, QueryCondition, Object>[] condition)
        {
            DataSet ds = null;
            // An empty condition array is routed to the plain table template instead of reaching
            // CombCondition.
            if (condition.Length == 0)
            {
                ds = QueryData(string.Format(DataOperateSql.Query, tableName));
            }
            else
            {
                string sql = string.Format(DataOperateSql.QueryCondtion, tableName, CombCondition(condition));
                ds = QueryData(sql);
            }
            return ds;
        }
        /// <summary>
        /// 根据表名、页面数据量、当前页数查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="pageSize">页面数据量</param>
        /// <param name="currentIndex">当前页数</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryAndPaging<T>(string tableName, int pageSize, int currentIndex, out int recordOut)
        {
            // Fields, condition and order clause are all empty; the paging itself and the count in
            // recordOut come from QueryDataAndPaging.
            return this.QueryDataAndPaging<T>(tableName, string.Empty, string.Empty, string.Empty, pageSize, currentIndex, out recordOut);
        }
        /// <summary>
        /// 根据表名、排序字段、页面数据量、当前页数查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="orderFields">排序字段</param>
        /// <param name="pageSize">页面数据量</param>
        /// <param name="currentIndex">当前页数</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryAndPaging<T>(string tableName, string[] orderFields, int pageSize, int currentIndex, out int recordOut)
        {
            // Order fields become one clause through BuildOrderClause; a null array gives an empty
            // clause.
            return this.QueryDataAndPaging<T>(tableName, string.Empty, string.Empty, BuildOrderClause(orderFields), pageSize, currentIndex, out recordOut);
        }
        /// <summary>
        /// 根据表名、分组字段、页面数据量、当前页数查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="groupBy">分组字段</param>
        /// <param name="pageSize">页面数据量</param>
        /// <param name="currentIndex">当前页数</param>
        /// <returns>指定表名的实体列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryAndPaging<T>(string tableName, string groupBy, int pageSize, int currentIndex, out int recordOut)
        {
            // The only paging overload taking group-by text; it goes to QueryDataAndPagingGroupBy
            // with empty fields, condition and order.
            return this.QueryDataAndPagingGroupBy<T>(tableName, string.Empty, string.Empty, groupBy, string.Empty, pageSize, currentIndex, out recordOut);
        }
        /// <summary>
        /// 根据表名、条件、排序字段、页面数据量、当前页数查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">条件</param>
        /// <param name="pageSize">页面数据量</param>
        /// <param name="currentIndex">当前页数</param>
        /// <returns>IList<T></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryAndPaging<T>(string tableName, string condition, string[] orderFields, int pageSize, int currentIndex, out int recordOut)
        {
            // The condition string is passed on as is, without the leading-where stripping done in
            // Query(tableName, condition).
            return this.QueryDataAndPaging<T>(tableName, string.Empty, condition, BuildOrderClause(orderFields), pageSize, currentIndex, out recordOut);
        }
        /// <summary>
        /// 根据表名、字段、排序字段、页面数据量、当前页数查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="fields">字段</param>
        /// <param name="orderFields">排序字段</param>
        /// <param name="pageSize">页面数据量</param>
        /// <param name="currentIndex">当前页数</param>
        /// <returns>IList<T></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryAndPaging<T>(string tableName, string[] fields, string[] orderFields, int pageSize, int currentIndex, out int recordOut)
        {
            // Null or empty fields fall back to the order-only overload, so JoinStrings only ever
            // sees a non-empty array here.
            if (fields == null || fields.Length == 0)
            {
                return this.QueryAndPaging<T>(tableName, orderFields, pageSize, currentIndex, out recordOut);
            }
            return this.QueryDataAndPaging<T>(tableName, JoinStrings(fields), string.Empty, BuildOrderClause(orderFields), pageSize, currentIndex, out recordOut);
        }
        /// <summary>
        /// 根据表名、条件、排序字段、页面数据量、当前页数查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">条件</param>
        /// <param name="pageSize">页面数据量</param>
        /// <param name="currentIndex">当前页数</param>
        /// <returns>IList<T></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryAndPaging<T>(string tableName, Tuple<string, QueryCondition, Object>[] condition, string[] orderFields, int pageSize, int currentIndex, out int recordOut)
        {
            // An empty tuple array skips CombCondition and uses the order-only overload; a null
            // array is not accepted because Length is read directly.
            if (condition.Length == 0)
            {
                return this.QueryAndPaging<T>(tableName, orderFields, pageSize, currentIndex, out recordOut);
            }
            return this.QueryDataAndPaging<T>(tableName, string.Empty, CombCondition(condition), BuildOrderClause(orderFields), pageSize, currentIndex, out recordOut);
        }
        /// <summary>
        /// 分组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">条件</param>
        /// <param name="pageSize">页面数据量</param>
        /// <param name="currentIndex">当前页数</param>
        /// <returns>IList<T></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryAndPagingGroupBy<T>(string tableName, Tuple<string, QueryCondition, Object>[] condition, string groupby, string[] orderFields, int pageSize, int currentIndex, out int recordOut)
        {
            // Holds extra predicate text for the second argument of QueryDataAndPagingGroupBy; it
            // stays empty for every table except Indicator_Value.
            StringBuilder str = new StringBuilder(string.Empty);
            // Exact, case-sensitive comparison; for this table the predicate ties the t and v
            // aliases on serial_number, which presumes the SQL built downstream uses those
            // aliases.
            if (tableName == DataBaseTableName.Indicator_Value)
            {
                str.Append(" and t.serial_number =v.serial_number");
            }
            // Unlike the other overloads, condition reaches CombCondition even when empty, and
            // orderFields may be null because BuildOrderClause returns an empty string for it.
            return this.QueryDataAndPagingGroupBy<T>(tableName, str.ToString(), CombCondition(condition), groupby, BuildOrderClause(orderFields), pageSize, currentIndex, out recordOut);
        }
    }
}
