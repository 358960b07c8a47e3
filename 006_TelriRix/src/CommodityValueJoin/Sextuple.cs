/*
 * Holds six values of any types as an immutable group with value-based equality and hashing. The
 * second, third and fourth values are read through the properties id, cmname and cmunit, while the
 * first, fifth and sixth use Get methods. The constructor calls AppBootstrap.Bootstrap.Warmup
 * before any field is set. Because the fields never change afterwards, the hash stays stable while
 * an instance sits in a hash-based collection. Equals and GetHashCode cover the same six fields
 * with the same default comparers, so equal instances hash alike.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using DDIT.OnlineDeclare;

namespace CommodityValueJoin
{
    internal sealed class Sextuple<T1, T2, T3, T4, T5, T6>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly T1 first;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly T2 idValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly T3 nameValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly T4 unitValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly T5 fifth;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly T6 sixth;

        /// <summary>
        /// Arguments map by position, so id, cmname and cmunit fill the second to fourth slots.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerHidden]
        public Sextuple(T1 firstValue, T2 id, T3 cmname, T4 cmunit, T5 fifthValue, T6 sixthValue)
        {
            // Called on every construction, ahead of the assignments; if it throws, no instance is
            // created.
            AppBootstrap.Bootstrap.Warmup();
            first = firstValue;
            idValue = id;
            nameValue = cmname;
            unitValue = cmunit;
            fifth = fifthValue;
            sixth = sixthValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public T1 GetFirst() => first;

        /// <summary>
        /// There is no setter, so this always returns the value passed to the constructor.
        /// </summary>
        public T2 id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return idValue; }
        }

        public T3 cmname
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return nameValue; }
        }

        public T4 cmunit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return unitValue; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public T5 GetFifth() => fifth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public T6 GetSixth() => sixth;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerHidden]
        public override string ToString()
        {
            StringBuilder builder;
            builder = new StringBuilder();
            // The six values are interleaved with seven text pieces from DecryptPayloadText, taken
            // by fixed id. The first and last ids are the same ones Triplet uses, so both types
            // share their opening and closing text. A null value adds nothing between its
            // separators.
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(60096));
            builder.Append(first);
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(63226));
            builder.Append(idValue);
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(60858));
            builder.Append(nameValue);
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(60884));
            builder.Append(unitValue);
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(63992));
            builder.Append(fifth);
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(60358));
            builder.Append(sixth);
            builder.Append(Resources2.CryptoHelper.DecryptPayloadText(59902));
            return builder.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerHidden]
        public override bool Equals(object e)
        {
            Sextuple<T1, T2, T3, T4, T5, T6> o;
            // Null or a Sextuple with other type arguments fails the cast and returns false.
            o = e as Sextuple<T1, T2, T3, T4, T5, T6>;
            if (o == null)
                return false;
            // Fields are compared in declaration order, and evaluation stops at the first
            // mismatch. The default comparers treat two nulls as equal.
            return
                (EqualityComparer<T1>.Default.Equals(first, o.first)) &&
                (EqualityComparer<T2>.Default.Equals(idValue, o.idValue)) &&
                (EqualityComparer<T3>.Default.Equals(nameValue, o.nameValue)) &&
                (EqualityComparer<T4>.Default.Equals(unitValue, o.unitValue)) &&
                (EqualityComparer<T5>.Default.Equals(fifth, o.fifth)) &&
                (EqualityComparer<T6>.Default.Equals(sixth, o.sixth));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerHidden]
        public override int GetHashCode()
        {
            int e;
            const int HashSeed = -132107524;
            e = HashSeed;
            // Each step multiplies the previous total and adds one field's hash from the default
            // comparer, which gives 0 for null. Because of the repeated multiply, two instances
            // holding the same values in different slots usually hash differently.
            e = -1521134295 * e + EqualityComparer<T1>.Default.GetHashCode(first);
            e = -1521134295 * e + EqualityComparer<T2>.Default.GetHashCode(idValue);
            e = -1521134295 * e + EqualityComparer<T3>.Default.GetHashCode(nameValue);
            e = -1521134295 * e + EqualityComparer<T4>.Default.GetHashCode(unitValue);
            e = -1521134295 * e + EqualityComparer<T5>.Default.GetHashCode(fifth);
            e = -1521134295 * e + EqualityComparer<T6>.Default.GetHashCode(sixth);
            return e;
        }
    }
}
