using System.Xml;

namespace ElraDor
{
    /// <summary>
    /// Xml 节点操作
    /// </summary>
    public static class XmlControl
    {
        /// <summary>
        /// 在 root 下名为 nodeName、且属性 keyAttribute 的值为 keyValue 的每个节点上，把属性 attributeName 设为 value
        /// </summary>
        public static void EditNodeAttribute(ref XmlElement root, string nodeName, string keyAttribute, string keyValue, string attributeName, string value)
        {
            foreach (XmlNode node in root.SelectNodes(nodeName))
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.GetAttribute(keyAttribute) == keyValue)
                {
                    element.SetAttribute(attributeName, value);
                }
            }
        }
    }
}
