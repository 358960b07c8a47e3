using SeldaLix;

namespace SeldaLix
{
    /// <summary>
    /// 状态，增加，查看，编辑，红字发票要求开具
    /// </summary>
    public enum CurrentStatus
    {
        /// <summary>
        /// 增加
        /// </summary>
        Add=0,
        /// <summary>
        /// 查看
        /// </summary>
        View=1,
        /// <summary>
        /// 编辑
        /// </summary>
        Edit=2,
        /// <summary>
        /// 红冲申请
        /// </summary>
        ViewSummary=3,
        /// <summary>
        /// 查看红字发票通知单
        /// </summary>
        ViewVatInvoice=4,
        /// <summary>
        /// 查看发票开具通知单
        /// </summary>
        ViewKp_tzd=5
    }
}
