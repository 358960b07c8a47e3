// The web helpers ImportDownloadVM reaches through "using static DdiHelper.HttpHelper/Protocal/Urls"
// (the import-declaration web pages). The library is absent from the repository; these hold only
// the members the callers use.
namespace DdiHelper
{
    internal static class HttpHelper
    {
    }

    internal static class Protocal
    {
    }

    internal static class Urls
    {
    }
}
