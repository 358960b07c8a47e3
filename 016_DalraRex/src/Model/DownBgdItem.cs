/*
 * Enum whose first member is pinned to 0, so the rest count up: 出口关单 1, 进口关单 2, 下载结束 3.
 */
namespace DalraRex.Model
{
    public enum DownBgdItem
    {
        空 = 0,
        出口关单 = 1,
        进口关单,
        下载结束
    }
}
