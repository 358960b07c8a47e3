/*
 * Turns the rows of a DataTable into SQL for a batch save. DataColumn_Replace and DataColumn_Trim
 * clean text values in place. Update reads each row's RowState to choose an insert, update or
 * delete, and GetUpdateSetSql writes the SET list for changed rows. All statements run together
 * through tfi2wXBUYY.Get_Sql_Query, and AcceptChanges follows only on success, so a failed save
 * leaves the RowStates intact for another try.
 */
using OnlineDeclarationAppAppBizLogic;
using System;
using System.Collections.Generic;
using System.Data;

namespace ZaltaVik.ViewModel
{
    public partial class DoubtfulPointInfoDZViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// Trims, then replaces commas with spaces, so " a,b " becomes "a b". In a table named
        /// DOUBTFUL_POINT that has DF_RULE_OR_POINT, it changes DI_ALERT_TYPE and DV_MEMO only in
        /// rows whose DF_RULE_OR_POINT equals a listed name. Any other table gets the listed
        /// columns themselves cleaned. DI_DOUBTFUL_POINT_ID appears twice, which only repeats a
        /// pass that already finished. A DBNull value comes back as an empty string.
        /// </summary>
        public void DataColumn_Replace(DataTable dt)
        {
            string[] aStr = new string[5] {
"DI_RECORD_ID"
,"DI_DOUBTFUL_POINT_ID"
,"DI_DOUBTFUL_POINT_ID"
,"DI_RELATE_USERDECLARATION_CODE"
,"DI_CORE_BUSINESS_ID" };
            foreach (string str in aStr)
            {
                if (string.Equals(dt.TableName, "DOUBTFUL_POINT") && dt.Columns.Contains("DF_RULE_OR_POINT"))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["DF_RULE_OR_POINT"].ToString().Trim() == str)
                        {
                            dr["DI_ALERT_TYPE"] = dr["DI_ALERT_TYPE"].ToString().Trim().Replace(",", " ");
                            dr["DV_MEMO"] = dr["DV_MEMO"].ToString().Trim().Replace(",", " ");
                        }
                    }
                }
                else if (dt.Columns.Contains(str))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dr[str] = dr[str].ToString().Trim().Replace(",", " ");
                    }
                }
            }
        }

        /// <summary>
        /// Trims every string column in every row and leaves other types alone. A DBNull in a
        /// string column becomes an empty string, because ToString of DBNull is empty.
        /// </summary>
        public void DataColumn_Trim(DataTable dt)
        {
            ////去除空格
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                foreach (System.Data.DataColumn item in dt.Columns)
                {
                    if (item.DataType != typeof(string))
                        continue;
                    dr[item] = dr[item].ToString().Trim();

                }
            }
        }

        /// <summary>
        /// Walks rows from last to first, calling EndEdit so pending edits count in RowState. Added
        /// rows give an insert, Modified rows an update keyed by SS_SHOP_CODE and SI_SHEET_ID,
        /// Deleted rows a delete on the same keys, and Unchanged rows nothing. strNow is read once,
        /// so every updated row gets the same UI_UPDATE_DATE. Key values have single quotes
        /// doubled.
        /// </summary>
        public void Update(DataTable dt, string TabName, ref bool bTran)
        {
            List<string> aSQLList = new List<string>();
            string strNow = GetNow();
            string strKeyField = "SS_SHOP_CODE";
            string strSql = "";

            //批量SQL语句
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dt.Rows[i];
                dr.EndEdit();

                if (dr.RowState == DataRowState.Added)
                {
                    strSql = "Insert Into " + TabName + " (" + tfi2wXBUYY.GetInsertColumns(dt) + ") Values (" + tfi2wXBUYY.GetInsertValues(dr) + ")";
                    aSQLList.Add(strSql);
                }
                else if (dr.RowState == DataRowState.Modified)
                {
                    strSql = "Update " + TabName + " Set " + GetUpdateSetSql(dr, strNow);
                    if (strKeyField != "")
                        strSql += " Where " + strKeyField + "='" + dr[strKeyField].ToString().Replace("'", "''") + "' and SI_SHEET_ID='" + dr["SI_SHEET_ID"].ToString().Replace("'", "''") + "'";
                    else
                        strSql += " Where SI_SHEET_ID='" + dr["SI_SHEET_ID"].ToString().Replace("'", "''") + "'";
                    aSQLList.Add(strSql);
                }
                else if (dr.RowState == DataRowState.Deleted)
                {
                    // A deleted row only exposes its Original version, and reading its current
                    // values throws, so the keys come from DataRowVersion.Original.
                    strSql = "Delete From " + TabName + " Where " + strKeyField + "='" + dr[strKeyField, DataRowVersion.Original].ToString().Replace("'", "''") + "' and SI_SHEET_ID='" + dr["SI_SHEET_ID", DataRowVersion.Original].ToString().Replace("'", "''") + "'";
                    aSQLList.Add(strSql);
                }
            }

            //批量执行
            bTran = tfi2wXBUYY.Get_Sql_Query(aSQLList);
            // AcceptChanges runs only after the whole batch reports success. It turns Added and
            // Modified rows into Unchanged and drops Deleted ones, so a second Update without new
            // edits builds no statements.
            if (bTran == true)
                dt.AcceptChanges();
        }

        /// <summary>
        /// Builds col=value pairs for every column except ROW_NUM, auto-increment and read-only
        /// columns, and columns whose Caption contains # or *. Strings go through GetSqlString and
        /// bools through GetSqlBool, both quoted. A DateTime is reformatted, or written as null
        /// when empty. Other types are written bare, with 0 when empty, so DBNull gives QTY=0 and
        /// 12.5 gives QTY=12.5. UI_UPDATE_DATE is appended last.
        /// </summary>
        private static string GetUpdateSetSql(DataRow dr, string strNow)
        {
            string strSet = "";
            DataTable dt = dr.Table;

            foreach (DataColumn item in dt.Columns)
            {
                if (item.ColumnName == "ROW_NUM")
                    continue;
                if (item.AutoIncrement)
                    continue;
                if (item.ReadOnly)
                    continue;
                if (item.Caption.IndexOf("#") >= 0)
                    continue;
                if (item.Caption.IndexOf("*") != -1)
                    continue;

                if (strSet != "")
                    strSet += ",";

                string strValue = dr[item.ColumnName, DataRowVersion.Current].ToString();

                if (item.DataType == typeof(string))
                {
                    strSet += item.ColumnName + "='" + tfi2wXBUYY.GetSqlString(strValue) + "'";
                }
                else if (item.DataType == typeof(DateTime))
                {
                    if (strValue != "")
                        strSet += item.ColumnName + "='" + Convert.ToDateTime(strValue).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                    else
                        strSet += item.ColumnName + "=" + "null";
                }
                else if (item.DataType == typeof(bool))
                {
                    strSet += item.ColumnName + "='" + tfi2wXBUYY.GetSqlBool(strValue) + "'";
                }
                else
                {
                    strSet += item.ColumnName + "=";
                    if (strValue != "")
                        strSet += strValue;
                    else
                        strSet += 0;
                }
            }

            strSet += ",UI_UPDATE_DATE='" + strNow + "'";
            return strSet;
        }

        //取当前时间
        public string GetNow()
        {
            // Takes the time string from tfi2wXBUYY.getServerTime in the same format that
            // GetUpdateSetSql uses for DateTime columns.
            return tfi2wXBUYY.getServerTime("yyyy-MM-dd HH:mm:ss").ToString();
        }

        //取校验数据信息     
        private void GetCheckDataList()
        {
            //放到全局变量中,由更新审核意见的时候进行关联处理
            tableForGrid = tfi2wXBUYY.SelectAllRuleCheckResult();
        }

    }
}
