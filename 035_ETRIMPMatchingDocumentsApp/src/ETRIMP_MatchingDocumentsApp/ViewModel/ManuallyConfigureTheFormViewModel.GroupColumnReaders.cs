/*
 * Turns grouped matching records into column summaries for the manual form configuration.
 * ProjectGroupColumns takes one group of MatchingModifyModel rows and builds a
 * ModifyTripleGroupSummary. Some columns keep one value per row and others add up the decimal
 * values. Each column is read by a small Read* method that forwards to a Get* accessor and casts
 * its result where needed. The other two helpers check a record against a decrypted resource
 * string and show an error message box.
 */
using ElraDor.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.WPFWindow;
using ETRIMP_MatchingDocumentsApp.Model;
using Formatting;
using Invoicing;
using Records;
using KeyModels;

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    public partial class ManuallyConfigureTheFormViewModel : ObservableObject
    {
        /// <summary>
        /// Builds one summary per group. The constructor is positional, so argument order is the
        /// column order. Positions 1–5 are text, 6 is the date, 7–10 are text, 11 and 13 are
        /// per-row decimals with text at 12, 14–17 are group totals and 18–20 are text.
        /// </summary>
        private static ModifyTripleGroupSummary<IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<DateTime>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<decimal>, IEnumerable<string>, IEnumerable<decimal>, decimal, decimal, decimal, decimal, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>> ProjectGroupColumns(
            IGrouping<CompositeKey<string, string, string>, MatchingModifyModel> e)
        {
            // Each selector member is filled by its Read* method the first time it is null, then
            // reused on later calls. Select is deferred, so each projected column walks the group
            // again every time the summary enumerates it.
            return new ModifyTripleGroupSummary<IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<DateTime>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<decimal>, IEnumerable<string>, IEnumerable<decimal>, decimal, decimal, decimal, decimal, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>>(
                e.Select(FirstTextSelector ?? (FirstTextSelector = ReadFirstText)),
                e.Select(SecondTextSelector ?? (SecondTextSelector = ReadSecondText)),
                e.Select(ThirdTextSelector ?? (ThirdTextSelector = ReadThirdText)),
                e.Select(FourthTextSelector ?? (FourthTextSelector = ReadFourthText)),
                e.Select(FifthTextSelector ?? (FifthTextSelector = ReadFifthText)),
                e.Select(DateSelector2 ?? (DateSelector2 = ReadDateValue)),
                e.Select(SixthTextSelector ?? (SixthTextSelector = ReadSixthText)),
                e.Select(SeventhTextSelector ?? (SeventhTextSelector = ReadSeventhText)),
                e.Select(EighthTextSelector ?? (EighthTextSelector = ReadEighthText)),
                e.Select(NinthTextSelector ?? (NinthTextSelector = ReadNinthText)),
                e.Select(FirstAmountSelector ?? (FirstAmountSelector = ReadFirstAmountValue)),
                e.Select(TenthTextSelector ?? (TenthTextSelector = ReadTenthText)),
                e.Select(SecondAmountSelector ?? (SecondAmountSelector = ReadSecondAmountValue)),
                e.Sum(FirstAmountTotalSelector ?? (FirstAmountTotalSelector = ReadFirstTotalValue)),
                e.Sum(SecondAmountTotalSelector ?? (SecondAmountTotalSelector = ReadSecondTotalValue)),
                e.Sum(ThirdAmountTotalSelector ?? (ThirdAmountTotalSelector = ReadThirdTotalValue)),
                e.Sum(FourthAmountTotalSelector ?? (FourthAmountTotalSelector = ReadFourthTotalValue)),
                e.Select(EleventhTextSelector ?? (EleventhTextSelector = ReadEleventhText)),
                e.Select(TwelfthTextSelector ?? (TwelfthTextSelector = ReadTwelfthText)),
                e.Select(ThirteenthTextSelector ?? (ThirteenthTextSelector = ReadThirteenthText)));
        }

        /// <summary>
        /// Used as a predicate over invoice records to pick those whose marker value matches a
        /// fixed resource string.
        /// </summary>
        private static bool IsMarkedRecord(
            InvoiceRecord<IEnumerable<string>, IEnumerable<DateTime>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>, decimal, IEnumerable<decimal>, IEnumerable<decimal>, IEnumerable<string>, IEnumerable<string>, IEnumerable<string>> e)
        {
            // Both sides are strings, so == is an ordinal, case-sensitive comparison. The left
            // side throws if RJZmlxFsr7 returns null, because ToString is called on it.
            return e.RJZmlxFsr7().ToString() == CryptoHelper.DecryptResourceString(18220);
        }

        /// <summary>
        /// Shows a blocking OK box with no owner window. The text comes from a resource string,
        /// with a Warning caption and an Error icon.
        /// </summary>
        private static void ShowValidationMessage()
        {
            ETRIMP_MessageBoxWPF.Show(null,
                GetResourceString(15308),
                ETRIMP_MessageBoxCaption._Warning,
                ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
        }

        /// <summary>
        /// The (string) casts in these readers pass null through. They throw InvalidCastException
        /// if the accessor returns a non-string object.
        /// </summary>
        private static string ReadReference(object e)
        {
            return (string)GetModifyGhfnsNo(e);
        }

        private static string ReadCustomerName(object e)
        {
            return (string)GetModifyInvNo(e);
        }

        /// <summary>
        /// Unlike the text readers, the date and decimal readers return the accessor result without
        /// a cast.
        /// </summary>
        private static DateTime ReadDocumentDate(object e)
        {
            return GetLjDate(e);
        }

        private static string ReadDescription(object e)
        {
            return (string)GetBgdNoSelected(e);
        }

        private static string ReadCurrency(object e)
        {
            return (string)GetModifyCommodityCode(e);
        }

        private static string ReadSupplierCode(object e)
        {
            return (string)GetModifyCmname(e);
        }

        private static string ReadInvoiceNumber(object e)
        {
            return (string)GetModifyHgcmname(e);
        }

        private static string ReadPaymentMethod(object e)
        {
            return (string)GetModifyTzCode(e);
        }

        /// <summary>
        /// Reads the same accessor, GetModifyCmname, as ReadSupplierCode and ReadSeventhText, so
        /// all three return identical values for a row.
        /// </summary>
        private static string ReadVendorName(object e)
        {
            return (string)GetModifyCmname(e);
        }

        private static string ReadAccountCode(object e)
        {
            return (string)GetModifyCmunit(e);
        }

        /// <summary>
        /// ReadAmount reads GetCkQnt and ReadQuantity reads GetModifyUsdAmount. Go by the accessor,
        /// not the method name, when mapping these to fields.
        /// </summary>
        private static decimal ReadAmount(object e)
        {
            return GetCkQnt(e);
        }

        private static decimal ReadQuantity(object e)
        {
            return GetModifyUsdAmount(e);
        }

        private static decimal ReadBalance(object e)
        {
            return GetModifyUsdHl(e);
        }

        private static string ReadProjectCode(object e)
        {
            return (string)GetModifyHgdjcNo(e);
        }

        private static string ReadCostCentre(object e)
        {
            return (string)GetYbbzValue(e);
        }

        private static string ReadLedgerCode(object e)
        {
            return (string)GetModifyLdlpNo(e);
        }

        /// <summary>
        /// The readers from here to the end are the ones ProjectGroupColumns binds to its
        /// selectors. Several repeat accessors used above, for example ReadFifthText and
        /// ReadReference both read GetModifyGhfnsNo.
        /// </summary>
        private static string ReadFirstText(object e)
        {
            return (string)GetModifySzSelected(e);
        }

        private static string ReadSecondText(object e)
        {
            return (string)GetModifyFpcodeId(e);
        }

        private static string ReadThirdText(object e)
        {
            return (string)GetModifyFpDm(e);
        }

        private static string ReadFourthText(object e)
        {
            return (string)GetZyspNoSelected(e);
        }

        private static string ReadFifthText(object e)
        {
            return (string)GetModifyGhfnsNo(e);
        }

        /// <summary>
        /// Fills position 6 of the summary, the only date column.
        /// </summary>
        private static DateTime ReadDateValue(object e)
        {
            return GetModifyKpdate(e);
        }

        private static string ReadSixthText(object e)
        {
            return (string)GetModifyCommodityCode(e);
        }

        private static string ReadSeventhText(object e)
        {
            return (string)GetModifyCmname(e);
        }

        private static string ReadEighthText(object e)
        {
            return (string)GetModifyHgcmname(e);
        }

        private static string ReadNinthText(object e)
        {
            return (string)GetModifyCmunit(e);
        }

        private static decimal ReadFirstAmountValue(object e)
        {
            return GetSl(e);
        }

        private static string ReadTenthText(object e)
        {
            return (string)GetModifyNoteValue(e);
        }

        private static decimal ReadSecondAmountValue(object e)
        {
            return GetTsl(e);
        }

        /// <summary>
        /// The four total readers feed Sum rather than Select, so each one yields a group total and
        /// not a per-row list.
        /// </summary>
        private static decimal ReadFirstTotalValue(object e)
        {
            return GetJhQnt(e);
        }

        private static decimal ReadSecondTotalValue(object e)
        {
            return GetJe(e);
        }

        private static decimal ReadThirdTotalValue(object e)
        {
            return GetModifySe(e);
        }

        private static decimal ReadFourthTotalValue(object e)
        {
            return GetModifyTsAmount(e);
        }

        /// <summary>
        /// Reads the same accessor as ReadCostCentre, GetYbbzValue.
        /// </summary>
        private static string ReadEleventhText(object e)
        {
            return (string)GetYbbzValue(e);
        }

        private static string ReadTwelfthText(object e)
        {
            return (string)GetBgdNoSelected(e);
        }

        private static string ReadThirteenthText(object e)
        {
            // Reads the same accessor as ReadLedgerCode and fills the last summary position.
            return (string)GetModifyLdlpNo(e);
        }
    }
}
