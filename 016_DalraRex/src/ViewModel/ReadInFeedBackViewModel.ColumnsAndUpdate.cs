/*
 * Cleans DataTable string cells and writes a table's pending row changes back to the database as
 * SQL text. DataColumn_Replace and DataColumn_Trim change cell values in place. Update then walks
 * the rows by RowState and builds one INSERT, UPDATE or DELETE per changed row, with UpdateLink
 * supplying the SET list. It sends the whole list through _bizLogic.Get_Sql_Query in one call, and
 * calls AcceptChanges only when that call reports success. GetNow is read once per Update, so
 * every modified row gets the same 異動時間 value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElraDor.Helper;
using TalviFen;


namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        /// <summary>
        /// 清除資料表指定欄位值中的特定字元
        /// </summary>
        /// <param name="dt"></param>
        public void DataColumn_Replace(DataTable dt)
        {
            // Each of these substrings is replaced by a comma, in this order; e.g. "a'--b" becomes
            // "a,--b" after the quote pass and "a,,b" after the double-dash pass.
            string[] strReg = {"@", "#", "'", "--", "\n"};
            foreach (string str in strReg)
            {
                // For the Aud_Account table with a 狀態 column, only the 確核編號 and 更新者 columns are
                // cleaned, and both must exist there; every other table has all its string columns
                // cleaned.
                if (dt.TableName == "Aud_Account" && dt.Columns.Contains("狀態"))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        ReplaceInColumn(dr, dt.Columns["確核編號"], str);
                        ReplaceInColumn(dr, dt.Columns["更新者"], str);
                    }
                }
                else
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        foreach (DataColumn dc in dt.Columns)
                            if (dc.DataType == typeof (string))
                                ReplaceInColumn(dr, dc, str);
                    }
                }
            }
        }

        private static void ReplaceInColumn(DataRow dr, DataColumn dc, string str)
        {
            // A DBNull cell reads as an empty string here, so no replacement can match and the
            // cell stays DBNull.
            string strOld = dr[dc].ToString();
            string strNew = strOld.Replace(str, ",");
            // The cell is assigned only when the text actually changed, so a row is edited only
            // where a replacement happened.
            if (strNew != strOld)
                dr[dc] = strNew;
        }

        /// <summary>
        /// 資料表欄位整理空白
        /// </summary>
        /// <param name="dt"></param>
        public void DataColumn_Trim(DataTable dt)
        {
            // Every string cell is reassigned, including ones already trimmed, and a DBNull string
            // cell becomes an empty string because DBNull converts to empty text.
            foreach (DataRow dr in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                    if (dc.DataType == typeof (string))
                        dr[dc] = dr[dc].ToString().Trim();
            }
        }


        /// <summary>
        /// 將資料表的異動寫回資料庫
        /// </summary>
        /// <param name="dt"></param>
        public void Update(DataTable dt, string TabName, ref bool bTran)
        {
            //建立 list<string> 儲存要進行 db 的 sql 語法
            var dblist = new List<string>();
            string str;

            //取得標準時間    
            var strNow = GetNow();

            //主鍵欄位
            var strKey = "隱碼";

            //轉換成DataRow 讀取資料狀況( DB 表內 欄位格式，需有一個欄位為PK）
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                var dr = dt.Rows[i];
                // EndEdit commits any edit still open on the row, so RowState below reflects it.
                dr.EndEdit();

                if (dr.RowState == DataRowState.Added)
                {
                    // Column names come from the whole table and values from this row via
                    // _bizLogic; the statement is wrapped as INSERT ALL INTO ... SELECT * FROM
                    // DUAL.
                    var strIndex = _bizLogic.GetColumnNames(dt);
                    var strValue = _bizLogic.GetColumnValues(dr);

                    str = "INSERT ALL INTO   " + TabName + "(" + strIndex + ") VALUES (" + strValue + ") SELECT * FROM DUAL ";
                    dblist.Add(str);
                }
                else if (dr.RowState == DataRowState.Modified)
                {
                    // A modified row is matched on both 隱碼 and 廠商統編 using their current values,
                    // each passed through ReplaceSqlText before being quoted.
                    str = "Update " + TabName + " set " + UpdateLink(dr, strNow);
                    if (strKey != "")
                        str = str + " Where " + strKey + "='" + _bizLogic.ReplaceSqlText(dr[strKey].ToString()) +
                              "' And 廠商統編='" + _bizLogic.ReplaceSqlText(dr["廠商統編"].ToString()) + "'";
                    else
                        str = str + " Where 廠商統編='" + _bizLogic.ReplaceSqlText(dr["廠商統編"].ToString()) + "'";
                    dblist.Add(str);
                }
                else if (dr.RowState == DataRowState.Deleted)
                {
                    //做刪除的動作
                    str = "Delete From " + TabName + " Where " + strKey + "='" +
                          _bizLogic.ReplaceSqlText(dr[strKey, DataRowVersion.Original].ToString()) +
                          "' and 廠商統編 = '" +
                          _bizLogic.ReplaceSqlText(dr["廠商統編", DataRowVersion.Original].ToString()) + "'";
                    // A deleted row cannot be read in its Current version, so the DELETE above
                    // takes 隱碼 and 廠商統編 from DataRowVersion.Original.
                    dblist.Add(str);
                }
            }

            //一次進行所有 sql statement
            bTran = _bizLogic.Get_Sql_Query(dblist);

            //對於 DataTable 資料重新整理
            //避免 DataRow.Delete() 後，index還會維持
            if (bTran)
                dt.AcceptChanges();
        }

        /// <summary>
        /// 記錄要存進table中的值
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="strNow"></param>
        /// <returns></returns>
        public string UpdateLink(DataRow dr, string strNow)
        {
            // Builds the SET list from the row's current values, leaving out 隱碼, auto-increment
            // and read-only columns, and any column whose Caption contains @ or #.
            string str = "";
            foreach (DataColumn d in dr.Table.Columns)
            {
                if (d.ColumnName == "隱碼")
                    continue;
                if (d.AutoIncrement)
                    continue;
                if (d.ReadOnly)
                    continue;
                if (d.Caption.IndexOf("@") >= 0)
                    continue;
                if (d.Caption.IndexOf("#") != -1)
                    continue;

                // The comma is added only before the second and later kept columns, so skipped
                // columns leave no extra separator.
                if (str != "")
                    str = str + ",";

                // Strings are quoted after ReplaceSqlText; e.g. a string column 名稱 holding A gives
                // 名稱='A'.
                if (d.DataType == typeof (string))
                {
                    str = str + d.ColumnName + "='" +
                          _bizLogic.ReplaceSqlText(dr[d.ColumnName, DataRowVersion.Current].ToString()) + "'";
                }
                else if (d.DataType == typeof (DateTime))
                {
                    // An empty DateTime becomes SQL null; otherwise the value is parsed and
                    // rewritten in dd/MM/yyyy HH:mm:ss form, day before month.
                    if (dr[d.ColumnName, DataRowVersion.Current].ToString() == "")
                        str = str + d.ColumnName + "=" + "null";
                    else
                        str = str + d.ColumnName + "='" +
                              DateTime.Parse(dr[d.ColumnName, DataRowVersion.Current].ToString())
                                  .ToString("dd/MM/yyyy HH:mm:ss") + "'";
                }
                else if (d.DataType == typeof (bool))
                {
                    // Booleans are converted through _bizLogic.GetBooleanValue and quoted.
                    str = str + d.ColumnName + "='" +
                          _bizLogic.GetBooleanValue(dr[d.ColumnName, DataRowVersion.Current].ToString()) + "'";
                }
                else
                {
                    // Any other type is written unquoted, and an empty value becomes 0; e.g. an
                    // empty numeric 數量 column gives 數量=0.
                    str = str + d.ColumnName + "=";
                    if (dr[d.ColumnName, DataRowVersion.Current].ToString() == "")
                        str = str + 0;
                    else
                        str = str + dr[d.ColumnName, DataRowVersion.Current].ToString();
                }
            }
            // 異動時間 is always appended last, carrying the timestamp the caller read once for the
            // whole batch.
            str = str + ",異動時間='" + strNow + "'";
            return str;
        }

        /// <summary>
        /// 將字串內容的大寫字母加上前置字元並轉為小寫
        /// </summary>
        /// <param name="strOld"></param>
        /// <returns></returns>
        public string ChangeText(string strOld)
        {
            // Letters are tested in the original string, but replacements go into the copy, and
            // Replace swaps every occurrence at once; e.g. UserId gives _user_id, and AbA gives
            // _ab_a because the second A finds nothing left to replace.
            string strNew = strOld;
            for (int i = 0; i < strOld.Length; i++)
            {
                if (strOld[i] >= 'A' && strOld[i] <= 'Z')
                {
                    strNew = strNew.Replace(strOld[i].ToString(), "_" + strOld[i].ToString().ToLower());
                }
            }
            return strNew;

        }

        private void ExecuteReadInCommand()
        {
            // Running the read-in command only hands off to ReadInAuditingFeedbackDirectory.
            ReadInAuditingFeedbackDirectory();
        }


    }
}
