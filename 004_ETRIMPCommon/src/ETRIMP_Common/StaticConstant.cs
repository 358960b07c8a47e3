/*
 * Shared separators and count column names as consts, plus three status-related strings held in
 * writable fields.
 */
namespace ETRIMP_Common
{
    /// <summary>
    /// 通用常量(分隔符、统计列名、发票状态)
    /// </summary>
    public static class StaticConstant
    {
        public const string csUnderline = "_";
        public const string csSlash = "/";
        public const string csFieldNum = "FieldNum";
        public const string csCount = "Count";
        public const string csAllCount = "AllCount";
        /// <summary>
        /// Unlike the consts above, these start empty and hold whatever is assigned at run time.
        /// </summary>
        public static string csConsistOfCkrqAndDk = string.Empty;
        public static string csSignGdFpStatus = string.Empty;
        public static string csUnSelectGdFpStatus = string.Empty;
    }
}
