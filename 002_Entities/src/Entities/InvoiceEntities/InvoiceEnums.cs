using System.ComponentModel;

namespace Entities.InvoiceEntities
{
    /// <summary>
    /// 平台确认状态(行的 flag 列以其名称存放)
    /// </summary>
    public enum plat_cfm_status
    {
        /// <summary>
        /// 已确认
        /// </summary>
        C
    }

    /// <summary>
    /// 是否使用优惠政策(行的 syyhzcbz 列以其名称存放)
    /// </summary>
    public enum funAssMark
    {
        /// <summary>
        /// 使用
        /// </summary>
        Y
    }

    /// <summary>
    /// 提示信息,文字在 Description 上
    /// </summary>
    public enum MessageInfo
    {
        [Description("无数据")]
        NoData
    }
}
