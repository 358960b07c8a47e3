/*
 * Runs feedback read-in steps against the database through _bizLogic and builds SQL text for
 * yearly or monthly feedback queries. Zs_dyfk_cl receives its inputs packed in an object array,
 * runs any collected commands, then refreshes the read-in state. Check_tab decides from a query
 * result whether an item may pass, and appends a message to the caller's StringBuilder when it may
 * not. DataTimeColumn_null rewrites marked DateTime cells. Fk_cl_year and FkWm_cl_year assemble
 * query strings from fixed fragments and the table names passed in.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Entities;
using TalviFen;



namespace DalraRex.ViewModel
{
    public partial class ReadInFeedBackViewModel : ObservableObject
    {
        public void Zs_dyfk_cl(object[] obj)
        {
            // The array must hold at least four items, with a bool first and a List<string> of SQL
            // commands fourth; a different type in either slot makes the cast throw.
            bool bo = (bool)obj[0];
            obj[1].ToString();
            obj[2].ToString();

            List<string> cmds = (List<string>)obj[3];

            // Commands run only when the list has any; the two messages and the AddReadInFk and
            // RefreshReadInFk calls below run either way, in that order.
            if (cmds.Count() != 0)
            {
                _bizLogic.ExecSql(cmds.ToArray());

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {

                }), new object[0]);
            }

            _bizLogic.ErrorMessage("[message-1]", "");
            _bizLogic.ErrorMessage("[message-2]", "");
            _bizLogic.AddReadInFk();
            _bizLogic.RefreshReadInFk();
        }

        /// <summary>
        /// 是否可以单证相符
        /// </summary>
        /// <param name="item"></param>
        /// <param name="sb_ym"></param>
        /// <param name="single"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public bool Check_tab(Declare item, ref string sb_ym, bool single, StringBuilder str)
        {
            string sql = string.Empty; string zt = "";

            // zt is passed to the query only when the item's first table has that column;
            // otherwise it stays empty.
            if (item.ds.Tables[0].Columns.Contains("[column-1]")) zt = "[column-1]";

            // Sundry items take their count from GetGoodIdFromHash and pass without any query.
            if (item.baozhuang == BagType.Sundry)
            {
                item.zhengshu = _bizLogic.GetGoodIdFromHash(item.bidui, "");

                return true;
            }

            DataSet ds = _bizLogic.GetDataSetBySql(item.bidui, sql, zt);

            try
            {
                if (ds != null && ds.Tables.Count > 0)
                {
                    // No result row, or a count of zero or less, means there is nothing to check,
                    // so the item passes.
                    if (ds.Tables[0].Rows.Count <= 0) return true;

                    item.zhengshu = Convert.ToInt32(ds.Tables[0].Rows[0]["zhengjianshu"].ToString());

                    if (item.zhengshu <= 0) return true;

                    bool pass = false;

                    // The stricter test applies only when single is set and bidui contains all
                    // four markers. A positive value in the second column fails it, as does a
                    // count above 1 for the first three codes or above 2 for the fourth; e.g. the
                    // fourth code passes with a count of 2 but fails with 3.
                    if (single && item.bidui.Contains("[text-1]") && item.bidui.Contains("[text-2]")
                        && item.bidui.Contains("[text-3]") && item.bidui.Contains("[text-4]"))
                    {
                        pass = true;

                        if (ds.Tables[0].Columns.Contains("[column-2]") && Convert.ToInt32(ds.Tables[0].Rows[0]["[column-2]"].ToString()) > 0) pass = false;

                        if ((item.bidui == "[code-1]" || item.bidui == "[code-2]" || item.bidui == "[code-3]") && item.zhengshu > 1) pass = false;

                        if (item.bidui == "[code-4]" && item.zhengshu > 2) pass = false;

                        if (!pass)
                        {
                            str.Append("[message-3]");

                            return false;
                        }
                    }

                    // flag stays 0 when the column is absent, and only exactly 0 passes; negative
                    // and positive values fail with different messages.
                    int flag = 0;

                    if (ds.Tables[0].Columns.Contains("[column-3]")) flag = Convert.ToInt32(ds.Tables[0].Rows[0]["[column-3]"].ToString());

                    if (flag < 0)
                    {
                        str.Append("[message-4]");

                        return false;
                    }

                    if (flag > 0)
                    {
                        str.Append("[message-5]");

                        return false;
                    }
                }
            }
            finally
            {
                // The DataSet is disposed on every return path, including when Convert.ToInt32
                // throws on non-numeric text.
                if (ds != null)
                    ds.Dispose();
            
            }

            return true;
        }

        /// <summary>
        /// Only non-null DateTime cells whose formatted, quoted text equals the sentinel string are
        /// changed. baoshsj, richangdatetime and the third named column get the current local time,
        /// and every other matching column is set to DBNull.
        /// </summary>
        public void DataTimeColumn_null(DataTable dt)
        {
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        foreach (DataColumn c in dt.Columns)
                        {
                            if ((c.DataType == typeof(DateTime)) && !dr.IsNull(c) && string.Equals("[sentinel]", "[quote]" + Convert.ToDateTime(dr[c].ToString()).ToString("[format]") + "[quote]"))
                            {

                                if (c.ColumnName == "baoshsj")
                                {
                                    dr[c] = DateTime.Now;
                                }
                                else if (c.ColumnName == "richangdatetime")
                                {
                                    dr[c] = DateTime.Now;
                                }
                                else if (c.ColumnName == "[column-4]")
                                {
                                    dr[c] = DateTime.Now;
                                }
                                else
                                    dr[c] = DBNull.Value;
                            }
                        }
                    }
                }
            }
            catch (Exception exmsg)
            {

            }
        }

        public string GetNow()
        {
            // The time comes from the server through _bizLogic rather than the local clock, and is
            // returned in its default ToString form.
            return _bizLogic.GetServerDatetime("[time-arg]").ToString();
        }

        public string Fk_cl_year(string tabName, string fkTabName, string sb_ym, string col_sb_ym, bool m_single)
        {

            string strTemp = string.Empty;

            // The opening fragment depends on the table: three known names each have their own,
            // and every other table shares a fourth.
            if (tabName == "CmtdBargoods")
            {
                strTemp = "select * from (" + tabName + "[sql-0]";
            }
            else if (tabName == "CmtdMaterialsEdge")//边脚料
            {
                strTemp = "select * from (" + tabName + "[sql-1]";
            }
            else if (tabName == "eProductionLaborCost")
            {
                strTemp = "select * from (" + tabName + "[sql-2]";
            }
            else
            {
                strTemp = "select * from (" + tabName + "[sql-3]";
            }

            // Only CmtdBargoods templates are rewritten. A four-character sb_ym uses one clause,
            // and a six-character one uses one of two clauses chosen by m_single. Any other length
            // leaves the template as is, and col_sb_ym and sb_ym are inserted without escaping.
            if (sb_ym.Length == 4 && tabName.Contains("CmtdBargoods"))
            {
                strTemp = strTemp.Replace("[sql-0]", string.Join("", new string[] { "[sql-4]", col_sb_ym, "[sql-5]", sb_ym, "[sql-9]" }));
            }
            else if (sb_ym.Length == 6 && tabName.Contains("CmtdBargoods") && !m_single)
            {
                strTemp = strTemp.Replace("[sql-0]", string.Join("", new string[] { "[sql-6]", col_sb_ym, "[sql-7]", sb_ym, "[sql-9]" }));
            }
            else if (sb_ym.Length == 6 && tabName.Contains("CmtdBargoods") && m_single)
            {
                strTemp = strTemp.Replace("[sql-0]", string.Join("", new string[] { "[sql-6]", col_sb_ym, "[sql-8]", sb_ym, "[sql-9]" }));
            }

            // The result is always the template, then SELECT * FROM, the table name, the fixed
            // BsEnterpriseInfo join, fkTabName and the closing fragment, joined with no
            // separators.
            string[] str = new string[6];
            str[0] = strTemp;
            str[1] = "SELECT * FROM ";
            str[2] = tabName;
            str[3] = " BsEnterpriseInfo B ON B.BargoodsNo = D.BargoodsNo";
            str[4] = fkTabName;
            str[5] = "[sql-0]";

            strTemp = string.Join("", str);

            return strTemp;
        }

        public string FkWm_cl_year(string tabName, string fkTabName, string col_sb_ym)
        {
            string strTemp = string.Empty;

            // For CmtdBargoods and CmtdMaterialsEdge no opening fragment is built, so the result
            // starts directly with SELECT * FROM.
            if (tabName != "CmtdBargoods" && tabName != "CmtdMaterialsEdge")//边脚料
            {
                if (tabName == "eProductionLaborCost")
                {
                    strTemp = string.Join("", new string[] { "select * from (", tabName, "[sql-10]", fkTabName, "[sql-12]" });
                }
                else
                {
                    strTemp = string.Join("", new string[] { "select * from (", tabName, "[sql-11]", fkTabName, "[sql-12]" });
                }
            }

            // The tail is assembled exactly as in Fk_cl_year, from the same six pieces in the same
            // order.
            string[] str = new string[6];
            str[0] = strTemp;
            str[1] = "SELECT * FROM ";
            str[2] = tabName;
            str[3] = " BsEnterpriseInfo B ON B.BargoodsNo = D.BargoodsNo";
            str[4] = fkTabName;
            str[5] = "[sql-0]";

            strTemp = string.Join("",str);

            return strTemp;
        }
    }
}
