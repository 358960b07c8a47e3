/*
 * Recomputes each import declaration's foreign-currency amount and fills in its RMB and USD
 * equivalents. It first reads one configuration row that sets a scale factor for each of three
 * rate-based fees. It then walks the list, adjusting yb_amt by the fees that cj_type selects, each
 * put into the declaration's own currency with the HlJkbgd rate table. Finally it overwrites
 * yb_amt, rmb_amt and usd_amt in place, rounded to two places.
 */
using DalraRex.Model;
using ETRIMP_Common;
using WelveLio;
using TalviFen;
using ElraDor.Helper;
using Entities.PlatFormEntities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using ETRIMP_BusinessLogic;
using ExchangeRateEntities;
using HlCodeEntity = Entities.ExchangeRateEntities.HlCodeEntity;
namespace DalraRex.ViewModel
{
    #region Adjustment
    public partial class AdjustmentViewModel : ObservableObject
    {
        /// <summary>
        /// Works on the passed entities directly and returns nothing, so callers see the results
        /// through ImportList. HlJkbgd is the rate table that every GetHlFromHlCode lookup below
        /// reads, keyed by each item's lj_date.
        /// </summary>
        public void dtjkbgddatetojkljadd(List<CkbgdAndJkbgdEntity> ImportList, ObservableCollection<HlCodeEntity> HlJkbgd)
        {
            #region 获取部件对照转换关系
            // Only row 0 of table 0 is read, so an empty result throws here before any item is
            // touched.
            DataSet dsConversionJkbgd = iaPbUrpdHH.Sel_DataSet("Pro_getConversionJkbgd", "");
            bool IfMailPriceJkbgd = CommonFunctions.StrToBool(dsConversionJkbgd.Tables[0].Rows[0]["IfMailPrice"].ToString());
            bool IfQWHKCJBJJkbgd = CommonFunctions.StrToBool(dsConversionJkbgd.Tables[0].Rows[0]["IfQWHKCJBJ"].ToString());
            string FOBPriceCoJkbgd = dsConversionJkbgd.Tables[0].Rows[0]["FOBPriceCo"].ToString();
            int jtbgdqmgzkeb = CommonFunctions.ToInt(dsConversionJkbgd.Tables[0].Rows[0]["jtbgdqmgzke"].ToString());
            string jtbgdqmgzkebb = dsConversionJkbgd.Tables[0].Rows[0]["jtbgdqmgzkebb"].ToString();
            decimal qmgzkejkbgdytch = 0.0m;
            // Maps the mode to the factor that type-0 freight (yf) multiplies by: mode 1 gives
            // 0.01 and mode 2 gives 0.001. Mode 3 takes the companion column's own value. Any
            // other mode leaves 0, so every rate-based yf becomes 0.
            switch (jtbgdqmgzkeb)
            {
                case 1: qmgzkejkbgdytch = 0.01m; break;
                case 2: qmgzkejkbgdytch = 0.001m; break;
                case 3: qmgzkejkbgdytch = CommonFunctions.ToDecimal(jtbgdqmgzkebb); break;
            }

            // Same mapping, giving the factor for type-0 bf amounts.
            int zfbfbgdqmdzkeb = CommonFunctions.ToInt(dsConversionJkbgd.Tables[0].Rows[0]["zfbfbgdqmdzke"].ToString());
            string zfbfbgdqmdzkebb = dsConversionJkbgd.Tables[0].Rows[0]["zfbfbgdqmdzkebb"].ToString();
            decimal skzjgzkejkbgdytch = 0.0m;
            switch (zfbfbgdqmdzkeb)
            {
                case 1: skzjgzkejkbgdytch = 0.01m; break;
                case 2: skzjgzkejkbgdytch = 0.001m; break;
                case 3: skzjgzkejkbgdytch = CommonFunctions.ToDecimal(zfbfbgdqmdzkebb); break;
            }

            // Same mapping, giving the factor for type-0 zf amounts.
            int qmhkbgdqmdzkeb = CommonFunctions.ToInt(dsConversionJkbgd.Tables[0].Rows[0]["qmhkbgdzhzmdzke"].ToString());
            string qmhkbgdqmdzkebb = dsConversionJkbgd.Tables[0].Rows[0]["qmhkbgdzhzmdzkebb"].ToString();
            decimal zhzmgzkejkbgdytch = 0.0m;
            switch (qmhkbgdqmdzkeb)
            {
                case 1: zhzmgzkejkbgdytch = 0.01m; break;
                case 2: zhzmgzkejkbgdytch = 0.001m; break;
                case 3: zhzmgzkejkbgdytch = CommonFunctions.ToDecimal(qmhkbgdqmdzkebb); break;
            }
            #endregion

            #region 进口报关单调整处理
            // Each item is handled on its own and written back at the end of its pass.
            foreach (var item in ImportList)
            {
                decimal SumMoney = 0;//调整后的价格
                decimal Money1 = 0;
                decimal Money2 = 0;
                decimal Money3 = 0;

                // This unadjusted amount is what gets converted when cj_type is "1".
                SumMoney = CommonFunctions.ToDecimal(item.yb_amt.ToString()); //获取当前价格
                // cj_type "1" skips every fee, so SumMoney stays equal to yb_amt.
                if (item.cj_type.ToString() != "1")
                {
                    // Divisor for turning a fee's currency into the declaration's currency. When
                    // it is 0, every converted fee comes out as 0 instead of dividing by zero.
                    decimal hlStr = iaPbUrpdHH.GetHlFromHlCode(item.lj_date.ToString("yyyyMMdd"), item.yb_bz, HlJkbgd);//获取此笔报关单币别对应的汇率
                    // Total amount that a type-2 fee is split across, in proportion to this item's
                    // yb_amt.
                    decimal hlStrRMB = item.sum_yb_amt;//获取货价
                    // "2" and "3" apply all three fees, "4" only yf, and "5" only bf. Any other
                    // value applies none.
                    switch (item.cj_type.ToString())
                    {
                        case "2":
                        case "3":
                            // Type 0 is yb_amt × yf × factor. Type 1 is yf_qnt × yf. Type 2 is
                            // this item's share of yf. Types 1 and 2 are then scaled by
                            // rate(yf_bz)/hlStr. Example for type 2: yb_amt 200, sum_yb_amt 1000
                            // and yf 50 give 10. With rates of 700 for yf_bz and 350 for yb_bz,
                            // that becomes 20.
                            switch (item.yf_type.ToString())
                            {
                                case "0":
                                    Money1 = CommonFunctions.ToDecimal(item.yb_amt.ToString()) * CommonFunctions.ToDecimal(item.yf.ToString()) * qmgzkejkbgdytch;
                                    break;
                                case "1":
                                    Money1 = CommonFunctions.ToDecimal(item.yf_qnt.ToString()) * CommonFunctions.ToDecimal(item.yf.ToString());
                                    Money1 = hlStr != 0 ? Money1 * (iaPbUrpdHH.GetHlFromHlCode(item.lj_date.ToString("yyyyMMdd"), item.yf_bz, HlJkbgd) / hlStr) : 0;
                                    break;
                                case "2":
                                    // A zero sum_yb_amt makes the share 0 rather than throwing.
                                    Money1 = hlStrRMB != 0 ? item.yb_amt * (CommonFunctions.ToDecimal(item.yf.ToString()) / hlStrRMB) : 0;
                                    Money1 = hlStr != 0 ? Money1 * (iaPbUrpdHH.GetHlFromHlCode(item.lj_date.ToString("yyyyMMdd"), item.yf_bz, HlJkbgd) / hlStr) : 0;
                                    break;
                                default:
                                    Money1 = 0;
                                    break;
                            }
                            // bf has no type-1 branch, so a type of "1" falls to the default and
                            // adds nothing.
                            switch (item.bf_type.ToString())
                            {
                                case "0":
                                    Money2 = CommonFunctions.ToDecimal(item.yb_amt.ToString()) * CommonFunctions.ToDecimal(item.bf.ToString()) * skzjgzkejkbgdytch;
                                    break;
                                case "2":
                                    Money2 = hlStrRMB != 0 ? CommonFunctions.ToDecimal(item.yb_amt.ToString()) * (CommonFunctions.ToDecimal(item.bf.ToString()) / hlStrRMB) : 0;
                                    Money2 = hlStr != 0 ? Money2 * (iaPbUrpdHH.GetHlFromHlCode(item.lj_date.ToString("yyyyMMdd"), item.bf_bz, HlJkbgd) / hlStr) : 0;
                                    break;
                                default:
                                    Money2 = 0;
                                    break;
                            }
                            // zf follows the bf rules. Its result is subtracted from the total
                            // below rather than added.
                            switch (item.zf_type.ToString())
                            {
                                case "0":
                                    Money3 = CommonFunctions.ToDecimal(item.yb_amt.ToString()) * CommonFunctions.ToDecimal(item.zf.ToString()) * zhzmgzkejkbgdytch;
                                    break;
                                case "2":
                                    Money3 = hlStrRMB != 0 ? CommonFunctions.ToDecimal(item.yb_amt.ToString()) * (CommonFunctions.ToDecimal(item.zf.ToString()) / hlStrRMB) : 0;
                                    Money3 = hlStr != 0 ? Money3 * (iaPbUrpdHH.GetHlFromHlCode(item.lj_date.ToString("yyyyMMdd"), item.zf_bz, HlJkbgd) / hlStr) : 0;
                                    break;
                                default:
                                    Money3 = 0;
                                    break;
                            }
                            break;
                        // Same yf rules as above. The other two fees are cleared so values from an
                        // earlier iteration cannot leak in.
                        case "4":
                            switch (item.yf_type.ToString())
                            {
                                case "0":
                                    Money1 = CommonFunctions.ToDecimal(item.yb_amt.ToString()) * CommonFunctions.ToDecimal(item.yf.ToString()) * qmgzkejkbgdytch;
                                    break;
                                case "1":
                                    Money1 = CommonFunctions.ToDecimal(item.yf_qnt.ToString()) * CommonFunctions.ToDecimal(item.yf.ToString());
                                    Money1 = hlStr != 0 ? Money1 * (iaPbUrpdHH.GetHlFromHlCode(item.lj_date.ToString("yyyyMMdd"), item.yf_bz, HlJkbgd) / hlStr) : 0;
                                    break;
                                case "2":
                                    Money1 = hlStrRMB != 0 ? CommonFunctions.ToDecimal(item.yb_amt.ToString()) * (CommonFunctions.ToDecimal(item.yf.ToString()) / hlStrRMB) : 0;
                                    Money1 = hlStr != 0 ? Money1 * (iaPbUrpdHH.GetHlFromHlCode(item.lj_date.ToString("yyyyMMdd"), item.yf_bz, HlJkbgd) / hlStr) : 0;
                                    break;
                                default:
                                    Money1 = 0;
                                    break;
                            }
                            Money2 = 0;
                            Money3 = 0;
                            break;
                        // Only bf applies, using the same rules as in cases "2" and "3".
                        case "5":
                            switch (item.bf_type.ToString())
                            {
                                case "0":
                                    Money2 = CommonFunctions.ToDecimal(item.yb_amt.ToString()) * CommonFunctions.ToDecimal(item.bf.ToString()) * skzjgzkejkbgdytch;
                                    break;
                                case "2":
                                    Money2 = hlStrRMB != 0 ? CommonFunctions.ToDecimal(item.yb_amt.ToString()) * (CommonFunctions.ToDecimal(item.bf.ToString()) / hlStrRMB) : 0;
                                    Money2 = hlStr != 0 ? Money2 * (iaPbUrpdHH.GetHlFromHlCode(item.lj_date.ToString("yyyyMMdd"), item.bf_bz, HlJkbgd) / hlStr) : 0;
                                    break;
                                default:
                                    Money2 = 0;
                                    break;
                            }
                            Money1 = 0;
                            Money3 = 0;
                            break;
                        default:
                            Money1 = 0;
                            Money2 = 0;
                            Money3 = 0;
                            break;
                    }
                    // Example: yb_amt 1000, Money1 20, Money2 5 and Money3 3 give 1022.
                    SumMoney = CommonFunctions.ToDecimal(item.yb_amt.ToString()) + Money1 + Money2 - Money3;//计算调整后的总价
                }

                // Looked up for every item, including those with cj_type "1", because the RMB and
                // USD amounts are always refreshed.
                decimal CurrencyTo = iaPbUrpdHH.GetHlFromHlCode(item.lj_date.ToString("yyyyMMdd"), item.yb_bz, HlJkbgd);//获取此笔报关单币别对应的汇率
                decimal CurrencyToUSD = iaPbUrpdHH.GetHlFromHlCode(item.lj_date.ToString("yyyyMMdd"), "USD", HlJkbgd);//获取USD币别的汇率
                decimal CovertMoNumu, MoneyUSD;
                // Example: SumMoney 1022 at a rate of 700 gives 7154.
                CovertMoNumu = SumMoney * CurrencyTo / 100;//本币和人民币的汇率是换算成100为基数的，所以需要除100来换算
                // Example: 7154 / 700 × 100 gives 1022. A missing or zero USD rate yields 0.
                MoneyUSD = CurrencyToUSD != 0 ? CovertMoNumu / CurrencyToUSD * 100 : 0;//人民币和USD的汇率是换算成100为基数的，所以需要乘100来换算

                // Rounding happens only at the end. rmb_amt and usd_amt are derived from the
                // unrounded SumMoney, so they can differ slightly from what a conversion of the
                // rounded yb_amt would give. AwayFromZero turns 2.345 into 2.35.
                item.yb_amt = Math.Round(SumMoney, 2, MidpointRounding.AwayFromZero);
                item.rmb_amt = Math.Round(CovertMoNumu, 2, MidpointRounding.AwayFromZero);
                item.usd_amt = Math.Round(MoneyUSD, 2, MidpointRounding.AwayFromZero);
            }
            #endregion
        }
    }
    #endregion
}
