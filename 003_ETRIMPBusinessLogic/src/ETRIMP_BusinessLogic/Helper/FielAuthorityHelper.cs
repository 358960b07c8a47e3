/*
 * Loads the field definition file on every call, with no caching, and maps each matching Column
 * element to a FiledAuthorityEntity in document order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ETRIMP_BusinessLogic.Helper
{
    /// <summary>
    /// 字段权限：某张表的哪些字段启用。读取字段定义文件 config\attributesforbiu.xml 中
    /// EntityAttribute/{表名}/Column 的 Name 与 IsUse 属性（IsUse 为 "1"/"true" 时启用；无 IsUse 属性的列视为启用）。
    /// 文件或节点不存在时返回空集合。
    /// </summary>
    public static class FielAuthorityHelper
    {
        public static List<FiledAuthorityEntity> GetFiledAuthorityEntity(string tableName)
        {
            List<FiledAuthorityEntity> list = new List<FiledAuthorityEntity>();
            string file = AppDomain.CurrentDomain.BaseDirectory + "config\\attributesforbiu.xml";
            XmlDocument doc = new XmlDocument();
            // With XmlResolver null, the loader does not fetch external resources referenced by
            // the file.
            doc.XmlResolver = null;
            try
            {
                // Any load failure, including a malformed file, is caught and gives an empty list.
                doc.Load(file);
            }
            catch
            {
                return list;
            }
            // tableName becomes an XPath step, so a name that is not a valid step makes
            // SelectNodes throw outside the try.
            XmlNodeList nodes = doc.DocumentElement == null ? null : doc.DocumentElement.SelectNodes("EntityAttribute/" + tableName + "/Column");
            if (nodes == null) return list;
            foreach (XmlElement node in nodes)
            {
                string isUse = node.GetAttribute("IsUse");
                // An IsUse value other than blank, 1 or true in any case, such as 0, marks the
                // field disabled.
                list.Add(new FiledAuthorityEntity
                {
                    FieldName = node.GetAttribute("Name"),
                    IsUse = string.IsNullOrEmpty(isUse) || isUse == "1" || isUse.Equals("true", StringComparison.OrdinalIgnoreCase)
                });
            }
            return list;
        }
    }

    /// <summary>一个字段的权限</summary>
    public class FiledAuthorityEntity
    {
        public string FieldName { get; set; }
        public bool IsUse { get; set; }
    }
}
