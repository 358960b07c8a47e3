// Immutable value records the view models build in their LINQ joins (the compiler's anonymous
// types, which the decompiled code names as classes that stand nowhere). Shaped like the part's own
// CommodityTextPairsJoin.Triplet: values fixed by the constructor, one getter per value, equality
// and hashing over all values so Distinct, GroupBy and dictionary keys work on them.
using System.Collections.Generic;

namespace HlPairJoin
{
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

        public override bool Equals(object obj)
        {
            KeyValueTuple<T1, T2> other = obj as KeyValueTuple<T1, T2>;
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
