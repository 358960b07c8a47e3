/*
 * Recalculates the amounts on each item in confirmExports and then overlays code and commodity
 * data onto those items. It first reads one settings row and turns three rounding modes into
 * factors. When the conversion setting is on, it takes freight, insurance and other cost off each
 * item's base amount, chosen by the item's type. It then rounds the amount and derives the RMB and
 * USD amounts from it, and copies the declared fields. Next it joins the items with
 * Collections_Cmdy to override the declared code and name. It then joins them with
 * Collections_Cmcode twice to fill in name, units, rates and the refund split, and a CheckState
 * carries the ids matched by the first commodity pass into the filter of the second.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ElraDor.Helper;
using System.Data;
using Entities;
using TelriRix.Model;
using ETRIMP_BusinessLogic;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common;
#endregion

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {

        /// <summary>
        /// Reads confirmExports, Collections_Cmdy and Collections_Cmcode as they are at call time
        /// and writes every result back into the confirmExports items. It returns nothing.
        /// </summary>
        public void RunDataChecks()
        {
            // checkState is not used until the settings block is done. Its only job is to carry
            // ExcludedCodes from the first commodity join to the text-keyed join.
            CheckState checkState = new CheckState();
            // The DataSet is disposed at the end of this block. Every setting is read from
            // Tables[0].Rows[0], so an empty result throws before any item is touched.
            using (DataSet dsSetting = (DataSet)GetTableInfo2(declarationQuery, BuildSql(declarationQuery, GetResourceString(43916), "")))
            {
                Boolean useFobConversion = false;
                // TryParse leaves useFobConversion false when the text is not a boolean, so a bad
                // value turns the cost deduction off instead of throwing.
                Boolean.TryParse(dsSetting.Tables[0].Rows[0][(string)GetResourceString(46512)].ToString(), out useFobConversion);
                // 運賃丸め
                int freightRound = Convert.ToInt32(dsSetting.Tables[0].Rows[0][(string)GetResourceString(44010)].ToString());
                // This raw text matters only when the freight mode is 3. Convert.ToInt32 on the
                // line above throws if the mode is not numeric.
                string round_FreightValue = dsSetting.Tables[0].Rows[0][(string)GetResourceString(44032)].ToString();
                decimal freightFactor = new decimal(0);
                // This writes the class field isReady, not a local. TryParse sets it to false when
                // the text does not parse.
                Boolean.TryParse(dsSetting.Tables[0].Rows[0][(string)GetResourceString(44692)].ToString(), out isReady);
                // Mode 1 gives 0.01, mode 2 gives 0.001, and mode 3 parses the stored value. Any
                // other mode leaves the factor at zero, which makes factor-scaled freight zero.
                // Example: mode 1, amount 1000, value 5 gives 1000 × 5 × 0.01 = 50.
                switch (freightRound)
                {
                    case 1:
                        freightFactor = 0.01m;
                        break;
                    case 2:
                        freightFactor = 0.001m;
                        break;
                    case 3:
                        freightFactor = ParseDecimal(round_FreightValue);
                        break;
                }
                // 保険料丸め
                int insuranceRound = Convert.ToInt32(dsSetting.Tables[0].Rows[0][(string)GetResourceString(44054)].ToString());
                string round_InsuranceValue = dsSetting.Tables[0].Rows[0][(string)GetResourceString(44076)].ToString();
                decimal insuranceFactor = new decimal(0);
                // Insurance uses the same mode-to-factor mapping as freight.
                switch (insuranceRound)
                {
                    case 1:
                        insuranceFactor = 0.01m;
                        break;
                    case 2:
                        insuranceFactor = 0.001m;
                        break;
                    case 3:
                        insuranceFactor = ParseDecimal(round_InsuranceValue);
                        break;
                }
                // 雑費丸め
                int otherRound = Convert.ToInt32(dsSetting.Tables[0].Rows[0][(string)GetResourceString(44098)].ToString());
                string round_OtherValue = dsSetting.Tables[0].Rows[0][(string)GetResourceString(44120)].ToString();
                decimal otherFactor = new decimal(0);
                // Other cost uses the same mapping again.
                switch (otherRound)
                {
                    case 1:
                        otherFactor = 0.01m;
                        break;
                    case 2:
                        otherFactor = 0.001m;
                        break;
                    case 3:
                        otherFactor = ParseDecimal(round_OtherValue);
                        break;
                }
                // Each item is changed in place through the Set helpers; no new collection is
                // built.
                foreach (CustomsDeclarationForExportDataConfirm eitem in this.confirmExports)
                {
                    decimal ybAmount = new decimal(0);
                    decimal freight = new decimal(0);
                    decimal insurance = new decimal(0);
                    decimal otherCost = new decimal(0);
                    // The base amount stays as read unless conversion is on and the item's type
                    // passes the check below.
                    ybAmount = GetYbAmount2(eitem);
                    if (useFobConversion)
                    {
                        // Items whose type equals this resource keep their full amount and skip
                        // all deductions.
                        if ((string)GetCjType(eitem) != (string)GetResourceString(28016))
                        {
                            string cjType = (string)GetCjType(eitem);
                            // This type deducts all three costs. The next type deducts only
                            // freight, the one after it only insurance, and any other type deducts
                            // nothing but still goes through AdjustAmount.
                            if (cjType == (string)GetResourceString(44302))
                            {
                                // 運賃
                                string yfType = GetYfType(eitem).ToString();
                                if (yfType == (string)GetResourceString(2890))
                                {
                                    freight = GetYbAmount2(eitem) * GetYf(eitem) * freightFactor;
                                }
                                else if (yfType == (string)GetResourceString(4828))
                                {
                                    // The quantity-based freight is converted by the ratio
                                    // YfRate/YbRate2. Example: 10 × 20 = 200, then 200 × (700 /
                                    // 140) = 1000. A zero YbRate2 gives 0 instead of dividing by
                                    // zero.
                                    freight = GetFreightQuantity(eitem) * GetYf(eitem);
                                    freight = GetYbRate2(eitem) != 0 ? freight * (GetYfRate(eitem) / GetYbRate2(eitem)) : 0;
                                }
                                else if (yfType == (string)GetResourceString(27514))
                                {
                                    // The cost is shared out by this item's portion of
                                    // SumYbAmount. Example: amount 300, sum 1000, Yf 50 gives 15,
                                    // which then goes through the rate ratio. A zero sum gives 0.
                                    freight = GetSumYbAmount(eitem) != 0 ? GetYbAmount2(eitem) * (GetYf(eitem) / GetSumYbAmount(eitem)) : 0;
                                    freight = GetYbRate2(eitem) != 0 ? freight * (GetYfRate(eitem) / GetYbRate2(eitem)) : 0;
                                }
                                else
                                {
                                    freight = 0;
                                }
                                // 保険料
                                string bfType = GetBfType(eitem).ToString();
                                if (bfType == (string)GetResourceString(2890))
                                {
                                    insurance = GetYbAmount2(eitem) * GetBf(eitem) * insuranceFactor;
                                }
                                else if (bfType == (string)GetResourceString(27514))
                                {
                                    // Insurance and other cost have no quantity branch, so the
                                    // quantity type falls through to zero for them.
                                    insurance = GetSumYbAmount(eitem) != 0 ? GetYbAmount2(eitem) * (GetBf(eitem) / GetSumYbAmount(eitem)) : 0;
                                    insurance = GetYbRate2(eitem) != 0 ? insurance * (GetBfRate(eitem) / GetYbRate2(eitem)) : 0;
                                }
                                else
                                {
                                    insurance = 0;
                                }
                                // 雑費
                                string zfType = GetZfType(eitem).ToString();
                                if (zfType == (string)GetResourceString(2890))
                                {
                                    otherCost = GetYbAmount2(eitem) * GetZf(eitem) * otherFactor;
                                }
                                else if (zfType == (string)GetResourceString(27514))
                                {
                                    otherCost = GetSumYbAmount(eitem) != 0 ? GetYbAmount2(eitem) * (GetZf(eitem) / GetSumYbAmount(eitem)) : 0;
                                    otherCost = GetYbRate2(eitem) != 0 ? otherCost * (GetZfRate(eitem) / GetYbRate2(eitem)) : 0;
                                }
                                else
                                {
                                    otherCost = 0;
                                }
                            }
                            else if (cjType == (string)GetResourceString(44312))
                            {
                                // 運賃
                                string yfType = GetYfType(eitem).ToString();
                                if (yfType == (string)GetResourceString(2890))
                                {
                                    freight = GetYbAmount2(eitem) * GetYf(eitem) * freightFactor;
                                }
                                else if (yfType == (string)GetResourceString(4828))
                                {
                                    freight = GetFreightQuantity(eitem) * GetYf(eitem);
                                    freight = GetYbRate2(eitem) != 0 ? freight * (GetYfRate(eitem) / GetYbRate2(eitem)) : 0;
                                }
                                else if (yfType == (string)GetResourceString(27514))
                                {
                                    freight = GetSumYbAmount(eitem) != 0 ? GetYbAmount2(eitem) * (GetYf(eitem) / GetSumYbAmount(eitem)) : 0;
                                    freight = GetYbRate2(eitem) != 0 ? freight * (GetYfRate(eitem) / GetYbRate2(eitem)) : 0;
                                }
                                else
                                {
                                    freight = 0;
                                }
                                insurance = 0;
                                otherCost = 0;
                            }
                            else if (cjType == (string)GetResourceString(44322))
                            {
                                // 保険料
                                string bfType = GetBfType(eitem).ToString();
                                if (bfType == (string)GetResourceString(2890))
                                {
                                    insurance = GetYbAmount2(eitem) * GetBf(eitem) * insuranceFactor;
                                }
                                else if (bfType == (string)GetResourceString(27514))
                                {
                                    insurance = GetSumYbAmount(eitem) != 0 ? GetYbAmount2(eitem) * (GetBf(eitem) / GetSumYbAmount(eitem)) : 0;
                                    insurance = GetYbRate2(eitem) != 0 ? insurance * GetBfRate(eitem) / GetYbRate2(eitem) : 0;
                                }
                                else
                                {
                                    insurance = 0;
                                }
                                freight = 0;
                                otherCost = 0;
                            }
                            else
                            {
                                freight = 0;
                                insurance = 0;
                                otherCost = 0;
                            }
                            // The three costs are taken off in turn and the result goes through
                            // AdjustAmount. Example: 1000 − 50 − 10 − 5 = 935 before the
                            // adjustment.
                            ybAmount = AdjustAmount(SubtractDecimal(SubtractDecimal(SubtractDecimal(GetYbAmount2(eitem), freight), insurance), otherCost));
                        }
                    }

                    string itemKey = string.Empty;
                    DateTime ljDate = GetLjDate(eitem);
                    if (ljDate.ToString().Length != 0)
                    {
                        // The key is BgdNo, then a separator resource, then Spxh left-padded to
                        // two digits, so "7" becomes "07".
                        itemKey = string.Concat(GetBgdNo(eitem), GetResourceString(2278), ((string)GetSpxh(eitem)).PadLeft(2, '0'));
                    }
                    decimal ybRate = GetYbRate2(eitem);
                    decimal usdRate = GetUsdRate2(eitem);
                    ybAmount = Math.Round(ybAmount, 2, MidpointRounding.AwayFromZero);
                    // Rates are per 100 units. Example: 935.00 × 650 / 100 = 6077.50.
                    decimal rmbAmount = ybAmount * ybRate / 100;
                    rmbAmount = Math.Round(rmbAmount, 2, MidpointRounding.AwayFromZero);
                    // A zero usdRate gives 0 instead of throwing. Example: 6077.50 / 700 × 100 =
                    // 868.214…, which is stored as 868.21.
                    decimal usdAmount = usdRate != 0 ? rmbAmount / usdRate * 100 : 0;
                    SetBgdItemKey(eitem, itemKey);
                    SetYbAmount(eitem, Math.Round(ybAmount, 2, MidpointRounding.AwayFromZero));
                    SetRmbAmount(eitem, Math.Round(rmbAmount, 2, MidpointRounding.AwayFromZero));
                    SetUsdAmount(eitem, Math.Round(usdAmount, 2, MidpointRounding.AwayFromZero));
                    // The declared code and name are reset to the item's own values here, so the
                    // adjustment join below can override them after this loop.
                    SetLegalQuantity(eitem, GetDeclaredQuantity(eitem));
                    SetLegalUnit(eitem, GetDeclaredUnit(eitem));
                    SetRemark(eitem, "");
                    SetDeclaredCmcode(eitem, GetCmcode(eitem));
                    SetDeclaredCmname(eitem, GetCmname2(eitem));
                }
            }

            // A new list on each run means ids from an earlier run never hide matches in the
            // text-keyed pass.
            checkState.ExcludedCodes = new List<string>();

            // 調整コード
            var csvResultsAdjust = this.confirmExports
                .Join(this.Collections_Cmdy, GetConfirmAdjustKey, GetAdjustmentKey, JoinConfirmAdjustment)
                .Where(IsAdjustmentMatch)
                .Select(SelectAdjustmentCodes);

            // The adjustment query is lazy and runs only when this loop enumerates it. A null or
            // empty code leaves the item's declared code and name as the first loop set them.
            foreach (var item in csvResultsAdjust)
            {
                if (item.GetSecond() != null && item.GetSecond().Length > 0)
                {
                    SetDeclaredCmcode(item.GetFirst(), item.GetSecond());
                    SetDeclaredCmname(item.GetFirst(), item.GetThird());
                }
            }

            //品目番号マスタ更新
            var csvResultsCommodity = this.confirmExports
                .Join(this.Collections_Cmcode, GetConfirmCommodityKey, GetCommodityKey, JoinConfirmCommodity)
                .Where(IsCommodityMatch)
                .Select(SelectCommodityValues);

            // Both commodity passes read the RMB amount written in the first loop. Non-refund is
            // RMB × (tax − refund) / 100, and refund is RMB × refund / 100. Example: 6077.50 with
            // tax 13 and refund 9 gives 243.10 and 546.975, which rounds away from zero to 546.98.
            foreach (var item in csvResultsCommodity)
            {
                // The ids go in before the text-keyed query is enumerated below, so its filter
                // sees every id added here.
                checkState.ExcludedCodes.Add(item.id);
                SetCommodityName(item.GetFirst(), item.cmname);
                SetUnit1(item.GetFirst(), item.cmunit);
                // Both unit fields receive the same cmunit.
                SetUnit2(item.GetFirst(), item.cmunit);
                SetTaxRate(item.GetFirst(), item.GetFifth());
                SetRefundRate(item.GetFirst(), item.GetSixth());
                // The tax rate comes in as text and is parsed before subtracting, while the refund
                // rate is already a decimal.
                SetNonRefundAmount(item.GetFirst(), Math.Round(GetRmbAmount(item.GetFirst()) * SubtractDecimal(ParseDecimal(item.GetFifth()), item.GetSixth()) / 100, 2, MidpointRounding.AwayFromZero));
                SetRefundAmount(item.GetFirst(), Math.Round(GetRmbAmount(item.GetFirst()) * item.GetSixth() / 100, 2, MidpointRounding.AwayFromZero));
            }

            // IsNotExcluded runs lazily while the loop below enumerates, which is after
            // ExcludedCodes has been filled by the loop above.
            var csvResultsCommodityText = this.confirmExports
                .Join(this.Collections_Cmcode, GetConfirmCommodityTextKey, GetCommodityTextKey, JoinConfirmCommodityText)
                .Where(checkState.IsNotExcluded)
                .Select(SelectCommodityTextValues);

            foreach (var item in csvResultsCommodityText)
            {
                // These are the same writes as the first commodity pass, with GetValue as the tax
                // rate and GetTag as the refund rate.
                SetCommodityName(item.GetKey(), item.cmname);
                SetUnit1(item.GetKey(), item.cmunit);
                SetUnit2(item.GetKey(), item.cmunit);
                SetTaxRate(item.GetKey(), item.GetValue());
                SetRefundRate(item.GetKey(), item.GetTag());
                SetNonRefundAmount(item.GetKey(), Math.Round(GetRmbAmount(item.GetKey()) * SubtractDecimal(ParseDecimal(item.GetValue()), item.GetTag()) / 100, 2, MidpointRounding.AwayFromZero));
                SetRefundAmount(item.GetKey(), Math.Round(GetRmbAmount(item.GetKey()) * item.GetTag() / 100, 2, MidpointRounding.AwayFromZero));
            }
        }
    }
}
