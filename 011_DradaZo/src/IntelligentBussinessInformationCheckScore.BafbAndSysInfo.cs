/*
 * Runs hand-built Oracle-style SQL (sysdate, nvl, to_char) for the scoring data. It inserts
 * tb_bafb and tb_sys_inf rows, rewrites control values in ct_cpfkym and tb_kz, reads control
 * windows and sums columns, all through dataOperate. wzhqy_check chains Sel_TabCount, Getsys_kz
 * and StrToBool to set the swj_upd flag from the swj_check time window. The AddLink overloads turn
 * a DataTable schema into a comma-separated column list. Caller-supplied text values pass through
 * EscapeSqlValue before being placed inside quoted literals.
 */
using EvmeBex;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace DradaZo
{
    /// <summary>
    /// 智能商事信息-教学演示打分
    /// </summary>
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>
        /// Inserts one row with a fresh GUID, the period sb_ym, the sjfpl amount and the database's
        /// current time, then returns DoCUDByRecord's result converted to int.
        /// </summary>
        public int Ins_bafb(decimal sjfpl, string sb_ym, string type = "")
        {
            string sql = null;
            sql = "insert into tb_bafb(guid, sbym, sjfpl, sbsj) values('";
            sql += Guid.NewGuid() + "','" + EscapeSqlValue(sb_ym) + "','";
            sql += sjfpl + "',sysdate)";
            if (type.Equals("yhqt"))
            {
                sql = "" + sql;
            }
            return Convert.ToInt32(dataOperate.DoCUDByRecord(sql));
        }

        /// <summary>
        /// Copies the named column of the first row into colValue; colValue keeps its incoming
        /// value when there is no table, no row or no such column, and a DBNull cell becomes an
        /// empty string.
        /// </summary>
        public void GetRdxxValue(string colName, ref string colValue)
        {
            DataSet ds = Sel_DataSet("A_2", "T");
            try
            {
                if (ds != null && ds.Tables.Count != 0)
                {
                    if (ds.Tables[0].Rows.Count != 0 && ds.Tables[0].Columns.Contains(colName))
                    {
                        colValue = ds.Tables[0].Rows[0][colName].ToString();
                    }
                }
            }
            finally
            {
                // Disposal sits in finally so the DataSet is released even when reading the cell
                // throws.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// Always inserts a new row rather than changing an existing one; shxy_no is stored in the
        /// shxgys_no column.
        /// </summary>
        public void Upd_sysInf(string cpcode, string nsrdj_no, string shxy_no)
        {
            string sql = null;
            sql = "insert into tb_sys_inf(cpcode,nsrdj_no,shxgys_no,sbsj) values(";
            sql += "'" + EscapeSqlValue(cpcode) + "','" + EscapeSqlValue(nsrdj_no) + "'";
            sql += ",'" + EscapeSqlValue(shxy_no) + "',sysdate)";
            dataOperate.DoCUDByRecord(sql);
        }

        /// <summary>
        /// 获取指标总和
        /// </summary>
        /// <param name="tabName">表名</param>
        /// <param name="colName">字段</param>
        /// <param name="args">条件</param>
        /// <returns></returns>
        public string Sel_col_min(string tabName, string colName, string args = "")
        {
            string sql = null;
            // nvl turns a null sum into 0, so a table with no matching rows returns "0" rather
            // than an empty value.
            sql = "select nvl(sum(" + colName + "),0) as sum from " + tabName;

            // args is used verbatim as the whole WHERE condition; the empty default sums over the
            // entire table.
            if (args.Length > 0)
            {
                sql += " where " + args;
            }
            return dataOperate.DoExecuteScaleByRecord(sql).ToString();
        }

        /// <summary>
        /// 修改法控类型
        /// </summary>
        /// <param name="fklx"></param>
        /// <param name="fkym"></param>
        public void Set_fklx_fkym(string fklx, string fkym)
        {
            string sql = null;
            // With no WHERE clause, every row of ct_cpfkym receives the same fklx and fkym.
            sql = "update ct_cpfkym set fklx = '" + EscapeSqlValue(fklx) + "',fkym = '" + EscapeSqlValue(fkym) + "'";
            dataOperate.DoCUDByRecord(sql);
        }

        /// <summary>
        /// 更新社会信用_没地方有_辅助控制
        /// </summary>
        /// <param name="shxy_no"></param>
        public void Fk_UpdateShxy_No(string shxy_no)
        {
            // Applies to every tb_kz row: each is flagged 'Y' and has end_date overwritten with
            // shxy_no.
            string sql = "update tb_kz set flag = 'Y',end_date = '" + EscapeSqlValue(shxy_no) + "'";

            dataOperate.DoCUDByRecord(sql);
        }

        /// <summary>
        /// 时间窗口限制
        /// </summary>
        /// <returns></returns>
        public bool wzhqy_check()
        {
            // Returns true only when ct_cpfkym holds a row with fkym 'swj_check'; otherwise
            // nothing is updated and false is returned.
            bool isOK = false;
            string kzlx = "swj_check";
            if (Sel_TabCount("ct_cpfkym", "fkym = '" + kzlx + "'") > 0)
            {
                string flag = string.Empty;
                string st_date = string.Empty;
                string end_date = string.Empty;
                Getsys_kz(kzlx, ref flag, ref st_date, ref end_date);
                // When flag is not "Y", && stops before Convert.ToDateTime, so the empty dates
                // Getsys_kz gives for a missing row are never parsed.
                DateTime now = DateTime.Now;
                //是否开启限制且在时间窗口内
                if (StrToBool(flag) && now >= Convert.ToDateTime(st_date) && now <= Convert.ToDateTime(end_date))
                {
                    // Within the enabled window the swj_upd row is flagged 'Y'; when disabled or
                    // outside the window it gets 'N'. isOK is true in both cases.
                    dataOperate.DoCUDByRecord("update tb_kz set flag = 'Y'where kzlx = 'swj_upd'");
                }
                else
                {
                    dataOperate.DoCUDByRecord("update tb_kz set flag = 'N'where kzlx = 'swj_upd'");
                }
                isOK = true;
            }
            return isOK;
        }

        public void Getsys_kz(string kzlx, ref string flag, ref string st_date, ref string end_date)
        {
            string sql = null;
            DataSet ds = null;
            sql = "select flag,st_date,end_date from tb_kz where kzlx = '" + EscapeSqlValue(kzlx) + "'";
            // Both cw_ktlx and cw_date read the same cw_date row.
            if (kzlx.Equals("cw_ktlx"))
            {
                sql = "select flag,st_date,end_date from tb_kz where kzlx = 'cw_date'";
            }
            else if (kzlx.Equals("cw_date"))
            {
                sql = "select flag,st_date,end_date from tb_kz where kzlx = 'cw_date'";
            }
            if (kzlx.Equals("swj_check_pz"))
            {
                DateTime sysdate = DateTime.Now;
                // The window is checked against the application machine's clock, formatted to
                // match the yyyy-mm-dd hh24:mi:ss pattern in to_date.
                string strcon = sysdate.ToString("yyyy-MM-dd HH:mm:ss");
                sql = "select flag,to_char(st_date,'yyyy-mm-dd hh24:mi:ss') as st_date,";
                sql += "to_char(end_date,'yyyy-mm-dd hh24:mi:ss') as end_date from tb_kz where kzlx = '" + kzlx + "'";
                // For swj_check_pz, a row is returned only while the current time lies between
                // st_date and end_date, so an expired or future window looks like a missing row
                // and yields flag "N".
                sql += " and st_date <= to_date('" + strcon + "','yyyy-mm-dd hh24:mi:ss') ";
                sql += "and end_date >= to_date('" + strcon + "','yyyy-mm-dd hh24:mi:ss')";
            }

            ds = Sel_DataSet("ct_cpfkym", sql);
            try
            {
                // If several rows match, only the first is used.
                if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                {
                    flag = ds.Tables[0].Rows[0]["flag"].ToString();
                    st_date = ds.Tables[0].Rows[0]["st_date"].ToString();
                    end_date = ds.Tables[0].Rows[0]["end_date"].ToString();
                }
                else
                {
                    // Defaults used when no row is found: disabled, with empty dates.
                    flag = "N";
                    st_date = "";
                    end_date = "";
                }
            }
            finally
            {
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }

        /// <summary>
        /// 字符串转布尔类型
        /// </summary>
        public bool StrToBool(string str)
        {
            // Only an exact, case-sensitive "Y" is true; "y", "N" and "" give false, and null
            // throws NullReferenceException.
            if (str.Equals("Y")) { return true; }
            return false;
        }

        /// <summary>
        /// Joins column names with commas. It drops names longer than 10 characters and captions
        /// containing PRIM. With usage "", or "LB" past the first column, it also drops names
        /// containing ID and the name DJH. Example: for columns ID, NAME, DJH and AMOUNT, usage
        /// "LB" gives "ID,NAME,AMOUNT" and usage "" gives "NAME,AMOUNT".
        /// </summary>
        public string AddLink(System.Data.DataTable dt, string TabName, string usage = "")
        {
            string retVal = "";
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (dt.Columns[i].ColumnName.Length > 10)
                    continue;
                if (usage.Equals("") || (usage.Equals("LB") && i > 0))
                {
                    if (dt.Columns[i].ColumnName.IndexOf("ID") > -1 ||
                        dt.Columns[i].ColumnName.Equals("DJH"))
                        continue;
                }
                if (dt.Columns[i].Caption.IndexOf("PRIM") >= 0)
                    continue;
                if (retVal != "")
                    retVal = retVal + "," + dt.Columns[i].ColumnName;
                else
                    retVal = dt.Columns[i].ColumnName;
            }

            return retVal;
        }

        /// <summary>
        /// Drops MIDDLETAX_DATAID, auto-increment columns and captions containing PRIM or
        /// USEECONMICSTYPE. There is no length limit, and a trailing space is always appended, so a
        /// table with no kept columns yields " ".
        /// </summary>
        public string AddLink(System.Data.DataTable dt)
        {
            StringBuilder retVal = new StringBuilder();

            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (dt.Columns[i].ColumnName.Equals("MIDDLETAX_DATAID"))
                    continue;
                if (dt.Columns[i].AutoIncrement)
                    continue;
                if (dt.Columns[i].Caption.IndexOf("PRIM") >= 0 ||
                    dt.Columns[i].Caption.IndexOf("USEECONMICSTYPE") != -1)
                    continue;

                if (retVal.Length != 0)
                    retVal.Append("," + dt.Columns[i].ColumnName);
                else
                    retVal.Append(dt.Columns[i].ColumnName);
            }
            retVal.Append(" ");
            return retVal.ToString();
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so the value stays inside a quoted SQL literal, e.g. O'Neil
            // becomes O''Neil; null is returned as null, which string concatenation treats as
            // empty.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
