// Written for the build: the generic row holders (stand-ins for the anonymous types of the LINQ
// queries) that the PlatformProcessing.ConversionLogic/.ObfuscatorResidue pieces construct and read. Members are the ones
// those pieces use; holders whose fields are never read name them dt1, dt2, ...

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// bc keeps two values in the public fields c and cc, set by the constructor in argument order
    /// and writable afterwards. Like every holder here, it overrides neither Equals nor
    /// GetHashCode, so two holders with equal values count as different in a Dictionary or
    /// Distinct.
    /// </summary>
    internal class bc<T1, T2>
    {
        public T1 c;
        public T2 cc;
        public bc(T1 c, T2 cc) { this.c = c; this.cc = cc; }
    }

    /// <summary>
    /// bd holds a single value in dt1; bh below has the same shape but is a distinct type, so an
    /// instance of one cannot be assigned to the other.
    /// </summary>
    internal class bd<T1>
    {
        public T1 dt1;
        public bd(T1 dt1) { this.dt1 = dt1; }
    }

    /// <summary>
    /// be holds two values in t1 and t2, in constructor argument order.
    /// </summary>
    internal class be<T1, T2>
    {
        public T1 t1;
        public T2 t2;
        public be(T1 t1, T2 t2) { this.t1 = t1; this.t2 = t2; }
    }

    /// <summary>
    /// bf, bj, bk and bs each hold three values in dt1 to dt3 with the same constructor pattern,
    /// yet remain separate types that do not convert into one another.
    /// </summary>
    internal class bf<T1, T2, T3>
    {
        public T1 dt1;
        public T2 dt2;
        public T3 dt3;
        public bf(T1 dt1, T2 dt2, T3 dt3) { this.dt1 = dt1; this.dt2 = dt2; this.dt3 = dt3; }
    }

    /// <summary>
    /// bg and bi both hold two values in dt1 and dt2, assigned in argument order.
    /// </summary>
    internal class bg<T1, T2>
    {
        public T1 dt1;
        public T2 dt2;
        public bg(T1 dt1, T2 dt2) { this.dt1 = dt1; this.dt2 = dt2; }
    }

    internal class bh<T1>
    {
        public T1 dt1;
        public bh(T1 dt1) { this.dt1 = dt1; }
    }

    internal class bi<T1, T2>
    {
        public T1 dt1;
        public T2 dt2;
        public bi(T1 dt1, T2 dt2) { this.dt1 = dt1; this.dt2 = dt2; }
    }

    internal class bj<T1, T2, T3>
    {
        public T1 dt1;
        public T2 dt2;
        public T3 dt3;
        public bj(T1 dt1, T2 dt2, T3 dt3) { this.dt1 = dt1; this.dt2 = dt2; this.dt3 = dt3; }
    }

    internal class bk<T1, T2, T3>
    {
        public T1 dt1;
        public T2 dt2;
        public T3 dt3;
        public bk(T1 dt1, T2 dt2, T3 dt3) { this.dt1 = dt1; this.dt2 = dt2; this.dt3 = dt3; }
    }

    /// <summary>
    /// bl names its fields t3 and t4; the first constructor argument goes to t3.
    /// </summary>
    internal class bl<T1, T2>
    {
        public T1 t3;
        public T2 t4;
        public bl(T1 t3, T2 t4) { this.t3 = t3; this.t4 = t4; }
    }

    /// <summary>
    /// bp and bt each hold five values in dt1 to dt5, assigned in argument order.
    /// </summary>
    internal class bp<T1, T2, T3, T4, T5>
    {
        public T1 dt1;
        public T2 dt2;
        public T3 dt3;
        public T4 dt4;
        public T5 dt5;
        public bp(T1 dt1, T2 dt2, T3 dt3, T4 dt4, T5 dt5) { this.dt1 = dt1; this.dt2 = dt2; this.dt3 = dt3; this.dt4 = dt4; this.dt5 = dt5; }
    }

    internal class bs<T1, T2, T3>
    {
        public T1 dt1;
        public T2 dt2;
        public T3 dt3;
        public bs(T1 dt1, T2 dt2, T3 dt3) { this.dt1 = dt1; this.dt2 = dt2; this.dt3 = dt3; }
    }

    internal class bt<T1, T2, T3, T4, T5>
    {
        public T1 dt1;
        public T2 dt2;
        public T3 dt3;
        public T4 dt4;
        public T5 dt5;
        public bt(T1 dt1, T2 dt2, T3 dt3, T4 dt4, T5 dt5) { this.dt1 = dt1; this.dt2 = dt2; this.dt3 = dt3; this.dt4 = dt4; this.dt5 = dt5; }
    }
}
