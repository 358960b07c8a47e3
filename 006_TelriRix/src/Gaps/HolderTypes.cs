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

namespace DataRowNamespace
{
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

        public override int GetHashCode()
        {
            int hash = 2057494055;
            hash = -1521134295 * hash + EqualityComparer<T1>.Default.GetHashCode(value1);
            hash = -1521134295 * hash + EqualityComparer<T2>.Default.GetHashCode(value2);
            return hash;
        }
    }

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

    internal sealed class DataRowGroupItem<T1, T2>
    {
        private readonly T1 value1;
        private readonly T2 value2;

        public DataRowGroupItem(T1 value1In, T2 value2In)
        {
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

    internal sealed class CodeKey<T>
    {
        private readonly T value1;

        public CodeKey(T value1In)
        {
            AppBootstrap.Bootstrap.Warmup();
            value1 = value1In;
        }

        public T GetOrderNo() => value1;

        public override bool Equals(object obj)
        {
            CodeKey<T> other = obj as CodeKey<T>;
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
