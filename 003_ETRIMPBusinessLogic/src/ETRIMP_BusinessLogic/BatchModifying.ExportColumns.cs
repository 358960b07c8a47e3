using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// The export-column settings file the data-export screens keep (ExportEntities.xml in the
    /// program folder): one section per entity name, one element per column with the attributes
    /// ColumnKey and issame (whether the column is exported).
    /// </summary>
    public partial class BatchModifying
    {
        private const string ExportEntitiesFile = "ExportEntities.xml";

        /// <summary>
        /// 导出字段配置文件不存在时创建
        /// </summary>
        public void CreateXmlfile()
        {
            string fileName = AppDomain.CurrentDomain.BaseDirectory + ExportEntitiesFile;
            if (File.Exists(fileName))
            {
                return;
            }
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            document.AppendChild(document.CreateElement("ColumnExportConfig"));
            document.Save(fileName);
        }

        /// <summary>
        /// 读取实体的导出字段设置: column key to its attributes; null when the file or the section
        /// is missing. rootName names the document element the reader expects.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> LoadExportEntitiesDictionary(string entityName, string rootName)
        {
            string fileName = AppDomain.CurrentDomain.BaseDirectory + ExportEntitiesFile;
            if (!File.Exists(fileName))
            {
                return null;
            }
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != rootName)
            {
                return null;
            }
            XmlNode section = root.SelectSingleNode(entityName);
            if (section == null)
            {
                return null;
            }
            Dictionary<string, Dictionary<string, string>> columns = new Dictionary<string, Dictionary<string, string>>();
            foreach (XmlNode node in section.ChildNodes)
            {
                if (node.Attributes == null)
                {
                    continue;
                }
                Dictionary<string, string> attributes = new Dictionary<string, string>();
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    attributes[attribute.Name] = attribute.Value;
                }
                columns[node.Name] = attributes;
            }
            return columns;
        }
    }
}
