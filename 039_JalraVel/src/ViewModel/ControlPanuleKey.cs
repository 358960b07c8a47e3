namespace JalraVel.ViewModel
{
    /// <summary>
    /// Keys under which the screens register their callbacks with the WindowSwitcher.
    /// </summary>
    public static class ControlPanuleKey
    {
        public const string WindowOne = "WindowOne";
    }
}
