// Join holders of the agent-proof confirmation (ExportAgentProveConfirmVM), the shape of the part's
// other holder types (Gaps/HolderTypes.cs): generated tuple types absent from the repository,
// written with the getters the callers read them through.
using System.Collections.Generic;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Immutable two-value holder. The constructor fixes both values in readonly fields, bF2qKas4np
    /// returns the first value and OZiqj9s5Rv the second. Equals and GetHashCode both cover the two
    /// values, so instances holding equal values act as one key in a Dictionary, a HashSet,
    /// Distinct or GroupBy.
    /// </summary>
    internal sealed class CodeJoinPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public CodeJoinPair(T1 value1In, T2 value2In)
        {
            // Warmup runs on every construction, before either field is set. Projecting a thousand
            // rows into this holder calls it a thousand times, and if it throws, no instance is
            // created.
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 bF2qKas4np() => value1;

        public T2 OZiqj9s5Rv() => value2;

        public override bool Equals(object obj)
        {
            // The as cast yields null both for a null argument and for any other type, including
            // another closed form such as CodeJoinPair<object, T2>. Those cases return false
            // instead of throwing.
            CodeJoinPair<T1, T2> other = obj as CodeJoinPair<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2);
        }

        public override int GetHashCode()
        {
            // Each value is folded in as hash = factor * hash + valueHash, starting from a fixed
            // seed. With value hashes 1 and 2, swapping them changes the result by the factor
            // minus one, so order counts. A null value contributes 0 through
            // EqualityComparer.Default, and the products wrap around the int range in the default
            // unchecked context.
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }
}

namespace TagPairs
{
    /// <summary>
    /// Same behaviour as CodeJoinPair under other getter names: oPfpTIjRKE returns the first value
    /// and junpR8GeAi the second. A TagPair never equals a CodeJoinPair holding the same values,
    /// because Equals only accepts its own type.
    /// </summary>
    internal sealed class TagPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public TagPair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 oPfpTIjRKE() => value1;

        public T2 junpR8GeAi() => value2;

        public override bool Equals(object obj)
        {
            TagPair<T1, T2> other = obj as TagPair<T1, T2>;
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

namespace CommodityRows
{
    /// <summary>
    /// Six-value holder with a getter for the first value only. The other five are read only by
    /// Equals and GetHashCode, so two rows that share a first value but differ anywhere else are
    /// still separate keys in a set or a grouping.
    /// </summary>
    internal sealed class CommodityRow<T1, T2, T3, T4, T5, T6>
    {
        private readonly T1 value1;
        private readonly T2 value2;
        private readonly T3 value3;
        private readonly T4 value4;
        private readonly T5 value5;
        private readonly T6 value6;

        public CommodityRow(T1 value1In, T2 value2In, T3 value3In, T4 value4In, T5 value5In, T6 value6In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
            value3 = value3In;
            value4 = value4In;
            value5 = value5In;
            value6 = value6In;
        }

        public T1 qwspk4Ukg0() => value1;

        /// <summary>
        /// The six comparisons run in field order, and &amp;&amp; stops at the first mismatch. Rows
        /// that already differ in the first value never reach the other five comparers.
        /// </summary>
        public override bool Equals(object obj)
        {
            CommodityRow<T1, T2, T3, T4, T5, T6> other = obj as CommodityRow<T1, T2, T3, T4, T5, T6>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2)
                && EqualityComparer<T3>.Default.Equals(value3, other.value3)
                && EqualityComparer<T4>.Default.Equals(value4, other.value4)
                && EqualityComparer<T5>.Default.Equals(value5, other.value5)
                && EqualityComparer<T6>.Default.Equals(value6, other.value6);
        }

        /// <summary>
        /// Each of the six rounds multiplies everything folded so far by the factor once more. The
        /// same six value hashes in another order therefore give a different result.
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
            return hash;
        }
    }
}

namespace TupleTypes
{
    /// <summary>
    /// GetKey and GetValue return the first and second value. There is no == overload, so ==
    /// between two instances compares references; only Equals and GetHashCode compare the held
    /// values.
    /// </summary>
    internal sealed class CodeIdPair<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public CodeIdPair(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetKey() => value1;

        public T2 GetValue() => value2;

        public override bool Equals(object obj)
        {
            CodeIdPair<T1, T2> other = obj as CodeIdPair<T1, T2>;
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

namespace IdCodePairs
{
    /// <summary>
    /// Behaves exactly like CodeIdPair but is a separate type. A DeclarationCommodityRecord and a
    /// CodeIdPair holding the same two values are not equal to each other.
    /// </summary>
    internal sealed class DeclarationCommodityRecord<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeclarationCommodityRecord(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetKey() => value1;

        public T2 GetValue() => value2;

        public override bool Equals(object obj)
        {
            DeclarationCommodityRecord<T1, T2> other = obj as DeclarationCommodityRecord<T1, T2>;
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

namespace CodeEntries
{
    /// <summary>
    /// Four-value holder with one Get method per position. GetThird and the tdcode property both
    /// return the third value, so either name reads the same field.
    /// </summary>
    internal sealed class CodeEntry<T1, T2, T3, T4>
    {
        private readonly T1 value1;
        private readonly T2 value2;
        private readonly T3 value3;
        private readonly T4 value4;

        public CodeEntry(T1 value1In, T2 value2In, T3 value3In, T4 value4In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
            value3 = value3In;
            value4 = value4In;
        }

        public T1 GetFirst() => value1;

        public T2 GetSecond() => value2;

        public T3 GetThird() => value3;

        // ExportAgentProveConfirmVM.RowPairJoinHelpers: the entry is (kjdl_ID, ycj_no, tdcode, tdname).
        public T3 tdcode => value3;

        public T4 GetFourth() => value4;

        public override bool Equals(object obj)
        {
            CodeEntry<T1, T2, T3, T4> other = obj as CodeEntry<T1, T2, T3, T4>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(value1, other.value1)
                && EqualityComparer<T2>.Default.Equals(value2, other.value2)
                && EqualityComparer<T3>.Default.Equals(value3, other.value3)
                && EqualityComparer<T4>.Default.Equals(value4, other.value4);
        }

        /// <summary>
        /// The seed is multiplied four times before the last value is added. A null value adds 0 at
        /// its position but the earlier values still shift, so (null, x, y, z) and (x, null, y, z)
        /// generally hash apart.
        /// </summary>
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

namespace TradeModePairs
{
    /// <summary>
    /// Key/value holder read through GetKey and GetValue. The hash is recomputed from the values on
    /// every call. If a held value is a mutable object whose own hash changes after this holder
    /// went into a hash-based collection, the holder will no longer be found there.
    /// </summary>
    internal sealed class DeclarationCommodityTradeJoin<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DeclarationCommodityTradeJoin(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetKey() => value1;

        public T2 GetValue() => value2;

        public override bool Equals(object obj)
        {
            DeclarationCommodityTradeJoin<T1, T2> other = obj as DeclarationCommodityTradeJoin<T1, T2>;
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

namespace Pairs
{
    /// <summary>
    /// A sealed class despite its name, so a variable of this type can be null. GetKey and GetValue
    /// return the two values, and equality compares both.
    /// </summary>
    internal sealed class KeyValuePair2<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public KeyValuePair2(T1 value1In, T2 value2In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
            value2 = value2In;
        }

        public T1 GetKey() => value1;

        public T2 GetValue() => value2;

        public override bool Equals(object obj)
        {
            KeyValuePair2<T1, T2> other = obj as KeyValuePair2<T1, T2>;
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
