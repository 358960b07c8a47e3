/*
 * Provides helper routines for declaration handling on DeclarationDataLogic. ReturnHzFieldDic
 * builds a map between declaration field names and their aliases, and the global
 * DeclareFeldVerwirrung setting picks how the aliases are formed. editTxt turns
 * underscore-separated names into camel-style names. GetUsdAmt and SelectTtshz build SQL text with
 * string formatting, doubling single quotes in sb_ym, and run it through dataOperate.
 * BuildDataCreateList reads the first row returned by SelectTtshz into four DataCreate items.
 * Declaration_MDT stores its arguments in instance state and then runs the declaration steps in a
 * fixed order.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using EvmeBex;
using CylaVio;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
 

namespace DradaZo
{
    public partial class DeclarationDataLogic
    {
        /// <summary>
        /// Builds a new dictionary on every call from a fixed, ordered list of TextResource field
        /// names. isFk picks the direction: when true, each key is the alias and each value is the
        /// field name; when false, the field name is the key and the alias is the value. If
        /// DeclareFeldVerwirrung matches neither Version1 nor Version2, no branch runs and the
        /// method returns an empty dictionary.
        /// </summary>
        public Dictionary<string, string> ReturnHzFieldDic(bool isFk)
        {
            Dictionary<string, string> fkDic = new Dictionary<string, string>();
            Dictionary<string, string> fkDic2 = new Dictionary<string, string>();
            Dictionary<string, string> sbDic = new Dictionary<string, string>();
            // The order of this list fixes the Tag numbers used under Version1. Every TextResource
            // value in it must be distinct, because a repeated value makes Dictionary.Add throw
            // ArgumentException.
            List<string> NSRSBSXYHZZB = new List<string>();
            if (NSRSBSXYHZZB.Count == 0)
            {
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.NSRMC);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.NSRSBH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SB_YM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SPARE5);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZCDZ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZCDZ_DH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.GJDM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.KHYH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.YHZH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSPD_SBFS);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_BGQZ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_JDZZF);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSPD_NSTBRSFZJLX);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSPD_NSTBRSFZJHM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSPD_NSTBRDH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.CWFZR_GDDH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.LXR_SJHM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_ZCQZ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.LXR_GDDH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.BBLX);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SWRY_SBBBRJSJ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_SFDBWTJC);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SBLY_SUBMIT_TYPE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SCJYDZ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SCJYDZ_DH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZCDZ_YB);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SCJYDZ_YB);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DJLX_DM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.KXC);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.JYFW);//新增经营范围
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.PERIOD_TYPE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.NSRSBR);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SWRY_LXR);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SWRY_LXRSJHM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.NSRSBRQ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.NSRSBRID);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SWRY_NSRSBRQ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SWRY_SJHM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.JDZZSY_HYDM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_QTYSQZ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_QTYSQZ_QD);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_SJSJEQZ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_QTYSQZ_ZD);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_QTYSQZ_HE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_QTYSQZ_SPZP);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.JDZZSY_QXDM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.PDLX_DM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_SYBL);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_SJSJ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.XXJD_SHZTJB);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.XXJD_JSPBZ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZS_CYWB);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZS_WBZL);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZS_WBCC);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZS_SBLSH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZS_YSZP_QTZPPZ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZS_ISHAS_CCLIST);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZS_YYZZBH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.TSXM_CODE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.TSXM_NAME);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_SLCPML);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_SLCPSL);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.CWFZR_SJHM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_SEPML);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_SEPSL);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_BSCPML);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_BSCPSL);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_ZLGDML);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_ZLGDSL);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.ZS_ISHAS_SAVEDOC);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_SNBL);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_JLSJ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_JLZGSDSE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_XFSL);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_JLQCSE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_XFQCSE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_YNSE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_YJSE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_SFHBSD);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_QTSH);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_SHJFSE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_DCSE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_SNFJJ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_JLDMJBL);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SB_QBJEZ);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_BQZSLZE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.DCJG_SYSB_SNZSLZE);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.SWRY_GLY_SJHM);
                NSRSBSXYHZZB.Add(ETRIMP_Common.TextResource.STAMPFLAG);
            }
            // Under Version1 each alias is "Tag" followed by the field's one-based position in the
            // list.
            if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung == ETRIMP_Common.CommonEnum.FeldVerwirrungVersion.Version1)
            {
                for (int i = 0; i < NSRSBSXYHZZB.Count; i++)
                {
                    if (isFk)
                    {
                        if (fkDic.Count > 0)
                        {
                            return fkDic;
                        }
                        // For example, with i = 0 and the first entry NSRMC, this adds the key
                        // "Tag1" with the value of NSRMC.
                        sbDic.Add("Tag" + (i + 1), NSRSBSXYHZZB[i]);
                    }

                    else
                    {
                        if (fkDic2.Count > 0)
                        {
                            return fkDic2;
                        }
                        // This is the same pairing in the other direction: the field name is the
                        // key and "Tag" plus the position is the value.
                        sbDic.Add(NSRSBSXYHZZB[i], "Tag" + (i + 1));
                    }
                }
            }
            // Under Version2 most fields alias to themselves, so the map is an identity map apart
            // from the special cases below.
            if (ETRIMP_Common.GlobalSystemParam.DeclareFeldVerwirrung == ETRIMP_Common.CommonEnum.FeldVerwirrungVersion.Version2)
            {
                // The alias for these six fields is their lower-case form rather than their own
                // name.
                string[] arrVersion2 = { ETRIMP_Common.TextResource.ZZS_YSZP_ZCQZ, ETRIMP_Common.TextResource.SWRY_LXR, ETRIMP_Common.TextResource.SWRY_LXRSJHM, ETRIMP_Common.TextResource.ZZS_YSZP_SJSJEQZ, ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_SYBL, ETRIMP_Common.TextResource.ZZS_YSZP_HHCPPSZ_SJSJ };
                for (int i = 0; i < NSRSBSXYHZZB.Count; i++)
                {
                    if (isFk)
                    {
                        if (fkDic.Count > 0)
                        {
                            return fkDic;
                        }
                        if (arrVersion2.Contains(NSRSBSXYHZZB[i]))
                        {
                            // If a lower-cased alias equals another entry already in the
                            // dictionary, Add throws.
                            sbDic.Add(NSRSBSXYHZZB[i].ToLower(), NSRSBSXYHZZB[i]);
                        }
                        else if (ETRIMP_Common.TextResource.CWFZR_SJHM.Equals(NSRSBSXYHZZB[i]))
                        {
                            // CWFZR_SJHM is the only field given a fixed literal alias,
                            // "CWFZR_SJHM1".
                            sbDic.Add("CWFZR_SJHM1", ETRIMP_Common.TextResource.CWFZR_SJHM);
                        }
                        else
                        {
                            sbDic.Add(NSRSBSXYHZZB[i], NSRSBSXYHZZB[i]);
                        }
                    }

                    else
                    {
                        if (fkDic2.Count > 0)
                        {
                            return fkDic2;
                        }
                        // This mirrors the isFk branch with keys and values swapped, so both
                        // directions use the same aliases.
                        if (arrVersion2.Contains(NSRSBSXYHZZB[i]))
                        {
                            sbDic.Add(NSRSBSXYHZZB[i], NSRSBSXYHZZB[i].ToLower());
                        }
                        else if (ETRIMP_Common.TextResource.CWFZR_SJHM.Equals(NSRSBSXYHZZB[i]))
                        {
                            sbDic.Add(ETRIMP_Common.TextResource.CWFZR_SJHM, "CWFZR_SJHM1");
                        }
                        else
                        {
                            sbDic.Add(NSRSBSXYHZZB[i], NSRSBSXYHZZB[i]);
                        }
                    }
                }
            }
            if (isFk)
            {
                fkDic = sbDic;
            }
            else
            {
                fkDic2 = sbDic;
            }
            // The caller gets sbDic itself, filled by whichever version branch ran.
            return sbDic;
        }

        /// <summary>
        /// 修改内容
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string editTxt(string columnName)
        {
            // A null columnName throws NullReferenceException here. A name ending in an underscore
            // throws IndexOutOfRangeException, because no character follows the underscore.
            if (columnName.Contains("_"))
            {
                // Each pass rewrites the first underscore and the character after it into that
                // character upper-cased. For example, "a_b" becomes "aB". The recursion ends when
                // the name has no underscore left.
                columnName = columnName.Replace("_" + columnName[columnName.IndexOf('_') + 1].ToString(), columnName[columnName.IndexOf('_') + 1].ToString().ToUpper());
                // Replace changes every occurrence of the same two-character pair in one pass. For
                // example, "a_b_b" becomes "aBB" in a single step. A double underscore collapses
                // step by step: "a__b" becomes "a_b" and then "aB".
                return editTxt(columnName);
            }
            else
            {
                return columnName;

            }
        }

        /// <summary>
        /// 获取所属期的申报金额
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public string GetUsdAmt(string sb_ym)
        {
            string sbdqydm_sql = ""; ;
            try
            {
                // The query sums declarable_amt per zsdqydm for the period, leaving out rows whose
                // lrr_dm is "T_KFPT". isnull makes each group's sum 0.00 rather than NULL.
                sbdqydm_sql = string.Format(@"select zsdqydm,isnull(sum(declarable_amt),0.00) as se from ETRIMP_ALLDECLAREDATA where sb_ym ='{0}' and lrr_dm<>'{1}' group by zsdqydm", (sb_ym ?? string.Empty).Replace("'", "''"), "T_KFPT");

                // The result of SelectDataTable is cast to DataSet, so an object of another type
                // throws InvalidCastException and is passed on by the catch.
                DataSet ds = (DataSet)dataOperate.SelectDataTable(sbdqydm_sql);

                string sbdqydm = string.Empty;
                using (ds)
                {
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        // Only the amount column of the first row is read. If the table has no
                        // rows, Rows[0] throws, and the exception is passed on by the catch below.
                        sbdqydm = ds.Tables[0].Rows[0][1].ToString();
                    }
                }
                // The value stays empty only when no DataSet or no table came back. In that case
                // the method returns "0", not "0.00".
                if (sbdqydm.Equals(""))
                {
                    return "0";
                }
                else
                {
                    // The amount is rounded to two places with halves going away from zero. For
                    // example, 12.345 gives "12.35" and -0.005 gives "-0.01". A value that cannot
                    // be converted to decimal throws FormatException.
                    decimal se = Decimal.Round(Convert.ToDecimal(sbdqydm.ToString()), 2, MidpointRounding.AwayFromZero);
                    return se.ToString("0.00");
                }
                
            }
            catch (Exception)
            {
                // throw; passes the original exception and its stack trace on to the caller
                // unchanged.
                throw;
            }
        }

        /// <summary>
        /// Performs no check and returns true on every call.
        /// </summary>
        public bool CheckPath()
        {
            return true;

        }

        /// <summary>
        /// 查询所属期数据
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <returns></returns>
        public DataSet SelectTtshz(string sb_ym)
        {
            DataSet ds = new DataSet();
            string sql = "";
            // Selects every column of T_DACJJ for the period, restricted to rows whose YNSDL is
            // '98.4'. The result comes back as a DataSet from dataOperate.
            sql = string.Format("select * from T_DACJJ  where sb_ym = '{0}' and YNSDL = '98.4' ", (sb_ym ?? string.Empty).Replace("'", "''"));
            ds = (DataSet)dataOperate.SelectDataTable(sql);
            return ds;
        }

        /// <summary>
        /// Reads four values from the first row of SelectTtshz and wraps each one in a DataCreate
        /// with a fixed label. Any failure, such as a missing table, a missing row or a missing
        /// column, is logged, and an empty list is returned instead.
        /// </summary>
        public List<DataCreate> BuildDataCreateList(string sb_ym)
        {
            try
            {
                List<DataCreate> datald = new List<DataCreate>();
                DataSet ds = SelectTtshz(sb_ym);
                // Rows[0] throws when the query returns no rows. The catch below then turns that
                // into an empty result.
                string nsrsbh = ds.Tables[0].Rows[0]["NSRSBH"].ToString();
                string nsrmc = ds.Tables[0].Rows[0]["NSRMC"].ToString();
                // Columns are looked up by the string values of TextResource.ZCDZ and
                // ZZS_YSZP_QTYSQZ_ZD, so each of those strings must name a column of T_DACJJ.
                string name = ds.Tables[0].Rows[0][ETRIMP_Common.TextResource.ZCDZ].ToString();
                string phone_no = ds.Tables[0].Rows[0][ETRIMP_Common.TextResource.ZZS_YSZP_QTYSQZ_ZD].ToString();
                // The labels are paired with values in exactly this way: SWRY_LXR gets nsrsbh,
                // SWRY_GLY gets nsrmc, SWRY_LXRSJHM gets the ZCDZ column, and SWRY_GLY_SJHM gets
                // the ZZS_YSZP_QTYSQZ_ZD column. The items are added to the list in that order.
                DataCreate dt1 = new DataCreate("SWRY_LXR", nsrsbh);
                DataCreate dt2 = new DataCreate("SWRY_GLY", nsrmc);
                DataCreate dt3 = new DataCreate("SWRY_LXRSJHM", name);
                DataCreate dt4 = new DataCreate("SWRY_GLY_SJHM", phone_no);
                List<Dictionary<string, string>> defList = new List<Dictionary<string, string>>();
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("", "");
                datald.Add(dt1);
                datald.Add(dt2);
                datald.Add(dt3);
                datald.Add(dt4);
                
                
                return datald;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "内蒙古城综费地方零报特殊处理异常！");
                // A new empty list lets callers iterate the result without a null check.
                return new List<DataCreate>();
            }
        }

        /// <summary>
        /// 申报
        /// </summary>
        /// <param name="sb_ym"></param>
        /// <param name="sb_pc"></param>
        public object[] Declaration_MDT(string sb_ym, string sb_pc, string path, bool isAddCrypt, string caPwd,bool isHaveUp, string isHaveMsg)
        {
            try
            {
                // The period, batch, encryption flag, CA password, upload flags, SbType MDT and
                // DeclarationMode DS_TSSB are stored on the instance before any declaration step
                // runs.
                DeclarePeriod = sb_ym;
                SbPc = sb_pc;
                AddCrypt = isAddCrypt;
                CaPassword = caPwd;
                IsHaveUpLoad = isHaveUp;
                IsHaveUpLoadMsg = isHaveMsg;
                SbType = ETRIMP_Common.CommonEnum.SbType.MDT;
                bool IsEWM = false;
                DeclarationMode = ETRIMP_Common.TextResource.DS_TSSB;
                // GetTableSbDeclareWM returns the list that is handed to SC_TssbInfoNewWM, and it
                // sets IsEWM through ref. IsEWM starts as false, so it stays false unless the call
                // changes it.
                List<ETRIMP_BusinessLogic.DeclareWM> sk = GetTableSbDeclareWM(sb_ym, sb_pc, ref IsEWM);
                SetDataDealWithWM(sb_ym, sb_pc);
                // This step receives the list and flag from the first step, DS_TSSB as the mode,
                // an empty string and an empty string array. Its result array is what the method
                // returns.
                object[] resObjs = SC_TssbInfoNewWM(sb_ym, sb_pc, path, sk, IsEWM, "", ETRIMP_Common.TextResource.DS_TSSB, new string[] { });
                // DelSbData runs only after SC_TssbInfoNewWM returns normally. An exception in any
                // earlier step jumps to the catch and skips it.
                DelSbData();
                return resObjs;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "申报网报数据处理异常");
                // On any failure the exception is logged and the method returns null, so callers
                // must check for null before using the result.
                return null;
            }
           
        }
    }
}
