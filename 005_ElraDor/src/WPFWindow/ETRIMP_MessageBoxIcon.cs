namespace ElraDor.WPFWindow
{
    /// <summary>
    /// The icon shown in a message box.
    /// </summary>
    public enum ETRIMP_MessageBoxIcon
    {
        Error = 0,
        Information = 1,
        OK = 2,
        Question = 3,
        Warning = 4,
    }
}
