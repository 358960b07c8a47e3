// Written for the build: the decompiled generic row keys of the pre-export data check (DataCheckViewModel.6 SelectorTitle
// builds KeyValue<...> from a declaration-invoice row; DataCheckViewModel.11 DataCheckResult reads kn<...> by name).
namespace LannoRel.Model
{
    /// <summary>A declaration-invoice row's commodity key (value equality, so rows can be grouped by it).</summary>
    public sealed class KeyValue<T1, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        public KeyValue(T1 ckbgd_ID, T2 bgd_no, T3 spxh, T4 spbm, T5 cmcode, T6 cmname, T7 cmunit, T8 ggxh, T9 qyspbm)
        {
            this.ckbgd_ID = ckbgd_ID;
            this.bgd_no = bgd_no;
            this.spxh = spxh;
            this.spbm = spbm;
            this.cmcode = cmcode;
            this.cmname = cmname;
            this.cmunit = cmunit;
            this.ggxh = ggxh;
            this.qyspbm = qyspbm;
        }

        public T1 ckbgd_ID { get; private set; }
        public T2 bgd_no { get; private set; }
        public T3 spxh { get; private set; }
        public T4 spbm { get; private set; }
        public T5 cmcode { get; private set; }
        public T6 cmname { get; private set; }
        public T7 cmunit { get; private set; }
        public T8 ggxh { get; private set; }
        public T9 qyspbm { get; private set; }

        public override bool Equals(object obj)
        {
            var o = obj as KeyValue<T1, T2, T3, T4, T5, T6, T7, T8, T9>;
            return o != null && Equals(o.ckbgd_ID, ckbgd_ID) && Equals(o.bgd_no, bgd_no) && Equals(o.spxh, spxh) && Equals(o.spbm, spbm)
                && Equals(o.cmcode, cmcode) && Equals(o.cmname, cmname) && Equals(o.cmunit, cmunit) && Equals(o.ggxh, ggxh) && Equals(o.qyspbm, qyspbm);
        }

        public override int GetHashCode()
        {
            return string.Concat(ckbgd_ID, "|", bgd_no, "|", spxh, "|", spbm, "|", cmcode, "|", cmname, "|", cmunit, "|", ggxh, "|", qyspbm).GetHashCode();
        }
    }

    /// <summary>The same commodity key as the check result reads it.</summary>
    public sealed class kn<T1, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        public T1 ckbgd_ID { get; set; }
        public T2 bgd_no { get; set; }
        public T3 spxh { get; set; }
        public T4 spbm { get; set; }
        public T5 cmcode { get; set; }
        public T6 cmname { get; set; }
        public T7 cmunit { get; set; }
        public T8 ggxh { get; set; }
        public T9 qyspbm { get; set; }
    }
}
