// The tuple-like holders the matching view model's queries build (the names its pieces use for
// what would be anonymous types): values are set once; two holders are equal when their values are,
// so they group and join like keys.
using System.Collections.Generic;
using System.Linq;

namespace PairHolders
{
    /// <summary>
    /// Base of every holder below. A subclass only supplies its values in a fixed order; equality,
    /// hashing and text all come from that array, so holders work as Dictionary, GroupBy, Distinct
    /// or Join keys.
    /// </summary>
    public abstract class HolderBase
    {
        /// <summary>
        /// Every override builds a new array on each read, so Equals and GetHashCode allocate each
        /// time they run. The order of the values is part of equality, so a subclass must list its
        /// fields in the same order every time.
        /// </summary>
        protected abstract object[] Values { get; }

        public override bool Equals(object obj)
        {
            var other = obj as HolderBase;
            // Requires the exact same runtime type. A ValueHolder and a GroupKey with equal values
            // never match, nor do PairHolder<int,string> and PairHolder<long,string>.
            // SequenceEqual compares position by position with default equality, so boxed numbers
            // and strings compare by value.
            return other != null && other.GetType() == GetType() && Values.SequenceEqual(other.Values);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            // Uses the 17/31 scheme, with 0 for a null value so nulls hash without throwing. For
            // example, values {1, 2} with int hashes 1 and 2 give (17*31+1)*31+2 = 16370. Overflow
            // wraps in the default unchecked context, and equal holders hash equal because the
            // same values are hashed in the same order.
            foreach (var v in Values) hash = hash * 31 + (v == null ? 0 : v.GetHashCode());
            return hash;
        }

        public override string ToString()
        {
            // Joins the values with commas inside braces. For example, a pair of 3 and "x" prints
            // as { 3, x }.
            return "{ " + string.Join(", ", Values) + " }";
        }
    }
}

namespace SingleKeys
{
    /// <summary>
    /// Holds one value and has no accessor, so it is usable only as an equality key; two instances
    /// match when their single values are equal.
    /// </summary>
    public sealed class ValueHolder<T> : PairHolders.HolderBase
    {
        private readonly T v1;

        public ValueHolder(T a1)
        {
            v1 = a1;
        }

        protected override object[] Values { get { return new object[] { v1 }; } }
    }
}

namespace PairHolders
{
    public sealed class PairHolder<T1,T2> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;

        public PairHolder(T1 a1, T2 a2)
        {
            v1 = a1;
            v2 = a2;
        }

        /// <summary>
        /// The first value is exposed by a method and the second by a property; both only return
        /// the stored values.
        /// </summary>
        public T1 GetFirst() { return v1; }
        public T2 Second { get { return v2; } }

        protected override object[] Values { get { return new object[] { v1, v2 }; } }
    }
}

namespace App.Holders
{
    /// <summary>
    /// Two values and no accessors, so it only serves as a key; (a, b) never equals (b, a).
    /// </summary>
    public sealed class KeyValueHolder<T1,T2> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;

        public KeyValueHolder(T1 a1, T2 a2)
        {
            v1 = a1;
            v2 = a2;
        }

        protected override object[] Values { get { return new object[] { v1, v2 }; } }
    }
}

namespace App.Triples
{
    /// <summary>
    /// Three values read back through GetFirst, GetSecond and GetThird. All three must match for
    /// two triples to be equal.
    /// </summary>
    public sealed class TripleHolder<T1,T2,T3> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;
        private readonly T3 v3;

        public TripleHolder(T1 a1, T2 a2, T3 a3)
        {
            v1 = a1;
            v2 = a2;
            v3 = a3;
        }

        public T1 GetFirst() { return v1; }
        public T2 GetSecond() { return v2; }
        public T3 GetThird() { return v3; }

        protected override object[] Values { get { return new object[] { v1, v2, v3 }; } }
    }
}

namespace App.Wrappers
{
    /// <summary>
    /// Single-value wrapper with the same equality as ValueHolder, but it never equals one because
    /// the runtime types differ.
    /// </summary>
    public sealed class ItemHolder<T> : PairHolders.HolderBase
    {
        private readonly T v1;

        public ItemHolder(T a1)
        {
            v1 = a1;
        }

        protected override object[] Values { get { return new object[] { v1 }; } }
    }
}

namespace App.Holders
{
    /// <summary>
    /// Two values read through GetFirst and GetSecond. Equality needs both, so two groups with the
    /// same first value but different amounts stay distinct.
    /// </summary>
    public sealed class AmountGroup<T1,T2> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;

        public AmountGroup(T1 a1, T2 a2)
        {
            v1 = a1;
            v2 = a2;
        }

        public T1 GetFirst() { return v1; }
        public T2 GetSecond() { return v2; }

        protected override object[] Values { get { return new object[] { v1, v2 }; } }
    }
}

namespace KeyModels
{
    /// <summary>
    /// Three-part key with no accessors. Keys match only when all three values match in order; for
    /// example, (a, b, c) never equals (b, a, c).
    /// </summary>
    public sealed class CompositeKey<T1,T2,T3> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;
        private readonly T3 v3;

        public CompositeKey(T1 a1, T2 a2, T3 a3)
        {
            v1 = a1;
            v2 = a2;
            v3 = a3;
        }

        protected override object[] Values { get { return new object[] { v1, v2, v3 }; } }
    }
}

namespace App.Records
{
    /// <summary>
    /// Five values, and equality uses all five. Two records with the same key but a different
    /// value, owner, source or cmcode are distinct.
    /// </summary>
    public sealed class KeyValueRecord<T1,T2,T3,T4,T5> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;
        private readonly T3 v3;
        private readonly T4 v4;
        private readonly T5 v5;

        public KeyValueRecord(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5)
        {
            v1 = a1;
            v2 = a2;
            v3 = a3;
            v4 = a4;
            v5 = a5;
        }

        public T1 GetKey() { return v1; }
        public T2 GetValue() { return v2; }
        public T3 Owner { get { return v3; } }
        public T4 Source { get { return v4; } }
        /// <summary>
        /// Returns the fifth value.
        /// </summary>
        public T5 cmcode { get { return v5; } }

        protected override object[] Values { get { return new object[] { v1, v2, v3, v4, v5 }; } }
    }
}

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// One-value grouping key whose equality follows the wrapped value.
    /// </summary>
    public sealed class GroupKey<T> : PairHolders.HolderBase
    {
        private readonly T v1;

        public GroupKey(T a1)
        {
            v1 = a1;
        }

        protected override object[] Values { get { return new object[] { v1 }; } }
    }
}

namespace ETRIMP_MatchingDocumentsApp.ViewModel
{
    /// <summary>
    /// All six values take part in equality, including Items. Items matches only if its own Equals
    /// says so, and a list or array there compares by reference.
    /// </summary>
    public sealed class GroupSummary<T1,T2,T3,T4,T5,T6> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;
        private readonly T3 v3;
        private readonly T4 v4;
        private readonly T5 v5;
        private readonly T6 v6;

        public GroupSummary(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6)
        {
            v1 = a1;
            v2 = a2;
            v3 = a3;
            v4 = a4;
            v5 = a5;
            v6 = a6;
        }

        public T1 FirstAmount { get { return v1; } }
        public T2 SecondAmount { get { return v2; } }
        public T3 FirstCount { get { return v3; } }
        public T4 SecondCount { get { return v4; } }
        public T5 Items { get { return v5; } }
        public T6 Date { get { return v6; } }

        protected override object[] Values { get { return new object[] { v1, v2, v3, v4, v5, v6 }; } }
    }
}

namespace ExportTuples
{
    /// <summary>
    /// Three-value key with no accessors, matched on all three values in order.
    /// </summary>
    public sealed class BgdGroupKey<T1,T2,T3> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;
        private readonly T3 v3;

        public BgdGroupKey(T1 a1, T2 a2, T3 a3)
        {
            v1 = a1;
            v2 = a2;
            v3 = a3;
        }

        protected override object[] Values { get { return new object[] { v1, v2, v3 }; } }
    }
}

namespace DatePairModels
{
    /// <summary>
    /// Two-value key with no accessors; both values must be equal.
    /// </summary>
    public sealed class ModifyDatePair<T1,T2> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;

        public ModifyDatePair(T1 a1, T2 a2)
        {
            v1 = a1;
            v2 = a2;
        }

        protected override object[] Values { get { return new object[] { v1, v2 }; } }
    }
}

namespace Invoicing
{
    /// <summary>
    /// Fifteen values, each exposed by a property named after it. Equality needs all fifteen to
    /// match, so it acts as a whole-row key.
    /// </summary>
    public sealed class InvoiceRecord<T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13,T14,T15> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;
        private readonly T3 v3;
        private readonly T4 v4;
        private readonly T5 v5;
        private readonly T6 v6;
        private readonly T7 v7;
        private readonly T8 v8;
        private readonly T9 v9;
        private readonly T10 v10;
        private readonly T11 v11;
        private readonly T12 v12;
        private readonly T13 v13;
        private readonly T14 v14;
        private readonly T15 v15;

        public InvoiceRecord(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7, T8 a8, T9 a9, T10 a10, T11 a11, T12 a12, T13 a13, T14 a14, T15 a15)
        {
            v1 = a1;
            v2 = a2;
            v3 = a3;
            v4 = a4;
            v5 = a5;
            v6 = a6;
            v7 = a7;
            v8 = a8;
            v9 = a9;
            v10 = a10;
            v11 = a11;
            v12 = a12;
            v13 = a13;
            v14 = a14;
            v15 = a15;
        }

        public T1 inv_no { get { return v1; } }
        public T2 lj_date { get { return v2; } }
        public T3 bgd_no { get { return v3; } }
        public T4 cmcode { get { return v4; } }
        public T5 cmname { get { return v5; } }
        public T6 hgcmname { get { return v6; } }
        public T7 sbcmcode { get { return v7; } }
        public T8 sbcmname { get { return v8; } }
        public T9 cmunit { get { return v9; } }
        public T10 qnt { get { return v10; } }
        public T11 usd_amt { get { return v11; } }
        public T12 usd_hl { get { return v12; } }
        public T13 hgdjc_no { get { return v13; } }
        public T14 ywlx { get { return v14; } }
        public T15 ldlp_no { get { return v15; } }
        /// <summary>
        /// Returns the same fourteenth value as ywlx.
        /// </summary>
        public T14 RJZmlxFsr7() { return v14; }

        protected override object[] Values { get { return new object[] { v1, v2, v3, v4, v5, v6, v7, v8, v9, v10, v11, v12, v13, v14, v15 }; } }
    }
}

namespace Records
{
    /// <summary>
    /// Twenty values, each exposed by its own property. Equality and hashing run over all twenty in
    /// constructor order, so any differing field keeps two summaries apart.
    /// </summary>
    public sealed class ModifyTripleGroupSummary<T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,T13,T14,T15,T16,T17,T18,T19,T20> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;
        private readonly T3 v3;
        private readonly T4 v4;
        private readonly T5 v5;
        private readonly T6 v6;
        private readonly T7 v7;
        private readonly T8 v8;
        private readonly T9 v9;
        private readonly T10 v10;
        private readonly T11 v11;
        private readonly T12 v12;
        private readonly T13 v13;
        private readonly T14 v14;
        private readonly T15 v15;
        private readonly T16 v16;
        private readonly T17 v17;
        private readonly T18 v18;
        private readonly T19 v19;
        private readonly T20 v20;

        public ModifyTripleGroupSummary(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7, T8 a8, T9 a9, T10 a10, T11 a11, T12 a12, T13 a13, T14 a14, T15 a15, T16 a16, T17 a17, T18 a18, T19 a19, T20 a20)
        {
            v1 = a1;
            v2 = a2;
            v3 = a3;
            v4 = a4;
            v5 = a5;
            v6 = a6;
            v7 = a7;
            v8 = a8;
            v9 = a9;
            v10 = a10;
            v11 = a11;
            v12 = a12;
            v13 = a13;
            v14 = a14;
            v15 = a15;
            v16 = a16;
            v17 = a17;
            v18 = a18;
            v19 = a19;
            v20 = a20;
        }

        public T1 sz { get { return v1; } }
        public T2 fpcode_id { get { return v2; } }
        public T3 fp_dm { get { return v3; } }
        public T4 zyfp_no { get { return v4; } }
        public T5 ghfns_no { get { return v5; } }
        public T6 kpdate { get { return v6; } }
        public T7 cmcode { get { return v7; } }
        public T8 cmname { get { return v8; } }
        public T9 hgcmname { get { return v9; } }
        public T10 cmunit { get { return v10; } }
        public T11 sl { get { return v11; } }
        public T12 note { get { return v12; } }
        public T13 tsl { get { return v13; } }
        public T14 qnt { get { return v14; } }
        public T15 amt { get { return v15; } }
        public T16 se { get { return v16; } }
        public T17 ts_amt { get { return v17; } }
        public T18 ywlx { get { return v18; } }
        public T19 bgd_no { get { return v19; } }
        public T20 ldlp_no { get { return v20; } }

        protected override object[] Values { get { return new object[] { v1, v2, v3, v4, v5, v6, v7, v8, v9, v10, v11, v12, v13, v14, v15, v16, v17, v18, v19, v20 }; } }
    }
}

namespace GroupingTypes
{
    public sealed class BgdCommodityGroup<T1,T2> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;

        public BgdCommodityGroup(T1 a1, T2 a2)
        {
            v1 = a1;
            v2 = a2;
        }

        public T1 GetModel() { return v1; }
        public T2 GetCodes() { return v2; }
        /// <summary>
        /// GetCodes and GetCommodities both return the second value.
        /// </summary>
        public T2 GetCommodities() { return v2; }

        protected override object[] Values { get { return new object[] { v1, v2 }; } }
    }
}

namespace Shared
{
    /// <summary>
    /// Two values exposed as Model and Commodity; equality needs both to match.
    /// </summary>
    public sealed class BgdCommodityPair<T1,T2> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;

        public BgdCommodityPair(T1 a1, T2 a2)
        {
            v1 = a1;
            v2 = a2;
        }

        public T1 Model { get { return v1; } }
        public T2 Commodity { get { return v2; } }

        protected override object[] Values { get { return new object[] { v1, v2 }; } }
    }
}

namespace PairModels
{
    /// <summary>
    /// Two values read through GetModel and GetAdjustment.
    /// </summary>
    public sealed class AdjustmentJoinRow<T1,T2> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;

        public AdjustmentJoinRow(T1 a1, T2 a2)
        {
            v1 = a1;
            v2 = a2;
        }

        public T1 GetModel() { return v1; }
        public T2 GetAdjustment() { return v2; }

        protected override object[] Values { get { return new object[] { v1, v2 }; } }
    }
}

namespace CommodityResults
{
    /// <summary>
    /// Two values exposed as Model and TzCmcode, compared together.
    /// </summary>
    public sealed class AdjustmentPairSummary<T1,T2> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;

        public AdjustmentPairSummary(T1 a1, T2 a2)
        {
            v1 = a1;
            v2 = a2;
        }

        public T1 Model { get { return v1; } }
        public T2 TzCmcode { get { return v2; } }

        protected override object[] Values { get { return new object[] { v1, v2 }; } }
    }
}

namespace ColumnMapModels
{
    /// <summary>
    /// Pairs a model with its columns. If Columns is a collection, equality compares it by
    /// reference unless its type overrides Equals.
    /// </summary>
    public sealed class ColumnMapRow<T1,T2> : PairHolders.HolderBase
    {
        private readonly T1 v1;
        private readonly T2 v2;

        public ColumnMapRow(T1 a1, T2 a2)
        {
            v1 = a1;
            v2 = a2;
        }

        public T1 Model { get { return v1; } }
        public T2 Columns { get { return v2; } }

        protected override object[] Values { get { return new object[] { v1, v2 }; } }
    }
}

namespace MatchingHelpers
{
    public sealed class GroupHolder<T> : PairHolders.HolderBase
    {
        private readonly T v1;

        public GroupHolder(T a1)
        {
            v1 = a1;
        }

        /// <summary>
        /// Returns the wrapped value, which is also the only thing equality compares.
        /// </summary>
        public T Group { get { return v1; } }

        protected override object[] Values { get { return new object[] { v1 }; } }
    }
}
