/*
 * Three view waiting states, with Null (zero) as the enum's default value.
 */
namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// 显示当前视图是否等待状态
    /// </summary>
    public enum ShowCurrentProgress
    {
        Null = 0,
        Wait = 1,
        Complete = 2
    }
}
