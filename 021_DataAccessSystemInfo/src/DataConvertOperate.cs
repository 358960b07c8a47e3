namespace DataAccess_SystemInfo
{
    /// <summary>
    /// 数据转换格式
    /// </summary>
    internal static class DataConvertOperate
    {
        /// <summary>
        /// 日期写入数据库时的格式
        /// </summary>
        internal const string FormatDate = "yyyy-MM-dd";
    }
}
