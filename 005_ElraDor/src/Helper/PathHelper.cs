using ETRIMP_Common;

namespace ElraDor.Helper
{
    /// <summary>
    /// 配置文件路径
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// 选项配置文件（Option.xml，与 OptionXmlCommon.GetServerXmlPath 同一文件）
        /// </summary>
        public static string OptionXmlPath
        {
            get { return GlobalSystemParam.OptionXmlFileName; }
        }
    }
}
