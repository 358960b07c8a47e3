// Small generic holders that stand where the callers' lambdas build and read pairs, groups and keys
// (fields named as the callers read them). Equality is by value, so Distinct/GroupBy work on them.
using System.Collections.Generic;

namespace DradaZo
{
    /// <summary>
    /// Gives the holder types below value equality and hashing.
    /// </summary>
    internal static class HolderEquality
    {
        /// <summary>
        /// Compares position by position up to a.Length, so both arrays must have the same length.
        /// EqualityComparer&lt;object&gt;.Default treats two nulls as equal and compares boxed
        /// values through their Equals.
        /// </summary>
        internal static bool Same(object[] a, object[] b)
        {
            for (int i = 0; i < a.Length; i++)
                if (!EqualityComparer<object>.Default.Equals(a[i], b[i])) return false;
            return true;
        }

        /// <summary>
        /// Folds the values in order with h = h * 31 + hash, where null contributes 0: Hash(1, 2)
        /// is (17 * 31 + 1) * 31 + 2 = 16370. Argument order changes the result, and in the default
        /// unchecked context large values wrap around instead of throwing.
        /// </summary>
        internal static int Hash(params object[] values)
        {
            int h = 17;
            foreach (object v in values) h = h * 31 + (v == null ? 0 : v.GetHashCode());
            return h;
        }
    }

    /// <summary>
    /// Two pairs are equal when both inv_no and tssb_ID are equal, which lets Distinct and GroupBy
    /// collapse duplicate matches.
    /// </summary>
    public sealed class MatchedPair<T1, T2>
    {
        public readonly T1 inv_no;
        public readonly T2 tssb_ID;
        public MatchedPair(T1 inv_no, T2 tssb_ID) { this.inv_no = inv_no; this.tssb_ID = tssb_ID; }
        /// <summary>
        /// The type test requires the same generic arguments, so a pair of int and string never
        /// equals a pair of long and string.
        /// </summary>
        public override bool Equals(object obj) => obj is MatchedPair<T1, T2> o && HolderEquality.Same(new object[] { inv_no, tssb_ID }, new object[] { o.inv_no, o.tssb_ID });
        public override int GetHashCode() => HolderEquality.Hash(inv_no, tssb_ID);
    }
}

namespace ReportKeys
{
    /// <summary>
    /// Equal when Batch, Serial, Sequence and cmcode are all equal. The hash uses the same four
    /// fields in the same order, which keeps Equals and GetHashCode consistent.
    /// </summary>
    public sealed class ReportKey<T1, T2, T3, T4>
    {
        public readonly T1 Batch;
        public readonly T2 Serial;
        public readonly T3 Sequence;
        public readonly T4 cmcode;
        public ReportKey(T1 batch, T2 serial, T3 sequence, T4 cmcode) { Batch = batch; Serial = serial; Sequence = sequence; this.cmcode = cmcode; }
        public override bool Equals(object obj) => obj is ReportKey<T1, T2, T3, T4> o && DradaZo.HolderEquality.Same(new object[] { Batch, Serial, Sequence, cmcode }, new object[] { o.Batch, o.Serial, o.Sequence, o.cmcode });
        public override int GetHashCode() => DradaZo.HolderEquality.Hash(Batch, Serial, Sequence, cmcode);
    }
}

namespace CompositeKeys
{
    /// <summary>tssb_ID, cmcode, dlzm_no, bgd_no, sb_no of a declaration detail.</summary>
    public sealed class CompositeKey<T1, T2, T3, T4, T5>
    {
        public readonly T1 Identifier;
        public readonly T2 cmcode;
        public readonly T3 Sequence;
        public readonly T4 Batch;
        public readonly T5 Serial;
        public CompositeKey(T1 identifier, T2 cmcode, T3 sequence, T4 batch, T5 serial) { Identifier = identifier; this.cmcode = cmcode; Sequence = sequence; Batch = batch; Serial = serial; }
        /// <summary>
        /// Equality and hash cover all five fields, so two details that differ in any one of them
        /// are distinct keys.
        /// </summary>
        public override bool Equals(object obj) => obj is CompositeKey<T1, T2, T3, T4, T5> o && DradaZo.HolderEquality.Same(new object[] { Identifier, cmcode, Sequence, Batch, Serial }, new object[] { o.Identifier, o.cmcode, o.Sequence, o.Batch, o.Serial });
        public override int GetHashCode() => DradaZo.HolderEquality.Hash(Identifier, cmcode, Sequence, Batch, Serial);
    }
}

namespace DeclarationNotePairs
{
    /// <summary>
    /// Value equality over bgd_no and note.
    /// </summary>
    public sealed class DeclarationNotePair<T1, T2>
    {
        public readonly T1 bgd_no;
        public readonly T2 note;
        public DeclarationNotePair(T1 bgd_no, T2 note) { this.bgd_no = bgd_no; this.note = note; }
        public override bool Equals(object obj) => obj is DeclarationNotePair<T1, T2> o && DradaZo.HolderEquality.Same(new object[] { bgd_no, note }, new object[] { o.bgd_no, o.note });
        public override int GetHashCode() => DradaZo.HolderEquality.Hash(bgd_no, note);
    }
}

namespace DeclarationGroups
{
    /// <summary>
    /// There is no Equals or GetHashCode override, so instances compare by reference, and two
    /// groups with the same key and items are different objects to Distinct.
    /// </summary>
    public sealed class DeclarationGroup<TKey, TItems>
    {
        private readonly TKey key;
        private readonly TItems items;
        public DeclarationGroup(TKey key, TItems items) { this.key = key; this.items = items; }
        public TKey GetKey() => key;
        public TItems GetItems() => items;
    }
}

namespace InvoiceLinePairs
{
    /// <summary>
    /// Compares by reference only, like DeclarationGroup.
    /// </summary>
    public sealed class InvoiceLinePair<T1, T2>
    {
        private readonly T1 first;
        private readonly T2 second;
        public InvoiceLinePair(T1 first, T2 second) { this.first = first; this.second = second; }
        public T1 GetFirst() => first;
        public T2 GetSecond() => second;
    }
}

namespace GroupCounts
{
    /// <summary>
    /// Count is stored as given, and GroupCount also compares by reference.
    /// </summary>
    public sealed class GroupCount<TKey, TCount>
    {
        public readonly TKey Key;
        public readonly TCount Count;
        public GroupCount(TKey key, TCount count) { Key = key; Count = count; }
    }
}

namespace DeclarationCommodityGroups
{
    /// <summary>
    /// Compares by reference only; the values are read back through GetFirst and GetSecond.
    /// </summary>
    public sealed class DeclarationCommodityGroup<T1, T2>
    {
        private readonly T1 first;
        private readonly T2 second;
        public DeclarationCommodityGroup(T1 first, T2 second) { this.first = first; this.second = second; }
        public T1 GetFirst() => first;
        public T2 GetSecond() => second;
    }
}

namespace IdHolders
{
    public sealed class IdHolder<T>
    {
        public readonly T id;
        public IdHolder(T id) { this.id = id; }
        /// <summary>
        /// Compares through EqualityComparer&lt;T&gt;.Default directly, while the hash still goes
        /// through Hash, so an int id of 5 hashes to 17 * 31 + 5 = 532.
        /// </summary>
        public override bool Equals(object obj) => obj is IdHolder<T> o && EqualityComparer<T>.Default.Equals(id, o.id);
        public override int GetHashCode() => DradaZo.HolderEquality.Hash(id);
    }
}

namespace DetailsWithIds
{
    /// <summary>
    /// Compares by reference only; the detail and ids are read back through GetDetail and GetIds.
    /// </summary>
    public sealed class DetailWithIds<TDetail, TIds>
    {
        private readonly TDetail detail;
        private readonly TIds ids;
        public DetailWithIds(TDetail detail, TIds ids) { this.detail = detail; this.ids = ids; }
        public TDetail GetDetail() => detail;
        public TIds GetIds() => ids;
    }
}

namespace PairTypes
{
    /// <summary>
    /// Compares by reference only, unlike CodeNamePair below.
    /// </summary>
    public sealed class CommodityRowPair<T1, T2>
    {
        private readonly T1 first;
        private readonly T2 second;
        public CommodityRowPair(T1 first, T2 second) { this.first = first; this.second = second; }
        public T1 GetFirst() => first;
        public T2 GetSecond() => second;
    }
}

namespace ListItemModels
{
    /// <summary>
    /// Value equality over Code and Name, so repeated code/name pairs collapse under Distinct.
    /// </summary>
    public sealed class CodeNamePair<T1, T2>
    {
        public readonly T1 Code;
        public readonly T2 Name;
        public CodeNamePair(T1 code, T2 name) { Code = code; Name = name; }
        public override bool Equals(object obj) => obj is CodeNamePair<T1, T2> o && DradaZo.HolderEquality.Same(new object[] { Code, Name }, new object[] { o.Code, o.Name });
        public override int GetHashCode() => DradaZo.HolderEquality.Hash(Code, Name);
    }
}

namespace BgdModels
{
    /// <summary>ckbgd_ID, bgd_no, i_e_type and amount of a declaration goods line.</summary>
    public sealed class BgdRecord<T1, T2, T3, T4>
    {
        public readonly T1 ckbgd_ID;
        public readonly T2 bgd_no;
        public readonly T3 i_e_type;
        public readonly T4 amount;
        public BgdRecord(T1 ckbgd_ID, T2 bgd_no, T3 i_e_type, T4 amount) { this.ckbgd_ID = ckbgd_ID; this.bgd_no = bgd_no; this.i_e_type = i_e_type; this.amount = amount; }
        /// <summary>The key BuildBgdMappings is called with (the bill numbers of the records).</summary>
        public T2 tdcode => bgd_no;
        /// <summary>
        /// Equality includes amount, so two records for the same line with different amounts are
        /// distinct. tdcode is not compared separately because it returns bgd_no.
        /// </summary>
        public override bool Equals(object obj) => obj is BgdRecord<T1, T2, T3, T4> o && DradaZo.HolderEquality.Same(new object[] { ckbgd_ID, bgd_no, i_e_type, amount }, new object[] { o.ckbgd_ID, o.bgd_no, o.i_e_type, o.amount });
        public override int GetHashCode() => DradaZo.HolderEquality.Hash(ckbgd_ID, bgd_no, i_e_type, amount);
    }
}
