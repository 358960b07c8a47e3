/*
 * Provides exchange-rate SQL builders and generic table-write helpers for InvoiceDataLogic.
 * Several methods only return SQL text or SET fragments, and UserDefineExecute sends such a list
 * through dataOperate. UpdateDT walks the changed rows of a DataTable, turns each one into an
 * insert, update or delete, runs them all in one list, and accepts the changes only on success.
 * Modified rows and most deleted rows are matched on their key plus LAST_UPD_DATE, so a row
 * changed elsewhere since it was read is not hit. Text values are quoted through EscapeSqlValue,
 * which doubles single quotes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EvmeBex;
using System.Data;
using System.Runtime.CompilerServices;

namespace SeldaLix
{
    public partial class InvoiceDataLogic
    {
        /// <summary>
        /// 获取对应的发票代码和发票明细
        /// </summary>
        /// <param name="zyfoItemList"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataTable GetFpdDataByZyfpNoItemNo(List<string> zyfoItemList)
        {
            return dataOperate.QueryWhereIn("FPD", "ZYFP_NO,ITEM_NO", zyfoItemList);
        }

        //结汇凭证录入
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string InsertHLSql(string bicode, string biname, string sb_ym, decimal hl)
        { 
            StringBuilder sb = new StringBuilder(); 
            // Deletes any existing row for the same month and bank before inserting, so entering a
            // month again replaces its rate instead of adding a second row. Both statements travel
            // in one string.
            sb.Append("DELETE FROM EAS_CKBGD_HL WHERE SB_DATE='" + EscapeSqlValue(sb_ym) + "' AND BI_CODE='" + EscapeSqlValue(bicode) + "'");
            sb.Append(" INSERT INTO EAS_CKBGD_HL(");
            sb.Append("CKBGD_ID,BI_CODE,BI_NAME,SB_DATE,HL,PZ_TYPE");
            sb.Append(") VALUES");
            // Each call creates a new Guid for CKBGD_ID. hl goes in unquoted as a number, and
            // biname has its quotes doubled inline, the same way EscapeSqlValue does it.
            sb.Append(string.Format("('{0}','{1}','{2}','{3}',{4},'{5}')", Guid.NewGuid(), EscapeSqlValue(bicode), biname.Replace("'", "''"), EscapeSqlValue(sb_ym), hl, "10006"));
            sb.Append(";");

            return sb.ToString();
        }

        //更新发票信息
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string UpdateFpHLSql(string ckbgd_ID,decimal hl)
        {
            // hl fills the {0} slot as an unquoted number, and the row is matched by CKBGD_ID.
            return string.Format("UPDATE EAS_CKBGD_MX SET PLATFORM_RATE={0} WHERE CKBGD_ID='" + EscapeSqlValue(ckbgd_ID) + "'", hl);
        }
        //执行传入SQL语句List
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool UserDefineExecute(List<string> list)
        {
            return dataOperate.UserDefineExecute(list);
        }


        //根据数据表返回DataSet
        [MethodImpl(MethodImplOptions.NoInlining)]
	    public DataSet Sel_DataSet(string tabName, string args = "")
	    {		
		    // args is appended after a space, so it should start with its own keyword, for example
		    // "where flag='1'".
		    string sql = "select * from " + tabName;
		    if (args != null && args!="")
		    {
			    sql += " "+args;
		    }
		
		    return dataOperate.Sel_DataSet(sql);
	    }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> upd_sj_fp(string havaGgxh)
        {
            List<string> list = new List<string>();
            // When havaGgxh is "1", specification and model go to N18/N19. Otherwise they go to
            // DIM_25/DIM_16, and AG_MODEL goes to DIM_36. havaGgxh must not be null.
            if (havaGgxh.Equals("1"))
            {
                // Each fragment starts with a comma so the caller can append it after an existing
                // SET assignment.
                list.Add(" ,N18=SPECIFICATION ");
                list.Add(" ,N19=MODEL ");
            }
            else
            {
                list.Add(" ,DIM_25=SPECIFICATION ");
                list.Add(" ,DIM_16=MODEL ");
                list.Add(" ,DIM_36=AG_MODEL ");
            }
            list.Add(" ,DIM_5=ITEM_NO ");
            list.Add(" ,DIM_17=ITEM_NAME ");
            list.Add(" ,DIM_18=ITEM_BRIEF ");
            list.Add(" ,DIM_6=BASE_UNITS ");
            return list;

        }
        //获取服务器时间
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetNow()
        {
            // Takes the date from the database server, not the client clock, and cuts off the time
            // part.
            return dataOperate.ExecuteScalar("select cast(now() as date)").ToString(); 
        }

        /**
	     * @param dt 修改前的表
	     * @param TabName 要修改的表名
	     * @param bTran 返回执行是否成功
	     * @param cf 是否直接按主键删除
	     */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateDT(DataTable dt, string TabName, ref bool bTran, bool cf)
        {
            List<string> sql = new List<string>();
            // ztxx is passed to BuildColumnText for every modified row.
            string ztxx = GetNow();
            // dt must have a primary key. Only the first key column is used, and for most deleted
            // rows its value is combined with LAST_UPD_DATE.
            string sid = dt.PrimaryKey[0].ColumnName;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // EndEdit commits any pending edit so that RowState reflects it before the state
                // is checked.
                dr.EndEdit();
                if (dr.RowState == DataRowState.Added)
                {
                    // Inserts list only the columns that GetInsertColumnNames lets through, paired
                    // with the values from BuildRowText.
                    string sql_s = "insert into " + TabName + "(" + GetInsertColumnNames(dt) + ") values(" + BuildRowText(dr) + ")";
                    sql.Add(sql_s);
                }
                else if (dr.RowState == DataRowState.Modified)
                {
                    string sql_s = "update " + TabName + " set " + BuildColumnText(dr, ztxx);
                    if (sid != "")
                    {
                        // Matching on both the key and the LAST_UPD_DATE that was read means the
                        // update changes nothing if another writer has changed that stamp in the
                        // meantime.
                        sql_s = sql_s + " where " + sid + "='" + EscapeSqlValue(dr[sid].ToString()) + "' and LAST_UPD_DATE='" + EscapeSqlValue(dr["LAST_UPD_DATE"]) + "'";
                    }
                    else
                    {
                        sql_s = sql_s + " where LAST_UPD_DATE='" + EscapeSqlValue(dr["LAST_UPD_DATE"]) + "'";
                    }
                    sql.Add(sql_s);
                }
                else if (dr.RowState == DataRowState.Deleted)
                {
                    string sql_s;
                    // When cf is false, FPD rows are deleted by ID alone, and EAS_CKBGD_MX rows by
                    // ID, CKBGD_ID and ITEM_NO. Every other case uses the key plus LAST_UPD_DATE.
                    if (!cf && TabName.Equals("FPD"))
                    {
                        // A deleted DataRow can only be read through DataRowVersion.Original;
                        // reading its current values throws.
                        sql_s = "delete from " + TabName + " where ID='" + EscapeSqlValue(dr["ID", DataRowVersion.Original]) + "'";
                    }
                    else if (!cf && TabName.Equals("EAS_CKBGD_MX"))
                    {
                        sql_s = "delete from " + TabName + " where ID='" + EscapeSqlValue(dr["ID", DataRowVersion.Original])
                            + "' and CKBGD_ID='" + EscapeSqlValue(dr["CKBGD_ID", DataRowVersion.Original])
                            + "' and ITEM_NO='" + EscapeSqlValue(dr["ITEM_NO", DataRowVersion.Original]) + "'";
                    }
                    else
                    {
                        sql_s = "delete from " + TabName + " where " + sid + "='" + EscapeSqlValue(dr[sid, DataRowVersion.Original])
                            + "' and LAST_UPD_DATE='" + EscapeSqlValue(dr["LAST_UPD_DATE", DataRowVersion.Original]) + "'";
                    }
                    sql.Add(sql_s);
                }
            }
            // All statements go in one call, and its result is reported back through bTran.
            bTran = dataOperate.UserDefineExecute(sql);
            if (bTran)
            {
                // AcceptChanges runs only on success. After a failure the rows keep their Added,
                // Modified and Deleted states, so the same table can be saved again.
                dt.AcceptChanges();
            }
        }

        //获取插入语句的列名
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetInsertColumnNames(DataTable dt)
        {
            string cols = "";
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn col = dt.Columns[i];
                // Read-only columns and columns whose caption contains * or # are left out of
                // insert column lists.
                if (col.ReadOnly)
                {
                    continue;
                }
                if (col.Caption.IndexOf("*") >= 0)
                {
                    continue;
                }
                if (col.Caption.IndexOf("#") != -1)
                {
                    continue;
                }
                if (cols == "")
                {
                    cols = col.ColumnName;
                }
                else
                {
                    cols = cols + "," + col.ColumnName;
                }
            }
            // The trailing space is kept in the returned list.
            cols = cols + " ";
            return cols;
        }

        private static string EscapeSqlValue(object value)
        {
            // Convert.ToString gives an empty string for null and for DBNull, so such values
            // become ''.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
