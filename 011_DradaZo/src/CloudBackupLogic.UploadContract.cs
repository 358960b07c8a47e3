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
        private void uploadConstract(DataTable dt, string strsheetname, ref bool isNormal, bool isGet = false, string RestoreType = "")
        {
            List<string> strScripts = new List<string>();
            string SQL = string.Empty;
            GetConnectionString();

            if (strsheetname == (string)GetStringResource(277384) || strsheetname == (string)GetStringResource(300940))
            {
                dt.Columns[(string)GetStringResource(300962)].ColumnName = (string)GetStringResource(300982);
                dt.Columns.Remove((string)GetStringResource(301000));
                dt.Columns.Add((string)GetStringResource(166798), typeof(string));
                foreach (DataRow row in dt.Rows)
                {
                    row[(string)GetStringResource(166798)] = GetStringResource(301020);
                }
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                SQL = string.Empty;
                DataRow dr = dt.Rows[i];
                dr.AcceptChanges();

                if (OSSParam.RestoreType == (string)GetStringResource(266970))
                {
                    if ((OSSParam.RestoreDataBaseList != null && OSSParam.RestoreDataBaseList[(string)GetStringResource(267008)]) || strsheetname == (string)GetStringResource(275160))
                    {
                        string keyColumn = dt.Columns[0].ToString().Trim();
                        string keyValue = dr[0].ToString().Trim().Replace("'", "''");
                        if (keyColumn != string.Empty && keyValue != string.Empty)
                        {
                            SQL = GetStringResource(123496) + strsheetname + GetStringResource(30636) + keyColumn + GetStringResource(44396) + keyValue + GetStringResource(26024);
                        }
                    }
                }

                if (strsheetname == (string)GetStringResource(259800))
                {
                    string keyText = "";
                    if (dr[(string)GetStringResource(290)] != null)
                    {
                        keyText = keyText + dr[(string)GetStringResource(290)].ToString().Trim();
                    }
                    if (dr[(string)GetStringResource(166590)] != null)
                    {
                        keyText = keyText + dr[(string)GetStringResource(166590)].ToString().Trim();
                    }
                    if (dr[(string)GetStringResource(277218)] != null)
                    {
                        keyText = keyText + dr[(string)GetStringResource(277218)].ToString().Trim();
                    }
                    if (dr[(string)GetStringResource(277232)] != null)
                    {
                        keyText = keyText + dr[(string)GetStringResource(277232)].ToString().Trim();
                    }
                    if (dr[(string)GetStringResource(277254)] != null)
                    {
                        keyText = keyText + dr[(string)GetStringResource(277254)].ToString().Trim();
                    }
                    SQL = GetStringResource(276856) + strsheetname + GetStringResource(277276) + keyText + GetStringResource(26024);
                }

                if (strsheetname.Contains((string)GetStringResource(260814)) || strsheetname.Contains((string)GetStringResource(260826)))
                {
                    SQL = SQL + GetStringResource(123304) + strsheetname + GetStringResource(123332) + BuildDelimitedLine(dt, true) + GetStringResource(123338) + FormatRowValues(dr, true) + GetStringResource(31164);
                }
                else if (strsheetname == (string)GetStringResource(277384))
                {
                    SQL = GetStringResource(277410) + dr[0].ToString().Trim().Replace("'", "''") + GetStringResource(26024);
                    SQL = SQL + GetStringResource(277496) + BuildDelimitedLine(dt, false).ToUpper().Replace((string)GetStringResource(277548), (string)GetStringResource(277566)) + GetStringResource(123338) + FormatRowValues(dr, false) + GetStringResource(31164);
                }
                else
                {
                    if (strsheetname == (string)GetStringResource(261374) && RestoreType.Length == 4)
                    {
                        strScripts.Add(GetStringResource(123496) + strsheetname + GetStringResource(301026) + dr[(string)GetStringResource(30348)].ToString().Trim().Replace("'", "''") + GetStringResource(301064) + dr[(string)GetStringResource(301092)].ToString().Trim().Replace("'", "''") + GetStringResource(26024));
                    }
                    SQL = SQL + GetStringResource(123304) + strsheetname + GetStringResource(123332) + BuildDelimitedLine(dt, false) + GetStringResource(123338) + FormatRowValues(dr, false) + GetStringResource(31164);
                }
                strScripts.Add(SQL);

                if ((strsheetname == (string)GetStringResource(43058) || strsheetname == (string)GetStringResource(148158)) && isGet)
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

            if ((strsheetname == (string)GetStringResource(59606) || strsheetname == (string)GetStringResource(148002)) && !dt.Columns.Contains((string)GetStringResource(125144)))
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

            if ((strsheetname == (string)GetStringResource(50858) || strsheetname == (string)GetStringResource(283582)) && !dt.Columns.Contains((string)GetStringResource(68590)))
            {
                strScripts.Add(GetStringResource(67402) + strsheetname + GetStringResource(283604));
            }

            if ((strsheetname == (string)GetStringResource(166362) || strsheetname == (string)GetStringResource(148422)) && !dt.Columns.Contains((string)GetStringResource(166798)))
            {
                strScripts.Add(GetStringResource(67402) + strsheetname + GetStringResource(283674));
            }

            if ((strsheetname == (string)GetStringResource(45050) || strsheetname == (string)GetStringResource(148136)) && !dt.Columns.Contains((string)GetStringResource(268020)))
            {
                string alterSql = string.Empty;
                alterSql = alterSql + GetStringResource(67402) + strsheetname + GetStringResource(283748);
                alterSql = alterSql + GetStringResource(43384) + strsheetname + GetStringResource(284210);
                alterSql = alterSql + GetStringResource(43384) + strsheetname + GetStringResource(285824);
                strScripts.Add(alterSql);
            }

            if ((strsheetname == (string)GetStringResource(301104) || strsheetname == (string)GetStringResource(301128)) && RestoreType.Length == 4)
            {
                strScripts.Add(GetStringResource(43384) + strsheetname + GetStringResource(301152) + RestoreType + GetStringResource(301178));
            }

            if (strsheetname == (string)GetStringResource(261276))
            {
                strScripts.Add((string)GetStringResource(285928));
            }

            if (strsheetname == (string)GetStringResource(24824))
            {
                strScripts.Add((string)GetStringResource(289466));
            }

            if ((strsheetname == (string)GetStringResource(266418) || strsheetname == (string)GetStringResource(68162) || strsheetname == (string)GetStringResource(135114) || strsheetname == (string)GetStringResource(266370) || strsheetname == (string)GetStringResource(266392)) && !dt.Columns.Contains((string)GetStringResource(300156)))
            {
                strScripts.Add(GetStringResource(67402) + strsheetname + GetStringResource(300176));
            }

            isNormal = dataOperate.ExecuteSqlTran(strScripts.ToArray());
            if (isNormal)
            {
                dt.Clear();
                return;
            }

            string errorSql = (string)GetStringResource(301214);
            foreach (string script in strScripts)
            {
                errorSql = errorSql + script;
            }
            OSSHelp.WriteLog(machineId, errorSql);
        }
        #endregion
    }
}
