/*
 * Turns each row of a DataTable for a named sheet into SQL script text, then runs all the scripts
 * together through dataOperate.ExecuteSqlTran. Script pieces come from GetStringResource and are
 * joined with the sheet name, column names and cell values, and single quotes in cell values are
 * doubled. The sheet name decides which row scripts are built and which once-only scripts are
 * added at the end. OSSParam.RestoreType and the RestoreType argument switch on further scripts.
 * On success the table's rows are cleared; on failure the full script text is logged under
 * machineId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EvmeBex;
using ETRIMP_Common;

namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        #region uploadConstract
        /// <summary>
        /// strScripts is built in order: for each row, an optional extra script, then the row's
        /// main script, then for some sheets a follow-up script; the sheet-level scripts come after
        /// all rows. isNormal is always overwritten by the result of the single execution, so its
        /// incoming value is ignored.
        /// </summary>
        private void uploadConstract(DataTable dt, string strsheetname, ref bool isNormal, bool isGet = false, string RestoreType = "")
        {
            List<string> strScripts = new List<string>();
            string SQL = string.Empty;
            GetConnectionString();

            // For these two sheets the table is reshaped before any row is scripted: one column is
            // renamed, one is removed, and one is added and holds the same constant in every row.
            // The named columns must exist: a missing name makes the rename hit a null column and
            // makes Remove throw. The row loop, BuildDelimitedLine and the later Contains checks
            // all see the reshaped column set.
            if (strsheetname == GetStringResource(277384) || strsheetname == GetStringResource(300940))
            {
                dt.Columns[GetStringResource(300962)].ColumnName = GetStringResource(300982);
                dt.Columns.Remove(GetStringResource(301000));
                dt.Columns.Add(GetStringResource(166798), typeof(string));
                foreach (DataRow row in dt.Rows)
                {
                    row[GetStringResource(166798)] = GetStringResource(301020);
                }
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                SQL = string.Empty;
                DataRow dr = dt.Rows[i];
                // Marks the row Unchanged, including the value just filled in for the reshaped
                // sheets.
                dr.AcceptChanges();

                // This checks OSSParam.RestoreType, not the RestoreType argument. On a match, a
                // prefix script is built when the restore list flag is set or the sheet is the one
                // named here. The prefix is keyed on the first column's name and the first cell's
                // value, and it is skipped if either is blank after trimming.
                if (OSSParam.RestoreType == GetStringResource(266970))
                {
                    if ((OSSParam.RestoreDataBaseList != null && OSSParam.RestoreDataBaseList[GetStringResource(267008)]) || strsheetname == GetStringResource(275160))
                    {
                        string keyColumn = dt.Columns[0].ToString().Trim();
                        string keyValue = dr[0].ToString().Trim().Replace("'", "''");
                        if (keyColumn != string.Empty && keyValue != string.Empty)
                        {
                            SQL = GetStringResource(123496) + strsheetname + GetStringResource(30636) + keyColumn + GetStringResource(44396) + keyValue + GetStringResource(26024);
                        }
                    }
                }

                // For this sheet SQL is replaced, not extended, so any prefix built above is
                // dropped. The key joins the trimmed values of five columns with no separator: "A
                // ", "01", "", "X", "9" give "A01X9". Missing DataRow values are DBNull rather
                // than null, so these checks pass and empty cells add nothing.
                if (strsheetname == GetStringResource(259800))
                {
                    string keyText = "";
                    if (dr[GetStringResource(290)] != null)
                    {
                        keyText = keyText + dr[GetStringResource(290)].ToString().Trim();
                    }
                    if (dr[GetStringResource(166590)] != null)
                    {
                        keyText = keyText + dr[GetStringResource(166590)].ToString().Trim();
                    }
                    if (dr[GetStringResource(277218)] != null)
                    {
                        keyText = keyText + dr[GetStringResource(277218)].ToString().Trim();
                    }
                    if (dr[GetStringResource(277232)] != null)
                    {
                        keyText = keyText + dr[GetStringResource(277232)].ToString().Trim();
                    }
                    if (dr[GetStringResource(277254)] != null)
                    {
                        keyText = keyText + dr[GetStringResource(277254)].ToString().Trim();
                    }
                    SQL = GetStringResource(276856) + strsheetname + GetStringResource(277276) + keyText + GetStringResource(26024);
                }

                // Each row gets exactly one main script. The first and default branches append to
                // SQL and keep any prefix; the branch matched by equality below overwrites it. The
                // bool passed to BuildDelimitedLine and FormatRowValues differs between branches.
                if (strsheetname.Contains(GetStringResource(260814)) || strsheetname.Contains(GetStringResource(260826)))
                {
                    SQL = SQL + GetStringResource(123304) + strsheetname + GetStringResource(123332) + BuildDelimitedLine(dt, true) + GetStringResource(123338) + FormatRowValues(dr, true) + GetStringResource(31164);
                }
                else if (strsheetname == GetStringResource(277384))
                {
                    // This sheet's script begins with a statement keyed on the first cell alone;
                    // its column list is upper-cased and has one fragment replaced.
                    SQL = GetStringResource(277410) + dr[0].ToString().Trim().Replace("'", "''") + GetStringResource(26024);
                    SQL = SQL + GetStringResource(277496) + BuildDelimitedLine(dt, false).ToUpper().Replace(GetStringResource(277548), GetStringResource(277566)) + GetStringResource(123338) + FormatRowValues(dr, false) + GetStringResource(31164);
                }
                else
                {
                    // Only when the RestoreType argument is exactly four characters long. This
                    // script is added to strScripts directly, so it runs before this row's main
                    // script.
                    if (strsheetname == GetStringResource(261374) && RestoreType.Length == 4)
                    {
                        strScripts.Add(GetStringResource(123496) + strsheetname + GetStringResource(301026) + dr[GetStringResource(30348)].ToString().Trim().Replace("'", "''") + GetStringResource(301064) + dr[GetStringResource(301092)].ToString().Trim().Replace("'", "''") + GetStringResource(26024));
                    }
                    SQL = SQL + GetStringResource(123304) + strsheetname + GetStringResource(123332) + BuildDelimitedLine(dt, false) + GetStringResource(123338) + FormatRowValues(dr, false) + GetStringResource(31164);
                }
                strScripts.Add(SQL);

                // With isGet set, five statements keyed on the first column and first cell are
                // joined into one script that runs right after the row's main script.
                if ((strsheetname == GetStringResource(43058) || strsheetname == GetStringResource(148158)) && isGet)
                {
                    string updateSql = string.Empty;
                    updateSql = updateSql + GetStringResource(67402) + strsheetname + GetStringResource(277584) + dt.Columns[0].ToString().Trim() + GetStringResource(146290) + dr[0].ToString().Trim().Replace("'", "''") + GetStringResource(278600);
                    updateSql = updateSql + GetStringResource(43384) + strsheetname + GetStringResource(278610) + dt.Columns[0].ToString().Trim() + GetStringResource(146290) + dr[0].ToString().Trim().Replace("'", "''") + GetStringResource(280386);
                    updateSql = updateSql + GetStringResource(43384) + strsheetname + GetStringResource(280400) + dt.Columns[0].ToString().Trim() + GetStringResource(146290) + dr[0].ToString().Trim().Replace("'", "''") + GetStringResource(278600);
                    updateSql = updateSql + GetStringResource(43384) + strsheetname + GetStringResource(280596) + dt.Columns[0].ToString().Trim() + GetStringResource(146290) + dr[0].ToString().Trim().Replace("'", "''") + GetStringResource(280386);
                    updateSql = updateSql + GetStringResource(43384) + strsheetname + GetStringResource(282370) + dt.Columns[0].ToString().Trim() + GetStringResource(146290) + dr[0].ToString().Trim().Replace("'", "''") + GetStringResource(278600);
                    strScripts.Add(updateSql);
                }
            }

            // From here on each check runs once per call, after all row scripts. Each script is
            // added only when the table lacks the named column, so the check sees the column set
            // after any reshaping, and the script is added even when the table has no rows.
            if ((strsheetname == GetStringResource(59606) || strsheetname == GetStringResource(148002)) && !dt.Columns.Contains(GetStringResource(125144)))
            {
                string alterSql = string.Empty;
                alterSql = alterSql + GetStringResource(67402) + strsheetname + GetStringResource(282566);
                alterSql = alterSql + GetStringResource(282710);
                alterSql = alterSql + GetStringResource(282850);
                alterSql = alterSql + GetStringResource(283120);
                alterSql = alterSql + GetStringResource(283304);
                alterSql = alterSql + GetStringResource(283436);
                strScripts.Add(alterSql);
            }

            if ((strsheetname == GetStringResource(50858) || strsheetname == GetStringResource(283582)) && !dt.Columns.Contains(GetStringResource(68590)))
            {
                strScripts.Add(GetStringResource(67402) + strsheetname + GetStringResource(283604));
            }

            if ((strsheetname == GetStringResource(166362) || strsheetname == GetStringResource(148422)) && !dt.Columns.Contains(GetStringResource(166798)))
            {
                strScripts.Add(GetStringResource(67402) + strsheetname + GetStringResource(283674));
            }

            if ((strsheetname == GetStringResource(45050) || strsheetname == GetStringResource(148136)) && !dt.Columns.Contains(GetStringResource(268020)))
            {
                string alterSql = string.Empty;
                alterSql = alterSql + GetStringResource(67402) + strsheetname + GetStringResource(283748);
                alterSql = alterSql + GetStringResource(43384) + strsheetname + GetStringResource(284210);
                alterSql = alterSql + GetStringResource(43384) + strsheetname + GetStringResource(285824);
                strScripts.Add(alterSql);
            }

            if ((strsheetname == GetStringResource(301104) || strsheetname == GetStringResource(301128)) && RestoreType.Length == 4)
            {
                strScripts.Add(GetStringResource(43384) + strsheetname + GetStringResource(301152) + RestoreType + GetStringResource(301178));
            }

            if (strsheetname == GetStringResource(261276))
            {
                strScripts.Add(GetStringResource(285928));
            }

            if (strsheetname == GetStringResource(24824))
            {
                strScripts.Add(GetStringResource(289466));
            }

            if ((strsheetname == GetStringResource(266418) || strsheetname == GetStringResource(68162) || strsheetname == GetStringResource(135114) || strsheetname == GetStringResource(266370) || strsheetname == GetStringResource(266392)) && !dt.Columns.Contains(GetStringResource(300156)))
            {
                strScripts.Add(GetStringResource(67402) + strsheetname + GetStringResource(300176));
            }

            // Every script is passed in one ExecuteSqlTran call, and the result becomes isNormal.
            // With no rows and no matching sheet, an empty array is still passed.
            isNormal = dataOperate.ExecuteSqlTran(strScripts.ToArray());
            if (isNormal)
            {
                // The caller's table loses its rows but keeps its columns, including any renamed
                // or added above.
                dt.Clear();
                return;
            }

            // On failure the table keeps its rows. The log entry is a resource prefix followed by
            // all scripts joined with no separator.
            string errorSql = GetStringResource(301214);
            foreach (string script in strScripts)
            {
                errorSql = errorSql + script;
            }
            OSSHelp.WriteLog(machineId, errorSql);
        }
        #endregion
    }
}
