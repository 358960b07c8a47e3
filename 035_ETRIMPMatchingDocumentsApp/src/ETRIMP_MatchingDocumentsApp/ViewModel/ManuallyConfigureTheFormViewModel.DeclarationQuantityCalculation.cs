/*
 * Builds one matched invoice row from a source invoice row and a selected customs declaration row,
 * and works out the remaining quantities that feed it. GetNewMatchingFpModel copies the invoice
 * fields into a fresh model. It then fills amount, tax and quantity by one of two paths: automatic
 * matching, which may scale against the declaration's available quantity, or manual matching,
 * which takes the remaining declaration quantity. Last it settles tax rate, refund rate and refund
 * amount. The BgdQntDataCalculation overloads subtract accumulated quantities from ReferenceModel
 * or matchingModels, shared view-model state that must be populated before these calls.
 */
namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    using ETRIMP_BusinessLogic;
    using ETRIMP_Common;
    using Entities;
    using Entities.CustomsDeclaration;
    using Entities.MatchingDocuments;
    using ElraDor.Helper;
    using ETRIMP_MatchingDocumentsApp.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// 计算匹配明细赋值
        /// </summary>
        public NewMatchingFpModel GetNewMatchingFpModel(bool isOnlyOne, NewMatchingFpModel ii, NewMatchingBgdModel dgvSelectedItemBgd, bool isHaveJbsCmcodeInfo, int num = 0, int numCount = 0, decimal jyBgdQnt = 0, bool IsDZFP = true)
        {
            // Any exception is logged and null is returned, so callers must expect a null row.
            try
            {
                NewMatchingFpModel fpm = new NewMatchingFpModel();
                // A new guid gives the built row its own identity, separate from the source
                // invoice row ii.
                SetFpGuidId(fpm, CreateNewGuid());
                SetInvoiceFpcodeId(fpm, GetInvoiceFpcodeId(ii));
                SetInvoiceFpDm(fpm, GetInvoiceFpDm(ii));
                SetInvoiceFpNo(fpm, GetInvoiceFpNo(ii));
                SetInvoiceJe(fpm, GetInvoiceJe(ii));
                SetInvoiceSl(fpm, GetInvoiceSl(ii));
                SetInvoiceSe(fpm, GetInvoiceSe(ii));
                SetInvoiceXfswsbh(fpm, GetInvoiceXfswsbh(ii));
                SetInvoiceGfswsbh(fpm, GetInvoiceGfswsbh(ii));
                SetInvoiceKprq(fpm, GetInvoiceKprq(ii));
                SetInvoiceYzjsAmt(fpm, GetInvoiceYzjsAmt(ii));
                SetInvoiceNxFlag(fpm, GetInvoiceNxFlag(ii));
                SetInvoiceReadinDa(fpm, GetInvoiceReadinDa(ii));
                SetInvoiceNote(fpm, GetInvoiceNote(ii));
                SetInvoicePpFlag(fpm, GetInvoicePpFlag(ii));

                // The automatic-matching branch is chosen from the entity type held by the shared
                // MatchingDocumentsViewModel.instance, not from this view model's own state.
                if (GetCurrentEntityType(MatchingDocumentsViewModel.instance) == TheCurrentEntityType.自动配单)
                {
                    SetMatchingFpJeUse(fpm, FpJeDataCalculation_ZDPD(ii, dgvSelectedItemBgd));
                    SetMatchingFpSeUse(fpm, FpSeDataCalculation_ZDPD(ii, dgvSelectedItemBgd));
                    // When IsDZFP is false, the used quantity comes from the declaration's export
                    // quantity instead of the invoice-based calculation.
                    if (IsDZFP)
                    {
                        SetMatchingFpQntUse(fpm, FpQntDataCalculation_ZDPD(ii, dgvSelectedItemBgd));
                    }
                    else
                    {
                        SetMatchingFpQntUse(fpm, GetCustomsExportCjQnt(dgvSelectedItemBgd));
                    }

                    // Proportional capping applies only when all three conditions hold: the global
                    // company flag is set, the matching type is MTS_ZDPD_ZD, and rateCheck equals
                    // resource string 7730.
                    if (ETRIMP_Common.GlobalSystemParam.FENTALIXCompanyUsing
                        && this.TheCurrentMatchingType == MatchingType.MTS_ZDPD_ZD
                        && AreStringsEqual(rateCheck, GetResourceString(7730)))
                    {
                        // Example: available 40, used 100, amount 1000 gives ratio 0.4 and amount
                        // 400.00. Amount and tax are scaled before the quantity is overwritten
                        // because the ratio reads the old used quantity; the declaration's
                        // available quantity is then set to zero.
                        if (IsGreaterThan(GetMatchingFpQntUse(fpm), GetMatchingBgdKyQnt(dgvSelectedItemBgd)))
                        {
                            SetMatchingFpJeUse(fpm, RoundDecimal(MultiplyDecimal(DivideDecimals(GetMatchingBgdKyQnt(dgvSelectedItemBgd), GetMatchingFpQntUse(fpm)), GetMatchingFpJeUse(fpm)), 2));
                            SetMatchingFpSeUse(fpm, RoundDecimal(MultiplyDecimal(DivideDecimals(GetMatchingBgdKyQnt(dgvSelectedItemBgd), GetMatchingFpQntUse(fpm)), GetMatchingFpSeUse(fpm)), 2));
                            SetMatchingFpQntUse(fpm, GetMatchingBgdKyQnt(dgvSelectedItemBgd));
                            SetMatchingBgdKyQnt(dgvSelectedItemBgd, 0.00m);
                        }
                        else
                        {
                            // This branch changes the caller's declaration row and invoice row: it
                            // reduces the available quantity by the used quantity and sets both
                            // matched flags on ii.
                            SetMatchingBgdKyQnt(dgvSelectedItemBgd, SubtractDecimal(GetMatchingBgdKyQnt(dgvSelectedItemBgd), GetMatchingFpQntUse(fpm)));
                            SetInvoiceIszdpp(ii, true);
                            SetInvoiceIszdpp2(ii, true);
                        }
                    }
                }
                else
                {
                    SetMatchingFpJeUse(fpm, FpJeDataCalculation(ii));
                    SetMatchingFpSeUse(fpm, FpSeDataCalculation(ii));
                    // In manual mode a single row takes its own remainder, clamped at zero. The
                    // last row of a batch (num == numCount) takes whatever balance is left. Any
                    // other row takes the jyBgdQnt the caller passes in.
                    if (isOnlyOne)
                    {
                        decimal bgdQnt = BgdQntDataCalculation(ii);
                        SetMatchingFpQntUse(fpm, IsLessThan(bgdQnt, 0m) ? 0m : bgdQnt);
                    }
                    else if (num == numCount)
                    {
                        SetMatchingFpQntUse(fpm, this.BgdQntDataCalculation2());
                    }
                    else
                    {
                        SetMatchingFpQntUse(fpm, jyBgdQnt);
                    }
                }

                // A zero invoice tax rate falls back to the declaration's tax rate.
                if (IsDecimalEqual(GetInvoiceSl(ii), 0m))
                {
                    SetMatchingFpTsjhSl(fpm, GetMatchingBgdTsjhSl(dgvSelectedItemBgd));
                }
                else
                {
                    SetMatchingFpTsjhSl(fpm, GetInvoiceSl(ii));
                }
                SetMatchingFpTsjhTsl(fpm, GetMatchingBgdTsjhTsl(dgvSelectedItemBgd));
                SetMatchingFpXxjc(fpm, GetMatchingFpXxjc(ii));

                // The lookup result is read by resource-string keys. A missing key throws, which
                // ends in the outer catch and a null return. The refund rate is replaced, and the
                // tax rate can only go down, since it is the minimum of the two.
                if (isHaveJbsCmcodeInfo)
                {
                    Dictionary<string, string> propertyedit = SimplifyMergeTax.Get_tz_slWM
                        (GetResourceString(14144),
                        string.Empty,
                        (string)GetMatchingBgdTzCmcode(dgvSelectedItemBgd),
                        string.Empty,
                        GetMatchingBgdTsjhSl(dgvSelectedItemBgd).ToString(),
                        GetMatchingBgdTsjhTsl(dgvSelectedItemBgd).ToString(),
                        GetInvoiceKprq(ii).ToString(),
                        GetExportLjDate(dgvSelectedItemBgd).ToString(),
                        string.Empty,
                        string.Empty,
                        GetInvoiceSl(ii),
                        (string)ConcatStrings(GetInvoiceFpDm(fpm), GetInvoiceFpNo(fpm)));

                    SetMatchingFpTsjhTsl(fpm, ParseToDecimal(propertyedit[GetResourceString(6986)]));
                    decimal tzSl = MinimumDecimal(GetMatchingFpTsjhSl(fpm), ParseToDecimal(propertyedit[GetResourceString(6970)]));
                    // When the rate is lowered, tax is recomputed as amount × rate / 100, rounded
                    // away from zero to 2 places; for example 1000 × 9 / 100 = 90.00.
                    if (IsDecimalNotEqual(tzSl, GetMatchingFpTsjhSl(fpm)))
                    {
                        SetMatchingFpTsjhSl(fpm, tzSl);
                        SetMatchingFpSeUse(fpm, RoundDecimalWithMode(DivideDecimals(MultiplyDecimal(GetMatchingFpJeUse(fpm), tzSl), 100m), 2, MidpointRounding.AwayFromZero));
                    }
                }

                // The refund rate is capped so it never exceeds the tax rate.
                if (IsLessThan(GetMatchingFpTsjhSl(fpm), GetMatchingFpTsjhTsl(fpm)))
                {
                    SetMatchingFpTsjhTsl(fpm, GetMatchingFpTsjhSl(fpm));
                }

                // When the invoice rate equals the refund rate, the refund amount is the tax used.
                // Otherwise it is amount × refund rate / 100, capped at the tax used; for example
                // 1000 × 13 / 100 = 130.00 capped to a tax of 90.
                if (IsDecimalEqual(GetInvoiceSl(ii), GetMatchingFpTsjhTsl(fpm)))
                {
                    SetMatchingFpTsAmt(fpm, GetMatchingFpSeUse(fpm));
                }
                else
                {
                    decimal tsAmt = RoundDecimalWithMode(DivideDecimals(MultiplyDecimal(GetMatchingFpJeUse(fpm), GetMatchingFpTsjhTsl(fpm)), 100m), 2, MidpointRounding.AwayFromZero);
                    SetMatchingFpTsAmt(fpm, IsGreaterThan(tsAmt, GetMatchingFpSeUse(fpm)) ? GetMatchingFpSeUse(fpm) : tsAmt);
                }

                ///没有传的话为null
                if (ReferenceModel != null && ReferenceModel.Fp != null)
                {
                    // Declaration info is attached only when ReferenceModel.Fp is empty; otherwise
                    // it is set to null.
                    SetMatchingFpBgdInfo(fpm, CountFpModelItems(ReferenceModel.Fp) > 0 ? null : GetBgd(ReferenceModel));
                }

                SetInvoiceHwmc(fpm, GetInvoiceHwmc(ii));
                SetInvoiceDw(fpm, GetInvoiceDw(ii));
                SetInvoiceQnt(fpm, GetInvoiceQnt(ii));
                SetInvoiceDj(fpm, GetInvoiceDj(ii));
                // This writes to the source row ii, resetting its used quantity to its full
                // invoice quantity.
                SetMatchingFpQntUse(ii, GetInvoiceQnt(ii));
                fpm.QntZS = QntZs_ZDPD(ii, dgvSelectedItemBgd);
                // A null or zero QntZS disables that field on the row.
                if (fpm.QntZS == null || fpm.QntZS == 0m)
                {
                    SetMatchingFpQntZSIsEnabled(fpm, false);
                }
                else
                {
                    SetMatchingFpQntZSIsEnabled(fpm, true);
                }
                SetInvoiceSpxh(fpm, GetInvoiceSpxh(ii));

                return fpm;
            }
            catch (Exception ex)
            {
                LogException(ex, GetResourceString(14156));
                return null;
            }
        }

        /// <summary>
        /// Returns the declaration quantity minus the total built up over ReferenceModel.Fp by the
        /// accumulator holding fp. The result is not clamped here; the manual branch above clamps
        /// it. It returns 0 when ReferenceModel is null or an exception occurs.
        /// </summary>
        public decimal BgdQntDataCalculation(NewMatchingFpModel fp)
        {
            FpHolder holder = new FpHolder();
            holder.Item = fp;
            decimal result = 0;
            try
            {
                if (ReferenceModel != null)
                {
                    QuantityAccumulator accumulator = new QuantityAccumulator();
                    accumulator.Holder = holder;
                    accumulator.Total = 0;
                    // ToList takes a snapshot so the callback runs over a fixed list.
                    ReferenceModel.Fp.ToList().ForEach(accumulator.AddQuantityExcludingSelf);

                    result = SubtractDecimal(GetCustomsExportFdQnt(GetBgd(ReferenceModel)), accumulator.Total);
                }
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Same subtraction without a holder, clamped at zero; for example a declaration quantity
        /// of 100 and a sum of 120 return 0. It returns 0 on null ReferenceModel or exception.
        /// </summary>
        public decimal BgdQntDataCalculation2()
        {
            decimal result = 0;
            try
            {
                if (ReferenceModel != null)
                {
                    BalanceAccumulator accumulator = new BalanceAccumulator();
                    accumulator.Sum = 0;
                    ReferenceModel.Fp.ToList().ForEach(accumulator.AddQuantity);

                    if (IsLessThan(SubtractDecimal(GetCustomsExportFdQnt(GetBgd(ReferenceModel)), accumulator.Sum), 0m))
                    {
                        result = 0;
                    }
                    else
                    {
                        result = SubtractDecimal(GetCustomsExportFdQnt(GetBgd(ReferenceModel)), accumulator.Sum);
                    }
                }
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Remaining invoice quantity: fp's invoice quantity minus the sum built over
        /// matchingModels through a filter scope holding fp, clamped at zero.
        /// </summary>
        public decimal BgdQntDataCalculation2_ZDPD(NewMatchingFpModel fp)
        {
            FpFilterScope filterScope = new FpFilterScope();
            filterScope.CurrentFp = fp;
            decimal result = 0;
            try
            {
                FpSumScope sumScope = new FpSumScope();
                sumScope.FilterScope = filterScope;
                sumScope.Total = 0;
                matchingModels.ToList().ForEach(sumScope.SumMatchingFp);

                // The filter scope's CurrentFp is the same fp passed in, so this reads fp's own
                // invoice quantity.
                if (IsLessThan(SubtractDecimal(GetInvoiceQnt(filterScope.CurrentFp), sumScope.Total), 0m))
                {
                    result = 0;
                }
                else
                {
                    result = SubtractDecimal(GetInvoiceQnt(filterScope.CurrentFp), sumScope.Total);
                }
            }
            catch (Exception)
            {
                result = 0;
            }
            return result;
        }

        /// <summary>
        /// Writes the remaining declaration quantity as display text rather than returning it. The
        /// value is not clamped, so a negative remainder is shown as is.
        /// </summary>
        public void BgdQntDataCalculation()
        {
            try
            {
                if (ReferenceModel != null)
                {
                    QuantitySumScope sumScope = new QuantitySumScope();
                    sumScope.Sum = 0;
                    ReferenceModel.Fp.ToList().ForEach(sumScope.AccumulateQuantity);

                    // Resource string 14168 supplies the format that the remainder is placed into.
                    this.BgdQntCalculation = FormatStringWithOne(GetResourceString(14168), SubtractDecimal(GetCustomsExportFdQnt(GetBgd(ReferenceModel)), sumScope.Sum));
                }
                else
                {
                    // With no ReferenceModel, ResetFlag runs over every business type code instead
                    // of producing text.
                    BusinessTypeCodes.ToList().ForEach(ResetFlag);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, leaving BgdQntCalculation unchanged.
                LogException(ex, GetResourceString(14178));
            }
        }
    }
}
