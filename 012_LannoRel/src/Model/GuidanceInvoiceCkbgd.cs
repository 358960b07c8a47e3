using System;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: one customs-declaration row of guidance invoicing (指导开票) as the
    /// guidance screens read it; only the columns they use.
    /// </summary>
    public class GuidanceInvoiceCkbgd
    {
        public string ckbgd_ID { get; set; }

        public string cmname { get; set; }

        public string ggxh { get; set; }

        public string cmunit { get; set; }

        public string fd_qnt { get; set; }

        public string yb_price { get; set; }

        public decimal rmb_amt { get; set; }

        public string sl { get; set; }

        public decimal se { get; set; }
    }
}
