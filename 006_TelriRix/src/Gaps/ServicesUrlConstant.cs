namespace TelriRix
{
    /// <summary>
    /// Names of the platform methods the Xtai upload calls through
    /// PlatformProcessing.XtaiInstantMessaging. The value is the constant's own name: no other
    /// value shows in the code.
    /// </summary>
    internal static class ServicesUrlConstant
    {
        internal const string XtaiSenderMessage = "XtaiSenderMessage";
    }
}
