/*
 * Builds and runs the SQL that fetches main-table rows joined to a relation table, and builds the
 * update text that marks rows as reviewed. Get_ds_relation picks a query shape from the main table
 * name and always selects x.* from the main table, left-joined to the relation table on sb_ym. It
 * then runs the query through dataOperate. Upd_ms_ysbno executes a fixed update at once. The two
 * Get...Control methods return a new dictionary on every call. The two Upd_sh_flag methods only
 * return text, and the caller executes it.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.OleDb;
using EvmeBex;
using CaldaNia;

namespace TalviFen
{
    public partial class BizLogic
    {
        /// <summary>
        /// 根据主表、关联表名称获得关联表的DataTable数据
        /// </summary>
        /// <param name="maintab"></param>
        /// <param name="relationtab"></param>
        /// <returns></returns>
        public DataSet Get_ds_relation(string maintab, string relationtab, string sb_ym, string col_sb_ym, bool fkNew = false)
        {
            // Every branch below either assigns sql or returns early, so sql is never empty when
            // the query runs.
            string sql = string.Empty;
            // Matching on maintab is exact and case-sensitive; any name not listed falls to
            // default, which joins on col_sb_ym instead of sb_ym.
            switch (maintab)
            {
                // Returns every main row not marked deleted, with no month filter and no ordering.
                case "sb_rgxgl_zh":
                case "sb_rgxgl_ga":
                    sql = string.Concat(new string[] {
                        "select x.* from ", maintab,
                        " x left join ", relationtab,
                        " y on x.sb_ym=y.sb_ym where x.del_flag='0'"
                    });
                    break;
                // Same filter as the case above, with rows sorted by month.
                case "sb_rgxgl_exp":
                case "sb_rgxgl_zh_lsgx":
                    sql = string.Concat(new string[] {
                        "select x.* from ", maintab,
                        " x left join ", relationtab,
                        " y on x.sb_ym=y.sb_ym where x.del_flag='0' order by x.sb_ym"
                    });
                    break;
                case "sb_rgxgl_zh_jdjs":
                case "sb_rgxgl_ga_lsgx":
                    // With fkNew the filter is the main row's sh_flag='3', the value written by
                    // Upd_sh_flag_dz. Without it the filter is y.del_flag='0', and main rows with
                    // no matching relation row fail that test, so they are not returned.
                    if (fkNew)
                    {
                        sql = string.Concat(new string[] {
                            "select x.* from ", maintab,
                            " x left join ", relationtab,
                            " y on x.sb_ym=y.sb_ym where x.sh_flag='3'"
                        });
                    }
                    else
                    {
                        sql = string.Concat(new string[] {
                            "select x.* from ", maintab,
                            " x left join ", relationtab,
                            " y on x.sb_ym=y.sb_ym where y.del_flag='0' order by x.sb_ym"
                        });
                    }
                    break;
                // Restricts the result to the single month passed in sb_ym; col_sb_ym is not used
                // here.
                case "sb_rgxgl_ga_jdjs":
                case "sb_rgxgl_exp_lsgx":
                case "sb_rgxgl_exp_zwfzkc":
                case "sb_rgxgl_exp_hbjc":
                case "sb_rgxgl_exp_zgfzkc":
                case "sb_rgxgl_exp_sfjz":
                case "sb_rgxgl_exp_fzfjjgfzr":
                case "sb_rgxgl_exp_fzfjjgzgry":
                    sql = string.Concat(new string[] {
                        "select x.* from ", maintab,
                        " x left join ", relationtab,
                        " y on x.sb_ym=y.sb_ym where x.sb_ym='", EscapeSqlLiteral(sb_ym),
                        "' and x.del_flag='0'"
                    });
                    break;
                // No query is run for these tables and null is returned, so callers must check for
                // a null DataSet.
                case "sb_rgxgl_exp_rdhgxm":
                case "sb_rycl_rmdd":
                case "sb_rycl_mf":
                case "sb_rycl_wcl":
                    return null;
                // No where clause, so deleted rows of both tables are included.
                case "sb_rycl_zklb":
                case "sb_rycl_sj_pas":
                case "sb_rycl_sj_pad":
                case "sb_rycl_sj_pab":
                case "sb_rycl_wmmf":
                case "sb_rycl_wmmf_fff":
                case "sb_rycl_wmmf_flff":
                case "sb_rycl_wmmf_asb":
                case "sb_rycl_wmmf_igr":
                case "sb_rycl_wmmf_old":
                    sql = string.Concat(new string[] {
                        "select x.* from ", maintab,
                        " x left join ", relationtab,
                        " y on x.sb_ym=y.sb_ym"
                    });
                    break;
                // rownum=1 is Oracle's row-limit pseudo-column, so at most one joined row comes
                // back.
                case "sb_rycl_zjf_yjszh":
                case "sb_rycl_jds_sj":
                    sql = string.Concat(new string[] {
                        "select x.* from ", maintab,
                        " x left join ", relationtab,
                        " y on x.sb_ym=y.sb_ym where rownum=1"
                    });
                    break;
                // The first half takes other months of sb_ym's year and the second half takes
                // months of the previous year; for "202403" that is 2024 rows other than 202403
                // plus all 2023 rows. sb_ym must be non-null, hold at least four characters and
                // start with digits, or Substring or int.Parse throws before any query runs.
                case "sb_rycl_sj_bgs":
                case "sb_rycl_sj_cz":
                    sql = string.Concat(new string[] {
                        "select x.* from ", maintab,
                        " x left join ", relationtab,
                        " y on x.sb_ym=y.sb_ym where x.del_flag='0' and x.sb_ym<>'", EscapeSqlLiteral(sb_ym),
                        "' and substr(x.sb_ym,1,4)='", EscapeSqlLiteral(sb_ym.Substring(0, 4)),
                        "' union all select x.* from ", maintab,
                        " x left join ", relationtab,
                        " y on x.sb_ym=y.sb_ym where x.del_flag='0' and x.sb_ym<>'", EscapeSqlLiteral(sb_ym),
                        "' and substr(x.sb_ym,1,4)='", (int.Parse(sb_ym.Substring(0, 4)) - 1).ToString(),
                        "'"
                    });
                    break;
                // Filters only on the relation side's del_flag; the main table's own del_flag is
                // not checked.
                case "sb_rycl_sjjc_lkbs":
                case "sb_rycl_sjjc_sjh":
                    sql = string.Concat(new string[] {
                        "select x.* from ", maintab,
                        " x left join ", relationtab,
                        " y on x.sb_ym=y.sb_ym where y.del_flag='0'"
                    });
                    break;
                // Both the main row and its relation row must be non-deleted.
                case "sb_rycl_sw_rc":
                case "sb_rycl_sw_qrs":
                    sql = string.Concat(new string[] {
                        "select x.* from ", maintab,
                        " x left join ", relationtab,
                        " y on x.sb_ym=y.sb_ym where x.del_flag='0' and y.del_flag='0'"
                    });
                    break;
                // The join column comes from col_sb_ym for both tables, and the sb_ym argument is
                // ignored.
                default:
                    sql = string.Concat(new string[] {
                        "select x.* from ", maintab,
                        " x left join ", relationtab,
                        " y on x.", col_sb_ym,
                        "=y.", col_sb_ym,
                        " where x.del_flag='0'"
                    });
                    break;
            }
            return (DataSet)dataOperate.ExecuteDataSet(sql);
        }

        /// <summary>
        /// Among this year's sb_shouruku rows whose control9 is null, rows are grouped by
        /// mstm_sy_ysbno and ordered by sb_yzpz_xh. Every row after the first in a group gets
        /// control9 set to the year plus mstm_sy_ysbno, and control6 set to empty. For example,
        /// three 2024 rows sharing ysbno A with xh 5, 7 and 9: rows 7 and 9 get "2024A" and row 5
        /// stays null. Filled rows no longer meet the null test, so they drop out on later runs.
        /// </summary>
        public void Upd_ms_ysbno()
        {
            string sqlText = "UPDATE  sb_shouruku set control9=substr(sb_ym,1,4)||mstm_sy_ysbno,control6='' where sb_yzpz_xh in (select sb_yzpz_xh from ( select a.sb_yzpz_xh ,row_number() over (PARTITION by a.mstm_sy_ysbno order by a.sb_yzpz_xh ) r from sb_shouruku a  where substr(a.sb_ym,1,4)=to_char(sysdate,'yyyy') and a.control9 is null) where r>1)";
            dataOperate.ExecuteNonQuery(sqlText);
        }

        /// <summary>
        /// 获得年十百拾ETRIMP_ID控件的配置
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.Dictionary<string, string> GetNsbControl()
        {
            // Each key maps to itself; control15 is absent.
            return new System.Collections.Generic.Dictionary<string, string>()
            {
                {"control1","control1"},{"control2","control2"},{"control3","control3"},{"control4","control4"},
                {"control5","control5"},{"control6","control6"},{"control7","control7"},{"control8","control8"},
                {"control9","control9"},{"control10","control10"},{"control11","control11"},{"control12","control12"},
                {"control13","control13"},{"control14","control14"},{"control16","control16"}
            };
        }
        /// <summary>
        /// 获得通升高中级展示的字段关系
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.Dictionary<string, string> GetTshzSjzControl()
        {
            // Both ys4 and control9 map to control9, so two keys share one target column.
            return new System.Collections.Generic.Dictionary<string, string>()
            {
                {"ys1","control1"},{"ys2","control2"},{"control14","control14"},{"ys4","control9"},
                {"ys5","control5"},{"control6","control6"},{"control7","control7"},{"control8","control8"},
                {"control9","control9"},{"control10","control10"},{"ys11","control11"}

            };
        }
        /// <summary>
        /// 审核页面主表信息非关联子表信息包含反填信息
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="Sb_ym"></param>
        /// <returns></returns>
        public string Upd_sh_flag_dz(string tabName, string sb_ym)
        {
            // Sets sh_flag to '3' on every row of that month in tabName; the returned text must
            // still be executed by the caller.
            return string.Concat(new string[] { "update ",
                                                    tabName,
                                                    " set sh_flag='3' where sb_ym='",
                                                    EscapeSqlLiteral(sb_ym),
                                                    "'"
            });
        }
        /// <summary>
        /// 审核页面主表信息非关联子表信息包含代征主体审核信息
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="Sb_ym"></param>
        /// <returns></returns>
        public string Upd_sh_flag_zgrd(string tabName, string fkName, string sb_ym)
        {
            // The column is formed as fkName plus "_sh_flag", so fkName "fk" updates fk_sh_flag.
            return string.Concat(new string[] { "update ",
                                                tabName,
                                                " set ",
                                                fkName,
                                                "_sh_flag='3' where sb_ym='",
                                                EscapeSqlLiteral(sb_ym),
                                                "'"
            });
        }


    }
}
