/*
 * A small string formatting helper for business values.
 */
namespace ElraDor.Helper
{
    /// <summary>
    /// 业务辅助方法
    /// </summary>
    public static class BusinessHelper
    {
        /// <summary>
        /// 左侧补足字符到指定长度，例如 ("5", 2, '0') 为 "05"
        /// </summary>
        public static string SetStringFillChar(string value, int totalWidth, char fillChar)
        {
            // Null counts as empty, so it gives all fill characters; values already at or over
            // totalWidth come back unchanged.
            return (value ?? string.Empty).PadLeft(totalWidth, fillChar);
        }
    }
}
