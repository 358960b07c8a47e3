/*
 * Wraps a DataOperate data-access object with invoice-oriented helpers: thin pass-through methods
 * for column lookup, queries, inserts, updates and raw SQL, plus builders that turn one invoice
 * DataRow into update SQL text. Most methods forward to the shared dataOperate field, while the
 * nested-dictionary InsertData, the single-row Update and both Query overloads create a fresh
 * DataOperate on each call. The SQL builders share EscapeSqlText for quoting literal values and
 * TaxRatePercent for the rate, and join them with fixed fragments fetched through LookupString.
 * CheckGlobleParam only applies and validates global parameters when it receives a non-empty
 * argument array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;
using System.Data;
using ETRIMP_BusinessLogic;
using System.Security.Cryptography;
using ETRIMP_Common;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Entities;

namespace SeldaLix
{
    /// <summary>
    /// 发票数据处理逻辑
    /// </summary>
    public partial class InvoiceDataLogic
    {
        /// <summary>
        /// Shared data-access object used by most methods here; being readonly, it can only be set
        /// at its declaration or in a constructor.
        /// </summary>
        private readonly DataOperate dataOperate = null;

        /// <summary>
        /// 取表的所有列名
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>列名List</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetTableColNames(string tableName)
        {
            // The table name is passed straight through, with no checking at this level.
            return dataOperate.GetTableColNames(tableName);
        }

        /// <summary>
        /// 条件查询表的实体集合
        /// </summary>
        /// <typeparam name="T">实体的类型</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="column">查询的列</param>
        /// <param name="colValue">列值</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> QueryEntityByColum<T>(string tableName, string column, string colValue)
        {
            // Builds the condition as column = 'value'. A null colValue becomes an empty string,
            // and each single quote is doubled so the value stays inside the literal, e.g. O'Neil
            // becomes 'O''Neil'. The column name is inserted as given.
            return dataOperate.QueryEntityList<T>(tableName, " " + column + " = '" + (colValue ?? "").Replace("'", "''") + "'");
        }


        /// <summary>
        /// 插入一行数据
        /// </summary>
        /// <param name="dicData">列名和列值组成的字典</param>
        /// <param name="tableName">表名</param>
        /// <returns>插入的行数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int InsertData(Dictionary<string, object> dicData, string tableName)
        {
            // The argument order flips here: this method takes the dictionary first, while the
            // data layer takes the table name first.
            return dataOperate.Insert(tableName, dicData);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="dicData">列名和目标值的字典</param>
        /// <param name="tableName">表名</param>
        /// <param name="keyName">更新语句的where条件子句</param>
        /// <returns>true:更新成功 false 更新失败</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UpdateData(Dictionary<string, object> dicData, string tableName, string keyName)
        {
            // keyName is handed on as the where-clause text, not as a column name.
            return dataOperate.Update(dicData, tableName, keyName);
        }

        /// <summary>
        /// 设置全局参数并校验
        /// </summary>
        /// <param name="strs">参数数组</param>
        /// <returns>true 成功  false 失败</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckGlobleParam( string[] strs)
        {
            SystemInfo sysInfo;
            // A null or empty array returns false before anything is applied, so no global state
            // changes on those paths.
            if (strs == null) return false;
            if ( strs.Length > 0)
            {
                // ApplyGlobalParams always runs before CheckGlobalParams, so whatever it applies
                // is not undone when the check later returns false.
                ApplyGlobalParams(strs);
            }
            else
            {
                return false;
            }
            // A new SystemInfo is built on every call and passed to the check together with the
            // same array.
            sysInfo = new SystemInfo();
            return CheckGlobalParams(sysInfo, strs);
        }


        /// <summary>
        /// 判断是否为制造行业或者为开发票人员不为空
        /// </summary>
        /// <param name="path">非必传参数 即数据库路径</param>
        /// <returns>true 制造行业  false 不是制造行业 </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string IsManufacturingOrForeignTrade(string path = "")
        {
            object obj = null;
            // Reads a single sbr value from the first row returned; no ordering is given, so the
            // database decides which row that is.
            string strSql = "select top 1 sbr from t_bsi_skpinfo";
            // With no path the shared connection is used; otherwise the value is read through
            // GetScalarWithParams with that path and the local base name from GlobalSystemParam.
            if (string.IsNullOrEmpty(path))
            {
                obj = dataOperate.ExecuteScalar(strSql);
            }
            else
            {
                obj = GetScalarWithParams(dataOperate, path, ETRIMP_Common.GlobalSystemParam.LocalBaseName, strSql);
            }
            // The result is a three-way string: empty when there is no row or the value is empty,
            // "false" when the value equals 1700, and "true" for any other value, e.g. 1800 gives
            // "true".
            if (obj == null || obj.ToString() == "")
            {
                return "";
            }
            if (obj.ToString() == "1700")
            {
                return "false";
            }
            return "true";
        }


        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="where">为空串时不使用where条件</param>
        /// <returns>数据集</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet QuertSysinfo(string tabName, string where = "")
        {
            string strSql;
            // tabName and where are concatenated into the SQL unchanged, so where must already be
            // a complete condition without the where keyword. A null where throws at the Length
            // check, since only the empty string skips the clause.
            strSql = "select * from " + tabName;
            if (where.Length > 0)
            {
                strSql += " where " + where;
            }
            return dataOperate.ExecuteDataset(strSql);
        }

        /// <summary>
        /// 执行sql语句操作数据
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <returns>影响的行数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExecuteSql(string strSql)
        {
            return dataOperate.ExecuteSql(strSql);
        }

        /// <summary>
        /// 插入数据project
        /// </summary>
        /// <param name="dicInsertSQL">数据集合</param>
        /// <param name="tabName">表名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int InsertData(Dictionary<string, Dictionary<string, object>> dicInsertSQL, string tabName)
        {
            int iRet = 0;
            // Uses a new DataOperate rather than the shared field; iRet only ever holds the result
            // of this single call.
            DataOperate opr = new DataOperate();
            iRet += opr.Insert(dicInsertSQL, tabName);
            return iRet;
        }

        /// <summary>
        /// 插入数据project
        /// </summary>
        /// <param name="dicInsertSQL">数据集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int InsertGhsEmail(Dictionary<string, Dictionary<string, object>> dicInsertSQL)
        {
            List<string> ls = new List<string>();
            // Builds one insert statement per inner dictionary and ignores the outer keys. Every
            // inner dictionary needs user_code, address, nsrmc and nsrsbh keys, or the indexer
            // throws, and a null value throws at ToString.
            foreach (Dictionary<string, object> dic in dicInsertSQL.Values)
            {
                // Each row gets a freshly generated GUID in "D" format (hyphenated, 36 characters)
                // as its guid, and single quotes in the other four values are doubled.
                ls.Add(string.Format("insert into t_ghs_mail(guid,user_code,address,nsrmc,nsrsbh) values ('{0}','{1}','{2}','{3}','{4}')", System.Guid.NewGuid().ToString("D"), dic["user_code"].ToString().Replace("'", "''"), dic["address"].ToString().Replace("'", "''"), dic["nsrmc"].ToString().Replace("'", "''"), dic["nsrsbh"].ToString().Replace("'", "''")));
            }
            // All statements go to the shared object's ExcuteSql as one list; an empty input
            // produces an empty list.
            return dataOperate.ExcuteSql(ls);
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="dicUpdateData">获取表与列值配对的字典</param>
        /// <param name="tabName">表名称</param>
        /// <param name="keyName">获取描述 (字段='值' and 字段2='值2')</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Update(Dictionary<string, object> dicUpdateData, string tabName, string keyName)
        {
            // A new DataOperate is created on each call, whereas UpdateData sends the same kind of
            // update through the shared field.
            DataOperate opr = new DataOperate();
            return opr.Update(dicUpdateData, tabName, keyName);
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <param name="dicInsertSQL">表与列值配对的字典</param>
        /// <param name="condition">查询条件</param>
        /// <param name="tableName">表名</param>
        /// <returns>影响的行数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Update(Dictionary<string, Dictionary<string, object>> dicInsertSQL,
            Dictionary<string, Tuple<string, QueryCondition, object>[]> condition,
            string tableName)
        {
            int iRet = 0;
            // Forwards both dictionaries and the table name unchanged; iRet only carries that
            // single result.
            iRet += dataOperate.Update(dicInsertSQL, condition, tableName);
            return iRet;
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="data">列和插入的值列表</param>
        /// <returns>影响的行数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Insert(string tableName, Dictionary<string, object> data)
        {
            // Same forwarding as the single-row InsertData, with the parameters already in the
            // data layer's order.
            return dataOperate.Insert(tableName, data);
        }

        /// <summary>
        /// 批量执行sql
        /// </summary>
        /// <param name="sqlList">sql语句列表</param>
        /// <returns>影响的行数</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ExcuteSql(List<string> sqlList)
        {
            return dataOperate.ExcuteSql(sqlList);
        }

        /// <summary>
        /// 查询实体
        /// </summary>
        /// <typeparam name="T">model类</typeparam>
        /// <param name="tableName">表名</param>
        /// <param name="condition">条件列表</param>
        /// <returns>查询结果集</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<T> Query<T>(Tuple<string, QueryCondition, object>[] condition, string tableName)
        {
            // The condition comes first here, but the table name comes first in the data-layer
            // call.
            DataOperate opr = new DataOperate();
            return opr.Query<T>(tableName, condition);
        }

        /// <summary>
        /// 查询实体
        /// </summary>
        /// <param name="tablName">表名</param>
        /// <param name="condition">条件列表</param>
        /// <returns>查询结果集</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable Query(string tablName, Tuple<string, QueryCondition, object>[] condition)
        {
            DataOperate opr = new DataOperate();
            // Only the first table of the returned DataSet is used, so an empty DataSet throws at
            // Tables[0].
            return opr.GetDsByTableNameAndWhere(tablName, condition).Tables[0];
        }

        /// <summary>
        /// 取得fp_dm_ds_no值
        /// </summary>
        /// <returns>fp_dm_ds_no值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_fp_ds_dm_no()
        {
            // For rows whose blzt is '3', returns each sgnm with its largest fp_ds_dm_no after
            // to_number. Values are therefore compared as numbers, so '10' beats '9', and '0012'
            // counts as 12.
            string strSql = "select sgnm,max(to_number(fp_ds_dm_no)) as maxNo from vw_fphzcxinfo  where blzt in ('3') group by sgnm";
            return dataOperate.ExecuteDataset(strSql);
        }

        /// <summary>
        /// 根据发票信息生成sql语句
        /// </summary>
        /// <param name="dr">一行发票信息</param>
        /// <param name="column">列名</param>
        /// <returns>sql语句</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Create_fp_UpdSql(DataRow dr, string column)
        {
            string sqlResult = "";
            string ds_sl = "";
            // One looked-up fragment is removed from the date column text. ds_sl is filled only
            // when at least eight characters remain; otherwise it stays empty and an empty value
            // is written into the SQL.
            if (dr[column].ToString().Replace((string)LookupString(4108), "").Length >= 8)
            {
                string dateText = dr[column].ToString().Replace((string)LookupString(4108), "");
                // The first eight characters are split 4, 2, 2 (e.g. 12345678 gives 1234, 56, 78),
                // escaped, and placed into another looked-up template.
                ds_sl = string.Format((string)LookupString(4114), EscapeSqlText(dateText.Substring(0, 4)), EscapeSqlText(dateText.Substring(4, 2)), EscapeSqlText(dateText.Substring(6, 2)));
            }
            // TaxRatePercent parses se and je again, so both columns must hold decimal text, or
            // Convert throws before any SQL is built.
            decimal rate = TaxRatePercent(dr["se"], dr["je"]);
            // je, rate and se go in unquoted as decimals, the text columns go through
            // EscapeSqlText, and today's date uses a looked-up format string. The order of the
            // fragments fixes the column order of the resulting statement.
            sqlResult = string.Concat(
                LookupString(4140),
                Convert.ToDecimal(dr["je"].ToString()),
                LookupString(4202),
                rate,
                LookupString(4218),
                Convert.ToDecimal(dr["se"].ToString()),
                LookupString(4234),
                EscapeSqlText(dr[(string)LookupString(4260)].ToString()),
                LookupString(4268),
                EscapeSqlText(dr[(string)LookupString(4294)].ToString()),
                LookupString(4302),
                ds_sl,
                LookupString(4322),
                DateTime.Now.Date.ToString((string)LookupString(574)),
                LookupString(4352),
                EscapeSqlText(dr[(string)LookupString(4488)].ToString()),
                LookupString(4496),
                EscapeSqlText(dr[(string)LookupString(4526)].ToString()),
                LookupString(4534));
            return sqlResult;
        }

        private static string EscapeSqlText(string value)
        {
            // Treats null as empty and doubles each single quote, so It's becomes It''s.
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// The tax rate in whole percent, se / je * 100 rounded half away from zero; 0 when je is 0.
        /// </summary>
        private static decimal TaxRatePercent(object se, object je)
        {
            // Example: se 13 and je 100 give 13 / 100 * 100 = 13, while se 6.5 and je 100 give
            // 6.5, which rounds away from zero to 7. Checking je first avoids a
            // DivideByZeroException.
            decimal amount = Convert.ToDecimal(je.ToString());
            return amount == 0m ? 0m : Math.Round(Convert.ToDecimal(se.ToString()) / amount * 100, 0, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// 根据发票信息转制为插入数据库的语句_forReadin模块
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Create_fp_UpdSql_forReadin(DataRow dr, string column, bool isHaveSbyt)
        {
            string sqlResult = "";
            string ds_sl = "";
            // Both branches build the same statement as Create_fp_UpdSql. The isHaveSbyt branch
            // adds one more escaped column from the row, with its own fragment, between the date
            // and the remaining columns.
            if (isHaveSbyt)
            {

                if (dr[column].ToString().Replace((string)LookupString(4108), "").Length >= 8)
                {
                    string dateText = dr[column].ToString().Replace((string)LookupString(4108), "");
                    ds_sl = string.Format((string)LookupString(4114), EscapeSqlText(dateText.Substring(0, 4)), EscapeSqlText(dateText.Substring(4, 2)), EscapeSqlText(dateText.Substring(6, 2)));
                }
                decimal rate = TaxRatePercent(dr["se"], dr["je"]);
                sqlResult = string.Concat(
                    LookupString(4140),
                    Convert.ToDecimal(dr["je"].ToString()),
                    LookupString(4202),
                    rate,
                    LookupString(4218),
                    Convert.ToDecimal(dr["se"].ToString()),
                    LookupString(4234),
                    EscapeSqlText(dr[(string)LookupString(4260)].ToString()),
                    LookupString(4268),
                    EscapeSqlText(dr[(string)LookupString(4294)].ToString()),
                    LookupString(4302),
                    ds_sl,
                    LookupString(4322),
                    DateTime.Now.Date.ToString((string)LookupString(574)),
                    LookupString(4542),
                    EscapeSqlText(dr[(string)LookupString(4570)].ToString()),
                    LookupString(4352),
                    EscapeSqlText(dr[(string)LookupString(4488)].ToString()),
                    LookupString(4496),
                    EscapeSqlText(dr[(string)LookupString(4526)].ToString()),
                    LookupString(4534));
            }
            else
            {
                // Without isHaveSbyt the output matches Create_fp_UpdSql exactly for the same row
                // and column.
                if (dr[column].ToString().Replace((string)LookupString(4108), "").Length >= 8)
                {
                    string dateText = dr[column].ToString().Replace((string)LookupString(4108), "");
                    ds_sl = string.Format((string)LookupString(4114), EscapeSqlText(dateText.Substring(0, 4)), EscapeSqlText(dateText.Substring(4, 2)), EscapeSqlText(dateText.Substring(6, 2)));
                }
                decimal rate = TaxRatePercent(dr["se"], dr["je"]);
                sqlResult = string.Concat(
                    LookupString(4140),
                    Convert.ToDecimal(dr["je"].ToString()),
                    LookupString(4202),
                    rate,
                    LookupString(4218),
                    Convert.ToDecimal(dr["se"].ToString()),
                    LookupString(4234),
                    EscapeSqlText(dr[(string)LookupString(4260)].ToString()),
                    LookupString(4268),
                    EscapeSqlText(dr[(string)LookupString(4294)].ToString()),
                    LookupString(4302),
                    ds_sl,
                    LookupString(4322),
                    DateTime.Now.Date.ToString((string)LookupString(574)),
                    LookupString(4352),
                    EscapeSqlText(dr[(string)LookupString(4488)].ToString()),
                    LookupString(4496),
                    EscapeSqlText(dr[(string)LookupString(4526)].ToString()),
                    LookupString(4534));
            }
            
            // Each branch assigns sqlResult, so a built statement is returned unless a lookup or a
            // decimal parse throws first.
            return sqlResult;
        }
    }
}
