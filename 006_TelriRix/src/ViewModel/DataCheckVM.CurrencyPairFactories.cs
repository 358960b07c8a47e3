/*
 * Pairs export customs declarations with HlCodeEntity rows by reporting month and a currency code.
 * It does this through sets of four helpers: a factory that casts two objects into a
 * KeyValueTuple, a predicate that tests the pair, a copier that rebuilds the tuple, and a source
 * that hands back the shared hlCodes list. The sets differ in two ways. One is the format key used
 * to turn lj_date into text (4850 or 16840). The other is which declaration field is compared with
 * bicode (yf_bz, bf_bz, zf_bz, yb_bz), or, for the Fixed sets, a constant code read with key
 * 16856.
 */
using TelriRix.Model;
using ElraDor.Helper;
using ElraDor.ViewModel;
using System.Collections.Generic;
using MiroMex;
using ETRIMP_BusinessLogic;
using DetailEntities;
using Entities.ExchangeRateEntities;
using HlPairJoin;
using Resources2;

namespace TelriRix.ViewModel
{
    public partial class DataCheckVM : ObservableObject
    {
        /// <summary>
        /// Casts the first argument to the declaration and the second to the code entity. An
        /// argument of any other runtime type throws InvalidCastException here rather than yielding
        /// a partial pair.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreatePairYf(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// A pair matches only when both tests hold. First, lj_date, formatted with the text from
        /// DecryptPayloadText(4850), must equal sb_ym. Second, yf_bz must equal bicode. Both are
        /// ordinal, case-sensitive string equality, so a code that differs only in letter case or
        /// padding does not match.
        /// </summary>
        private static bool MatchYfBz(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            // The && short-circuits, so the currency code is compared only when the month text
            // already matches. The format string is fetched again on every call.
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(4850)) == e.GetValue().sb_ym && e.GetKey().yf_bz == e.GetValue().bicode;
        }

        /// <summary>
        /// Builds a fresh tuple from the same key and value read through GetKey and GetValue. The
        /// resulting pair is equal in content to the input.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairYf(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        /// <summary>
        /// Ignores the declaration it is given and returns the hlCodes field itself. Every
        /// declaration is therefore offered the full code list, and narrowing it is left to the
        /// Match predicates. An empty hlCodes gives every declaration no candidates.
        /// </summary>
        private IEnumerable<HlCodeEntity> GetCodesYf(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        /// <summary>
        /// Same cast-and-wrap as CreatePairYf, kept as a separate member for the bf_bz group.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreatePairBf(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Same month test as MatchYfBz with format key 4850, but bicode is compared with bf_bz
        /// instead of yf_bz.
        /// </summary>
        private static bool MatchBfBz(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(4850)) == e.GetValue().sb_ym && e.GetKey().bf_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairBf(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        /// <summary>
        /// Returns the same shared hlCodes list regardless of the argument, as the other GetCodes
        /// members do.
        /// </summary>
        private IEnumerable<HlCodeEntity> GetCodesBf(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreatePairZf(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Month text from format key 4850 plus zf_bz against bicode. A declaration whose zf_bz is
        /// null matches only a row whose bicode is also null, since == on strings treats two nulls
        /// as equal.
        /// </summary>
        private static bool MatchZfBz(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(4850)) == e.GetValue().sb_ym && e.GetKey().zf_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairZf(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetCodesZf(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreatePairFixedA(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Unlike the field-based predicates, this one reads no currency field from the
        /// declaration. The code side must equal the constant text from DecryptPayloadText(16856).
        /// Any declaration whose formatted month equals sb_ym therefore pairs with every row
        /// carrying that one fixed code.
        /// </summary>
        private static bool MatchFixedBicodeA(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            // Two separate DecryptPayloadText calls run per evaluation, one for the date format
            // and one for the fixed code.
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(4850)) == e.GetValue().sb_ym && e.GetValue().bicode == CryptoHelper.DecryptPayloadText(16856);
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairFixedA(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetCodesFixedA(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreatePairYb(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Uses format key 16840 rather than 4850 to render lj_date. The same declaration can thus
        /// match a different set of sb_ym values than the 4850 predicates do. yb_bz is the field
        /// compared with bicode.
        /// </summary>
        private static bool MatchYbBz(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(16840)) == e.GetValue().sb_ym && e.GetKey().yb_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairYb(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        /// <summary>
        /// Shared hlCodes again. The yb_bz group differs from the others only in its predicate.
        /// </summary>
        private IEnumerable<HlCodeEntity> GetCodesYb(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreatePairYf16840(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Same field test as MatchYfBz, but the month text comes from format key 16840. Changing
        /// either key changes which sb_ym strings are accepted.
        /// </summary>
        private static bool MatchYfBz16840(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(16840)) == e.GetValue().sb_ym && e.GetKey().yf_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairYf16840(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetCodesYf16840(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreatePairBf16840(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// bf_bz against bicode, with lj_date rendered through format key 16840.
        /// </summary>
        private static bool MatchBfBz16840(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(16840)) == e.GetValue().sb_ym && e.GetKey().bf_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairBf16840(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetCodesBf16840(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreatePairZf16840(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// zf_bz against bicode, with lj_date rendered through format key 16840.
        /// </summary>
        private static bool MatchZfBz16840(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(16840)) == e.GetValue().sb_ym && e.GetKey().zf_bz == e.GetValue().bicode;
        }

        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairZf16840(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }

        private IEnumerable<HlCodeEntity> GetCodesZf16840(CustomsDeclarationForExportDataConfirm e)
        {
            return hlCodes;
        }

        /// <summary>
        /// Cast-and-wrap factory for the second fixed-code group. It throws on arguments of the
        /// wrong type, like the other factories.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> CreatePairFixedB(object e, object o)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>((CustomsDeclarationForExportDataConfirm)e, (HlCodeEntity)o);
        }

        /// <summary>
        /// Fixed-code test with format key 16840. It keeps a row only when sb_ym equals the month
        /// text and bicode equals the constant from key 16856, independent of any declaration
        /// currency field.
        /// </summary>
        private static bool MatchFixedBicodeB(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return e.GetKey().lj_date.ToString(CryptoHelper.DecryptPayloadText(16840)) == e.GetValue().sb_ym && e.GetValue().bicode == CryptoHelper.DecryptPayloadText(16856);
        }

        /// <summary>
        /// Returns a new tuple holding the same key and value as the input pair, like the other
        /// ClonePair members.
        /// </summary>
        private static KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> ClonePairFixedB(KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity> e)
        {
            return new KeyValueTuple<CustomsDeclarationForExportDataConfirm, HlCodeEntity>(e.GetKey(), e.GetValue());
        }
    }
}
