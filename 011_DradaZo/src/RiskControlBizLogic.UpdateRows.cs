/*
 * Writes the pending changes of a DataTable back to one database table, row by row, using a
 * lastupdateddate column for optimistic concurrency. Update builds INSERT, UPDATE or DELETE text
 * according to each row's state and stamps rows with one database timestamp fetched through
 * GetNow. AddLink and AddValueLink produce the INSERT column list and value list with identical
 * skip rules, which keeps them in the same order.
 */
using System;
using System.Linq;
using System.Text;
using EvmeBex;
using ETRIMP_BusinessLogic;
using System.Data;

namespace DradaZo
{
    /*
   * 功能 : 风控预警业务层
   */ 
    
     
    public partial class RiskControlBizLogic
    {
        /// <summary>
        /// 更新基础表（单表）
        /// </summary>
        /// <param name="dt">要更新结果集</param>
        /// <param name="TabName">表名</param>
        /// <param name="primaryKeyName">主键</param>
        public void Update(DataTable dt, string TabName, string primaryKeyName)
        {
            string sql;
            string columeAug;
            int recordCount = 0;
            // Fetched once, so every row written in this call gets the same timestamp.
            string nowTime = GetNow();
            // Walks backwards because AcceptChanges on a deleted row removes it from the
            // collection; walking forward would shift the next row into the current index and skip
            // it.
            for (int beg = dt.Rows.Count - 1; beg >= 0; beg--)
            {
                DataRow dr = dt.Rows[beg];
                // Ends any pending edit so that RowState reflects it before the branches below.
                dr.EndEdit();
                if (dr.RowState == DataRowState.Added)///如果是添加的行
                {
                    // Stamped before the insert text is built, so the new timestamp is among the
                    // inserted values.
                    SetRowTimestamp(dr, nowTime);
                    sql = "insert into " + TabName + "(" + AddLink(dt) + ") values(" + AddValueLink(dr) + ")";
                    recordCount = dataOperate.ExecDataInsertUpdateOrDeleteSql(sql);//执行插入
                    // A throw here leaves rows already processed written and accepted, while rows
                    // at lower indices stay pending.
                    if (recordCount <= 0)
                    {
                        throw new Exception("插入记录失败！");
                    }
                    dr.AcceptChanges();
                }
                else if (dr.RowState == DataRowState.Modified)///如果是修改的行
                {
                    columeAug = "UPDATE " + TabName + " set " + GetUpdateSetSql(dr, nowTime);
                    if (primaryKeyName != "")
                    {
                        // Matching the loaded lastupdateddate makes the update affect nothing, and
                        // so throw, when another writer has changed the row. The stamp is replaced
                        // only after success, so this clause still sees the loaded value.
                        sql = columeAug + " where " + primaryKeyName + " = '" + dr[primaryKeyName].ToString().Replace("'", "''") + "' and lastupdateddate = '" + dr["lastupdateddate"].ToString().Replace("'", "''") + "'";
                    }
                    else
                    {
                        // With no key name the only filter is the timestamp, so every row sharing
                        // that lastupdateddate is updated.
                        sql = columeAug + " where lastupdateddate = '" + dr["lastupdateddate"].ToString().Replace("'", "''") + "'";
                    }
                    recordCount = dataOperate.ExecDataInsertUpdateOrDeleteSql(sql);//执行更新
                    if (recordCount <= 0)
                    {
                        throw new Exception("更新表记录不存在！");
                    }
                    SetRowTimestamp(dr, nowTime);
                    dr.AcceptChanges();
                }
                else if (dr.RowState == DataRowState.Deleted)///如果是删除状态的行
                {
                    // Deleted rows expose only their Original version; reading the current value
                    // would throw.
                    sql = "delete from " + TabName + " where " + primaryKeyName + " = '" + dr[primaryKeyName, DataRowVersion.Original].ToString().Replace("'", "''") + "' and lastupdateddate = '" + dr["lastupdateddate", DataRowVersion.Original].ToString().Replace("'", "''") + "'";
                    recordCount = dataOperate.ExecDataInsertUpdateOrDeleteSql(sql);//执行删除
                    if (recordCount <= 0)
                    {
                        throw new Exception("删除的记录不存在！");
                    }
                    dr.AcceptChanges();
                }
            }
        }

        public string GetNow()
        {
            // Takes the time from the database rather than the local clock and returns it as the
            // ToString of whatever value comes back.
            return dataOperate.ExecReturnSingleObject("select CURRENT_TIMESTAMP ()").ToString();
        }

        /// <summary>
        /// 设置row的最后更新时间
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="value"></param>
        private void SetRowTimestamp(DataRow dr, string value)
        {
            dr["lastupdateddate"] = value;
        }
        

        /// <summary>
        /// 拼接插入语句的列名
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string AddLink(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            string ret;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn column = dt.Columns[i];
                // These four skip rules must match AddValueLink exactly, or values would shift
                // against their columns.
                if (column.ColumnName == "id")
                {
                    continue;
                }
                if (column.ReadOnly)
                {
                    continue;
                }
                if (column.Caption.IndexOf("#") >= 0)
                {
                    continue;
                }
                if (column.Caption.IndexOf("$") != -1)
                {
                    continue;
                }
                if (sb.Length != 0)
                {
                    sb.Append("," + column.ColumnName);
                }
                else
                {
                    sb.Append(column.ColumnName);
                }
            }
            // The extra comma keeps the length at least one, so dropping the last character never
            // fails; with no usable column the result is an empty string.
            sb.Append(",");
            ret = sb.ToString(0, sb.Length - 1).Replace(",,", ",");
            return ret;
        }

        /// <summary>
        /// 拼接插入语句的值，与AddLink对应
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static string AddValueLink(DataRow dr)
        {
            StringBuilder sb = new StringBuilder();
            DataTable dt = dr.Table;
            DateTime dateTimeValue;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn column = dt.Columns[i];
                if (column.ColumnName == "id")
                {
                    continue;
                }
                // Runs before the ReadOnly check and writes back into the row, so a code of 7
                // becomes 0007 in the DataTable as well. Tables riskinfo and riskexpand keep their
                // codes as typed.
                if (column.ColumnName == "code" && dr[i].ToString().Trim() != "" && dt.TableName != "riskinfo" && dt.TableName != "riskexpand")
                {
                    dr[i] = dr[i].ToString().Trim().PadLeft(4, '0');
                }
                if (column.ReadOnly)
                {
                    continue;
                }
                if (column.Caption.IndexOf("#") >= 0)
                {
                    continue;
                }
                if (column.Caption.IndexOf("$") != -1)
                {
                    continue;
                }
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                ///当是文本的时候，直接等于，当不是文本的时候，可能是时间，可能是int，可能是decimal
                if (column.DataType == typeof(string))
                {
                    sb.Append("'" + ApplyTextReplace(dr[i].ToString().Trim()) + "'");
                }
                else if (column.DataType == typeof(int) || column.DataType == typeof(long) || column.DataType == typeof(decimal))
                {
                    // DBNull prints as an empty string, so a missing number becomes SQL null.
                    if (dr[i].ToString() == "")
                    {
                        sb.Append("null");
                    }
                    else
                    {
                        sb.Append(dr[i].ToString());
                    }
                }
                else if (column.DataType == typeof(DateTime))
                {
                    if (dr[i].ToString().Trim() == "" || dr[i].ToString().Trim() == "null")
                    {
                        sb.Append("null");
                        continue;
                    }
                    dateTimeValue = Convert.ToDateTime(dr[i].ToString().Trim());
                    // A year of 1899 is written as null, the same as an empty value.
                    if (dateTimeValue.Year == 1899)
                    {
                        sb.Append("null");
                    }
                    else
                    {
                        sb.Append("'" + Convert.ToDateTime(dr[i].ToString()).ToString("yyyy-MM-dd HH:mm:ss.fff") + "'");
                    }
                }
                else if (column.DataType == typeof(bool))
                {
                    sb.Append(FormatBoolText(dr[i].ToString()));
                }
                else
                {
                    sb.Append(dr[i].ToString());
                }
            }
            // Same trailing-comma step as AddLink; the substring removes the comma again.
            sb.Append(",");
            return sb.ToString(0, sb.Length - 1);
        }
    }
}
