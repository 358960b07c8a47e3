using System;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: SdDownloadInfo as the screens that use it read and fill it; only the members they use.
    /// </summary>
    public class SdDownloadInfo
    {
    }
}
