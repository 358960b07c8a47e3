/*
 * Builds SQL text at run time from table and column names passed in, and reads check_zb control
 * rows. Values are passed through EscapeSqlValue, while names are put in as given.
 * Get_Control_By_Name calls Get_Control_ds, turns its rows into a map from item_no to tmpl_col and
 * replaces SysInformation.listCol with the tmpl_col of the rows whose mode is true. The Get_*_dz
 * methods return statement text, except Get_dsdz_relation, which runs its query.
 */
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Entities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ETRIMP_InterfaceClassLibraryLogic;

namespace TalviFen
{
    public partial class BizLogic
    {
        #region 取得动态插入数据的sql语句
        /// <summary>
        /// 取得动态插入数据的sql语句
        /// </summary>
        /// <param name="sbTab"></param>
        /// <param name="fkTab"></param>
        /// <param name="no"></param>
        /// <param name="item_no"></param>
        /// <param name="col_no"></param>
        /// <param name="col_item_no"></param>
        /// <returns></returns>
        public string Get_Ins_Sql_dz(string sbTab, string fkTab, string no, string item_no, string col_no, string col_item_no)
        {
            string condition = string.Empty;
            // col_no and col_item_no must not be null, because .Length is read directly. An empty
            // name leaves out its condition.
            if (col_no.Length > 0)
            {
                condition = string.Format(" where {0}='{1}'", col_no, EscapeSqlValue(no));
            }
            if (col_item_no.Length > 0)
            {
                // The item condition is always added with " and", after whatever the col_no step
                // produced.
                condition = condition + string.Format(" and {0}='{1}'", col_item_no, EscapeSqlValue(item_no));
            }

            string[] sql_arr = new string[6];
            sql_arr[0] = "\r\ninsert into ";
            sql_arr[1] = sbTab;
            sql_arr[2] = "(item_no,";
            sql_arr[3] = fkTab;
            sql_arr[4] = ")select distinct '";
            sql_arr[5] = condition;

            // The six pieces are joined in array order without separators, so any spacing must
            // come from the pieces themselves.
            string returnSql = String.Concat(sql_arr);
            return returnSql;
        }
        #endregion

        #region 取得动态关系数据
        /// <summary>
        /// 取得动态关系数据
        /// </summary>
        /// <param name="maintab"></param>
        /// <param name="relationtab"></param>
        /// <param name="col_no"></param>
        /// <param name="col_item_no"></param>
        /// <returns></returns>
        public DataSet Get_dsdz_relation(string maintab, string relationtab, string col_no, string col_item_no)
        {
            string col = string.Empty;
            // A non-empty col_item_no overwrites the col_no-only result. With col_no "a" and
            // col_item_no "b", col becomes " ,a,b "; with only "a", it becomes " ,a".
            if (col_no.Length > 0)
            {
                col = string.Format(" ,{0}", col_no);
            }
            if (col_item_no.Length > 0)
            {
                col = string.Format(" ,{0},{1} ", col_no,col_item_no);
            }
            // The select lists maintab.item_no as fkz, relationtab.item_no and the optional extra
            // columns, and the FROM names maintab.
            string[] sql_arr = new string[8];
            sql_arr[0] = "Select ";
            sql_arr[1] = maintab;
            sql_arr[2] = ".item_no as fkz,";
            sql_arr[3] = relationtab;
            sql_arr[4] = ".item_no ";
            sql_arr[5] = col;
            sql_arr[6] = " From ";
            sql_arr[7] = maintab;

            string mysql = String.Concat(sql_arr);
            return dataOperate.ExecDataSet(mysql);
        }
        #endregion

        #region 取得表格错误警示的项目信息
        /// <summary>
        /// 根据表名取得表格错误警示的项目信息
        /// </summary>
        /// <param name="type">控制类型：new(待生成数据,edit(待修改数据)</param>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public Dictionary<string, string> Get_Control_By_Name(String tabName, String type = "new", string zcbType = "")
        {
            // Keys are unique. When several rows share a key, the first row's tmpl_col is kept.
            Dictionary<string, string> ht_Return = new Dictionary<string, string>();

            List<string> tmpl_col = new List<string>();
            DataSet ds = Get_Control_ds(tabName, type, zcbType);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Rows where both item_no and tmpl_col are empty add nothing, not even to the
                    // mode list.
                    if (dr["item_no"].ToString() == "" && dr["tmpl_col"].ToString() == "")
                        continue;
                    // Each empty field is filled from the other one. This writes into the fetched
                    // DataRow itself, so item_no and tmpl_col both end up holding the same text.
                    if(dr["item_no"].ToString() == "" && dr["tmpl_col"].ToString() != "")
                    {
                        dr["item_no"]=dr["tmpl_col"].ToString();
                    }
                    if (dr["tmpl_col"].ToString() == "" && dr["item_no"].ToString() != "")
                    {
                        dr["tmpl_col"] = dr["item_no"].ToString();
                    }
                    if (dr["item_no"].ToString() != "")
                    {
                        if (!ht_Return.ContainsKey(dr["item_no"].ToString()))
                        {
                            ht_Return.Add(dr["item_no"].ToString(), dr["tmpl_col"].ToString());
                        }
                    }
                    else
                    {
                        if (!ht_Return.ContainsKey(dr["tmpl_col"].ToString()))
                        {
                            ht_Return.Add(dr["tmpl_col"].ToString(), dr["tmpl_col"].ToString());

                        }
                    }
                    // mode is cast directly to bool, so it must hold a non-null boolean. Rows
                    // marked true add their tmpl_col to the list, and duplicates are kept.
                    if ((bool)dr["mode"])
                    {
                        tmpl_col.Add(dr["tmpl_col"].ToString());
                    }
                }
            }
            // The old list object is emptied before being replaced, so any code still holding that
            // object sees it empty.
            SysInformation.listCol.Clear();
            SysInformation.listCol = tmpl_col;
            return ht_Return;
        }
        #endregion

        #region 取得表格错误警示的项目的DS
        /// <summary>
        /// 取得表格错误警示的项目的DS
        /// </summary>
        /// <param name="type">控制类型：new(待生成数据,edit(待修改数据)</param>
        /// <param name="tabName"></param>
        /// <returns></returns>
        public DataSet Get_Control_ds(String tabName, string type, string zcbType)
        {
            string sql = string.Empty;
            // Split(',')[0] equals the whole name only when there is no comma. "A" gives an
            // equality test, while "A,B" gives an IN list.
            if (tabName == tabName.Split(',')[0])
            {
                // When zcbType is NID_GW, every column reference gets the prefix "gwcheck_zb.".
                sql = string.Format("select {0}fld_name,{0}fld_text,{0}item_no,{0}tmpl_col,{0}mode from check_zb where {0}fld_name='{1}'",
                   zcbType == "NID_GW" ? "gwcheck_zb." : "", EscapeSqlValue(tabName));
            }
            else
            {
                string[] tabArr = tabName.Split(',');
                // Each name is escaped on its own and the names are joined with "','". For "A,B"
                // the list becomes ('A','B').
                sql = string.Format("select {0}fld_name,{0}fld_text,{0}item_no,{0}tmpl_col,{0}mode from check_zb where {0}fld_name in ('{1}')",
                  zcbType == "NID_GW" ? "gwcheck_zb." : "", string.Join("','", tabArr.Select(t => EscapeSqlValue(t)).ToArray()));
            }

            // For edit mode only rows with edit2=1 are returned; any other type value adds no
            // filter.
            if (type == "edit")
            {
                sql = sql + " and edit2=1";
            }
            if (zcbType == "NID_GW")
            {
                sql = sql + " and gwcheck_zb.zb_type='NID_GW'";
            }
            return dataOperate.ExecDataSet(sql);
        }
        #endregion

        #region 取得无需数据对比的表格
        /// <summary>
        /// 取得无需数据对比的表格
        /// </summary>
        /// <returns></returns>
        public List<string> GetTabNoControl()
        {
            return new List<String> {"Project_basic_inf","Sb_hj_fj_wj","Sys_User" };
        } 
        #endregion

        #region 取得动态修改sql
        /// <summary>
        /// 取得动态修改sql
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="dc"></param>
        /// <param name="fkz"></param>
        /// <param name="dr_sb"></param>
        /// <param name="col_no"></param>
        /// <param name="col_item_no"></param>
        /// <returns></returns>
        public string Get_UpdSql_dz(string tabName, DataColumn dc, string fkz, DataRow dr_sb, string col_no, string col_item_no)
        {
            string setValue = dc.ColumnName;

            string returnvalue = "Update " + tabName + " Set ";
            // A DateTime column with empty fkz is set to null instead of '', since an empty string
            // is not a date.
            if (dc.DataType == typeof(DateTime) && System.Convert.ToString(fkz) == "")
            {
                returnvalue = returnvalue + setValue + "=null";
            }
            else
            {
                // Otherwise the value is quoted after escaping. For column qty and fkz "5" this
                // gives "Update T Set qty='5'".
                string[] sql_arr = new string[5];
                sql_arr[0] = returnvalue;
                sql_arr[1] = setValue;
                sql_arr[2] = "='";
                sql_arr[3] = EscapeSqlValue(fkz);
                sql_arr[4] = "'";
                returnvalue = String.Concat(sql_arr);
            }

            string condition = string.Empty;
            if (col_no.Length > 0)
            {
                // The key values are read from dr_sb using the same column names, so dr_sb must
                // contain those columns.
                condition = string.Format(" where {0}='{1}'", col_no, EscapeSqlValue(dr_sb[col_no].ToString()));
            }
            if (col_item_no.Length > 0)
            {
                condition = condition + string.Format(" and {0}='{1}'", col_item_no, EscapeSqlValue(dr_sb[col_item_no].ToString()));
            }
            return returnvalue + condition;
        } 
        #endregion

    }
}
