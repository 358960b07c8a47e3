
/*
 * Lists four named values, numbered 0 to 3 in declaration order.
 */
namespace LannoRel.Model
{
    public enum DownItem
    {
        空,
        设置条件,
        执行下载,
        下载结束
    }
}
