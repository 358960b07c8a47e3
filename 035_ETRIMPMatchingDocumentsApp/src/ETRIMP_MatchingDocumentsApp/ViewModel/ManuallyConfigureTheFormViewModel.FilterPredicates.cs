/*
 * Filters, projections and refresh helpers for the manual form-matching view model, operating on
 * customs declaration rows (MatchingModifyNewModel, reached through GetBgd) and their invoice rows
 * (NewMatchingFpModel in Fp). Declaration rows are grouped by TzCmcode, and BuildGroupSummary
 * totals each group through the small getters further down. Instance predicates read shared
 * view-model state (ReferenceModel, DifferenceThreshold), while the refresh methods update
 * FilterBgd/FilterFp-driven dropdown flags and text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_Common;
using Entities.MatchingDocuments;
using ETRIMP_MatchingDocumentsApp.Model;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// 手动配单
    /// </summary>
    public partial class ManuallyConfigureTheFormViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>
        /// A fresh scope carries the row and this view model into HasEnoughVatInvoices; the result
        /// is true when at least one VatInvoiceDz entry passes that check.
        /// </summary>
        private bool HasVatInvoiceMatch(NewMatchingFpModel e)
        {
            InvoiceVatCheckScope scope = new InvoiceVatCheckScope();
            scope.CurrentMatchItem = e;
            scope.ParentViewModel = this;
            return scope.CurrentMatchItem.VatInvoiceDz.Count(n => scope.HasEnoughVatInvoices(n)) > 0;
        }

        /// <summary>
        /// Each call adds the row under a newly generated GUID string key, so selecting the same
        /// row twice adds it twice; a non-NewMatchingFpModel argument throws InvalidCastException.
        /// </summary>
        private static void SelectDocument(object e)
        {
            ((MatchingCommodityViewModel)GetCommodityViewModelInstance()).SelectedDc
                .Add(CreateNewGuid().ToString(GetResourceString(18586)), (NewMatchingFpModel)e);
        }

        /// <summary>
        /// The invoice goods name is split on '*' and the result is true only when no piece equals
        /// the reference declaration's export name; pieces "A" and "B" against name "B" give false.
        /// </summary>
        private bool IsNotInFilterTokens(NewMatchingFpModel e)
        {
            return !((IEnumerable<string>)SplitString(GetInvoiceHwmc(e), new[] { '*' })).Contains((string)GetExportHgcmName(GetBgd(ReferenceModel)));
        }

        /// <summary>
        /// The export date is formatted with a resource pattern and parsed as an integer, then must
        /// be strictly greater than the parsed DifferenceThreshold; equal values give false.
        /// </summary>
        private bool IsAfterPeriod(MatchingModifyNewModel e)
        {
            return ParseStringToInt(GetExportLjDate(GetBgd(e)).ToString(GetResourceString(9206))) > ParseStringToInt(DifferenceThreshold);
        }

        /// <summary>
        /// Rows with equal TzCmcode get equal keys and so fall into one group.
        /// </summary>
        private static GroupKey<string> BuildGroupKey(object e)
        {
            return new GroupKey<string>(((MatchingModifyNewModel)e).TzCmcode);
        }

        /// <summary>
        /// Each Sum and Count re-enumerates the group; the date is the first row's export date,
        /// taken with FirstOrDefault.
        /// </summary>
        private static GroupSummary<decimal, decimal, int, int, System.Collections.Generic.List<ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel>, System.DateTime> BuildGroupSummary(System.Linq.IGrouping<GroupKey<string>, ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel> e)
        {
            return new GroupSummary<decimal, decimal, int, int, System.Collections.Generic.List<ETRIMP_MatchingDocumentsApp.Model.MatchingModifyNewModel>, System.DateTime>(
                e.Sum(n => GetAmount(n)),
                e.Sum(n => GetFpTotalAmount(n)),
                e.Sum(n => GetFpCount(n)),
                e.Count(n => IsBlankRow(n)),
                e.ToList(),
                e.Select(n => GetRecordDate(n)).FirstOrDefault()
                );
        }

        private static bool IsPrimaryTypeMatch(object e)
        {
            return StringContains(GetBgdBusinessType(GetBgd(e)), GetResourceString(18592));
        }

        private static bool IsSecondaryTypeMatch(object e)
        {
            return StringContains(GetBgdBusinessType(GetBgd(e)), GetResourceString(18608));
        }

        /// <summary>
        /// The boundary uses the current time of day, and AddMonths clamps the day, so on 30 April
        /// the boundary falls on 28 or 29 February.
        /// </summary>
        private static bool IsOlderThanTwoMonths(object e)
        {
            return IsDateBefore(ConvertToDateTime(GetExportLjDate(GetBgd(e))), DateTime.Now.AddMonths(-2));
        }

        /// <summary>
        /// Exact complement of IsBlankRow, so a row counted as blank in a summary is rejected here.
        /// </summary>
        private static bool IsNotBlank(object e)
        {
            return !IsLdlpNoSingle(GetBgd(e));
        }

        private static bool IsSecondaryTypeMatchAlt(object e)
        {
            return StringContains(GetBgdBusinessType(GetBgd(e)), GetResourceString(18608));
        }

        /// <summary>
        /// Returns its argument so a sequence of bool results can be passed straight to a LINQ
        /// predicate.
        /// </summary>
        private static bool IdentityPredicate(bool e)
        {
            return e;
        }

        private static bool IsDefaultCodeMatch(object e)
        {
            return AreStringsEqual(GetExportYbBz(GetBgd(e)), GetResourceString(18220));
        }

        private static bool HasUnexcludedThreePartCode(object e)
        {
            // The business type must split on ',' into exactly three parts, none equal to the
            // excluded resource value; "a,b" fails on count alone.
            return ((string[])SplitString(GetBgdBusinessType(GetBgd(e)), new[] { ',' })).Length == 3 && !((string[])SplitString(GetBgdBusinessType(GetBgd(e)), new[] { ',' })).Contains(GetResourceString(10552));
        }

        /// <summary>
        /// Both sums read QntZS, and Sum over decimal? skips null entries and yields zero for an
        /// empty Fp.
        /// </summary>
        private static bool HasQuantityMismatch(object e)
        {
            decimal? fpQuantity = ((MatchingModifyNewModel)e).Fp.Sum(n => GetFpQuantity2(n));

            // Zero or negative invoice quantity counts as no mismatch; with no invoices the sum is
            // 0, giving false.
            if (!(IsGreaterThan(fpQuantity.GetValueOrDefault(), 0) && fpQuantity.HasValue))
            {
                return false;
            }
            decimal customsQuantity = GetCustomsExportFdQnt(GetBgd(e));
            decimal? fpQuantityTotal = ((MatchingModifyNewModel)e).Fp.Sum(n => GetFpQuantityValue(n));
            // Invoices of 3 and 2 total 5, so customs quantity 5 gives false and 6 gives true.
            if (IsDecimalNotEqual(customsQuantity, fpQuantityTotal.GetValueOrDefault()))
            {
                return true;
            }
            return !fpQuantityTotal.HasValue;
        }

        private static bool IsSysinfoEligible(object e)
        {
            // All four conditions must hold; the kind is compared with the enum member's name as
            // produced by ToString.
            return AreStringsEqual(GetKzlx(e), CommonEnum.SysinfoKzlx.一进一出.ToString()) &&
                AreStringsEqual(GetSbFlag(e), GetResourceString(3642)) &&
                AreStringsEqual(GetShFlag(e), GetResourceString(3642)) &&
                AreStringsEqual(GetFlag(e), GetResourceString(2942));
        }

        private void RefreshBgdFilter()
        {
            // The count below is read after the command runs with a null parameter, so it reflects
            // whatever FilterBgd holds afterwards.
            ExecuteCommand(BgdErrorTextChangedCommand, null);

            // Only a single remaining candidate closes the dropdown, stops further refresh and
            // becomes the new text.
            if (CountStringItems(FilterBgd) == 1)
            {
                IsBottomListOpenBgd = false;
                IsBgdRefreshNeeded = false;
                BgdChangeToTextNew = FilterBgd.First();
            }
        }

        /// <summary>
        /// Same sequence as RefreshBgdFilter, applied to the invoice filter fields.
        /// </summary>
        private void RefreshFpFilter()
        {
            ExecuteCommand(FpErrorTextChangedCommand, null);

            if (CountStringItems(FilterFp) == 1)
            {
                IsBottomListOpenFp = false;
                IsFpRefreshNeeded = false;
                FpChangeToTextNew = FilterFp.First();
            }
        }

        private static DateTime GetDocumentDate(object e)
        {
            return ParseToDateTime(GetEnterpriseEndDate(e));
        }

        /// <summary>
        /// Declaration-side quantity, used as the first total in BuildGroupSummary.
        /// </summary>
        private static decimal GetAmount(object e)
        {
            return GetCustomsExportFdQnt(GetBgd(e));
        }

        /// <summary>
        /// Sums each invoice's used quantity; 0 when Fp is empty.
        /// </summary>
        private static decimal GetFpTotalAmount(object e)
        {
            return ((MatchingModifyNewModel)e).Fp.Sum(n => GetFpAmount(n));
        }

        private static int GetFpCount(object e)
        {
            return CountFpModelItems(((MatchingModifyNewModel)e).Fp);
        }

        /// <summary>
        /// Feeds the blank-row count in BuildGroupSummary.
        /// </summary>
        private static bool IsBlankRow(object e)
        {
            return IsLdlpNoSingle(GetBgd(e));
        }

        private static DateTime GetRecordDate(object e)
        {
            return GetExportLjDate(GetBgd(e));
        }

        private static decimal GetFpAmount(object e)
        {
            return GetMatchingFpQntUse(e);
        }

        private static decimal? GetFpQuantity2(object e)
        {
            return ((NewMatchingFpModel)e).QntZS;
        }

        private static decimal? GetFpQuantityValue(object e)
        {
            return ((NewMatchingFpModel)e).QntZS;
        }

        private bool IsAfterPeriodCheck(MatchingModifyNewModel e)
        {
            return ParseStringToInt(GetExportLjDate(GetBgd(e)).ToString(GetResourceString(9206))) > ParseStringToInt(DifferenceThreshold);
        }

        private static bool HasNoFpItems(object e)
        {
            return CountFpModelItems(((MatchingModifyNewModel)e).Fp) < 1;
        }

        /// <summary>
        /// Customs quantity 10 against invoice used quantities 4 and 6 gives false; any difference
        /// gives true.
        /// </summary>
        private static bool HasAmountMismatch(object e)
        {
            return IsDecimalNotEqual(GetCustomsExportFdQnt(GetBgd(e)), ((MatchingModifyNewModel)e).Fp.Sum(n => GetFpAmountTotal(n)));
        }

        private static bool IsEligibleByCode(object e)
        {
            return IsNullOrEmptyString(GetBgdHwlxCode(GetBgd(e)));
        }

        /// <summary>
        /// The boundary is a date parsed from a resource string; IsFpCodeMatch tests invoice issue
        /// dates against the same boundary.
        /// </summary>
        private static bool IsDateBeforeBoundary(object e)
        {
            return IsDateBefore(ConvertToDateTime(GetExportLjDate(GetBgd(e))), ConvertStringToDateTime(GetResourceString(13890)));
        }

        /// <summary>
        /// True when any linked invoice passes IsFpCodeMatch.
        /// </summary>
        private static bool HasFpWithCode(object e)
        {
            return ((MatchingModifyNewModel)e).Fp.Count(n => IsFpCodeMatch(n)) > 0;
        }

        private static bool IsDefaultCodeMatchAlt(object e)
        {
            return AreStringsEqual(GetExportYbBz(GetBgd(e)), GetResourceString(18220));
        }

        private static bool HasUnexcludedThreePartCodeAlt(object e)
        {
            return ((string[])SplitString(GetBgdBusinessType(GetBgd(e)), new[] { ',' })).Length == 3 && !((string[])SplitString(GetBgdBusinessType(GetBgd(e)), new[] { ',' })).Contains(GetResourceString(10552));
        }

        private static bool IsTertiaryTypeMatch(object e)
        {
            return StringContains(GetBgdBusinessType(GetBgd(e)), GetResourceString(18608));
        }

        private static decimal GetFpAmountTotal(object e)
        {
            return GetMatchingFpQntUse(e);
        }

        /// <summary>
        /// Despite the name, this tests the invoice issue date against the resource boundary date,
        /// not a code.
        /// </summary>
        private static bool IsFpCodeMatch(object e)
        {
            return IsDateBefore(GetInvoiceKprq(e), ConvertStringToDateTime(GetResourceString(13890)));
        }

        private bool IsAfterPeriodBoundary(MatchingModifyNewModel e)
        {
            return ParseStringToInt(GetExportLjDate(GetBgd(e)).ToString(GetResourceString(9206))) > ParseStringToInt(DifferenceThreshold);
        }
    }
}
