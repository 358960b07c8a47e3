namespace ElraDor.ResourceDic.Windows
{
    /// <summary>
    /// Edit mode of a window; both View and OnlyView mean display only.
    /// </summary>
    public enum WinModificationState
    {
        Modity = 0,
        Add = 1,
        View = 2,
        OnlyView = 3,
    }
}
