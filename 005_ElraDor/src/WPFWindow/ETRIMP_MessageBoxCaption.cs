namespace ElraDor.WPFWindow
{
    /// <summary>
    /// Member names are used directly as the caption text.
    /// </summary>
    public enum ETRIMP_MessageBoxCaption
    {
        系统提示 = 0,
        输入错误 = 1,
        操作错误 = 2,
        系统信息 = 3,
        加签错误信息 = 4,
        温馨提示 = 5,
        警告提示 = 6,
    }
}
