
/*
 * Repeats the four member names of Model DownItem, numbered 0 to 3.
 */
namespace LannoRel.View
{
    public enum DownSdItem
    {
        空,
        设置条件,
        执行下载,
        下载结束
    }
}
