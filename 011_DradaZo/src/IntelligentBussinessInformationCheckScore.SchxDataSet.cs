/*
 * Assembles SQL for a table pair: a target sbTab, a source fkTab and an SB_YM period. The fixed
 * text fragments come from LookupLiteral by numeric key, and period and number values pass through
 * EscapeSqlLiteral. Get_schx_ds runs its query at once. Get_Del_Sql and Get_Ins_Sql only return
 * text for the caller to run: a delete from sbTab and an insert into sbTab that selects from
 * fkTab. Both switch on the same table names, and most branches build the same filter shape, so a
 * caller can clear and then refill one period.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using EvmeBex;

namespace DradaZo
{
    public partial class IntelligentBussinessInformationCheckScore
    {
        /// <summary>
        /// The query text is made of six looked-up fragments with tabname, sb_tab and fk_tab
        /// inserted between them. Only sb_ym is escaped.
        /// </summary>
        public DataSet Get_schx_ds(string sb_ym,string sb_tab,string fk_tab,string tabname)
        {
            string strSql = LookupLiteral(167304) + tabname + LookupLiteral(167354) + sb_tab + LookupLiteral(27098) + EscapeSqlLiteral(sb_ym)
                + LookupLiteral(167556) + fk_tab + LookupLiteral(167664) + tabname + LookupLiteral(167714) + fk_tab
                + LookupLiteral(167914) + sb_tab + LookupLiteral(168024);


            return dataOperate.GetDataSet(strSql) ;
        }

        public string Get_Del_Sql(string sbTab, string fkTab, string sb_ym, string sb_no, string col_sb_ym)
        {

            string strSql = "delete from " + sbTab + " where ";
            switch (sbTab)
            {
                // Each case adds its filter after the "where" already built. Most cases close a
                // quoted value with a trailing quote, so the looked-up fragment must open that
                // quote.
                case "YCSB_NLXGZ":
                    strSql = strSql + LookupLiteral(59790) + EscapeSqlLiteral(sb_ym) + LookupLiteral(166458) + EscapeSqlLiteral(sb_no) + "'  ";
                    break;
                case "YCSB_QYJJLXGZ":
                case "YCSB_SBRSGZ":
                case "YCSB_SBMDGZ":
                case "YCSB_ZCSXGZ":
                case "SELNOROCFGZ":
                    strSql = strSql + LookupLiteral(59790) + EscapeSqlLiteral(sb_ym) + "'  ";
                    break;
                // sb_ym goes through Convert.ToDateTime, which throws FormatException for text
                // that is not a date, and is then formatted with a looked-up pattern.
                case "YCSB_SXBZXRGZ":
                case "YCSB_HGAA":
                case "YCSB_HGYBRZ":
                case "YCSB_HGSXQY":
                case "YCSB_GSAJGZ":
                case "YCSB_GSMJGZ":
                case "YCSB_GSBJGZ":
                    strSql = strSql + LookupLiteral(168076) + Convert.ToDateTime(sb_ym).ToString(LookupLiteral(45708)) + "'  ";
                    break;
                case "YCSB_GSCJGZ":
                    strSql = strSql + LookupLiteral(168076) + Convert.ToDateTime(sb_ym).ToString(LookupLiteral(45708)) + "' and sb_no='" + EscapeSqlLiteral(sb_no) + "'  ";
                    break;
                // This filter depends on fkTab only, so sb_ym and sb_no are ignored.
                case "YCSB_NSJEGZ":
                    strSql = strSql + LookupLiteral(168100) + fkTab + LookupLiteral(59186);
                    break;
                case "YCSB_ZCZBGZ":
                    strSql = strSql + LookupLiteral(168206) + EscapeSqlLiteral(sb_ym) + LookupLiteral(165570) + EscapeSqlLiteral(sb_no) + "'  ";
                    break;
                case "YCSB_TZZEGZ":
                    strSql = strSql + LookupLiteral(168226) + fkTab + LookupLiteral(168408) + fkTab + LookupLiteral(59186);
                    break;
                case "YCSB_CKEGZ":
                    strSql = strSql + LookupLiteral(168510) + fkTab + LookupLiteral(168636) + fkTab + LookupLiteral(59186);
                    break;
                case "YCSB_CJEGZ":
                    strSql = strSql + LookupLiteral(168710) + fkTab + LookupLiteral(168408) + fkTab + LookupLiteral(59186);
                    break;
                // Unlisted tables filter on the caller-supplied column col_sb_ym plus sb_no, both
                // values escaped and quoted.
                default:
                    strSql = strSql + LookupLiteral(44404) + col_sb_ym + "='" + EscapeSqlLiteral(sb_ym) + "' and sb_no='" + EscapeSqlLiteral(sb_no) + "'  ";
                    break;
            }
            return strSql;

        }

        public string Get_Ins_Sql(string sbTab, string fkTab, string sb_ym, string sb_no, string col_sb_ym)
        {
            // Starts an insert-from-select into sbTab that reads from fkTab, with the filter added
            // by the switch.
            string strSql = "insert into " + sbTab + LookupLiteral(56552) + fkTab + " where ";
            switch (sbTab)
            {
                case "YCSB_NLXGZ":
                    strSql = strSql + LookupLiteral(59790) + EscapeSqlLiteral(sb_ym) + LookupLiteral(166458) + EscapeSqlLiteral(sb_no) + "'  ";
                    break;
                case "YCSB_QYJJLXGZ":
                case "YCSB_SBRSGZ":
                case "YCSB_SBMDGZ":
                case "YCSB_ZCSXGZ":
                case "SELNOROCFGZ":
                    strSql = strSql + LookupLiteral(59790) + EscapeSqlLiteral(sb_ym) + "'  ";
                    break;
                case "YCSB_SXBZXRGZ":
                case "YCSB_HGAA":
                case "YCSB_HGYBRZ":
                case "YCSB_HGSXQY":
                case "YCSB_GSAJGZ":
                case "YCSB_GSMJGZ":
                case "YCSB_GSBJGZ":
                    strSql = strSql + LookupLiteral(168076) + Convert.ToDateTime(sb_ym).ToString(LookupLiteral(45708)) + "'  ";
                    break;
                case "YCSB_GSCJGZ":
                    strSql = strSql + LookupLiteral(168076) + Convert.ToDateTime(sb_ym).ToString(LookupLiteral(45708)) + "' and sb_no='" + EscapeSqlLiteral(sb_no) + "'  ";
                    break;
                // In this branch and in the three branches from YCSB_TZZEGZ on, the insert's
                // filter is built around sbTab, whereas the delete's filter in Get_Del_Sql uses
                // fkTab.
                case "YCSB_NSJEGZ":
                    strSql = strSql + LookupLiteral(168100) + sbTab + LookupLiteral(59186);
                    break;
                case "YCSB_ZCZBGZ":
                    // Unlike every other case this assigns rather than appends, so the
                    // insert-into-select prefix is discarded. The statement starts from the
                    // looked-up fragment.
                    strSql = LookupLiteral(168840) + EscapeSqlLiteral(sb_ym) + LookupLiteral(165570) + EscapeSqlLiteral(sb_no) + "'  ";
                    break;
                case "YCSB_TZZEGZ":
                    strSql = strSql + LookupLiteral(170068) + sbTab + LookupLiteral(170306);
                    break;
                case "YCSB_CKEGZ":
                    strSql = strSql + LookupLiteral(168510) + sbTab + LookupLiteral(170306);
                    break;
                case "YCSB_CJEGZ":
                    strSql = strSql + LookupLiteral(170314) + sbTab + LookupLiteral(170306);
                    break;
                default:
                    strSql = strSql + LookupLiteral(44404) + col_sb_ym + "='" + EscapeSqlLiteral(sb_ym) + "' and sb_no='" + EscapeSqlLiteral(sb_no) + "'  ";
                    break;
            }
            return strSql ;


        }
    }
}
