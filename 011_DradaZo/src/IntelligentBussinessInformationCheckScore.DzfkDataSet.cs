/*
 * Builds SQL text for the declaration tables and their review (fk) tables by joining strings, and
 * runs the read queries through dataOperate. Get_dzfk_ds lists declaration rows next to their
 * review rows for one period. Get_Del_Sql_dz and Get_Ins_Sql_dz only return delete and insert
 * text; whether col_no or col_item_no is non-empty decides how G_annual_no is filtered or filled.
 * Get_Control_By_Name reads indicator rows through Get_Control_ds and makes each row's dm/wd pair
 * complete. It also replaces EnterpriceCheck.UIBackStatus.listCol as a side effect. Get_UpdSql_dz
 * turns one field value into a single UPDATE statement.
 */
using ETRIMP_BusinessLogic;
using EvmeBex;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DradaZo
{
    /// <summary>
    /// 智能审批 - 单位监督检查评分
    /// </summary>
    public partial class IntelligentBussinessInformationCheckScore
    {
        #region 单项选择
        /// <summary>
        /// 获取DS对象
        /// ss_ym：申报表中bllsh的查询条件
        ///  sbTab：表名
        ///  fkTab：复检表名
        ///  tabMean：原申报表及复检表中字段的含义是引用该表的某列还是该表某列的含义。如果是引用则tabMean含义为该表的名称否则为字段本身
        ///  col_no:关联的字段如：task_cl类型要求是变量值，及可能所对应的例子和条件
        ///  col_item_no:关联字段task_var
        ///  
        /// 如sprw_ind 中启用 行业代码要求范围  启用时则  sbTab：sprw_ind   fkTab：dz_sprw_ind  tabMean：sprw_indlibl 关联表都进行关联
        /// </summary>
        public DataSet Get_dzfk_ds(string ss_ym, string sb_tab, string fk_tab, string tabMean, string col_no, string col_item_no)
        {
            // fkVar becomes the special column in the select list; a non-empty col_no takes
            // precedence over col_item_no.
            string fkVar = string.Empty;
            if (col_no.Length > 0)
            {
                fkVar = tabMean;
            }
            else if (col_item_no.Length > 0)
            {
                // fkVar is still empty at this point, so this branch always qualifies tabMean with
                // the fk alias. Example: tabMean sprw_indlibl with an empty col_no gives
                // vs_temp_fk.sprw_indlibl, while a non-empty col_no leaves it as plain
                // sprw_indlibl.
                if (string.IsNullOrEmpty(fkVar))
                {
                    fkVar = "vs_temp_fk." + tabMean;
                }
            }
            // The fragments are joined with no separators, so each one carries its own spaces.
            // ss_ym is inserted without quotes, so it must already be a valid SQL number or
            // literal.
            string[] command ={
                "select  yyjbxx.jgmc as ç ”究机构名称, bllsh.bllsh as ç”³è¯·ç¼–å·,vs_temp_sb.ss_ym as ç ”究年月,vs_temp_sb.XM as ç”³æŠ¥äººå§“å"
                ,",",fkVar," as ä¸“ç”¨å­—æ®µ,vs_temp_fk." , tabMean , " as å¤æ£€äºº"
                ," from " ,sb_tab , " vs_temp_sb"
                ,"  left join bg_bas_xxcj bg on  vs_temp_sb.bllsh=bg.bllsh"
                ,"  left join t_bg_temp_bllsh bllsh on bg.bllsh=bllsh.bllsh"
                ," left join myt_mysfcy_jbxx yyjbxx on yyjbxx.jgbh = vs_temp_sb.yy_id"
                ," left join " , fk_tab , " vs_temp_fk on vs_temp_fk.bllsh=vs_temp_sb.bllsh "
                ," where vs_temp_sb.ss_ym= ", ss_ym
                , "  order by  yyjbxx.jgmc "
            };
            // Sends the joined text to dataOperate.GetDataSet and returns its result as is.
            return dataOperate.GetDataSet(string.Concat(command));
        }
        /// <summary>
        /// 删除语句
        /// no co的complement_cols
        /// item_no c中的variable_cols
        /// col_no:关联的字段如：task_cl类型要求是变量值，及可能所对应的例子和条件
        /// col_item_no:关联字段task_var
        /// </summary>
        public string Get_Del_Sql_dz(string sbTab, string fkTab,   string no,string item_no, string col_no, string col_item_no)
        {
            // When both col_no and col_item_no are empty, no1 stays empty and the statement
            // deletes every row of fkTab, because the only condition is 1=1.
            string no1 = string.Empty;
            if (col_no.Length > 0)
            {
                // no must already be a formatted value list. Example: fkTab dz_t with no 'A1','A2'
                // gives " and dz_t.G_annual_no in ('A1','A2') ". An empty no matches only rows
                // whose G_annual_no is ''.
                no1 = " and "+string.Format(fkTab+".G_annual_no {0}", no.Length > 0 ? " in (" + no + ") " : " =''");
            }
            else if (col_item_no.Length>0)
            {
                if (no.Length>0)
                {
                    // Keeps review rows whose G_annual_no equals the bllsh of an sbTab row whose
                    // item_no column is in the list. The format string has no placeholders, so
                    // braces in sbTab, item_no or no make string.Format throw.
                    no1 = string.Format(" and " + fkTab + ".G_annual_no in ("
                        +"  select sb.bllsh from "+sbTab+" sb" 
                         +"  where  "+ string.Format("sb.{0}",item_no) +" in (" + no + ") " 
                        +")");
                }
                else
                {
                    // With no values in col_item_no mode, rows are matched against G_annual_no =
                    // 0.
                    no1 = " and " + fkTab + ".G_annual_no ="+"0";
                }
              
            }
            // fkTab serves both as the delete target and as the column qualifier inside no1, so it
            // must be a name that SQL accepts in both places.
            return " delete " + fkTab + " where 1=1 " + no1;
        }
        /// <summary>
        /// 插入数据SQL语句：
        /// 插入选中的复检项。
        /// GPhySic_use_check_no 对应的复检表bllsh
        /// GApply_no对应的是申报表20222022L29售卖药品批发企业年度自查表bllsh
        /// no:comple
        ///   item_no:传入的字段对应的例子或者标题字段
        ///  col_no:关联的字段如：task_cl类型要求是变量值，及可能所对应的例子和条件
        ///  col_item_no:关联字段task_var
        /// </summary>
        public string Get_Ins_Sql_dz(string sbTab,string fkTab, string no, string item_no, string col_no, string col_item_no)
        {
            string no1 = string.Empty;
           
            // no1 is placed inside the column list after G_annual_no. Example: fkTab dz_t, col_no
            // set, no c1 gives insert into dz_t (G_annual_no,c1)  values (GPhySic_use_check_no).
            if (col_no.Length>0)
            {
                no1 ="," + no;
            }
           else if (col_item_no.Length>0)
            {
                if (no.Length>0)
                {
                    // In col_item_no mode the appended piece is a subquery in parentheses over
                    // sbTab, or ,'0' when no is empty.
                    no1 = string.Format(",("
                    + "  select sb.bllsh from " + sbTab + " sb"
                     + "  where  " + string.Format("sb.{0}", item_no) + " in (" + no + ") "
                    + ") ");
                }
                else
                {
                    no1 = ",'0'";
                }
               
            }
            // The values list always holds only GPhySic_use_check_no, whatever no1 adds to the
            // column list.
            string[] command = {
                 "insert into " , fkTab , " (G_annual_no" , no1 , ")  values " 
                  , "(GPhySic_use_check_no" , ")"
            };
            return string.Concat(command);
        }
        #endregion

    #region 多项选择
    /// <summary>
    /// 获取DS对象
    /// </summary>
    public DataSet Get_dsdz_relation(string maintab,string relationtab, string col_no, string col_item_no)
        {
            // Only maintab, used as the select list, and relationtab, used as the source table,
            // shape the query; col_no and col_item_no do not affect it.
            string[] command ={
                                "select ",maintab , " from " 
                             , relationtab 
                    };
            return dataOperate.GetDataSet(string.Concat(command));
        }
        #endregion
    /// <summary>
    /// 获取指标转控件
    /// </summary>
    public Dictionary<string, string> Get_Control_By_Name(string tabName,string type="new", string zcbType = "")
        {
            // d maps dm to wd, keyed by dm. When a key repeats, the first row's wd is kept. list
            // collects the wd values of rows whose zb is true.
            Dictionary<string, string> d = new Dictionary<string, string>();
            List<string> list = new List<string>();
            DataSet dsTemp = Get_Control_ds(tabName,type, zcbType);
            if (dsTemp != null && dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsTemp.Tables[0].Rows)
                {
                    // Rows with both dm and wd empty are skipped entirely, including their zb
                    // flag.
                    if (dr["dm"].ToString() != "" || dr["wd"].ToString() != "")
                    {
                        // Each empty side is copied from the other, so from here on both are
                        // non-empty. Example: dm "" and wd X1 become dm X1, wd X1, and X1→X1 is
                        // added to d.
                        if (dr["dm"].ToString() == "" && dr["wd"].ToString() != "")
                        {
                            dr["dm"] = dr["wd"].ToString();
                        }
                        if (dr["wd"].ToString() == "" && dr["dm"].ToString() != "")
                        {
                            dr["wd"] = dr["dm"].ToString();
                        }
                        if (dr["dm"].ToString() != "")
                        {
                            if (d.ContainsKey(dr["dm"].ToString())==false)
                                d.Add(dr["dm"].ToString(), dr["wd"].ToString());
                        }
                        else if(d.ContainsKey(dr["wd"].ToString()) == false)
                            d.Add(dr["wd"].ToString(), dr["wd"].ToString());
                        // The cast expects zb to be a non-null boolean column; a DBNull value
                        // throws InvalidCastException.
                        if((bool)dr["zb"])
                        {
                            list.Add(dr["wd"].ToString());
                        }
                    }
                }
            }
            // The old list is cleared before the reference is replaced, so any other holder of
            // that list also sees it emptied.
            EnterpriceCheck.UIBackStatus.listCol.Clear();
            EnterpriceCheck.UIBackStatus.listCol = list;
            return d;
        }

        /// <summary>
        /// 获取指标转控件使用语句
        /// </summary>
        public DataSet Get_Control_ds(string tabName, string type,string zcbType)
        {
            string[] command ={""};
            // Type "new" reads a per-table source ordered by indexmm and type "old" reads
            // per_var_factors. Any other type keeps command as the single empty fragment.
            if (type == "new")
            {
                // zcbType must not be null, because Equals is called on it. "tabread" replaces the
                // table name outright; otherwise bg_plm_result maps to dz_bg_plm_result, and any
                // other name gets a prefix, so abc becomes vs_report_plmbb_abc.
                if (zcbType .Equals( "tabread"))
                {
                    tabName = "var_control";
                } else if (tabName.Equals("bg_plm_result"))
                {
                    tabName = "dz_bg_plm_result";
                }
                else
                {
                    tabName = string.Concat("vs_report_plmbb_", tabName);
                }
                   
                // zcbType "pks" keeps only rows with type_id '1'; in this branch only the
                // per-table source is ordered.
                if (zcbType.Equals("pks"))
                {//跳转现有体系的复合指标时（PKS）
                    command = new string[] { "select * from ", tabName ," where  type_id='1' order by indexmm" };
                    
                }
                else
                {
                    command = new string[] { "select * from ", tabName, "  order by indexmm" };
                }

               
            }
            else if (type == "old")
            {
                if (zcbType.Equals("pks"))
                    command = new string[] { "select * from per_var_factors   where   type_id='1'" };
                else
                    command = new string[] { "select * from per_var_factors" };
                
            }
            return dataOperate.GetDataSet(string.Concat(command));
        }

        /// <summary>
        /// 不加dz_前缀的指标锁表名
        /// </summary>
        public List<string> GetTabNoControl()
        {
            // A fixed list of three table names that callers use without the dz_ prefix.
            List<string> list = new List<string>();
            list.Add("bg_plm_result");
            list.Add("bg_plm_result_item");
            list.Add("bg_plm_result_base");
            return list;
        }

        
        public string Get_UpdSql_dz(string tabName, DataColumn dc, string fkz, DataRow dr_sb, string col_no, string col_item_no)
        {
            string str1 = "select ";
            string str2 = dc.ColumnName;
            string str3 = fkz;
            // DateTime columns take getdate() for an empty value and a quoted literal otherwise;
            // fkz must not be null here, because Equals is called on it. Every other column type
            // is always quoted, with single quotes doubled, so O'Neil becomes 'O''Neil'.
            if (dc.DataType.Equals(typeof(DateTime)))
            {
                if (fkz.Equals(""))
                {
                    str3 = "getdate()";
                }
                else
                {
                    str3 = "'" + fkz.Replace("'", "''") + "'";
                }
            }
            else
            {
                // A null fkz becomes '' for columns that are not DateTime.
                str3 = "'" + (fkz ?? string.Empty).Replace("'", "''") + "'";
            }
            string str4 = string.Empty;
            if (col_no.Length > 0)
            {
                str4 = str3 + "," + "'" + dr_sb["bllsh"] + "'";
            }
            else if (col_item_no.Length > 0)
            {
                if (str3.Length>0)
                {
                    str4 = string.Format(str3 + ",(select bllsh from {0} where {1} in (" + "'" + dr_sb["bllsh"] + "'" + ")", tabName, col_item_no);
                }
                else
                {
                    str4 = string.Format("," + "'" + dr_sb["bllsh"] + "'");
                }
               
            }
            else
            {
                str4 = str3 + "," + "'" + dr_sb["bllsh"] + "'";
            }
                // The key column depends only on col_no: oper_no when col_no is non-empty, bllsh
                // otherwise, and both are compared with dr_sb["bllsh"]. Example: tabName dz_t,
                // column jg, fkz 5, bllsh B1 and an empty col_no give update dz_t set jg='5' where
                // bllsh='B1'.
                string[] command ={
                    "update ", tabName, " set ", str2, "=", str3
                    , " where " , col_no.Length > 0
                    ? "oper_no='" + dr_sb["bllsh"] + "'" : "bllsh='" + dr_sb["bllsh"] + "'"
                };
            return string.Concat(command);
        }
    }
}
