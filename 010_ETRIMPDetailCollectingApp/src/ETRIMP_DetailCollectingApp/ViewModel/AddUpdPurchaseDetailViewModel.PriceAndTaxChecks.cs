/*
 * Derives and checks tax, refund and deduction rates for the purchase detail held in DataEntity.
 * New_GetTZPriceAdnTax fills TaxRate, RefundRate and DeductRate from a looked-up row and, for one
 * business type, from SimplifyMergeTax.Get_tz_slWM. tsjh_zysp_no_fv and CheckTaxAmount then test
 * the entity against supplier and amount rules, reading rates the first method may have set.
 * Findings go as message keys into DataGridOneItemsSource, where they also set flags on
 * ErroEntity, or into DataGridTwoItemsSource, where they set none.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DetailEntities.WM;
using ElraDor.WPFWindow;
using ETRIMP_BusinessLogic;


namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 采购明细声明单据维护ViewModel
    /// </summary>
    public partial class AddUpdPurchaseDetailViewModel : AddUpdBaseVM
    {
         //数据项输入绑定逻辑(料件序号,料件号编辑完成后执行绑定)
        private void New_GetTZPriceAdnTax(DataRow e, bool Isbandjg, bool Isfull)
        {
            if (e == null) return;

            // Each of these columns must hold decimal text, or Parse and ToDecimal throw before
            // any field is changed.
            decimal rateFirst = decimal.Parse(e["STR_34906"].ToString());
            decimal rateSecond = decimal.Parse(e["STR_34894"].ToString());
            // Values longer than two characters keep only the part before the first comma, so
            // "13,9" gives 13, while "9" or "13" is used whole.
            decimal tzcmnos = Convert.ToDecimal(e["版本号"].ToString().Length > 2 ? e["版本号"].ToString().Split(',')[0] : e["版本号"].ToString());
            decimal tzcmno = Convert.ToDecimal(e["STR_33228"].ToString());

            if (DataEntity.BizType == "STR_32980")
            {
                // Both rates being zero is reported only when Isfull is set; otherwise the entity
                // is left unchanged.
                if (rateFirst == 0 && rateSecond == 0)
                {
                    if (Isfull)
                    {
                        base.DataGridOneItemsSource.Add("STR_62374");
                        ErroEntity.IsError = true;
                    }
                }
                else if (Isbandjg && !(rateFirst > 0 && rateSecond > 0))
                {
                    // Reached when the rates are not both positive: the second rate is used when
                    // positive, otherwise the first, and the refund is cleared.
                    DataEntity.TaxRate = rateSecond > 0 ? rateSecond : rateFirst;
                    DataEntity.RefundRate = 0;
                }
            }

            // Everything below applies only to the other business type, and only when Isbandjg is
            // set.
            if (DataEntity.BizType != "STR_34582" || !Isbandjg) return;

            // Column values serve as defaults and stay in force if the lookup returns null or an
            // empty dictionary.
            DataEntity.RefundRate = tzcmno;
            DataEntity.TaxRate = tzcmnos;

            string tzdate = DataEntity.CreateDate.ToString("yyyyMMdd HH:mm:ss");

            Dictionary<string, string> ttt = SimplifyMergeTax.Get_tz_slWM("料号备案格式", e["料号备案格式"].ToString(), tzcmcode,
                DataEntity.RegNumber, tzcmnos.ToString(), tzcmno.ToString(), tzdate, "", "Example Trading Ltd", DataEntity.DeclareDate, 0m, DataEntity.GoodsCode);

            if (ttt != null && ttt.Count > 0)
            {
                // A non-empty result must contain both keys, or the indexer throws
                // KeyNotFoundException.
                DataEntity.RefundRate = Convert.ToDecimal(ttt["STR_10446"]);
                DataEntity.TaxRate = Convert.ToDecimal(ttt["STR_20364"]);
            }

            // DeductRate is set only when no refund applies; otherwise it keeps its previous
            // value.
            if (DataEntity.RefundRate == 0)
            {
                if (Check_zyfp(DataEntity.GoodsCode))
                {
                    // For goods that Check_zyfp accepts, 17 and 13 map to 6.8 and 5.2, each 40
                    // percent of the rate; other rates and all other goods deduct at the full
                    // TaxRate.
                    if (DataEntity.TaxRate == 17)
                        DataEntity.DeductRate = 6.8m;
                    else if (DataEntity.TaxRate == 13)
                        DataEntity.DeductRate = 5.2m;
                    else
                        DataEntity.DeductRate = DataEntity.TaxRate;
                }
                else
                    DataEntity.DeductRate = DataEntity.TaxRate;
            }
        }

        /// <summary>
        /// 校验当前明细并添加提示信息
        /// </summary>
        public void tsjh_zysp_no_fv()
        {
            // For this business type the only check is a short supplier tax number, which sets
            // ErroEntity.IsSave; the method returns here either way.
            if (DataEntity.BizType == "STR_32980")
            {
                if (DataEntity.SupplierTaxNo.Length < 13)
                {
                    base.DataGridOneItemsSource.Add("STR_62916");
                    ErroEntity.IsSave = true;
                }
                return;
            }
            if (DataEntity.BizType != "STR_34582") return;

            // All five conditions must hold; the date threshold is parsed from a literal on each
            // call.
            if (DataEntity.SupplierTaxNo != ""
                && DataEntity.CreateDate >= Convert.ToDateTime("STR_62944")
                && DataEntity.SupplierTaxNo.Length == 18
                && DataEntity.SupplierName.IndexOf("STR_62968") == -1
                && DataEntity.TaxRate < 6)
            {
                base.DataGridTwoItemsSource.Add("STR_62978");
            }

            // This check and the next one add the same message key, so one detail can receive it
            // twice.
            if (DataEntity.SupplierTaxNo.Length < 13 && DataEntity.GoodsCode.Length < 18 && DataEntity.TaxRate >= 13)
            {
                base.DataGridTwoItemsSource.Add("STR_63002");
            }

            if (DataEntity.SupplierName.IndexOf("STR_62968") != -1 && DataEntity.SupplierTaxNo.Length < 13)
            {
                base.DataGridTwoItemsSource.Add("STR_63002");
            }
        }

        //校验税额
        private void CheckTaxAmount()
        {
            decimal taxAmount = DataEntity.TaxAmount;
            decimal deductAmount = DataEntity.DeductAmount;

            if (DataEntity.BizType == "STR_34582")
            {
                // Amount-based caps: with Amount 1000, TaxRate 13 and DeductRate 5.2, tax may
                // reach 130.00 and deduction 52.00. Math.Round uses banker's rounding, so 0.125
                // becomes 0.12.
                decimal maxTax = Math.Round(DataEntity.Amount * DataEntity.TaxRate / 100, 2);
                decimal maxDeduct = Math.Round(DataEntity.Amount * DataEntity.DeductRate / 100, 2);
                if (taxAmount > maxTax)
                    base.DataGridTwoItemsSource.Add("STR_63028");
                if (deductAmount > maxDeduct)
                    base.DataGridTwoItemsSource.Add("STR_63064");
                return;
            }

            // Other business types need the row in FRdILvN9lo; without it no check runs.
            if (FRdILvN9lo == null) return;

            decimal rateSecond = decimal.Parse(FRdILvN9lo["STR_34894"].ToString());
            decimal rateFirst = decimal.Parse(FRdILvN9lo["STR_34906"].ToString());
            decimal limit;

            // With only the first rate set, the limit is a percentage of Amount, and the deduction
            // is held to that same limit rather than to DeductRate.
            if (rateSecond == 0 && rateFirst > 0)
            {
                limit = Math.Round(DataEntity.Amount * DataEntity.TaxRate / 100, 2);
                if (taxAmount > limit)
                    base.DataGridTwoItemsSource.Add("STR_63102");
                if (deductAmount > limit)
                    base.DataGridTwoItemsSource.Add("STR_63064");
            }

            if (rateSecond > 0 && rateFirst == 0)
            {
                // With only the second rate set, the rate applies per unit of Quantity without
                // dividing by 100, so Quantity 50 at rate 2 gives 100.00.
                limit = Math.Round(DataEntity.Quantity * DataEntity.TaxRate, 2);
                if (taxAmount > limit)
                    base.DataGridTwoItemsSource.Add("STR_63140");
                if (deductAmount > limit)
                    base.DataGridTwoItemsSource.Add("STR_63174");
            }

            // When both rates are set, TaxRate picks the formula: if it equals both rates, both
            // checks run, and if it equals neither, none do. Both rates being zero skips every
            // check.
            if (rateSecond > 0 && rateFirst > 0)
            {
                if (DataEntity.TaxRate == rateFirst)
                {
                    limit = Math.Round(DataEntity.Amount * DataEntity.TaxRate / 100, 2);
                    if (taxAmount > limit)
                        base.DataGridTwoItemsSource.Add("STR_63102");
                    if (deductAmount > limit)
                        base.DataGridTwoItemsSource.Add("STR_63210");
                }
                if (DataEntity.TaxRate == rateSecond)
                {
                    limit = Math.Round(DataEntity.Quantity * DataEntity.TaxRate, 2);
                    if (taxAmount > limit)
                        base.DataGridTwoItemsSource.Add("STR_63140");
                    if (deductAmount > limit)
                        base.DataGridTwoItemsSource.Add("STR_63174");
                }
            }
        }

        //判断是否资源类商品
        public bool Check_zyfp(string str)
        {
            // Only 13-character codes that start with a letter (any Unicode letter) or with 1710
            // return true; null, empty or other lengths return false.
            if (string.IsNullOrEmpty(str))
                return false;
            if (str.Length != 13)
                return false;
            if (char.IsLetter(str[0]))
                return true;
            return str.Substring(0, 4) == "1710";
        }
    }
}
