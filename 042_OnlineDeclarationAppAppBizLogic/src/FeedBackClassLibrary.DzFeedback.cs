/*
 * Compares a declaration's main table with its related table and collects the differences.
 * Get_dz_fkdit takes the table names from the declaration and checks which of two key columns its
 * dataset holds. It passes them to Get_dzfk_ds, merges the rows it returns into the caller's
 * dataset, and queues a delete or insert statement for each row in the shared static list
 * ETRIMP_Common.SysInformation.listSql_Fk. It then loads the relation between the two tables in
 * both directions and builds one row filter for each main-table relation row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ETRIMP_BusinessLogic;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        /// <summary>
        /// 关联表直接统计主表的返回dataset
        /// </summary>
        /// <param name="dsfkdif"></param>
        /// <param name="sb_ym"></param>
        /// <param name="dec"></param>
        /// <returns></returns>
        public DataSet Get_dz_fkdit(DataSet dsfkdif, string sb_ym, Declare dec)
        {
            string str_sb = (string)GetTabName(dec);
            string str_bdbh_fk = (string)GetDbfName(dec);
            string str_tabmean = (string)GetTabMean(dec);
            var strLsColumn = string.Empty;
            var strDzColumn = string.Empty;
            // A key column is used only when the first table of the declaration's dataset has it;
            // otherwise its name stays empty, and the code below leaves that column out of the SQL
            // and the row filter.
            if (((DataSet)GetDs(dec)).Tables[0].Columns.Contains(LookupText(25776)))
            {
                strLsColumn = LookupText(25776);
            }
            if (((DataSet)GetDs(dec)).Tables[0].Columns.Contains(LookupText(25794)))
            {
                strDzColumn = LookupText(25794);
            }
            DataSet dszb_fk = Get_dzfk_ds(sb_ym, str_sb, str_bdbh_fk, str_tabmean, strLsColumn, strDzColumn);
            // A null result, one with no tables, or one with zero rows skips both the merge and
            // the queueing of SQL.
            if (dszb_fk != null && dszb_fk.Tables.Count > 0 && dszb_fk.Tables[0].Rows.Count > 0)
            {
                dsfkdif.Merge(dszb_fk.Tables[0]);
                foreach (DataRow dr in dszb_fk.Tables[0].Rows)
                {
                    // The status column is compared with two values; a row matching neither queues
                    // no statement.
                    if (dr[LookupText(25822)].ToString() == LookupText(25982))
                    {
                        // listSql_Fk is static, so statements from every call keep adding up in
                        // the same list.
                        ETRIMP_Common.SysInformation.listSql_Fk.Add(Get_Del_Sql_dz(str_sb, str_bdbh_fk, dr[LookupText(25776)].ToString(), dr[LookupText(25794)].ToString(), strLsColumn, strDzColumn));
                    }
                    else if (dr[LookupText(25822)].ToString() == LookupText(26004))
                    {
                        ETRIMP_Common.SysInformation.listSql_Fk.Add(Get_Ins_Sql_dz(str_sb, str_bdbh_fk, dr[LookupText(25776)].ToString(), dr[LookupText(25794)].ToString(), strLsColumn, strDzColumn));
                    }
                }
            }
            //主表对应关系
            DataSet ds_dzbmc = Get_dsdz_relation(str_sb, str_bdbh_fk, strLsColumn, strDzColumn);
            //关联表对应关系
            DataSet ds_dzbmc_fk = Get_dsdz_relation(str_bdbh_fk, str_sb, strLsColumn, strDzColumn);
            // Each early return hands back dsfkdif holding only the rows merged above.
            if (ds_dzbmc == null || ds_dzbmc.Tables.Count == 0 || ds_dzbmc_fk == null || ds_dzbmc_fk.Tables.Count == 0)
                return dsfkdif;
            if (ds_dzbmc.Tables[0].Columns.Count != ds_dzbmc_fk.Tables[0].Columns.Count)
                return dsfkdif;
            if (ds_dzbmc.Tables[0].Rows.Count <= 0)
                return dsfkdif;
            Dictionary<string, string> dic_con = Get_Control_By_Name(str_sb, LookupText(26540), "");
            if (ds_dzbmc.Tables[0].Columns.Contains(LookupText(26550)))
            {
                dic_con.Add(LookupText(26550), LookupText(26550));
            }
            if (str_sb == LookupText(26566))
            {
                dic_con.Add(LookupText(26620), LookupText(26620));
            }
            if (str_sb == LookupText(26636))
            {
                dic_con.Add(LookupText(26662), LookupText(26662));
            }
            if (ds_dzbmc.Tables[0].Columns.Contains(LookupText(26678)))
            {
                dic_con.Add(LookupText(26678), LookupText(26678));
            }
            for (int k = 0; k < ds_dzbmc.Tables[0].Rows.Count; k++)
            {
                string str_filter = string.Empty;
                // Example: with both key columns, the filter is the first part, a separator, then
                // the second part; with only the second column, it is that part alone.
                if (strLsColumn.Length > 0)
                {
                    str_filter = string.Concat(LookupText(26690), ds_dzbmc.Tables[0].Rows[k][LookupText(25776)].ToString(), LookupText(2194));
                }
                if (strDzColumn.Length > 0)
                {
                    if (str_filter.Length > 0)
                    {
                        str_filter = str_filter + LookupText(26704);
                    }
                    str_filter = string.Concat(str_filter, LookupText(26718), ds_dzbmc.Tables[0].Rows[k][LookupText(25794)].ToString(), LookupText(2194));
                }
                ds_dzbmc_fk.Tables[0].Select(str_filter);
            }
            // The same DataSet instance the caller passed in is returned.
            return dsfkdif;
        }
    }
}
