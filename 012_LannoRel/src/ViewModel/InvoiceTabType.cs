namespace LannoRel.ViewModel
{
    /// <summary>
    /// Written for the build: the hub's tab names its constructor selects first (增值税发票 tab
    /// ZZSFP, 出口发票 tab CKFP); only the members the hub uses.
    /// </summary>
    public enum InvoiceTabType
    {
        ZZSFP,
        CKFP
    }
}
