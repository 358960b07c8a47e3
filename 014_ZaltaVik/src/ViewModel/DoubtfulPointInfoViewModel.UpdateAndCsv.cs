/*
 * Prepares a DataTable for saving and turns its pending changes into statement text.
 * DataColumn_Trim trims string cells. Update walks the rows from last to first and builds one
 * insert, update or delete statement per changed row from fixed HiddenString pieces plus column
 * text. It runs them as a single batch through informationCheckScore and accepts the changes only
 * on success. ToCsv renders one row's columns as joined text with a trailing suffix, and EscapeSql
 * doubles single quotes for values placed between quotes.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Data;

namespace ZaltaVik.ViewModel
{

    /// <summary>
    /// 지적기표정보 
    /// </summary>
    public partial class DoubtfulPointInfoViewModel : ObservableObject
    {
        public void DataColumn_Trim(DataTable dt)
        {
            foreach (DataRow dr in dt.Rows)
            {
                // Deleted rows are skipped because reading their current values throws
                // DeletedRowInaccessibleException.
                if (dr.RowState == DataRowState.Deleted)
                    continue;
                foreach (DataColumn dc in dt.Columns)
                {
                    // Types are compared by full type name. A DBNull cell becomes an empty string
                    // after ToString and Trim.
                    if (dc.DataType.ToString() == typeof(string).ToString())
                        dr[dc] = dr[dc].ToString().Trim();
                }
            }
        }
        public void Update(DataTable dt, string TabName, ref bool bTran)
        {
            DataRowState state;
            string sSql;
            string sKeyCol, sDate;

            List<string> sqlist = new List<string>();

            // The timestamp and key column name are fetched once and reused for every row.
            sDate = GetNow();
            sKeyCol = (string)HiddenString(32108);

            // Rows are walked from the end, and unchanged rows produce no statement.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dt.Rows[i];
                // fPWGdl2bIJPXTMPpUSj is called before RowState is read, so the branches below see
                // the state left by that call.
                fPWGdl2bIJPXTMPpUSj(dr);
                state = dr.RowState;

                #region 데이타 상태별 처리

                if (state == DataRowState.Added)
                {
                    // The insert text joins seven pieces in order. TabName sits in slot 1, the
                    // result of fLCECU2srLQpF6kO0KZ for the table in slot 3, and the result of
                    // EBr2Cp2ONMqbKL9J0nY for the row in slot 5, with HiddenString text between
                    // them.
                    string[] cols = new string[7];
                    cols[0] = (string)HiddenString(14510);
                    cols[1] = TabName;
                    cols[2] = (string)HiddenString(14538);
                    cols[3] = (string)fLCECU2srLQpF6kO0KZ(informationCheckScore, dt);
                    cols[4] = (string)HiddenString(14356);
                    cols[5] = (string)EBr2Cp2ONMqbKL9J0nY(informationCheckScore, dr);
                    cols[6] = (string)HiddenString(14098);

                    sSql = string.Concat(cols);
                    sqlist.Add(sSql);
                }
                else if (state == DataRowState.Modified)
                {
                    sSql = string.Concat(HiddenString(15602), TabName, HiddenString(32542), vjV22FGZTGIIEpoEXlC(dr, sDate));

                    // With a key column, the condition uses the key's original value, so a row
                    // whose key was edited still matches its stored record. It also uses the
                    // current value of the column named by HiddenString(32596). Without a key
                    // column, only that second column is used.
                    if (sKeyCol != "")
                    {
                        object[] prm = new object[8];
                        prm[0] = sSql;
                        prm[1] = HiddenString(31836);
                        prm[2] = sKeyCol;
                        prm[3] = HiddenString(30900);
                        prm[4] = EscapeSql(dr[sKeyCol, DataRowVersion.Original]);
                        prm[5] = HiddenString(32556);
                        prm[6] = EscapeSql(dr[(string)HiddenString(32596)]);
                        prm[7] = HiddenString(13782);

                        sSql = string.Concat(prm);
                    }
                    else
                    {
                        object[] cols2 = new object[4];
                        cols2[0] = sSql;
                        cols2[1] = HiddenString(32620);
                        cols2[2] = EscapeSql(dr[(string)HiddenString(32596)]);
                        cols2[3] = HiddenString(13782);

                        sSql = string.Concat(cols2);
                    }

                    sqlist.Add(sSql);
                }
                else if (state == DataRowState.Deleted)
                {
                    object[] delPrm = new object[9];
                    delPrm[0] = HiddenString(12696);
                    delPrm[1] = TabName;
                    delPrm[2] = HiddenString(31836);
                    delPrm[3] = sKeyCol;
                    delPrm[4] = HiddenString(30900);
                    // A deleted row has no current version, so both the key and the second column
                    // are read from the original version.
                    delPrm[5] = EscapeSql(dr[sKeyCol, DataRowVersion.Original]);
                    delPrm[6] = HiddenString(32662);
                    delPrm[7] = EscapeSql(dr[(string)HiddenString(32596), DataRowVersion.Original]);
                    delPrm[8] = HiddenString(13782);

                    sSql = string.Concat(delPrm);
                    sqlist.Add(sSql);
                }

                #endregion
            }

            // All statements run in one call. AcceptChanges happens only when the call reports
            // success, so after a failure the rows keep their states and can be resent.
            bTran = informationCheckScore.Get_Sql_Query(sqlist);

            if (bTran)
            {
                dt.AcceptChanges();
            }
        }

        private static string ToCsv(object row, object suffix)
        {
            string msg = "";
            // The row argument must be a DataRow, or the cast throws InvalidCastException.
            DataRow dr = (DataRow)row;
            DataTable dt = dr.Table;

            foreach (DataColumn postxt in dt.Columns)
            {
                // A column is left out when it matches this fixed name, when either predicate
                // below is true, or when O6CXJpGx46vSqOv0WNl returns a non-negative value for
                // either fixed fragment.
                if (postxt.ColumnName == (string)HiddenString(32704))
                    continue;

                if (K6lTcvGQQl4lLCOFFf2(postxt))
                    continue;

                if (oDnBrBGvOGFF1JyHVXg(postxt))
                    continue;

                if (O6CXJpGx46vSqOv0WNl(TEoyoIGcStjbFrqmUtg(postxt), HiddenString(32722)) >= 0)
                    continue;

                if (O6CXJpGx46vSqOv0WNl(TEoyoIGcStjbFrqmUtg(postxt), HiddenString(32728)) != -1)
                    continue;

                // The separator goes in front of every kept column except the first.
                if (msg != "")
                    msg += HiddenString(12660);

                string value = dr[postxt.ColumnName, DataRowVersion.Current].ToString();

                if (postxt.DataType == typeof(string))
                {
                    msg += postxt.ColumnName + HiddenString(30900) + B5jISqG6OLMnNpiuv8a(informationCheckScore, value) + HiddenString(13782);
                }
                else if (postxt.DataType == typeof(DateTime))
                {
                    // An empty DateTime value gets fixed HiddenString text instead of a date. A
                    // non-empty one is parsed with Convert.ToDateTime and formatted with a fixed
                    // pattern.
                    if (value == "")
                        msg += postxt.ColumnName + HiddenString(32734) + HiddenString(32740);
                    else
                        msg += postxt.ColumnName + HiddenString(30900) + Convert.ToDateTime(value).ToString((string)HiddenString(24374)) + HiddenString(13782);
                }
                else if (postxt.DataType == typeof(bool))
                {
                    msg += postxt.ColumnName + HiddenString(30900) + eRZbjlGLllXRna0qapj(informationCheckScore, value) + HiddenString(13782);
                }
                else
                {
                    msg += postxt.ColumnName + HiddenString(32734);

                    // Other types are written unquoted: an empty value is written as 0, and any
                    // other value has its quotes doubled.
                    if (value == "")
                        msg += 0;
                    else
                        msg += EscapeSql(value);
                }
            }

            // The suffix is always appended, even when every column was skipped.
            msg += HiddenString(32752) + suffix + HiddenString(13782);

            return msg;
        }

        private void RefreshData()
        {
            yUTl3rJsJR((DataSet)myr9ICETsDmr8m1tFj5(informationCheckScore));
        }

        private static string EscapeSql(object value)
        {
            // Convert.ToString gives an empty string for null, and each single quote becomes two,
            // so O'Neil becomes O''Neil.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
