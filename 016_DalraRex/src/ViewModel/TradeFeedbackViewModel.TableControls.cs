/*
 * Builds SQL batches from DataTable rows for the trade feedback tables and reads field-name
 * metadata. Update_vfp and Delete_Ckba_Data collect statements into a list and hand the whole list
 * to _bizLogic.Get_Sql_Query in one call. Values they splice in pass through EscapeSqlLiteral.
 * Update_vfp also raises the ckbainfoCount, numSzchx and numHxbgd counters held elsewhere in the
 * class. Get_Control_ds selects a table's field list, and the two Get_Control_By_Name methods turn
 * it into an ename-to-cname dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using Entities;
using System.IO;

namespace DalraRex.ViewModel
{
    public partial class TradeFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Every row becomes an INSERT whatever its RowState, and AcceptChanges runs only when the
        /// batch reports success.
        /// </summary>
        public void Update_vfp(DataTable dt,string TabName,ref bool bTran,bool NeedUpd = false,string sb_ym = "")
        {
            List<string> Query = new List<string>();//定义个list放update语句集合
            List<string> keys = new List<string>();

            // For this table, a prefix statement is emitted first, once per distinct
            // entry-plus-sb_number text, wrapped in ModelInfo.STARTWITH and END; keys remembers
            // which combinations were already sent.
            if (TabName.Equals(ModelInfo.SANTUIGUANLIZHONGSASHENGJCMX))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string sql = string.Empty;
                    DataRow dr = dt.Rows[i];
                    dr.EndEdit();

                    if (!keys.Contains(dr[ModelInfo.entry].ToString() + dr["sb_number"].ToString()))
                    {
                        keys.Add(dr[ModelInfo.entry].ToString() + dr["sb_number"].ToString());

                        sql += ModelInfo.STARTWITH + EscapeSqlLiteral(dr[ModelInfo.entry].ToString() + dr["sb_number"].ToString()) + ModelInfo.END;

                        Query.Add(sql);
                    }
                }
            }

            for (int j = 0; j < dt.Rows.Count; j++)
            {
                string sql = string.Empty;
                DataRow dr = dt.Rows[j];
                dr.EndEdit();

                string endValue;

                // For this table with a four-character sb_ym, a SELECT for the row's trimmed
                // sb_number and sb_ym is queued before its INSERT, and the INSERT also ends with
                // END.
                if (ModelInfo.SANTUIGUANLIZHONGBAOGAODANMX.Equals(TabName) && sb_ym.Length == 4)
                {
                    Query.Add("select * from " + TabName + " where sb_number = '" + EscapeSqlLiteral(dr["sb_number"].ToString().Trim()) + "' and sb_ym = '" + EscapeSqlLiteral(dr["sb_ym"].ToString().Trim()) + "'");

                    endValue = ModelInfo.CLOSEBRACKET + ModelInfo.END;
                }
                else
                {
                    endValue = ModelInfo.CLOSEBRACKET;
                }

                // sql is still empty here, so the text starts with INSERTINTO; column names come
                // from the whole table and values from GetBaseBusinessKey for this row.
                string[] new_value = new string[8];
                new_value[0] = sql;
                new_value[1] = ModelInfo.INSERTINTO;
                new_value[2] = TabName;
                new_value[3] = ModelInfo.OPENBRACKET;
                new_value[4] = _bizLogic.GetColumnNames(dt);
                new_value[5] = ModelInfo.CLOSEBRACKET + ModelInfo.VALUES + ModelInfo.OPENBRACKET;
                new_value[6] = _bizLogic.GetBaseBusinessKey(dr);
                new_value[7] = endValue;

                sql = string.Concat(new_value);

                Query.Add(sql);

                // ckbainfoCount grows by one per row queued for this table.
                if (TabName.Equals(ModelInfo.SANTUIGUANLIZHONGPANRUKU))
                {
                    ckbainfoCount += 1;
                }
            }

            // The counters take the full statement count at this point, so the sb_ym UPDATE queued
            // below is not included.
            if (TabName.Equals(ModelInfo.HAOSHANGANLIZHONGSJJC_SASHENGJC))
            {
                numSzchx += Query.Count;
            }

            if (TabName.Equals(ModelInfo.HAOSHANGANLIZHONGBGDHXJC_BAOGAODAN))
            {
                numHxbgd += Query.Count;
            }

            // With a four-character sb_ym, a final UPDATE with no WHERE sets sb_ym on every row of
            // the target table after the inserts.
            if ((ModelInfo.HAOSHANGANLIZHONGSJJC_SASHENGJC.Equals(TabName) || ModelInfo.HAOSHANGANLIZHONGBGDHXJC_BAOGAODAN.Equals(TabName)) && sb_ym.Length == 4)
            {
                Query.Add("update " + TabName + " set sb_ym = '" + EscapeSqlLiteral(sb_ym) + "'");
            }

            // bTran carries the batch result; when it is false, the table keeps its pending
            // changes.
            bTran = _bizLogic.Get_Sql_Query(Query);

            if (bTran)
            {
                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// Emits one DELETE per distinct entry value for the two handled tables; any other table
        /// name sends an empty list.
        /// </summary>
        public void Delete_Ckba_Data(DataTable dt, string TabName)
        {
            List<string> Query = new List<string>();//定义个list放update语句集合
            List<string> entrys = new List<string>();

            if (TabName.Equals(ModelInfo.SANTUIGUANLIZHONGPANRUKU))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string sql = string.Empty;
                    DataRow dr = dt.Rows[i];
                    dr.EndEdit();

                    // A repeated entry value produces no second statement because entrys remembers
                    // each one already queued.
                    if (!entrys.Contains(dr[ModelInfo.entry].ToString()))
                    {
                        entrys.Add(dr[ModelInfo.entry].ToString());

                        sql += "delete from " + ModelInfo.SANTUIGUANLIZHONGPANRUKU + " where " + ModelInfo.entry + " = '" + EscapeSqlLiteral(dr[ModelInfo.entry].ToString()) + ModelInfo.END;

                        Query.Add(sql);
                    }
                }
            }

            if (TabName.Equals(ModelInfo.SANTUIGUANLIZHONGSASHENGBEN))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string sql = string.Empty;
                    DataRow dr = dt.Rows[i];
                    dr.EndEdit();

                    // Duplicate entry values are skipped here in the same way.
                    if (!entrys.Contains(dr[ModelInfo.entry].ToString()))
                    {
                        entrys.Add(dr[ModelInfo.entry].ToString());

                        sql += "delete from " + ModelInfo.SANTUIGUANLIZHONGSASHENGBEN + " where " + ModelInfo.entry + " = '" + EscapeSqlLiteral(dr[ModelInfo.entry].ToString()) + ModelInfo.END;

                        Query.Add(sql);
                    }
                }
            }

            _bizLogic.Get_Sql_Query(Query);
        }

        /// <summary>
        /// Each single quote is doubled and null maps to empty; e.g. it's becomes it''s.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// 传进来文件夹路径+文件夹名称动态建立文件夹
        /// </summary>
        public string Create_folder(string path, string name,bool hide)
        {
            // Path and name are joined with a backslash; CreateDirectory also creates any missing
            // parent folders, and an existing folder is reused as is.
            string SavePath = path + @"\" + name;

            if (!Directory.Exists(SavePath))
            {
                Directory.CreateDirectory(SavePath);
            }

            return SavePath;
        }

        /// <summary>
        /// 传进来表名动态转换SQL
        /// </summary>
        public string Del_sql_tab(string tabname)
        {
            // The table name is spliced in as given.
            return "select * from " + tabname;
        }


        /// <summary>
        /// 通过表名取出所有字段中英名称返回Dictionary
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="type">类型：control或read</param>
        /// <returns>Dictionary所有字段中英名称</returns>
        public Dictionary<string, string> Get_Control_By_Name_ReadXml(string tabName, string type)
        {
            // Rows with both names empty are skipped. When one name is empty it is filled from the
            // other and written back into the DataSet row, and the first row for a given key wins;
            // e.g. an empty ename with cname 金额 yields key and value 金额.
            Dictionary<string, string> Dic = new Dictionary<string, string>();
            DataSet ds = Get_Control_ds(tabName, type, "");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
               DataRowCollection drs = ds.Tables[0].Rows;
                foreach (DataRow row in drs)
                {
                    // DBNull names convert to empty text here, so they count as missing.
                    if (!row["ename"].ToString().Equals("") || !row["cname"].ToString().Equals(""))
                    {
                        if (row["ename"].ToString().Equals("") && !row["cname"].ToString().Equals(""))
                        {
                            row["ename"] = row["cname"].ToString();
                        }
                        if (row["cname"].ToString().Equals("") && !row["ename"].ToString().Equals(""))
                        {
                            row["cname"] = row["ename"].ToString();
                        }
                        if (row["ename"].ToString() != "")
                        {
                            // A later row with an ename already present is ignored rather than
                            // overwriting the first.
                            if (!Dic.ContainsKey(row["ename"].ToString()))
                            {
                                Dic.Add(row["ename"].ToString(), row["cname"].ToString());
                            }
                        }
                        else
                        {
                            if (!Dic.ContainsKey(row["cname"].ToString()))
                            {
                                Dic.Add(row["cname"].ToString(), row["cname"].ToString());
                            }
                        }
                    }
                }
            }
            return Dic;
        }

        /// <summary>
        /// 通过表名取出所有字段中英名称返回Dictionary
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <returns>Dictionary所有字段中英名称</returns>
        public Dictionary<string, string> Get_Control_By_Name_Read(string tabName)
        {
            Dictionary<string, string> Dic = new Dictionary<string, string>();
            // Works like Get_Control_By_Name_ReadXml with type fixed to read, so only rows with
            // isshow=1 are used.
            DataSet ds = Get_Control_ds(tabName, "read", "");
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataRowCollection drs = ds.Tables[0].Rows;
                foreach (DataRow row in drs)
                {
                    if (!row["ename"].ToString().Equals("") || !row["cname"].ToString().Equals(""))
                    {
                        if (row["ename"].ToString().Equals("") && !row["cname"].ToString().Equals(""))
                        {
                            row["ename"] = row["cname"].ToString();
                        }
                        if (row["cname"].ToString().Equals("") && !row["ename"].ToString().Equals(""))
                        {
                            row["cname"] = row["ename"].ToString();
                        }
                        if (row["ename"].ToString() != "")
                        {
                            if (!Dic.ContainsKey(row["ename"].ToString()))
                            {
                                Dic.Add(row["ename"].ToString(), row["cname"].ToString());
                            }
                        }
                        else
                        {
                            if (!Dic.ContainsKey(row["cname"].ToString()))
                            {
                                Dic.Add(row["cname"].ToString(), row["cname"].ToString());
                            }
                        }
                    }
                }
            }
            return Dic;
        }

        /// <summary>
        /// 通过表名取出所有字段中英名称返回DataSet可取出记录数
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="type">类型：control或read</param>
        /// <returns>DataSet所有字段中英名称</returns>
        public DataSet Get_Control_ds(string tabName,string type,string zcbType)
        {
            // Two table names are redirected before querying: one to its _SHOW counterpart and one
            // to V_wb_drzdsh.
            if(tabName==ModelInfo.YCsaoMaoHuiZongHuizong)
            {
                tabName = ModelInfo.YCsaoMaoHuiZongHuizong_SHOW;
            }
            string sql;
            if (tabName==ModelInfo.WBDrzdshZijinzhanghu)
            {
                tabName = "V_wb_drzdsh";
            }
            // The column list is fixed, so every source table or view must provide all eleven of
            // these columns.
            sql = "select id,cname,ename,iscode,IsNull,IsDate,isMoney,type,length,URL,isedit from " + tabName + " ";
            if (type.Equals("read"))
            {
                sql = sql + "where isshow=1";
            }
            else if (type.Equals("control"))
            {
                // where 1=1 gives the control query a WHERE clause, so the zcbType filter below
                // can attach with and.
                sql = sql + "where 1=1";
            }
            // zcbType narrows the rows to one of two account kinds; any other value, including
            // empty, adds no filter.
            if (zcbType.Equals("资金账户"))
            {
                sql = sql + " and zcbType = '资金账户'";
            }
            else if (zcbType.Equals("出库账户"))
            {
                sql = sql + " and zcbType = '出库账户'";
            }
            // This overload takes a single SQL string, and its result is cast to DataSet.
            return (DataSet)this._bizLogic.Get_Sql_Query(sql);
        }
    }
}
