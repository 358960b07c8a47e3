/*
 * Supplies small static helpers, plus two instance helpers, for the data-check view model's record
 * queries: predicates that compare a record's type or code with resource strings, readers that
 * pull and trim fields from untyped records, and factories that build pair, group and row objects.
 * Their signatures chain. A declaration/rate pair feeds a rate test and an ID-key factory, and a
 * declaration/key group feeds a remark test and a date/note factory. The detail helpers widen an
 * empty detail list to a single null, so every declaration still yields a row. RemoveDeclarations
 * and ResetComboBoxCollections are the only helpers that touch instance state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ElraDor.Helper;
using System.Windows;
using System.Windows.Automation;
using Entities.CustomsDeclaration;
using DetailEntities.SC;
using TelriRix.Model;
using Entities.ExchangeRateEntities;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        #region Private functions

        /// <summary>
        /// Removes only the first declaration whose ckbgd_ID equals the given ID. With no match the
        /// collection is left unchanged. The query is lazy, so Any and First each run it again over
        /// declarations.
        /// </summary>
        private void RemoveDeclarations(string ckbgdID)
        {
            var results = from r in declarations where r.ckbgd_ID.Equals(ckbgdID) select r;
            if (results.Any())
                declarations.Remove(results.First());
        }

        /// <summary>
        /// True only when the record type differs from all three resource strings. A type equal to
        /// any one of them is rejected, with equality decided by StringsDiffer.
        /// </summary>
        private static bool IsCustomsRecord(object record)
        {
            return StringsDiffer(GetRecordType(record), GetResourceString(49108))
                && StringsDiffer(GetRecordType(record), GetResourceString(5250))
                && StringsDiffer(GetRecordType(record), GetResourceString(46202));
        }

        /// <summary>
        /// Single-value test: true only when the record type equals this one resource string, as
        /// judged by StringsEqual.
        /// </summary>
        private static bool IsSummaryRecord(object record)
        {
            return StringsEqual(GetRecordType(record), GetResourceString(43132));
        }

        /// <summary>
        /// Same exclusion pattern as IsCustomsRecord, but against two resource strings.
        /// </summary>
        private static bool IsDetailRecord(object record)
        {
            return StringsDiffer(GetRecordType(record), GetResourceString(49116))
                && StringsDiffer(GetRecordType(record), GetResourceString(46210));
        }

        /// <summary>
        /// Same equality test as IsSummaryRecord, against a different resource string.
        /// </summary>
        private static bool IsTrailerRecord(object record)
        {
            return StringsEqual(GetRecordType(record), GetResourceString(43140));
        }

        /// <summary>
        /// Tests the record's code rather than its type. A record passes unless its code equals the
        /// resource string.
        /// </summary>
        private static bool IsIncludedRecord(object record)
        {
            return StringsDiffer(GetRecordCode(record), GetResourceString(16252));
        }

        /// <summary>
        /// Unlike the Read* helpers further down, this returns the declaration ID untrimmed.
        /// </summary>
        private static string ToText(object record)
        {
            return (string)GetDeclarationId(record);
        }

        /// <summary>
        /// Clears ComboBoxCollections_HL and no other collection.
        /// </summary>
        private void ResetComboBoxCollections()
        {
            ClearCollection(ComboBoxCollections_HL);
        }

        private static string ToSafeString(object record)
        {
            return (string)GetBgdNo(record);
        }

        private static string ReadText(object record)
        {
            return (string)GetDeclarationId(record);
        }

        /// <summary>
        /// Builds a composite code from bgd_no followed by spxh, padded left to width 3 with '0'.
        /// For example, bgd_no "A12" and spxh "7" give "A12007".
        /// </summary>
        private static string FormatPaddedCode(object record)
        {
            return (string)ConcatStrings(GetBgdNo(record), PadLeftText(GetSpxh(record), 3, '0'));
        }

        private static string ReadString2(object record)
        {
            return (string)GetBgdNo2(record);
        }

        /// <summary>
        /// Pairs one declaration with its details. The cast fails for any object that is not a
        /// CustomsDeclarationForExport.
        /// </summary>
        private static DetailPairs.DeclarationDetailPair<CustomsDeclarationForExport, IEnumerable<deqckmx_info>> CreateDeclarationWithDetails(object declaration, IEnumerable<deqckmx_info> details)
        {
            return new DetailPairs.DeclarationDetailPair<CustomsDeclarationForExport, IEnumerable<deqckmx_info>>((CustomsDeclarationForExport)declaration, details);
        }

        /// <summary>
        /// DefaultIfEmpty turns an empty detail sequence into one null element, so a declaration
        /// with no details yields one row instead of none.
        /// </summary>
        private static IEnumerable<deqckmx_info> GetDetailsOrEmpty(DetailPairs.DeclarationDetailPair<CustomsDeclarationForExport, IEnumerable<deqckmx_info>> pair)
        {
            return pair.Details.DefaultIfEmpty();
        }

        private static DeclarationItems.OctetRecord<CustomsDeclarationForExport, string, string, decimal, decimal, decimal, string, string> CreateDetailRow(DetailPairs.DeclarationDetailPair<CustomsDeclarationForExport, IEnumerable<deqckmx_info>> pair, object item)
        {
            var detail = (deqckmx_info)item;
            // A null detail comes from the DefaultIfEmpty widening. The row keeps the declaration
            // and its ID, with null bgd_no and inv_no, three zero amounts and an empty flag.
            if (detail == null)
                return new DeclarationItems.OctetRecord<CustomsDeclarationForExport, string, string, decimal, decimal, decimal, string, string>(pair.Declaration, pair.Declaration.ckbgd_ID, null, 0m, 0m, 0m, "", null);
            // Otherwise one row per detail: two details give two rows, each repeating the
            // declaration. The seventh value is a fixed resource text only when btssp equals
            // another resource text, and is empty in every other case.
            return new DeclarationItems.OctetRecord<CustomsDeclarationForExport, string, string, decimal, decimal, decimal, string, string>(
                pair.Declaration,
                pair.Declaration.ckbgd_ID,
                detail.bgd_no,
                detail.yb_amt,
                detail.yb_hl,
                detail.usd_hl,
                detail.btssp == Resources2.CryptoHelper.DecryptPayloadText(2890) ? Resources2.CryptoHelper.DecryptPayloadText(16232) : "",
                detail.inv_no);
        }

        /// <summary>
        /// Trims what GetReferenceValue returns, matching the trimmed ckbgd_ID keys built below.
        /// </summary>
        private static string ReadReference(object record)
        {
            return (string)TrimText(GetReferenceValue(record));
        }

        private static string ReadKeyValue(object record)
        {
            return (string)TrimText(GetCodeValue(record));
        }

        /// <summary>
        /// Casts both sides, so the output fits HasMatchingHlRate and CreateIdKey.
        /// </summary>
        private static JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> CreateDeclarationHlPair(object declaration, object hlCode)
        {
            return new JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)declaration, (HlCodeEntity)hlCode);
        }

        /// <summary>
        /// True only when the rate is nonzero and sb_ym equals lj_date rendered with a resource
        /// format string. A zero rate fails before any date is formatted.
        /// </summary>
        private static bool HasMatchingHlRate(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> pair)
        {
            if (pair.HlCode.hl != 0m)
                return pair.HlCode.sb_ym == pair.Declaration.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850));
            return false;
        }

        /// <summary>
        /// Trimming makes IDs that differ only by surrounding spaces give equal key text.
        /// </summary>
        private static CodeListCompose.ValueHolder<string> CreateIdKey(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> pair)
        {
            return new CodeListCompose.ValueHolder<string>(pair.Declaration.ckbgd_ID.Trim());
        }

        private static string ReadObjectText(object record)
        {
            return (string)TrimText(GetDeclarationId(record));
        }

        private static string GetKeyValue(CodeListCompose.ValueHolder<string> key)
        {
            return key.ckbgd_ID;
        }

        /// <summary>
        /// Groups a declaration with the keys collected for it. The output fits IsUnmatchedBizNote
        /// and CreateDateNote.
        /// </summary>
        private static GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> CreateKeyGroup(object declaration, IEnumerable<CodeListCompose.ValueHolder<string>> keys)
        {
            return new GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>>((CustomsDeclarationForExport)declaration, keys);
        }

        /// <summary>
        /// True only for a declaration whose yb_bz is non-blank after trimming and that collected
        /// no keys. For example, yb_bz "USD" with zero keys gives true, while "  " gives false
        /// whatever the key count.
        /// </summary>
        private static bool IsUnmatchedBizNote(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> group)
        {
            if (group.Declaration.yb_bz.Trim() != "")
                return group.Keys.Count() == 0;
            return false;
        }

        /// <summary>
        /// Pairs lj_date, formatted the same way as in the rate test, with yb_bz exactly as stored,
        /// untrimmed.
        /// </summary>
        private static Collections2.CodePair<string, string> CreateDateNote(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> group)
        {
            return new Collections2.CodePair<string, string>(group.Declaration.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)), group.Declaration.yb_bz);
        }

        /// <summary>
        /// Ignores its argument and returns the same resource string for every record.
        /// </summary>
        private static string GetEmptyText(object record)
        {
            return (string)GetResourceString(16856);
        }

        private static string ReadTextValue(object record)
        {
            return (string)TrimText(GetCodeValue(record));
        }

        /// <summary>
        /// Same casts as CreateDeclarationHlPair. Its output fits IsSameMonthRate and
        /// CreateTrimmedKey.
        /// </summary>
        private static JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> CreateHlRatePair(object declaration, object hlCode)
        {
            return new JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)declaration, (HlCodeEntity)hlCode);
        }

        /// <summary>
        /// Same rule as HasMatchingHlRate: a nonzero rate, and sb_ym equal to the formatted
        /// lj_date.
        /// </summary>
        private static bool IsSameMonthRate(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> pair)
        {
            if (pair.HlCode.hl != 0m)
                return pair.HlCode.sb_ym == pair.Declaration.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850));
            return false;
        }

        private static CodeListCompose.ValueHolder<string> CreateTrimmedKey(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> pair)
        {
            return new CodeListCompose.ValueHolder<string>(pair.Declaration.ckbgd_ID.Trim());
        }

        private static string ReadTextFromObject(object record)
        {
            return (string)TrimText(GetDeclarationId(record));
        }

        private static string GetKeyId(CodeListCompose.ValueHolder<string> key)
        {
            return key.ckbgd_ID;
        }

        /// <summary>
        /// Same grouping shape as CreateKeyGroup. Its output fits HasNoBizRemarkItems and
        /// CreateDateBizNote.
        /// </summary>
        private static GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> CreateKeyGroupFor(object declaration, IEnumerable<CodeListCompose.ValueHolder<string>> keys)
        {
            return new GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>>((CustomsDeclarationForExport)declaration, keys);
        }

        /// <summary>
        /// Same yb_bz rule as IsUnmatchedBizNote: a non-blank remark with an empty key group.
        /// </summary>
        private static bool HasNoBizRemarkItems(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> group)
        {
            if (group.Declaration.yb_bz.Trim() != "")
                return group.Keys.Count() == 0;
            return false;
        }

        /// <summary>
        /// Unlike CreateDateNote, the second value is a fixed resource text rather than the remark
        /// itself.
        /// </summary>
        private static Collections2.CodePair<string, string> CreateDateBizNote(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> group)
        {
            return new Collections2.CodePair<string, string>(group.Declaration.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)), Resources2.CryptoHelper.DecryptPayloadText(16856));
        }

        /// <summary>
        /// Trims the value from GetSafeValue, in the same way as the other readers.
        /// </summary>
        private static string ReadSafeText(object record)
        {
            return (string)TrimText(GetSafeValue(record));
        }

        private static string ReadCellText(object record)
        {
            return (string)TrimText(GetCodeValue(record));
        }

        /// <summary>
        /// Same pair construction again. Its output fits IsCurrentMonthRate and
        /// CreateKeyFromDeclaration.
        /// </summary>
        private static JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> CreateRateFor(object declaration, object hlCode)
        {
            return new JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)declaration, (HlCodeEntity)hlCode);
        }

        /// <summary>
        /// Nonzero rate and matching formatted date, exactly as in HasMatchingHlRate.
        /// </summary>
        private static bool IsCurrentMonthRate(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> pair)
        {
            if (pair.HlCode.hl != 0m)
                return pair.HlCode.sb_ym == pair.Declaration.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850));
            return false;
        }

        private static CodeListCompose.ValueHolder<string> CreateKeyFromDeclaration(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> pair)
        {
            return new CodeListCompose.ValueHolder<string>(pair.Declaration.ckbgd_ID.Trim());
        }

        private static string ReadPlainText(object record)
        {
            return (string)TrimText(GetDeclarationId(record));
        }

        private static string GetKeyText(CodeListCompose.ValueHolder<string> key)
        {
            return key.ckbgd_ID;
        }

        /// <summary>
        /// Grouping factory whose output fits HasNoYfRemarkItems and CreateDateYfNote.
        /// </summary>
        private static GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> CreateKeyCollection(object declaration, IEnumerable<CodeListCompose.ValueHolder<string>> keys)
        {
            return new GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>>((CustomsDeclarationForExport)declaration, keys);
        }

        /// <summary>
        /// Applies the blank-remark rule to yf_bz instead of yb_bz. A declaration with a non-blank
        /// yf_bz and no keys gives true.
        /// </summary>
        private static bool HasNoYfRemarkItems(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> group)
        {
            if (group.Declaration.yf_bz.Trim() != "")
                return group.Keys.Count() == 0;
            return false;
        }

        /// <summary>
        /// Pairs the formatted lj_date with yf_bz as stored.
        /// </summary>
        private static Collections2.CodePair<string, string> CreateDateYfNote(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<CodeListCompose.ValueHolder<string>>> group)
        {
            return new Collections2.CodePair<string, string>(group.Declaration.lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)), group.Declaration.yf_bz);
        }

        /// <summary>
        /// Trims the value from GetLookupValue before casting.
        /// </summary>
        private static string ReadLookupText(object record)
        {
            return (string)TrimText(GetLookupValue(record));
        }

        private static string ReadTypedText(object record)
        {
            return (string)TrimText(GetCodeValue(record));
        }

        /// <summary>
        /// Same casts as the other rate-pair factories. A non-matching object type fails at the
        /// cast.
        /// </summary>
        private static JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> CreateRateEntry(object declaration, object hlCode)
        {
            return new JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)declaration, (HlCodeEntity)hlCode);
        }

        #endregion
    }
}
