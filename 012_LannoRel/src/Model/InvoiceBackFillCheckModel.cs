using System;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: InvoiceBackFillCheckModel as the screens that use it read and fill it; only the members they use.
    /// </summary>
    public class InvoiceBackFillCheckModel
    {
        /// <summary>
        /// 一张回填发票的检查结果
        /// </summary>
        public string FileName { get; set; }

        public string Jg { get; set; }

        public string Msg { get; set; }

        public string Lsh { get; set; }

        public string Fp_dm { get; set; }

        public string Fp_no { get; set; }

        public string Kprq { get; set; }

        public string Fp_mw { get; set; }

        public string Jym { get; set; }
    }
}
