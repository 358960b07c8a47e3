/*
 * Generates the SQL used to read, delete and copy declaration data for a period, and picks the
 * WHERE shape for each declaration table. Get_Del_Sql and Get_Ins_Sql share one table-to-case map
 * from CreateSwitchKey, so a table's case number selects matching delete and insert conditions.
 * Both of these only return text, while Get_schx_ds runs its query and returns the DataSet. Values
 * go through EscapeSql, which doubles single quotes; table and column names are inserted as given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EvmeBex;

namespace OnlineDeclarationAppAppBizLogic
{
    public partial class FeedBackClassLibrary
    {
        public DataSet Get_schx_ds(string sb_ym, string sb_tab, string fk_tab, string tabname)
        {
            // The query alternates fixed lookups with sb_tab, fk_tab and the escaped tabname and
            // sb_ym. The four steps must stay in this order because each fragment continues the
            // previous one.
            string strSql = LookupText(28488) + EscapeSql(tabname) + LookupText(28538);
            strSql += sb_tab + LookupText(28740) + EscapeSql(sb_ym) + LookupText(28772);
            strSql += fk_tab + LookupText(28880) + EscapeSql(tabname) + LookupText(28930);
            strSql += fk_tab + LookupText(29130) + sb_tab + LookupText(29240);

            return dataOperate.ExecuteDataSet(strSql);
        }

        //2016-12-23按申报类型删除下属表数据
        public string Get_Del_Sql(string sbTab, string fkTab, string sb_ym, string sb_no, string col_sb_ym)
        {
            // Every delete starts with the same LookupText(4156) + sbTab + LookupText(2062)
            // prefix, and each case only appends a condition to it.
            string strSql = LookupText(4156) + sbTab + LookupText(2062);
            // -1 is the fallback case. A null sbTab skips the lookup and an unknown one is reset,
            // so both land in default, which filters on the caller's col_sb_ym column using sb_ym
            // and sb_no.
            int xxx = -1;
            if (sbTab != null)
            {
                Dictionary<string, Int32> switchKey = CreateSwitchKey();
                if (!switchKey.TryGetValue(sbTab, out xxx))
                {
                    xxx = -1;
                }
            }

            switch (xxx)
            {
                case 0:
                    strSql = strSql + LookupText(29292) + EscapeSql(sb_ym) + LookupText(27524) + EscapeSql(sb_no) + LookupText(2194);
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    strSql = strSql + LookupText(29292) + EscapeSql(sb_ym) + LookupText(2194);
                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    // Cases 6 to 13 filter on a date instead of the raw period. sb_ym goes through
                    // ParseDateTime and is reformatted with the LookupText(3726) pattern, so the
                    // inserted text is that formatted output, not the caller's string.
                    strSql = strSql + LookupText(29312) + ParseDateTime(sb_ym).ToString(LookupText(3726)) + LookupText(2194);
                    break;
                case 13:
                    strSql = strSql + LookupText(29312) + ParseDateTime(sb_ym).ToString(LookupText(3726)) + LookupText(27590) + EscapeSql(sb_no) + LookupText(2194);
                    break;
                case 14:
                    // Cases 14 and 16 to 18 build their condition from fkTab alone and use neither
                    // the period nor the number.
                    strSql = strSql + LookupText(29336) + fkTab + LookupText(29442);
                    break;
                case 15:
                    strSql = strSql + LookupText(29448) + EscapeSql(sb_ym) + LookupText(26030) + EscapeSql(sb_no) + LookupText(2194);
                    break;
                case 16:
                    strSql = strSql + LookupText(29468) + fkTab + LookupText(29650) + fkTab + LookupText(29442);
                    break;
                case 17:
                    strSql = strSql + LookupText(29752) + fkTab + LookupText(29878) + fkTab + LookupText(29442);
                    break;
                case 18:
                    strSql = strSql + LookupText(29952) + fkTab + LookupText(29650) + fkTab + LookupText(29442);
                    break;
                default:
                    strSql = strSql + LookupText(30050) + col_sb_ym + LookupText(28028) + EscapeSql(sb_ym) + LookupText(27590) + EscapeSql(sb_no) + LookupText(2194);
                    break;
            }

            return strSql;
        }

        //2016-12-13 获取插入SQL语句
        public string Get_Ins_Sql(string sbTab, string fkTab, string sb_ym, string sb_no, string col_sb_ym)
        {
            // Unlike the delete prefix, this one names both sbTab and fkTab.
            string strSql = LookupText(30056) + sbTab + LookupText(30084) + fkTab + LookupText(2062);
            int xxx = -1;
            if (sbTab != null)
            {
                Dictionary<string, Int32> switchKey = CreateSwitchKey();
                if (!switchKey.TryGetValue(sbTab, out xxx))
                {
                    xxx = -1;
                }
            }

            switch (xxx)
            {
                case 0:
                    strSql = strSql + LookupText(29292) + EscapeSql(sb_ym) + LookupText(27524) + EscapeSql(sb_no) + LookupText(2194);
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    strSql = strSql + LookupText(29292) + EscapeSql(sb_ym) + LookupText(2194);
                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    strSql = strSql + LookupText(29312) + ParseDateTime(sb_ym).ToString(LookupText(3726)) + LookupText(2194);
                    break;
                case 13:
                    strSql = strSql + LookupText(29312) + ParseDateTime(sb_ym).ToString(LookupText(3726)) + LookupText(27590) + EscapeSql(sb_no) + LookupText(2194);
                    break;
                case 14:
                    // Where Get_Del_Sql puts fkTab in cases 14 and 16 to 18, the insert versions
                    // put sbTab in that slot.
                    strSql = strSql + LookupText(29336) + sbTab + LookupText(29442);
                    break;
                case 15:
                    // Case 15 assigns instead of appending, so the prefix built above is dropped
                    // and the whole statement comes from LookupText(30118) with the escaped period
                    // and number.
                    strSql = LookupText(30118) + EscapeSql(sb_ym) + LookupText(26030) + EscapeSql(sb_no) + LookupText(2194);
                    break;
                case 16:
                    strSql = strSql + LookupText(31346) + sbTab + LookupText(31584);
                    break;
                case 17:
                    strSql = strSql + LookupText(29752) + sbTab + LookupText(31584);
                    break;
                case 18:
                    strSql = strSql + LookupText(31592) + sbTab + LookupText(31584);
                    break;
                default:
                    strSql = strSql + LookupText(30050) + col_sb_ym + LookupText(28028) + EscapeSql(sb_ym) + LookupText(27590) + EscapeSql(sb_no) + LookupText(2194);
                    break;
            }
            return strSql;
        }

        /// <summary>
        /// Maps 19 lookup texts to case numbers 0 to 18 for both builders, and rebuilds the map on
        /// every call. Matching uses the default string comparer, so it is exact and
        /// case-sensitive. Add throws ArgumentException if two lookups return the same text.
        /// </summary>
        private static Dictionary<string, Int32> CreateSwitchKey()
        {
            Dictionary<string, Int32> switchKey = new Dictionary<string, Int32>(19);
            switchKey.Add(LookupText(27080), 0);
            switchKey.Add(LookupText(26814), 1);
            switchKey.Add(LookupText(26974), 2);
            switchKey.Add(LookupText(26838), 3);
            switchKey.Add(LookupText(27106), 4);
            switchKey.Add(LookupText(27128), 5);
            switchKey.Add(LookupText(27154), 6);
            switchKey.Add(LookupText(27180), 7);
            switchKey.Add(LookupText(27206), 8);
            switchKey.Add(LookupText(27232), 9);
            switchKey.Add(LookupText(27258), 10);
            switchKey.Add(LookupText(27302), 11);
            switchKey.Add(LookupText(27328), 12);
            switchKey.Add(LookupText(27354), 13);
            switchKey.Add(LookupText(27380), 14);
            switchKey.Add(LookupText(25936), 15);
            switchKey.Add(LookupText(27402), 16);
            switchKey.Add(LookupText(27428), 17);
            switchKey.Add(LookupText(27036), 18);
            return switchKey;
        }

        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value stays inside a quoted literal (O'Neil
            // becomes O''Neil); null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
