/*
 * Reads and writes database tables for the batch-modify screen through the shared dataOperate,
 * building SQL text by concatenation and passing quoted values through EscapeSqlValue. Lookups
 * fetch joined field values by key, or run "where 1=2" queries that return only a table's columns,
 * with one such schema cached in dtColumns. Updates set a single field on the row keyed by a
 * column named after the table's prefix. InsertNsbInfo works out the month before the record's
 * start month, pulls cumulative figures of that month from several tables, derives totals, and
 * writes two inserts in one call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using EvmeBex;
using DetailEntities;
using DetailEntities.SC;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 批量修改界面逻辑处理类
    /// </summary>
    public partial class BatchModifying
    {
        /// <summary>
        /// Returns field name to value pairs from the first table in the comma-separated tableName
        /// that has a row whose key equals keyValue. The fields for each table come from the
        /// DtJoinFiled rows whose IfrBaseInfo names that table. keyPairs[fromTable], when present,
        /// maps a field to its real column name, which is selected under the field's name as alias.
        /// Values come from the first returned row only. A table whose query throws is skipped, and
        /// the result is empty when no table matches.
        /// </summary>
        public Dictionary<string, string> GetJoinFiledValueDic(string fromTable, string keyFiled, string tableName, string keyValue)
        {
            Dictionary<string, string> dicvalue = new Dictionary<string, string>();
            Dictionary<string, string> dicTableMappingName = keyPairs.ContainsKey(fromTable) ? keyPairs[fromTable] : null;
            //查询模板所在数据表
            string[] tableNames = tableName.Split(',');
            foreach (var tab in tableNames)
            {
                var filedList = (from row in DtJoinFiled.AsEnumerable()
                                 where row.Field<string>("IfrBaseInfo") == tab
                                 select row.Field<string>("Field")).ToList();
                // A table with no configured fields would produce an empty select list, so it is
                // skipped.
                if (filedList.Count == 0)
                    continue;
                string keyFiledName;
                if (dicTableMappingName != null && dicTableMappingName.Keys.Contains(keyFiled))
                {
                    keyFiledName = dicTableMappingName[keyFiled];
                }
                else
                {
                    keyFiledName = keyFiled;
                }
                try
                {
                    #region 造数据
                    StringBuilder strBul = new StringBuilder("select ");
                    foreach (string f in filedList)
                    {
                        // "select " is 7 characters, so a comma is written only before the second
                        // and later fields.
                        if (strBul.Length > 7)
                        {
                            strBul.Append(",");
                        }
                        if (dicTableMappingName != null && dicTableMappingName.Keys.Contains(f))
                        {
                            strBul.AppendLine(string.Format("{0} {1}", dicTableMappingName[f], f));
                        }
                        else
                        {
                            strBul.AppendLine(f);
                        }

                    }
                    strBul.AppendFormat("    from {0}   ", tab);//查询表名
                    strBul.AppendFormat("   where {0} = '{1}' ", keyFiledName, EscapeSqlValue(keyValue));
                    #endregion
                    //数据表
                    DataTable dtValue = dataOperate.QueryData(strBul.ToString()).Tables[0];
                    if (dtValue.Rows.Count > 0)
                    {
                        foreach (string f in filedList)
                        {
                            dicvalue.Add(f, dtValue.Rows[0][f].ToString());
                        }
                        // Stops at the first table that returns a row, so later tables in the list
                        // are never queried for that key.
                        break;
                    }
                }
                catch (Exception)
                {
                }

            }
            return dicvalue;
        }
        /// <summary>
        /// 获取表的结构信息
        /// </summary>
        /// <param name="TableName"></param>
        /// <returns></returns>
        public DataTable SelectTableStruct(string TableName)
        {
            // The always-false condition returns no rows but still carries the table's columns,
            // which callers use as its structure.
            return dataOperate.QueryData(string.Format("select * from {0} where 1=2", TableName)).Tables[0];
        }
        /// <summary>
        /// 查询数据库
        /// </summary>
        /// <param name="tableName">查询的表</param>
        /// <param name="FilterSpace">查询条件：where 2=1</param>
        /// <param name="TheOrderBy">排序</param>
        /// <returns>DataTable</returns>
        private DataTable QueryDt(string tableName, string FilterSpace = "", string TheOrderBy = "")
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(tableName);

            if (!string.IsNullOrEmpty(FilterSpace))
                sb.Append(FilterSpace);

            if (!string.IsNullOrEmpty(TheOrderBy))
                sb.AppendFormat(" ORDER BY {0}", TheOrderBy);

            DataSet ds = dataOperate.QueryData(sb.ToString());
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    return ds.Tables[0];
                }
            }
            return null;
        }
        /// <summary>
        /// 判断表中是否包含该列
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="ColumnName"></param>
        /// <returns></returns>
        private bool ContainsThisColumnName(string TableName, string ColumnName)
        {
            string strSelect;

            // The schema of only one table is cached at a time, labelled by TableName. Asking
            // about a different table replaces the cache, so alternating between two tables
            // queries the database on every call.
            if (dtColumns == null || !string.Equals(dtColumns.TableName, TableName))
            {
                strSelect = string.Format("select * from {0} where 1=2", TableName);
                dtColumns = dataOperate.QueryData(strSelect).Tables[0];
                dtColumns.TableName = TableName;
            }
            return dtColumns.Columns.Contains(ColumnName);
        }
        /// <summary>
        /// 更新表中指定字段的值
        /// </summary>
        /// <param name="TableName">表名</param>
        /// <param name="KeyValue">主键值</param>
        /// <param name="FiledName">字段名</param>
        /// <param name="FiledValue">字段值</param>
        /// <returns></returns>
        private int UpdateFiledValue(string TableName, string KeyValue, string FiledName, string FiledValue)
        {
            // The key column is the text before the first underscore plus "_id". For example,
            // "ydbg_nsb_list" gives "ydbg_id", and a name with no underscore, such as "orders",
            // gives "orders_id".
            string[] arrTable = TableName.Split('_');
            string strUpdate = "update " + TableName + " set " + FiledName + "='" + EscapeSqlValue(FiledValue) + "' where " + arrTable[0] + "_id='" + EscapeSqlValue(KeyValue) + "'";
            // Returns what ExecuteSql returns for the single update statement.
            return dataOperate.ExecuteSql(strUpdate);
        }
        /// <summary>
        /// 执行查询语句，获取第一个数据表
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns></returns>
        private DataTable SelectTab(string strSql)
        {
            return dataOperate.QueryData(strSql).Tables[0];
        }
        /// <summary>
        /// 插入ydbg_nsb_list和ydbg_nsb_sb_sbym表
        /// </summary>
        /// <returns></returns>
        public int InsertNsbInfo(Selected nsbData)
        {
            // Any exception, including an empty parse result at First() or a start date that is
            // not numeric, is caught, and 0 is returned, the same value as an insert that touches
            // no rows.
            try
            {
                ObservableCollection<nsb_info> nsblist = new ObservableCollection<nsb_info>(Get_nsbListData<nsb_info>(nsbData.ToString()));
                nsb_info nsb_info = nsblist.First();
                string sb_ym = string.Empty;
                // ksrq is read as yyyyMM. January wraps to December of the year before, so
                // "202301" gives "202212".
                if (nsb_info.ksrq.Substring(4, 2) == "01")
                {
                    int year = Convert.ToInt32(nsb_info.ksrq.Substring(0, 4)) - 1;
                    sb_ym = (year.ToString() + "12");
                }
                else
                {
                    // Other months subtract one from the whole number, so "202305" gives "202304".
                    // This is correct only while ksrq holds exactly six digits.
                    sb_ym = (Convert.ToInt32(nsb_info.ksrq) - 1).ToString();
                }
                Get_Ydbgsbsj_sbym(nsb_info.ksrq);
                #region 收款业务
                // In January, both cumulative figures carry over from the previous year's December
                // row in TSHZSJZ_sbym. No other source is consulted.
                if (nsb_info.ksrq.Substring(4, 2) == "01")
                {
                    using (DataSet tshzsjz = Get_tshzsjz_sbym(sb_ym))//查询上个年度
                    {
                        if (tshzsjz != null && tshzsjz.Tables.Count > 0)
                        {
                            if (tshzsjz.Tables[0].Rows.Count > 0)
                            {
                                nsb_info.qkjz_ljjz = Convert.ToDecimal(tshzsjz.Tables[0].Rows[0]["ksjzqkjz_ljjzqkjz"].ToString());
                                nsb_info.zscqxkf_ljzx = Convert.ToDecimal(tshzsjz.Tables[0].Rows[0]["ksjzssychgfl_ljssychgfl"].ToString());
                            }
                        }
                    }
                }
                else
                {
                    #region 产品销售类收入
                    // For other months, the previous-period cumulative value is taken first from
                    // Get_nsbsb_sbym. TSHZSJZ_sbym is the fallback when that returns no row.
                    using (DataSet nsbsb_sbym = Get_nsbsb_sbym(sb_ym))
                    {
                        if (nsbsb_sbym != null && nsbsb_sbym.Tables.Count > 0 && nsbsb_sbym.Tables[0].Rows.Count > 0)
                        {
                            nsb_info.qkjz_ljjz = Convert.ToDecimal(nsbsb_sbym.Tables[0].Rows[0]["ksjzqkjz_ljjzqkjz"].ToString());
                        }
                        else
                        {
                            using (DataSet tshzsjz = Get_tshzsjz_sbym(sb_ym))
                            {
                                if (tshzsjz != null && tshzsjz.Tables.Count > 0)
                                {
                                    if (tshzsjz.Tables[0].Rows.Count > 0)
                                    {
                                        nsb_info.qkjz_ljjz = Convert.ToDecimal(tshzsjz.Tables[0].Rows[0]["ksjzqkjz_ljjzqkjz"].ToString());
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                    #region 知识产权许可费
                    // The other cumulative figure follows the same pattern, with Get_tshzsb_sbym
                    // as the primary source and TSHZSJZ_sbym as the fallback. When neither source
                    // has a row, the value parsed from nsbData is kept.
                    using (DataSet tshzsb = Get_tshzsb_sbym(sb_ym))
                    {
                        if (tshzsb != null && tshzsb.Tables.Count > 0 && tshzsb.Tables[0].Rows.Count > 0)
                        {
                            nsb_info.zscqxkf_ljzx = Convert.ToDecimal(tshzsb.Tables[0].Rows[0]["ksjzssychgfl_ljssychgfl"].ToString());
                        }
                        else
                        {
                            using (DataSet tshzsjz = Get_tshzsjz_sbym(sb_ym))
                            {
                                if (tshzsjz != null && tshzsjz.Tables.Count > 0)
                                {
                                    if (tshzsjz.Tables[0].Rows.Count > 0)
                                    {
                                        nsb_info.zscqxkf_ljzx = Convert.ToDecimal(tshzsjz.Tables[0].Rows[0]["ksjzssychgfl_ljssychgfl"].ToString());
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
                #endregion
                // These derived values must be computed after the carried-over cumulative figures
                // are set, because they read them. For example, qkjz_ljjz = 100 and dnsegd = 30
                // give nd = 70.
                nsb_info.qtsr_bnzx = nsb_info.zscqxkf_bnzx + nsb_info.hxkjxm_bnzx - nsb_info.hxkjxm_ljzx - nsb_info.qtzyysr_bnzx + nsb_info.qtzyysr_ljzx;
                nsb_info.qtsr_ljzx = nsb_info.qkjz_ljjz * nsb_info.zscqxkf_ljzx;
                nsb_info.nd = nsb_info.qkjz_ljjz - nsb_info.dnsegd;
                nsb_info.cljr_info = nsb_info.zscqxkf_ljzx - nsb_info.dnsegd;
                #region 补贴收入 _bnzx
                decimal bnzx_btsr = 0;
                decimal ljzx_btsr = 0;
                // The previous month's subsidy figures are read again from Get_nsbsb_sbym. They
                // stay 0 when no row exists.
                using (DataSet nsbsb_btsr = Get_nsbsb_sbym(sb_ym))
                {
                    if (nsbsb_btsr != null && nsbsb_btsr.Tables.Count > 0)
                    {
                        if (nsbsb_btsr.Tables[0].Rows.Count > 0)
                        {
                            bnzx_btsr = Convert.ToDecimal(nsbsb_btsr.Tables[0].Rows[0]["cyybssjfbtsrgtzcbnysr_bnzx"].ToString());
                            ljzx_btsr = Convert.ToDecimal(nsbsb_btsr.Tables[0].Rows[0]["cyybssjfbtsrgtzcljysr_ljzx"].ToString());
                        }
                    }
                }
                //当年1月份不接证明
                nsb_info.bnzx_btsr = (nsb_info.ksrq.Substring(4, 2) == "01" ? 0 : bnzx_btsr) + nsb_info.bnzx_btsr;
                nsb_info.ljzx_btsr = (nsb_info.ksrq.Substring(4, 2) == "01" ? 0 : ljzx_btsr) + nsb_info.ljzx_btsr;
                #endregion
                StringBuilder sb2 = new StringBuilder();
                // Both inserts go into one string separated by ';' and run in a single ExecuteSql
                // call. The period recorded is the current ksrq, not the previous month.
                sb2.Append("insert into ydbg_nsb_sb_sbym(sbym) values('" + EscapeSqlValue(nsb_info.ksrq) + "');");
                sb2.Append("insert into ydbg_nsb_list");
                sb2.Append("(identify,sbry,");
                // Each entry in this column list pairs by position with the values appended below:
                // the GUID, ksrq, 14 numbers and the fixed cjlx text. Adding or reordering a
                // column requires the same change in the values.
                sb2.Append("cyybssjfbtsrgtzcbnysr_bnzx,tsfyqtwxzlsrlj_bnzx,cyybssjfbtsrgtzcljysr_ljzx,tsfyqtwxzlsrlj_ljzx,ksjzqkjz_ljjzqkjz,tsfyzssycrflj_bnzx,tsfyhxkjcgfelj_bnzx,tsfyhxkjcgfelj_ljzx,tsfyqtzxysrlj_bnzx,tsfyqtzxysrlj_ljzx,tsfyzssycrflj_ljzx,dnsegd,nd,cljr_info,cjlx)");
                sb2.Append(" values(");
                sb2.Append("'" + Guid.NewGuid().ToString() + "',");
                sb2.Append("'" + EscapeSqlValue(nsb_info.ksrq) + "',");
                // Decimals are written unquoted through their default string conversion.
                sb2.Append(nsb_info.bnzx_btsr + ",");
                sb2.Append(nsb_info.qtsr_bnzx + ",");
                sb2.Append(nsb_info.ljzx_btsr + ",");
                sb2.Append(nsb_info.qtsr_ljzx + ",");
                sb2.Append(nsb_info.qkjz_ljjz + ",");
                sb2.Append(nsb_info.zscqxkf_bnzx + ",");
                sb2.Append(nsb_info.hxkjxm_bnzx + ",");
                sb2.Append(nsb_info.hxkjxm_ljzx + ",");
                sb2.Append(nsb_info.qtzyysr_bnzx + ",");
                sb2.Append(nsb_info.qtzyysr_ljzx + ",");
                sb2.Append(nsb_info.zscqxkf_ljzx + ",");
                sb2.Append(nsb_info.dnsegd + ",");
                sb2.Append(nsb_info.nd + ",");
                sb2.Append(nsb_info.cljr_info + ",");
                sb2.Append("'634'");
                sb2.Append(")");
                return dataOperate.ExecuteSql(sb2.ToString());
            }
            catch (Exception)
            {
                return 0;
            }

        }
        /// <summary>
        /// 获取“填色-收款-收款业务-产品销售类收入-填写主表”的临时表的数据
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <returns></returns>
        public DataSet Get_tshzsjz_sbym(string sb_ym)
        {
            // Selects the rows whose tsfyzssycrflj_sbym equals the given period, returning the
            // whole data set. Callers check for null and for an empty first table themselves.
            string sql2 = "";
            sql2 = "select * from TSHZSJZ_sbym where tsfyzssycrflj_sbym ='" + EscapeSqlValue(sb_ym) + "'";
            return dataOperate.QueryData(sql2);
        }
        /// <summary>
        /// 查询ydbg_nsb_sb_sbym表中该所属期的数据
        /// </summary>
        public DataSet Get_Ydbgsbsj_sbym(string sb_ym)
        {
            // Filters ydbg_nsb_sb_sbym on its sb_ym column for the given period.
            return dataOperate.QueryData("select * from ydbg_nsb_sb_sbym where sb_ym ='" + EscapeSqlValue(sb_ym) + "'");
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal, for example
            // O'Neil becomes O''Neil. Null passes through, and concatenating it yields an empty
            // literal ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
