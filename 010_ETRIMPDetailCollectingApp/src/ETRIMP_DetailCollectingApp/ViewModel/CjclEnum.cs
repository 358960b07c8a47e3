/*
 * Three pricing-handling settings, with 从量定价 (zero) as the default value.
 */
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    /// <summary>
    /// 计价处理设置枚举
    /// </summary>
    public enum CjclEnum
    {
        从量定价 = 0,
        从价定额 = 1,
        无 = 2
    }
}
