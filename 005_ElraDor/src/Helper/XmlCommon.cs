/*
 * Reads and updates named elements in the options file at PathHelper.OptionXmlPath, loading the
 * whole file on every call; UpdateLocalXml rewrites the file after changing one element.
 */
using System.IO;
using System.Xml;
using ETRIMP_Common;

namespace ElraDor.Helper
{
    /// <summary>
    /// 本地选项配置文件（Option.xml）中按名称读写开关节点
    /// </summary>
    public static class XmlCommon
    {
        /// <summary>
        /// 本地配置文件中是否有该名称的节点
        /// </summary>
        public static bool IsExistLocalXml(string name)
        {
            if (!File.Exists(PathHelper.OptionXmlPath))
            {
                return false;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(PathHelper.OptionXmlPath);
            return doc.GetElementsByTagName(name).Count > 0;
        }

        /// <summary>
        /// 将该名称的（第一个）节点的值设为 value
        /// </summary>
        public static void UpdateLocalXml(string name, bool value)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(PathHelper.OptionXmlPath);
            // Writes the text True or False into the first element with this tag; with no such
            // element the indexer yields null and this line throws.
            doc.GetElementsByTagName(name)[0].InnerText = value.ToString();
            doc.Save(PathHelper.OptionXmlPath);
        }
    }
}
