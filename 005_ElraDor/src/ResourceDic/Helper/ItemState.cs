namespace ElraDor.ResourceDic.Helper
{
    /// <summary>
    /// Values are powers of two, so states could be combined, though the type is not marked Flags.
    /// </summary>
    public enum ItemState
    {
        None = 1,
        SuccessItem = 2,
        SelectedItem = 4,
        WarningItem = 8,
        NomalItem = 16,
        DisabledItem = 32,
        ErrorItem = 64,
        OrdinaryState = 128,
        Waiting = 256,
        Error = 512,
        Complete = 1024,
        Checking = 2048,
    }
}
