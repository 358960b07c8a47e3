namespace ElraDor.Resources
{
    /// <summary>
    /// 文件名等字符串
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// 数据库设置文件（程序目录下）
        /// </summary>
        public const string DataBaseSetXmlPath = "DataBaseSet.xml";
    }
}
