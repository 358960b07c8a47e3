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

        /// <summary>the download info screen's log line: its text, time text, files and result</summary>
        public string Message { get; set; }

        public string Info { get; set; }

        public string SdTime { get; set; }

        public string Files { get; set; }

        public string Result { get; set; }

        public string ErrorTime { get; set; }

        public string SelectionStatus { get; set; }
    }
}
