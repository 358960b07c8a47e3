using System;

namespace LannoRel.Model
{
    /// <summary>
    /// Written for the build: FpExistCheckEntity as the screens that use it read and fill it; only the members they use.
    /// </summary>
    public class FpExistCheckEntity
    {
        /// <summary>
        /// 一条查验结果（由平台返回的 JSON 反序列化）
        /// </summary>
        public string ZYFP_NO { get; set; }

        public string RZRQ { get; set; }

        public string RZ_FLAG { get; set; }

        public string XF_FLAG { get; set; }

        public string SBYT_DM { get; set; }
    }
}
