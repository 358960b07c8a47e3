/*
 * Recalculates the line amounts of export declaration detail rows and writes them back through a
 * batch of update statements. After a module-permission check it loads the detail rows, keyed by
 * either code or remark of the copied declarations, and then takes one of two paths. When
 * GetIsWelviZoSwitch returns false, it reads settings from the CD_TEMPN row. A first pass then
 * derives one FOB amount per label group and applies it to matching rows. A second pass splits
 * each group into per-line amounts with freight, insurance and other fees taken out, then converts
 * them to RMB and USD through per-100 rates. Otherwise it only recomputes USD from the stored
 * amounts; either way the gathered statements run in one call, and any failure marks the check as
 * error and is rethrown.
 */
using ElraDor.Helper;
using TelriRix.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Entities.CustomsDeclaration;

using System.Windows.Input;
using System.Text;
using DDIT.OnlineDeclare;


using System.Windows;
using MessageBox = System.Windows.MessageBox;

using Newtonsoft.Json;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {

        #region 商品金额检查
        /// <summary>
        /// Entry point for the amount check. It reads and writes the fields of the loaded detail
        /// rows and sends the resulting updates through declarationQuery, so callers see changes
        /// both in memory and in the database.
        /// </summary>
        public void GetUsdAmtSC()
        {
            // The permission list is split on commas and must contain the entry text exactly,
            // spaces included. Without it the method returns before any query or update runs.
            if (!ETRIMP_Common.GlobalSystemParam.ModulePermissions.Split(',').Contains((string)GetResourceString(38034)))
            {
                return;
            }
            try
            {
                // inpDic carries the single filter column and its values into GetTableAsDetails;
                // backUpdateSqlList gathers every update statement so they can all run together at
                // the end.
                Dictionary<string, List<string>> inpDic = new Dictionary<string, List<string>>();
                IList<CustomsDeclarationForExportDataConfirm> listData = null;
                List<string> backUpdateSqlList = new List<string>(); 

                // The mode picks which column filters the detail query. Product filters on gNo
                // with each copy's code, and Cargo filters on cop_g_no with each copy's remark.
                // Any other value leaves listData null.
                switch (_cargoOrProduct)
                {
                    case Inquire.Product:
                        inpDic.Add("gNo", _customsDeclarationCopy.Select(CastToCode).ToList());
                        listData = declarationQuery.GetTableAsDetails<CustomsDeclarationForExportDataConfirm>((string)GetResourceString(44354), (string)GetResourceString(26682), inpDic);
                        break;
                    case Inquire.Cargo:
                        inpDic.Add("cop_g_no", _customsDeclarationCopy.Select(CastToRemark).ToList());
                        listData = declarationQuery.GetTableAsDetails<CustomsDeclarationForExportDataConfirm>((string)GetResourceString(44354), (string)GetResourceString(26682), inpDic);
                        break;
                }

                if (!GetIsWelviZoSwitch())
                {

                    // deal_hl runs on the loaded rows before any settings are read or amounts
                    // derived.
                    deal_hl(listData);
                    // Only row 0 of table 0 is read, so the CD_TEMPN row with id '1' must exist.
                    // The using block disposes the DataSet once all settings have been taken from
                    // it.
                    using (DataSet dsSystemParam = (DataSet)GetTableInfo2(declarationQuery, BuildSql(declarationQuery, "SELECT * FROM CD_TEMPN where id='1'", "")))
                    {
                        bool IsCalculate = true;

                        bool IsExchangeRateVerify = false;
                        // TryParse leaves the flag false when the column text is not "True" or
                        // "False" (case-insensitive), so an empty or odd value switches the check
                        // off rather than throwing.
                        bool.TryParse(dsSystemParam.Tables[0].Rows[0]["EXCHANGE_RATE_VERIFY"].ToString(), out IsExchangeRateVerify);

                        bool IsFormulaCheck = false;
                        bool.TryParse(dsSystemParam.Tables[0].Rows[0]["FORMULA_CHECK"].ToString(), out IsFormulaCheck);
                        // Formula falls back to a resource value when the column is blank; later
                        // it is run through decimal.Parse, so a non-numeric text throws and ends
                        // up in the catch block.
                        string Formula = (string)GetResourceString(2890);
                        if (!string.IsNullOrWhiteSpace(dsSystemParam.Tables[0].Rows[0]["FORMULA"].ToString()))
                        {
                            Formula = dsSystemParam.Tables[0].Rows[0]["FORMULA"].ToString();
                        }
                        // Convert.ToInt32 throws on empty or non-numeric text. The value picks the
                        // unit rate for percentage-type freight below.
                        int IsMaxMin = Convert.ToInt32(dsSystemParam.Tables[0].Rows[0]["MIN_OR_MAX"].ToString());

                        string ExchangeRateDwbz = dsSystemParam.Tables[0].Rows[0]["EXCHANGE_RATE_DWBZ"].ToString();

                        bool IsZeroVerify = false;
                        decimal Decrate = 0;
                        bool.TryParse(dsSystemParam.Tables[0].Rows[0]["ZERO_VERIFY"].ToString(), out IsZeroVerify); 

                        // IsScZMax becomes 2 only when Formula equals that resource text exactly;
                        // it enables the deviation reset in both passes.
                        int IsScZMax = Formula == (string)GetResourceString(43998) ? 2 : 1;

                        // 1 gives 0.01, 2 gives 0.001, and 3 parses the stored unit text, so a 3
                        // with a non-numeric unit throws. Any other value leaves Decrate at 0,
                        // which zeroes feeMarkA freight in the second pass.
                        switch (IsMaxMin)
                        {
                            case 1:
                                Decrate = (decimal)0.01;
                                break;
                            case 2:
                                Decrate = (decimal)0.001;
                                break;
                            case 3:
                                Decrate = decimal.Parse(ExchangeRateDwbz);
                                break;
                        }

                        // The insurance rate is chosen the same way as Decrate, with its mode and
                        // unit taken from columns whose names come from resources.
                        int IsMaxMinBf = Convert.ToInt32(dsSystemParam.Tables[0].Rows[0][(string)GetResourceString(44054)].ToString());
                        string ExchangeRateDwbzBf = dsSystemParam.Tables[0].Rows[0][(string)GetResourceString(44076)].ToString();
                        decimal DecrateBf = 0;
                        switch (IsMaxMinBf)
                        {
                            case 1:
                                DecrateBf = (decimal)0.01;
                                break;
                            case 2:
                                DecrateBf = (decimal)0.001;
                                break;
                            case 3:
                                DecrateBf = decimal.Parse(ExchangeRateDwbzBf);
                                break;
                        }

                        // Same selection again for the other-fee rate, from its own pair of
                        // resource-named columns.
                        int IsMaxMinZf = Convert.ToInt32(dsSystemParam.Tables[0].Rows[0][(string)GetResourceString(44098)].ToString());
                        string ExchangeRateDwbzZf = dsSystemParam.Tables[0].Rows[0][(string)GetResourceString(44120)].ToString();
                        decimal DecrateZf = 0;
                        switch (IsMaxMinZf)
                        {
                            case 1:
                                DecrateZf = (decimal)0.01;
                                break;
                            case 2:
                                DecrateZf = (decimal)0.001;
                                break;
                            case 3:
                                DecrateZf = decimal.Parse(ExchangeRateDwbzZf);
                                break;
                        }

                        // The three transaction modes decide which fees apply: A uses freight,
                        // insurance and other fee, B only freight, and C only insurance; any other
                        // mode uses none.
                        string transModeA = (string)GetResourceString(44302);
                        string transModeB = (string)GetResourceString(44312);
                        string transModeC = (string)GetResourceString(44322);
                        string feeMarkA = (string)GetResourceString(2890);
                        string feeMarkB = (string)GetResourceString(4828);
                        string feeMarkC = (string)GetResourceString(27514);

                        if (IsCalculate)
                        {
                            // First pass: only rows passing IsDeclaredExport take part, grouped by
                            // the label key. Each group yields one FOB amount from its group-level
                            // sum.
                            var v1GroupData = listData.Where(IsDeclaredExport).GroupBy(CastToLabel).Select(a => { return new { HL_BGDH = a.Key, values = a }; });

                            foreach (var tmpV1 in v1GroupData)
                            {
                                // One matcher per group; its Target is the row the FOB is computed
                                // from, and Matches then decides which rows in the whole of
                                // listData receive it.
                                BgdNoMatcher matcher = new BgdNoMatcher();
                                foreach (var item in tmpV1.values)
                                {
                                    matcher.Target = item;
                                    AmountAccumulator accumulator = new AmountAccumulator();
                                    accumulator.Matcher = matcher;
                                    accumulator.FobAmount = 0;
                                    decimal freight = 0;
                                    decimal insurance = 0;
                                    decimal otherFee = 0;

                                    string transMode = (string)GetCjType(item);
                                    // In this pass only fee type feeMarkC counts. For example, a
                                    // sum of 500 and Yf of 20 gives 500 × (20 / 500) = 20, which
                                    // is then scaled by YfRate / YbRate2. A zero sum or zero
                                    // YbRate2 makes the fee 0 instead of dividing by zero.
                                    if (transMode == transModeA)
                                    {
                                        if ((string)GetYfType(item) == feeMarkC)
                                        {
                                            freight = GetSumYbAmount(item) != 0 ? GetSumYbAmount(item) * (GetYf(item) / GetSumYbAmount(item)) : 0;
                                            freight = GetYbRate2(item) != 0 ? freight * (GetYfRate(item) / GetYbRate2(item)) : 0;
                                        }
                                        if ((string)GetBfType(item) == feeMarkC)
                                        {
                                            insurance = GetSumYbAmount(item) != 0 ? GetSumYbAmount(item) * (GetBf(item) / GetSumYbAmount(item)) : 0;
                                            insurance = GetYbRate2(item) != 0 ? insurance * (GetBfRate(item) / GetYbRate2(item)) : 0;
                                        }
                                        if ((string)GetZfType(item) == feeMarkC)
                                        {
                                            otherFee = GetSumYbAmount(item) != 0 ? GetSumYbAmount(item) * (GetZf(item) / GetSumYbAmount(item)) : 0;
                                            otherFee = GetYbRate2(item) != 0 ? otherFee * (GetZfRate(item) / GetYbRate2(item)) : 0;
                                        }
                                    }
                                    else if (transMode == transModeB)
                                    {
                                        if ((string)GetYfType(item) == feeMarkC)
                                        {
                                            freight = GetSumYbAmount(item) != 0 ? GetSumYbAmount(item) * (GetYf(item) / GetSumYbAmount(item)) : 0;
                                            freight = GetYbRate2(item) != 0 ? freight * (GetYfRate(item) / GetYbRate2(item)) : 0;
                                        }
                                        insurance = 0;
                                        otherFee = 0;
                                    }
                                    else if (transMode == transModeC)
                                    {
                                        if ((string)GetBfType(item) == feeMarkC)
                                        {
                                            insurance = GetSumYbAmount(item) != 0 ? GetSumYbAmount(item) * (GetBf(item) / GetSumYbAmount(item)) : 0;
                                            // Same arithmetic as the other insurance lines, only
                                            // multiplied before dividing, so the decimal rounding
                                            // of the quotient can differ slightly.
                                            insurance = GetYbRate2(item) != 0 ? (insurance * GetBfRate(item)) / GetYbRate2(item) : 0;
                                        }
                                        freight = 0;
                                        otherFee = 0;
                                    }
                                    else
                                    {
                                        freight = 0;
                                        insurance = 0;
                                        otherFee = 0;
                                    }

                                    // Example: sum 1000, freight 30, insurance 5, other fee 10
                                    // gives 1000 − 30 − 5 + 10 = 975.
                                    accumulator.FobAmount = GetSumYbAmount(item) - freight - insurance + otherFee;

                                    // With exchange-rate verification on, the FOB is tied to sum ×
                                    // Formula. With the formula check it goes through LimitAmount
                                    // together with the fee-based value. Without it the fee-based
                                    // value is replaced outright.
                                    if (IsExchangeRateVerify)
                                    {
                                        if (IsFormulaCheck)
                                        {
                                            accumulator.FobAmount = LimitAmount(GetSumYbAmount(item) * decimal.Parse(Formula), accumulator.FobAmount);
                                        }
                                        else
                                        {
                                            accumulator.FobAmount = GetSumYbAmount(item) * decimal.Parse(Formula);
                                        }

                                        // This resets the FOB to sum × Formula when its relative
                                        // distance from that value exceeds 1 − Formula. The check
                                        // is skipped for a zero FOB so the division cannot fail.
                                        if (IsScZMax == 2 && !IsFormulaCheck && accumulator.FobAmount != 0)
                                        {
                                            if (Math.Abs((accumulator.FobAmount - GetSumYbAmount(item) * decimal.Parse(Formula)) / accumulator.FobAmount) > 1 - decimal.Parse(Formula))
                                            {
                                                accumulator.FobAmount = GetSumYbAmount(item) * decimal.Parse(Formula);
                                            }
                                        }
                                    }

                                    // Every matching row in listData is passed to
                                    // accumulator.Apply with the FOB just computed. The break
                                    // means only the group's first row serves as the target.
                                    listData.Where(matcher.Matches).ToList().ForEach(accumulator.Apply);
                                    break;
                                }
                            }
                        }

                        // Second pass: all rows, not just those passing IsDeclaredExport, are
                        // grouped by CastToGroupKey. Both index and allocated restart for each
                        // group so the last-line remainder is computed per group.
                        var v2GroupData = listData.GroupBy(CastToGroupKey).Select(a => { return new { values = a }; });

                        foreach (var tmpV2 in v2GroupData)
                        {
                            int index = 0;
                            decimal allocated = 0;
                            foreach (var item in tmpV2.values)
                            {
                                decimal amount = 0;
                                decimal freight = 0;
                                decimal insurance = 0;
                                decimal otherFee = 0;
                                // amount starts as the stored amount. Rows whose transaction type
                                // is either excluded resource value keep it and are only rounded
                                // and converted below.
                                amount = GetYbAmount2(item);

                                if (IsCalculate && (string)GetCjType(item) != (string)GetResourceString(28016) && (string)GetCjType(item) != (string)GetResourceString(29626))
                                {
                                    // index counts only the rows that go through the calculation
                                    // and is compared with the item count to spot the group's last
                                    // line.
                                    index++;
                                    string transMode = (string)GetCjType(item);
                                    if (transMode == transModeA)
                                    {
                                        string yfType = GetYfType(item).ToString();
                                        // Fee type A is a rate on the line amount: amount 1000, Yf
                                        // 5 and Decrate 0.01 give freight 50. Type B is quantity ×
                                        // Yf, scaled by YfRate / YbRate2. Type C is the line's
                                        // share of the total fee, for example 1000 × (20 / 5000) =
                                        // 4 before rate scaling.
                                        if (yfType == feeMarkA)
                                        {
                                            freight = GetYbAmount2(item) * GetYf(item) * Decrate;
                                        }
                                        else if (yfType == feeMarkB)
                                        {
                                            freight = GetQuantity(item) * GetYf(item);
                                            freight = GetYbRate2(item) != 0 ? freight * (GetYfRate(item) / GetYbRate2(item)) : 0;
                                        }
                                        else if (yfType == feeMarkC)
                                        {
                                            freight = GetSumYbAmount(item) != 0 ? GetYbAmount2(item) * (GetYf(item) / GetSumYbAmount(item)) : 0;
                                            freight = GetYbRate2(item) != 0 ? freight * (GetYfRate(item) / GetYbRate2(item)) : 0;
                                        }
                                        else
                                        {
                                            freight = 0;
                                        }

                                        string bfType = GetBfType(item).ToString();
                                        // Insurance and other fee have no type B branch, so a
                                        // type-B value for them counts as 0.
                                        if (bfType == feeMarkA)
                                        {
                                            insurance = GetYbAmount2(item) * GetBf(item) * DecrateBf;
                                        }
                                        else if (bfType == feeMarkC)
                                        {
                                            insurance = GetSumYbAmount(item) != 0 ? GetYbAmount2(item) * (GetBf(item) / GetSumYbAmount(item)) : 0;
                                            insurance = GetYbRate2(item) != 0 ? insurance * (GetBfRate(item) / GetYbRate2(item)) : 0;
                                        }
                                        else
                                        {
                                            insurance = 0;
                                        }

                                        string zfType = GetZfType(item).ToString();
                                        if (zfType == feeMarkA)
                                        {
                                            otherFee = GetYbAmount2(item) * GetZf(item) * DecrateZf;
                                        }
                                        else if (zfType == feeMarkC)
                                        {
                                            otherFee = GetSumYbAmount(item) != 0 ? GetYbAmount2(item) * (GetZf(item) / GetSumYbAmount(item)) : 0;
                                            otherFee = GetYbRate2(item) != 0 ? otherFee * (GetZfRate(item) / GetYbRate2(item)) : 0;
                                        }
                                        else
                                        {
                                            otherFee = 0;
                                        }
                                    }
                                    else if (transMode == transModeB)
                                    {
                                        string yfType = GetYfType(item).ToString();
                                        if (yfType == feeMarkA)
                                        {
                                            freight = GetYbAmount2(item) * GetYf(item) * Decrate;
                                        }
                                        else if (yfType == feeMarkB)
                                        {
                                            freight = GetQuantity(item) * GetYf(item);
                                            freight = GetYbRate2(item) != 0 ? freight * (GetYfRate(item) / GetYbRate2(item)) : 0;
                                        }
                                        else if (yfType == feeMarkC)
                                        {
                                            freight = GetSumYbAmount(item) != 0 ? GetYbAmount2(item) * (GetYf(item) / GetSumYbAmount(item)) : 0;
                                            freight = GetYbRate2(item) != 0 ? freight * (GetYfRate(item) / GetYbRate2(item)) : 0;
                                        }
                                        else
                                        {
                                            freight = 0;
                                        }
                                        insurance = 0;
                                        otherFee = 0;
                                    }
                                    else if (transMode == transModeC)
                                    {
                                        string bfType = GetBfType(item).ToString();
                                        if (bfType == feeMarkA)
                                        {
                                            insurance = GetYbAmount2(item) * GetBf(item) * DecrateBf;
                                        }
                                        else if (bfType == feeMarkC)
                                        {
                                            insurance = GetSumYbAmount(item) != 0 ? GetYbAmount2(item) * (GetBf(item) / GetSumYbAmount(item)) : 0;
                                            insurance = GetYbRate2(item) != 0 ? (insurance * GetBfRate(item)) / GetYbRate2(item) : 0;
                                        }
                                        else
                                        {
                                            insurance = 0;
                                        }
                                        freight = 0;
                                        otherFee = 0;
                                    }
                                    else
                                    {
                                        freight = 0;
                                        insurance = 0;
                                        otherFee = 0;
                                    }

                                    // On the group's last counted line, when freight and insurance
                                    // are both type C and the other fee is blank or type C, the
                                    // amount becomes the FOB total minus what earlier lines were
                                    // given. Rounding leftovers then land on this line, e.g.
                                    // 100.00 − 33.33 − 33.33 = 33.34.
                                    if (index == GetItemCount(item)
                                        && (string)GetYfType(item) == feeMarkC
                                        && (string)GetBfType(item) == feeMarkC
                                        && (string.IsNullOrWhiteSpace((string)GetZfType(item)) || (string)GetZfType(item) == feeMarkC))
                                    {
                                        amount = GetFobTotal(item) - allocated;
                                    }
                                    else
                                    {
                                        // Every other line gets its own amount minus freight and
                                        // insurance, plus the other fee.
                                        amount = GetYbAmount2(item) - freight - insurance + otherFee;
                                    }

                                    // Same exchange-rate verification as in the first pass,
                                    // applied to the line amount instead of the group sum.
                                    if (IsExchangeRateVerify)
                                    {
                                        if (IsFormulaCheck)
                                        {
                                            amount = LimitAmount(GetYbAmount2(item) * decimal.Parse(Formula), amount);
                                        }
                                        else
                                        {
                                            amount = GetYbAmount2(item) * decimal.Parse(Formula);
                                        }

                                        if (IsScZMax == 2 && !IsFormulaCheck && amount != 0)
                                        {
                                            if (Math.Abs((amount - GetYbAmount2(item) * decimal.Parse(Formula)) / amount) > 1 - decimal.Parse(Formula))
                                            {
                                                amount = GetYbAmount2(item) * decimal.Parse(Formula);
                                            }
                                        }
                                    }
                                }

                                decimal ybRate = GetYbRate2(item);
                                decimal usdRate = GetUsdRate2(item);
                                // Rounding happens before adding to allocated, so the last-line
                                // remainder makes the rounded lines add up exactly to the FOB
                                // total.
                                amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);
                                allocated = allocated + amount;
                                // Rates are per 100: amount 100 at a rate of 700 gives 700.00 RMB;
                                // at a USD rate of 700 that becomes 700 / 700 × 100 = 100.00 USD.
                                // A zero USD rate yields 0 instead of dividing by zero.
                                decimal rmbAmount = (amount * ybRate) / 100;
                                rmbAmount = Math.Round(rmbAmount, 2, MidpointRounding.AwayFromZero);
                                decimal usdAmount = usdRate != 0 ? (rmbAmount / usdRate) * 100 : 0;
                                SetYbAmount(item, Math.Round(amount, 2, MidpointRounding.AwayFromZero));
                                SetRmbAmount(item, Math.Round(rmbAmount, 2, MidpointRounding.AwayFromZero));
                                SetUsdAmount(item, Math.Round(usdAmount, 2, MidpointRounding.AwayFromZero));
                                // Each row adds one update statement built from a resource format
                                // with the update value, amount and declaration id; nothing is
                                // written until the end of the method.
                                backUpdateSqlList.Add(string.Format((string)GetResourceString(44722), GetUpdateValue(item), GetYbAmount2(item), GetDeclarationId(item)));
                            }
                        }
                    }
                }
                else
                {
                    // Switch-on path: the rows' confirm keys are joined into one text for a detail
                    // query, and only USD amounts are recomputed.
                    MessageBuilder messageBuilder = new MessageBuilder();
                    messageBuilder.Buffer = new StringBuilder();
                    List<string> keyList = listData.Select(SelectConfirmKey).ToList();
                    keyList.ForEach(messageBuilder.AppendMessage);
                    // When keys were appended the buffer's first character is removed; when none
                    // were, a resource text is put in so the query format still gets a value.
                    if (messageBuilder.Buffer.Length > 0)
                    {
                        messageBuilder.Buffer.Remove(0, 1);
                    }
                    else
                    {
                        messageBuilder.Buffer.Append((string)GetResourceString(19210));
                    }
                    declarationQuery.QueryData<DetailEntities.SC.deqckmx_info>(string.Format((string)GetResourceString(44868), messageBuilder.Buffer));

                    foreach (var item in listData)
                    {
                        // Here only the USD amount is derived, from the stored amount and both
                        // stored rates, using the same per-100 conversion as above; amount and RMB
                        // are left unchanged on the row.
                        decimal rmbAmount = (GetYbAmount2(item) * GetYbRate2(item)) / 100;
                        rmbAmount = Math.Round(rmbAmount, 2, MidpointRounding.AwayFromZero);
                        decimal usdAmount = GetUsdRate2(item) != 0 ? (rmbAmount / GetUsdRate2(item)) * 100 : 0;
                        SetUsdAmount(item, Math.Round(usdAmount, 2, MidpointRounding.AwayFromZero));
                        backUpdateSqlList.Add(string.Format((string)GetResourceString(44976), GetUpdateValue(item), GetYbAmount2(item), GetYbRate2(item), GetUsdRate2(item), GetDeclarationId(item)));
                    }
                }

                // The database call is skipped when no statement was gathered, for example when
                // listData is empty.
                if (backUpdateSqlList.Count > 0)
                {
                    declarationQuery.UserDefineExecute(backUpdateSqlList);
                }
            }
            catch (Exception ex)
            {
                // Both status fields are set to Error before rethrowing. The new exception carries
                // the full text of the original as its message and keeps it as the inner
                // exception.
                SelectItemState = ElraDor.ResourceDic.Helper.ItemState.Error;
                CheckBgdStatus = CheckBgdStatus.Error;
                throw new Exception(ex.ToString(), ex);
            }
        }
        #endregion
    }
}
