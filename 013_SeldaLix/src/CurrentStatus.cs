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
        ViewKp_tzd=5,
        /// <summary>
        /// 已增加
        /// </summary>
        Added=6,
        /// <summary>
        /// 审核
        /// </summary>
        Audit=7,
        /// <summary>
        /// 复制
        /// </summary>
        Copy=8,
        /// <summary>
        /// 开具纸质发票
        /// </summary>
        CreatePaperFormInvoice=9,
        /// <summary>
        /// 编辑发票
        /// </summary>
        EditInvoice=10,
        /// <summary>
        /// 查看
        /// </summary>
        Look=11,
        /// <summary>
        /// 修改
        /// </summary>
        Modify=12,
        /// <summary>
        /// 发起新增
        /// </summary>
        SponsorAdd=13,
        /// <summary>
        /// 更新
        /// </summary>
        Update=14,
        已开票=15,
        开票申请=16,
        重新发送=17,
        预审查=18
    }
}
