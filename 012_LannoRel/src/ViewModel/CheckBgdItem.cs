
/*
 * Lists eight named values, numbered 0 to 7; the first is the default.
 */
namespace LannoRel.ViewModel
{
    public enum CheckBgdItem
    {
        空,
        系统配置,
        商品码配置,
        汇率配置,
        客户匹配,
        数据拆分,
        导出开票,
        检查完成
    }
}
