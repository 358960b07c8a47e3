/*
 * Passes an information message unchanged to CommonFunctions.WriteLog, the same target as
 * LogHelper.WriteLog(string).
 */
using ETRIMP_Common;

namespace ElraDor.Model
{
    /// <summary>
    /// 日志：信息写入程序日志（CommonFunctions.WriteLog）
    /// </summary>
    public static class NlogHelperForJava
    {
        public static void LogInfo(string message)
        {
            CommonFunctions.WriteLog(message);
        }
    }
}
