/*
 * Runs pre-declaration checks on import/export declaration copy tables and reports the outcomes as
 * flags in a result dictionary. chkjl_sb walks the declares in obj[0] and queries each non-JLSB
 * copy table through Chk_sbData, Chk_baBicode and Get_jhjkck. It writes its flags and a rounded
 * ratio into the dictionary passed as obj[2]. The other methods join ETRIMPCheckConstants
 * fragments with the declaration month or year and return a DataSet or a scalar code via
 * _dataOperate. CheckjlsbData combines three such codes into one pass or fail answer.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Entities.PlatFormEntities.SystemInfoEntities;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;

using CaldaNia;
using System.Data.Common;

namespace TalviFen
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// 进行进出口申报表信息数据校验
        /// </summary>
        /// <param name="obj"></param>
        public void chkjl_sb(object[] obj)
        {
            // obj must hold a List<Declare> at index 0 and a Dictionary<string, object> at index
            // 2; a wrong type throws InvalidCastException. Index 1 is not read here.
            List<Declare> aList = (List<Declare>)obj[0];
            Dictionary<string, object> resultMessage = (Dictionary<string, object>)obj[2];
            // Each flag starts true and is only ever set to false, so one failing declare fails
            // that check for the whole run.
            bool JLSB_IsHgspxx = true, JLSB_IsHgsscpxx = true, SB_IsHgspxx = true, JLSB_IsHgyqzc = true, isSpBaBgYz = true, BG_isHgbz = true;

            string errMsg = "";
            decimal yzl_ljz = 0;
            bool BG_isHgspxxTable = true;

            DataSet dt = new DataSet();
            foreach (Declare aDeclare in aList)
            {
                if (aDeclare.DeclareTypeCode != DeclareTypeConstants.JLSB)
                {
                    dt = Chk_sbData(aDeclare.JkCopyTableName, this.SbYm, "", this.SystemInfoEntitiesInfo.NsrxzDm);
                    if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
                    {
                        // A nonzero JLSB_IsHgspxx value in the first result row turns the flag
                        // false, and once false it stays false. The row's SBJLJgbdJgbd value is
                        // stored on the declare and gates the checks below.
                        JLSB_IsHgspxx = Convert.ToInt32(dt.Tables[0].Rows[0][ETRIMPCheckConstants.JLSB_IsHgspxx].ToString()) == 0 ? JLSB_IsHgspxx : false;
                        aDeclare.SBJLJgbdJgbd = Convert.ToInt32(dt.Tables[0].Rows[0][ETRIMPCheckConstants.SBJLJgbdJgbd].ToString());
                    }
                    // The first failing table ends the loop, so later declares are neither checked
                    // nor updated.
                    if (!JLSB_IsHgspxx)
                    {
                        break;
                    }
                    //商品备案变更的情况
                    if (aDeclare.JkCopyTableName == ETRIMPCheckConstants.SB_IsSbjslbgbd && _dataOperate.GetValue(aDeclare.JkCopyTableName, ETRIMPCheckConstants.CkNsrsbh) > 0)
                    {
                        SB_IsHgspxx = false;
                    }

                    // Only the SB_IsSbjslbgbd table with a positive SBJLJgbdJgbd gets these
                    // checks. A Chk_baBicode result above 1 fails BG_isHgbz, and any positive
                    // CkSbbh value fails BG_isHgspxxTable.
                    if (aDeclare.SBJLJgbdJgbd > 0 && aDeclare.JkCopyTableName == ETRIMPCheckConstants.SB_IsSbjslbgbd)
                    {
                        if (Chk_baBicode(aDeclare.JkCopyTableName, this.SbYm) > 1)
                        {
                            BG_isHgbz = false;
                        }
                        if (_dataOperate.GetValue(aDeclare.JkCopyTableName, ETRIMPCheckConstants.CkSbbh) > 0)
                        {
                            BG_isHgspxxTable = false;
                        }
                    }
                    if (aDeclare.SBJLJgbdJgbd > 0 && aDeclare.JkCopyTableName == ETRIMPCheckConstants.SB_IsSbjslbgbd)
                    {
                        decimal jhyk_ljz_je = 0, jhck_ljz_je = 0;
                        // The result is assigned to both dtJhyk and dt and is disposed when the
                        // block ends. Chk_sbData reassigns dt on the next declare.
                        using (DataSet dtJhyk = dt = Get_jhjkck(aDeclare.JkCopyTableName, this.SbYm))
                        {
                            if (dtJhyk != null && dtJhyk.Tables.Count > 0 && dtJhyk.Tables[0].Rows.Count > 0)
                            {
                                jhyk_ljz_je = Convert.ToDecimal(dtJhyk.Tables[0].Rows[0][ETRIMPCheckConstants.JHYK_LJZ_JE].ToString());
                                jhck_ljz_je = Convert.ToDecimal(dtJhyk.Tables[0].Rows[0][ETRIMPCheckConstants.JHCK_LJZ_JE].ToString());
                            }
                        }
                        if (jhck_ljz_je > 0)
                        {
                            // yzl_ljz is a percentage: 30 over 120 gives 25. When the export total
                            // is zero, the previous value is kept; it starts at 0.
                            yzl_ljz = (jhyk_ljz_je / jhck_ljz_je) * 100;
                        }
                        // A ratio below 0 or above 100, such as 150 from 180 over 120, fails
                        // isSpBaBgYz.
                        if (yzl_ljz < 0 || yzl_ljz > 100)
                        {
                            isSpBaBgYz = false;
                        }
                    }
                }
            }

            // Dictionary.Add throws ArgumentException on an existing key, so the dictionary must
            // not already hold any of these keys.
            resultMessage.Add(ETRIMPCheckConstants.JLSB_IsHgspxx, JLSB_IsHgspxx);
            resultMessage.Add(ETRIMPCheckConstants.JLSB_IsHgsscpxx, JLSB_IsHgsscpxx);
            resultMessage.Add(ETRIMPCheckConstants.SB_IsHgspxx, SB_IsHgspxx);
            resultMessage.Add(ETRIMPCheckConstants.JLSB_IsHgyqzc, JLSB_IsHgyqzc);
            resultMessage.Add(ETRIMPCheckConstants.IsSpBaBgYz, isSpBaBgYz);
            resultMessage.Add(ETRIMPCheckConstants.DG_IsHgbz, BG_isHgbz);
            resultMessage.Add(ETRIMPCheckConstants.SBJLXXHJ_SHOW, errMsg);
            // Rounded to five places with midpoints away from zero, so 33.333335 gives 33.33334.
            resultMessage.Add(ETRIMPCheckConstants.YZL_LJZ, Math.Round(yzl_ljz, 5, MidpointRounding.AwayFromZero));
            resultMessage.Add(ETRIMPCheckConstants.BG_IsHgspxxTable, BG_isHgspxxTable);
        }

        /// <summary>
        /// 申报数据校验查询
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <param name="sq_ym"></param>
        /// <param name="nsrlb"></param>
        /// <returns></returns>
        public DataSet Chk_sbData(string tabName, string sb_ym, string sq_ym, string nsrlb)
        {
            string strSql = string.Empty;
            string wjlb = "";

            // The query combines tabName filtered by declaredate <= sb_ym, then CHK_SBDATA_SQL1 to
            // SQL3 around sq_ym, then SQL4 plus a closing fragment. sb_ym and sq_ym go in
            // unquoted, so each must read as a valid SQL value.
            string[] arry = { "select * from ", tabName, " a where 1=1 and a.declaredate <= ", sb_ym, ETRIMPCheckConstants.CHK_SBDATA_SQL1, sq_ym, ETRIMPCheckConstants.CHK_SBDATA_SQL2, tabName, " a where 1=1 and a.declaredate <= ", sq_ym, ETRIMPCheckConstants.CHK_SBDATA_SQL3 };
            strSql = string.Concat(arry);

             // The SQL5 ending is used only for the DG_SB table when nsrlb equals
             // CHK_SBDATA_NSRLB; every other combination ends with SQL6.
             if (tabName == DeclareTypeConstants.DG_SB && nsrlb == ETRIMPCheckConstants.CHK_SBDATA_NSRLB)
             {
                 string[] arry2 = { strSql, ETRIMPCheckConstants.CHK_SBDATA_SQL4, tabName, " a where 1=1 and a.declaredate <= ", sb_ym, ETRIMPCheckConstants.CHK_SBDATA_SQL5 };
                 strSql = string.Concat(arry2);
             }
             else
             {
                 string[] arry3 = { strSql, ETRIMPCheckConstants.CHK_SBDATA_SQL4, tabName, " a where 1=1 and a.declaredate <= ", sb_ym, ETRIMPCheckConstants.CHK_SBDATA_SQL6 };
                 strSql = string.Concat(arry3);
             }
             if (wjlb == ETRIMPCheckConstants.CHK_SBDATA_WJLB && tabName == ETRIMPCheckConstants.CHK_SBDATA_BZTABLE)
             {
                 strSql = strSql + " and sb.bjsm ='审核办结SHT'";
             }

            return _dataOperate.ExecuteDataSet(strSql);
        }

        /// <summary>
        /// 校验部分是否进行一线进出系统账册编号查询
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public int Chk_baBicode(string tabName, string sb_ym)
        {
            string strSql = string.Empty;
            // rownum=1 stops at one row, so this returns by_bdye_row_id from the first match
            // rather than a count. No row gives 0.
            string[] arry = { "select by_bdye_row_id  from ", tabName, " a where 1=1 and a.declaredate <= ", sb_ym, " and rownum=1 " };
             strSql =string.Concat(arry);

            object obj = _dataOperate.ExecuteScalar(strSql);
            return obj != null ? Convert.ToInt32(obj.ToString()) : 0;

        }


        /// <summary>
        /// 进出口申报表进料、出料申报数
        /// </summary>
        /// <param name="tabName"></param>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet Get_jhjkck(string tabName, string sb_ym)
        {
            string strSql = string.Empty;
            // A union builds two labelled parts. Part 1 is avg(declarenum) times sum(hgcs_dj) over
            // rows with hgcs_dj set, and part 2 is avg(mountnumjf) times sum(mountmoneyjf) over
            // rows with mountmoneyjf set. The outer sums turn them into one row with the
            // JHYK_LJZ_JE and JHCK_LJZ_JE columns. Example: declarenum 2 and 4 with hgcs_dj 10 and
            // 5 give 3 times 15 = 45.
            string[] arry = { "select sum(case when t.lx = 1 then t.fff else 0 end) as ", ETRIMPCheckConstants.JHYK_LJZ_JE, ", sum(case when t.lx = 2 then t.fff else 0 end) as ", ETRIMPCheckConstants.JHCK_LJZ_JE, " from ( select 1 as lx, avg(a.declarenum)*sum(a.hgcs_dj) as fff from ", tabName, " a where 1=1 and a.declaredate <= ", sb_ym, " and 1 = (case when a.hgcs_dj is null then 0 else 1 end)  union all select 2 as lx, avg(a.mountnumjf)*sum(a.mountmoneyjf) as fff from ", tabName, " a where 1=1 and a.declaredate <= ", sb_ym, " and 1 = (case when a.mountmoneyjf is null then 0 else 1 end) ) t " };
             strSql =string.Concat(arry);

             return _dataOperate.ExecuteDataSet(strSql);


        }



        #region 基础方法

        /// <summary>
        /// 是否进出口申报表校验
        /// </summary>
        /// <param name="sbym"></param>
        /// <returns></returns>
        public bool CheckjlsbData(string sbym)
        {
            string djxh;
            int result;

            // The first four characters of sbym form the year passed to the Check_ queries, while
            // the full sbym feeds the GetValue conditions. An sbym shorter than four characters
            // throws.
            djxh = sbym.Substring(0, 4);

            result = Check_jlsb_sby(djxh);
            // Each of these checks queries its code only when GetValue finds matching rows for the
            // month, and passes only when that code is 0. With no rows the check is false.
            bool bjlsbcheck = _dataOperate.GetValue(ETRIMPCheckConstants.JLSB_RDBG_TABLE, (ETRIMPCheckConstants.JLSB_SBYM_WHERE + sbym + ETRIMPCheckConstants.JLSB_RDBG_WHERE_END)) > 0 ? Check_jlsbrdbg_sby(djxh) == 0 : false;
            bool brdzxcheck = _dataOperate.GetValue(ETRIMPCheckConstants.JLSB_RDZX_TABLE, (ETRIMPCheckConstants.JLSB_SBYM_WHERE + sbym + ETRIMPCheckConstants.JLSB_RDZX_WHERE_END)) > 0 ? Check_jlsbrdzx_sby(djxh) == 0 : false;
            // Decision order: a year code of 0 or below passes outright, and any code other than 1
            // fails. Code 1 passes if either the RDZX or the RDBG check passed. Example: code 1
            // with bjlsbcheck true and brdzxcheck false returns true.
            if (result <= 0)
            {
                return true;
            }
            if (result != 1)
            {
                return false;
            }
            if (brdzxcheck)
            {
                return true;
            }
            return bjlsbcheck;
        }

        /// <summary>
        /// 是否进出口申报转储校验
        /// 返回结果，0 校验合格 ；1 校验不合格；2.申报数据没转储；3.无此单据
        /// </summary>
        /// <param name="sby"></param>
        /// <returns></returns>
        public int Check_jlsb_sby(string sby)
        {
            string sql;

            sql = ETRIMPCheckConstants.JLSB_SBY_SQL + sby;
            object obj = _dataOperate.ExecuteScalar(sql);


            // No result returns 0, the passing code; otherwise the scalar's text is parsed as the
            // code.
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(obj.ToString());
            }
        }


        /// <summary>
        /// 是否进出口个人物品申报校验
        /// 返回结果，0 校验合格 ；1 校验不合格；2.申报数据没转储；3.无此单据
        /// </summary>
        /// <param name="sby"></param>
        /// <returns></returns>
        public int Check_jlsbrdbg_sby(string sby)
        {
            StringBuilder aa = new StringBuilder();
            string sql;

            // The query shares SQL1 to SQL3 with Check_jlsbrdzx_sby and differs only in the fourth
            // fragment. The year is appended last, so the joined fragments must end where a value
            // belongs.
            aa.Append(ETRIMPCheckConstants.JLSB_RD_SQL1);
            aa.Append(ETRIMPCheckConstants.JLSB_RD_SQL2);
            aa.Append(ETRIMPCheckConstants.JLSB_RD_SQL3);
            aa.Append(ETRIMPCheckConstants.JLSB_RDBG_SQL4);
            sql = aa.ToString() + sby;

            object obj = _dataOperate.ExecuteScalar(sql);

            if (obj == null)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(obj.ToString());
            }
        }

        /// <summary>
        /// 是否进出口转储申报转储核查
        /// 返回结果，0 校验合格 ；1 校验不合格；2.申报数据没转储；3.无此单据
        /// </summary>
        /// <param name="sby"></param>
        /// <returns></returns>
        public int Check_jlsbrdzx_sby(string sby)
        {
            StringBuilder aa = new StringBuilder();
            string sql;

            aa.Append(ETRIMPCheckConstants.JLSB_RD_SQL1);
            aa.Append(ETRIMPCheckConstants.JLSB_RD_SQL2);
            aa.Append(ETRIMPCheckConstants.JLSB_RD_SQL3);
            // RDZX_SQL4 takes the place of RDBG_SQL4; the rest of the query and the null-to-0 rule
            // match Check_jlsbrdbg_sby.
            aa.Append(ETRIMPCheckConstants.JLSB_RDZX_SQL4);
            sql = aa.ToString() + sby;

            object obj = _dataOperate.ExecuteScalar(sql);


            if (obj == null)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(obj.ToString());
            }
        }

        public DataSet Chk_hgdjc_no_sb(string sb_ym)
        {
            StringBuilder aa = new StringBuilder();
            aa.Append(ETRIMPCheckConstants.HGDJC_NO_SB_SQL1);
            aa.Append(ETRIMPCheckConstants.HGDJC_NO_SB_SQL2);
            aa.Append(ETRIMPCheckConstants.HGDJC_NO_SB_SQL3);
            aa.Append(ETRIMPCheckConstants.HGDJC_NO_SB_SQL4);

          // The four fragments are joined and sb_ym is appended unquoted at the very end, so
          // HGDJC_NO_SB_SQL4 must leave the statement ready for that value.
          return _dataOperate.ExecuteDataSet(aa.ToString() + sb_ym);
        }

        #endregion
    }

}
