/*
 * Builds SQL text for the lookup lists behind foreign-key columns in a yearly or monthly feedback
 * form. Each method takes the table being edited, the table it refers to and period or column
 * hints, and returns a query string. Fk_cl_year and FkWm_cl_year start from a query prefix stored
 * in GlobalSystemParam.DB_VALUE_LIST and append conditions, and some tables get the whole text
 * replaced. FkDZ_cl_year picks from fixed queries and ends with a generic one. The class members
 * FaSdHecSpK, WithDcyXdm and col_sb_ym switch between branches. Named parameters such as @dw_nb_bm
 * and @thsj_nd stay in the text, and the caller must bind them when it runs the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvmeBex;

using Entities;
using System.Data.SqlClient;
using ETRIMP_Common;

using ElraDor.Helper;
using ElraDor;
using System.Windows;
using ETRIMP_ControlLibrary;
using System.Text.RegularExpressions;
using System.Linq.Expressions;

namespace ZaltaVik.ViewModel
{
    public partial class WinYZQFKViewModel : ObservableObject
    {
		/// <summary>
		/// Returns the period-filtered lookup query for tabName's foreign key into fkTabName. sb_ym
		/// is a period code: six characters take the exact-or-year branch, and any other length
		/// takes the prefix-match or area branch.
		/// </summary>
		public string Fk_cl_year(string tabName, string fkTabName, string sb_ym, string col_sb_ym, bool m_single)
        {
            string sql = string.Empty;
            // The two hymc tables read the prefix stored under a different DB_VALUE_LIST key than
            // every other table. The WHERE clauses added after each prefix are the same in both
            // cases.
            if (tabName == "hymc_mdt" || tabName == "hymc_mdt_fj")
            {
                sql = ETRIMP_Common.GlobalSystemParam.DB_VALUE_LIST["年_hymc_mdt_fj"];
                if (sb_ym.Length == 6)
                {
                    // A six-character sb_ym matches either the full period or its first four
                    // characters, which the database takes with substring(...,1,4). For example,
                    // col_sb_ym "tjyf" and sb_ym "202403" accept bb_ritem_cond "tjyf=202403" or
                    // "tjyf=2024".
                    sql = sql + " bb_ritem_tabname = '" + tabName + "' and (bb_ritem_cond ='" + col_sb_ym + "=" + sb_ym + "' or bb_ritem_cond ='" + col_sb_ym + "=' || substring('" + sb_ym + "',1,4)) and bb_ritem_dm_tabname = '" + fkTabName + "'";
                }
                else
                {
                    // For any other sb_ym length, the period value is ignored and every condition
                    // that starts with "col_sb_ym=" matches.
                    sql = sql + " bb_ritem_tabname = '" + tabName + "' and bb_ritem_cond like '" + col_sb_ym + "=%' and bb_ritem_dm_tabname = '" + fkTabName + "'";
                }
            }
            else
            {
                sql = ETRIMP_Common.GlobalSystemParam.DB_VALUE_LIST["年_hymc_mdt"];
                if (sb_ym.Length == 6)
                {
                    sql = sql + " bb_ritem_tabname = '" + tabName + "' and (bb_ritem_cond ='" + col_sb_ym + "=" + sb_ym + "' or bb_ritem_cond ='" + col_sb_ym + "=' || substring('" + sb_ym + "',1,4)) and bb_ritem_dm_tabname = '" + fkTabName + "'";
                }
                else
                {
                    sql = sql + " bb_ritem_tabname = '" + tabName + "' and bb_ritem_cond like '" + col_sb_ym + "=%' and bb_ritem_dm_tabname = '" + fkTabName + "'";
                }
            }

            // The table name is compared case-insensitively here, unlike the hymc checks above.
            // The whole query is replaced, so the DB_VALUE_LIST prefix built above is discarded.
            if (tabName.ToLower() == "cckp_kbsj_fj")
            {
                if (sb_ym.Length == 6)
                {
                    // The UNION ALL puts a placeholder row in front of the bb_dm_data rows, with
                    // the same literal as both code and name, so the list always has a first
                    // entry. The ORDER BY applies to the whole union, so this row is sorted
                    // together with the real codes.
                    sql = "select '请选择' as  bbdm_bm,'请选择' as bbdm_mc UNION ALL SELECT bbdm_bm,bbdm_mc FROM public.bb_dm_data where bbdm_bz = '";
                    // For this table only the first four characters of sb_ym are compared with
                    // bbdm_bz. For example, "202403" compares with "2024".
                    sql = sql + sb_ym.Substring(0, 4) + "' order by bbdm_bm asc";
                }
                else
                {
                    // When sb_ym is not six characters, it is used as a parent area code, and the
                    // codes of its child areas in bb_area select the bbdm_bz values.
                    sql = "select '请选择' as  bbdm_bm,'请选择' as bbdm_mc UNION ALL SELECT bbdm_bm,bbdm_mc FROM public.bb_dm_data where bbdm_bz in(select bb_area_code from public.bb_area where bb_area_pcode = '";
                    sql = sql + sb_ym + "' ) order by bbdm_bm asc";
                }
            }
            if (tabName.ToLower() == "hzt_ghsdwclgw_data" || tabName.ToLower() == "hzt_futa_data" || tabName.ToLower() == "hzt_zzt_data")
            {
                if (sb_ym.Length == 6)
                {
                    // Unlike the cckp_kbsj_fj branch, the hzt tables compare the full
                    // six-character sb_ym with bbdm_bz.
                    sql = "select '请选择' as  bbdm_bm,'请选择' as bbdm_mc UNION ALL SELECT bbdm_bm,bbdm_mc FROM public.bb_dm_data where bbdm_bz ='";
                    sql = sql + sb_ym + "' order by bbdm_bm asc";
                }
                else
                {
                    sql = "select '请选择' as  bbdm_bm,'请选择' as bbdm_mc UNION ALL SELECT bbdm_bm,bbdm_mc FROM public.bb_dm_data where bbdm_bz in(select bb_area_code from public.bb_area where bb_area_pcode = '";
                    sql = sql + sb_ym + "' ) order by bbdm_bm asc";
                }
            }
            // Callers always get a non-null string. Empty means no query was built.
            if (!String.IsNullOrEmpty(sql))
            {
                return sql;
            }
            return string.Empty;

        }

        /// <summary>
        /// Returns the lookup query for fkTabName without any period filter. It starts from the
        /// "WmFk_" prefixes and adds only the table-name conditions.
        /// </summary>
        public string FkWm_cl_year(string tabName, string fkTabName, string col_sb_ym)
        {
            string sql = string.Empty;
            if (tabName == "hymc_mdt" || tabName == "hymc_mdt_fj")
            {
                sql = ETRIMP_Common.GlobalSystemParam.DB_VALUE_LIST["WmFk_hymc_mdt_fj"];
                sql = sql + " bb_ritem_tabname = '" + tabName + "' and bb_ritem_dm_tabname = '" + fkTabName + "'";
            }
            else
            {
                sql = ETRIMP_Common.GlobalSystemParam.DB_VALUE_LIST["WmFk_hymc_mdt"];
                sql = sql + " bb_ritem_tabname = '" + tabName + "' and bb_ritem_dm_tabname = '" + fkTabName + "'";
            }
            if (!String.IsNullOrEmpty(sql))
            {
                // The extra rewrites apply only when the class member FaSdHecSpK equals "_D_FJ".
                // In every other mode the prefix-based query is returned unchanged.
                if (FaSdHecSpK == "_D_FJ")
                {
                    // For the two dwxx_dy tables, each recognised fkTabName replaces the whole
                    // query with one that returns tab_key, tab_value and tab_ext_value. Every
                    // replacement is limited to one unit (@dw_nb_bm) and one statistics year
                    // (@thsj_nd) through dwxx_dy_jbqk_fj. An fkTabName not listed keeps the
                    // prefix-based query.
                    if (tabName == "dwxx_dy_jbqk_fj" || tabName == "dwxx_dy_ryfb_fj")
                    {
                        if (fkTabName == "rllxxx_fj")
                        {
                            // tab_ext_value is '/' when rllx_bt is null or empty. Otherwise it is
                            // the name looked up in bb_dm_data, and the LEFT JOIN keeps rows whose
                            // code has no name.
                            sql = "SELECT a.rllx_id AS tab_key,a.rllx_id || '   ' || a.rllx_mc AS tab_value,(case when coalesce(a.rllx_bt,'')='' then '/' else c.bbdm_mc end) as tab_ext_value FROM public.hb_rllx a inner join public.rllxxx_fj b on a.rllx_id = b.rllxxx_rllxbm left join public.bb_dm_data c on a.rllx_bt = c.bbdm_bm inner join public.dwxx_dy_jbqk_fj d on b.rllxxx_scdwbm = d.dw_nb_bm where a.rllx_flag='1' and d.dw_nb_bm = @dw_nb_bm and d.dw_tjnd=@thsj_nd ";
                        }
                        if (fkTabName == "rcfjsbxx_fj")
                        {
                            // The display name falls back to rcfjxx_fj's name when the row's own
                            // name is empty. DISTINCT removes the duplicate rows that the join to
                            // every dwxx_dy_ryfb_fj person of the unit would otherwise produce.
                            sql = "SELECT DISTINCT a.rcfjsbxx_rcfjbh AS tab_key,a.rcfjsbxx_rcfjbh || '   ' || case when coalesce(a.rcfjsbxx_rcfjmc,'')='' then c.rcfjxx_rcfjmc else a.rcfjsbxx_rcfjmc end AS tab_value,CASE WHEN b.dwry_bm IS NULL THEN '/' ELSE b.dwry_xm END AS tab_ext_value FROM rcfjsbxx_fj a INNER JOIN rcfjxx_fj c ON a.rcfjsbxx_rcfjbh = c.rcfjxx_rcfjbm INNER JOIN dwxx_dy_jbqk_fj d ON a.rcfjsbxx_scdwbm = d.dw_nb_bm INNER JOIN dwxx_dy_ryfb_fj e ON a.rcfjsbxx_scdwbm = e.dwry_nb_dwbm  LEFT JOIN dwxx_dy_ryfb_fj b ON a.rcfjsbxx_cjrybm = b.dwry_bm WHERE d.dw_nb_bm = @dw_nb_bm AND d.dw_tjnd = @thsj_nd";
                        }
                        if (fkTabName == "cll_hcl_hx_fj")
                        {
                            sql = "SELECT a.cllry_bm AS tab_key,a.cllry_fzr || '   ' || '(' || a.cllry_lxdh || ')' AS tab_value,a.cllry_dwmc AS tab_ext_value FROM cll_hcl_hx_fj a INNER JOIN dwxx_dy_jbqk_fj b ON a.cllry_nb_dwbm = b.dw_nb_bm WHERE b.dw_nb_bm = @dw_nb_bm AND b.dw_tjnd = @thsj_nd";
                        }
                        if (fkTabName == "clfbjgxx_fj")
                        {
                            sql = "SELECT a.fbjg_bm AS tab_key,a.fbjg_skrxm || '   ' || a.fbjg_skrlxfs AS tab_value,a.fbjg_mc AS tab_ext_value FROM clfbjgxx_fj a INNER JOIN dwxx_dy_jbqk_fj b ON a.fbjg_nb_dwbm = b.dw_nb_bm WHERE b.dw_nb_bm = @dw_nb_bm AND b.dw_tjnd = @thsj_nd";
                        }
                        if (fkTabName == "clxxgldwpfxx_fj")
                        {
                            sql = "SELECT a.clxxgl_id AS tab_key,a.clxxgl_id || '   ' || a.clxxgl_pfdwmc || '批复文号（' || a.clxxgl_ydpsh ||'）'  AS tab_value,a.clxxgl_spymsj AS tab_ext_value FROM clxxgldwpfxx_fj a INNER JOIN dwxx_dy_jbqk_fj b ON a.clxxgl_pfnbbm = b.dw_nb_bm WHERE b.dw_nb_bm = @dw_nb_bm AND b.dw_tjnd = @thsj_nd";
                        }
                        if (fkTabName == "xll_hcl_hx_fj")
                        {
                            sql = "SELECT a.zzx_hxbm AS tab_key,a.zzx_fzr || '   ' || '(' || a.zzx_lxdh || ')' AS tab_value,a.zzx_gsmc AS tab_ext_value FROM xll_hcl_hx_fj a INNER JOIN dwxx_dy_jbqk_fj b ON a.zzx_nb_dwbm = b.dw_nb_bm WHERE b.dw_nb_bm = @dw_nb_bm AND b.dw_tjnd = @thsj_nd";
                        }
                        if (fkTabName == "zzgldwpfxx_fj")
                        {
                            sql = "SELECT a.zzgl_id AS tab_key,a.zzgl_id || '   ' || a.zzgl_pfdwmc || '批复文号（' || a.zzgl_ydpsh ||'）'  AS tab_value,a.zzgl_spymsj AS tab_ext_value FROM zzgldwpfxx_fj a INNER JOIN dwxx_dy_jbqk_fj b ON a.zzgl_pfnbbm = b.dw_nb_bm WHERE b.dw_nb_bm = @dw_nb_bm AND b.dw_tjnd = @thsj_nd";
                        }
                    }
                    else if (tabName == "czqk_fj")
                    {
                        // The whole-word pattern finds any of czqk_js_f_hjl, czqk_js_j_hjl or
                        // czqk_js_l_hjl in the prefix query. The rewrite below runs only if at
                        // least one of them appears.
                        MatchCollection matchCollection = Regex.Matches(sql, @"\bczqk_js_(f|j|l)_hjl\b");
                        if (matchCollection != null)
                        {
                            int i = matchCollection.Count;
                            if (i > 0)
                            {
                                List<string> strs = new List<string> { "czqk_js_f_hjl", "czqk_js_j_hjl", "czqk_js_l_hjl" };
                                // The column being edited is taken out of the list, so only the
                                // other two codes are handed to HandleCzqkItemCode. If col_sb_ym
                                // is none of the three, all three are handled.
                                strs.Remove(col_sb_ym);
                                foreach (string item in strs)
                                {
                                    // Each call receives the output of the previous one, so the
                                    // rewrites build on each other in list order.
                                    sql = HandleCzqkItemCode("czqk_fj", item, sql);
                                }
                            }
                        }
                    }
                }
            }
            if (!String.IsNullOrEmpty(sql))
            {
                return sql;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns lookup queries for specific table pairs. The FaSdHecSpK mode decides the branch.
        /// Outside "_D_FJ" mode the final else always gives a query, so the result is never empty
        /// there. In "_D_FJ" mode, any tabName other than cfqk_fj gets an empty string.
        /// </summary>
        public string FkDZ_cl_year(string sb_ym, string tabName, string fkTabName, string col_no, string col_item_no)
        {
            string sql = string.Empty;
            if (FaSdHecSpK == "_D_FJ")
            {
                if (tabName == "cfqk_fj" && fkTabName != "cfqk_fj_page")
                {
                    // The text deliberately ends with an opening quote. The next step either
                    // closes it around WithDcyXdm or turns the comparison into a parameter.
                    sql = "SELECT a.cfqk_id AS tab_key,a.cfqk_id || '. ' || tab.dw_mc || '(' || '表' || a.cfqk_cf_bm || '.' || a.cfqk_pcyjbh || ')' || '存在' || coalesce(a.cfqk_ngyy,'') AS tab_value,'' AS tab_ext_value FROM cfqk_fj a INNER JOIN dwxx_dy_jbqk_fj tab ON a.cfqk_dw_nb_bm = tab.dw_nb_bm WHERE tab.dw_nb_bm = @dw_nb_bm AND tab.dw_tjnd = @thsj_nd AND tab.with_dcy_xdm ='";
                    if (!String.IsNullOrEmpty(WithDcyXdm))
                    {
                        sql = sql + WithDcyXdm + "'";
                    }
                    else
                    {
                        // Removing the trailing quote turns "with_dcy_xdm ='" into "with_dcy_xdm
                        // =" followed by @xdm. The caller must then bind @xdm.
                        sql = sql.TrimEnd('\'') + "@xdm";
                    }

                    sql = sql + " and a.cfqk_zfjg='合格' ";
                    if (tabName == "cfqk_fj" && fkTabName != "cfqk_fj_page")
                    {
                        // sb_ym must have at least two characters. If its last two are "02", rows
                        // are limited by @dateStart, and any other ending uses @dateEnd. For
                        // example, "202402" uses @dateStart and "202412" uses @dateEnd.
                        if (sb_ym.Substring(sb_ym.Length - 2) == "02")
                        {
                            sql = sql + " and cfqk_date <= @dateStart";
                        }
                        else
                        {
                            sql = sql + " and cfqk_date <= @dateEnd";
                        }
                    }

                    return sql;
                }
                else if (tabName == "cfqk_fj" && fkTabName == "cfqk_fj_page")
                {
                    // This is the same query as the branch above, without the date limit, for the
                    // "cfqk_fj_page" target.
                    sql = "SELECT a.cfqk_id AS tab_key,a.cfqk_id || '. ' || tab.dw_mc || '(' || '表' || a.cfqk_cf_bm || '.' || a.cfqk_pcyjbh || ')' || '存在' || coalesce(a.cfqk_ngyy,'') AS tab_value,'' AS tab_ext_value FROM cfqk_fj a INNER JOIN dwxx_dy_jbqk_fj tab ON a.cfqk_dw_nb_bm = tab.dw_nb_bm WHERE tab.dw_nb_bm = @dw_nb_bm AND tab.dw_tjnd = @thsj_nd AND tab.with_dcy_xdm ='";
                    if (!String.IsNullOrEmpty(WithDcyXdm))
                    {
                        sql = sql + WithDcyXdm + "'";
                    }
                    else
                    {
                        sql = sql.TrimEnd('\'') + "@xdm";
                    }
                    sql = sql + " and a.cfqk_zfjg='合格' ";
                    return sql;
                }
            }
            else
            {
                if (tabName == "bajl_fj")
                {
                    if (fkTabName == "dwxx_dy_jbqk_fj")
                    {
                        // Units are joined through bajl_fj to the hzt_zzt_data and hzt_jbdcqk_data
                        // rows of the same year and month. @with_dcy_b is compared with zzt_tjyf,
                        // while a.with_dcy_b must be one of five fixed codes. Any other fkTabName
                        // for bajl_fj falls through to the checks below.
                        sql = "SELECT distinct a.dw_nb_bm AS tab_key,a.dw_nb_bm || '.' || a.dw_mc AS tab_value,'' AS tab_ext_value FROM dwxx_dy_jbqk_fj a INNER JOIN bajl_fj b ON a.dw_nb_bm = b.bajl_apgs_bm inner join hzt_zzt_data c on b.bajl_gs_bm = c.zzt_dw_shxydm INNER JOIN hzt_jbdcqk_data d ON c.zzt_dw_shxydm = d.jcqk_dw_shxydm AND d.jbqk_tjnd = c.zzt_tjnd and d.jbqk_tjyf = c.zzt_tjyf WHERE a.dw_tjnd = @thsj_nd and (a.with_dcy_b = '00' or a.with_dcy_b = '01' or a.with_dcy_b = '02' or a.with_dcy_b = '09' or a.with_dcy_b = '99') and a.dw_nb_bm = @dw_nb_bm AND c.zzt_tjnd = @thsj_nd AND c.zzt_tjyf = @with_dcy_b";
                        return sql;
                    }
                }
                if (tabName == "dlzssbqk_fj")
                {
                    if (fkTabName == "slgc_sb_jbxx_fj")
                    {
                        // The three cases differ in the gc_sblb_bm value ('1', '2' or '3'). Only
                        // the first one also returns gc_bm as tab_ext_value. An unlisted
                        // col_item_no falls through and ends in the generic query.
                        switch (col_item_no)
                        {
                            case "dlzssbqk_dlwssb_wslxgl_gdbm":
                                sql = "SELECT a.gc_bm AS tab_key,a.gc_bm || '   ' || a.gc_mc AS tab_value,a.gc_bm AS tab_ext_value FROM slgc_sb_jbxx_fj a ";
                                sql = sql + " inner join dlzssbqk_fj b on a.gc_nb_dwbm = b.dlzssbqk_dw_nb_bm ";
                                // The state value comes from GlobalSystemParam.STR_DCY_STATE.
                                // Because this is a LEFT JOIN, a project without a matching row
                                // for the year is still listed.
                                sql = sql + " left join public.slgc_dw_tjdc_data c on a.gc_bm = c.gc_code and c.sj_tjsj = @thsj_nd and c.gc_tjdc_state = '" + ETRIMP_Common.GlobalSystemParam.STR_DCY_STATE + "'";
                                sql = sql + " WHERE a.gc_nb_dwbm = @dw_nb_bm and a.gc_sblb_bm='1' ";
                                // This excludes any project with a state '90' record whose year is
                                // at or before @thsj_nd and whose submission time is earlier than
                                // @tb_sj_date.
                                sql = sql + " and not exists(select 1 from public.slgc_dw_tjdc_data ff where a.gc_bm = ff.gc_code and ff.sj_tjsj <= @thsj_nd and ff.gc_tjdc_state = '90' and ff.sj_tj_sbsj < @tb_sj_date)";
                                return sql;
                            case "dlzssbqk_dlwssb_lnwsclss_sclxbm":
                                sql = "SELECT a.gc_bm AS tab_key,a.gc_bm || '   ' || a.gc_mc AS tab_value,'' AS tab_ext_value FROM slgc_sb_jbxx_fj a ";
                                sql = sql + " inner join dlzssbqk_fj b on a.gc_nb_dwbm = b.dlzssbqk_dw_nb_bm ";
                                sql = sql + " left join public.slgc_dw_tjdc_data c on a.gc_bm = c.gc_code and c.sj_tjsj = @thsj_nd and c.gc_tjdc_state = '" + ETRIMP_Common.GlobalSystemParam.STR_DCY_STATE + "'";
                                sql = sql + " WHERE a.gc_nb_dwbm = @dw_nb_bm and a.gc_sblb_bm='2' ";
                                sql = sql + " and not exists(select 1 from public.slgc_dw_tjdc_data ff where a.gc_bm = ff.gc_code and ff.sj_tjsj <= @thsj_nd and ff.gc_tjdc_state = '90' and ff.sj_tj_sbsj < @tb_sj_date)";
                                return sql;
                            case "dlzssbqk_ss_qyxn_xqbm":
                                sql = "SELECT a.gc_bm AS tab_key,a.gc_bm || '   ' || a.gc_mc  AS tab_value,'' AS tab_ext_value FROM slgc_sb_jbxx_fj a ";
                                sql = sql + " inner join dlzssbqk_fj b on a.gc_nb_dwbm = b.dlzssbqk_dw_nb_bm ";
                                sql = sql + " left join public.slgc_dw_tjdc_data c on a.gc_bm = c.gc_code and c.sj_tjsj = @thsj_nd and c.gc_tjdc_state = '" + ETRIMP_Common.GlobalSystemParam.STR_DCY_STATE + "'";
                                sql = sql + " WHERE a.gc_nb_dwbm = @dw_nb_bm and a.gc_sblb_bm='3' ";
                                sql = sql + " and not exists(select 1 from public.slgc_dw_tjdc_data ff where a.gc_bm = ff.gc_code and ff.sj_tjsj <= @thsj_nd and ff.gc_tjdc_state = '90' and ff.sj_tj_sbsj < @tb_sj_date)";
                                return sql;
                        }

                    }
                }
                if (tabName == "hzt_zzt_data" && fkTabName == "sbgl_sbbl")
                {
                    string cf = string.Empty;
                    // cf ends with "and" so it can sit between the year test and the unit test.
                    // When the class member col_sb_ym is "3", rows are also limited to the month
                    // @with_dcy_b. Otherwise only the year is checked.
                    if (col_sb_ym == "3")
                    {
                        cf = "zzt_tjyf = @with_dcy_b and";
                    }
                    // sbgl_sbbl rows are matched by the two characters of zzt_sbbh that start at
                    // position 12, counted from 1.
                    sql = "SELECT distinct a.sb_id as tab_key,'('||a.sb_id ||')' || a.sb_mc AS tab_value,a.sb_id AS tab_ext_value FROM public.sbgl_sbbl a INNER JOIN public.hzt_zzt_data b ON a.sb_id = substring(b.zzt_sbbh,12,2) WHERE b.zzt_tjnd =@thsj_nd and " + cf + " b.zzt_dw_shxydm=@dw_nb_bm  ";
                    return sql;
                }
                else if (tabName == "sbgl_sbbl" && fkTabName == "dm_xzqh")
                {
                    // The area code is DEFAULT_USEAREACODE without its last two characters, so it
                    // must have at least two. For example, "123456" becomes "1234".
                    sql = @"SELECT dm_id AS tab_key,dm_id ||'-'||dm_dm_mc AS tab_value,dm_xzqhbmzl AS tab_ext_value FROM public.dm_xzqh where dm_id ='" + ETRIMP_Common.GlobalSystemParam.DEFAULT_USEAREACODE.Substring(0, ETRIMP_Common.GlobalSystemParam.DEFAULT_USEAREACODE.Length - 2) + "'";
                    return sql;
                }
                else if (tabName == "sbgl_sbbl" && fkTabName == "xx_dw_info")
                {
                    sql = "SELECT dw_nb_bm AS tab_key,dw_nb_bm ||'.'||dw_mc AS tab_value,dw_mc AS tab_ext_value FROM public.xx_dw_info  where dw_nb_bm ='" + ETRIMP_Common.GlobalSystemParam.DEFAULT_USEBM + "'";
                    return sql;
                }
                else if (tabName == "sbgl_sbbl" && fkTabName == "dm_sbfl")
                {
                    sql = "SELECT sbfl_id AS tab_key,sbfl_mc AS tab_value,sbfl_bm AS tab_ext_value FROM public.dm_sbfl  where sbfl_bm='" + ETRIMP_Common.GlobalSystemParam.DM_SBFL_CONTENT_PUBDYDW + "'";
                    return sql;
                }
                else if (tabName == "sbgl_sbbl" && fkTabName == "dm_thsjlx")
                {
                    sql = "SELECT thsjlx_bm AS tab_key,thsjlx_mc AS tab_value,thsjlx_bm AS tab_ext_value FROM public.dm_thsjlx  where thsjlx_bm='" + ETRIMP_Common.GlobalSystemParam.DM_THSJLX_CONTENT_NDST + "'";
                    return sql;
                }
                else if (tabName == "sbgl_sbbl" && fkTabName == "hzt_zzt_data")
                {
                    // The query takes year, table, period code and unit from GlobalSystemParam
                    // values, so it needs no bound parameters.
                    sql = "SELECT dw_nb_bm AS tab_key,dw_nb_bm || '.' || dw_mc AS tab_value,dw_nb_bm AS tab_ext_value FROM public.hzt_zzt_data  where zzt_tjnd ='" + ETRIMP_Common.GlobalSystemParam.DEFAULT_USEYEAR;
                    sql = sql + "' and zzt_sbbh ='" + ETRIMP_Common.GlobalSystemParam.DM_SBFL_CODE_PUBSB + "' and zzt_bb='" + ETRIMP_Common.GlobalSystemParam.DM_THSJLX_CODE_YEAR + "' and zzt_dw_shxydm='" + ETRIMP_Common.GlobalSystemParam.DEFAULT_USEBM + "'";
                    return sql;
                }
                else if (tabName == "sbgl_sbbl" && fkTabName == "zdwr_sbda_jbxx_fj")
                {
                    // The query is limited to fixed literal values of zdwr_nd and zdwr_dqbm, and
                    // does not use any parameter.
                    sql = "SELECT zdwr_bm AS tab_key,zdwr_bm || '.' || zdwr_mc AS tab_value,zdwr_bm AS tab_ext_value from zdwr_sbda_jbxx_fj where zdwr_nd = 2020 and zdwr_dqbm ='232700'";
                    return sql;
                }
                else if (tabName == "sbgl_sbbl" && fkTabName == "sbgl_sbml")
                {
                    // The sbgl_sbml and sbgl_sbpc lookups return every row without a filter.
                    sql = "SELECT ml_id AS tab_key,ml_bm AS tab_value,ml_id AS tab_ext_value from sbgl_sbml";
                    return sql;
                }
                else if (tabName == "sbgl_sbbl" && fkTabName == "sbgl_sbpc")
                {
                    sql = "SELECT pc_id AS tab_key,pc_mc AS tab_value,pc_id AS tab_ext_value from sbgl_sbpc";
                    return sql;
                }
                else
                {
                    if (tabName == "lpqk_fj" )
                    {
                        // tab_value builds a display sentence from the lpqk_fj fields and the
                        // unit's columns. Each count shows '0' when lpqk_lpwh or lpqk_lpwh_2 is
                        // null or empty. Otherwise the number is formatted with to_char and a
                        // digit-group mask.
                        sql = "SELECT DISTINCT a.lpqk_lpwh AS tab_key,a.lpwh || '、' || tab.dw_mc || '-- ' || '已有 ' || (case when coalesce(a.lpqk_lpwh,'')='' then '0' else to_char(a.lpqk_lpwh, '9,999,999') end) || '座，超排水户标准，共增加处理能力 ' || (case when coalesce(a.lpqk_lpwh_2,'')='' then '0' else to_char(a.lpqk_lpwh_2, '9,999,999') end) || ' ，' || (case when coalesce(a.lpqk_lpwh,'')='' then '0' else tab.sb_sh_lp_gsf end) || '家，涉及城市排水系统服务人口 ' || (case when coalesce(a.lpqk_lpwh,'')='' then '0' else to_char(a.lpqk_lpwh_3, '9,999,999') end) || ' 万人。' AS tab_value,tab.dw_mc AS tab_ext_value FROM lpqk_fj a INNER JOIN dwxx_dy_jbqk_fj tab ON a.lpqk_dw_nb_bm = tab.dw_nb_bm WHERE tab.dw_nb_bm = @dw_nb_bm AND tab.dw_tjnd = @thsj_nd";
                    }
                    else
                    {
                        // For every other table, the query reads from a table named "_newdataname"
                        // followed by tabName. It needs tab_key, tab_value and tab_ext_value
                        // columns there, and leaves out the current unit's own row.
                        sql = "SELECT tab_list_data.tab_key as tab_key , tab_list_data.tab_value as tab_value ,tab_list_data.tab_ext_value as tab_ext_value FROM( ";
                        sql += @"SELECT * FROM _newdataname" + tabName + "" +" b WHERE b.dw_nb_bm != @dw_nb_bm";
                        sql += " ) tab_list_data";
                    }
                }
            }
            // Only the "_D_FJ" branches reach this point with an empty sql. Non-matching tables
            // there get string.Empty.
            if (!String.IsNullOrEmpty(sql))
            {
                return sql;
            }
            return string.Empty;

        }
    }

}
