namespace ElraDor.WPFWindow
{
    /// <summary>
    /// The button sets a message box can show.
    /// </summary>
    public enum ETRIMP_MessageBoxButtons
    {
        OK = 0,
        OKCancel = 1,
        RetryCancel = 2,
        YesNo = 3,
    }
}
