/*
 * Builds the period-filtered SELECT statements that load declaration tables, and runs the update
 * statements that set xfbj and Keep_date_flag through oledbhelper against _dataOperate. Get_ds_sb
 * starts from the query returned by _query.CreateSql and narrows it by period according to the
 * YSB_DZYSB mode. The dbfName and tabName switches then either return a fully written query or
 * replace that filter. Set_Flag_Fp_amt runs after a table is handled and chooses which flag
 * updates apply to it. Upd_tab_zgrd only returns an update string for the caller to execute.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using EvmeBex;
using System.Runtime.CompilerServices;

namespace TalviFen
{
    public partial class DeclarationDataLogic
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Get_ds_sb(string dbfName, string tabName, string sb_ym, string nsrlb, ref DataSet ds)
        {
            // Doubling single quotes keeps a period such as a'b inside its SQL literal as a''b. A
            // null period stays null and concatenates as an empty string, so the filter becomes
            // =''.
            if (sb_ym != null)
                sb_ym = sb_ym.Replace("'", "''");

            // The first two characters of tabName are dropped before CreateSql sees it, so a
            // tabName shorter than two characters makes Substring throw. ds is handed by ref to
            // CreateSql and is not read or changed anywhere else in this method.
            string strSQL = _query.CreateSql("", tabName.Substring(2), ref ds, "");
            string strReturn = string.Empty;

            // YSB_DZYSB here is the class member, not a parameter, and it picks the period column
            // used as the filter. Each case appends and when strSQL already contains the exact
            // lowercase text " where ", and opens a where clause otherwise. For example, strSQL
            // "select * from T tzd" with mode SBZ and period P gives "select * from T tzd where
            // tzd.skssq='P'".
            switch (YSB_DZYSB)
            {
                case "HZ":
                case "YSB":
                case "DZYSB":
                    strReturn = strSQL + (strSQL.IndexOf(" where ") > -1 ? " and " : " where ") + "tzd.sbny='" + sb_ym + "'";
                    break;
                case "SBZ":
                    strReturn = strSQL + (strSQL.IndexOf(" where ") > -1 ? " and tzd.skssq='" + sb_ym + "'" : " where tzd.skssq='" + sb_ym + "'");
                    break;
                case "FG":
                    // FG also keeps only rows whose xfbj is 0, so rows already set to '1' by the
                    // update methods below are left out.
                    strReturn = strSQL + (strSQL.IndexOf(" where ") > -1 ? " and tzd.ssny='" + sb_ym + "'" : " where tzd.ssny='" + sb_ym + "'") + " and (tzd.xfbj=0)";
                    break;
                case "HF":
                    // HF applies no period filter and returns the base query unchanged.
                    strReturn = strSQL;
                    break;
                case "JL":
                    strReturn = strSQL + (strSQL.IndexOf(" where ") > -1 ? " and tzd.ssny='" + sb_ym + "'" : " where tzd.ssny='" + sb_ym + "'");
                    break;
                default:
                    strReturn = strSQL + (strSQL.IndexOf(" where ") > -1 ? " and tzd.ssny='" + sb_ym + "'" : " where tzd.ssny='" + sb_ym + "'");
                    break;
            }

            // A dbfName match ends the method here, so the tabName rules below apply only to names
            // not listed in this switch.
            switch (dbfName)
            {
                case "DJSBZ":
                case "DJ_YJWFBGSJSB":
                    // These two names return the bare CreateSql query and drop the period filter
                    // added above.
                    strReturn = strSQL;
                    return strReturn;
                case "DJT_fujiansland":
                    // DJT_fujiansland and DJT_CZSB_TZD write the query in full instead of using
                    // CreateSql. They match skssq with like '%P%', so any stored period containing
                    // the text matches. They fill the columns they lack with constants or NULL, so
                    // they return the same column names and order as the other written-out
                    // queries.
                    strReturn = "SELECT distinct DJT_GRS_DJH as id, 'False' as sscb,0 as zgrd,"
                                + "tzd.skssq,tzd.ZSXMDM,c.ZSXM as ZSXM,NULL AS ZSPMDM,'--' as ZSPM,JMSE as FSE,NULL AS YJZL,KSSJ AS SKSSQZ,JSSJ AS SKSSQQ,tzd.DJT_GRS_NSRMC AS NSRMC,tzd.NSRLB,NULL AS ZZMXLXID,tzd.SWJG_DM AS zsswjgdm,'0' as cwcxzt from DJ_GRS tzd"
                                + " left join DM_ZSXM c on tzd.ZSXMDM=c.ZSXMZSDLBM where (tzd.skssq like '%" + sb_ym + "%')";
                    return strReturn;
                case "DJT_CZSB_TZD":
                    strReturn = "select distinct DJT_CSZLXS_DJH as id,'False' as sscb,0 as zgrd"
                                + ",tzd.skssq,tzd.ZSXMDM,c.ZSXM as ZSXM,NULL AS ZSPMDM,'--' as ZSPM,tzd.BNJNZE as FSE,NULL AS YJZL,KSSJ AS SKSSQZ,JSSJ AS SKSSQQ,tzd.DJT_CSZLXS_NSRMC AS NSRMC,tzd.NSRLB,NULL AS ZZMXLXID,tzd.SWJG_DM AS zsswjgdm,'0' as cwcxzt from djt_cszlxs_a tzd"
                                + " left join dm_zsxm c on tzd.ZSXMDM=c.ZSXMZSDLBM where (tzd.skssq like '%" + sb_ym + "%')";
                    return strReturn;
                case "DJT_CZSB_TZD_FG":
                case "DJT_HFSB_TZD":
                case "DJ_CZSB":
                case "DJ_ZYJMCNSR":
                case "DJ_C1ZCS":
                case "DJ_HFSB":
                case "Z015_YJ_YJWFBGSJSB":
                case "DJ_Zyzd":
                    // These names keep the period-filtered query built by the first switch.
                    return strReturn;
                case "TZDDJSB":
                    // The TZDDJSB, DJ_Czttd and DJT_* queries below differ only in their source
                    // table. Each matches skssq exactly, and isnull returns a missing zgrd as an
                    // empty string.
                    strReturn = "SELECT distinct tzd.id, 'False' as sscb, isnull(tzd.zgrd, '') as zgrd,"
                                + " tzd.skssq,tzd.ZSXMDM,c.ZSXM as ZSXM,tzd.ZSPMDM,d.ZSPM as ZSPM,tzd.FSE,tzd.YJZL,tzd.SKSSQZ,tzd.SKSSQQ,tzd.NSRMC,tzd.NSRLB,tzd.ZZMXLXID,tzd.zsswjgdm,'0' as cwcxzt from TZDDJSB tzd"
                                + " left join DM_ZSXM c on tzd.ZSXMDM=c.ZSXMZSDLBM left join DM_ZSPM d on tzd.zspmdm=d.ZSPM_DM where (tzd.skssq='" + sb_ym + "')";
                    return strReturn;
                case "DJ_CSDK":
                    // Only nsrlb 12 adds the cfyjbz condition. The clause begins with and, so it
                    // follows the where added by the first switch.
                    if (nsrlb == "12")
                        strReturn = strReturn + " and (tzd.cfyjbz<>'2')";
                    return strReturn;
                case "DJ_Czttd":
                    strReturn = "SELECT distinct tzd.id, 'False' as sscb, isnull(tzd.zgrd, '') as zgrd,"
                                + " tzd.skssq,tzd.ZSXMDM,c.ZSXM as ZSXM,tzd.ZSPMDM,d.ZSPM as ZSPM,tzd.FSE,tzd.YJZL,tzd.SKSSQZ,tzd.SKSSQQ,tzd.NSRMC,tzd.NSRLB,tzd.ZZMXLXID,tzd.zsswjgdm,'0' as cwcxzt from DJ_Czttd tzd"
                                + " left join DM_ZSXM c on tzd.ZSXMDM=c.ZSXMZSDLBM left join DM_ZSPM d on tzd.zspmdm=d.ZSPM_DM where (tzd.skssq='" + sb_ym + "')";
                    return strReturn;
                case "DJT_CZSB_TZD_FG_1":
                    strReturn = "SELECT distinct tzd.id, 'False' as sscb, isnull(tzd.zgrd, '') as zgrd,"
                                + " tzd.skssq,tzd.ZSXMDM,c.ZSXM as ZSXM,tzd.ZSPMDM,d.ZSPM as ZSPM,tzd.FSE,tzd.YJZL,tzd.SKSSQZ,tzd.SKSSQQ,tzd.NSRMC,tzd.NSRLB,tzd.ZZMXLXID,tzd.zsswjgdm,'0' as cwcxzt from DJT_CZSB_TZD_FG_1 tzd"
                                + " left join DM_ZSXM c on tzd.ZSXMDM=c.ZSXMZSDLBM left join DM_ZSPM d on tzd.zspmdm=d.ZSPM_DM where (tzd.skssq='" + sb_ym + "')";
                    return strReturn;
                case "DJT_CZSB_TZD_FG_2":
                    strReturn = "SELECT distinct tzd.id, 'False' as sscb, isnull(tzd.zgrd, '') as zgrd,"
                                + " tzd.skssq,tzd.ZSXMDM,c.ZSXM as ZSXM,tzd.ZSPMDM,d.ZSPM as ZSPM,tzd.FSE,tzd.YJZL,tzd.SKSSQZ,tzd.SKSSQQ,tzd.NSRMC,tzd.NSRLB,tzd.ZZMXLXID,tzd.zsswjgdm,'0' as cwcxzt from DJT_CZSB_TZD_FG_2 tzd"
                                + " left join DM_ZSXM c on tzd.ZSXMDM=c.ZSXMZSDLBM left join DM_ZSPM d on tzd.zspmdm=d.ZSPM_DM where (tzd.skssq='" + sb_ym + "')";
                    return strReturn;
                case "DJT_CZSB_TZD_FG_3":
                    strReturn = "SELECT distinct tzd.id, 'False' as sscb, isnull(tzd.zgrd, '') as zgrd,"
                                + " tzd.skssq,tzd.ZSXMDM,c.ZSXM as ZSXM,tzd.ZSPMDM,d.ZSPM as ZSPM,tzd.FSE,tzd.YJZL,tzd.SKSSQZ,tzd.SKSSQQ,tzd.NSRMC,tzd.NSRLB,tzd.ZZMXLXID,tzd.zsswjgdm,'0' as cwcxzt from DJT_CZSB_TZD_FG_3 tzd"
                                + " left join DM_ZSXM c on tzd.ZSXMDM=c.ZSXMZSDLBM left join DM_ZSPM d on tzd.zspmdm=d.ZSPM_DM where (tzd.skssq='" + sb_ym + "')";
                    return strReturn;
                case "DJT_CZSB_TZD_FG_4":
                    strReturn = "SELECT distinct tzd.id, 'False' as sscb, isnull(tzd.zgrd, '') as zgrd,"
                                + " tzd.skssq,tzd.ZSXMDM,c.ZSXM as ZSXM,tzd.ZSPMDM,d.ZSPM as ZSPM,tzd.FSE,tzd.YJZL,tzd.SKSSQZ,tzd.SKSSQQ,tzd.NSRMC,tzd.NSRLB,tzd.ZZMXLXID,tzd.zsswjgdm,'0' as cwcxzt from DJT_CZSB_TZD_FG_4 tzd"
                                + " left join DM_ZSXM c on tzd.ZSXMDM=c.ZSXMZSDLBM left join DM_ZSPM d on tzd.zspmdm=d.ZSPM_DM where (tzd.skssq='" + sb_ym + "')";
                    return strReturn;
                case "DJT_CZSB_TZD_FG_JL":
                    strReturn = "SELECT distinct tzd.id, 'False' as sscb, isnull(tzd.zgrd, '') as zgrd,"
                                + " tzd.skssq,tzd.ZSXMDM,c.ZSXM as ZSXM,tzd.ZSPMDM,d.ZSPM as ZSPM,tzd.FSE,tzd.YJZL,tzd.SKSSQZ,tzd.SKSSQQ,tzd.NSRMC,tzd.NSRLB,tzd.ZZMXLXID,tzd.zsswjgdm,'0' as cwcxzt from DJT_CZSB_TZD_FG_JL tzd"
                                + " left join DM_ZSXM c on tzd.ZSXMDM=c.ZSXMZSDLBM left join DM_ZSPM d on tzd.zspmdm=d.ZSPM_DM where (tzd.skssq='" + sb_ym + "')";
                    return strReturn;
                case "DJT_DJSB_JL":
                    strReturn = "SELECT distinct tzd.id, 'False' as sscb, isnull(tzd.zgrd, '') as zgrd,"
                                + " tzd.skssq,tzd.ZSXMDM,c.ZSXM as ZSXM,tzd.ZSPMDM,d.ZSPM as ZSPM,tzd.FSE,tzd.YJZL,tzd.SKSSQZ,tzd.SKSSQQ,tzd.NSRMC,tzd.NSRLB,tzd.ZZMXLXID,tzd.zsswjgdm,'0' as cwcxzt from DJT_DJSB_JL tzd"
                                + " left join DM_ZSXM c on tzd.ZSXMDM=c.ZSXMZSDLBM left join DM_ZSPM d on tzd.zspmdm=d.ZSPM_DM where (tzd.skssq='" + sb_ym + "')";
                    return strReturn;
            }

            // Unlike the first switch, these cases build on strSQL, so for these table names the
            // period filter is replaced rather than extended. Names not listed keep the earlier
            // result.
            switch (tabName)
            {
                case "djt_cecc":
                    strReturn = strSQL;
                    break;
                case "DJT_fujiansland":
                    // Only rows with a non-null swh are kept.
                    strReturn = strSQL + (strSQL.IndexOf(" where ") > -1 ? " and swh is not null" : " where swh is not null");
                    break;
                case "djt_cszlxs_a":
                    // djt_cszlxs_a keeps rows with xfbj '0', while the variants in the next case
                    // keep rows with xfbj '1'.
                    strReturn = strSQL + (strSQL.IndexOf(" where ") > -1 ? " and " : " where ") + "(tzd.xfbj='0')";
                    break;
                case "DJT_CSDK":
                case "djt_cszlxs_a_fg":
                case "djt_cszlxs_a_hf":
                case "DJT_cszlxs_new":
                case "DJT_ZYJMCNSR_DX":
                    strReturn = strSQL + (strSQL.IndexOf(" where ") > -1 ? " and " : " where ") + "(tzd.xfbj='1')";
                    break;
            }

            return strReturn;
        }

        /// <summary>
        /// Runs the flag updates that follow loading dt, chosen by dt.TableName. The YSB_DZYSB
        /// parameter shadows the member of the same name, so the mode used here is the one passed
        /// in, HZ by default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Set_Flag_Fp_amt(DataTable dt, string sb_ym, string YSB_DZYSB = "HZ")
        {
            if (YSB_DZYSB == "HZ")
            {
                // In HZ mode every table except djt_cecc has xfbj set to '1' for rows whose sbny
                // equals sb_ym.
                if (dt.TableName != "djt_cecc")
                {
                    set_dzsb_sb_flag(dt.TableName, sb_ym);
                }
            }
            // This update and the two below run whatever the mode is. The djt_cszlxs_a case
            // changes DJT_CZSB_TZD_FG_4 and DJ_HFSB, not the table named by dt.
            if (dt.TableName == "DJT_fujiansland")
            {
                set_hwckbb_sb_flag();
            }
            if (dt.TableName == "djt_cszlxs_a")
            {
                set_htba_flag();
                set_htba_date();
            }
        }

        /// <summary>
        /// Sets xfbj to '1' on every row of tabname whose sbny equals the quote-escaped period. The
        /// table name is inserted as given, and the execution result is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void set_dzsb_sb_flag(string tabname,string ss_ym)
        {
            if (ss_ym != null)
                ss_ym = ss_ym.Replace("'", "''");

            string strSQL = "update " + tabname + " set xfbj='1' where sbny='" + ss_ym + "'";

            oledbhelper.ExecuteNonQuery(_dataOperate, strSQL);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int set_hwckbb_sb_flag()
        {
            // Marks every DJ_HWCKBB row whose nsrzt has a matching code in DM_NSRZT, with no
            // period filter; rows without a match keep their value. Returns whatever
            // ExecuteNonQuery returns.
            string strSQL = "update a set a.xfbj='1' from DJ_HWCKBB a,DM_NSRZT b where a.nsrzt=b.dm";
            return oledbhelper.ExecuteNonQuery(_dataOperate, strSQL);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int set_htba_flag()
        {
            // Sets XFBJ only where all three conditions hold, so rows with any other BANoUPDATE,
            // LRBZ or XXXG value keep their current flag.
            string strSQL = "update DJT_CZSB_TZD_FG_4 set XFBJ = '1' WHERE BANoUPDATE = '2' and LRBZ='0' and XXXG='0' ";
            return oledbhelper.ExecuteNonQuery(_dataOperate, strSQL);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int set_htba_date()
        {
            // Only null flags are filled, so a second run changes none of the rows the first run
            // set.
            string strSQL = "update DJ_HFSB set Keep_date_flag = '1'  where Keep_date_flag is Null ";
            return oledbhelper.ExecuteNonQuery(_dataOperate, strSQL);
        }

        /// <summary>
        /// Returns an update statement without running it. For example, ("T", "zgrd", "a'b", "where
        /// id=1") gives "update T set zgrd='a''b' where id=1". With the default empty args the
        /// statement has no condition and would update every row of T. A null colValue yields =''.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Upd_tab_zgrd(string tabName, string colName, string colValue, string args = "")
        {
            if (colValue != null)
                colValue = colValue.Replace("'", "''");

            string sql = "update " + tabName + " set " + colName + "='" + colValue + "'";
            if (args != "")
                sql = sql + " " + args;
            return sql;
        }

    }
}
