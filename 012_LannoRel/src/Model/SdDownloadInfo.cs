using System;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: SdDownloadInfo as the screens that use it read and fill it; only the members they use.
    /// </summary>
    public class SdDownloadInfo
    {
        /// <summary>
        /// 一行下载进度：说明和状态
        /// </summary>
        public string SdDownInfo { get; set; }

        public string SdDownStatus { get; set; }
    }
}
