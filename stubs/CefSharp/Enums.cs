// Stand-in for CefSharp (the Chromium browser engine, not served here and not rebuilt): the enums
// of the handler interfaces and settings.
namespace CefSharp
{
    public enum WindowOpenDisposition
    {
        Unknown,
        CurrentTab,
        SingletonTab,
        NewForegroundTab,
        NewBackgroundTab,
        NewPopup,
        NewWindow,
        SaveToDisk,
        OffTheRecord,
        IgnoreAction
    }

    public enum CefReturnValue
    {
        Cancel = 0,
        Continue,
        ContinueAsync
    }

    public enum UrlRequestStatus
    {
        Unknown = 0,
        Success,
        IoPending,
        Canceled,
        Failed
    }

    public enum CefTerminationStatus
    {
        AbnormalTermination,
        ProcessWasKilled,
        ProcessCrashed
    }

    /// <summary>
    /// Only a few of Chromium's network error codes are declared here; CefSharp's enum has many
    /// more.
    /// </summary>
    public enum CefErrorCode
    {
        None = 0,
        Failed = -2,
        Aborted = -3,
        CertCommonNameInvalid = -200,
        CertDateInvalid = -201,
        CertAuthorityInvalid = -202,
        CertRevoked = -206,
        CertInvalid = -207
    }

    public enum FilterStatus
    {
        NeedMoreData,
        Done,
        Error
    }

    public enum LogSeverity
    {
        Default = 0,
        Verbose,
        Info,
        Warning,
        Error,
        Disable = 99
    }
}
