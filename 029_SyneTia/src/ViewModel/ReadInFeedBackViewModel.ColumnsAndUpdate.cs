/*
 * Cleans feedback DataTables and writes their pending row changes back as SQL text.
 * DataColumn_Trim and DataTimeColumn_null normalize cell values. Update turns each Added, Modified
 * or Deleted row into an insert, update or delete statement, sends the whole list through
 * _certificationCollectingQuery.Get_Sql_Query, and accepts the table's changes only when that call
 * returns true. BuildSetColumns and EscapeSql assemble the statement text. GetNow supplies the
 * update stamp. ChangeColumnName and ChangeText map names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SyneTiaBizLogic;
using ElraDor.Helper;

namespace SyneTia.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        public void DataColumn_Trim(DataTable dt)
        {

            #region


            // A string cell holding DBNull becomes an empty string, since DBNull.ToString returns
            // one. The table must hold no Deleted rows here, because reading a deleted row's
            // current value throws.
            foreach (DataRow dr in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    if (dc.DataType == typeof(string))//如果字段是字符串型，那么去掉首尾空格 
                    {
                        dr[dc] = dr[dc].ToString().Trim();
                    }
                }
            }

            #endregion
        }

        public void Update(DataTable dt, string TabName, ref bool bTran)
        {
            
            List<string> items = new List<string>();

            string sql = "";

            // The stamp is read from the database once before the loop, so every updated row gets
            // the same UpdateTime.
            string now = GetNow();

            string keyColumn = "ID";

            // Rows are visited from last to first; Unchanged and Detached rows produce no
            // statement.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dt.Rows[i];

                // Closes any open edit first so that RowState reflects it.
                dr.EndEdit();

                if (dr.RowState == DataRowState.Added)
                {
                    // The insert takes its column list from the table and its values from the row,
                    // both through _certificationCollectingQuery.
                    object[] obj = new object[] 
                    {
                        "insert into ",
                        TabName,
                        "(",
                        _certificationCollectingQuery.Get_Sql_Column_Wenzi(dt),
                        ") values (",
                        _certificationCollectingQuery.Get_Sql_Value2(dr),
                        " ) "
                    };

                    sql = string.Concat(obj);

                    items.Add(sql);
                }
                else if (dr.RowState == DataRowState.Modified)
                {
                    // The set list comes from BuildSetColumns and always ends with the UpdateTime
                    // stamp.
                    sql = " update " + TabName + " set " + BuildSetColumns(dr, now);

                    if (keyColumn != "")
                    {
                        // The row is matched on both ID and SYXLH; for ID 7 and SYXLH a'b the tail
                        // reads where ID='7' and SYXLH='a''b'.
                        object[] obj = new object[]
                        {
                            sql,
                            " where ",
                            keyColumn,
                            "='",
                            EscapeSql(dr[keyColumn].ToString()),
                            "' and SYXLH='",
                            EscapeSql(dr["SYXLH"]),
                            "'"
                        };

                        sql = string.Concat(obj);
                    }
                    else
                    {
                        object[] obj = new object[]
                        {
                            sql,
                            " where  SYXLH='",
                            EscapeSql(dr["SYXLH"]),
                            "'"
                        };

                        sql = string.Concat(obj);
                    }

                    items.Add(sql);
                }
                else if (dr.RowState == DataRowState.Deleted)
                {
                    // A deleted row has no Current version, so the key values are read from
                    // Original; reading them without a version would throw.
                    sql = "delete from  " + TabName + " where " + keyColumn + "='"
                        + EscapeSql(dr[keyColumn, DataRowVersion.Original]) + "' and SYXLH='"
                        + EscapeSql(dr["SYXLH", DataRowVersion.Original]) + "'";

                    items.Add(sql);
                }  
                
            }


            // All statements go to Get_Sql_Query as one list, and its result lands in bTran. Only
            // on true does AcceptChanges drop deleted rows and mark the rest Unchanged, so on
            // false the row states stay for another attempt.
            bTran = _certificationCollectingQuery.Get_Sql_Query(items);

            if (bTran)
                dt.AcceptChanges();
        }

        private static string EscapeSql(object value)
        {
            // Doubles each single quote, so O'Neil becomes O''Neil; Convert.ToString gives an
            // empty string for null and DBNull.
            return Convert.ToString(value).Replace("'", "''");
        }

        private static string BuildSetColumns(DataRow dr, string now)
        {
            // A column is skipped when it is SYXLH (matched in the where clause), auto-increment,
            // read-only, or captioned with # or $; a comma goes before each written column after
            // the first.
            string strColumn = "";

            DataTable dtColum = dr.Table;
            
            foreach (DataColumn dtCol in dtColum.Columns)
            {
                if (dtCol.ColumnName == "SYXLH")
                    continue;

                if (dtCol.AutoIncrement)
                    continue;

                if (dtCol.ReadOnly)
                    continue;

                if (dtCol.Caption.IndexOf("#") >= 0)
                    continue;

                if (dtCol.Caption.IndexOf("$") != -1)
                    continue;

                if (strColumn != "")
                    strColumn += ",";

                // An empty string here stands for DBNull. For example, a string column NAME and a
                // DBNull decimal AMT give NAME='…',AMT=0, followed by the UpdateTime stamp.
                string value = dr[dtCol.ColumnName, DataRowVersion.Current].ToString();

                if (dtCol.DataType == typeof(string))
                {
                    strColumn += dtCol.ColumnName + "='" +
                        _certificationCollectingQuery.Get_Sql_Wenzi(value) + "'";
                }
                else if (dtCol.DataType == typeof(System.DateTime))
                {
                    // An empty date is written as null; otherwise only the yyyy-MM-dd day is kept,
                    // so any time part is lost.
                    if (value == "")
                    {
                        strColumn += dtCol.ColumnName + "=" + "null";
                    }
                    else
                    {
                        strColumn += dtCol.ColumnName + "='" +
                            Convert.ToDateTime(value).ToString("yyyy-MM-dd") + "'";
                    }
                }
                else if (dtCol.DataType == typeof(bool))
                {
                    strColumn += dtCol.ColumnName + "='" +
                        _certificationCollectingQuery.Get_Sql_Bool(value) + "'";
                }
                else if (IsNumericType(dtCol.DataType))
                {
                    // Numbers are written unquoted, with 0 for an empty value.
                    strColumn += dtCol.ColumnName + "=";

                    if (value == "")
                        strColumn += 0;
                    else
                        strColumn += value;
                }
                else
                {
                    // Any other type is quoted and escaped, but an empty value is still written as
                    // an unquoted 0.
                    strColumn += dtCol.ColumnName + "=";

                    if (value == "")
                        strColumn += 0;
                    else
                        strColumn += "'" + EscapeSql(value) + "'";
                }
            }

            return strColumn + ",UpdateTime='" + now + "'";
        }

        private static bool IsNumericType(Type type)
        {
            // Covers the integral types, float, double and decimal; char, bool and DateTime do not
            // count as numeric here.
            return type == typeof(byte) || type == typeof(sbyte)
                || type == typeof(short) || type == typeof(ushort)
                || type == typeof(int) || type == typeof(uint)
                || type == typeof(long) || type == typeof(ulong)
                || type == typeof(float) || type == typeof(double)
                || type == typeof(decimal);
        }
        
        public void DataTimeColumn_null(DataTable dt)
        {
            // Any exception ends the pass without reaching the caller, and cells already changed
            // stay changed.
            try
            {
                if (dt == null)
                    return;

                if (dt.Rows.Count <= 0)
                    return;

                foreach (DataRow dr in dt.Rows)
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        if (dc.DataType != typeof(System.DateTime) || dr.IsNull(dc))
                            continue;

                        // Only the day is compared, so a 1900-01-01 value with any time part also
                        // matches; the commas around each entry prevent partial matches.
                        if (!",1900-1-1,1900-01-01,".Contains("," + 
                            Convert.ToDateTime(dr[dc].ToString()).ToString("yyyy-MM-dd") + ","))
                            continue;

                        // The audit columns CreateTime, UpdateTime and ModifyTime get the current
                        // local time instead of null.
                        if (dc.ColumnName == "CreateTime" || dc.ColumnName == "UpdateTime" || dc.ColumnName == "ModifyTime")
                        {
                            dr[dc] = DateTime.Now;
                            continue;
                        }

                        dr[dc] = System.DBNull.Value;
                    }
                }
            }
            catch (Exception)
            { 
            
            }
           
        }
        
        public string GetNow()
        {
            // The time comes from the database's now() rather than the local clock, as text in
            // whatever form the returned value prints.
            return _certificationCollectingQuery.GetScalar("now()").ToString();
        }
        
        public string ChangeColumnName(string nodeName, string tableName)
        { 
            // For Table_Myqy_Group, every node name maps to an empty string through an exact,
            // case-sensitive match; for other tables the name is returned as given.
            if(string.Equals("Table_Myqy_Group", tableName))
                return "";

            return nodeName;
        }
        
        public string ChangeText(string strOld)
        {
                string strNew = strOld;
                int i = 0;
                while (i < strOld.Length)
                {
                    // Each ASCII capital becomes an underscore plus its lower-case letter, so
                    // ReadIn becomes _read_in. Replace changes every occurrence at once, so a
                    // repeated capital is handled when it is first met.
                    if (strOld[i] >= 'A' && strOld[i] <= 'Z')
                    {
                        strNew = strNew.Replace(strOld[i].ToString(),
                            "_" + strOld[i].ToString().ToLower());
                    }
                    i = i + 1;
                }

                return strNew;
        }

    }
}
