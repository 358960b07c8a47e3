/*
 * Helpers for DataCheckVM that join export customs declarations with commodity code records, trade
 * modes, other declarations and HL code entries, then filter and key the joined rows. Factory
 * methods take untyped join inputs and cast them into typed pair, tie, couple or tuple wrappers.
 * Predicates check flags, a cmtsl count and whether the declaration's lj_date falls inside the
 * commodity's validity window. Key builders project ckbgd_ID, bgd_no and trade code fields from a
 * matched row. State is shared through the hlCodes, checkMessages and tdcodeModels fields.
 */
using ElraDor.Helper;
using Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using EvmeBex;
using Entities.ExchangeRateEntities;
using ETRIMP_Common;
using System.Windows.Controls;
using TelriRix.Model;
using Entities.CustomsDeclaration;
using DDIT.OnlineDeclare;
using App.Couples;
using App.Quartets;
using App.Ties;
using App.Pairs;
using NumberedRecords;
using HlPairJoin;
using DeclarationPairs;
using Duplicates;
using Resources2;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// True only when mssp is empty, the commodity tsflag equals the decrypted text for 4828,
        /// bcflag is non-blank after trimming, and lj_date lies within st_date and end_date, both
        /// bounds included.
        /// </summary>
        private static bool IsActiveDeclaration(DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> e)
        {
            return e.GetFirst().mssp == "" && e.GetSecond().tsflag == CryptoHelper.DecryptPayloadText(4828) && e.GetSecond().bcflag.Trim() != "" && e.GetFirst().lj_date <= e.GetSecond().end_date && e.GetFirst().lj_date >= e.GetSecond().st_date;
        }

        /// <summary>
        /// Key order is bgd_no then ckbgd_ID. CreateCkbgdKey puts the same two values in the
        /// reverse order, so keys from the two builders do not compare equal.
        /// </summary>
        private static NumberedRecord<string, string> CreateBgdKey(DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> e)
        {
            return new NumberedRecord<string, string>(e.GetFirst().bgd_no, e.GetFirst().ckbgd_ID);
        }

        /// <summary>
        /// Returns true when the normalized field text matches the empty string under TextEquals.
        /// </summary>
        private static bool HasNoValue(object e)
        {
            return TextEquals(NormalizeValue(GetFieldText(e)), "");
        }

        private static string ReadString(object e)
        {
            return (string)NormalizeValue(GetCmcode(e));
        }

        private static string ReadStringField(object e)
        {
            return (string)NormalizeValue(GetNameField(e));
        }

        /// <summary>
        /// Both arguments are cast directly, so an argument of another runtime type throws
        /// InvalidCastException. The other object-taking factories below behave the same way.
        /// </summary>
        private static DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> CreateDeclarationPair(object e, object o)
        {
            return new DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>((CustomsDeclarationForExport)e, (Entities.CommodityCode)o);
        }

        /// <summary>
        /// The check has two stages. First, cmtsl must convert to zero or tsflag must equal the
        /// decrypted text for 2890. Second, bcflag must be non-blank and lj_date must sit inside
        /// the inclusive window. Convert.ToInt16 throws OverflowException for a cmtsl outside the
        /// Int16 range.
        /// </summary>
        private static bool IsEligibleForSubmission(DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> e)
        {
            if (Convert.ToInt16(e.GetSecond().cmtsl) == 0 || e.GetSecond().tsflag == CryptoHelper.DecryptPayloadText(2890))
            {
                if (e.GetSecond().bcflag.Trim() != "" && e.GetFirst().lj_date <= e.GetSecond().end_date)
                {
                    return e.GetFirst().lj_date >= e.GetSecond().st_date;
                }
            }
            return false;
        }

        private static Pair<string, string> CreateCkbgdKey(DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> e)
        {
            return new Pair<string, string>(e.GetFirst().ckbgd_ID, e.GetFirst().bgd_no);
        }

        /// <summary>
        /// Returns true when the normalized field text differs from the empty string, which is the
        /// opposite test to HasNoValue.
        /// </summary>
        private static bool IsEmptyEntry(object e)
        {
            return StringsDiffer(NormalizeValue(GetFieldText(e)), "");
        }

        private static string ReadCellText3(object e)
        {
            return (string)NormalizeValue(GetCmcode(e));
        }

        private static string ReadCellValue(object e)
        {
            return (string)NormalizeValue(GetNameField(e));
        }

        private static DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> CreateRowPair(object e, object o)
        {
            return new DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>((CustomsDeclarationForExport)e, (Entities.CommodityCode)o);
        }

        private static string GetTrimmedTdcode(DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> e)
        {
            return e.GetFirst().tdcode.Trim();
        }

        private static string ReadTdcodeText(object e)
        {
            return (string)NormalizeValue(GetTdcode(e));
        }

        /// <summary>
        /// Pairs a declaration/commodity join with a trade mode so that IsTradeEligible and
        /// CreateTradeKey can read both.
        /// </summary>
        private static Tie<DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>, TradeMode> CreateTradeSelection(DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> e, object o)
        {
            return new Tie<DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>, TradeMode>(e, (TradeMode)o);
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a trade mode with ts_flag == 0 makes this true
        /// on its own. For example, cmtsl 5, a non-matching tsflag and ts_flag 0 gives true.
        /// Otherwise the same conditions as IsEligibleForSubmission must all hold.
        /// </summary>
        private static bool IsTradeEligible(Tie<DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>, TradeMode> e)
        {
            return (Convert.ToInt16(e.GetFirst().GetSecond().cmtsl) == 0 || e.GetFirst().GetSecond().tsflag == CryptoHelper.DecryptPayloadText(2890)) && (e.GetFirst().GetSecond().bcflag.Trim() != "" && e.GetFirst().GetFirst().lj_date <= e.GetFirst().GetSecond().end_date && e.GetFirst().GetFirst().lj_date >= e.GetFirst().GetSecond().st_date) || e.GetSecond().ts_flag == 0;
        }

        /// <summary>
        /// Key is ckbgd_ID then bgd_no, taken from the declaration nested inside the tie.
        /// </summary>
        private static Pair<string, string> CreateTradeKey(Tie<DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>, TradeMode> e)
        {
            return new Pair<string, string>(e.GetFirst().GetFirst().ckbgd_ID, e.GetFirst().GetFirst().bgd_no);
        }

        /// <summary>
        /// Passes the current tdcodeModels field to UpdateListTdcodes.
        /// </summary>
        private void RefreshTdcodeModels()
        {
            UpdateListTdcodes(tdcodeModels);
        }

        private static bool IsBlankItem(object e)
        {
            return StringsDiffer(NormalizeValue(GetFieldText(e)), "");
        }

        private static string ReadItemText(object e)
        {
            return (string)NormalizeValue(GetCmcode(e));
        }

        private static string ReadItemValue(object e)
        {
            return (string)NormalizeValue(GetNameField(e));
        }

        private static DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> CreatePairFromItems(object e, object o)
        {
            return new DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>((CustomsDeclarationForExport)e, (Entities.CommodityCode)o);
        }

        private static string GetTrimmedCode(DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> e)
        {
            return e.GetFirst().tdcode.Trim();
        }

        private static string ReadTradeText(object e)
        {
            return (string)NormalizeValue(GetTdcode(e));
        }

        private static Couple<DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>, TradeMode> CreateTradeWrapper(DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode> e, object o)
        {
            return new Couple<DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>, TradeMode>(e, (TradeMode)o);
        }

        /// <summary>
        /// All of these must hold: bcflag is non-blank, lj_date is inside the window, tsflag
        /// differs from both decrypted texts, cmtsl parsed by CommonFunctions.ToInt is nonzero, and
        /// ts_flag is exactly 2. A row with ts_flag 0 fails here even though it passes
        /// IsTradeEligible.
        /// </summary>
        private static bool IsTradeWrapperEligible(Couple<DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>, TradeMode> e)
        {
            if (e.GetFirst().GetSecond().bcflag.Trim() != "" && e.GetFirst().GetFirst().lj_date <= e.GetFirst().GetSecond().end_date && e.GetFirst().GetFirst().lj_date >= e.GetFirst().GetSecond().st_date && e.GetFirst().GetSecond().tsflag != CryptoHelper.DecryptPayloadText(4828) && e.GetFirst().GetSecond().tsflag != CryptoHelper.DecryptPayloadText(2890))
            {
                if (CommonFunctions.ToInt(e.GetFirst().GetSecond().cmtsl.ToString()) != 0)
                {
                    return e.GetSecond().ts_flag == 2;
                }
            }
            return false;
        }

        /// <summary>
        /// Field order is ckbgd_ID, bgd_no, declaration tdcode, then the trade mode's tdname.
        /// GetShipmentTdcode reads the third value back.
        /// </summary>
        private static Quartet<string, string, string, string> CreateShipmentCodes(Couple<DeclarationCommodityJoin<CustomsDeclarationForExport, Entities.CommodityCode>, TradeMode> e)
        {
            return new Quartet<string, string, string, string>(e.GetFirst().GetFirst().ckbgd_ID, e.GetFirst().GetFirst().bgd_no, e.GetFirst().GetFirst().tdcode, e.GetSecond().tdname);
        }

        private static string GetShipmentTdcode(Quartet<string, string, string, string> e)
        {
            return e.tdcode;
        }

        private static string ReadObjectString(object e)
        {
            return (string)GetBgdNo(e);
        }

        private static string ReadObjectText2(object e)
        {
            return (string)GetDeclarationId(e);
        }

        /// <summary>
        /// True when the code field differs from the resource string 16252.
        /// </summary>
        private static bool IsMatchingCode(object e)
        {
            return StringsDiffer(GetCodeField(e), GetResourceString(16252));
        }

        private static string ReadRawText(object e)
        {
            return (string)GetDeclarationId(e);
        }

        private static string ReadRawValue(object e)
        {
            return (string)GetBgdNo(e);
        }

        /// <summary>
        /// Both conditions must hold: the bgd_no and spxh values concatenated into one string must
        /// appear in checkMessages, and the status field must differ from resource string 15186.
        /// IsMatchingCodeEntry applies only the status condition.
        /// </summary>
        private bool IsInExcludedCodes(CustomsDeclarationForExport e)
        {
            return checkMessages.Contains((string)ConcatStrings(GetBgdNo(e), GetSpxh(e))) && StringsDiffer(GetStatusField(e), GetResourceString(15186));
        }

        private static bool IsMatchingCodeEntry(object e)
        {
            return StringsDiffer(GetStatusField(e), GetResourceString(15186));
        }

        private static string ReadKeyText(object e)
        {
            return (string)GetBgdNo(e);
        }

        private static DeclarationPair<CustomsDeclarationForExport, CustomsDeclarationForExport> CreateDuplicatePair(object e, object o)
        {
            return new DeclarationPair<CustomsDeclarationForExport, CustomsDeclarationForExport>((CustomsDeclarationForExport)e, (CustomsDeclarationForExport)o);
        }

        /// <summary>
        /// Compares the two declarations' bgd_no values. The second value is passed through
        /// ToString before the string comparison.
        /// </summary>
        private static bool HasMatchingBgdNo(DeclarationPair<CustomsDeclarationForExport, CustomsDeclarationForExport> e)
        {
            return e.GetFirst().bgd_no == e.GetSecond().bgd_no.ToString();
        }

        /// <summary>
        /// Builds a new pair that holds the same two declaration references.
        /// </summary>
        private static DeclarationPair<CustomsDeclarationForExport, CustomsDeclarationForExport> CopyDuplicatePair(DeclarationPair<CustomsDeclarationForExport, CustomsDeclarationForExport> e)
        {
            return new DeclarationPair<CustomsDeclarationForExport, CustomsDeclarationForExport>(e.GetFirst(), e.GetSecond());
        }

        /// <summary>
        /// The declaration argument is ignored and the whole hlCodes field is returned. A join
        /// through this selector therefore pairs each declaration with every HL entry, and the
        /// predicates that follow narrow the result.
        /// </summary>
        private IEnumerable<HlCodeEntity> GetHlCodes(CustomsDeclarationForExport e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> CreateHlMatch(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// lj_date is formatted with a decrypted format string and must equal sb_ym. The entry's
        /// bicode must also equal one fixed decrypted text.
        /// </summary>
        private static bool IsMatchingYearMonthBicode(KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(16840)) == e.GetValue().sb_ym && e.GetValue().bicode == CryptoHelper.DecryptPayloadText(16856);
        }

        /// <summary>
        /// Builds a new tuple that holds the same declaration and HL entry references.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> CloneHlMatch(KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        /// <summary>
        /// Returns the full hlCodes field regardless of the argument, like GetHlCodes.
        /// </summary>
        private IEnumerable<HlCodeEntity> GetHlCodesForExport(CustomsDeclarationForExport e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> CreateHlMatchPair(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// The year-month test matches IsMatchingYearMonthBicode, but here bicode must equal the
        /// declaration's own yb_bz rather than a fixed value.
        /// </summary>
        private static bool IsMatchingYearMonthYb(KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(16840)) == e.GetValue().sb_ym && e.GetKey().yb_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> CopyHlMatch(KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        /// <summary>
        /// Also returns the full hlCodes field, so each declaration is paired with every entry.
        /// </summary>
        private IEnumerable<HlCodeEntity> GetHlCodesForCurrent(CustomsDeclarationForExport e)
        {
            return hlCodes;
        }

        /// <summary>
        /// Casts both arguments into a declaration/HL tuple. The wrong runtime type throws
        /// InvalidCastException.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> CreateHlMatchEntry(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)e, (HlCodeEntity)o);
        }
    }
}
