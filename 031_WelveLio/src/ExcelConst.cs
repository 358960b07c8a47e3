using System.IO;

namespace WelveLio
{
    /// <summary>
    /// 公共常量 (the names ExcelHelper reads; values from the code that uses them)
    /// </summary>
    public static class CommonConst
    {
        /// <summary>
        /// XPath of the Office version node in ExtendConfig/CommonConfigs.xml
        /// </summary>
        public const string COMMON_OFFICE_VERSION = "//OfficeVersion";
        /// <summary>
        /// Office version value that selects the xlsx format
        /// </summary>
        public const string COMMON_OFFICE_VERSION_2013 = "2013";
        /// <summary>
        /// 实体字段的可否为空属性名 (same key DataOutputEpplus reads)
        /// </summary>
        public const string XML_NODE_ATTR_NOT_NULL = "IsNull";
        /// <summary>
        /// 不可为空
        /// </summary>
        public const string NOT_NULL_NO = "NO";
    }

    /// <summary>
    /// NPOI导出常量
    /// </summary>
    public static class NPOIConst
    {
        public const string NPOI_OFFICE_VERSION_2003 = ".xls";
        public const string NPOI_OFFICE_VERSION_2013 = ".xlsx";
        /// <summary>
        /// 路径分隔符
        /// </summary>
        public static readonly string PATH = Path.DirectorySeparatorChar.ToString();
        /// <summary>
        /// 文件名与导出时间之间的连接符
        /// </summary>
        public const string EXCEL_EXPORT_TIME = "_";
        public const string EXPORT_DATETIME_FORMAT = "yyyyMMddHHmmss";
        public const string FONT_SONGTI = "宋体";
    }

    /// <summary>
    /// 日志 (writes through the common exception log)
    /// </summary>
    internal static class LogHelper
    {
        public static void Fatal(string message, System.Exception ex)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }
    }
}
