/*
 * Hands out one shared instance, created when the type loads. DataConnectionString reloads the XML
 * file on every call and returns the text of configuration/DataConnectionString.
 */
using System.Xml;

namespace ConfigLibrary
{
    /// <summary>
    /// 读取随程序发布的数据配置文件(DataConfig.xml)
    /// </summary>
    public class ConfigurationManager
    {
        private static readonly ConfigurationManager instance = new ConfigurationManager();

        /// <summary>
        /// 获取配置管理实例
        /// </summary>
        public static ConfigurationManager Get()
        {
            return instance;
        }

        /// <summary>
        /// 数据库连接字符串, {0} 为数据库名
        /// </summary>
        /// <param name="configPath">配置文件路径</param>
        public string DataConnectionString(string configPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(configPath);
            // If the element is missing, SelectSingleNode returns null and reading InnerText
            // throws NullReferenceException.
            return doc.SelectSingleNode("configuration/DataConnectionString").InnerText;
        }
    }
}
