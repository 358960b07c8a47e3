/*
 * Builds SQL text from DataRow values and runs select, count and delete statements against the
 * invoice tables through the shared dataOperate field. BuildRowText turns a row into a
 * comma-separated list of values. BuildColumnText turns a row into a list of column/value
 * assignments that ends with a clause naming the table. Both quote text through Replace, which
 * swaps each single quote for a full-width one. The query helpers paste their string arguments
 * into the statement as they are, so callers pass ready-made conditions and comma lists.
 */
namespace SeldaLix
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;

    /// <summary>
    /// 发票申报业务逻辑层
    /// </summary>
    
    public partial class InvoiceDataLogic
    {
        /// <summary>
        /// Goes through the table's columns in order and adds one literal per kept column, with
        /// commas between them, then appends the LookupString(44096) text. For example, with
        /// columns name (string) = "a'b" and qty (int) = 5, the result begins 'a‘b',5.
        /// </summary>
        private string BuildRowText(DataRow row)
        {
            var str = string.Empty;
            var dt = row.Table;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn column = dt.Columns[i];
                // BuildColumnText uses the same caption filters but also skips unique columns and
                // the column named by LookupString(44110). The two builders therefore do not
                // always emit the same set of columns.
                if (column.ReadOnly
                    || column.Caption.IndexOf((string)LookupString(44006)) >= 0
                    || column.Caption.IndexOf("_txt") != -1)
                {
                    continue;
                }

                // A comma goes in only once something has been written, so the list never starts
                // with a comma.
                if (str != "")
                {
                    str += ",";
                }

                if (column.DataType == typeof(string))
                {
                    // Text is trimmed and wrapped in quotes; Replace turns inner quotes into ‘ so
                    // the literal stays closed.
                    str += "'" + Replace(row[i].ToString().Trim()) + "'";
                }
                else if (column.DataType == typeof(int) || column.DataType == typeof(long) || column.DataType == typeof(decimal))
                {
                    // A DBNull numeric value gives "" from ToString, so the LookupString(1904)
                    // text is written in its place.
                    if (row[i].ToString() == "")
                    {
                        str += (string)LookupString(1904);
                    }
                    else
                    {
                        str += row[i].ToString();
                    }
                }
                else if (column.DataType == typeof(System.DateTime))
                {
                    string value = row[i].ToString().Trim();
                    // A blank date, or one equal to the LookupString(44042) text, becomes an
                    // unquoted NULL. Any other value is parsed and reformatted with the
                    // LookupString(574) pattern; text that cannot be parsed makes
                    // Convert.ToDateTime throw.
                    if (value == "" || value == (string)LookupString(44042))
                    {
                        str += "NULL";
                    }
                    else
                    {
                        str += "'" + Convert.ToDateTime(row[i].ToString()).ToString((string)LookupString(574)) + "'";
                    }
                }
                else if (column.DataType == typeof(bool))
                {
                    // The BoolToStr result is added bare here, with no quotes around it.
                    str += BoolToStr(row[i].ToString());
                }
                else
                {
                    str += row[i].ToString();
                }
            }
            str += (string)LookupString(44096);
            return str;
        }
        /// <summary>
        /// Replaces each ASCII single quote with the full-width ‘ instead of doubling it, so the
        /// stored text is changed. This is unlike EscapeSql, which doubles the quote.
        /// </summary>
        public string Replace(string SqlStr)
        {
            return SqlStr.Replace("'", "‘");
        }
       
        /// <summary>
        /// Builds name/value pairs from the row's Current version. String, date and bool values are
        /// joined with the LookupString(43646) text and closed by a quote. Null dates and all other
        /// types use the LookupString(44128) text instead. The result ends with the
        /// LookupString(44134) text, the table name and a closing quote.
        /// </summary>
        private string BuildColumnText(DataRow row,string tableName)
        {
            var str = "";
            var table = row.Table;
            foreach (DataColumn dr in table.Columns)
            {
                if (dr.ColumnName == (string)LookupString(44110)
                    || dr.Unique
                    || dr.ReadOnly
                    || dr.Caption.IndexOf((string)LookupString(44006)) >= 0
                    || dr.Caption.IndexOf("_txt") != -1)
                {
                    continue;
                }

                if (str != "")
                {
                    str += ",";
                }

                // Reading DataRowVersion.Current from a deleted row throws, so only rows that are
                // not deleted can be passed in.
                object value = row[dr.ColumnName, DataRowVersion.Current];
                if (dr.DataType == typeof(string))
                {
                    str += dr.ColumnName + (string)LookupString(43646) + Replace(value.ToString()) + "'";
                }
                else if (dr.DataType == typeof(DateTime))
                {
                    if (value.ToString() == "")
                    {
                        str += dr.ColumnName + (string)LookupString(44128) + "NULL";
                    }
                    else
                    {
                        str += dr.ColumnName + (string)LookupString(43646) + Convert.ToDateTime(value.ToString()).ToString((string)LookupString(574)) + "'";
                    }
                }
                else if (dr.DataType == typeof(bool))
                {
                    str += dr.ColumnName + (string)LookupString(43646) + BoolToStr(value.ToString()) + "'";
                }
                else
                {
                    // Any other type, numbers included, is written unquoted, and an empty value
                    // becomes 0. BuildRowText uses the LookupString(1904) text for that case
                    // instead.
                    str += dr.ColumnName + (string)LookupString(44128);
                    if (value.ToString() == "")
                    {
                        str += "0";
                    }
                    else
                    {
                        str += value.ToString();
                    }
                }
            }
            str += (string)LookupString(44134) + tableName + "'";
            return str;
        }

        /// <summary>
        /// Returns a format string with a single {0} slot for the invoice count, for use with
        /// string.Format.
        /// </summary>
        public string GetFpCFCountStr()
        {
            return "合计发票 <font style='color:red;font-size:16px;font-weight:bold'>{0}</font> 张";
        }
        /// <summary>
        /// 查询数据（泛型）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tabName"></param>
        /// <param name="sql"></param>
        /// <returns></returns>
        public IList<T> QueryData<T>(string tabName, string sql = "")
        {
            // With no sql given, the first 100 rows of tabName are read. Otherwise sql runs
            // exactly as given and tabName is ignored.
            string query = string.Empty;
            if (string.IsNullOrEmpty(sql))
            {
                query = "select top 100 * from " + tabName;
            }
            else
            {
                query = sql;
            }
            IList<T> list = dataOperate.QueryData<T>(query);
            return list;
        }
        public DataSet GetWxDcData()
        {
            // UNION joins the rows whose status is '已生成无法预览' with the rows whose status is null,
            // drops duplicate rows, and sorts newest bgd_ID first. GetWxDcDataNum counts only the
            // first of these two groups.
            string query = "select bgd_ID,bgd_xszt_code,bgd_xsfpdm,bgd_sbrq,bgd_xsfpbm,bgd_jspm_txt,bgd_wsjehj,bgd_bhsje_hj,bgd_sebz,bgd_jgh,bgd_label,bgd_protuid,bgd_etr_status from T_INVOICE_BGD where bgd_etr_status='已生成无法预览' UNION select bgd_ID,bgd_xszt_code,bgd_xsfpdm,bgd_sbrq,bgd_xsfpbm,bgd_jspm_txt,bgd_wsjehj,bgd_bhsje_hj,bgd_sebz,bgd_jgh,bgd_label,bgd_protuid,bgd_etr_status from T_INVOICE_BGD where bgd_etr_status is null order By bgd_ID Desc";
            return dataOperate.QueryDataSet(query);
        }

        public int GetWxDcDataNum()
        {
            string query = "select count(*) from T_INVOICE_BGD where bgd_etr_status = '已生成无法预览'";
            object obj = dataOperate.ExecuteScalar(query);
            if(obj != null)
            {
                return Convert.ToInt32(obj.ToString());
            }
            return 0;
        }

        public DataSet GetFpDcData(string bgd,string nxd)
        {
            StringBuilder stringBuilder = new StringBuilder("select bgd_ID,bgd_xszt_code,bgd_xsfpdm,bgd_sbrq,bgd_jspm_txt,bgd_wsjehj,bgd_bhsje_hj,bgd_sebz,bgd_jgh,bgd_label,bgd_protuid,bgd_lxdh FROM [T_INVOICE_BGD]");
            // Four cases. Only bgd set filters by bgd. Only nxd set filters by nxd. Both set use
            // the LookupString(47924) format with both lists. Neither set adds no filter and
            // returns every row. Each argument goes inside IN (...) as it is, so it must already
            // be a quoted, comma-separated list. A null argument throws on .Length.
            if(bgd.Length > 0 && nxd.Length <= 0)
            {
                stringBuilder.AppendFormat(" where bgd_protuid in ({0})", bgd);
            }
            else if(bgd.Length <= 0 && nxd.Length > 0)
            {
                stringBuilder.AppendFormat(" where bgd_protuid in ({0})", nxd);
            }
            else if(bgd.Length > 0 && nxd.Length > 0)
            {
                stringBuilder.AppendFormat((string)LookupString(47924), bgd, nxd);
            }
            return dataOperate.QueryDataSet(stringBuilder.ToString());
        }

        public string Set_ckbgd_fp_col(string ckbgd_ID, string calname, string colvalue, string sdt)
        {
            // sdt is the column name, calname its quoted value, and colvalue extra assignments
            // pasted raw. For example, ("7","x","b=1","a") gives: update T_INVOICE_CYKFPH set a =
            // 'x',data_update_mark=1,data_last_update_date = GETDATE(),b=1 where ckbgd_ID = '7'.
            // The statement is returned, not run.
            string[] strArray = new string[] { "update T_INVOICE_CYKFPH set ", sdt, " = '", calname, "',data_update_mark=1,data_last_update_date = GETDATE(),", colvalue, " where ckbgd_ID = '", ckbgd_ID, "'" };
            return string.Concat(strArray);
        }

        public int Sel_TabCount(string tabName, string args = "")
        {
            // When args is empty the whole table is counted; otherwise args follows "where"
            // unchanged.
            string str = "select count(*) from " + tabName;
            if (args != "")
            {
                str = str + " where " + args;
            }
            object obj1 = dataOperate.ExecuteScalar(str);
            if (obj1 != null)
            {
                return Convert.ToInt32(obj1.ToString());
            }
            return 0;
        }
        public string GetBatchModifying(string tabName,string col,string value,string id,string inWhere)
        {
            // Only value goes through Replace; the table, column, key column and inWhere list are
            // pasted as they are. The statement is returned, not run.
            string sql = $"update {tabName} set {col} = '{Replace(value)}',data_update_mark = 1,data_last_update_date = GETDATE() where {id} in ({inWhere})";
            return sql;
        }
        /// <summary>
        /// 删除提数
        /// </summary>
        /// <param name="swhere"></param>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public bool DeleteDate(string swhere,string tabName)
        {
            // swhere must carry its own "where" keyword; an empty swhere deletes every row. The
            // result is true when at least one row was removed.
            string sql = "delete from " + tabName +" " + swhere;
            return dataOperate.ExecuteSql(sql) > 0 ? true : false;
        }

        public int GetBgdCount(string inWhere)
        {
            // Counts by bgd_ID; GetBgdCountZZ runs the same count on bgd_protuid.
            string sql = "select count(*) from T_INVOICE_BGD where bgd_ID in (" + inWhere + ")";
            object obj = dataOperate.ExecuteScalar(sql);
            if(obj != null)
            {
                return Convert.ToInt32(obj.ToString());
            }
            return 0;
        }

        public int GetBgdCountZZ(string inWhere)
        {
            string sql = "select count(*) from T_INVOICE_BGD where bgd_protuid in (" + inWhere + ")";
            object obj = dataOperate.ExecuteScalar(sql);
            if (obj != null)
            {
                return Convert.ToInt32(obj.ToString());
            }
            return 0;
        }
    }
}
