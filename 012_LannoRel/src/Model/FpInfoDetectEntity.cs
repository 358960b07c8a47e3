using System;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: FpInfoDetectEntity as the screens that use it read and fill it; only the members they use.
    /// </summary>
    public class FpInfoDetectEntity
    {
        /// <summary>
        /// 发票代码+发票号码
        /// </summary>
        public string zyfp_no { get; set; }
        /// <summary>buyer name / tax number (the download's check detail numbers them)</summary>
        public string gfname { get; set; }
        public string gfsbh { get; set; }
        /// <summary>the row number shown</summary>
        public string No { get; set; }

        public string no { get; set; }
    }
}
