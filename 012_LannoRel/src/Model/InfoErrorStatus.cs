
/*
 * Lists eleven named values, numbered 0 to 10; default(InfoErrorStatus) equals the first member.
 */
namespace LannoRel.Model
{
    public enum InfoErrorStatus
    {
        不可用的税收分类编码,
        享受优惠政策为空,
        零税率标识为空,
        原币金额为空,
        原币币制为空,
        原币币制不存在,
        客户尚未匹配,
        商品代码和商品名称同时为空,
        商品码配置表中信息不完善,
        商品码税率为空,
        发票号码为空
    }
}
