/*
 * Compares a declaration table's current data with its related copy, fills a feedback DataSet with
 * every difference found, and queues a matching SQL statement for each one. Get_tab_fkdit first
 * merges feedback rows from Get_sbfk_ds and queues a delete or insert statement for each row,
 * chosen by the row's action column. It then loads two relation data sets with Get_ds_relation,
 * swapping the table and file names for the second. Each current row is matched to related rows by
 * a table-specific filter, and each column that passes the whitelist and exclusion tests is
 * compared by type; every difference becomes a feedback row plus an update statement. All
 * statements go to the shared static list ETRIMP_Common.SysInformation.listSql_Fk, which this code
 * only appends to, and the caller's dsfkdif is changed in place and returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using ETRIMP_BusinessLogic;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        /// <summary>
        /// Reads the table name, file name and meaning from dec and returns the same dsfkdif it was
        /// given, with rows added. The first table of dsfkdif must already hold every column
        /// written below. NoInlining keeps the method as its own frame in stack traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DataSet Get_tab_fkdit(DataSet dsfkdif, String sb_ym, Declare dec)
        {
            string tabname = dec.TabName;
            string dbfname = dec.DbfName;
            string tabmean = dec.TabMean;
            // keycol starts as the default key column name and is replaced by the alternate name
            // only when dec's first table has that column. It then drives the fallback match
            // filter, the fallback feedback key and every generated statement.
            string keycol = (String)LookupText(25722);
            if (dec.Ds.Tables[0].Columns.Contains((String)LookupText(26742)))
                keycol = (String)LookupText(26742);
            // fkyc is set to false and never reassigned, so every test on it below takes its false
            // branch. Get_sbfk_ds, Get_ds_relation and Get_UpdSql all receive false.
            bool fkyc = false;

            // For this one table, UpdateMsYsbno runs before any feedback or relation data is
            // loaded.
            if (tabname == (String)LookupText(26756))
                UpdateMsYsbno();

            DataSet ds_sbfk = Get_sbfk_ds(sb_ym, tabname, dbfname, tabmean, keycol, fkyc);
            if (ds_sbfk != null && ds_sbfk.Tables.Count > 0 && ds_sbfk.Tables[0].Rows.Count > 0)
            {
                // When the first feedback row's key value is a DateTime, dsfkdif's key column is
                // retyped and recaptioned before Merge, so the column type matches the incoming
                // data.
                if (ds_sbfk.Tables[0].Rows[0][(String)LookupText(25722)].GetType() == typeof(DateTime))
                {
                    dsfkdif.Tables[0].Columns[(String)LookupText(25722)].DataType = typeof(DateTime);
                    dsfkdif.Tables[0].Columns[(String)LookupText(25722)].Caption = (String)LookupText(26782);
                }
                dsfkdif.Merge(ds_sbfk.Tables[0]);

                foreach (DataRow row in ds_sbfk.Tables[0].Rows)
                {
                    // Each merged feedback row also queues a statement. One action value gives a
                    // delete from Get_Del_Sql, another gives an insert from Get_Ins_Sql, and any
                    // other value queues nothing.
                    if (row[(String)LookupText(25822)].ToString() == (String)LookupText(25982))
                    {
                        ETRIMP_Common.SysInformation.listSql_Fk.Add(Get_Del_Sql(tabname, dbfname,
                            row[(String)LookupText(25722)].ToString(), row[(String)LookupText(25748)].ToString(), keycol));
                    }
                    else if (row[(String)LookupText(25822)].ToString() == (String)LookupText(26004))
                    {
                        ETRIMP_Common.SysInformation.listSql_Fk.Add(Get_Ins_Sql(tabname, dbfname,
                            row[(String)LookupText(25722)].ToString(), row[(String)LookupText(25748)].ToString(), keycol));
                    }
                }
            }

            // The two calls swap table and file names, giving the current data and the related
            // data it is checked against.
            DataSet ds_cur = Get_ds_relation(tabname, dbfname, sb_ym, keycol, fkyc);
            DataSet ds_rel = Get_ds_relation(dbfname, tabname, sb_ym, keycol, fkyc);
            if (ds_cur == null || ds_cur.Tables.Count == 0) return dsfkdif;
            if (ds_rel == null || ds_rel.Tables.Count == 0) return dsfkdif;
            // Columns are later paired by position j across both tables, so differing column
            // counts end the comparison, and so does an empty current table. Each early return
            // still hands back dsfkdif with the merged feedback rows.
            if (ds_cur.Tables[0].Columns.Count != ds_rel.Tables[0].Columns.Count) return dsfkdif;
            if (ds_cur.Tables[0].Rows.Count <= 0) return dsfkdif;

            // When the current data carries this date column and the feedback table holds no rows
            // yet, the feedback key column is switched to DateTime.
            if (ds_cur.Tables[0].Columns.Contains((String)LookupText(26796)) && dsfkdif.Tables[0].Rows.Count == 0)
            {
                // ADO.NET throws when DataType is changed on a column that already holds data,
                // which is why this retype waits until the feedback table has no rows.
                dsfkdif.Tables[0].Columns[(String)LookupText(25722)].DataType = typeof(DateTime);
                dsfkdif.Tables[0].Columns[(String)LookupText(25722)].Caption = (String)LookupText(26782);
            }

            // dic acts as a column whitelist. Its values, not its keys, are checked against column
            // names in the compare loop, and a null or empty dic lets every column through.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            if (fkyc && ds_cur.Tables[0].Rows.Count > 0)
            {
                if (tabname == (String)LookupText(26814))
                    dic = GetNsbControl();
                else if (tabname == (String)LookupText(26838))
                    dic = GetTshzSjzControl();
                else
                    dic = Get_Control_By_Name(tabname, (String)LookupText(26862), "");

                if (tabname == (String)LookupText(26872))
                {
                    dic.Add((String)LookupText(26902), (String)LookupText(26918));
                    dic.Add((String)LookupText(26936), (String)LookupText(26952));
                }
            }
            else
            {
                // Because fkyc is false, this branch is the one that supplies dic.
                dic = Get_Control_By_Name(tabname, (String)LookupText(26540), "");
            }

            // These additions widen the whitelist for certain tables, or when the current data has
            // certain columns. Dictionary.Add throws ArgumentException on a key that is already
            // present, so none of these keys may also come back from Get_Control_By_Name.
            if (tabname == (String)LookupText(26974))
            {
                dic.Add((String)LookupText(27000), (String)LookupText(27000));
                dic.Add((String)LookupText(27016), (String)LookupText(27016));
            }
            if (ds_cur.Tables[0].Columns.Contains((String)LookupText(26550)))
                dic.Add((String)LookupText(26550), (String)LookupText(26550));
            if (tabname == (String)LookupText(26566))
                dic.Add((String)LookupText(26620), (String)LookupText(26620));
            if (tabname == (String)LookupText(26636))
                dic.Add((String)LookupText(26662), (String)LookupText(26662));
            if (ds_cur.Tables[0].Columns.Contains((String)LookupText(26678)))
                dic.Add((String)LookupText(26678), (String)LookupText(26678));
            if (tabname == (String)LookupText(27036))
                dic.Add((String)LookupText(27066), (String)LookupText(27066));

            for (int i = 0; i < ds_cur.Tables[0].Rows.Count; i++)
            {
                DataRow curRow = ds_cur.Tables[0].Rows[i];
                DataRow[] rows;

                // The DataTable.Select filter depends on the table. Some tables match on the
                // default key alone, one group matches on the date column alone, others add one to
                // five more columns, and the fallback matches on keycol plus the second key
                // column. Each filter is built from looked-up fragments around the current row's
                // ToString values and ends with the same closing fragment.
                if (tabname == (String)LookupText(27080))
                {
                    // With fkyc false, the else filter, which has one more column, is the one
                    // used.
                    if (fkyc)
                        rows = ds_rel.Tables[0].Select((String)LookupText(27454) + curRow[(String)LookupText(25722)].ToString() +
                            (String)LookupText(27524) + curRow[(String)LookupText(27554)].ToString() + (String)LookupText(2194));
                    else
                        rows = ds_rel.Tables[0].Select((String)LookupText(27454) + curRow[(String)LookupText(25722)].ToString() +
                            (String)LookupText(27472) + curRow[(String)LookupText(27506)].ToString() +
                            (String)LookupText(27524) + curRow[(String)LookupText(27554)].ToString() + (String)LookupText(2194));
                }
                else if (tabname == (String)LookupText(26814) || tabname == (String)LookupText(26974) ||
                    tabname == (String)LookupText(26838) || tabname == (String)LookupText(27106) ||
                    tabname == (String)LookupText(27128))
                {
                    rows = ds_rel.Tables[0].Select((String)LookupText(27454) + curRow[(String)LookupText(25722)].ToString() + (String)LookupText(2194));
                }
                else if (tabname == (String)LookupText(27154) || tabname == (String)LookupText(27180) ||
                    tabname == (String)LookupText(27206) || tabname == (String)LookupText(27232) ||
                    tabname == (String)LookupText(27258) || tabname == (String)LookupText(27302) ||
                    tabname == (String)LookupText(27328))
                {
                    rows = ds_rel.Tables[0].Select((String)LookupText(27568) + curRow[(String)LookupText(26796)].ToString() + (String)LookupText(2194));
                }
                else if (tabname == (String)LookupText(27354))
                {
                    rows = ds_rel.Tables[0].Select((String)LookupText(27568) + curRow[(String)LookupText(26796)].ToString() +
                        (String)LookupText(27590) + curRow[(String)LookupText(25748)].ToString() + (String)LookupText(2194));
                }
                else if (tabname == (String)LookupText(27380))
                {
                    rows = ds_rel.Tables[0].Select((String)LookupText(27454) + curRow[(String)LookupText(25722)].ToString() +
                        (String)LookupText(27620) + curRow[(String)LookupText(27652)].ToString() + (String)LookupText(2194));
                }
                else if (tabname == (String)LookupText(27402))
                {
                    rows = ds_rel.Tables[0].Select((String)LookupText(27454) + curRow[(String)LookupText(25722)].ToString() +
                        (String)LookupText(27670) + curRow[(String)LookupText(27700)].ToString() +
                        (String)LookupText(27714) + curRow[(String)LookupText(4690)].ToString() +
                        (String)LookupText(27746) + curRow[(String)LookupText(27778)].ToString() +
                        (String)LookupText(27796) + curRow[(String)LookupText(27828)].ToString() +
                        (String)LookupText(27846) + curRow[(String)LookupText(27878)].ToString() + (String)LookupText(2194));
                }
                else if (tabname == (String)LookupText(27428))
                {
                    rows = ds_rel.Tables[0].Select((String)LookupText(27454) + curRow[(String)LookupText(25722)].ToString() +
                        (String)LookupText(27590) + curRow[(String)LookupText(25748)].ToString() +
                        (String)LookupText(27896) + curRow[(String)LookupText(27926)].ToString() + (String)LookupText(2194));
                }
                else if (tabname == (String)LookupText(27036))
                {
                    rows = ds_rel.Tables[0].Select((String)LookupText(27454) + curRow[(String)LookupText(25722)].ToString() +
                        (String)LookupText(27670) + curRow[(String)LookupText(27700)].ToString() +
                        (String)LookupText(27940) + curRow[(String)LookupText(27970)].ToString() +
                        (String)LookupText(27984) + curRow[(String)LookupText(28014)].ToString() + (String)LookupText(2194));
                }
                else
                {
                    rows = ds_rel.Tables[0].Select(keycol + (String)LookupText(28028) + curRow[keycol].ToString() +
                        (String)LookupText(27590) + curRow[(String)LookupText(25748)].ToString() + (String)LookupText(2194));
                }

                // A current row with no related match yields no difference rows. When several rows
                // match, only rows[0] is compared.
                if (rows.Length == 0) continue;

                for (int j = 0; j < ds_cur.Tables[0].Columns.Count; j++)
                {
                    string colname = ds_cur.Tables[0].Columns[j].ColumnName;

                    // Each test can skip the column on its own, and the whitelist test comes
                    // first.
                    if (dic != null && dic.Count != 0 && !dic.Values.Contains(colname)) continue;
                    // For this table every column is skipped, so it never yields difference rows
                    // or update statements, even though its matching above still runs.
                    if (tabname == (String)LookupText(28036)) continue;
                    // For tables returned by GetTabNoControl, columns whose name contains this
                    // fragment are skipped.
                    if (GetTabNoControl().Contains(tabname) && colname.Contains((String)LookupText(28062))) continue;
                    // Both tests are plain substring checks on looked-up strings, so a table or
                    // column name matches anywhere inside them.
                    if (((String)LookupText(28072)).Contains(tabname) && ((String)LookupText(28118)).Contains(colname)) continue;
                    // The column name is wrapped in the delimiter fragment on both sides, so only
                    // a whole name in the delimited list matches, not part of a longer name.
                    if (((String)LookupText(28220)).Contains((String)LookupText(4018) + colname + (String)LookupText(4018))) continue;
                    // The first column is never compared.
                    if (j == 0) continue;

                    // Both sides are compared as trimmed text unless a typed test below finds them
                    // equal. A DBNull value becomes an empty string.
                    string curValue = curRow[j].ToString().Trim();
                    string relValue = rows[0][j].ToString().Trim();

                    Type type;
                    // For this table, these two columns are always compared as text, whatever
                    // their column type.
                    if (tabname == (String)LookupText(28404) &&
                        (colname == (String)LookupText(28444) || colname == (String)LookupText(28458)))
                        type = typeof(string);
                    else
                        type = ds_cur.Tables[0].Columns[j].DataType;

                    // Typed tests treat equal values written differently as the same. For a
                    // decimal column, "5.50" and "5.5" both convert to 5.5, so the column is
                    // skipped where plain text would differ. Both values must be non-empty; if one
                    // is empty, the text test decides, so "" against "0" is reported. Non-numeric
                    // text makes Convert throw FormatException.
                    if (type == typeof(int) && curValue != "" && relValue != "" && Convert.ToInt32(curValue) == Convert.ToInt32(relValue)) continue;
                    if (type == typeof(decimal) && curValue != "" && relValue != "" && Convert.ToDecimal(curValue) == Convert.ToDecimal(relValue)) continue;
                    // DateTime values are compared after formatting with the same looked-up format
                    // used elsewhere, so any part of the value that the format leaves out cannot
                    // cause a difference.
                    if (type == typeof(DateTime) && curValue != "" && relValue != "" &&
                        DateTime.Parse(curValue).ToString((String)LookupText(3726)) == DateTime.Parse(relValue).ToString((String)LookupText(3726))) continue;
                    if (curValue == relValue) continue;

                    // Each differing column gets its own feedback row, so one current row can
                    // produce several.
                    DataRow newRow = dsfkdif.Tables[0].NewRow();
                    newRow[(String)LookupText(25690)] = tabmean;
                    newRow[(String)LookupText(25822)] = (String)LookupText(26532);

                    // The key columns here follow table groups that differ from the match groups
                    // above. Two tables that are matched on extra columns get only the default key
                    // and an empty second key here.
                    if (tabname == (String)LookupText(27080))
                    {
                        newRow[(String)LookupText(25848)] = "";
                        newRow[(String)LookupText(25722)] = curRow[(String)LookupText(25722)];
                        newRow[(String)LookupText(25748)] = curRow[(String)LookupText(27554)];
                    }
                    else if (tabname == (String)LookupText(26814) || tabname == (String)LookupText(26974) ||
                        tabname == (String)LookupText(26838) || tabname == (String)LookupText(27106) ||
                        tabname == (String)LookupText(27380) || tabname == (String)LookupText(27128) ||
                        tabname == (String)LookupText(27036))
                    {
                        newRow[(String)LookupText(25848)] = "";
                        newRow[(String)LookupText(25722)] = curRow[(String)LookupText(25722)];
                        newRow[(String)LookupText(25748)] = "";
                    }
                    else if (tabname == (String)LookupText(27154) || tabname == (String)LookupText(27180) ||
                        tabname == (String)LookupText(27206) || tabname == (String)LookupText(27232) ||
                        tabname == (String)LookupText(27258) || tabname == (String)LookupText(27302) ||
                        tabname == (String)LookupText(27328))
                    {
                        newRow[(String)LookupText(25848)] = "";
                        // For the date-matched tables, the key is the date column rendered as
                        // formatted text rather than the row's key column.
                        newRow[(String)LookupText(25722)] = DateTime.Parse(curRow[(String)LookupText(26796)].ToString()).ToString((String)LookupText(3726));
                        newRow[(String)LookupText(25748)] = "";
                    }
                    else if (tabname == (String)LookupText(27354))
                    {
                        newRow[(String)LookupText(25848)] = "";
                        newRow[(String)LookupText(25722)] = DateTime.Parse(curRow[(String)LookupText(26796)].ToString()).ToString((String)LookupText(3726));
                        newRow[(String)LookupText(25748)] = curRow[(String)LookupText(25748)];
                    }
                    else
                    {
                        newRow[(String)LookupText(25848)] = "";
                        newRow[(String)LookupText(25722)] = curRow[keycol];
                        newRow[(String)LookupText(25748)] = curRow[(String)LookupText(25748)];
                    }

                    // DateTime values are stored as formatted text; any other value, DBNull
                    // included, is copied as it is.
                    if (curRow[j].GetType() == typeof(DateTime))
                        newRow[(String)LookupText(25886)] = Convert.ToDateTime(curRow[j]).ToString((String)LookupText(3726));
                    else
                        newRow[(String)LookupText(25886)] = curRow[j];

                    if (rows[0][j].GetType() == typeof(DateTime))
                        newRow[(String)LookupText(25910)] = Convert.ToDateTime(rows[0][j]).ToString((String)LookupText(3726));
                    else
                        newRow[(String)LookupText(25910)] = rows[0][j];

                    // The update statement is built from the related-side value, the whole current
                    // row and keycol. It is queued before the row is added, so statements follow
                    // the comparison order.
                    ETRIMP_Common.SysInformation.listSql_Fk.Add(Get_UpdSql(tabname, ds_cur.Tables[0].Columns[j],
                        newRow[(String)LookupText(25910)].ToString(), curRow, keycol, fkyc));
                    dsfkdif.Tables[0].Rows.Add(newRow);
                }
            }

            // dsfkdif is the caller's own object, now holding the merged feedback rows and one row
            // per difference.
            return dsfkdif;
        }
    }
}
