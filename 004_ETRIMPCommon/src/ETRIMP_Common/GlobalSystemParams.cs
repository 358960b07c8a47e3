namespace ETRIMP_Common
{
    /// <summary>
    /// ERP接口用的SQL片段
    /// </summary>
    public static class GlobalSystemParams
    {
        public static class ERPSql
        {
            public static string UpDateKeyv2 = string.Empty;
            public static string WhereKeyv2 = string.Empty;
            public static string WhereKey = string.Empty;
        }
    }

    /// <summary>
    /// 程序目录下的配置文件
    /// </summary>
    public enum XMLPath
    {
        GlobalConfig
    }

    /// <summary>
    /// 程序使用的配置文件
    /// </summary>
    public enum ConfigFile
    {
        /// <summary>
        /// 选项配置文件 Option.xml
        /// </summary>
        OptionXmlFile
    }
}
