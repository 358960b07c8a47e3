namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the hub's tabs its constructor selects first (ZZSFP the 增值税发票 tab, CKFP the 出口发票 tab);
    /// only the members the hub uses. Each reads as its tab's tag (WPF_Invoice's TabItem Tag, the names
    /// InvoiceViewModel.InvoiceTypeSelect compares), so the start opens the tab it names.
    /// </summary>
    public sealed class InvoiceTabType
    {
        public static readonly InvoiceTabType ZZSFP = new InvoiceTabType("增值税发票");

        public static readonly InvoiceTabType CKFP = new InvoiceTabType("出口发票");

        private readonly string tag;

        private InvoiceTabType(string tag)
        {
            this.tag = tag;
        }

        public override string ToString()
        {
            return tag;
        }
    }
}
