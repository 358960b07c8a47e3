/*
 * Public code values and assembly names for SQL, all writable fields starting empty, plus a thin
 * wrapper that routes caught exceptions to the shared exception log.
 */
namespace ETRIMP_Common
{
    /// <summary>
    /// SQL中使用的公共代码值
    /// </summary>
    public static class PublicDefinition
    {
        public static string NobradeCode = string.Empty;
        public static string Tjqd301 = string.Empty;
        public static string Rcsl188 = string.Empty;
        public static string Rcsl646 = string.Empty;
        public static string Rcsl1007 = string.Empty;
    }

    /// <summary>
    /// 按申报版本加载SQL资源的程序集名
    /// </summary>
    public static class ReferenceDefine
    {
        public static string ReferencDLLTypeForeignTrade = string.Empty;
        public static string ReferencDLLTypeManufacturing = string.Empty;
    }

    /// <summary>
    /// 异常记录
    /// </summary>
    public static class CCatchLogHelper
    {
        public static void CatchLog(System.Exception ex, string appName)
        {
            // ex and appName are handed unchanged to CommonFunctions.WriteExceptionLog.
            CommonFunctions.WriteExceptionLog(ex, appName);
        }
    }
}
