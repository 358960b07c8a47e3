
/*
 * Lists thirteen named values, numbered 0 to 12; the first is the default.
 */
namespace LannoRel.ViewModel
{
    public enum TheCurrentEntityType
    {
        增值税发票,
        消费税票,
        出口发票,
        进口税单,
        进货分批单,
        指导开票,
        待开发票,
        发票查询,
        客户信息,
        商品信息,
        自制发票,
        开票通知书,
        供货商信息
    }
}
