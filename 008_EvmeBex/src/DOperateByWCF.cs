/*
 * Declares a comparison-operator enum and the contract for table-level data access through a
 * service. Callers pick one of several query shapes: the whole table, a raw condition string, a
 * projected field list, or column conditions given as (column, QueryCondition, value) tuples. The
 * paged variants also take order-by columns, a page size and a current page number, and return the
 * total record count through an out parameter. Counting, scalar lookup, update, insert, delete and
 * raw statement execution complete the contract, and each write returns an affected-row count or a
 * success flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime;
using CalteVik;
using System.ServiceModel.Channels;
using EvmeBex.ETRIMP_ServiceReference;


namespace EvmeBex
{
    /// <summary>
    /// 条件枚举
    /// </summary>
    public enum QueryCondition
    {
       

        /// <summary>
        /// 等于 takes implicit value 0, so it is also the enum's default: an unassigned
        /// QueryCondition field or default(QueryCondition) reads as 等于.
        /// </summary>
        等于,

        /// <summary>
        /// 大于 is implicitly 1, and unlike its neighbours no English alias is declared for it.
        /// </summary>
        大于,

        /// <summary>
        /// 大于等于 is implicitly 2, and GreaterThanOrEqual and Condition_GreaterEqual are declared
        /// below with this same value.
        /// </summary>
        大于等于,

        /// <summary>
        /// 小于 is implicitly 3 and has no alias.
        /// </summary>
        小于,

        /// <summary>
        /// 小于等于 is implicitly 4, and LessThanOrEqual and Condition_LessEqual share this value.
        /// </summary>
        小于等于,

        /// <summary>
        /// Like is implicitly 5; values here come from position, so inserting a member above In
        /// shifts every later implicit number and any stored or serialized number would then name a
        /// different operator.
        /// </summary>
        Like,

        /// <summary>
        /// Between is 6, but a condition tuple carries a single object value, so both bounds have
        /// to travel inside that one object.
        /// </summary>
        Between,

        /// <summary>
        /// 自定义 is implicitly 7.
        /// </summary>
        自定义,

        /// <summary>
        /// In is 8 and is the last implicitly numbered member; the members after it set explicit
        /// values and do not continue the count.
        /// </summary>
        In,

        /// <summary>
        /// Equal is the first of three aliases for 0, so Enum.ToString or Enum.GetName on value 0
        /// may return any of the four names, and code should compare values, not name text.
        /// </summary>
        Equal = 等于,

        /// <summary>
        /// Because EqualTo has the same value as 等于, a switch may use only one of these names as a
        /// case label; listing two of them is a duplicate-case compile error.
        /// </summary>
        EqualTo = 等于,

        /// <summary>
        /// eq is another alias for 0; Enum.GetValues returns one entry per declared name, so value
        /// 0 appears four times when iterating members.
        /// </summary>
        eq = 等于,

        /// <summary>
        /// GreaterThanOrEqual equals 大于等于 (2), so both parse to and compare as the same operator.
        /// </summary>
        GreaterThanOrEqual = 大于等于,

        /// <summary>
        /// Condition_GreaterEqual is a third name for value 2.
        /// </summary>
        Condition_GreaterEqual = 大于等于,

        /// <summary>
        /// LessThanOrEqual equals 小于等于 (4).
        /// </summary>
        LessThanOrEqual = 小于等于,

        /// <summary>
        /// Condition_LessEqual is a third name for value 4; the enum has 16 names but only 9
        /// distinct values, 0 through 8.
        /// </summary>
        Condition_LessEqual = 小于等于

    }

    /// <summary>
    /// WCF数据操作接口
    /// </summary>
    public interface IDataOperate
    {
        #region

        /// <summary>
        /// 根据表名，返回表的所有行记录
        /// </summary>
        /// <typeparam name="T">返回的类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <returns>返回IList类型</returns>
        IList<T> Query<T>(string tableName);

        /// <summary>
        /// 根据表名和查询的列名，返回结果
        /// </summary>
        /// <typeparam name="T">返回的类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">查询条件，没有传null</param>
        /// <returns>返回IList类型</returns>
        IList<T> Query<T>(string tableName, string condition);

        /// <summary>
        /// 根据表名和查询的列名，返回结果
        /// </summary>
        /// <typeparam name="T">返回的类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="fields">返回列名数组</param>
        /// <returns>返回IList类型</returns>
        IList<T> Query<T>(string tableName, string[] fields);

        /// <summary>
        /// 根据表名和查询条件，返回记录
        /// </summary>
        /// <typeparam name="T">返回的类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">查询条件Tuple表示一列，第一个为列名，第二个查询操作运算符，第三个查询值</param>
        /// <returns>返回IList类型</returns>
        IList<T> Query<T>(string tableName, Tuple<string, QueryCondition, object>[] condition);

        /// <summary>
        /// 根据表名和查询的列名和查询的条件，返回结果
        /// </summary>
        /// <typeparam name="T">返回的类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="fields">返回列名数组</param>
        /// <param name="condition">查询条件Tuple表示一列，第一个为列名，第二个查询操作运算符，第三个查询值</param>
        /// <returns>返回IList类型</returns>
        IList<T> Query<T>(string tableName, string[] fields, Tuple<string, QueryCondition, object>[] condition);

        /// <summary>
        /// 根据表名,order by排序字段和每页显示的记录数和当前页数，分页返回记录集
        /// </summary>
        /// <typeparam name="T">返回的类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="orderFildsint">排序字段，多个字段用[,]隔开</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="currentIndex">当前页数</param>
        /// <param name="recordOut">out关键字，返回总记录数</param>
        /// <returns>返回IList类型</returns>
        IList<T> QueryAndPaging<T>(string tableName, string[] orderFildsint, int pageSize, int currentIndex, out int recordOut);

        /// <summary>
        /// 根据表名,查询条件,order by排序字段和每页显示的记录数和当前页数,分页返回记录集
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="condition">查询条件,没有传null</param>
        /// <param name="orderFilds">排序字段，多个字段用[,]隔开</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="currentIndex">当前页数</param>
        /// <param name="recordOut">out关键字，返回总记录数</param>
        /// <returns>返回IList类型</returns>
        IList<T> QueryAndPaging<T>(string tableName, string condition, string[] orderFilds, int pageSize, int currentIndex, out int recordOut);

        /// <summary>
        /// 根据表名,查询的字段名,order by排序字段和每页显示的记录数和当前页数,分页返回记录集
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="fields">查询的字段名，数组类型</param>
        /// <param name="orderFilds">排序字段，多个字段用[,]隔开</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="currentIndex">当前页数</param>
        /// <param name="recordOut">out关键字，返回总记录数</param>
        /// <returns>返回IList类型</returns>
        IList<T> QueryAndPaging<T>(string tableName, string[] fields, string[] orderFilds, int pageSize, int currentIndex, out int recordOut);

        /// <summary>
        /// 根据表名,查询条件,order by排序字段和每页显示的记录数和当前页数,分页返回记录集
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="condition">查询条件Tuple表示一列，第一个为列名，第二个查询操作运算符，第三个查询值</param>
        /// <param name="orderFilds">排序字段，多个字段用[,]隔开</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="currentIndex">当前页数</param>
        /// <param name="recordOut">out关键字，返回总记录数</param>
        /// <returns>返回IList类型</returns>
        IList<T> QueryAndPaging<T>(string tableName, Tuple<string, QueryCondition, object>[] condition, string[] orderFilds, int pageSize, int currentIndex, out int recordOut);
        /// <summary>
        /// 根据表名,查询字段,查询条件,order by排序字段和每页显示的记录数和当前页数,分页返回记录集
        /// </summary>
        /// <typeparam name="T">返回类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="fields">查询的字段名，数组类型</param>
        /// <param name="condition">查询条件Tuple表示一列，第一个为列名，第二个查询操作运算符，第三个查询值</param>
        /// <param name="orderFilds">排序字段，多个字段用[,]隔开</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="currentIndex">当前页数</param>
        /// <param name="recordOut">out关键字，返回总记录数</param>
        /// <returns>返回IList类型</returns>
        IList<T> QueryAndPaging<T>(string tableName, string[] fields, Tuple<string, QueryCondition, object>[] condition, string[] orderFilds, int pageSize, int currentIndex, out int recordOut);


        #endregion

        #region

        /// <summary>
        /// 获取指定表、指定条件下的数据量
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="condition">查询条件</param>
        /// <returns>返回数据量</returns>
        int GetDataAmount(string tableName, string condition);

        /// <summary>
        /// 获取指定表、指定字段、条件下的数值
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="field">字段名</param>
        /// <param name="condition">条件</param>
        /// <returns>返回数值</returns>
        object GetDataScalar(string tableName, string field, string condition);
        #endregion


        #region

        /// <summary>
        /// 修改表数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="data">要更新的数据 Dictionary<列名,值>类型</param>
        /// <returns>返回执行成功的行数</returns>
        int Update(string tableName, Dictionary<string, object> data);

        /// <summary>
        /// 修改表数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="data">要更新的数据 Dictionary<列名,值>类型</param>
        /// <param name="condition">查询条件Tuple表示一列，第一个为列名，第二个查询操作运算符，第三个查询值</param>
        /// <returns>返回执行成功的行数</returns>
        int Update(string tableName, Dictionary<string, object> data, params Tuple<string, QueryCondition, object>[] condition);

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="data">数据 Dictionary</param>
        /// <returns>返回执行成功的行数</returns>
        int Insert(string tableName, Dictionary<string, object> data);

        /// <summary>
        /// 删除表数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="condition">查询条件Tuple表示一列，第一个为列名，第二个查询操作运算符，第三个查询值</param>
        /// <returns>返回执行成功的行数</returns>
        int Delete(string tableName, params Tuple<string, QueryCondition, object>[] condition);

        #endregion

        #region

        /// <summary>
        /// 用户自定义语句
        /// </summary>
        /// <param name="sqlStatement">自定义语句</param>
        /// <returns>返回执行成功的行数</returns>
        int UserDefinedExecute(string sqlStatement);

        /// <summary>
        /// 用户自定义语句，如果其中一条执行失败，事务则回滚
        /// </summary>
        /// <param name="sqlStatements">自定义语句</param>
        /// <returns>返回是否执行成功</returns>
        bool UserDefineExecute(List<string> sqlStatements);

        /// <summary>
        /// 用户自定义语句
        /// </summary>
        /// <param name="sqlStatement">自定义语句</param>
        /// <returns>返回执行成功的结果</returns>
        Object UserDefineExecuteScalar(string sqlStatement);

         #endregion
    }
}
