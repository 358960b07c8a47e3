/*
 * Builds SQL for matching declaration tables against feedback tables. Get_UpdSql turns one column
 * value of a feedback row into an update on the matching declaration row, choosing the key columns
 * by table name. Get_dzfk_ds lists keys present on both sides of a table pair, and Get_Del_Sql_dz
 * builds the delete for one such key. Literal values are quoted through SqlText and table and
 * column names go in as given. Only Get_dzfk_ds runs a query; the other two return SQL for the
 * caller to execute.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

using DataOper = EvmeBex.DataOperate;
using EvmeBex;

namespace TalviFen
{
    public partial class BizLogic
    {
        /// <summary>
        /// 生成更新语句
        /// </summary>
        public string Get_UpdSql(string tabName, DataColumn dc, string fkz, DataRow dr_sb, string col_sb_ym, bool fkNew = false)
        {
            string colName = dc.ColumnName;

            string strSql = "update " + tabName + " set ";

            // For a DateTime column, a blank value becomes SQL null rather than ''. For any other
            // type, a blank value is written as an empty quoted string. Because Trim is only
            // evaluated for DateTime columns, fkz may be null only for non-date columns; SqlText
            // turns that null into empty text.
            if (dc.DataType == typeof(DateTime) && fkz.Trim() == "")
            {
                //日期字段没有值时置空
                strSql = strSql + colName + " = null";
            }
            else
            {
                strSql = strSql + colName + " = '" + SqlText(fkz) + "' ";
            }

            #region 根据表拼接条件
            // The var _ when form compares tabName with each XmlConfigConstant value at run time.
            // Guards are tested top to bottom, the first true one wins, and stacked labels share
            // one where clause.
            switch (tabName)
            {
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME25:
                    // fkNew drops ref_no from the key, so the row is matched on no and item_no
                    // only.
                    if (fkNew)
                    {
                        strSql = strSql + " where no = '" + SqlText(dr_sb["no"]) + "' and item_no = '" + SqlText(dr_sb["item_no"]) + "'";
                        break;
                    }
                    strSql = strSql + " where no = '" + SqlText(dr_sb["no"]) + "' and ref_no = '" + SqlText(dr_sb["ref_no"]) + "' and item_no = '" + SqlText(dr_sb["item_no"]) + "'";
                    break;
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME26:
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME28:
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME29:
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME30:
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME32:
                    strSql = strSql + " where no = '" + SqlText(dr_sb["no"]) + "'";
                    break;
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME33:
                    strSql = strSql + " where no = '" + SqlText(dr_sb["no"]) + "' and ref_id = '" + SqlText(dr_sb["ref_id"]) + "'";
                    break;
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME34:
                    strSql = strSql + " where entry_id = '" + SqlText(dr_sb["entry_id"]) + "' and sign_id = '" + SqlText(dr_sb["sign_id"]) + "'";
                    break;
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME35:
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME36:
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME37:
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME38:
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME39:
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME37_1:
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME38_1:
                    // The row's create_date is the only key for these tables, formatted with
                    // SYS_ENTRIES_COL_BZ3. Convert.ToDateTime throws on DBNull, so the row must
                    // carry a date.
                    strSql = strSql + " where create_date = '" + Convert.ToDateTime(dr_sb["create_date"]).ToString(XmlConfigConstant.SYS_ENTRIES_COL_BZ3) + "'";
                    break;
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME39_1:
                    strSql = strSql + " where create_date = '" + Convert.ToDateTime(dr_sb["create_date"]).ToString(XmlConfigConstant.SYS_ENTRIES_COL_BZ3) + "' and id = '" + SqlText(dr_sb["id"]) + "'";
                    break;
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME39_2:
                    strSql = strSql + " where no = '" + SqlText(dr_sb["no"]) + "' and fk_tab = '" + SqlText(dr_sb["fk_tab"]) + "' and id = '" + SqlText(dr_sb["id"]) + "'";
                    break;
                case var _ when tabName == XmlConfigConstant.SYS_ENTRIES_COL_NAME27:
                    strSql = strSql + " where no = '" + SqlText(dr_sb["no"]) + "' and fk_tab = '" + SqlText(dr_sb["fk_tab"]) + "' and fk_id = '" + SqlText(dr_sb["fk_id"]) + "'";
                    break;
                default:
                    // The default key is the column named by col_sb_ym plus id. Example: col_sb_ym
                    // ym, row ym 'Q' and id 7 give where ym = 'Q' and id = '7'.
                    strSql = strSql + " where " + col_sb_ym + " = '" + SqlText(dr_sb[col_sb_ym]) + "' and id = '" + SqlText(dr_sb["id"]) + "'";
                    break;
            }
            #endregion

            return strSql;
        }

        private static string SqlText(object value)
        {
            // Null becomes empty text and every single quote is doubled, so a'b becomes a''b
            // inside the quoted literal.
            return (Convert.ToString(value) ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// 获取分批验证数据集
        /// </summary>
        public DataSet Get_dzfk_ds(string ss_ym, string sb_tab, string fk_tab, string tabMean, string col_no, string col_item_no)
        {
            // cols is the select list and cols_str the match expression. With both col_no and
            // col_item_no set, cols is no,item_no and cols_str is no+item_no, so rows match on the
            // combined key. With only col_no, item_no is selected as an empty literal so both
            // halves of the union keep the same columns.
            string cols = string.Empty;
            string cols_str = string.Empty;
            //主单关联字段
            if (col_no.Length > 0)
            {
                cols = "no";
                cols_str = "no";
            }
            //根据明细字段查询
            if (col_item_no.Length > 0)
            {
                if (cols.Length > 0)
                {
                    cols += ",";
                    cols_str += "+";
                }
                cols += "item_no";
                cols_str += "item_no";
            }
            //没有明细单
            else
            {
                if (cols.Length > 0)
                {
                    cols += ",";
                }
                cols += "'' as item_no";
            }

            // union all returns sb_tab keys found in fk_tab rows for month ss_ym, followed by
            // fk_tab keys found in sb_tab rows for that month, all labelled with tab_mean. A key
            // matched both ways therefore appears twice.
            string sql = "select '" + SqlText(tabMean) + "' as tab_mean, " + cols + "\r\nfrom " + sb_tab
                + " where " + cols_str + " in (select " + cols_str + " from " + fk_tab + " where ym = '" + SqlText(ss_ym)
                + "')\r\nunion all\r\nselect '" + SqlText(tabMean) + "' as tab_mean, " + cols + "\r\n  from " + fk_tab
                + " where " + cols_str + " in (select " + cols_str + " from " + sb_tab + " where ym = '" + SqlText(ss_ym)
                + "')";

            return dataOperate.ExecuteDataSet(sql);
        }

        /// <summary>
        /// 获取删除分批语句
        /// </summary>
        /// <param name="sbTab">被验证单</param>
        /// <param name="fkTab">验证单</param>
        /// <param name="no">对应的编码值</param>
        /// <param name="item_no">对应的明细编码值</param>
        /// <param name="col_no">主单关联验证字段</param>
        /// <param name="col_item_no">明细单关联字段</param>
        /// <returns></returns>
        public string Get_Del_Sql_dz(string sbTab, string fkTab, string no, string item_no, string col_no, string col_item_no)
        {
            // col_no and col_item_no only switch the no and item_no conditions on; their own text
            // never reaches the SQL. Example: with both set, no 'A' and item_no '3' give delete
            // from sbTab where no = 'A' and item_no = '3'.
            string str = string.Empty;
            if (col_no.Length > 0)
            {
                str = "no = '" + (no ?? string.Empty).Replace("'", "''") + "'";
            }

            //没有明细不需要明细条件
            if (col_item_no.Length > 0)
            {
                if (str.Length > 0)
                {
                    str += " and ";
                }
                str = str + "item_no = '" + (item_no ?? string.Empty).Replace("'", "''") + "'";
            }
            string sql = "delete from " + sbTab + " where " + str;

            return sql;
        }
    }
}
