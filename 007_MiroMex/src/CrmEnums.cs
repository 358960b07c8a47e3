/*
 * Nests business enums under CrmEnums.Yw.BusinessEnum. All are internal, so only this assembly
 * uses them; TGLX starts at 1, so its default value 0 names no member.
 */
namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// 业务枚举
    /// </summary>
    internal static class CrmEnums
    {
        internal static class Yw
        {
            internal static class BusinessEnum
            {
                /// <summary>
                /// 贸易类型
                /// </summary>
                internal enum TGLX
                {
                    /// <summary>
                    /// 一般贸易
                    /// </summary>
                    YiBanMaoYi = 1
                }
            }
        }
    }
}
