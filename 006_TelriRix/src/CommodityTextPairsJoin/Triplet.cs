/*
 * Holds three values of any types as an immutable triple with value-based equality and hashing.
 * The constructor calls AppBootstrap.Bootstrap.Warmup before storing the values. The fields never
 * change afterwards, so the hash stays stable while an instance sits in a hash-based collection.
 * Equals and GetHashCode use the same default comparers, so equal triples hash alike.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using DDIT.OnlineDeclare;

namespace CommodityTextPairsJoin
{
    internal sealed class Triplet<T1, T2, T3>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly T1 first;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly T2 second;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly T3 third;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerHidden]
        public Triplet(T1 firstValue, T2 secondValue, T3 thirdValue)
        {
            // Runs on every construction, before any field is set.
            AppBootstrap.Bootstrap.Warmup();
            first = firstValue;
            second = secondValue;
            third = thirdValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public T1 GetFirst() => first;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public T2 GetSecond() => second;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public T3 GetThird() => third;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerHidden]
        public override string ToString()
        {
            StringBuilder builder;
            builder = new StringBuilder();
            // The three values sit between four text pieces fetched from DecryptPayloadText by
            // fixed id, in field order; a null value appends nothing between its separators.
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(60096));
            builder.Append(first);
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(63928));
            builder.Append(second);
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(63960));
            builder.Append(third);
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(59902));
            return builder.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerHidden]
        public override bool Equals(object e)
        {
            Triplet<T1, T2, T3> o;
            // Null, other types and Triplets with different type arguments all fail the cast and
            // compare unequal.
            o = e as Triplet<T1, T2, T3>;
            if (o == null)
                return false;
            return
                (EqualityComparer<T1>.Default.Equals(first, o.first)) &&
                (EqualityComparer<T2>.Default.Equals(second, o.second)) &&
                (EqualityComparer<T3>.Default.Equals(third, o.third));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerHidden]
        public override int GetHashCode()
        {
            int e;
            const int HashSeed = 2057494055;
            e = HashSeed;
            // The running total is multiplied before each add, so field order matters. The default
            // comparer gives 0 for a null field.
            e = -1521134295 * e + EqualityComparer<T1>.Default.GetHashCode(first);
            e = -1521134295 * e + EqualityComparer<T2>.Default.GetHashCode(second);
            e = -1521134295 * e + EqualityComparer<T3>.Default.GetHashCode(third);
            return e;
        }
    }
}
