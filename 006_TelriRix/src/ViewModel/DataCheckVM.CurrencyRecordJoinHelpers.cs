/*
 * Joins customs export declarations with HlCodeEntity records, then projects, filters and totals
 * declaration rows for DataCheckVM. The Matches predicates test a declaration–code pair in two
 * steps: they format the declaration's lj_date with a format string from a resource and compare it
 * to the code's sb_ym, then compare one more field with bicode. ClonePair and CastToPair build
 * KeyValueTuple pairs, and the Select methods return the shared hlCodes collection. The
 * object-typed accessors pass straight to the class's Get and comparison helpers.
 * SummarizeCodeGroup totals one group with a selector that is built once and then cached.
 */
using ElraDor.Helper;
using Entities.ExchangeRateEntities;
using ETRIMP_BusinessLogic;
using TelriRix.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using ETRIMP_InterfaceClassLibraryLogic;
using System.Windows;
using System.Data;
using WelveLio;
using System.Windows.Forms;
using HlPairJoin;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// True only when both tests pass: lj_date, formatted with resource 4850, must equal sb_ym,
        /// and bf_bz must equal bicode. Both comparisons are ordinal string equality, so a value
        /// that differs only in case or spacing does not match.
        /// </summary>
        private static bool MatchesBfRecord(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)) == pair.GetValue().sb_ym && pair.GetKey().bf_bz == pair.GetValue().bicode;
        }

        /// <summary>
        /// Builds a new tuple from the same key and value objects. The declaration and the code
        /// entity are not duplicated.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairOne(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        /// <summary>
        /// Ignores item and always returns the whole hlCodes field. If a caller expands each
        /// declaration through this method, every declaration is paired with every code, and only a
        /// Matches predicate narrows those pairs down.
        /// </summary>
        private IEnumerable<HlCodeEntity> SelectConfirmedCodes(CustomsDeclarationForExportDataConfirm item)
        {
            return hlCodes;
        }

        /// <summary>
        /// Explicit casts throw InvalidCastException when either argument has the wrong runtime
        /// type. A null argument passes through the cast as null.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CastToPairOne(object item, object code)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)item, (HlCodeEntity)code);
        }

        /// <summary>
        /// Same shape as MatchesBfRecord, but the declaration's zf_bz is compared with bicode
        /// instead of bf_bz.
        /// </summary>
        private static bool MatchesZfBzRecord(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(4850)) == pair.GetValue().sb_ym && pair.GetKey().zf_bz == pair.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairTwo(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        private IEnumerable<HlCodeEntity> SelectConfirmedCodesAlt(CustomsDeclarationForExportDataConfirm item)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CastToPairTwo(object item, object code)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)item, (HlCodeEntity)code);
        }

        /// <summary>
        /// The date is formatted with resource 16840, not 4850. The same lj_date can therefore
        /// match a different sb_ym than it does in the 4850-based predicates.
        /// </summary>
        private static bool MatchesYbBzRecord(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(16840)) == pair.GetValue().sb_ym && pair.GetKey().yb_bz == pair.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairThree(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        private IEnumerable<HlCodeEntity> SelectCodesThree(CustomsDeclarationForExportDataConfirm item)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CastToPairThree(object item, object code)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)item, (HlCodeEntity)code);
        }

        /// <summary>
        /// Unlike the other predicates, no declaration field is compared with bicode. The code's
        /// bicode must equal the fixed resource string 16856, so only codes carrying that value
        /// pass, whatever the declaration holds.
        /// </summary>
        private static bool MatchesBicodeConstant(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(16840)) == pair.GetValue().sb_ym && pair.GetValue().bicode == Resources2.CryptoHelper.DecryptPayloadText(16856);
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairFour(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        private IEnumerable<HlCodeEntity> SelectCodesFour(CustomsDeclarationForExportDataConfirm item)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CastToPairFour(object item, object code)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)item, (HlCodeEntity)code);
        }

        /// <summary>
        /// Compares yf_bz with bicode, using the 16840 date format.
        /// </summary>
        private static bool MatchesYfBzRecord(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(16840)) == pair.GetValue().sb_ym && pair.GetKey().yf_bz == pair.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairFive(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        private IEnumerable<HlCodeEntity> SelectCodesFive(CustomsDeclarationForExportDataConfirm item)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CastToPairFive(object item, object code)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)item, (HlCodeEntity)code);
        }

        /// <summary>
        /// Identical to MatchesBfRecord except for the format resource. Which of the two a caller
        /// uses decides how lj_date is rendered before it is compared with sb_ym.
        /// </summary>
        private static bool MatchesBfRecordAlt(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(16840)) == pair.GetValue().sb_ym && pair.GetKey().bf_bz == pair.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairSix(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        private IEnumerable<HlCodeEntity> SelectCodesSix(CustomsDeclarationForExportDataConfirm item)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CastToPairSix(object item, object code)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)item, (HlCodeEntity)code);
        }

        private static bool MatchesZfBzRecordAlt(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return pair.GetKey().lj_date.ToString(Resources2.CryptoHelper.DecryptPayloadText(16840)) == pair.GetValue().sb_ym && pair.GetKey().zf_bz == pair.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairSeven(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> pair)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(pair.GetKey(), pair.GetValue());
        }

        /// <summary>
        /// Both StringsDiffer checks must hold. GetCjType(item) is read once for each check and
        /// tested against resource strings 28016 and 29626, so a value equal to either string
        /// rejects the item.
        /// </summary>
        private static bool IsValidCodePair(object item)
        {
            return StringsDiffer(GetCjType(item), GetResourceString(28016)) && StringsDiffer(GetCjType(item), GetResourceString(29626));
        }

        private static string AsText(object item)
        {
            // The explicit string cast throws if GetBgdNo returns a non-string object. A null
            // result passes through as null.
            return (string)GetBgdNo(item);
        }

        /// <summary>
        /// 按分组汇总金额与笔数
        /// </summary>
        private static Aggregation.GroupSummary<string, decimal, int> SummarizeCodeGroup(IGrouping<string, CustomsDeclarationForExportDataConfirm> group)
        {
            // The group's key is carried unchanged into the summary.
            string key = group.Key;
            // The static selector is created on first use and reused on every later call.
            if (ConfirmDecimalSelector == null)
            {
                ConfirmDecimalSelector = new Func<CustomsDeclarationForExportDataConfirm, decimal>(AsAmount);
            }
            // Sum and Count each enumerate the group. For example, rows with amounts 10.5 and 4.5
            // under key "A" give a summary of ("A", 15.0, 2).
            return new Aggregation.GroupSummary<string, decimal, int>(key, group.Sum(ConfirmDecimalSelector), group.Count());
        }

        private static decimal AsAmount(object item)
        {
            // Accepts object so the method group can be converted to the typed Func used by
            // SummarizeCodeGroup.
            return GetYbAmount2(item);
        }

        private static string AsCodeText(object item)
        {
            return (string)GetBgdNo(item);
        }

        private static string AsCaption(object item)
        {
            // Reads the declaration id rather than the bgd number read by AsCodeText.
            return (string)GetDeclarationId(item);
        }

        private static decimal AsDecimal(object item)
        {
            return GetDecimalAmount(item);
        }

        private static bool HasPrimaryCode(object item)
        {
            // Passes when the code text equals resource string 15186. HasSecondaryCode runs
            // exactly the same test.
            return TextEquals(GetCodeText(item), GetResourceString(15186));
        }

        private static decimal AsFee(object item)
        {
            return GetDecimalAmount(item);
        }

        private static bool HasCodeOrBlank(object item)
        {
            // Passes for resource string 17656 or for empty code text, so rows with no code take
            // the same branch as rows with that code.
            return TextEquals(GetCodeText(item), GetResourceString(17656)) || TextEquals(GetCodeText(item), "");
        }

        private static decimal AsTotal(object item)
        {
            return GetDecimalAmount(item);
        }

        private static bool HasSecondaryCode(object item)
        {
            return TextEquals(GetCodeText(item), GetResourceString(15186));
        }

        private static bool HasCodeOrEmptyAlt(object item)
        {
            // Same two-way test as HasCodeOrBlank, including the empty-text case.
            return TextEquals(GetCodeText(item), GetResourceString(17656)) || TextEquals(GetCodeText(item), "");
        }

        private static decimal AsSubtotal(object item)
        {
            return GetDecimalAmount(item);
        }

        private static string AsRefText(object item)
        {
            return (string)GetBgdNo(item);
        }

        private static string AsNoteText(object item)
        {
            return (string)GetDeclarationId(item);
        }

        private static bool IsZeroAmount(object item)
        {
            // The amount is compared with decimal zero through AmountEquals, so how values such as
            // 0.00 are treated depends on that comparison.
            return AmountEquals(GetAmountValue(item), new decimal(0));
        }
    }
}
