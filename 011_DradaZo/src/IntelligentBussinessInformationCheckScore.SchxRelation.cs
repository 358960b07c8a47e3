/*
 * Gets main-table rows joined to their related-table rows for one period, with computed time gaps.
 * It also builds a one-column UPDATE for a single row. The update's WHERE clause depends on the
 * table name, looked up in a static dictionary that is filled on the first call and then reused by
 * every instance. Unknown or null table names fall back to a generic filter on the caller's period
 * column and an sb_no field.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>
        /// Maps twenty looked-up table names to case numbers 0 to 19 for the switch in Get_UpdSql.
        /// It stays null until that method first runs.
        /// </summary>
        private static Dictionary<string, int> tabBasicInfoDic;


        /// <summary>
        /// 获取主表与关联表的数据
        /// </summary>
        /// <param name="maintab">主表名称</param>
        /// <param name="relationtab">主表关联的表格名称</param>
        /// <param name="sb_ym">指标上报日期</param>
        /// <returns></returns>
        public DataSet Get_dsschx_relation(string maintab,string relationtab,string sb_ym)
        {
            // datediff(s, …) gives seconds. CteSCZT_d_1 runs from the main row's zxqkis_qd_time_C
            // to its zxqkis_tj_time_C, d_2 from that to the related row's zxqkis_qd_time_B, and
            // d_3 across the related row's own B times.
            string sql = "select b.*,datediff(s,b.zxqkis_qd_time_C,b.zxqkis_tj_time_C) as CteSCZT_d_1,datediff(s,b.zxqkis_tj_time_C,a.zxqkis_qd_time_B) as CteSCZT_d_2,datediff(s,a.zxqkis_qd_time_B,a.zxqkis_tj_time_B) as CteSCZT_d_3 from "+maintab+" b ";
            // The related rows are cut to F_SB_YM first, with a null sb_ym read as empty and
            // quotes doubled. The WHERE test on a column of a is not true when a is NULL, so main
            // rows without a match drop out.
            sql += "left join (select bb.* from "+relationtab+" bb where bb.F_SB_YM='"+(sb_ym ?? "").Replace("'", "''")+"') a on b.fk = a.fk where 1=1 and datediff(s,b.zxqkis_qd_time_C,a.zxqkis_tj_time_B)>=0";


            return dataOperate.ExecuteDataset(sql);
        }


        /// <summary>
        /// 获取数据更新语句
        /// </summary>
        /// <param name="tabName">表格名称</param>
        /// <param name="dc">新数据列名</param>
        /// <param name="fkz">列的新值</param>
        /// <param name="dr_sb">新数据的行数据</param>
        /// <param name="col_sb_ym">年月度字段名</param>
        /// <param name="fkNew">fkz是否是新关联的</param>
        /// <returns></returns>
        public string Get_UpdSql(string tabName, DataColumn dc, string fkz, DataRow dr_sb, string col_sb_ym,bool fkNew=false)
        {

            string sql = "";

            // Stays 0 until TryGetValue sets it, then is forced to -1 for unknown names.
            int t = 0;

            string colName = dc.ColumnName;

            sql = LookupLiteral(43384) + tabName + LookupLiteral(170742);

            // A DateTime column with a blank fkz takes a separate fragment that carries no value.
            // Any other case writes fkz escaped between fragments.
            if (dc.DataType == Type.GetType("System.DateTime") && fkz.Trim() == "")
                sql = sql + colName + LookupLiteral(170860);
            else
                sql = sql + colName + LookupLiteral(44396) + EscapeSqlLiteral(fkz) + LookupLiteral(170890);

            if (tabBasicInfoDic == null)
            {
                tabBasicInfoDic = new Dictionary<string, int>(20)
                {
                    { LookupLiteral(135514), 0 },
                    { LookupLiteral(135024), 1 },
                    { LookupLiteral(24824), 2 },
                    { LookupLiteral(166190), 3 },
                    { LookupLiteral(24994), 4 },
                    { LookupLiteral(166336), 5 },
                    { LookupLiteral(24912), 6 },
                    { LookupLiteral(26908), 7 },
                    { LookupLiteral(43058), 8 },
                    { LookupLiteral(76180), 9 },
                    { LookupLiteral(76638), 10 },
                    { LookupLiteral(76290), 11 },
                    { LookupLiteral(43136), 12 },
                    { LookupLiteral(43084), 13 },
                    { LookupLiteral(43110), 14 },
                    { LookupLiteral(43180), 15 },
                    { LookupLiteral(59580), 16 },
                    { LookupLiteral(59606), 17 },
                    { LookupLiteral(166362), 18 },
                    { LookupLiteral(59632), 19 }
                };
            }

            // A null tabName is checked first because Dictionary lookups throw on a null key.
            // Names not in the map go to the default branch.
            if (tabName == null || !tabBasicInfoDic.TryGetValue(tabName, out t))
                t = -1;

            switch (t)
            {
                case 0:
                    // When fkNew is true the filter leaves out the extra field condition used in
                    // the else branch, so it matches on two row fields instead of three.
                    if (fkNew)
                        sql = sql + LookupLiteral(59790) + GetRowField(dr_sb, LookupLiteral(290)) + LookupLiteral(166458) + GetRowField(dr_sb, LookupLiteral(135620)) + LookupLiteral(1654);
                    else
                        sql = sql + LookupLiteral(59790) + GetRowField(dr_sb, LookupLiteral(290)) + LookupLiteral(166406) + GetRowField(dr_sb, LookupLiteral(166440)) + LookupLiteral(166458) + GetRowField(dr_sb, LookupLiteral(135620)) + LookupLiteral(1654);
                    break;

                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    sql = sql + LookupLiteral(59790) + GetRowField(dr_sb, LookupLiteral(290)) + LookupLiteral(1654);
                    break;

                case 6:
                    sql = sql + LookupLiteral(59790) + GetRowField(dr_sb, LookupLiteral(290)) + LookupLiteral(135392) + GetRowField(dr_sb, LookupLiteral(166572)) + LookupLiteral(1654);
                    break;

                case 7:
                    sql = sql + LookupLiteral(168206) + GetRowField(dr_sb, LookupLiteral(165530)) + LookupLiteral(165570) + GetRowField(dr_sb, LookupLiteral(165600)) + LookupLiteral(1654);
                    break;

                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                    // The row field is parsed with Convert.ToDateTime and reformatted with the
                    // looked-up pattern. A value that is not a date throws.
                    sql = sql + LookupLiteral(168076) + Convert.ToDateTime(GetRowField(dr_sb, LookupLiteral(123924))).ToString(LookupLiteral(45708)) + LookupLiteral(1654);
                    break;

                case 15:
                    sql = sql + LookupLiteral(168076) + Convert.ToDateTime(GetRowField(dr_sb, LookupLiteral(123924))).ToString(LookupLiteral(45708)) + LookupLiteral(166510) + GetRowField(dr_sb, LookupLiteral(304)) + LookupLiteral(1654);
                    break;

                case 16:
                    sql = sql + LookupLiteral(59790) + GetRowField(dr_sb, LookupLiteral(290)) + LookupLiteral(59810) + GetRowField(dr_sb, LookupLiteral(166590)) + LookupLiteral(166510) + GetRowField(dr_sb, LookupLiteral(304)) + LookupLiteral(1654);
                    break;

                case 17:
                    sql = sql + LookupLiteral(59790) + GetRowField(dr_sb, LookupLiteral(290)) + LookupLiteral(59810) + GetRowField(dr_sb, LookupLiteral(166590));
                    sql = sql + LookupLiteral(166604) + GetRowField(dr_sb, LookupLiteral(125144)) + LookupLiteral(170910) + GetRowField(dr_sb, LookupLiteral(166668));
                    sql = sql + LookupLiteral(170944) + GetRowField(dr_sb, LookupLiteral(166718)) + LookupLiteral(170978) + GetRowField(dr_sb, LookupLiteral(70390)) + LookupLiteral(1654);
                    break;

                case 18:
                    sql = sql + LookupLiteral(59790) + GetRowField(dr_sb, LookupLiteral(290)) + LookupLiteral(166510) + GetRowField(dr_sb, LookupLiteral(304)) + LookupLiteral(166768) + GetRowField(dr_sb, LookupLiteral(166798)) + LookupLiteral(1654);
                    break;

                case 19:
                    sql = sql + LookupLiteral(59790) + GetRowField(dr_sb, LookupLiteral(290)) + LookupLiteral(59810) + GetRowField(dr_sb, LookupLiteral(166590));
                    sql = sql + LookupLiteral(166812) + GetRowField(dr_sb, LookupLiteral(166844)) + LookupLiteral(166860) + GetRowField(dr_sb, LookupLiteral(166890));
                    sql = sql + LookupLiteral(166904) + GetRowField(dr_sb, LookupLiteral(166934)) + LookupLiteral(1654);
                    break;

                default:
                    // col_sb_ym is used both as the filtered column name and as the field read
                    // from dr_sb, so the row must contain that column.
                    sql = sql + LookupLiteral(44404) + col_sb_ym + LookupLiteral(44396) + GetRowField(dr_sb, col_sb_ym) + LookupLiteral(166510) + GetRowField(dr_sb, LookupLiteral(304)) + LookupLiteral(1654);
                    break;
            }

            return sql;
        }



    }
}
