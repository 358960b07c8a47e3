/*
 * Builds a table of differences for one declaration and queues the SQL that goes with it. Feedback
 * rows for the period are merged into dsfkdif, and each flagged feedback row queues a delete or an
 * insert statement. The relation data is then loaded twice, with the two table ids swapped, and
 * each forward row is matched to a backward row through a filter that depends on the table id.
 * Every compared column whose values differ adds a difference row and queues an update statement.
 * All statements go to the shared static list EnterpriceCheck.UIBackStatus.listSql_Fk, and dsfkdif
 * must already hold a first table that has the columns written here.
 */
using ETRIMP_BusinessLogic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DradaZo
{
    /// <summary>
    /// 智审部分针对单位信息进行检查时的处理
    /// </summary>
    public partial class IntelligentBussinessInformationCheckScore
    {
        #region 获取单位信息
        /// <summary>
        ///  辅助函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataSet Get_tab_fkdit(DataSet dsfkdif, string sb_ym, Declare dec)
        {
            // The table id, jybgid and file name all come from dec through helpers. key_col starts
            // as the looked-up key column name and is replaced only if the declaration's first
            // table has the alternate column.
            string tab_id = (string)Get_TableName(dec);
            string jybgid = (string)Get_jybgid(dec);
            string sb_fil_name = (string)Get_sb_fil_name(dec);
            string key_col = (string)LookupLiteral(290);
            if (((DataSet)Get_dec_ds(dec)).Tables[0].Columns.Contains((string)LookupLiteral(46732)))
            {
                key_col = (string)LookupLiteral(46732);
            }
            // pc is never reassigned, so false is passed to every data and SQL helper below.
            bool pc = false;
            // For this one table id, ExecuteUpdate runs before the feedback query, so that query
            // reads data after the update.
            if (tab_id == (string)LookupLiteral(50322))
            {
                ExecuteUpdate();
            }
            DataSet dsfk = Get_sbfk_ds(sb_ym, tab_id, jybgid, sb_fil_name, key_col, pc);
            // Feedback handling runs only when there is at least one row, which also makes the
            // Rows[0] type probe below valid.
            if (dsfk != null && dsfk.Tables.Count > 0 && dsfk.Tables[0].Rows.Count > 0)
            {
                // The key column's type is taken from the first feedback row only. When it holds a
                // DateTime, dsfkdif's key column is retyped and formatted before Merge, so the
                // merged values fit that column.
                if (dsfk.Tables[0].Rows[0][(string)LookupLiteral(290)].GetType() == typeof(DateTime))
                {
                    dsfkdif.Tables[0].Columns[(string)LookupLiteral(290)].DataType = typeof(DateTime);
                    Set_Column_Format(dsfkdif.Tables[0].Columns[(string)LookupLiteral(290)], (string)LookupLiteral(166176));
                }
                // With the default missing-schema action, Merge adds any feedback columns that
                // dsfkdif lacks and then appends the rows.
                dsfkdif.Merge(dsfk.Tables[0]);
                foreach (DataRow dr in dsfk.Tables[0].Rows)
                {
                    // The status column is checked against two looked-up values: one queues a
                    // delete, the other an insert, and any other status queues nothing. Each
                    // statement is keyed by the row's key column and the column looked up as 304.
                    if (dr[(string)LookupLiteral(165408)].ToString() == (string)LookupLiteral(165522))
                    {
                        EnterpriceCheck.UIBackStatus.listSql_Fk.Add(Get_Del_Sql(tab_id, jybgid, dr[(string)LookupLiteral(290)].ToString(), dr[(string)LookupLiteral(304)].ToString(), key_col));
                    }
                    else if (dr[(string)LookupLiteral(165408)].ToString() == (string)LookupLiteral(165544))
                    {
                        EnterpriceCheck.UIBackStatus.listSql_Fk.Add(Get_Ins_Sql(tab_id, jybgid, dr[(string)LookupLiteral(290)].ToString(), dr[(string)LookupLiteral(304)].ToString(), key_col));
                    }
                }
            }
            // Both calls take the same arguments except that tab_id and jybgid are swapped. Rows
            // from the first call supply new_value and rows from the second supply old_value
            // further down.
            DataSet dsrelation = Get_ds_relation(tab_id, jybgid, sb_ym, key_col, pc);
            DataSet dsrelation_back = Get_ds_relation(jybgid, tab_id, sb_ym, key_col, pc);
            // If either side is missing, the method returns dsfkdif holding only the merged
            // feedback rows.
            if (dsrelation == null || dsrelation.Tables.Count == 0 || dsrelation_back == null || dsrelation_back.Tables.Count == 0)
            {
                return dsfkdif;
            }
            DataTable dtrel = dsrelation.Tables[0];
            DataTable dtback = dsrelation_back.Tables[0];
            // Columns are later paired by index j across the two tables, so the tables must have
            // the same column count. An empty forward table means there is nothing to compare.
            if (dtrel.Columns.Count != dtback.Columns.Count || dtrel.Rows.Count <= 0)
            {
                return dsfkdif;
            }
            // The key column is retyped to DateTime only while dsfkdif is still empty, and only
            // when the relation carries the date column that some branches below use as the key.
            if (dtrel.Columns.Contains((string)LookupLiteral(123924)) && dsfkdif.Tables[0].Rows.Count == 0)
            {
                dsfkdif.Tables[0].Columns[(string)LookupLiteral(290)].DataType = typeof(DateTime);
                Set_Column_Format(dsfkdif.Tables[0].Columns[(string)LookupLiteral(290)], (string)LookupLiteral(166176));
            }
            //表格子表完整性控制各种控件
            Dictionary<string, string> dc = Get_Control_By_Name(tab_id, (string)LookupLiteral(28344), "");
            if (tab_id == (string)LookupLiteral(24824))
            {
                dc.Add((string)LookupLiteral(166286), (string)LookupLiteral(166286));
                dc.Add((string)LookupLiteral(166302), (string)LookupLiteral(166302));
            }
            if (dtrel.Columns.Contains((string)LookupLiteral(166080)))
            {
                dc.Add((string)LookupLiteral(166080), (string)LookupLiteral(166080));
            }
            if (tab_id == (string)LookupLiteral(51096))
            {
                dc.Add((string)LookupLiteral(166096), (string)LookupLiteral(166096));
            }
            if (tab_id == (string)LookupLiteral(166112))
            {
                dc.Add((string)LookupLiteral(30266), (string)LookupLiteral(30266));
            }
            if (dtrel.Columns.Contains((string)LookupLiteral(28398)))
            {
                dc.Add((string)LookupLiteral(28398), (string)LookupLiteral(28398));
            }
            if (tab_id == (string)LookupLiteral(59632))
            {
                dc.Add((string)LookupLiteral(166322), (string)LookupLiteral(166322));
            }
            // Each forward row is matched to a backward row and then compared column by column.
            for (int i = 0; i < dtrel.Rows.Count; i++)
            {
                DataRow drrel = dtrel.Rows[i];
                string filter;
                // Each branch builds a DataTable.Select expression from looked-up fragments and
                // values from the forward row, and each ends with the same closing fragment.
                // Values are inserted into the expression as they are, with no escaping.
                if (tab_id == (string)LookupLiteral(135514))
                {
                    filter = (string)LookupLiteral(166388) + drrel[(string)LookupLiteral(290)].ToString()
                        + (string)LookupLiteral(166406) + drrel[(string)LookupLiteral(166440)].ToString()
                        + (string)LookupLiteral(166458) + drrel[(string)LookupLiteral(135620)].ToString()
                        + (string)LookupLiteral(1654);
                }
                else if (tab_id == (string)LookupLiteral(135024) || tab_id == (string)LookupLiteral(24824) || tab_id == (string)LookupLiteral(166190)
                    || tab_id == (string)LookupLiteral(24994) || tab_id == (string)LookupLiteral(166336))
                {
                    filter = (string)LookupLiteral(166388) + drrel[(string)LookupLiteral(290)].ToString() + (string)LookupLiteral(1654);
                }
                else if (tab_id == (string)LookupLiteral(43058) || tab_id == (string)LookupLiteral(76180) || tab_id == (string)LookupLiteral(76638)
                    || tab_id == (string)LookupLiteral(76290) || tab_id == (string)LookupLiteral(43136) || tab_id == (string)LookupLiteral(43084)
                    || tab_id == (string)LookupLiteral(43110))
                {
                    filter = (string)LookupLiteral(166488) + drrel[(string)LookupLiteral(123924)].ToString() + (string)LookupLiteral(1654);
                }
                else if (tab_id == (string)LookupLiteral(43180))
                {
                    filter = (string)LookupLiteral(166488) + drrel[(string)LookupLiteral(123924)].ToString()
                        + (string)LookupLiteral(166510) + drrel[(string)LookupLiteral(304)].ToString()
                        + (string)LookupLiteral(1654);
                }
                else if (tab_id == (string)LookupLiteral(24912))
                {
                    filter = (string)LookupLiteral(166388) + drrel[(string)LookupLiteral(290)].ToString()
                        + (string)LookupLiteral(166540) + drrel[(string)LookupLiteral(166572)].ToString()
                        + (string)LookupLiteral(1654);
                }
                else if (tab_id == (string)LookupLiteral(59606))
                {
                    filter = (string)LookupLiteral(166388) + drrel[(string)LookupLiteral(290)].ToString()
                        + (string)LookupLiteral(59810) + drrel[(string)LookupLiteral(166590)].ToString()
                        + (string)LookupLiteral(166604) + drrel[(string)LookupLiteral(125144)].ToString()
                        + (string)LookupLiteral(166636) + drrel[(string)LookupLiteral(166668)].ToString()
                        + (string)LookupLiteral(166686) + drrel[(string)LookupLiteral(166718)].ToString()
                        + (string)LookupLiteral(166736) + drrel[(string)LookupLiteral(70390)].ToString()
                        + (string)LookupLiteral(1654);
                }
                else if (tab_id == (string)LookupLiteral(166362))
                {
                    filter = (string)LookupLiteral(166388) + drrel[(string)LookupLiteral(290)].ToString()
                        + (string)LookupLiteral(166510) + drrel[(string)LookupLiteral(304)].ToString()
                        + (string)LookupLiteral(166768) + drrel[(string)LookupLiteral(166798)].ToString()
                        + (string)LookupLiteral(1654);
                }
                else if (tab_id == (string)LookupLiteral(59632))
                {
                    filter = (string)LookupLiteral(166388) + drrel[(string)LookupLiteral(290)].ToString()
                        + (string)LookupLiteral(59810) + drrel[(string)LookupLiteral(166590)].ToString()
                        + (string)LookupLiteral(166812) + drrel[(string)LookupLiteral(166844)].ToString()
                        + (string)LookupLiteral(166860) + drrel[(string)LookupLiteral(166890)].ToString()
                        + (string)LookupLiteral(166904) + drrel[(string)LookupLiteral(166934)].ToString()
                        + (string)LookupLiteral(1654);
                }
                else
                {
                    // The default match uses key_col together with the column looked up as 304.
                    filter = key_col + (string)LookupLiteral(44396) + drrel[key_col].ToString()
                        + (string)LookupLiteral(166510) + drrel[(string)LookupLiteral(304)].ToString()
                        + (string)LookupLiteral(1654);
                }
                // If no backward row matches, the forward row is skipped, so a row present on only
                // one side adds no difference here. When several rows match, only the first is
                // compared.
                DataRow[] drback = dtback.Select(filter);
                if (drback.Length == 0)
                {
                    continue;
                }
                for (int j = 0; j < dtrel.Columns.Count; j++)
                {
                    DataColumn col = dtrel.Columns[j];
                    string col_name = col.ColumnName;
                    // A null or empty dc puts no limit on which columns are compared.
                    if (dc != null && dc.Count != 0 && !dc.Values.Contains(col_name))
                    {
                        continue;
                    }
                    // This table id skips every column, so it never produces difference rows or
                    // update statements.
                    if (tab_id == (string)LookupLiteral(30390))
                    {
                        continue;
                    }
                    // For tables in GetTabNoControl, any column whose name contains the looked-up
                    // fragment is skipped.
                    if (GetTabNoControl().Contains(tab_id) && col_name.Contains((string)LookupLiteral(166948)))
                    {
                        continue;
                    }
                    // Both tests are substring searches on literal strings. Any tab_id that
                    // appears inside the first literal qualifies, and any col_name found inside
                    // the second is skipped.
                    if (((string)LookupLiteral(166958)).Contains(tab_id) && ((string)LookupLiteral(167004)).Contains(col_name))
                    {
                        continue;
                    }
                    // The name is wrapped in the delimiter before the search, so only a whole
                    // entry in the delimited list matches, not part of a name.
                    if (((string)LookupLiteral(167106)).Contains((string)LookupLiteral(55544) + col_name + (string)LookupLiteral(55544)))
                    {
                        continue;
                    }
                    // Column 0 is never compared.
                    if (j == 0)
                    {
                        continue;
                    }
                    // Both sides are trimmed, so differences only in leading or trailing spaces
                    // count as equal.
                    string new_value = drrel[j].ToString().Trim();
                    string old_value = drback[0][j].ToString().Trim();
                    Type col_type;
                    // For this table these two columns are compared as text, whatever type the
                    // column holds.
                    if (tab_id == (string)LookupLiteral(135048) && (col_name == (string)LookupLiteral(167290) || col_name == (string)LookupLiteral(30496)))
                    {
                        col_type = typeof(string);
                    }
                    else
                    {
                        col_type = col.DataType;
                    }
                    // The typed comparisons treat different spellings of the same value as equal,
                    // for example 5 and 5.00 as decimals. When a typed comparison finds the values
                    // different, control falls through to the string comparison. An empty int or
                    // decimal cell on either side skips the conversion and falls to the string
                    // comparison.
                    if (col_type == typeof(int) && new_value != "" && old_value != "" && ParseCommonInt(new_value) == ParseCommonInt(old_value))
                    {
                        continue;
                    }
                    // A non-empty value that is not a valid decimal makes Convert.ToDecimal throw
                    // FormatException, and the exception leaves this method.
                    if (col_type == typeof(decimal) && new_value != "" && old_value != ""
                        && Convert.ToDecimal(new_value) == Convert.ToDecimal(old_value))
                    {
                        continue;
                    }
                    // Dates are compared as text in the looked-up format, so differences the
                    // format leaves out count as equal.
                    if (col_type == typeof(DateTime) && new_value != "" && old_value != ""
                        && Convert.ToDateTime(new_value).ToString((string)LookupLiteral(45708)) == Convert.ToDateTime(old_value).ToString((string)LookupLiteral(45708)))
                    {
                        continue;
                    }
                    if (new_value == old_value)
                    {
                        continue;
                    }
                    // Each differing column adds one row holding the file name, a fixed looked-up
                    // status and an empty value in a third column.
                    DataRow drnew = dsfkdif.Tables[0].NewRow();
                    drnew[(string)LookupLiteral(165330)] = sb_fil_name;
                    drnew[(string)LookupLiteral(165408)] = (string)LookupLiteral(166072);
                    drnew[(string)LookupLiteral(165434)] = "";
                    // These branches follow the filter groups above, except that 24912 and 59632
                    // are matched on several columns but keep only the key column here, with an
                    // empty second key.
                    if (tab_id == (string)LookupLiteral(135514))
                    {
                        drnew[(string)LookupLiteral(290)] = drrel[(string)LookupLiteral(290)];
                        drnew[(string)LookupLiteral(304)] = drrel[(string)LookupLiteral(135620)];
                    }
                    else if (tab_id == (string)LookupLiteral(135024) || tab_id == (string)LookupLiteral(24824) || tab_id == (string)LookupLiteral(166190)
                        || tab_id == (string)LookupLiteral(24994) || tab_id == (string)LookupLiteral(24912) || tab_id == (string)LookupLiteral(166336)
                        || tab_id == (string)LookupLiteral(59632))
                    {
                        drnew[(string)LookupLiteral(290)] = drrel[(string)LookupLiteral(290)];
                        drnew[(string)LookupLiteral(304)] = "";
                    }
                    else if (tab_id == (string)LookupLiteral(43058) || tab_id == (string)LookupLiteral(76180) || tab_id == (string)LookupLiteral(76638)
                        || tab_id == (string)LookupLiteral(76290) || tab_id == (string)LookupLiteral(43136) || tab_id == (string)LookupLiteral(43084)
                        || tab_id == (string)LookupLiteral(43110))
                    {
                        // For these tables the key is the relation's date column, parsed and
                        // reformatted with the same format used in the comparisons.
                        drnew[(string)LookupLiteral(290)] = Convert.ToDateTime(drrel[(string)LookupLiteral(123924)].ToString()).ToString((string)LookupLiteral(45708));
                        drnew[(string)LookupLiteral(304)] = "";
                    }
                    else if (tab_id == (string)LookupLiteral(43180))
                    {
                        drnew[(string)LookupLiteral(290)] = Convert.ToDateTime(drrel[(string)LookupLiteral(123924)].ToString()).ToString((string)LookupLiteral(45708));
                        drnew[(string)LookupLiteral(304)] = drrel[(string)LookupLiteral(304)];
                    }
                    else
                    {
                        drnew[(string)LookupLiteral(290)] = drrel[key_col];
                        drnew[(string)LookupLiteral(304)] = drrel[(string)LookupLiteral(304)];
                    }
                    // DateTime values are stored as formatted text and any other value is copied
                    // as is, so DBNull stays DBNull. The old side below is handled the same way.
                    if (drrel[j].GetType() == typeof(DateTime))
                    {
                        drnew[(string)LookupLiteral(165472)] = Convert.ToDateTime(drrel[j]).ToString((string)LookupLiteral(45708));
                    }
                    else
                    {
                        drnew[(string)LookupLiteral(165472)] = drrel[j];
                    }
                    if (drback[0][j].GetType() == typeof(DateTime))
                    {
                        drnew[(string)LookupLiteral(165496)] = Convert.ToDateTime(drback[0][j]).ToString((string)LookupLiteral(45708));
                    }
                    else
                    {
                        drnew[(string)LookupLiteral(165496)] = drback[0][j];
                    }
                    // The update statement is given the old-side value read back from drnew, after
                    // formatting, together with the forward row and the column. It is queued
                    // before the difference row is added to the table.
                    EnterpriceCheck.UIBackStatus.listSql_Fk.Add(Get_UpdSql(tab_id, col, drnew[(string)LookupLiteral(165496)].ToString(), drrel, key_col, pc));
                    dsfkdif.Tables[0].Rows.Add(drnew);
                }
            }
            // The same dsfkdif passed in is returned, holding the merged feedback rows plus one
            // row for each differing column.
            return dsfkdif;
        }
        #endregion
    }
}
