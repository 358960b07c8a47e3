/*
 * An immutable holder for 24 values, each with its own generic type, that compares by value rather
 * than by reference. The constructor copies each argument into a readonly field, and the
 * getter-only properties hand those values back. ToString, Equals and GetHashCode all visit the
 * fields in the constructor's parameter order. Equals and GetHashCode use the same per-type
 * default comparers, so two instances built from equal arguments are equal and hash alike. That
 * lets them act as keys in dictionaries and hash sets, and be matched by LINQ's Distinct or
 * GroupBy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ETRIMP_IntegrationPlat
{
    /// <summary>
    /// Sealed, so the type test in Equals can only succeed for this exact closed generic type. A
    /// RecordD with different type arguments is a distinct type and never compares equal, even when
    /// its values print identically.
    /// </summary>
    internal sealed class RecordD<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10,
        T11, T12, T13, T14, T15, T16, T17, T18, T19, T20,
        T21, T22, T23>
    {
        /// <summary>
        /// Each backing field carries this attribute so debugger variable windows show only the
        /// public properties, not the same 24 values twice.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T0 _sz;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T1 _dpcode;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T2 _sb_ym;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T3 _sb_pc;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T4 _fpcode_ID;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T5 _fp_dm;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T6 _zyfp_no;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T7 _ghfns_no;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T8 _kpdate;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T9 _cmcode;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T10 _cmname;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T11 _cmunit;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T12 _sl;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T13 _note;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T14 _ywlxcode;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T15 _ywlx;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T16 _tsl;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T17 _qnt;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T18 _amt;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T19 _se;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T20 _ts_amt;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T21 _ldlp_no;
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T22 _qlgx;
        /// <summary>
        /// Last of the 24 fields. Adding, removing or reordering a field means changing the
        /// constructor, the properties, ToString, Equals and GetHashCode together. If only some of
        /// these change, equal records could hash differently or print misleadingly.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(
          System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T23 _yb_bz;

        /// <summary>
        /// Arguments are positional and land in the field of the same name, with no validation.
        /// Null is accepted for any reference-typed argument, and later comparison, hashing and
        /// printing all tolerate it.
        /// </summary>
        public RecordD(T0 sz, T1 dpcode, T2 sb_ym, T3 sb_pc,
            T4 fpcode_ID, T5 fp_dm, T6 zyfp_no, T7 ghfns_no, T8 kpdate, T9 cmcode,
            T10 cmname, T11 cmunit, T12 sl, T13 note, T14 ywlxcode, T15 ywlx,
            T16 tsl, T17 qnt, T18 amt, T19 se, T20 ts_amt, T21 ldlp_no,
            T22 qlgx, T23 yb_bz)
        {
            // Readonly fields can only be assigned here, so these assignments fix the record's
            // contents for the life of the object.
            this._sz = sz;
            this._dpcode = dpcode;
            this._sb_ym = sb_ym;
            this._sb_pc = sb_pc;
            this._fpcode_ID = fpcode_ID;
            this._fp_dm = fp_dm;
            this._zyfp_no = zyfp_no;
            this._ghfns_no = ghfns_no;
            this._kpdate = kpdate;
            this._cmcode = cmcode;
            this._cmname = cmname;
            this._cmunit = cmunit;
            this._sl = sl;
            this._note = note;
            this._ywlxcode = ywlxcode;
            this._ywlx = ywlx;
            this._tsl = tsl;
            this._qnt = qnt;
            this._amt = amt;
            this._se = se;
            this._ts_amt = ts_amt;
            this._ldlp_no = ldlp_no;
            this._qlgx = qlgx;
            this._yb_bz = yb_bz;
        }

        /// <summary>
        /// Getter-only properties with no setters keep the instance unchanged after construction.
        /// This keeps its hash code stable while it sits in a hash-based collection.
        /// </summary>
        public T0 sz { get { return this._sz; } }
        public T1 dpcode { get { return this._dpcode; } }
        public T2 sb_ym { get { return this._sb_ym; } }
        public T3 sb_pc { get { return this._sb_pc; } }
        public T4 fpcode_ID { get { return this._fpcode_ID; } }
        public T5 fp_dm { get { return this._fp_dm; } }
        public T6 zyfp_no { get { return this._zyfp_no; } }
        public T7 ghfns_no { get { return this._ghfns_no; } }
        public T8 kpdate { get { return this._kpdate; } }
        public T9 cmcode { get { return this._cmcode; } }
        public T10 cmname { get { return this._cmname; } }
        public T11 cmunit { get { return this._cmunit; } }
        public T12 sl { get { return this._sl; } }
        public T13 note { get { return this._note; } }
        public T14 ywlxcode { get { return this._ywlxcode; } }
        public T15 ywlx { get { return this._ywlx; } }
        public T16 tsl { get { return this._tsl; } }
        public T17 qnt { get { return this._qnt; } }
        public T18 amt { get { return this._amt; } }
        public T19 se { get { return this._se; } }
        public T20 ts_amt { get { return this._ts_amt; } }
        public T21 ldlp_no { get { return this._ldlp_no; } }
        public T22 qlgx { get { return this._qlgx; } }
        public T23 yb_bz { get { return this._yb_bz; } }

        /// <summary>
        /// Builds a text form of the record: the type name, then every field value in declaration
        /// order, separated by a comma and a space, inside parentheses.
        /// </summary>
        public override string ToString()
        {
            // Appending piece by piece into one buffer avoids building 24 intermediate strings
            // from repeated concatenation.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("RecordD");
            stringBuilder.Append("(");
            // With an unconstrained generic field, Append binds to its object overload, so value
            // types are boxed and formatted with their own ToString. A null appends nothing,
            // leaving an empty slot: fields 5, null and "x" would begin the output as "RecordD(5,
            // , x, ...".
            stringBuilder.Append(_sz);
            stringBuilder.Append(", ");
            stringBuilder.Append(_dpcode);
            stringBuilder.Append(", ");
            stringBuilder.Append(_sb_ym);
            stringBuilder.Append(", ");
            stringBuilder.Append(_sb_pc);
            stringBuilder.Append(", ");
            stringBuilder.Append(_fpcode_ID);
            stringBuilder.Append(", ");
            stringBuilder.Append(_fp_dm);
            stringBuilder.Append(", ");
            stringBuilder.Append(_zyfp_no);
            stringBuilder.Append(", ");
            stringBuilder.Append(_ghfns_no);
            stringBuilder.Append(", ");
            stringBuilder.Append(_kpdate);
            stringBuilder.Append(", ");
            stringBuilder.Append(_cmcode);
            stringBuilder.Append(", ");
            stringBuilder.Append(_cmname);
            stringBuilder.Append(", ");
            stringBuilder.Append(_cmunit);
            stringBuilder.Append(", ");
            stringBuilder.Append(_sl);
            stringBuilder.Append(", ");
            stringBuilder.Append(_note);
            stringBuilder.Append(", ");
            stringBuilder.Append(_ywlxcode);
            stringBuilder.Append(", ");
            stringBuilder.Append(_ywlx);
            stringBuilder.Append(", ");
            stringBuilder.Append(_tsl);
            stringBuilder.Append(", ");
            stringBuilder.Append(_qnt);
            stringBuilder.Append(", ");
            stringBuilder.Append(_amt);
            stringBuilder.Append(", ");
            stringBuilder.Append(_se);
            stringBuilder.Append(", ");
            stringBuilder.Append(_ts_amt);
            stringBuilder.Append(", ");
            stringBuilder.Append(_ldlp_no);
            stringBuilder.Append(", ");
            stringBuilder.Append(_qlgx);
            stringBuilder.Append(", ");
            stringBuilder.Append(_yb_bz);
            // The closing parenthesis comes after the last field with no trailing separator, so 24
            // values produce exactly 23 ", " separators.
            stringBuilder.Append(")");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Value equality across all 24 fields, needed so the record behaves correctly with
        /// hash-based collections and LINQ set operations.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The `as` cast yields null when obj is null or is any other type, including a RecordD
            // with different type arguments. That null makes the whole method return false.
            RecordD<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20,
                T21, T22, T23> objAsRecordD = obj as RecordD<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19, T20,
                T21, T22, T23>;
            // The && chain short-circuits, so the comparison stops at the first field that
            // differs. Each comparer treats two nulls as equal and null against non-null as
            // unequal. For a type implementing IEquatable, it uses that type's own Equals.
            return objAsRecordD != null &&
                EqualityComparer<T0>.Default.Equals(_sz, objAsRecordD._sz) &&
                EqualityComparer<T1>.Default.Equals(_dpcode, objAsRecordD._dpcode) &&
                EqualityComparer<T2>.Default.Equals(_sb_ym, objAsRecordD._sb_ym) &&
                EqualityComparer<T3>.Default.Equals(_sb_pc, objAsRecordD._sb_pc) &&
                EqualityComparer<T4>.Default.Equals(_fpcode_ID, objAsRecordD._fpcode_ID) &&
                EqualityComparer<T5>.Default.Equals(_fp_dm, objAsRecordD._fp_dm) &&
                EqualityComparer<T6>.Default.Equals(_zyfp_no, objAsRecordD._zyfp_no) &&
                EqualityComparer<T7>.Default.Equals(_ghfns_no, objAsRecordD._ghfns_no) &&
                EqualityComparer<T8>.Default.Equals(_kpdate, objAsRecordD._kpdate) &&
                EqualityComparer<T9>.Default.Equals(_cmcode, objAsRecordD._cmcode) &&
                EqualityComparer<T10>.Default.Equals(_cmname, objAsRecordD._cmname) &&
                EqualityComparer<T11>.Default.Equals(_cmunit, objAsRecordD._cmunit) &&
                EqualityComparer<T12>.Default.Equals(_sl, objAsRecordD._sl) &&
                EqualityComparer<T13>.Default.Equals(_note, objAsRecordD._note) &&
                EqualityComparer<T14>.Default.Equals(_ywlxcode, objAsRecordD._ywlxcode) &&
                EqualityComparer<T15>.Default.Equals(_ywlx, objAsRecordD._ywlx) &&
                EqualityComparer<T16>.Default.Equals(_tsl, objAsRecordD._tsl) &&
                EqualityComparer<T17>.Default.Equals(_qnt, objAsRecordD._qnt) &&
                EqualityComparer<T18>.Default.Equals(_amt, objAsRecordD._amt) &&
                EqualityComparer<T19>.Default.Equals(_se, objAsRecordD._se) &&
                EqualityComparer<T20>.Default.Equals(_ts_amt, objAsRecordD._ts_amt) &&
                EqualityComparer<T21>.Default.Equals(_ldlp_no, objAsRecordD._ldlp_no) &&
                EqualityComparer<T22>.Default.Equals(_qlgx, objAsRecordD._qlgx) &&
                EqualityComparer<T23>.Default.Equals(_yb_bz, objAsRecordD._yb_bz);
        }

        /// <summary>
        /// Folds the hash of every field into one int, using the same default comparers as Equals.
        /// Records that Equals treats as equal therefore always produce the same hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Fixed seed; together with the fixed multiplier below, it makes the result depend on
            // both the field values and their positions.
            int hashCode = 951240762;
            // Each step multiplies the running value and then adds the next field's hash. For two
            // fields a and b the result is (seed·m + h(a))·m + h(b). Because of this, swapping the
            // values of two fields of the same type usually changes the hash. The default comparer
            // gives 0 for a null field. In the default unchecked context, the multiplication wraps
            // on overflow instead of throwing.
            hashCode = hashCode * -1521134295 + EqualityComparer<T0>.Default.GetHashCode(_sz);
            hashCode = hashCode * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(_dpcode);
            hashCode = hashCode * -1521134295 + EqualityComparer<T2>.Default.GetHashCode(_sb_ym);
            hashCode = hashCode * -1521134295 + EqualityComparer<T3>.Default.GetHashCode(_sb_pc);
            hashCode = hashCode * -1521134295 + EqualityComparer<T4>.Default.GetHashCode(_fpcode_ID);
            hashCode = hashCode * -1521134295 + EqualityComparer<T5>.Default.GetHashCode(_fp_dm);
            hashCode = hashCode * -1521134295 + EqualityComparer<T6>.Default.GetHashCode(_zyfp_no);
            hashCode = hashCode * -1521134295 + EqualityComparer<T7>.Default.GetHashCode(_ghfns_no);
            hashCode = hashCode * -1521134295 + EqualityComparer<T8>.Default.GetHashCode(_kpdate);
            hashCode = hashCode * -1521134295 + EqualityComparer<T9>.Default.GetHashCode(_cmcode);
            hashCode = hashCode * -1521134295 + EqualityComparer<T10>.Default.GetHashCode(_cmname);
            hashCode = hashCode * -1521134295 + EqualityComparer<T11>.Default.GetHashCode(_cmunit);
            hashCode = hashCode * -1521134295 + EqualityComparer<T12>.Default.GetHashCode(_sl);
            hashCode = hashCode * -1521134295 + EqualityComparer<T13>.Default.GetHashCode(_note);
            hashCode = hashCode * -1521134295 + EqualityComparer<T14>.Default.GetHashCode(_ywlxcode);
            hashCode = hashCode * -1521134295 + EqualityComparer<T15>.Default.GetHashCode(_ywlx);
            hashCode = hashCode * -1521134295 + EqualityComparer<T16>.Default.GetHashCode(_tsl);
            hashCode = hashCode * -1521134295 + EqualityComparer<T17>.Default.GetHashCode(_qnt);
            hashCode = hashCode * -1521134295 + EqualityComparer<T18>.Default.GetHashCode(_amt);
            hashCode = hashCode * -1521134295 + EqualityComparer<T19>.Default.GetHashCode(_se);
            hashCode = hashCode * -1521134295 + EqualityComparer<T20>.Default.GetHashCode(_ts_amt);
            hashCode = hashCode * -1521134295 + EqualityComparer<T21>.Default.GetHashCode(_ldlp_no);
            hashCode = hashCode * -1521134295 + EqualityComparer<T22>.Default.GetHashCode(_qlgx);
            hashCode = hashCode * -1521134295 + EqualityComparer<T23>.Default.GetHashCode(_yb_bz);
            // Hash equality alone does not prove two records are equal: different records can
            // collide. Hash-based collections therefore still call Equals to confirm a match.
            return hashCode;
        }
    }
}
