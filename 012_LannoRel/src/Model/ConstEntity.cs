namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: the names GuindanceInvoiceCkbgdFpZzModel raises its change
    /// notifications under (each the name of the property whose setter raises it, so bindings hear
    /// it) and the key column of its linked invoice records.
    /// </summary>
    internal static class ConstEntity
    {
        public const string GuidanceZzInvoiceList = "GuidanceZzInvoiceList";
        public const string BgdNoShow = "BgdNoShow";
        public const string ExporterNameAddress = "ExporterNameAddress";
        public const string ToNameAddress = "ToNameAddress";
        public const string BankBranch = "BankBranch";
        public const string TRAF_NAME = "TrafName";
        public const string INVOICE = "Invoice";
        public const string KPRQ_TEXT = "KprqText";
        public const string JNHYDNAME = "Jnhydname";
        public const string MDD = "Mdd";
        public const string HT_NO = "HtNo";
        public const string YCD = "Ycd";
        public const string XYZ_NO = "Xyz_no";
        public const string CKBGD_CJFS_TEXT = "CjfsText";
        public const string TOTAL_AMT = "TotalAmt";
        public const string DYCS = "Dycs";
        public const string Selected = "Selected";

        /// <summary>
        /// columns of ckbgd_fpzz
        /// </summary>
        public static class CKBGD_FPZZ
        {
            public const string BGD_NO = "bgd_no";
        }
    }
}
