namespace ElraDor.ViewModel
{
    /// <summary>
    /// Result or kind of a message shown to the user.
    /// </summary>
    public enum ShowState
    {
        OK = 0,
        Error = 1,
        None = 2,
        Information = 3,
        Question = 4,
        Warning = 5,
        True = 6,
        False = 7,
        NoneClick = 8,
        Normal = 9,
        已隐藏 = 10,
        Wait = 11,
        Yes = 12,
        No = 13,
        Failure = 14,
    }
}
