using System.IO;
using ETRIMP_Common;

namespace ElraDor.Model
{
    /// <summary>
    /// The configuration file paths the pieces of OptionXmlCommon read and write.
    /// </summary>
    public partial class OptionXmlCommon
    {
        /// <summary>
        /// 选项配置文件（Option.xml，根节点 ETRIMP）
        /// </summary>
        public string GetServerXmlPath()
        {
            return GlobalSystemParam.OptionXmlFileName;
        }

        /// <summary>
        /// 配置文件（Config.xml，根节点 Info）
        /// </summary>
        public string GetConfigXmlPath()
        {
            return CommonFunctions.FilePathMapping("Config.xml");
        }

        /// <summary>
        /// 选项配置文件路径
        /// </summary>
        private string doc_path
        {
            get { return GetServerXmlPath(); }
        }

        /// <summary>
        /// 选项配置文件是否已存在
        /// </summary>
        private bool IsCreatedOptions(string path)
        {
            return File.Exists(path);
        }
    }

    /// <summary>
    /// 汇率等设置文件（根节点 set）的名称与节点
    /// </summary>
    public static class CommonBase
    {
        /// <summary>
        /// 设置文件名（程序目录下）
        /// </summary>
        public const string dgOptionFile = "dgOption.xml";

        /// <summary>
        /// 纳税人识别号节点
        /// </summary>
        public const string dgOptionFileNsrdjNo = "set/NsrdjNo";

        /// <summary>
        /// 异常日志的标记
        /// </summary>
        public const string AppLogFile = "AppLog";
    }

    /// <summary>
    /// 公共数据：动态菜单的 XML 文本
    /// </summary>
    public static class PubModel
    {
        /// <summary>
        /// 动态菜单 XML 文本（根节点 Root），由程序启动时设置
        /// </summary>
        public static string Xmlpath { get; set; }
    }

    internal static class OptionStringExtensions
    {
        /// <summary>
        /// "true"（不区分大小写）或 "1" 为 true，其余为 false
        /// </summary>
        public static bool ToBool(this string value)
        {
            return value != null && (value.Trim() == "1" || value.Trim().Equals("true", System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
