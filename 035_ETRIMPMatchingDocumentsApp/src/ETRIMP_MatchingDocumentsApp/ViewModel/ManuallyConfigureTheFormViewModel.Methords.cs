/*
 * Filtering predicates, value selectors and fly-out actions for the manual form configuration view
 * model, working on customs-export records (NewMatchingBgdModel) and VAT-invoice records
 * (NewMatchingFpModel). Export records are tested on a flag, a non-empty Ht number and whether
 * their Lj date lies in a month range built from the instance fields declarationPeriod and
 * RangeEnd, and on YearOfDeclaration and BgdExportCollection. Invoices are tested on note text,
 * the seller tax number against GlobalSystemParam.ZDPDCompanyList, and Zdpp flags. Several members
 * read the same field under different names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Entities.CustomsDeclaration;
using Entities.MatchingDocuments;
using ElraDor.Helper;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// True only when the export passes three checks in order: the Znpd flag equals resource
        /// 19322, the Ht number is present, and the Lj date falls in the inclusive month range from
        /// declarationPeriod to RangeEnd.
        /// </summary>
        private bool IsWithinDeclarationPeriod(NewMatchingBgdModel e)
        {
            if (!AreStringsEqual(GetCustomsExportZnpdFlag(e), GetResourceString(19322)))
            {
                return false;
            }
            if (IsNullOrEmptyString(GetExportHtNo(e)))
            {
                return false;
            }
            // The lower bound takes the year from the first four characters of declarationPeriod
            // and the month from the next two, e.g. "202403" gives "2024" and "03", joins them
            // with resource strings 19328 and 19334, and parses the result.
            if (!IsDateOnOrAfter(GetExportLjDate(e), ParseToDateTime(ConcatFourStrings(SubstringRange(declarationPeriod, 0, 4), GetResourceString(19328), SubstringRange(declarationPeriod, 4, 2), GetResourceString(19334)))))
            {
                return false;
            }
            // The upper bound is built the same way from RangeEnd, then moved one month on and one
            // day back; if the parsed date is the first of a month, "202406" yields the last day
            // of June.
            return IsDateOnOrBefore(GetExportLjDate(e), ParseToDateTime(ConcatFourStrings(SubstringRange(RangeEnd, 0, 4), GetResourceString(19328), SubstringRange(RangeEnd, 4, 2), GetResourceString(19334))).AddMonths(1).AddDays(-1d));
        }
        /// <summary>
        /// Returns true when the years differ: an Lj date in 2023 against a YearOfDeclaration
        /// starting "2024" compares "2023" with "2024" and returns true.
        /// </summary>
        private bool IsSameDeclarationYear(NewMatchingBgdModel e)
        {
            return AreStringsNotEqual(GetExportLjDate(e).Year.ToString(), SubstringRange(YearOfDeclaration, 0, 4));
        }
        private bool IsInExportCollection(NewMatchingBgdModel e)
        {
            // The Bgd number is cast to string before the lookup, so a non-string value fails the
            // cast.
            return BgdExportCollection.Contains((string)GetCustomsExportBgdNo(e));
        }
        private void ShowExportResultFlyOut()
        {
            IsOpenFlyOutZdpdExportResult = true;
        }
        /// <summary>
        /// Expects e to be a NewMatchingFpModel; when VatInvoiceDz is not null, only the note of
        /// its first invoice is searched for resource 19344, and an empty collection makes First()
        /// throw.
        /// </summary>
        private static bool HasVatInvoiceWithCode(object e)
        {
            return (e as NewMatchingFpModel).VatInvoiceDz != null
                && StringContains(GetInvoiceNote((e as NewMatchingFpModel).VatInvoiceDz.First()), GetResourceString(19344));
        }
        private static decimal GetDecimalFromObject(object e)
        {
            return GetExportYbPrice(e);
        }
        private static decimal GetFirstInvoiceAmount(object e)
        {
            return GetInvoiceQnt((e as NewMatchingFpModel).VatInvoiceDz.First());
        }
        /// <summary>
        /// Returns the same Cj quantity as GetNormalizedAmount.
        /// </summary>
        private static decimal GetRawAmount(object e)
        {
            return GetCustomsExportCjQnt(e);
        }
        private static decimal GetConvertedAmount(object e)
        {
            return GetExportFd2Qnt(e);
        }
        private static decimal GetFdAmount(object e)
        {
            return GetCustomsExportFdQnt(e);
        }
        private static decimal GetNormalizedAmount(object e)
        {
            return GetCustomsExportCjQnt(e);
        }
        private static decimal GetSourceAmount(object e)
        {
            return GetExportYbPrice(e);
        }
        private static decimal GetPriceAmount(object e)
        {
            return GetExportYbPrice(e);
        }
        /// <summary>
        /// Returns the decimal key that every export record in the grouping shares.
        /// </summary>
        private static decimal GetGroupKeyAmount(IGrouping<decimal, NewMatchingBgdModel> e)
        {
            return e.Key;
        }
        private static decimal GetPairAmountKey(KeyValuePair<decimal, string> e)
        {
            return e.Key;
        }
        private static decimal GetEntryAmountKey(KeyValuePair<decimal, string> e)
        {
            return e.Key;
        }
        private static string GetPairValueText(KeyValuePair<decimal, string> e)
        {
            return e.Value.ToString();
        }
        /// <summary>
        /// Same checks and date range as IsWithinDeclarationPeriod, except that the Znpd flag must
        /// equal resource 3654.
        /// </summary>
        private bool IsEligibleBgdModel(NewMatchingBgdModel e)
        {
            if (!AreStringsEqual(GetCustomsExportZnpdFlag(e), GetResourceString(3654)))
            {
                return false;
            }
            if (IsNullOrEmptyString(GetExportHtNo(e)))
            {
                return false;
            }
            if (IsDateOnOrAfter(GetExportLjDate(e), ParseToDateTime(ConcatFourStrings(SubstringRange(declarationPeriod, 0, 4), GetResourceString(19328), SubstringRange(declarationPeriod, 4, 2), GetResourceString(19334)))))
            {
                return IsDateOnOrBefore(GetExportLjDate(e), ParseToDateTime(ConcatFourStrings(SubstringRange(RangeEnd, 0, 4), GetResourceString(19328), SubstringRange(RangeEnd, 4, 2), GetResourceString(19334))).AddMonths(1).AddDays(-1d));
            }
            return false;
        }
        /// <summary>
        /// Like IsSameDeclarationYear, true when the Lj year differs from the first four characters
        /// of YearOfDeclaration.
        /// </summary>
        private bool IsDeclarationYearMatch(NewMatchingBgdModel e)
        {
            return AreStringsNotEqual(GetExportLjDate(e).Year.ToString(), SubstringRange(YearOfDeclaration, 0, 4));
        }
        private bool IsKeyInExportCollection(NewMatchingBgdModel e)
        {
            return BgdExportCollection.Contains((string)GetCustomsExportBgdNo(e));
        }
        private void OpenExportResultFlyOut()
        {
            IsOpenFlyOutZdpdExportResult = true;
        }
        /// <summary>
        /// Takes the first VatInvoiceDz invoice and requires that its note lacks resource 19344 and
        /// that its Dw value differs from resource 19356; a null collection returns false before
        /// First() is reached.
        /// </summary>
        private static bool HasUnmatchedVatInvoice(object e)
        {
            return (e as NewMatchingFpModel).VatInvoiceDz != null
                && !StringContains(GetInvoiceNote((e as NewMatchingFpModel).VatInvoiceDz.First()), GetResourceString(19344))
                && AreStringsNotEqual(GetInvoiceDw((e as NewMatchingFpModel).VatInvoiceDz.First()), GetResourceString(19356));
        }
        private static bool IsNotTypeCode(object e)
        {
            return !StringContains(GetExportHgcmName(e), GetResourceString(14252));
        }
        /// <summary>
        /// The first test passes resource text first and the export's Ydg value second, the reverse
        /// of the Hgcm name test beside it.
        /// </summary>
        private static bool IsNotDocumentKind(object e)
        {
            return !StringContains(GetResourceString(19362), GetExportYdg(e))
                && !StringContains(GetExportHgcmName(e), GetResourceString(19390));
        }
        /// <summary>
        /// Rejects an invoice whose seller tax number is in ZDPDCompanyList or whose note contains
        /// any of resources 19400, 19410 or 19418; all other invoices pass.
        /// </summary>
        private static bool IsEligibleZdpdCompany(object e)
        {
            if (ETRIMP_Common.GlobalSystemParam.ZDPDCompanyList.Contains((string)GetInvoiceXfswsbh(e)))
            {
                return false;
            }
            if (StringContains(GetInvoiceNote(e), GetResourceString(19400)))
            {
                return false;
            }
            if (StringContains(GetInvoiceNote(e), GetResourceString(19410)))
            {
                return false;
            }
            return !StringContains(GetInvoiceNote(e), GetResourceString(19418));
        }
        /// <summary>
        /// Despite its name, tests the export's Zdpp flag rather than null: true when the flag is
        /// unset. The other IsNotNull members that call GetExportIsZdpp work the same way.
        /// </summary>
        private static bool IsNotNullObject(object e)
        {
            return !GetExportIsZdpp(e);
        }
        private static bool IsFirstInvoiceNotBlank(object e)
        {
            return !GetInvoiceIsZdpp((e as NewMatchingFpModel).VatInvoiceDz.First());
        }
        private static bool IsNotNullPayload(object e)
        {
            return !GetExportIsZdpp(e);
        }
        private static bool IsNotNullRecord(object e)
        {
            return !GetExportIsZdpp(e);
        }
        private static bool IsDocumentKindMatched(object e)
        {
            return StringContains(GetResourceString(19426), GetExportYdg(e))
                && !StringContains(GetExportHgcmName(e), GetResourceString(19390));
        }
        /// <summary>
        /// Excludes notes containing resource 14252 and listed sellers first; after that it accepts
        /// only notes containing one of 19400, 19410 or 19418, the same three that
        /// IsEligibleZdpdCompany rejects.
        /// </summary>
        private static bool IsEligibleDocumentForMatch(object e)
        {
            if (StringContains(GetInvoiceNote(e), GetResourceString(14252)))
            {
                return false;
            }
            if (ETRIMP_Common.GlobalSystemParam.ZDPDCompanyList.Contains((string)GetInvoiceXfswsbh(e)))
            {
                return false;
            }
            if (StringContains(GetInvoiceNote(e), GetResourceString(19400)))
            {
                return true;
            }
            if (StringContains(GetInvoiceNote(e), GetResourceString(19410)))
            {
                return true;
            }
            return StringContains(GetInvoiceNote(e), GetResourceString(19418));
        }
        private static bool IsNotNullItem(object e)
        {
            return !GetExportIsZdpp(e);
        }
        private static bool IsNotNullEntry(object e)
        {
            return !GetExportIsZdpp(e);
        }
        private static bool IsTypeCodeMatch(object e)
        {
            return StringContains(GetExportHgcmName(e), GetResourceString(19390));
        }
        /// <summary>
        /// True for a listed seller whose note lacks resource 14252.
        /// </summary>
        private static bool IsNonStandardZdpdInvoice(object e)
        {
            return !StringContains(GetInvoiceNote(e), GetResourceString(14252))
                && ETRIMP_Common.GlobalSystemParam.ZDPDCompanyList.Contains((string)GetInvoiceXfswsbh(e));
        }
        private static bool IsNotNullCandidate(object e)
        {
            return !GetExportIsZdpp(e);
        }
        private static bool IsNotNullSource(object e)
        {
            return !GetExportIsZdpp(e);
        }
        private static bool IsStatusCodeMatch(object e)
        {
            return StringContains(GetExportHgcmName(e), GetResourceString(14252));
        }
        private static bool IsNotOtherKind(object e)
        {
            return !StringContains(GetResourceString(19426), GetExportYdg(e));
        }
        /// <summary>
        /// The Zdpp flag is read from the first VatInvoiceDz invoice, while the note tests read e
        /// itself; an invoice with the flag set, or a note holding any of the three resources, is
        /// rejected.
        /// </summary>
        private static bool IsEligibleForMatchCheck(object e)
        {
            if (GetInvoiceIsZdpp((e as NewMatchingFpModel).VatInvoiceDz.First()))
            {
                return false;
            }
            if (StringContains(GetInvoiceNote(e), GetResourceString(19400)))
            {
                return false;
            }
            if (StringContains(GetInvoiceNote(e), GetResourceString(19410)))
            {
                return false;
            }
            return !StringContains(GetInvoiceNote(e), GetResourceString(19418));
        }
        /// <summary>
        /// True when the key maps to exactly one export record; HasSingleBgdEntryCount,
        /// HasSingleBgdEntryAlt and HasSingleEntryCount give the same result.
        /// </summary>
        private static bool HasSingleBgdEntry(KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> e)
        {
            return e.Value.Count == 1;
        }
        private static bool IsStandardTypeCode(object e)
        {
            return StringContains(GetInvoiceNote(e), GetResourceString(14252));
        }
        private static decimal GetValueAsDecimal(object e)
        {
            return GetInvoiceQnt(e);
        }
        private static bool IsNotNullOperand(object e)
        {
            return !GetExportIsZdpp(e);
        }
        private static bool HasSingleBgdEntryCount(KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> e)
        {
            return e.Value.Count() == 1;
        }
        private static string GetStringValue2(object e)
        {
            return (string)GetInvoiceNote(e);
        }
        private static bool IsNotNullMarker(object e)
        {
            return !GetExportIsZdpp(e);
        }
        private static bool HasSingleBgdEntryAlt(KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> e)
        {
            return e.Value.Count == 1;
        }
        private static bool IsNotStandardTypeCode(object e)
        {
            return !StringContains(GetInvoiceNote(e), GetResourceString(14252));
        }
        private static decimal GetDecimalValueOf(object e)
        {
            return GetInvoiceQnt(e);
        }
        private static bool IsNotNullToken(object e)
        {
            return !GetExportIsZdpp(e);
        }
        private static bool HasSingleEntryCount(KeyValuePair<string, ObservableCollection<NewMatchingBgdModel>> e)
        {
            return e.Value.Count() == 1;
        }
        /// <summary>
        /// Unlike its neighbours, reads the invoice Zdpp flag rather than the export one.
        /// </summary>
        private static bool IsNotNullSlot(object e)
        {
            return !GetInvoiceIsZdpp(e);
        }
        private static decimal GetDecimalAmount(object e)
        {
            return GetInvoiceQnt(e);
        }
        private static decimal GetDecimalTotal(object e)
        {
            return GetInvoiceQnt(e);
        }
        private static bool IsNotNullHandle(object e)
        {
            return !GetExportIsZdpp(e);
        }
        /// <summary>
        /// Ydg is passed as the second argument with resource 19426 first, the inverse of
        /// IsNotOtherKind.
        /// </summary>
        private static bool IsOtherKindMatched(object e)
        {
            return StringContains(GetResourceString(19426), GetExportYdg(e));
        }
    }
}
