/*
 * Builds Oracle SQL text and runs it through dataOperate, the only state these methods share. The
 * methods cover per-table SJC queries, the next summary period, deletes by sb_ym, and bulk column
 * updates on ycgxx computed from jhfpl rows. Two pairs rebuild SQMS_QQSQ and SQMS_ZBSQ from
 * swry_hw joined to sqms_base, and each pair runs its delete before its insert. Every value except
 * :sb_ym goes into the statement text directly, with single quotes doubled in sb_ym values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using EvmeBex;
using ETRIMP_Common;
using System.Data;
using Entities;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TalviFen
{
    public partial class BizLogic
    {
        /// <summary>
        /// Picks one of several WHERE shapes by looking tabName up among the ConfigClass table
        /// names, then returns the query's result set. For example, an unlisted table "X" with
        /// col_sb_ym "sb_ym" gives "select X.SJC SJC from X where (substr(sb_ym,1,6)=:sb_ym ) and
        /// X.sbzt=1".
        /// </summary>
        public DataSet Get_Count_Ym(string tabName, string sb_ym, string col_sb_ym)
        {
            string sql = string.Empty;
            int timeType = -1;

            string[] tmpArr;
            // The select list names tabName as a qualifier, so tabName is also the table that
            // every FROM clause below must name.
            sql = "select " + tabName + ".SJC SJC";

            if (tabName != null)
            {
                #region tabTypeValue
                // Maps each ConfigClass table name to a case number; the ConfigClass values must
                // be distinct, or Add throws ArgumentException.
                Dictionary<string, int> tabTypeValue = new Dictionary<string, int>();

                tabTypeValue.Add(ConfigClass.jhfpl, 0);
                tabTypeValue.Add(ConfigClass.fpyf_dzfp, 1);
                tabTypeValue.Add(ConfigClass.fpyf_dzfj, 2);
                tabTypeValue.Add(ConfigClass.fpyf_qtfj, 3);
                tabTypeValue.Add(ConfigClass.fpyf_yjzmsj, 4);
                tabTypeValue.Add(ConfigClass.fpyf_fwglf, 5);
                tabTypeValue.Add(ConfigClass.ygxx_gyzpyg, 6);
                tabTypeValue.Add(ConfigClass.sprk_yjsye, 7);
                tabTypeValue.Add(ConfigClass.sprk_qtjzys, 8);
                tabTypeValue.Add(ConfigClass.hzfk_hzfkzb, 9);
                tabTypeValue.Add(ConfigClass.gydw_sbfb_gy, 10);
                tabTypeValue.Add(ConfigClass.gydw_sbfb_fb, 11);
                tabTypeValue.Add(ConfigClass.gydw_pwgl, 12);
                tabTypeValue.Add(ConfigClass.gydw_fhbz_gy, 13);
                tabTypeValue.Add(ConfigClass.gydw_fhbz_fb, 14);
                tabTypeValue.Add(ConfigClass.sbzh_yss, 15);
                tabTypeValue.Add(ConfigClass.sbzh_sjfp, 16);
                tabTypeValue.Add(ConfigClass.ywsq_yjsqb, 17);
                tabTypeValue.Add(ConfigClass.ywsq_wjsqb, 18);
                tabTypeValue.Add(ConfigClass.ywsq_ycb, 19);
                tabTypeValue.Add(ConfigClass.ywsq_ylqysbb, 20);

                #endregion tabTypeValue

                // A name that is not in the map, or a null tabName, leaves timeType at -1 and
                // falls through to the default case.
                if (!tabTypeValue.TryGetValue(tabName, out timeType))
                {
                    timeType = -1;
                }
            }

            #region  timeType switch
            switch (timeType)
            {
                // jhfpl and fpyf_dzfp use fixed month columns (drrq, tbny) and ignore col_sb_ym.
                case 0:
                    //jhfpl
                    sql = string.Concat(sql, " from jhfpl where jhfpl.sbzt=1 and (substr(jhfpl.drrq,1,6)=:sb_ym )");
                    break;

                case 1:
                    //申报增值税电子发票
                    sql = string.Concat(sql, " from fpyf_dzfp where fpyf_dzfp.sbzt=1 and (substr(fpyf_dzfp.tbny,1,6)=:sb_ym )");
                    break;
                #region case
                // These tables get only the sbzt=1 filter, with no month condition, and the column
                // is left unqualified.
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                    sql = string.Concat(sql, " from ", tabName, " where sbzt=1");
                    break;

                // fpyf_dzfj gets no WHERE clause, so every row is returned.
                case 2:
                    sql = string.Concat(sql, " from fpyf_dzfj");
                    break;

                case 3://发票源 其他附件
                    #region tmpArr
                    tmpArr = new string[6];
                    tmpArr[0] = sql;
                    tmpArr[1] = " from ";
                    tmpArr[2] = tabName;
                    tmpArr[3] = " where ";
                    tmpArr[4] = tabName;
                    tmpArr[5] = ".sbzt=1";

                    sql = string.Concat(tmpArr);
                    #endregion tmpArr

                    break;
                #endregion
                // This yields the same filter as case 3; the leading "1=1 and" does not change
                // which rows match.
                case 19:
                    #region tmpArr
                    tmpArr = new string[6];
                    tmpArr[0] = sql;
                    tmpArr[1] = " from ";
                    tmpArr[2] = tabName;
                    tmpArr[3] = " where 1=1 and ";
                    tmpArr[4] = tabName;
                    tmpArr[5] = ".sbzt=1";
                    sql = string.Concat(tmpArr);
                    #endregion tmpArr
                    break;
                // Like the default case, but the rows are ordered by sb_qssj.
                case 20:
                    #region tmpArr
                    tmpArr = new string[8];
                    tmpArr[0] = sql;
                    tmpArr[1] = " from ";
                    tmpArr[2] = tabName;
                    tmpArr[3] = " where (substr(";
                    tmpArr[4] = col_sb_ym;
                    tmpArr[5] = ",1,6)=:sb_ym ) and ";
                    tmpArr[6] = tabName;
                    tmpArr[7] = ".sbzt=1 order by sb_qssj";
                    sql = string.Concat(tmpArr);
                    #endregion tmpArr

                    break;
                default:
                    #region tmpArr
                    tmpArr = new string[8];
                    tmpArr[0] = sql;
                    tmpArr[1] = " from ";
                    tmpArr[2] = tabName;
                    tmpArr[3] = " where (substr(";
                    tmpArr[4] = col_sb_ym;
                    tmpArr[5] = ",1,6)=:sb_ym ) and ";
                    tmpArr[6] = tabName;
                    tmpArr[7] = ".sbzt=1";
                    sql = string.Concat(tmpArr);
                    #endregion tmpArr
                    break;
            }//switch
            #endregion

            return dataOperate.ExecuteQuery(sql);
        }

        /// <summary>
        /// Returns the largest numeric sb_ym among ZCYSHZ rows with sbzt=1, plus 1, as a string.
        /// With no such rows, the fallback is the current date as yymm followed by '01', so March
        /// 2024 gives "240301".
        /// </summary>
        public string Get_HZ_sbym()
        {
            string sql = "select to_char(nvl(max(to_number(sb_ym))+1,to_char(sysdate,'yymm')|| '01')) as sb_ym from ZCYSHZ where sbzt=1";
            return dataOperate.ExecuteScalar(sql).ToString();
        }

        /// <summary>
        /// Hands a batch of statements to dataOperate and returns its bool result unchanged.
        /// </summary>
        public bool ExecuteNonQueryData(string[] list)
        {
            return dataOperate.ExecuteNonQueryData(list);
        }

        /// <summary>
        /// The List overload returns dataOperate.ExcuteSql's int result instead of a bool.
        /// </summary>
        public int ExecuteNonQueryDataList(List<string> list)
        {
            return dataOperate.ExcuteSql(list);
        }
        /// <summary>
        /// With m_single true, deletes the rows for sb_ym; with false, deletes every other period.
        /// Both forms keep rows whose sbzt is not 1, and a null sb_ym is treated as an empty
        /// string.
        /// </summary>
        public void Del_Ins_schx(string sb_ym, bool m_single = true)
        {
            string sql = string.Empty;

            if (m_single)
            {
                sql = "delete from zcyshz_schx where sb_ym = '" + (sb_ym ?? string.Empty).Replace("'", "''") + "'";
            }
            else
            {
                sql = "delete from zcyshz_schx where sb_ym <> '" + (sb_ym ?? string.Empty).Replace("'", "''") + "'";
            }

            // Appended after either branch, so this sbzt filter must stay the last part of the
            // statement.
            sql = sql + " and sbzt = 1";

            dataOperate.ExecuteNonQuery(sql);
            return;
        }
        /// <summary>
        /// 金税调整后，更新接合发票手工标志
        /// </summary>
        public void Upd_jhfpl_All()
        {
            // The statement has no WHERE clause, so every jhfpl row gets sgbz=1 and ggmx set from
            // cshgf.
            string sql = "update jhfpl set sgbz=1 ,ggmx=cshgf/1" ;
            dataOperate.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 金税调整后，更新电子申请数据
        /// </summary>
        public void Upd_dzsqInfo()
        {
            // Fills ysfpsl with the fpyf_yjzmsj fpsl total for the same sb_ym. Rows with sgbz=1
            // are skipped, and a null sgbz counts as not 1 because of nvl. If no fpyf_yjzmsj row
            // matches, sum returns null.
            string sql = "update fpyf_fwglf set ysfpsl=(select sum(nvl(fpsl,0)) from fpyf_yjzmsj where fpyf_fwglf.sb_ym=fpyf_yjzmsj.sb_ym) where nvl(sgbz,0)<>1 and sbzt=1";
            dataOperate.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 更新当月汇总数据
        /// </summary>
        public void Upd_hzInfo(string sb_ym = "")
        {
            string sql = string.Empty;

            // Only the default "" skips this branch; a null sb_ym enters it and becomes sb_ym=''.
            if (sb_ym != "")
            {
                sql = " and ycgxx.sb_ym='" + (sb_ym ?? string.Empty).Replace("'", "''") + "'";
            }

            // Each subquery is correlated on jhfpl.yfpjc=ycgxx.jc and restricted to fpzl 01 or 03
            // and the :sb_ym month of drrq. The two count columns get the same count, and the two
            // amount columns get the same je total. With the default empty sb_ym, every ycgxx row
            // is updated.
            string[] tmpArr = new string[11];
            tmpArr[0] = "update ycgxx set ysfplzsl= ";
            tmpArr[1] = sql;
            tmpArr[2] = "(select count(1) from jhfpl where (substr(drrq,1,6)=:sb_ym ) and fpzl in ('01','03') and jhfpl.yfpjc=ycgxx.jc),ysfplzje= ";
            tmpArr[3] = sql;
            tmpArr[4] = "(select sum(nvl(je,0)) from jhfpl where (substr(drrq,1,6)=:sb_ym ) and fpzl in ('01','03') and jhfpl.yfpjc=ycgxx.jc),ysfpzsl=";
            tmpArr[5] = sql;
            tmpArr[6] = "(select count(1) from jhfpl where (substr(drrq,1,6)=:sb_ym ) and fpzl in ('01','03') and jhfpl.yfpjc=ycgxx.jc),ysfpzje=";
            tmpArr[7] = sql;
            tmpArr[8] = "(select sum(nvl(je,0)) from jhfpl where (substr(drrq,1,6)=:sb_ym ) and fpzl in ('01','03') and jhfpl.yfpjc=ycgxx.jc),sjhm=";
            tmpArr[9] = sql;
            // sjhm is set to the literal '00000' on each updated row, whatever the subqueries
            // return.
            tmpArr[10] = "'00000'";

            sql = string.Concat(tmpArr);

            dataOperate.ExecuteNonQuery(sql);

            return;
        }

        /// <summary>
        /// 更新当月汇总发布数据
        /// </summary>
        public void Upd_hz_fbInfo(string sb_ym = "")
        {
            string sql = string.Empty;

            // As in Upd_hzInfo, a non-empty sb_ym becomes a quoted ycgxx.sb_ym fragment, and an
            // empty one adds nothing.
            if (sb_ym != "")
            {
                sql = " and ycgxx.sb_ym='" + (sb_ym ?? string.Empty).Replace("'", "''") + "'";
            }

            // The first three columns total all matching jhfpl rows: count, je and se. The next
            // six cover only rows with trnsmt_state=1 and a djh ending in '00', split by stfsl.
            string[] tmpArr = new string[19];
            tmpArr[0] = "update ycgxx set yygfplstfsl= ";
            tmpArr[1] = sql;
            tmpArr[2] = "(select count(1) from jhfpl where (substr(drrq,1,6)=:sb_ym ) and fpzl in ('01','03') and jhfpl.yfpjc=ycgxx.jc),yygfplstfzje= ";
            tmpArr[3] = sql;
            tmpArr[4] = "(select sum(nvl(je,0)) from jhfpl where (substr(drrq,1,6)=:sb_ym ) and fpzl in ('01','03') and jhfpl.yfpjc=ycgxx.jc),yygfplstfse= ";
            tmpArr[5] = sql;
            tmpArr[6] = "(select sum(nvl(se,0)) from jhfpl where (substr(drrq,1,6)=:sb_ym ) and fpzl in ('01','03') and jhfpl.yfpjc=ycgxx.jc),bqynsjfpsl=";
            tmpArr[7] = sql;
            // The bqynsj columns take stfsl=0; the wfbfp columns take stfsl<>0. A row with a null
            // stfsl falls into neither group.
            tmpArr[8] = "(select count(1) from JHFPL where substr(drrq,1,6)=:sb_ym and fpzl in ('01','03') and stfsl=0 and trnsmt_state=1 and yfpjc=ycgxx.jc and substr(djh,-2)='00'),bqynsjfpzje=";
            tmpArr[9] = sql;
            tmpArr[10] = "(select sum(nvl(je,0)) from JHFPL where substr(drrq,1,6)=:sb_ym and fpzl in ('01','03') and stfsl=0 and trnsmt_state=1 and yfpjc=ycgxx.jc and substr(djh,-2)='00'),bqynsjfpse=";
            tmpArr[11] = sql;
            tmpArr[12] = "(select sum(nvl(se,0)) from JHFPL where substr(drrq,1,6)=:sb_ym and fpzl in ('01','03') and stfsl=0 and trnsmt_state=1 and yfpjc=ycgxx.jc and substr(djh,-2)='00'),wfbfp=";
            tmpArr[13] = sql;
            tmpArr[14] = "(select count(1) from JHFPL where substr(drrq,1,6)=:sb_ym and fpzl in ('01','03') and stfsl<>0 and trnsmt_state=1 and yfpjc=ycgxx.jc and substr(djh,-2)='00'),wfbfpje=";
            tmpArr[15] = sql;
            tmpArr[16] = "(select sum(nvl(je,0)) from JHFPL where substr(drrq,1,6)=:sb_ym and fpzl in ('01','03') and stfsl<>0 and trnsmt_state=1 and yfpjc=ycgxx.jc and substr(djh,-2)='00'),wfbfpse=";
            tmpArr[17] = sql;
            tmpArr[18] = "(select sum(nvl(se,0)) from JHFPL where substr(drrq,1,6)=:sb_ym and fpzl in ('01','03') and stfsl<>0 and trnsmt_state=1 and yfpjc=ycgxx.jc and substr(djh,-2)='00')";

            sql = string.Concat(tmpArr);

            dataOperate.ExecuteNonQuery(sql);

            return;
        }

        /// <summary>
        /// 全票种申请
        /// </summary>
        public void qqsq_sb_add()
        {
            // The delete runs with an empty sb_ym before Ins_qqsq adds the QQFP rows.
            Del_by_sb_ym("SQMS_QQSQ","");
            Ins_qqsq();
        }

        /// <summary>
        /// tabName goes into the statement as given. sb_ym has its quotes doubled, so
        /// Del_by_sb_ym("SQMS_ZBSQ","2404") runs "delete from SQMS_ZBSQ where sb_ym='2404'".
        /// </summary>
        public void Del_by_sb_ym(string tabName, string sb_ym)
        {
            string sql = string.Empty;

            string[] tmpArr = new string[5];
            tmpArr[0] = "delete from ";
            tmpArr[1] = tabName;
            tmpArr[2] = " where sb_ym='";
            tmpArr[3] = (sb_ym ?? string.Empty).Replace("'", "''");
            tmpArr[4] = "'";
            sql = string.Concat(tmpArr);


            dataOperate.ExecuteNonQuery(sql);

            return;
        }


        /// <summary>
        /// 全票种申请
        /// </summary>
        public void Ins_qqsq()
        {
            // Columns map by position: ywlx fills sqfpzl, fplxdm fills spsl, and fpdm fills
            // spfpdm. splx_mc is fplxdm without its first three characters and its last one; for a
            // 9-character code, that is characters 4 to 8.
            string sql = "INSERT INTO SQMS_QQSQ( sbxh, splx_mc, sqfpzl, spsl, spfpdm, spfphm, sb_ym)SELECT swry_hw.sbxh, SUBSTR(fplxdm, 4, LENGTH(fplxdm) - 4) splx_mc, b.ywlx, swry_hw.fplxdm, swry_hw.fpdm, b.fphm, b.sb_ym FROM swry_hw INNER JOIN sqms_base b ON b.sbxh = swry_hw.sbxh WHERE b.ywlx = 'QQFP'";
            dataOperate.ExecuteNonQuery(sql);

            return;
        }

        /// <summary>
        ///  增补申请
        /// </summary>
        public void sqms_sb_add()
        {
            // Same order as qqsq_sb_add: clear SQMS_ZBSQ, then insert the ZBFP rows.
            Del_by_sb_ym("SQMS_ZBSQ","");
            Ins_sqms();
        }

        /// <summary>
        /// 增补申请
        /// </summary>
        public void Ins_sqms()
        {
            // zbfpyy is '0401', '0400' or '0402' by fplxdm group only when qyqr is '0'; otherwise
            // it is null. sksssj is the earliest jhfpl kprq for the sbxh, or null when there is
            // none. The inner joins drop rows that have no log_swryzt or log_qyfw match, and
            // several matches insert several rows.
            string sql = "INSERT INTO SQMS_ZBSQ( sbxh, zbfpyy, sksssj, sb_ym)" +
                        "SELECT swry_hw.sbxh," +
                        "case" +
                        " when log_qyfw.qyqr = '0' and swry_hw.fplxdm in ('fp_004_01','fp_007_01','fp_025_01')" +
                        " then '0401'" +
                        " when log_qyfw.qyqr = '0' and swry_hw.fplxdm in ('fp_004_03','fp_007_03','fp_025_03')" +
                        " then '0400'" +
                        " when log_qyfw.qyqr = '0' and swry_hw.fplxdm not in ('fp_004_01','fp_007_01','fp_025_01','fp_004_03','fp_007_03','fp_025_03')" +
                        " then '0402'" +
                        " else" +
                        " null" +
                        " end ,(SELECT MIN(fp.kprq) FROM   jhfpl fp WHERE  fp.sbxh = b.sbxh) AS sksssj, b.sb_ym FROM swry_hw INNER JOIN sqms_base b ON b.sbxh = swry_hw.sbxh INNER JOIN log_swryzt ON log_swryzt.SBXH = b.sbxh INNER JOIN log_qyfw ON log_qyfw.KHXH = log_swryzt.KHXH WHERE b.ywlx = 'ZBFP'";
            dataOperate.ExecuteNonQuery(sql);

            return;
        }
    }
}
