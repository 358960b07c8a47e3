// Immutable value records the view models build in their LINQ joins (the compiler's anonymous
// types, which the decompiled code names as classes that stand nowhere). Shaped like the part's own
// CommodityTextPairsJoin.Triplet: values fixed by the constructor, one getter per value, equality
// and hashing over all values so Distinct, GroupBy and dictionary keys work on them.
using System.Collections.Generic;

namespace HlPairJoin
{
    /// <summary>
    /// Two-value holder read through GetKey and GetValue. Both fields are readonly and set only in
    /// the constructor, so the pair itself never changes, though an object it refers to still can.
    /// </summary>
    internal sealed class KeyValueTuple<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public KeyValueTuple(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetKey() => value1;

        public T2 GetValue() => value2;

        /// <summary>
        /// Returns false for null or for any object that is not this exact closed type. Two
        /// instances are equal only when both values match under EqualityComparer&lt;T&gt;.Default,
        /// where two nulls count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            KeyValueTuple<T1, T2> other = obj as KeyValueTuple<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        /// <summary>
        /// For two values the result is seed * factor * factor + factor * hash1 + hash2, wrapped to
        /// 32 bits. Raising hash2 by 1 raises the result by exactly 1, while raising hash1 by 1
        /// raises it by the factor.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read as GetDict for the first value and GetRow for the second. Equality defers to
    /// each value's own Equals. If the first value is a Dictionary, which keeps reference equality,
    /// two pairs built on separate dictionaries with the same contents are unequal.
    /// </summary>
    internal sealed class DictRowPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DictRowPair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetDict() => value1;

        public T2 GetRow() => value2;

        public override bool Equals(object obj)
        {
            // The as cast returns null for any other holder type, so a DictRowPair never equals a
            // KeyValueTuple holding the same two values.
            DictRowPair<T1, T2> other = obj as DictRowPair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read as GetPair and GetRow. When the first value is itself one of these holders,
    /// EqualityComparer&lt;T1&gt;.Default calls that holder's own Equals and GetHashCode, so
    /// comparison recurses through nested holders by value.
    /// </summary>
    internal sealed class DeclarationRowMatch<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeclarationRowMatch(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetPair() => value1;

        public T2 GetRow() => value2;

        public override bool Equals(object obj)
        {
            DeclarationRowMatch<T1, T2> other = obj as DeclarationRowMatch<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Same getters as DeclarationRowMatch but a distinct type, so the two never compare equal.
    /// Each GetHashCode call walks any nested holders again with nothing cached, so the cost of
    /// hashing grows with the depth of nesting.
    /// </summary>
    internal sealed class ChainedRowMatch<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public ChainedRowMatch(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetPair() => value1;

        public T2 GetRow() => value2;

        public override bool Equals(object obj)
        {
            ChainedRowMatch<T1, T2> other = obj as ChainedRowMatch<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace DataRowNamespace
{
    /// <summary>
    /// Holder read through GetFirst and GetSecond. If a value is a System.Data.DataRow, which
    /// compares by reference, two pairs match only when they hold the very same row objects, not
    /// rows with equal contents.
    /// </summary>
    internal sealed class RowPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public RowPair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            RowPair<T1, T2> other = obj as RowPair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        /// <summary>
        /// Equal pairs always give equal hashes because Equals and GetHashCode read the same two
        /// values through the same comparers. Dictionary and GroupBy lookups depend on that
        /// agreement holding.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// One of several holders named Pair in different namespaces; which one a file gets depends on
    /// its using directives. Instances of different Pair types are never equal, since Equals
    /// accepts only this namespace's Pair&lt;T1, T2&gt;.
    /// </summary>
    internal sealed class Pair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public Pair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            Pair<T1, T2> other = obj as Pair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read through GetFirst and GetSecond, with equality over both values.
    /// </summary>
    internal sealed class DataRowGroupItem<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DataRowGroupItem(T1 value1In, T2 value2In)
        {
            // Warmup runs before the fields are assigned. If it throws, the constructor fails and
            // no instance reaches the caller.
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            DataRowGroupItem<T1, T2> other = obj as DataRowGroupItem<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read through GetFirst and GetSecond. When a value is a sequence, Equals never
    /// enumerates it; it only calls that sequence object's own Equals, which for List&lt;T&gt;,
    /// arrays and LINQ query results is reference identity.
    /// </summary>
    internal sealed class DataRowGroupSet<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DataRowGroupSet(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            DataRowGroupSet<T1, T2> other = obj as DataRowGroupSet<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read through GetFirst and GetSecond. There is no ToString override, so converting an
    /// instance to text yields the type name rather than the held values.
    /// </summary>
    internal sealed class DataRowSelection<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DataRowSelection(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            DataRowSelection<T1, T2> other = obj as DataRowSelection<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read through GetFirst and GetSecond. T1 and T2 are unconstrained; for value-type
    /// arguments, EqualityComparer&lt;T&gt;.Default compares and hashes them without boxing.
    /// </summary>
    internal sealed class DataRowSelectionGroup<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DataRowSelectionGroup(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            DataRowSelectionGroup<T1, T2> other = obj as DataRowSelectionGroup<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read through GetFirst and GetSecond. Because the class is sealed, the as cast in
    /// Equals can never meet a subclass, so a.Equals(b) and b.Equals(a) agree whenever the held
    /// values' own Equals do.
    /// </summary>
    internal sealed class DeepKeyedUnitType<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeepKeyedUnitType(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            DeepKeyedUnitType<T1, T2> other = obj as DeepKeyedUnitType<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read as GetPair for the first value and GetRows for the second.
    /// </summary>
    internal sealed class RowGroupJoin<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public RowGroupJoin(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetPair() => value1;

        public T2 GetRows() => value2;

        /// <summary>
        /// If the second value is a collection type that keeps reference equality, such as
        /// List&lt;T&gt;, two joins listing the same rows in separate collections compare unequal;
        /// only the same collection instance matches.
        /// </summary>
        public override bool Equals(object obj)
        {
            RowGroupJoin<T1, T2> other = obj as RowGroupJoin<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read as GetJoin and GetRow. The same two values always produce the same hash, which
    /// lets GroupBy place equal instances in one group.
    /// </summary>
    internal sealed class GroupedRow<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public GroupedRow(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetJoin() => value1;

        public T2 GetRow() => value2;

        public override bool Equals(object obj)
        {
            GroupedRow<T1, T2> other = obj as GroupedRow<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read as GetRow for the first value and GetRows for the second. Equality and hashing
    /// include both, so the same row paired with a different row set is a different key.
    /// </summary>
    internal sealed class GroupedRowSet<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public GroupedRowSet(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetRow() => value1;

        public T2 GetRows() => value2;

        public override bool Equals(object obj)
        {
            GroupedRowSet<T1, T2> other = obj as GroupedRowSet<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read as GetRowSet for the first value and GetRow for the second. GetRow here returns
    /// the second value, whereas on GroupedRowSet it returns the first, so the method name alone
    /// does not tell the position.
    /// </summary>
    internal sealed class JoinedRow<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public JoinedRow(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetRowSet() => value1;

        public T2 GetRow() => value2;

        public override bool Equals(object obj)
        {
            JoinedRow<T1, T2> other = obj as JoinedRow<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read as GetJoinedRow and GetRows. Equality compares both values, so two instances
    /// built from the same joined row but different row collections are distinct.
    /// </summary>
    internal sealed class JoinedRowGroup<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public JoinedRowGroup(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetJoinedRow() => value1;

        public T2 GetRows() => value2;

        public override bool Equals(object obj)
        {
            JoinedRowGroup<T1, T2> other = obj as JoinedRowGroup<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Composite key read as GetOrderNo and GetSuperviseType. Both values take part, so ("A", 1)
    /// and ("A", 2) are separate keys, while two ("A", 1) instances built independently are one
    /// key.
    /// </summary>
    internal sealed class RowKey<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public RowKey(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetOrderNo() => value1;

        public T2 GetSuperviseType() => value2;

        public override bool Equals(object obj)
        {
            RowKey<T1, T2> other = obj as RowKey<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// One-value key; GetOrderNo and the ycj_no property both return it. Wrapping a single value
    /// keeps that value's own equality while making it a reference-typed key.
    /// </summary>
    internal sealed class CodeKey<T>
    {
        private readonly T value1;

        public CodeKey(T value1In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
        }

        public T GetOrderNo() => value1;

        public T ycj_no => value1;

        public override bool Equals(object obj)
        {
            CodeKey<T> other = obj as CodeKey<T>;
            return other != null
                && EqualityComparer<T>.Default.Equals(value1, other.value1);
        }

        /// <summary>
        /// The result is a fixed constant plus the value's hash. Values hashing to 5 and 6 give
        /// holder hashes exactly 1 apart, and a null value gives the constant alone.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T>.Default.GetHashCode(value1);
            return hash;
        }
    }

    /// <summary>
    /// Two-value key read as GetOrderNo and GetOriginalCustomsId; equality needs both to match.
    /// </summary>
    internal sealed class BgdKey<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public BgdKey(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetOrderNo() => value1;

        public T2 GetOriginalCustomsId() => value2;

        public override bool Equals(object obj)
        {
            BgdKey<T1, T2> other = obj as BgdKey<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Adds a third value, read by GetCount, to the two that BgdKey holds. The count also takes
    /// part in equality, so two records with the same first two values but counts 1 and 2 are
    /// distinct, and a BgdRecord never equals a BgdKey.
    /// </summary>
    internal sealed class BgdRecord<T1, T2, T3>
    {
        private readonly T1 value1;
        private readonly T2 value2;
        private readonly T3 value3;

        public BgdRecord(T1 value1In, T2 value2In, T3 value3In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
            value3 = value3In;
        }

        public T1 GetOrderNo() => value1;

        public T2 GetOriginalCustomsId() => value2;

        public T3 GetCount() => value3;

        public override bool Equals(object obj)
        {
            BgdRecord<T1, T2, T3> other = obj as BgdRecord<T1, T2, T3>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2)
                && EqualityComparer<T3>.Default.Equals(value3, other.value3);
        }

        /// <summary>
        /// Three rounds of multiply-and-add give seed * factor³ + hash1 * factor² + hash2 * factor
        /// + hash3, wrapped to 32 bits.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            hash = -1521134295 * hash + EqualityComparer<T3>.Default.GetHashCode(value3);
            return hash;
        }
    }
}

namespace CodeListCompose
{
    /// <summary>
    /// One-value holder whose only accessor is the ckbgd_ID property. Two holders are equal exactly
    /// when their values are equal under EqualityComparer&lt;T&gt;.Default.
    /// </summary>
    internal sealed class ValueHolder<T>
    {
        private readonly T value1;

        public ValueHolder(T value1In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
        }

        public T ckbgd_ID => value1;

        public override bool Equals(object obj)
        {
            ValueHolder<T> other = obj as ValueHolder<T>;
            return other != null
                && EqualityComparer<T>.Default.Equals(value1, other.value1);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T>.Default.GetHashCode(value1);
            return hash;
        }
    }
}

namespace GroupResults
{
    /// <summary>
    /// Two-value holder with several names per position. GetDeclaration, GetKey and the Declaration
    /// property all return the first value, while GetItems and the Keys property both return the
    /// second, so Keys does not read the value GetKey does.
    /// </summary>
    internal sealed class DeclarationKeyGroup<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeclarationKeyGroup(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetDeclaration() => value1;

        public T1 GetKey() => value1;

        public T1 Declaration => value1;

        public T2 GetItems() => value2;

        public T2 Keys => value2;

        public override bool Equals(object obj)
        {
            DeclarationKeyGroup<T1, T2> other = obj as DeclarationKeyGroup<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace Collections2
{
    /// <summary>
    /// Two-value holder whose values are reachable both by position (GetFirst, GetSecond) and
    /// through the properties sb_ym and bicode, which return the same fields.
    /// </summary>
    internal sealed class CodePair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public CodePair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        // The join key's two values as the callers read them: month (lj_date as sb_ym) and currency.
        public T1 sb_ym => value1;

        public T2 bicode => value2;

        public override bool Equals(object obj)
        {
            CodePair<T1, T2> other = obj as CodePair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace ValueWrappers
{
    /// <summary>
    /// One-value holder exposed only as the kjdl_ID property. Its hash is a fixed constant plus the
    /// value's hash, so distinct value hashes stay distinct.
    /// </summary>
    internal sealed class DeclarationKey<T>
    {
        private readonly T value1;

        public DeclarationKey(T value1In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
        }

        public T kjdl_ID => value1;

        public override bool Equals(object obj)
        {
            DeclarationKey<T> other = obj as DeclarationKey<T>;
            return other != null
                && EqualityComparer<T>.Default.Equals(value1, other.value1);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T>.Default.GetHashCode(value1);
            return hash;
        }
    }
}

namespace JoinPairs
{
    /// <summary>
    /// Two-value holder with two names for the first value (GetDeclaration, Declaration) and three
    /// for the second (GetHl, GetHlCode, HlCode); all of them read the same two fields.
    /// </summary>
    internal sealed class DeclarationHlPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeclarationHlPair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetDeclaration() => value1;

        public T1 Declaration => value1;

        public T2 GetHl() => value2;

        public T2 GetHlCode() => value2;

        public T2 HlCode => value2;

        public override bool Equals(object obj)
        {
            DeclarationHlPair<T1, T2> other = obj as DeclarationHlPair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace DetailJoins
{
    /// <summary>
    /// Offers the same GetDeclaration and GetHl reads as DeclarationHlPair but lacks its
    /// Declaration, GetHlCode and HlCode aliases. Instances of the two types never compare equal.
    /// </summary>
    internal sealed class HlModelPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public HlModelPair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetDeclaration() => value1;

        public T2 GetHl() => value2;

        public override bool Equals(object obj)
        {
            HlModelPair<T1, T2> other = obj as HlModelPair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace DetailPairs
{
    /// <summary>
    /// Exposes its values only as the properties Declaration and Details, which property-path
    /// lookups such as WPF data binding can resolve. Holders that offer only Get methods cannot be
    /// read that way.
    /// </summary>
    internal sealed class DeclarationDetailPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeclarationDetailPair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 Declaration => value1;

        public T2 Details => value2;

        public override bool Equals(object obj)
        {
            DeclarationDetailPair<T1, T2> other = obj as DeclarationDetailPair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace Aggregation
{
    /// <summary>
    /// Three-value holder read through GetFirst, GetSecond and GetThird. All three decide equality,
    /// so summaries differing only in the third value are distinct.
    /// </summary>
    internal sealed class GroupSummary<T1, T2, T3>
    {
        private readonly T1 value1;
        private readonly T2 value2;
        private readonly T3 value3;

        public GroupSummary(T1 value1In, T2 value2In, T3 value3In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
            value3 = value3In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public T3 GetThird() => value3;

        public override bool Equals(object obj)
        {
            GroupSummary<T1, T2, T3> other = obj as GroupSummary<T1, T2, T3>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2)
                && EqualityComparer<T3>.Default.Equals(value3, other.value3);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            hash = -1521134295 * hash + EqualityComparer<T3>.Default.GetHashCode(value3);
            return hash;
        }
    }

    /// <summary>
    /// Holder read as GetKey and GetGroup. The group value counts in equality too, so two holders
    /// with equal keys are equal only if their group values are also equal.
    /// </summary>
    internal sealed class KeyedGroup<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public KeyedGroup(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetKey() => value1;

        public T2 GetGroup() => value2;

        public override bool Equals(object obj)
        {
            KeyedGroup<T1, T2> other = obj as KeyedGroup<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// One-value holder read through GetGroup. It is equal to another exactly when the wrapped
    /// values are equal, giving a non-null wrapper around a value that may itself be null.
    /// </summary>
    internal sealed class GroupBox<T>
    {
        private readonly T value1;

        public GroupBox(T value1In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
        }

        public T GetGroup() => value1;

        public override bool Equals(object obj)
        {
            GroupBox<T> other = obj as GroupBox<T>;
            return other != null
                && EqualityComparer<T>.Default.Equals(value1, other.value1);
        }

        /// <summary>
        /// With a null value the hash is the constant alone, so every GroupBox holding null lands
        /// in the same bucket, and all of them are equal to one another.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T>.Default.GetHashCode(value1);
            return hash;
        }
    }
}

namespace NumberedRecords
{
    /// <summary>
    /// Two-value holder exposed as the Identifier and Number properties; both values decide
    /// equality and hashing.
    /// </summary>
    internal sealed class NumberedRecord<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public NumberedRecord(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 Identifier => value1;

        public T2 Number => value2;

        public override bool Equals(object obj)
        {
            NumberedRecord<T1, T2> other = obj as NumberedRecord<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace Duplicates
{
    /// <summary>
    /// Holder read through GetFirst and GetSecond, with equality over both values. Building the
    /// same two values twice gives two equal instances with equal hashes, which is what Distinct
    /// needs to drop duplicates.
    /// </summary>
    internal sealed class DeclarationPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeclarationPair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            DeclarationPair<T1, T2> other = obj as DeclarationPair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace DeclarationPairs
{
    /// <summary>
    /// Two-value holder where GetFirst and GetKey return the first value, and GetSecond, GetValue
    /// and the Commodity property all return the second. Choosing one name over another never
    /// changes what is read.
    /// </summary>
    internal sealed class DeclarationCommodityJoin<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeclarationCommodityJoin(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public T2 Commodity => value2;

        // The agent-proof confirmation (ExportAgentProveConfirmVM.RowPairJoinHelpers/.CheckContextClosures/.WPF) reads the pair as key/value.
        public T1 GetKey() => value1;

        public T2 GetValue() => value2;

        public override bool Equals(object obj)
        {
            DeclarationCommodityJoin<T1, T2> other = obj as DeclarationCommodityJoin<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace App.Quartets
{
    /// <summary>
    /// Four-value holder exposed as First, Second and tdcode for the first three values. The fourth
    /// has no accessor but still takes part in Equals and GetHashCode.
    /// </summary>
    internal sealed class Quartet<T1, T2, T3, T4>
    {
        private readonly T1 value1;
        private readonly T2 value2;
        private readonly T3 value3;
        private readonly T4 value4;

        public Quartet(T1 value1In, T2 value2In, T3 value3In, T4 value4In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
            value3 = value3In;
            value4 = value4In;
        }

        public T1 First => value1;

        public T2 Second => value2;

        public T3 tdcode => value3;

        /// <summary>
        /// Equals compares the four values in order and stops at the first that differs.
        /// </summary>
        public override bool Equals(object obj)
        {
            Quartet<T1, T2, T3, T4> other = obj as Quartet<T1, T2, T3, T4>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2)
                && EqualityComparer<T3>.Default.Equals(value3, other.value3)
                && EqualityComparer<T4>.Default.Equals(value4, other.value4);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            hash = -1521134295 * hash + EqualityComparer<T3>.Default.GetHashCode(value3);
            hash = -1521134295 * hash + EqualityComparer<T4>.Default.GetHashCode(value4);
            return hash;
        }
    }
}

namespace App.Ties
{
    /// <summary>
    /// Two-value holder read through GetFirst and GetSecond. Tie and Couple have the same members
    /// but are separate types, so a Tie never equals a Couple.
    /// </summary>
    internal sealed class Tie<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public Tie(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            Tie<T1, T2> other = obj as Tie<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace App.Couples
{
    /// <summary>
    /// Same members and equality as Tie; GetFirst and GetSecond return the two values.
    /// </summary>
    internal sealed class Couple<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public Couple(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            Couple<T1, T2> other = obj as Couple<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace App.Pairs
{
    /// <summary>
    /// This Pair exposes First and Second as properties, unlike the Pair types in other namespaces,
    /// which use the methods GetFirst and GetSecond.
    /// </summary>
    internal sealed class Pair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public Pair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 First => value1;

        public T2 Second => value2;

        public override bool Equals(object obj)
        {
            Pair<T1, T2> other = obj as Pair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace GroupPairJoin
{
    /// <summary>
    /// Two-value holder with three readers for each value: GetGroup, GetKey and JBJplSYAM8 return
    /// the first value, while GetItem, GetValue and FXEpy9CBgw return the second.
    /// </summary>
    internal sealed class ValuePair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public ValuePair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetGroup() => value1;

        public T2 GetItem() => value2;

        // ExportAgentProveConfirmVM.RowPairJoinHelpers reads the pair as key/value.
        public T1 GetKey() => value1;

        public T2 GetValue() => value2;

        public T1 JBJplSYAM8() => value1;

        public T2 FXEpy9CBgw() => value2;

        public override bool Equals(object obj)
        {
            ValuePair<T1, T2> other = obj as ValuePair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Holder read as GetDeclaration or eANqN7dipn for the first value and GetCommodities or
    /// Nukqq8Q4VZ for the second.
    /// </summary>
    internal sealed class DeclarationWithCommodities<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeclarationWithCommodities(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetDeclaration() => value1;

        public T2 GetCommodities() => value2;

        public T1 eANqN7dipn() => value1;

        public T2 Nukqq8Q4VZ() => value2;

        public override bool Equals(object obj)
        {
            DeclarationWithCommodities<T1, T2> other = obj as DeclarationWithCommodities<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read as GetDeclaration or DL7qfR3vvw for the first value and GetCommodity or
    /// CLsqU4S0MA for the second. It is a different type from DeclarationWithCommodities, so the
    /// two never compare equal.
    /// </summary>
    internal sealed class DeclarationCommodityPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeclarationCommodityPair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetDeclaration() => value1;

        public T2 GetCommodity() => value2;

        public T1 DL7qfR3vvw() => value1;

        public T2 CLsqU4S0MA() => value2;

        public override bool Equals(object obj)
        {
            DeclarationCommodityPair<T1, T2> other = obj as DeclarationCommodityPair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

    /// <summary>
    /// Holder read as GetDeclaration or lKXqZ0lvHC for the first value. For the second value it
    /// offers GetItems, GetIds and zTmq7wZR2i, all of which return the same field.
    /// </summary>
    internal sealed class CommodityGroupPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public CommodityGroupPair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetDeclaration() => value1;

        public T2 GetItems() => value2;

        public T2 GetIds() => value2;

        public T1 lKXqZ0lvHC() => value1;

        public T2 zTmq7wZR2i() => value2;

        public override bool Equals(object obj)
        {
            CommodityGroupPair<T1, T2> other = obj as CommodityGroupPair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace CommodityRecordJoin
{
    /// <summary>
    /// This Pair is read through GetFirst and GetSecond. It shares its name and members with the
    /// Pair types in CommodityExportJoin and DataRowNamespace, but none of them equals another.
    /// </summary>
    internal sealed class Pair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public Pair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            Pair<T1, T2> other = obj as Pair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace CommodityExportJoin
{
    /// <summary>
    /// Only the namespace separates this Pair from the other GetFirst/GetSecond Pair types. Code
    /// calling those two methods compiles against any of them, yet instances from different
    /// namespaces never compare equal.
    /// </summary>
    internal sealed class Pair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public Pair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public override bool Equals(object obj)
        {
            Pair<T1, T2> other = obj as Pair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace DateRanges
{
    /// <summary>
    /// Seven-value holder with getters for the first three values and for the sixth and seventh.
    /// The fourth and fifth have none but are still compared and hashed, so two keys that agree on
    /// every readable value can still be unequal.
    /// </summary>
    internal sealed class DateRangeKey<T1, T2, T3, T4, T5, T6, T7>
    {
        private readonly T1 value1;
        private readonly T2 value2;
        private readonly T3 value3;
        private readonly T4 value4;
        private readonly T5 value5;
        private readonly T6 value6;
        private readonly T7 value7;

        public DateRangeKey(T1 value1In, T2 value2In, T3 value3In, T4 value4In, T5 value5In, T6 value6In, T7 value7In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
            value3 = value3In;
            value4 = value4In;
            value5 = value5In;
            value6 = value6In;
            value7 = value7In;
        }

        /// <summary>
        /// GetKey returns the first value only; equality and hashing use all seven.
        /// </summary>
        public T1 GetKey() => value1;

        public T2 GetRegion() => value2;

        public T3 GetCategory() => value3;

        public T6 GetStatus() => value6;

        public T7 GetTag() => value7;

        public override bool Equals(object obj)
        {
            DateRangeKey<T1, T2, T3, T4, T5, T6, T7> other = obj as DateRangeKey<T1, T2, T3, T4, T5, T6, T7>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2)
                && EqualityComparer<T3>.Default.Equals(value3, other.value3)
                && EqualityComparer<T4>.Default.Equals(value4, other.value4)
                && EqualityComparer<T5>.Default.Equals(value5, other.value5)
                && EqualityComparer<T6>.Default.Equals(value6, other.value6)
                && EqualityComparer<T7>.Default.Equals(value7, other.value7);
        }

        /// <summary>
        /// Seven rounds of multiply-and-add, one per value in field order. The first value ends up
        /// multiplied by the factor six more times than the last.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            hash = -1521134295 * hash + EqualityComparer<T3>.Default.GetHashCode(value3);
            hash = -1521134295 * hash + EqualityComparer<T4>.Default.GetHashCode(value4);
            hash = -1521134295 * hash + EqualityComparer<T5>.Default.GetHashCode(value5);
            hash = -1521134295 * hash + EqualityComparer<T6>.Default.GetHashCode(value6);
            hash = -1521134295 * hash + EqualityComparer<T7>.Default.GetHashCode(value7);
            return hash;
        }
    }
}

namespace DateRangeFilters
{
    /// <summary>
    /// Seven-value holder. GetDeclaration, GetKey and E2Xpe7cbq9 return the first value;
    /// GetEffectiveCode and YFSpCAbOul the second; GetEffectiveName and N5Pp2qo6rK the third;
    /// GetAmount and cPepbQoShJ the sixth; and the tsflag property the seventh. The fourth and
    /// fifth are only compared and hashed.
    /// </summary>
    internal sealed class DateRangeFilter<T1, T2, T3, T4, T5, T6, T7>
    {
        private readonly T1 value1;
        private readonly T2 value2;
        private readonly T3 value3;
        private readonly T4 value4;
        private readonly T5 value5;
        private readonly T6 value6;
        private readonly T7 value7;

        public DateRangeFilter(T1 value1In, T2 value2In, T3 value3In, T4 value4In, T5 value5In, T6 value6In, T7 value7In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
            value3 = value3In;
            value4 = value4In;
            value5 = value5In;
            value6 = value6In;
            value7 = value7In;
        }

        public T1 GetDeclaration() => value1;

        public T1 GetKey() => value1;

        public T2 GetEffectiveCode() => value2;

        public T3 GetEffectiveName() => value3;

        public T6 GetAmount() => value6;

        public T7 tsflag => value7;

        public T1 E2Xpe7cbq9() => value1;

        public T2 YFSpCAbOul() => value2;

        public T3 N5Pp2qo6rK() => value3;

        public T6 cPepbQoShJ() => value6;

        /// <summary>
        /// For two filters that differ only in the seventh value, all six earlier comparisons run
        /// before the seventh returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            DateRangeFilter<T1, T2, T3, T4, T5, T6, T7> other = obj as DateRangeFilter<T1, T2, T3, T4, T5, T6, T7>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2)
                && EqualityComparer<T3>.Default.Equals(value3, other.value3)
                && EqualityComparer<T4>.Default.Equals(value4, other.value4)
                && EqualityComparer<T5>.Default.Equals(value5, other.value5)
                && EqualityComparer<T6>.Default.Equals(value6, other.value6)
                && EqualityComparer<T7>.Default.Equals(value7, other.value7);
        }

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            hash = -1521134295 * hash + EqualityComparer<T3>.Default.GetHashCode(value3);
            hash = -1521134295 * hash + EqualityComparer<T4>.Default.GetHashCode(value4);
            hash = -1521134295 * hash + EqualityComparer<T5>.Default.GetHashCode(value5);
            hash = -1521134295 * hash + EqualityComparer<T6>.Default.GetHashCode(value6);
            hash = -1521134295 * hash + EqualityComparer<T7>.Default.GetHashCode(value7);
            return hash;
        }
    }
}

namespace DeclarationItems
{
    /// <summary>
    /// Eight-value holder whose only reader is GetDeclaration, returning the first value. The other
    /// seven matter only to Equals and GetHashCode, so instances work as distinct keys but their
    /// other values cannot be read back.
    /// </summary>
    internal sealed class OctetRecord<T1, T2, T3, T4, T5, T6, T7, T8>
    {
        private readonly T1 value1;
        private readonly T2 value2;
        private readonly T3 value3;
        private readonly T4 value4;
        private readonly T5 value5;
        private readonly T6 value6;
        private readonly T7 value7;
        private readonly T8 value8;

        public OctetRecord(T1 value1In, T2 value2In, T3 value3In, T4 value4In, T5 value5In, T6 value6In, T7 value7In, T8 value8In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
            value3 = value3In;
            value4 = value4In;
            value5 = value5In;
            value6 = value6In;
            value7 = value7In;
            value8 = value8In;
        }

        public T1 GetDeclaration() => value1;

        /// <summary>
        /// Eight comparisons in field order joined by &amp;&amp;, so the first mismatch ends the
        /// check. A null argument or another type returns false before any comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            OctetRecord<T1, T2, T3, T4, T5, T6, T7, T8> other = obj as OctetRecord<T1, T2, T3, T4, T5, T6, T7, T8>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2)
                && EqualityComparer<T3>.Default.Equals(value3, other.value3)
                && EqualityComparer<T4>.Default.Equals(value4, other.value4)
                && EqualityComparer<T5>.Default.Equals(value5, other.value5)
                && EqualityComparer<T6>.Default.Equals(value6, other.value6)
                && EqualityComparer<T7>.Default.Equals(value7, other.value7)
                && EqualityComparer<T8>.Default.Equals(value8, other.value8);
        }

        /// <summary>
        /// Eight rounds of multiply-and-add multiply the seed by the factor eight times. A null in
        /// any position contributes 0 at that position.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            hash = -1521134295 * hash + EqualityComparer<T3>.Default.GetHashCode(value3);
            hash = -1521134295 * hash + EqualityComparer<T4>.Default.GetHashCode(value4);
            hash = -1521134295 * hash + EqualityComparer<T5>.Default.GetHashCode(value5);
            hash = -1521134295 * hash + EqualityComparer<T6>.Default.GetHashCode(value6);
            hash = -1521134295 * hash + EqualityComparer<T7>.Default.GetHashCode(value7);
            hash = -1521134295 * hash + EqualityComparer<T8>.Default.GetHashCode(value8);
            return hash;
        }
    }
}
