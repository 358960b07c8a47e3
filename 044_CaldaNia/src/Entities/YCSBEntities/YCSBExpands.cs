using System;

// Expand types of the YCSB web service that no entity project holds; members are the ones the
// callers (044, 013, 037, 042) set.
namespace Entities.YCSBEntities
{
    /// <summary>
    /// 任职复核上传
    /// </summary>
    public class RZFPUploadExpand : Expand
    {
        public String FK_CPCODE { get; set; }
        public String FK_KP_DATE_B { get; set; }
        public String FK_KP_DATE_E { get; set; }
    }

    /// <summary>
    /// 退税反馈上传
    /// </summary>
    public class TsfkUpExpand : Expand
    {
        public String FK_CPCODE { get; set; }
        public String FK_SB_YM { get; set; }
        public String FK_SB_PC { get; set; }
    }

    /// <summary>
    /// 单证反馈上传
    /// </summary>
    public class DzfkUpExpand : Expand
    {
        public String FK_CPCODE { get; set; }
        public String FK_SB_YM { get; set; }
        public String DZTYPE { get; set; }
    }

    /// <summary>
    /// 电子单证货物信息查询
    /// </summary>
    public class DZDZHwxxCXExpand : Expand
    {
        public String UUID { get; set; }
    }

    /// <summary>
    /// 结论结果核销反馈申请
    /// </summary>
    public class YzqJLJGHXFKSQExpand : Expand
    {
        public String FK_CPCODE { get; set; }
        public String FK_SB_YM { get; set; }
    }

    /// <summary>
    /// 外综服反馈申请
    /// </summary>
    public class YzqWZFFKSQExpand : Expand
    {
        public String FK_SB_YM { get; set; }
        public String FK_SB_PC { get; set; }
    }
}
