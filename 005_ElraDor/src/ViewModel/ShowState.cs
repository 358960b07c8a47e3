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
        StopAsync = 12,
        STATE_SUCCESS = 13,
        Declaration = 14,
        ByTimeStayOpen = 15,
        Shutdown = 16,
        Yes = 17,
        No = 18,
        Failure = 19,
    }
}
