using System;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: SdDownloadResultItem as the screens that use it read and fill it; only the members they use.
    /// </summary>
    public class SdDownloadResultItem
    {
        /// <summary>
        /// 下载结果的一行：序号、失败项、重复项
        /// </summary>
        public string SdDownRecNo { get; set; }

        public string SdFailItem { get; set; }

        public string SdRepeatItem { get; set; }

        /// <summary>the download info screen's result row: number, failed invoice, repeated invoice</summary>
        public string DetailsNumber { get; set; }

        public string DetailsInvoice { get; set; }

        public string RepeatInvoice { get; set; }
    }
}
