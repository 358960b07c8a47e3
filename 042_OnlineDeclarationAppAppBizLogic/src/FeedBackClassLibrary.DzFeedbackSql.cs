/*
 * Builds Oracle SQL text for reconciling declaration tables with their feedback tables, and runs
 * some of it through dataOperate. Get_dzfk_ds and Get_dsdz_relation read reconciliation rows and
 * stored relation SQL. The Get_*_dz builders return delete, insert and update statements whose
 * where clauses match on an optional number column and an optional item-number column.
 * Get_Control_By_Name loads column mappings through Get_Control_ds, returns them as a dictionary
 * and overwrites the shared SysInformation.listCol as a side effect. Every literal value passes
 * through EscapeSqlLiteral, which doubles single quotes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EvmeBex;
using ETRIMP_Common;
namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        /// <summary>
        /// 获取反馈表数据集
        /// </summary>
        public DataSet Get_dzfk_ds(string ss_ym, string sb_tab, string fk_tab, string tabMean, string col_no, string col_item_no)
        {
            // Optional extra select columns, each with a leading comma. An empty name adds
            // nothing; col_no "a" with col_item_no "" gives ",a".
            string sql_ds = string.Empty;
            if (col_no.Length > 0)
            {
                sql_ds += "," + col_no;
            }
            if (col_item_no.Length > 0)
            {
                sql_ds += "," + col_item_no;
            }
            // Returns tabMean, sb_tab and fk_tab as constant columns, so each row carries them.
            // The month filter compares the first six characters of shr_sj formatted as yyyymmdd
            // with ss_ym, so ss_ym must be a yyyymm string.
            string[] sql_ds_str = { @"select jlsxh,'", EscapeSqlLiteral(tabMean), @"' as tabmean,xxsxh01,'" + EscapeSqlLiteral(sb_tab) + "' as sb_tab,'" + EscapeSqlLiteral(fk_tab) + @"' as fk_tab,zt", sql_ds, @" from yusuan.yrf_etl_dsdz where substr(to_char(shr_sj,'yyyymmdd'),1,6)='", EscapeSqlLiteral(ss_ym), @"' and sb_tab='", EscapeSqlLiteral(sb_tab), @"' order by xxsxh01" };
            return dataOperate.GetDataSet(string.Concat(sql_ds_str));
        }
        /// <summary>
        /// 获取dz表和dz_fk表删除语句
        /// </summary>
        public string Get_Del_Sql_dz(string sbTab, string fkTab, string no, string item_no, string col_no, string col_item_no)
        {
            // The number column is null-safe through nvl with a space default. The item column
            // below uses nvl with a 0 default. When both are set, the two conditions are joined
            // with "and".
            string where = string.Empty;
            if (col_no.Length > 0)
            {
                where = "nvl(" + col_no + ",' ') = '" + EscapeSqlLiteral(no) + "'";
            } 
            if (col_item_no.Length > 0)
            {
                if (where.Length > 0)
                    where += " and ";
                where += "nvl(" + col_item_no + ",0) = '" + EscapeSqlLiteral(item_no) + "'";
            }

            // Only sbTab is targeted. If both column names are empty the condition text is empty,
            // so at least one must be given.
            return @"delete from " + sbTab + @" where " + where;
        }
        /// <summary>
        /// 获取dz表和dz_fk表插入数据
        /// </summary>
        public string Get_Ins_Sql_dz(string sbTab, string fkTab, string no, string item_no, string col_no, string col_item_no)
        {
            string where = string.Empty;
            if (col_no.Length > 0)
            {
                where = "nvl(" + col_no + ",' ') = '" + EscapeSqlLiteral(no) + "'";
            }
            if (col_item_no.Length > 0)
            {
                if (where.Length > 0)
                    where += " and ";
                where += "" + col_item_no + " = '" + EscapeSqlLiteral(item_no) + "'";
            }
            // Copies the matching rows from fkTab into sbTab with select *, which pairs columns by
            // position, so both tables need the same column layout.
            string[] sqllist = { @"insert into ", sbTab, @" select * from ", fkTab, @" where ", where };
            return string.Concat(sqllist);

        }

        /// <summary>
        /// Reads the stored mainsql text for a main/related table pair from yrf_etl_dzfk. Each
        /// non-empty column name narrows the match with a substring LIKE on the same column, so
        /// both names must appear in it.
        /// </summary>
        public DataSet Get_dsdz_relation(string maintab, string relationtab, string col_no, string col_item_no)
        {
            string[] sql_ds_str = { @"select mainsql as sql from yusuan.yrf_etl_dzfk", "  where mainsehe=" + "'" + EscapeSqlLiteral(maintab) + "'" + " and samesehe=" + "'" + EscapeSqlLiteral(relationtab) + "'" };
            if (col_no.Length > 0)
            {
                sql_ds_str[1] += " and same like" + "'%" + EscapeSqlLiteral(col_no) + "%'";
            }
            if (col_item_no.Length > 0)
            {
                sql_ds_str[1] += " and same like" + "'%" + EscapeSqlLiteral(col_item_no) + "%'";
            }
            return dataOperate.GetDataSet(string.Concat(sql_ds_str));
        }
        /// <summary>
        /// 根据表名获取控件类和控件对应的表头名
        /// </summary>
        public Dictionary<string, string> Get_Control_By_Name(string tabName, string type = "new", string zcbType = "")
        {
            // listKey gathers the flagged columns and is published to SysInformation.listCol at
            // the end.
            Dictionary<string, string> dicResult = new Dictionary<string, string>();
            List<string> listKey = new List<string>();
            DataSet dsControl = Get_Control_ds(tabName, type, zcbType);
            if (dsControl != null && dsControl.Tables.Count > 0 && dsControl.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in dsControl.Tables[0].Rows)
                {
                    // Rows with neither name are skipped. A row missing one name gets it copied
                    // from the other, so every kept row ends up with both filled.
                    if (dr["SJLMC"].ToString() == "" && dr["LMC"].ToString() == "")
                    {
                        continue;
                    }
                    if (dr["SJLMC"].ToString() == "" && dr["LMC"].ToString() != "")
                    {
                        dr["SJLMC"] = dr["LMC"].ToString();
                    }
                    if (dr["LMC"].ToString() == "" && dr["SJLMC"].ToString() != "")
                    {
                        dr["LMC"] = dr["SJLMC"].ToString();
                    }

                    if (dr["SJLMC"].ToString() != "")
                    {
                        // When several rows share a key, the first one wins and later ones are
                        // ignored. This also drops duplicates produced by the UNION ALL in
                        // Get_Control_ds.
                        if (!dicResult.ContainsKey(dr["SJLMC"].ToString()))
                        {
                            dicResult.Add(dr["SJLMC"].ToString(), dr["LMC"].ToString());
                        }
                    }
                    else//优先 数据列名
                    {
                        if (!dicResult.ContainsKey(dr["LMC"].ToString()))
                        {
                            dicResult.Add(dr["LMC"].ToString(), dr["LMC"].ToString());
                        }
                    }
                    // Columns whose sfxyqyz value is 是 are collected by their LMC name.
                    if (dr["SFXYQYZ"].ToString() == "是")
                    {
                        listKey.Add(dr["LMC"].ToString());
                    }
                }
            }
            // SysInformation.listCol is replaced on every call, even by an empty list when no rows
            // come back, so it always reflects the latest table requested.
            SysInformation.listCol.Clear();
            SysInformation.listCol = listKey;
            return dicResult;
        }
        public DataSet Get_Control_ds(string tabName, string type, string zcbType)
        {
            string sql = string.Empty;

            // Two declaration table names are mapped to the configuration keys used in the lookup
            // tables.
            if (tabName.Equals("yrf_ssj_yqytb_sb"))
            {
                tabName = "ssj_jk2";
            }
            if (tabName.Equals("yrf_ssj_zczjbdssqbb_sb"))
            {
                tabName = "ssj_jk4";
            }

            // There are three query shapes: modify for the four listed feedback tables, modify for
            // any other table, and the default new path.
            if (type == "modify")
            {
                if (tabName.Equals("yrf_yqyt_yqzcyjhsbb_fk") || tabName.Equals("yrf_yqyt_yqzcztnhbxqbb_fk") || tabName.Equals("yrf_yqyt_zdyqzcztnhbxqsqbb_fk") || tabName.Equals("yrf_yqyt_yqzcztnhbxqsqbb_fk"))
                {
                    // Takes the mapped column name (sjlmc) from the yrf_ssj_cailmb_dzks row joined
                    // on the same lmb. sfxyqyz is 是 only when a TSGXKJ kjlx=1 entry exists for
                    // that column.
                    sql = @"select c.lmc  as sjlmc,b.lmc as lmc,nvl((select '是' from yusuan.yrf_ssj_cailmb_dzks where xtm='TSGXKJ' and kjlx=1 and c.lmc=lmb),'否') as sfxyqyz from yusuan.yrf_ssj_cailmb b join yusuan.yrf_ssj_cailmb_dzks  c on c.xtm='TSGXJK' and b.lmc=c.lmb where b.xtm='TSGXJK' and b.kjlx = 0  and b.biao = '" + EscapeSqlLiteral(tabName) + @"' ";
                }
                else
                {
                    sql = @"select b.lmc  as sjty,b.lmc as lmc,nvl((select '是' from yusuan.yrf_ssj_cailmb_dzks where xtm='TSGXKJ' and kjlx=1 and b.lmc=lmb),'否') as sfxyqyz from yusuan.yrf_ssj_cailmb b where b.xtm='TSGXJK' and b.kjlx = 1 and b.biao = '" + EscapeSqlLiteral(tabName) + @"'  ";
                }
            }
            else
            {
                // The zbfk variant of this table uses its own configuration key.
                if (zcbType.Equals("zbfk") && tabName.Equals("yrf_ssj_zbycfkb_sb"))
                {
                    tabName = "ssj_jk3";
                }
                sql = @"select b.LMC as sjlmc,b.LMC as lmc,nvl((select '是' from yusuan.yrf_ssj_cailmb_dzks where xtm='TSGXKJ' and kjlx=1 and b.lmc=lmb),'否') as sfxyqyz from yusuan.yrf_ssj_cailmb b join yrf_ssj_cailmb_dzks  c on c.kjlx = 0 and b.LMC=c.LMB where b.XTM='TSGXJK' and b.kjlx = 0 and c.XTM='TSGXJK'  and c.biao = '" + EscapeSqlLiteral(tabName) + @"'  ";
                if (zcbType.Equals("zbfk"))
                {
                    // For zbfk, appends the fixed column set configured under 'lancspfk', with
                    // sfxyqyz always 否. UNION ALL keeps duplicate rows.
                    sql += " UNION ALL select b.lmc  as sjty,b.lmc as lmc ,'否' as sfxyqyz from yusuan.yrf_ssj_cailmb b join yusuan.yrf_ssj_cailmb_dzks c on c.kjlx = 1 and b.lmc=c.lmb where b.xtm='TSGXJK' and b.kjlx = 1 and c.xtm='TSGXKJ' and c.biao='lancspfk'";
                }
            }
            return dataOperate.GetDataSet(sql);
        }
        /// <summary>
        /// 获得不需要控件配置的申报表
        /// </summary>
        /// <returns></returns>
        public List<string> GetTabNoControl()
        {
            // Fixed list of three table names.
            List<string> listRequest = new List<string>();
            listRequest.Add("fep_plds");
            listRequest.Add("yrf_zjc_ybzljhzzjksp");
            listRequest.Add("yrf_zjc_ybhlbtzksp");
            return listRequest;
        }
        /// <summary>
        /// 获取反馈表更新sql语句
        /// </summary>
        public string Get_UpdSql_dz(string tabName, DataColumn dc, string fkz, DataRow dr_sb, string col_no, string col_item_no)
        {
            string cur_value = dc.ColumnName;
            string returnStr = "update " + tabName + " set ";
            // A DateTime column with a blank value is set through to_date of an empty literal. Any
            // other value is written as a quoted literal. Every update also sets INS_ZT to 0.
            if (dc.DataType == typeof(DateTime) && fkz.Trim() == "")
            {
                returnStr = returnStr + cur_value + " = to_date('','yyyy-MM-dd'),INS_ZT=0 where ";
            }
            else
            {
                returnStr = string.Concat(returnStr, cur_value, " ='", EscapeSqlLiteral(fkz), "',INS_ZT=0 where ");
            }
            string where_tj = string.Empty;
            if (col_no.Length > 0)
            {
                // Key values come from dr_sb by column name, so dr_sb must contain col_no and
                // col_item_no whenever they are non-empty.
                where_tj = "nvl(" + col_no + ",' ') = '" + EscapeSqlLiteral(dr_sb[col_no]) + "'";
            }
            if (col_item_no.Length > 0)
            {
                if (where_tj.Length > 0)
                    where_tj += " and ";
                where_tj = where_tj + "nvl(" + col_item_no + ",0) = '" + EscapeSqlLiteral(dr_sb[col_item_no]) + "'";
            }
            returnStr += where_tj;
            return returnStr;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string, and doubling quotes turns a'b into
        /// a''b for use inside a single-quoted SQL literal.
        /// </summary>
        private static string EscapeSqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
