/*
 * Supplies the small delegates used to join customs export records, and export data-confirm
 * records, with the `HlCodeEntity` rows held in the `hlCodes` field, and to group and filter those
 * records. A join is built in three steps. A selector returns the whole `hlCodes` list for any
 * record, and a factory casts each record/code pair into a `KeyValueTuple`. A matcher then keeps
 * the pairs whose formatted `lj_date` equals `sb_ym` and whose chosen field equals `bicode`. Other
 * members key records by `GetBgdNo`, wrap or summarize groupings, and test record type fields
 * against resource strings.
 */
using MahApps.Metro.Controls.Dialogs;
using ElraDor;
using ElraDor.Helper;
using TelriRix.Model;
using Entities;
using Entities.CustomsDeclaration;
using Entities.ExchangeRateEntities;
using WelveLio;
using ETRIMP_InterfaceClassLibraryLogic;
using MahApps.Metro;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aggregation;
using HlPairJoin;
using Resources2;

namespace TelriRix.ViewModel
{
   public partial class DataCheckVM: ObservableObject
    {
        /// <summary>
        /// Keeps a pair only when both hold: the record's `lj_date`, formatted with decrypted text
        /// 16840, equals the code's `sb_ym`, and `yf_bz` equals `bicode`. Both `==` tests are
        /// ordinal and case-sensitive, so any difference in padding or case drops the pair.
        /// </summary>
        private static bool MatchesYfExport(KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(16840)) == e.GetValue().sb_ym && e.GetKey().yf_bz == e.GetValue().bicode;
        }

        /// <summary>
        /// Rebuilds a tuple from the pair's own key and value, so the result holds the same two
        /// objects.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> CloneYfExportPair(KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        /// <summary>
        /// Ignores its argument and returns the whole `hlCodes` list. Any caller pairing each
        /// record with this result gets every record crossed with every code entity, and only the
        /// matcher narrows that down.
        /// </summary>
        private IEnumerable<HlCodeEntity> GetExportHlCodes(CustomsDeclarationForExport e)
        {
            return hlCodes;
        }

        /// <summary>
        /// Takes `object` parameters and casts them explicitly. A wrong runtime type throws
        /// `InvalidCastException`, while null passes through as a null key or value.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> CreateExportPair(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Same test as `MatchesYfExport`, but compares `bf_bz` with `bicode`.
        /// </summary>
        private static bool MatchesBfExport(KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(16840)) == e.GetValue().sb_ym && e.GetKey().bf_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> CloneBfExportPair(KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetExportHlCodesBf(CustomsDeclarationForExport e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> CreateBfExportPair(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity>((CustomsDeclarationForExport)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Same test again, comparing `zf_bz`. The export matchers use decrypted format 16840 and
        /// the confirm matchers use 4850, so keep each family on its own format when editing.
        /// </summary>
        private static bool MatchesZfExport(KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(16840)) == e.GetValue().sb_ym && e.GetKey().zf_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> CloneZfExportPair(KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExport, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        /// <summary>
        /// The `(string)` cast throws if `GetBdgNo` returns a non-string object. The other `Cast*`
        /// methods that call `GetBgdNo` return exactly the same value.
        /// </summary>
        private static string CastToString(object e)
        {
            return (string)GetBgdNo(e);
        }

        /// <summary>
        /// True only when the cj type differs from both resource strings 28016 and 29626. If it
        /// equals either one, the entry is rejected.
        /// </summary>
        private static bool IsValidCodeEntry(object e)
        {
            return StringsDiffer(GetCjType(e), GetResourceString(28016)) && StringsDiffer(GetCjType(e), GetResourceString(29626));
        }

        private static string CastToText(object e)
        {
            return (string)GetBgdNo(e);
        }

        /// <summary>
        /// Builds a summary holding the group's key, the sum of `GetExportAmount` over its records,
        /// and the record count.
        /// </summary>
        private static GroupSummary<string, decimal, int> SummarizeExportGroup(IGrouping<string, CustomsDeclarationForExport> e)
        {
            // The selector delegate is stored in a static field on the first call and reused on
            // later calls, so it is not recreated for every group.
            if (ExportDecimalSelector == null)
            {
                ExportDecimalSelector = new Func<CustomsDeclarationForExport, decimal>(GetExportAmount);
            }
            return new GroupSummary<string, decimal, int>(e.Key, e.Sum(ExportDecimalSelector), e.Count());
        }

        /// <summary>
        /// Rejects an entry whose cj type equals 28016 or 29626. It then accepts the entry if any
        /// of the yf, bf or zf types equals resource 27514, checking them in that order and
        /// stopping at the first hit.
        /// </summary>
        private static bool IsPreferredCode(object e)
        {
            if (!StringsDiffer(GetCjType(e), GetResourceString(28016)) || !StringsDiffer(GetCjType(e), GetResourceString(29626))) return false;
            return TextEquals(GetYfType(e), GetResourceString(27514))
                || TextEquals(GetBfType(e), GetResourceString(27514))
                || TextEquals(GetZfType(e), GetResourceString(27514));
        }

        private static string CastToName(object e)
        {
            return (string)GetBgdNo(e);
        }

        /// <summary>
        /// Pairs the grouping's key with the grouping itself, so later steps can read the key
        /// without going back to the records.
        /// </summary>
        private static KeyedGroup<string, IGrouping<string, CustomsDeclarationForExport>> PairGroupWithKey(IGrouping<string, CustomsDeclarationForExport> e)
        {
            return new KeyedGroup<string, IGrouping<string, CustomsDeclarationForExport>>(e.Key, e);
        }

        private static string CastToKey(object e)
        {
            return (string)GetBgdNo(e);
        }

        /// <summary>
        /// Wraps the grouping unchanged; no records are copied or filtered here.
        /// </summary>
        private static GroupBox<IGrouping<string, CustomsDeclarationForExport>> WrapExportGroup(IGrouping<string, CustomsDeclarationForExport> e)
        {
            return new GroupBox<IGrouping<string, CustomsDeclarationForExport>>(e);
        }

        private static decimal GetExportAmount(object e)
        {
            return GetYbAmount2(e);
        }

        private static string CastToCode(object e)
        {
            return (string)GetBgdNo(e);
        }

        /// <summary>
        /// Unlike its siblings, reads `GetDeclarationId` rather than `GetBgdNo`, and throws on a
        /// non-string result.
        /// </summary>
        private static string CastToRemark(object e)
        {
            return (string)GetDeclarationId(e);
        }

        /// <summary>
        /// Gives the same result as `IsPreferredCode`, written as early returns. Entries excluded
        /// by cj type are false even when a yf, bf or zf type matches 27514.
        /// </summary>
        private static bool IsDeclaredExport(object e)
        {
            if (!StringsDiffer(GetCjType(e), GetResourceString(28016)) || !StringsDiffer(GetCjType(e), GetResourceString(29626))) return false;
            if (TextEquals(GetYfType(e), GetResourceString(27514))) return true;
            if (TextEquals(GetBfType(e), GetResourceString(27514))) return true;
            return TextEquals(GetZfType(e), GetResourceString(27514));
        }

        private static string CastToLabel(object e)
        {
            return (string)GetBgdNo(e);
        }

        /// <summary>
        /// Plays the same role as `PairGroupWithKey`, for data-confirm groupings.
        /// </summary>
        private static KeyedGroup<string, IGrouping<string, CustomsDeclarationForExportDataConfirm>> PairConfirmGroupWithKey(IGrouping<string, CustomsDeclarationForExportDataConfirm> e)
        {
            return new KeyedGroup<string, IGrouping<string, CustomsDeclarationForExportDataConfirm>>(e.Key, e);
        }

        private static string CastToGroupKey(object e)
        {
            return (string)GetBgdNo(e);
        }

        private static GroupBox<IGrouping<string, CustomsDeclarationForExportDataConfirm>> WrapConfirmGroup(IGrouping<string, CustomsDeclarationForExportDataConfirm> e)
        {
            return new GroupBox<IGrouping<string, CustomsDeclarationForExportDataConfirm>>(e);
        }

        /// <summary>
        /// Builds a per-item key from bgd no plus spxh, with spxh passed to `PadLeftText` with
        /// width 3 and `'0'`. If `PadLeftText` pads like `string.PadLeft`, bgd no "A1" and spxh "7"
        /// give "A1007". A width of 3 keeps keys for spxh up to 999 aligned.
        /// </summary>
        private static string BuildItemKey(object e)
        {
            return (string)ConcatStrings(GetBgdNo(e), PadLeftText(GetSpxh(e), 3, '0'));
        }

        /// <summary>
        /// Ignores the confirm record and returns all of `hlCodes`, giving a full cross join for
        /// the matcher to filter.
        /// </summary>
        private IEnumerable<HlCodeEntity> GetConfirmHlCodes(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreateConfirmPair(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Matches a confirm record to a code row when `lj_date`, formatted with decrypted text
        /// 4850, equals `sb_ym` and `yb_bz` equals `bicode`.
        /// </summary>
        private static bool MatchesYbConfirm(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(4850)) == e.GetValue().sb_ym && e.GetKey().yb_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CloneYbConfirmPair(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetConfirmHlCodesAlt(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreateConfirmPairAlt(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Checks the period only, not any currency field on the record. Every code row of the same
        /// period whose `bicode` equals decrypted text 16856 matches, whatever the record holds.
        /// </summary>
        private static bool MatchesDefaultBicodeConfirm(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(4850)) == e.GetValue().sb_ym
                    && e.GetValue().bicode == CryptoHelper.DecryptPayloadText(16856);
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CloneConfirmPair(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetConfirmHlCodesOther(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreateConfirmPairOther(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Same period test as the other confirm matchers, comparing the record's `yf_bz` with
        /// `bicode`.
        /// </summary>
        private static bool MatchesYfConfirm(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(4850)) == e.GetValue().sb_ym && e.GetKey().yf_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CloneYfConfirmPair(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetConfirmHlCodesYf(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        /// <summary>
        /// The casts throw if the join feeds anything other than a confirm record and an
        /// `HlCodeEntity`.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreateConfirmPairYf(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }
    }
}
