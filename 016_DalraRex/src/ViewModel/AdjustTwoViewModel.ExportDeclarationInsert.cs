/*
 * Computes adjusted declared amounts for import lines and builds the statement text that writes
 * one declaration line. dtjkbgddatetojkljadd reads one settings row and turns three mode codes
 * into charge multipliers. It then rewrites each entity's yb_amt, rmb_amt and usd_amt in place.
 * The adjustment adds freight and insurance and subtracts zf, according to the price term in
 * cj_type. Charges are converted with rates looked up in HlJkbgd by lj_date. InsertCkbgdData reads
 * the entity values, escapes text through SqlText, and returns one exec statement for the caller
 * to run; it executes nothing itself. ConfirmCommand and CancelCommand pass a Window argument to
 * their actions through a new RelayCommand on each get.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using TalviFen;
using DalraRex.Model;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows;
using System.Text;
using MahApps.Metro.Controls;
using System.Windows.Documents;
using MahApps.Metro.Controls.Dialogs;
using ETRIMP_BusinessLogic;
using System.Data.SqlClient;
using ExchangeRateEntities;
using HlCodeEntity = Entities.ExchangeRateEntities.HlCodeEntity;
using Entities;
using System.Collections.ObjectModel;
using CommonFunctions = ETRIMP_Common.CommonFunctions;

namespace DalraRex.ViewModel
{
    public partial class AdjustTwoViewModel : ObservableObject
    {
        /// <summary>
        /// 通関单价税 计算
        /// </summary>
        /// <param name="ImportList"></param>
        /// <param name="HlJkbgd"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void dtjkbgddatetojkljadd(List<CkbgdAndJkbgdEntity> ImportList, ObservableCollection<HlCodeEntity> HlJkbgd)
        {
            // Only the first row of the first table is read, and every setting comes from it; a
            // result with no rows throws here before any entity is changed.
            DataSet ds_kj = _bizLogic.Sel_DataSet("zjkjh_get_twoset", "");

            bool bol_qysj = CommonFunctions.StrToBool(ds_kj.Tables[0].Rows[0]["qysj_bxsf_yes"].ToString());
            bool bol_qyyhs = CommonFunctions.StrToBool(ds_kj.Tables[0].Rows[0]["qyyhs"].ToString());
            string qyyhs_bl_yf = ds_kj.Tables[0].Rows[0]["qyyhs_bl_yf"].ToString();

            int qyyhs_txkjzzs = CommonFunctions.ToInt(ds_kj.Tables[0].Rows[0]["qyyhs_txkjzzs"].ToString());
            string jxsl1 = ds_kj.Tables[0].Rows[0]["qyyhs_txkjzzs_bl"].ToString();
            decimal sl_txkj = 0;

            // The qyyhs_txkjzzs code selects sl_txkj, the multiplier for freight of type 一般. Code
            // 1 gives 0.01, 2 gives 0.001, and 3 takes the decimal stored in qyyhs_txkjzzs_bl. Any
            // other code leaves 0, which makes that freight 0.
            switch (qyyhs_txkjzzs)
            {
                case 1:
                    sl_txkj = 0.01m;
                    break;
                case 2:
                    sl_txkj = 0.001m;
                    break;
                case 3:
                    sl_txkj = CommonFunctions.ToDecimal(jxsl1);
                    break;
            }


            int qyyhs_txkjxfs = CommonFunctions.ToInt(ds_kj.Tables[0].Rows[0]["qyyhs_txkjxfs"].ToString());

            string jxsl2 = ds_kj.Tables[0].Rows[0]["qyyhs_txkjxfs_bl"].ToString();

            decimal sl_gjj = 0;

            // Same code scheme for sl_gjj, the multiplier for the insurance charge bf when bf_type
            // is 一般.
            switch (qyyhs_txkjxfs)
            {
                case 1:
                    sl_gjj = 0.01m;
                    break;
                case 2:
                    sl_gjj = 0.001m;
                    break;
                case 3:
                    sl_gjj = CommonFunctions.ToDecimal(jxsl2);
                    break;
            }


            int qyyhs_zyjsf = CommonFunctions.ToInt(ds_kj.Tables[0].Rows[0]["qyyhs_zyjsf"].ToString());

            string jxsl3 = ds_kj.Tables[0].Rows[0]["qyyhs_zyjsf_bl"].ToString();
            decimal sl_ghfy = 0;

            // Same scheme again for sl_ghfy, used for zf of type 一般; zf is subtracted from the
            // total rather than added.
            switch (qyyhs_zyjsf)
            {
                case 1:
                    sl_ghfy = 0.01m;
                    break;
                case 2:
                    sl_ghfy = 0.001m;
                    break;
                case 3:
                    sl_ghfy = CommonFunctions.ToDecimal(jxsl3);
                    break;
            }


            // Each entity is rewritten in place and yb_amt is replaced at the end, so calling this
            // again on the same list applies the charges again to the already adjusted amount.
            foreach (CkbgdAndJkbgdEntity cr in ImportList)
            {
                decimal yf_rmb = 0;
                decimal bf_rmb = 0;
                decimal zf_rmb = 0;

                decimal t_rmb = cr.yb_amt;

                t_rmb = CommonFunctions.ToDecimal(t_rmb.ToString());

                // TT lines skip all charge calculation: t_rmb stays the original yb_amt, and only
                // the currency conversion after this block applies.
                if (cr.cj_type.ToString() != "TT")
                {
                    // hl is the rate of the goods currency yb_bz on lj_date. A charge in another
                    // currency is multiplied by (its currency's rate / hl) to express it in yb_bz.
                    // An hl of 0 makes those charges 0 instead of dividing by zero.
                    decimal hl = _bizLogic.GetHlFromHlCode(cr.lj_date.ToString("yyyy-MM-dd"), cr.yb_bz, HlJkbgd);
                    // sum_yb_amt is the denominator when a charge is split 按比例; a zero value
                    // yields a zero charge.
                    decimal sum_yb_amt = cr.sum_yb_amt;

                    // FOB and FOB－B take freight, insurance and zf; CIF takes only freight; EXW
                    // takes only insurance; any other term leaves all three at 0. The FOB－B label
                    // uses a full-width dash, so text with an ASCII hyphen falls to default.
                    switch (cr.cj_type.ToString())
                    {
                        case "FOB":
                        case "FOB－B":

                            switch (cr.yf_type.ToString())
                            {
                                case "一般":
                                    // 一般 freight is yb_amt × yf × sl_txkj, e.g. 10000 × 2 × 0.01 =
                                    // 200. No rate is applied to it.
                                    yf_rmb = CommonFunctions.ToDecimal(cr.yb_amt.ToString()) * CommonFunctions.ToDecimal(cr.yf.ToString()) * sl_txkj;
                                    break;
                                case "运输数量":
                                    // 运输数量 freight is quantity times unit freight in currency
                                    // yf_bz, e.g. 50 × 4 = 200, and is converted on the next line.
                                    yf_rmb = CommonFunctions.ToDecimal(cr.yf_qnt.ToString()) * CommonFunctions.ToDecimal(cr.yf.ToString());//原币运费
                                    // Example: 200 in yf_bz with a yf_bz rate of 700 and hl of 100
                                    // becomes 200 × 7 = 1400 in yb_bz.
                                    yf_rmb = hl == 0 ? 0 : yf_rmb * (_bizLogic.GetHlFromHlCode(cr.lj_date.ToString("yyyy-MM-dd"), cr.yf_bz, HlJkbgd) / hl);
                                    break;
                                case "按比例":
                                    // 按比例 gives this line's share of the total freight, e.g. 3000
                                    // × (600 / 10000) = 180, then converts it from yf_bz.
                                    yf_rmb = sum_yb_amt == 0 ? 0 : cr.yb_amt * (CommonFunctions.ToDecimal(cr.yf.ToString()) / sum_yb_amt);
                                    yf_rmb = hl == 0 ? 0 : yf_rmb * (_bizLogic.GetHlFromHlCode(cr.lj_date.ToString("yyyy-MM-dd"), cr.yf_bz, HlJkbgd) / hl);
                                    break;
                                default:
                                    yf_rmb = 0;
                                    break;
                            }

                            switch (cr.bf_type.ToString())
                            {
                                case "一般":
                                    // 一般 insurance uses sl_gjj the same way freight uses sl_txkj,
                                    // e.g. 10000 × 0.5 × 0.01 = 50.
                                    bf_rmb = CommonFunctions.ToDecimal(cr.yb_amt.ToString()) * CommonFunctions.ToDecimal(cr.bf.ToString()) * sl_gjj;
                                    break;
                                case "按比例":
                                    // Proportional insurance is split by yb_amt / sum_yb_amt, then
                                    // converted from bf_bz.
                                    bf_rmb = sum_yb_amt == 0 ? 0 : CommonFunctions.ToDecimal(cr.yb_amt.ToString()) * (CommonFunctions.ToDecimal(cr.bf.ToString()) / sum_yb_amt);
                                    bf_rmb = hl == 0 ? 0 : bf_rmb * (_bizLogic.GetHlFromHlCode(cr.lj_date.ToString("yyyy-MM-dd"), cr.bf_bz, HlJkbgd) / hl);
                                    break;
                                default:
                                    bf_rmb = 0;
                                    break;
                            }

                            switch (cr.zf_type.ToString())
                            {
                                case "一般":
                                    // 一般 zf uses sl_ghfy; the result is subtracted from the total
                                    // below.
                                    zf_rmb = CommonFunctions.ToDecimal(cr.yb_amt.ToString()) * CommonFunctions.ToDecimal(cr.zf.ToString()) * sl_ghfy;
                                    break;
                                case "按比例":
                                    // Proportional zf is split the same way and converted from
                                    // zf_bz.
                                    zf_rmb = sum_yb_amt == 0 ? 0 : CommonFunctions.ToDecimal(cr.yb_amt.ToString()) * (CommonFunctions.ToDecimal(cr.zf.ToString()) / sum_yb_amt);
                                    zf_rmb = hl == 0 ? 0 : zf_rmb * (_bizLogic.GetHlFromHlCode(cr.lj_date.ToString("yyyy-MM-dd"), cr.zf_bz, HlJkbgd) / hl);
                                    break;
                                default:
                                    zf_rmb = 0;
                                    break;
                            }


                            break;
                        case "CIF":
                            // CIF computes freight with the same three yf_type rules as FOB, while
                            // bf and zf are forced to 0.
                            switch (cr.yf_type.ToString())
                            {
                                case "一般":
                                    yf_rmb = CommonFunctions.ToDecimal(cr.yb_amt.ToString()) * CommonFunctions.ToDecimal(cr.yf.ToString()) * sl_txkj;
                                    break;
                                case "运输数量":
                                    yf_rmb = CommonFunctions.ToDecimal(cr.yf_qnt.ToString()) * CommonFunctions.ToDecimal(cr.yf.ToString());//原币运费
                                    yf_rmb = hl == 0 ? 0 : yf_rmb * (_bizLogic.GetHlFromHlCode(cr.lj_date.ToString("yyyy-MM-dd"), cr.yf_bz, HlJkbgd) / hl);
                                    break;
                                case "按比例":
                                    yf_rmb = sum_yb_amt == 0 ? 0 : CommonFunctions.ToDecimal(cr.yb_amt.ToString()) * (CommonFunctions.ToDecimal(cr.yf.ToString()) / sum_yb_amt);
                                    yf_rmb = hl == 0 ? 0 : yf_rmb * (_bizLogic.GetHlFromHlCode(cr.lj_date.ToString("yyyy-MM-dd"), cr.yf_bz, HlJkbgd) / hl);
                                    break;
                                default:
                                    yf_rmb = 0;
                                    break;
                            }
                            bf_rmb = 0;
                            zf_rmb = 0;
                            break;
                        case "EXW":
                            // EXW keeps only insurance, using the same bf_type rules as FOB;
                            // freight and zf are forced to 0.
                            switch (cr.bf_type.ToString())
                            {
                                case "一般":
                                    bf_rmb = CommonFunctions.ToDecimal(cr.yb_amt.ToString()) * CommonFunctions.ToDecimal(cr.bf.ToString()) * sl_gjj;
                                    break;
                                case "按比例":
                                    bf_rmb = sum_yb_amt == 0 ? 0 : CommonFunctions.ToDecimal(cr.yb_amt.ToString()) * (CommonFunctions.ToDecimal(cr.bf.ToString()) / sum_yb_amt);
                                    bf_rmb = hl == 0 ? 0 : bf_rmb * (_bizLogic.GetHlFromHlCode(cr.lj_date.ToString("yyyy-MM-dd"), cr.bf_bz, HlJkbgd) / hl);

                                    break;
                                default:
                                    bf_rmb = 0;
                                    break;
                            }

                            yf_rmb = 0;
                            zf_rmb = 0;
                            break;

                        default:
                            yf_rmb = 0;
                            bf_rmb = 0;
                            zf_rmb = 0;
                            break;
                    }


                    // Adjusted amount in the goods currency, e.g. 10000 + 200 + 50 − 30 = 10220.
                    t_rmb = CommonFunctions.ToDecimal(cr.yb_amt.ToString()) + yf_rmb + bf_rmb - zf_rmb;
                }

                // Both rates are looked up for every entity, TT included; hl_yb repeats the lookup
                // made for hl.
                decimal hl_yb = _bizLogic.GetHlFromHlCode(cr.lj_date.ToString("yyyy-MM-dd"), cr.yb_bz, HlJkbgd);
                decimal hl_rmb = _bizLogic.GetHlFromHlCode(cr.lj_date.ToString("yyyy-MM-dd"), "RMB", HlJkbgd);

                // The result is divided by 100 after applying the rate, e.g. 10220 × 650 / 100 =
                // 66430.
                decimal t_rmb1 = t_rmb * hl_yb / 100;

                // The USD figure reverses through the RMB rate, e.g. 66430 / 700 × 100 = 9490; a
                // zero RMB rate gives 0.
                decimal t_usd1 = hl_rmb != 0 ? t_rmb1 / hl_rmb * 100 : 0;

                // All three values are rounded to 2 places with halves away from zero; the
                // original yb_amt is overwritten and not kept.
                cr.yb_amt = Math.Round(t_rmb, 2, MidpointRounding.AwayFromZero);
                cr.rmb_amt = Math.Round(t_rmb1, 2, MidpointRounding.AwayFromZero);
                cr.usd_amt = Math.Round(t_usd1, 2, MidpointRounding.AwayFromZero);
            }

        }

        /// <summary>
        /// 确认按钮
        /// </summary>
        public ICommand ConfirmCommand
        {
            get
            {
                // A new RelayCommand wrapping BUen83jcKd is created on every get.
                return new RelayCommand<Window>(BUen83jcKd);
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                // cancelWindowAction is set to CancelWindow once and reused, though the
                // RelayCommand around it is still new on each get.
                if (cancelWindowAction == null)
                {
                    cancelWindowAction = CancelWindow;
                }
                return new RelayCommand<Window>(cancelWindowAction);
            }
        }

        //插入数据到
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string InsertCkbgdData(CkbgdAndJkbgdEntity item, string sb_ym, string sb_no, ObservableCollection<HlCodeEntity> HlJkbgd)
        {
            // Builds, but does not run, one exec delete_jkbgd statement. Its arguments are
            // positional, so adding or moving an Append shifts every later argument.
            StringBuilder strBuilder2 = new StringBuilder();

            strBuilder2.Append("exec delete_jkbgd");

            // A fresh Guid is the first argument, so two calls for the same item give different
            // statements.
            strBuilder2.Append(" '" + Guid.NewGuid() + "',");
            // Text values go through SqlText, which doubles single quotes and turns null into an
            // empty string.
            strBuilder2.Append("'" + SqlText(sb_ym) + "',");

            strBuilder2.Append("'" + SqlText(sb_no) + "',");
            strBuilder2.Append("'" + SqlText(item.hgdjc_no) + "',");
            // lj_date and sb_date are written as yyyyMMdd after a round trip through their text
            // form.
            strBuilder2.Append("'" + Convert.ToDateTime(item.lj_date.ToString()).ToString("yyyyMMdd") + "',");
            strBuilder2.Append("'" + Convert.ToDateTime(item.sb_date.ToString()).ToString("yyyyMMdd") + "',");
            strBuilder2.Append("'" + SqlText(item.bgd_no) + "','" + SqlText(item.spxh) + "',");
            strBuilder2.Append("'" + SqlText(item.cmcode) + "',");
            // cmname does not go through SqlText; instead its single quotes become the full-width
            // ‘. If its byte count under Encoding.Default exceeds 20, it is passed to
            // GetSubstringCmname with limit 20. With a multi-byte code page, Chinese names reach
            // the limit sooner than their character count suggests.
            if (Encoding.Default.GetByteCount(item.cmname.Replace("'", "‘").ToString()) > 20)
            {
                strBuilder2.Append("'" + ETRIMP_Common.CommonFunctions.GetSubstringCmname(item.cmname.Replace("'", "‘").ToString(),20) + "',");
            }
            else
            {
                strBuilder2.Append("'" + item.cmname.Replace("'", "‘").ToString() + "',");
            }

            strBuilder2.Append("'" + SqlText(item.cmunit) + "',");

            strBuilder2.Append("'" + item.fd_qnt + "',");
            strBuilder2.Append("'" + item.yb_amt + "',");

            // USD goods supply the stored yb_amt2. Other currencies get a value computed from
            // yb_amt, lj_date and the HlJkbgd rates by GetRmb_amtHl.
            if (item.yb_bz == "USD")
            {
                strBuilder2.Append("'" + item.yb_amt2 + "',");
            }
            else
            {
                strBuilder2.Append("'" + _bizLogic.GetRmb_amtHl(Convert.ToDateTime(item.lj_date.ToString()).ToString("yyyy-MM-dd"), CommonFunctions.ToDecimal(item.yb_amt.ToString()), HlJkbgd) + "',");
            }

            strBuilder2.Append("'" + SqlText(item.zssl_set) + "',");
            strBuilder2.Append("'" + item.cmtsl + "',");
            strBuilder2.Append("'" + SqlText(item.tdcode) + "',");
            // hgdjc_no starting with C leaves the year argument empty. A null hgdjc_no throws
            // here, although SqlText accepted it earlier.
            if (item.hgdjc_no.StartsWith("C"))
            {
                strBuilder2.Append("'',"); //转关单 年编号为空
            }
            else
            {
                strBuilder2.Append("'" + SqlText(item.year) + "',");
            }

            // A fixed empty argument keeps kacode in the last position.
            strBuilder2.Append("'',");
            strBuilder2.Append("'" + SqlText(item.kacode) + "'");

            strBuilder2.Append(" ");

            return strBuilder2.ToString();
        }

        /// <summary>
        /// Doubles quotes for values placed inside '...' literals; null becomes empty, and anything
        /// else uses its ToString.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

    }
}
