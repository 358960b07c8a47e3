/*
 * Validates the fields of a declaration form and derives its plan allocation rate. Each method
 * reads current field values through the inherited GetValue, and most also use the inherited
 * tableName, keyName or keyValue. Database lookups go through a shared BizLogic instance, usually
 * as counts where a positive result means a conflicting row exists. Failures are reported with
 * SetMsg against the offending field. The two amount methods also compute the rate from the two
 * amounts and write it back with SetValue. The methods share no state besides the BizLogic field
 * and can run in any order.
 */
using System;
using System.Linq;
using ETRIMP_BusinessLogic;
using ElraDor;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entities;
namespace TalviFen
{
    /// <summary>
    /// CheckBizLogic 校验
    /// </summary>
    public class CheckBizLogic : AddUpdBaseBizLogic
    {
        /// <summary>
        /// A single BizLogic instance is created with this object and serves every database count
        /// and maximum lookup below.
        /// </summary>
        private readonly BizLogic bizLogic = new BizLogic();

        /// <summary>
        /// 【录转备案申报】申报单号 校验
        /// </summary>
        public void jlba_sb_sb_ym_fv()
        {
            // Only the jlb_feet_confirm entity is checked; the duplicate-number query runs only
            // when no reported record was found, so at most one message is set.
            if (entityName == "jlb_feet_confirm")
            {
                if (bizLogic.Check_jlba_sbflag(tableName) > 0)
                {
                    SetMsg("jlba_sb_sb_ym", "【录转备案】已经存在已上报记录", true);
                }
                else if (bizLogic.Check_jlba_sbym_same(tableName, (string)GetValue("jlba_sb_sb_ym"), keyName, keyValue) > 0)
                {
                    SetMsg("jlba_sb_sb_ym", "【录转备案】已经存在相同的申报单号", true);
                }
            }
        }
        /// <summary>
        /// 录转备案申报页面 合格单号 校验
        /// </summary>
        public void jlba_sb_hgdjc_no_fv()
        {
            var v = (string)GetValue("jlba_sb_hgdjc_no");
            string table = tableName;
            if ("".Equals(v))
            {
                // An empty number is accepted only for the jlb_use and library_use_transfer
                // tables; for any other table the method reports and stops.
                if (table != TableNames.jlb_use && table != TableNames.library_use_transfer)
                {
                    SetMsg("jlba_sb_hgdjc_no", "合格证号不能为空或数据库不存在相同的数据", true);
                    return;
                }
            }
            else if (!"使拨".Contains(v.Substring(0, 1)))
            {
                // A non-empty number must start with one of the two characters in the literal. A
                // mismatch is reported but does not stop the check below.
                SetMsg("jlba_sb_hgdjc_no", "单据头前缀与所在表不匹配", true);
            }
            // This check also runs after an empty value was accepted or a prefix error was set,
            // but it only applies to the jlb_unfinished_use table.
            if (table == TableNames.jlb_unfinished_use && bizLogic.Check_jlba_hgdjcno(table, (string)GetValue("jlba_sb_hgdjc_no"), keyName, keyValue) > 0)
            {
                SetMsg("jlba_sb_hgdjc_no", "使用转录转备案,无需再次申报", true);
            }
        }
        /// <summary>
        /// 【录转备案申报】问卷编码
        /// </summary>
        public void jlba_sb_bicode_fv()
        {
            if ((string)GetValue("jlba_sb_bicode") == "")
            {
                return;
            }
            //判重
            if (bizLogic.Check_jlba_bicodeId(tableName, (string)GetValue("jlba_sb_sb_ym"), (string)GetValue("jlba_sb_bicode"), keyName, keyValue) > 0)
            {
                SetMsg("jlba_sb_bicode", "数据库已存在相同的【问卷编码】，不允许再次录入", true);
            }
        }
        /// <summary>
        ///【录转备案申报】金额校验并计算计划分配率
        /// </summary>
        /// <param name="isSetValue">if set to <c>true</c> [is set value].</param>
        /// <param name="isShowError">if set to <c>true</c> [is show error].</param>
        public void scdj_sb_jhjk_amt_fv(bool isSetValue, bool isShowError)
        {
            decimal d_jhjk_amt = CommonFunctions.ToDecimal((string)GetValue("jlba_sb_jhjk_amt"));
            decimal d_jhck_amt = CommonFunctions.ToDecimal((string)GetValue("jlba_sb_jhck_amt"));
            if (isShowError)
            {
                if (d_jhjk_amt <= 0)
                {
                    SetMsg("jlba_sb_jhjk_amt", "【付汇申请折美元金额】不能小于等于0", true);
                }
                // When the second amount is zero this comparison is skipped entirely.
                if (d_jhjk_amt >= d_jhck_amt && d_jhck_amt != 0)
                {
                    SetMsg("jlba_sb_jhjk_amt", "【付汇申请折美元金额】不能大于等于9999999.99999", true);
                }
            }
            if (isSetValue)
            {
                decimal D_ExchangeRate = 0;
                if (d_jhck_amt != 0)
                {
                    // The rate is the first amount as a percentage of the second. For example, 50
                    // / 200 * 100 = 25, while 20 / 1 * 100 = 2000 is clamped to 999.99999. A zero
                    // second amount leaves the rate at 0.
                    D_ExchangeRate = d_jhjk_amt / d_jhck_amt * 100;
                    if (D_ExchangeRate > 999.99999m)
                    {
                        D_ExchangeRate = 999.99999m;
                    }
                    if (D_ExchangeRate < -99.99999m)
                    {
                        D_ExchangeRate = -99.99999m;
                    }
                }
                // The rate is rounded to five decimal places with midpoint values rounded away
                // from zero before it is stored.
                SetValue("jlba_sb_jhfpl", Math.Round(D_ExchangeRate, 5, MidpointRounding.AwayFromZero), true);
            }
        }
        /// <summary>
        ///【录转备案申报】金额校验并计算计划分配率
        /// </summary>
        /// <param name="isSetValue">if set to <c>true</c> [is set value].</param>
        /// <param name="isShowError">if set to <c>true</c> [is show error].</param>
        public void scdj_sb_jhck_amt_fv(bool isSetValue, bool isShowError)
        {
            decimal d_jhck_amt = CommonFunctions.ToDecimal(GetValue("jlba_sb_jhck_amt").ToString());
            decimal d_jhjk_amt = CommonFunctions.ToDecimal(GetValue("jlba_sb_jhjk_amt").ToString());
            if (isShowError)
            {
                if (d_jhck_amt <= 0)
                {
                    SetMsg("jlba_sb_jhck_amt", "【收汇申请折美元金额】不能小于等于0", true);
                }
                if (d_jhjk_amt >= d_jhck_amt)
                {
                    SetMsg("jlba_sb_jhck_amt", "【付汇申请折美元金额】不能大于等于9999999.99999", true);
                }
            }
            // Unlike the method above, the rate is computed even when isSetValue is false, because
            // the range check below needs it.
            decimal D_ExchangeRate = 0;
            if (d_jhck_amt != 0)
            {
                D_ExchangeRate = d_jhjk_amt / d_jhck_amt * 100;
                if (D_ExchangeRate > 999.99999m)
                {
                    D_ExchangeRate = 999.99999m;
                }
                if (D_ExchangeRate < -99.99999m)
                {
                    D_ExchangeRate = -99.99999m;
                }
            }
            // The clamped rate must lie within 0 to 100. For example, amounts of 250 and 200 give
            // 125, which is reported.
            if (isShowError && (D_ExchangeRate < 0 || D_ExchangeRate > 100))
            {
                SetMsg("jlba_sb_jhfpl", "计划分配率必须大于0", true);
            }
            if (isSetValue)
            {
                SetValue("jlba_sb_jhfpl", Math.Round(D_ExchangeRate, 5, MidpointRounding.AwayFromZero), true);
            }
        }
        /// <summary>
        /// 【录转备案申报】申报单号
        /// </summary>
        public void check_jlbg_sb_ym()
        {
            // Numbers shorter than six characters skip every check in this method.
            if (((string)GetValue("jlba_sb_sb_ym")).Length < 6)
            {
                return;
            }
            // Quotes in both values are doubled by EscapeSql before being embedded in the filter
            // text.
            if (bizLogic.Sel_TabCount((string)DataTableNames.FH_STORE, keyName + "='" + EscapeSql(keyValue) + "' and jlba_sb_sb_ym='" + EscapeSql((string)GetValue("jlba_sb_sb_ym")) + "'") > 0)
            {
                SetMsg("jlba_sb_sb_ym", "“录转备案申报单id”重复！", true);
                return;
            }
            string jlba_sb_h = bizLogic.Sel_col_max((string)DataTableNames.FH_STORE, "jlba_sb_sb_ym", "");
            // If the table yields no maximum, there is nothing to compare against and the ordering
            // check is skipped.
            if (string.IsNullOrEmpty(jlba_sb_h))
            {
                return;
            }
            // Both numbers are compared as integers. For example, 100010 against an existing
            // maximum of 100020 is rejected.
            if (System.Convert.ToInt32((string)GetValue("jlba_sb_sb_ym")) < System.Convert.ToInt32(jlba_sb_h))
            {
                SetMsg("jlba_sb_sb_ym", "申报单号不能小于已有最大单号", true);
            }
        }
        /// <summary>
        /// 【录转备案申报】计划分配率
        /// </summary>
        /// <param name="caption">字段标题</param>
        /// <param name="filedname">字段名</param>
        public void jlba_sb_jhfpl_fv(string caption, string filedname)
        {
            var v = CommonFunctions.ToDecimal((string)GetValue(filedname));
            // Values outside 0 to 100 are flagged under whichever field name and caption the
            // caller passes.
            if (v > 100 || v < 0)
            {
                SetMsg(filedname, caption + "不能小于等于0", true);
            }
        }
        /// <summary>
        /// 【录转备案复核】计划分配率
        /// </summary>
        public void jlbg_jhfpl_fv()
        {
            //录转备案申报
            var App_jhfpl = CommonFunctions.ToDecimal((string)GetValue("jlba_sb_jhfpl"));
            //待复核
            var Co_jhfpl = CommonFunctions.ToDecimal((string)GetValue("jlbg_jhfpl"));
            // The comparison is on decimal values, so text such as "25" and "25.00000" counts as
            // equal.
            if (App_jhfpl != Co_jhfpl)
            {
                SetMsg("jlba_sb_jhfpl", "录转备案复核和录转备案申报的分配率不一致", true);
            }
        }

        private static string EscapeSql(string value)
        {
            // Each single quote is doubled, so a'b becomes a''b, and null passes through
            // unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
