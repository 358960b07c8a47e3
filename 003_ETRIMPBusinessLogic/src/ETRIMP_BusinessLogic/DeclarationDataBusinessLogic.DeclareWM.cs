/*
 * Assembles the list of table descriptors for a declaration run, decides whether the warehouse
 * check window is open today, and applies the post-processing updates for a declaration year-month
 * and batch. GetTableSbDeclareWM builds the descriptors in a fixed order and adds some only when
 * IsHaveZeroRaxRate or ReadOptionXml return true. It then calls isCksh_Wm and clears ScFlag on two
 * head descriptors when that returns false. isCksh_Wm first reads sb_inf_head_wmsb and falls back
 * to the IEQD_SCSH_YAN record that GetSysKz reads from sysinf_kzxx. SetDataDealWithWM runs a fixed
 * sequence of update and insert calls, where the code from ReturnEwmcode feeds the two later code
 * updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using ETRIMP_Common;
using System.Web;
using EvmeBex;
 using Newtonsoft;using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 申报相关的后台逻辑
    /// </summary>
    public partial class DeclarationDataBusinessLogic
    {
        /// <summary>
        /// 获取申报所用dbf表info
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        /// <param name="isCksh"> 传出参数-是否仓库审核关?</param>
        /// <returns>申报所用dbf表info</returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public List<DeclareWM> GetTableSbDeclareWM(string sb_ym, string sb_pc, ref bool isCksh)
        {
            // Any exception while building the list is logged and turns into a null result, so
            // callers must check for null; if the failure comes before isCksh_Wm assigns isCksh,
            // the caller's value is left unchanged.
            try
            {
                #region -- DeclareWM赋值 --
                // Every descriptor is created with BagTypeWM.NON; the ones that need MX are
                // switched by the BagType assignments after construction, and those assignments
                // decide the final value.
                DeclareWM dec_ie_flag = new DeclareWM("IE_FLAG", "YIG_CUSTOM",
                    "", null, DeclareType.ALL, true, null, BagTypeWM.NON);

                DeclareWM dec_ceb3_multi = new DeclareWM("INVT_HEAD_MULTI_WAIPH", "INVT_MULTI_WAIPH",
                    "INVT_SEQ_NO", null, DeclareType.ALL, true, null, BagTypeWM.NON);

                DeclareWM dec_ceb4_multi = new DeclareWM("INVT_PAY_HEAD_MULTI_WAIPH", "INVT_PAY_DETAIL_MULTI_WAIPH",
                    "INVT_SEQ_NO", null, DeclareType.ALL, true, null, BagTypeWM.NON);

                DeclareWM dec_ceb6_multi = new DeclareWM("RECT_HEAD_MULTI_WAIPH", "RECT_MULTI_WAIPH",
                    "INVT_SEQ_NO", null, DeclareType.ALL, true, null, BagTypeWM.NON);

                DeclareWM dec_inf1 = new DeclareWM("INF1", "",
                    "", null, DeclareType.DBF, true, null, BagTypeWM.NON);
                dec_inf1.BagType = BagTypeWM.NON;

                DeclareWM dec_inf_head = new DeclareWM("SB_INF_HEAD_WMSB", "SB_INF1_WMSB",
                    "sb_ym,sb_pc", null, DeclareType.DBF, true, null, BagTypeWM.NON);

                DeclareWM dec_invt_head = new DeclareWM("CEB3_YCD_INVT_HEAD", "CEB3_YCD_INVT_BODY",
                    "PRE_ENTRY_SEQ_NO", null, DeclareType.ALL, true, null, BagTypeWM.NON);

                DeclareWM dec_invt_payment_head = new DeclareWM("CEB4_YCD_INVT_PAY_HEAD", "CEB4_YCD_INVT_PAY_DETAIL",
                    "PRE_ENTRY_SEQ_NO", null, DeclareType.ALL, true, null, BagTypeWM.NON);
                // These two CEB3/CEB4 head descriptors become MX and are also the only ones whose
                // ScFlag is cleared when the warehouse check is off.
                dec_invt_head.BagType = BagTypeWM.MX;
                dec_invt_payment_head.BagType = BagTypeWM.MX;

                DeclareWM dec_ceb2_multi = new DeclareWM("COP_HEAD_MULTI_WAIPH", "COP_MULTI_WAIPH",
                    "INVT_SEQ_NO", null, DeclareType.ALL, true, null, BagTypeWM.NON);

                DeclareWM dec_swap_cancel_detail = new DeclareWM("CEB6_YCD_RECT", "CEB6_YCD_RECT_BODY",
                    "PRE_ENTRY_SEQ_NO", null, DeclareType.ALL, true, null, BagTypeWM.NON);
                dec_ceb2_multi.BagType = BagTypeWM.MX;
                dec_swap_cancel_detail.BagType = BagTypeWM.MX;

                // The three DBF-only CEB2 descriptors are the only ones here created with a
                // non-null string array, each holding one element.
                DeclareWM dec_ceb2_invt_record_head = new DeclareWM("CEB2_YCD_COP_HEAD", "CEB2_YCD_COP_INFO",
                    "PRE_ENTRY_SEQ_NO", null, DeclareType.DBF, true, new string[] { "TRXN_MODE_COP" }, BagTypeWM.NON);

                DeclareWM dec_invt_head_wp = new DeclareWM("CEB2_YCD_PDIF_HEAD", "CEB2_YCD_PDIF_BODY",
                    "PRE_ENTRY_SEQ_NO", null, DeclareType.DBF, true, new string[] { "TRXN_MODE_PDIF" }, BagTypeWM.NON);

                DeclareWM dec_inf_head_sc = new DeclareWM("CEB2_YCD_CFIF_HEAD", "CEB2_YCD_CFIF_BODY",
                    "PRE_ENTRY_SEQ_NO", null, DeclareType.DBF, true, new string[] { "TRXN_MODE_CFIF" }, BagTypeWM.NON);
                #endregion

                dec_ie_flag.BagType = BagTypeWM.NON;
                dec_ceb3_multi.BagType = BagTypeWM.MX;
                dec_ceb4_multi.BagType = BagTypeWM.MX;
                dec_ceb6_multi.BagType = BagTypeWM.MX;
                dec_inf_head.BagType = BagTypeWM.NON;

                // The list order is the order of the Add calls, from IE_FLAG first to the CFIF
                // descriptor last, so code that walks the list sees the tables in this sequence.
                List<DeclareWM> declareTables = new List<DeclareWM>();
                declareTables.Add(dec_ie_flag);
                declareTables.Add(dec_ceb3_multi);
                declareTables.Add(dec_ceb4_multi);
                declareTables.Add(dec_inf1);
                declareTables.Add(dec_invt_head);
                declareTables.Add(dec_invt_payment_head);

                // The list ends with 10 entries when both optional checks are false and 13 when
                // both are true; dec_inf_head is built on every call but only added when
                // ReadOptionXml returns true.
                if (IsHaveZeroRaxRate())//是否零税率
                {
                    declareTables.Add(dec_ceb2_multi);
                    declareTables.Add(dec_swap_cancel_detail);
                }
                declareTables.Add(dec_ceb2_invt_record_head);
                declareTables.Add(dec_ceb6_multi);

                if (ReadOptionXml())
                {
                    declareTables.Add(dec_inf_head);
                }

                declareTables.Add(dec_invt_head_wp);
                declareTables.Add(dec_inf_head_sc);

                // The check runs after the list is built, so its result both goes out through the
                // ref parameter and adjusts descriptors already added.
                isCksh = isCksh_Wm();
                if (!isCksh)
                {
                    dec_invt_head.ScFlag = false;
                    dec_invt_payment_head.ScFlag = false;
                }

                return declareTables;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "DeclarationDataBusinessLogic.GetTableSbDeclareWM");
                return null;
            }
        }

        /// <summary>
        /// 判断是否仓库审核关：当前日期处于仓库审核关有效时间段内则为true，否则为false
        /// </summary>
        /// <returns></returns>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool isCksh_Wm()
        {
            bool return_value = false;
            try
            {
                // newTime and loginTime both hold today's date as yyyyMMdd; comparing such strings
                // as Int32 values keeps date order because year, month and day are written from
                // most to least significant.
                string newTime = DateTime.Now.Date.ToString("yyyyMMdd");
                string loginTime = DateTime.Now.ToString("yyyyMMdd");
                string dqTime = string.Empty;
                string DqTimeStr = string.Empty;

                // Only rows with modify_mark other than '2' whose st_date to end_date range covers
                // today are read; only the first returned row is examined, and no ORDER BY fixes
                // which row that is when several match.
                DataSet ds_cjfs = declarationDataOperate.QueryData("select cjfs_flag,st_date,end_date from sb_inf_head_wmsb where modify_mark<>'2' and to_char(st_date,'yyyyMMdd')<='" + loginTime + "' and to_char(end_date,'yyyyMMdd')>='" + loginTime + "'");
                try
                {
                    if (ds_cjfs != null && ds_cjfs.Tables.Count != 0 && ds_cjfs.Tables[0].Rows.Count != 0)
                    {
                        // A first row whose cjfs_flag is not '1' does not end the method; control
                        // falls through to the sysinf_kzxx check below.
                        if (ds_cjfs.Tables[0].Rows[0]["cjfs_flag"].ToString().Trim() == "1")
                        {
                            DqTimeStr = Convert.ToDateTime(ds_cjfs.Tables[0].Rows[0]["st_date"]).ToString("yyyyMMdd");
                            dqTime = Convert.ToDateTime(ds_cjfs.Tables[0].Rows[0]["end_date"]).ToString("yyyyMMdd");

                            // Re-compares the first row's range with today; a true result returns
                            // at once, and the finally block still disposes the DataSet.
                            if ((Convert.ToInt32(newTime) >= Convert.ToInt32(DqTimeStr)) && (Convert.ToInt32(newTime) <= Convert.ToInt32(dqTime)))
                            {
                                return true;
                            }
                        }
                    }
                }
                finally
                {
                    if (ds_cjfs != null)
                    {
                        ds_cjfs.Dispose();
                    }
                }

                #region --判断新旧仓库审核关是否有公告日期--

                string vSYSKZ_SC_OFF = string.Empty;
                string vSYSKZ_SC_FUTURE = string.Empty;
                string vSYSKZ_SC_OVER = string.Empty;
                // The IEQD_SCSH_YAN branch of GetSysKz limits the query to records whose range
                // covers today, so no matching record gives flag "0" and empty dates.
                GetSysKz("IEQD_SCSH_YAN", ref vSYSKZ_SC_OFF, ref vSYSKZ_SC_FUTURE, ref vSYSKZ_SC_OVER);

                // GetSysKz always sets flag, to either the stored value or "0". This test
                // therefore also requires both dates to be present.
                bool booFutrue = NumberManager.isNumerical(vSYSKZ_SC_OFF) && !string.IsNullOrEmpty(vSYSKZ_SC_FUTURE) && !string.IsNullOrEmpty(vSYSKZ_SC_OVER);//旧仓库审核这个公告日期是否有值

                if (booFutrue)
                {
                    #region--公告日期存在的情况情况下--

                    // ParseExact throws FormatException for a stored value that is not a valid
                    // yyyyMMdd date; the catch below rethrows it, so GetTableSbDeclareWM logs it
                    // and returns null.
                    DateTime dateFuture = DateTime.ParseExact(vSYSKZ_SC_FUTURE, "yyyyMMdd", CultureInfo.InvariantCulture);
                    DqTimeStr = dateFuture.ToString("yyyyMMdd");

                    DateTime dateOver = DateTime.ParseExact(vSYSKZ_SC_OVER, "yyyyMMdd", CultureInfo.InvariantCulture);
                    dqTime = dateOver.ToString("yyyyMMdd");

                    //旧仓库审核开始

                    if ((Convert.ToInt32(newTime) >= Convert.ToInt32(DqTimeStr)) && (Convert.ToInt32(newTime) <= Convert.ToInt32(dqTime)))
                    {
                        return_value = true;
                    }

                    //旧仓库审核结束
                    #endregion--公告日期存在的情况下--
                }
                else
                {
                    #region--旧仓库审核没有公告情况下--

                    // Missing dates, or a flag that fails isNumerical, leave the check off.
                    return_value = false;

                    #endregion--旧仓库审核没有公告情况下--
                }

                #endregion
            }
            catch
            {
                // The bare throw passes the exception up with its original stack trace, so callers
                // see failures from QueryData, GetSysKz or date parsing.
                throw;
            }

            return return_value;
        }

        /// <summary>
        /// 有无公告日期,无则启用新仓库，否则启用旧仓库
        /// </summary>
        /// <param name="kzlx"></param>
        /// <param name="flag"></param>
        /// <param name="st_date"></param>
        /// <param name="end_date"></param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void GetSysKz(string kzlx, ref string flag, ref string st_date, ref string end_date)
        {
            string kz_type;//在数据库database中存储的type

            // kz_type is the tail appended after "type in(", so each case must supply the closing
            // parenthesis itself, followed by any extra conditions.
            switch (kzlx)
            {
                // Matches records of either type; only the first returned row is used, so which
                // one wins depends on the order the database returns.
                case "EQW_SCSH_YAN":
                    kz_type = "'EQW_SCSH_YAN','IEQD_SCSH_YAN')";
                    break;
                // Appends a date filter after the closing parenthesis so only a record whose
                // st_date to end_date range includes today is returned.
                case "IEQD_SCSH_YAN":
                    DateTime dt = DateTime.Now;
                    string today = dt.ToString("yyyyMMdd");
                    string[] arr = new string[5];
                    arr[0] = "'IEQD_SCSH_YAN') and to_char(st_date,'yyyyMMdd')<='";
                    arr[1] = today;
                    arr[2] = "' and to_char(end_date,'yyyyMMdd')>='";
                    arr[3] = today;
                    arr[4] = "'";
                    kz_type = string.Concat(arr);
                    break;
                default:
                    // Any other type is quoted as a string literal with embedded single quotes
                    // doubled, and a null kzlx becomes the empty literal ''.
                    kz_type = "'" + (kzlx ?? string.Empty).Replace("'", "''") + "')";
                    break;
            }

            string sql = "select flag,to_char(st_date,'yyyyMMdd') as st_date,to_char(end_date,'yyyyMMdd') as end_date from sysinf_kzxx where type in(" + kz_type;

            DataSet ds = declarationDataOperate.QueryData(sql);
            try
            {
                // Only the first row is copied; DBNull columns become empty strings through
                // ToString, which the caller's emptiness checks treat as absent dates.
                if (ds != null && ds.Tables.Count != 0 && ds.Tables[0].Rows.Count != 0)
                {
                    flag = ds.Tables[0].Rows[0]["flag"].ToString();
                    st_date = ds.Tables[0].Rows[0]["st_date"].ToString();
                    end_date = ds.Tables[0].Rows[0]["end_date"].ToString();
                }
                else
                {
                    // When no row comes back the outputs are reset rather than left at the
                    // caller's values.
                    flag = "0";
                    st_date = "";
                    end_date = "";
                }
            }
            finally
            {
                // The DataSet is disposed on both paths, including when reading a column throws.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }
        }//函数结束

        /// <summary>
        /// 更新申报批次表
        /// </summary>
        /// <param name="sb_ym">申报年月</param>
        /// <param name="sb_pc">申报批次</param>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SetDataDealWithWM(string sb_ym, string sb_pc)
        {
            try
            {
                #region --在处理前先修改申报批次表中的modifyflag--

                // The batch table is marked with "I" for the year-month before any rows for sb_pc
                // are inserted.
                Upd_sysInf_ysb(sb_ym, "I");

                #endregion//在处理前先修改申报批次表中的modifyflag

                // Each body table is paired with its own code and copied under the batch number
                // sb_pc; the four calls run in this fixed order.
                insert_sb_ysb("INVT_PAY_DETAIL_MULTI_WAIPH", "I02", sb_pc);
                insert_sb_ysb("INVT_MULTI_WAIPH", "I01", sb_pc);
                insert_sb_ysb("COP_MULTI_WAIPH", "GG2", sb_pc);
                insert_sb_ysb("CEB6_YCD_RECT_BODY", "Q01", sb_pc);

                Upd_sb_ym_pc_mt(sb_ym, sb_pc);//清除表头标志位

                string flag;
                // CpinfoFlag's result selects the code from ReturnEwmcode, and that one code is
                // written by both UpdEwmcode for GG1 and UpdSysinfEwmcode, so the two updates
                // receive the same value.
                flag = CpinfoFlag();

                string eqscsh_xkey;
                eqscsh_xkey = ReturnEwmcode(flag);

                UpdEwmcode("GG1", eqscsh_xkey);
                UpdSysinfEwmcode(eqscsh_xkey);

                // Runs last, after the header flags and codes have been updated.
                UpdBgdSbztWM("L01", "INVT_MULTI_WAIPH", "xjxq", "", "");
            }
            catch (Exception ex)
            {
                // The exception is passed to ShowExceptionMsg instead of being rethrown here, and
                // steps that finished before the failure are not undone by this method.
                CommonFunctions.ShowExceptionMsg(ex, "BusinessLogicFunction.setDataDealWith");
            }
        }

    }
}
