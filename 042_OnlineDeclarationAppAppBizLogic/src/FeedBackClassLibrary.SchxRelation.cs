/*
 * Builds SQL text for the feedback classes: one method fetches an empty result that carries only a
 * relation table's column layout, and another builds a statement for one column of a named table
 * from looked-up text fragments plus escaped values read from a declaration row. Both methods rely
 * on EscapeSqlText to double single quotes in any value they embed between quotes.
 */
using System;
using System.Data;
using System.Data.Common;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        //获取需要校验的引用字典数据集
        /// <summary>
        /// 获取需要校验的引用字典数据集
        /// </summary>
        /// <param name="maintab">主表</param>
        /// <param name="relationtab">关联表</param>
        /// <param name="sb_ym">申报日期</param>
        /// <returns></returns>
        public DataSet Get_dsschx_relation(string maintab, string relationtab, string sb_ym)
        {
            string sql = string.Empty;
            // The condition 1=0 matches no rows, so the returned DataSet holds only the columns of
            // relationtab (b.*) and no data.
            sql = "select b.* from " + maintab + " a inner join " + relationtab + " b on a.FKZ = b.FKZ and a.SB_YM='" + EscapeSqlText(sb_ym) + "' where 1=0";
            return dataOperate.ExecuteSqlReturnDataSet(sql);
        }

        /// <summary>
        /// Builds the statement in two parts: first a head from the table name, the column name and
        /// fkz, then a tail whose fields come from dr_sb. The table's position in a fixed list of
        /// twenty looked-up names picks which fields of dr_sb go into the tail.
        /// </summary>
        public string Get_UpdSql(string tabName, DataColumn dc, string fkz, DataRow dr_sb, string col_sb_ym, bool fkNew = false)
        {
            string colName = dc.ColumnName;
            string sql = LookupText(4844) + tabName + LookupText(31988);
            // A DateTime column with a blank fkz takes a fragment that embeds no fkz value. Any
            // other column embeds the escaped fkz. A null fkz throws on Trim.
            if (dc.DataType == typeof(DateTime) && fkz.Trim() == "")
                sql += colName + LookupText(32106);
            else
                sql += colName + LookupText(28028) + EscapeSqlText(fkz) + LookupText(32136);

            // The order of these names matters, because each index is mapped to a case label
            // below.
            object[] tableNames = new object[]
            {
                LookupText(27080), LookupText(26814), LookupText(26974), LookupText(26838), LookupText(27106),
                LookupText(27128), LookupText(27380), LookupText(25936), LookupText(27154), LookupText(27180),
                LookupText(27206), LookupText(27232), LookupText(27258), LookupText(27302), LookupText(27328),
                LookupText(27354), LookupText(32156), LookupText(27402), LookupText(27428), LookupText(27036)
            };
            // Array.IndexOf returns -1 for a name not in the list, and that falls to the default
            // case. For a duplicated name, only its first position is ever used.
            switch (Array.IndexOf(tableNames, tabName))
            {
                case 0:
                    // When fkNew is true, the tail leaves out the middle field that the other
                    // branch adds, giving two embedded values instead of three.
                    if (fkNew)
                        sql += LookupText(29292) + EscapeSqlText(dr_sb[LookupText(25722)]) + LookupText(27524) + EscapeSqlText(dr_sb[LookupText(27554)]) + LookupText(2194);
                    else
                        sql += LookupText(29292) + EscapeSqlText(dr_sb[LookupText(25722)]) + LookupText(27472) + EscapeSqlText(dr_sb[LookupText(27506)]) + LookupText(27524) + EscapeSqlText(dr_sb[LookupText(27554)]) + LookupText(2194);
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    sql += LookupText(29292) + EscapeSqlText(dr_sb[LookupText(25722)]) + LookupText(2194);
                    break;
                case 6:
                    sql += LookupText(29292) + EscapeSqlText(dr_sb[LookupText(25722)]) + LookupText(32182) + EscapeSqlText(dr_sb[LookupText(27652)]) + LookupText(2194);
                    break;
                case 7:
                    sql += LookupText(29448) + EscapeSqlText(dr_sb[LookupText(25990)]) + LookupText(26030) + EscapeSqlText(dr_sb[LookupText(26060)]) + LookupText(2194);
                    break;
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                    // Here the value is parsed as a DateTime and printed with a looked-up format,
                    // so it is not passed through EscapeSqlText. A value that cannot be converted
                    // to a date throws.
                    sql += LookupText(29312) + Convert.ToDateTime(dr_sb[LookupText(26796)]).ToString(LookupText(3726)) + LookupText(2194);
                    break;
                case 15:
                    sql += LookupText(29312) + Convert.ToDateTime(dr_sb[LookupText(26796)]).ToString(LookupText(3726)) + LookupText(27590) + EscapeSqlText(dr_sb[LookupText(25748)]) + LookupText(2194);
                    break;
                case 16:
                    sql += LookupText(29292) + EscapeSqlText(dr_sb[LookupText(25722)]) + LookupText(27670) + EscapeSqlText(dr_sb[LookupText(27700)]) + LookupText(27590) + EscapeSqlText(dr_sb[LookupText(25748)]) + LookupText(2194);
                    break;
                case 17:
                    sql += LookupText(29292) + EscapeSqlText(dr_sb[LookupText(25722)]) + LookupText(27670) + EscapeSqlText(dr_sb[LookupText(27700)])
                        + LookupText(27714) + EscapeSqlText(dr_sb[LookupText(4690)]) + LookupText(32216) + EscapeSqlText(dr_sb[LookupText(27778)])
                        + LookupText(32250) + EscapeSqlText(dr_sb[LookupText(27828)]) + LookupText(32284) + EscapeSqlText(dr_sb[LookupText(27878)]) + LookupText(2194);
                    break;
                case 18:
                    sql += LookupText(29292) + EscapeSqlText(dr_sb[LookupText(25722)]) + LookupText(27590) + EscapeSqlText(dr_sb[LookupText(25748)]) + LookupText(27896) + EscapeSqlText(dr_sb[LookupText(27926)]) + LookupText(2194);
                    break;
                case 19:
                    sql += LookupText(29292) + EscapeSqlText(dr_sb[LookupText(25722)]) + LookupText(27670) + EscapeSqlText(dr_sb[LookupText(27700)])
                        + LookupText(27940) + EscapeSqlText(dr_sb[LookupText(27970)]) + LookupText(27984) + EscapeSqlText(dr_sb[LookupText(28014)]) + LookupText(2194);
                    break;
                default:
                    // For tables not in the list, the caller-given column name col_sb_ym is used
                    // both as text and as the key into dr_sb.
                    sql += LookupText(30050) + col_sb_ym + LookupText(28028) + EscapeSqlText(dr_sb[col_sb_ym]) + LookupText(27590) + EscapeSqlText(dr_sb[LookupText(25748)]) + LookupText(2194);
                    break;
            }
            return sql;
        }

        private static string EscapeSqlText(object value)
        {
            // Convert.ToString turns null into an empty string, and each single quote becomes two.
            // For example, a'b becomes a''b, so the value stays inside one quoted SQL literal.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
