/*
 * Static helpers for month-based checks that pair a CustomsDeclarationForExport with an
 * HlCodeEntity or HLModelEntity. Filters keep a pair when hl is nonzero and sb_ym equals the
 * declaration's formatted lj_date, either the whole text or its first six characters, and
 * selectors reduce a kept pair to a ValueHolder with the trimmed ckbgd_ID. Group helpers attach
 * those holders to a declaration, and the "WithoutItems" predicates pick declarations whose bf_bz,
 * zf_bz or yb_bz is non-blank yet whose group is empty. Surviving groups become CodePair values of
 * the formatted date and a flag text. Every method shown is static and keeps no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraDor.Helper;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using Entities.ExchangeRateEntities;
using CodeListCompose;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// Rejects the pair outright when hl is 0. Otherwise sb_ym must equal, by ordinal string
        /// equality, the full lj_date text formatted with the pattern from resource 4850, including
        /// its length.
        /// </summary>
        private static bool MatchesDeclarationMonth(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            if (e.GetHl().hl != 0)
                return e.GetHl().sb_ym == e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850));
            return false;
        }

        /// <summary>
        /// Trimming makes IDs that differ only by surrounding whitespace produce equal keys; a null
        /// ckbgd_ID throws NullReferenceException here.
        /// </summary>
        private static ValueHolder<string> SelectCodeKey(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new ValueHolder<string>(e.GetDeclaration().ckbgd_ID.Trim());
        }

        /// <summary>
        /// Runs the object through GetDeclarationId and NormalizeValue, then casts; the cast throws
        /// InvalidCastException unless the result is a string or null.
        /// </summary>
        private static string UnwrapKeyString(object e)
        {
            return (string)NormalizeValue(GetDeclarationId(e));
        }

        /// <summary>
        /// Reads the trimmed ID back out of the holder, giving the key that a holder is compared by
        /// when holders are matched to declarations.
        /// </summary>
        private static string GetCodeId(ValueHolder<string> e)
        {
            return e.ckbgd_ID;
        }

        /// <summary>
        /// The object is cast to CustomsDeclarationForExport, so any other type throws
        /// InvalidCastException; the holders become the group's items.
        /// </summary>
        private static GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> CreateDeclarationGroup(object e, IEnumerable<ValueHolder<string>> o)
        {
            return new GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>>((CustomsDeclarationForExport)e, o);
        }

        /// <summary>
        /// True only when bf_bz has non-whitespace text and the group is empty, for example bf_bz
        /// "X" with zero holders; a bf_bz of "  " trims to "" and returns false without enumerating
        /// the items.
        /// </summary>
        private static bool IsBfWithoutItems(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> e)
        {
            if (e.GetKey().bf_bz.Trim() != "")
                return e.GetItems().Count() == 0;
            return false;
        }

        /// <summary>
        /// Pairs the formatted lj_date with bf_bz as stored, untrimmed, so the flag text keeps any
        /// surrounding whitespace.
        /// </summary>
        private static Collections2.CodePair<string, string> CreateBfDatePair(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> e)
        {
            return new Collections2.CodePair<string, string>(e.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)), e.GetKey().bf_bz);
        }

        private static string ExtractString(object e)
        {
            return (string)GetStringField(e);
        }

        private static string ExtractText(object e)
        {
            return (string)NormalizeValue(GetKeyField(e));
        }

        /// <summary>
        /// Same test as MatchesDeclarationMonth: nonzero hl and sb_ym equal to the full formatted
        /// date.
        /// </summary>
        private static bool MatchesHlMonth(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            if (e.GetHl().hl != 0)
                return e.GetHl().sb_ym == e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850));
            return false;
        }

        /// <summary>
        /// Same trimming and null behaviour as SelectCodeKey.
        /// </summary>
        private static ValueHolder<string> SelectDeclarationCode(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new ValueHolder<string>(e.GetDeclaration().ckbgd_ID.Trim());
        }

        private static string UnwrapCodeString(object e)
        {
            return (string)NormalizeValue(GetDeclarationId(e));
        }

        private static string GetDeclarationId(ValueHolder<string> e)
        {
            return e.ckbgd_ID;
        }

        /// <summary>
        /// Same cast and InvalidCastException rule as CreateDeclarationGroup.
        /// </summary>
        private static GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> CreateDeclarationGroupAlt(object e, IEnumerable<ValueHolder<string>> o)
        {
            return new GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>>((CustomsDeclarationForExport)e, o);
        }

        /// <summary>
        /// The zf_bz counterpart of IsBfWithoutItems: non-blank zf_bz and no holders gives true;
        /// blank zf_bz gives false.
        /// </summary>
        private static bool IsZfWithoutItems(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> e)
        {
            if (e.GetKey().zf_bz.Trim() != "")
                return e.GetItems().Count() == 0;
            return false;
        }

        /// <summary>
        /// Pairs the full formatted lj_date with zf_bz as stored.
        /// </summary>
        private static Collections2.CodePair<string, string> CreateZfDatePair(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> e)
        {
            return new Collections2.CodePair<string, string>(e.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)), e.GetKey().zf_bz);
        }

        /// <summary>
        /// Calls GetLjDate only for its effect and discards the value, so this predicate returns
        /// true for every input that GetLjDate accepts without throwing.
        /// </summary>
        private static bool ConsumeObject(object e)
        {
            GetLjDate(e);
            return true;
        }

        /// <summary>
        /// Formats lj_date with the string that GetResourceString returns for 4850, cast to string.
        /// </summary>
        private static string FormatDateValue(object e)
        {
            return GetLjDate(e).ToString((string)GetResourceString(4850));
        }

        private static string ExtractLabel(object e)
        {
            return (string)GetHlSbYm(e);
        }

        /// <summary>
        /// Casts both objects, so either one of the wrong type throws InvalidCastException.
        /// </summary>
        private static DetailJoins.HlModelPair<CustomsDeclarationForExport, HLModelEntity> CreateModelPair(object e, object o)
        {
            return new DetailJoins.HlModelPair<CustomsDeclarationForExport, HLModelEntity>((CustomsDeclarationForExport)e, (HLModelEntity)o);
        }

        /// <summary>
        /// Only the declaration side is tested: yb_bz must be non-blank after trimming, and the
        /// model entity is not inspected.
        /// </summary>
        private static bool HasYbValue(DetailJoins.HlModelPair<CustomsDeclarationForExport, HLModelEntity> e)
        {
            return e.GetDeclaration().yb_bz.Trim() != "";
        }

        /// <summary>
        /// Uses the full formatted date, whereas CreateYbMonthPair cuts it to six characters.
        /// </summary>
        private static Collections2.CodePair<string, string> CreateYbDatePair(DetailJoins.HlModelPair<CustomsDeclarationForExport, HLModelEntity> e)
        {
            return new Collections2.CodePair<string, string>(e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)), e.GetDeclaration().yb_bz);
        }

        private static string ExtractModelText(object e)
        {
            return (string)NormalizeValue(GetModelField(e));
        }

        private static string ExtractLookupText(object e)
        {
            return (string)NormalizeValue(GetKeyField(e));
        }

        /// <summary>
        /// Builds the declaration and hl-code pair that the month filters test; both casts throw
        /// InvalidCastException on a mismatched type.
        /// </summary>
        private static JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> CreateCodePair(object e, object o)
        {
            return new JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Compares sb_ym with only the first six characters of the formatted date: if the text
        /// were "ABCDEFGH", sb_ym must equal "ABCDEF". Substring throws ArgumentOutOfRangeException
        /// when the formatted text is shorter than six characters.
        /// </summary>
        private static bool MatchesDeclarationMonthPrefix(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            if (e.GetHl().hl != 0)
                return e.GetHl().sb_ym == e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6);
            return false;
        }

        private static ValueHolder<string> SelectDeclarationKey(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new ValueHolder<string>(e.GetDeclaration().ckbgd_ID.Trim());
        }

        private static string ExtractKeyText(object e)
        {
            return (string)NormalizeValue(GetDeclarationId(e));
        }

        private static string GetKeyValue2(ValueHolder<string> e)
        {
            return e.ckbgd_ID;
        }

        private static GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> CreateItemGroup(object e, IEnumerable<ValueHolder<string>> o)
        {
            return new GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>>((CustomsDeclarationForExport)e, o);
        }

        /// <summary>
        /// Non-blank yb_bz with an empty group gives true; a blank yb_bz short-circuits to false.
        /// </summary>
        private static bool IsYbWithoutItems(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> e)
        {
            if (e.GetKey().yb_bz.Trim() != "")
                return e.GetItems().Count() == 0;
            return false;
        }

        /// <summary>
        /// Pairs the six-character month prefix with yb_bz, so the first value carries the same six
        /// characters used by the prefix filters.
        /// </summary>
        private static Collections2.CodePair<string, string> CreateYbMonthPair(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> e)
        {
            return new Collections2.CodePair<string, string>(e.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6), e.GetKey().yb_bz);
        }

        /// <summary>
        /// Ignores its argument and returns resource string 16856, so every input gets the same
        /// label.
        /// </summary>
        private static string GetFixedLabel(object e)
        {
            return (string)GetResourceString(16856);
        }

        private static string ExtractFieldText(object e)
        {
            return (string)NormalizeValue(GetKeyField(e));
        }

        private static JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> CreateHlCodePair2(object e, object o)
        {
            return new JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Same six-character prefix test, with the same Substring length rule, as
        /// MatchesDeclarationMonthPrefix.
        /// </summary>
        private static bool MatchesHlMonthPrefix(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            if (e.GetHl().hl != 0)
                return e.GetHl().sb_ym == e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6);
            return false;
        }

        /// <summary>
        /// Same trimmed-ID key as SelectCodeKey.
        /// </summary>
        private static ValueHolder<string> SelectTrimmedKey(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new ValueHolder<string>(e.GetDeclaration().ckbgd_ID.Trim());
        }

        private static string ExtractDisplayText(object e)
        {
            return (string)NormalizeValue(GetDeclarationId(e));
        }

        private static string GetWrapperId(ValueHolder<string> e)
        {
            return e.ckbgd_ID;
        }

        /// <summary>
        /// Same cast rule as the other group builders.
        /// </summary>
        private static GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> CreateDeclarationItems(object e, IEnumerable<ValueHolder<string>> o)
        {
            return new GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>>((CustomsDeclarationForExport)e, o);
        }

        /// <summary>
        /// Same test as IsYbWithoutItems.
        /// </summary>
        private static bool HasEmptyYbGroup(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> e)
        {
            if (e.GetKey().yb_bz.Trim() != "")
                return e.GetItems().Count() == 0;
            return false;
        }

        /// <summary>
        /// Unlike CreateYbMonthPair, the second value is the fixed text from resource 16856 rather
        /// than yb_bz, so each flagged month carries the same label instead of the declaration's
        /// own flag text.
        /// </summary>
        private static Collections2.CodePair<string, string> CreateMonthLabelPair(GroupResults.DeclarationKeyGroup<CustomsDeclarationForExport, IEnumerable<ValueHolder<string>>> e)
        {
            return new Collections2.CodePair<string, string>(e.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6), Resources2.CryptoHelper.DecryptPayloadText(16856));
        }

        private static string ExtractNameText(object e)
        {
            return (string)NormalizeValue(GetNameField(e));
        }

        private static string ExtractCodeText(object e)
        {
            return (string)NormalizeValue(GetKeyField(e));
        }

        /// <summary>
        /// Same pairing and casts as CreateCodePair.
        /// </summary>
        private static JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> CreateHlPairFromObjects(object e, object o)
        {
            return new JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Same six-character prefix comparison; hl of 0 rejects the pair before any formatting
        /// happens.
        /// </summary>
        private static bool MatchesHlPrefixMonth(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            if (e.GetHl().hl != 0)
                return e.GetHl().sb_ym == e.GetDeclaration().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)).Substring(0, 6);
            return false;
        }

        /// <summary>
        /// Same trimmed-ID key as SelectCodeKey; a null ckbgd_ID throws NullReferenceException.
        /// </summary>
        private static ValueHolder<string> SelectDeclarationKeyValue(JoinPairs.DeclarationHlPair<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new ValueHolder<string>(e.GetDeclaration().ckbgd_ID.Trim());
        }
    }
}
