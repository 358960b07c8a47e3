/*
 * Keeps name/value settings in small XML files whose root element is MyStyles. The key/value
 * methods work on the file at _dataOperate.GetPath(): they create it with an empty MyStyles root
 * if it is missing, load the whole document, change it in memory and save it back. CreateXmlFile
 * and GetSuppliearCompany use a second file under the application base directory: one writes a
 * list of strings as SerializationElement/CustomSettingName entries and the other reads them back
 * in file order. Exceptions are passed to CommonFunctions.WriteExceptionLog rather than thrown, so
 * readers return whatever they gathered, starting from empty.
 */
using ETRIMP_Common;
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace ElraDor.Model
{
    /// <summary>
    /// 操作Xml公共方法
    /// </summary>
    public partial class OptionXmlCommon
    {
        /// <summary>
        /// Static, so every instance shares one DataOperate; its GetPath() decides which file the
        /// key/value methods read and write.
        /// </summary>
        public static DataOperate _dataOperate = new DataOperate();
        public OptionXmlCommon()
        {
            
        }
        /// <summary>
        /// 新增节点
        /// </summary>
        public void CreateNode(string nodeName, string keyName, string valueContent)
        {
            try
            {
                XmlDocument xdoc = new XmlDocument();
                // Creates the file before it is loaded, so Load does not fail the first time a
                // setting is stored.
                if (!File.Exists(_dataOperate.GetPath()))
                {
                    //创建XML文件
                    XmlDocument newDoc = new XmlDocument();
                    XmlElement rootNode = newDoc.CreateElement("MyStyles");
                    newDoc.AppendChild(rootNode);
                    newDoc.Save(_dataOperate.GetPath());
                }
                xdoc.Load(_dataOperate.GetPath());
                XmlElement root = xdoc.DocumentElement;
                XmlElement element = xdoc.CreateElement(nodeName);
                XmlAttribute attr, attrvalue;
                // Searches the whole document for a matching element: nodeName "Theme" and keyName
                // "Dark" give "//Theme[@Key='Dark']".
                XmlNode childe = xdoc.SelectSingleNode("//" + nodeName + "[@Key='" + keyName + "']");
                // Adds nothing when the key already exists, so keys are never duplicated and an
                // existing KeyValue stays unchanged; UpdateNode is the method that changes it.
                if (null == childe)
                {
                    root.AppendChild(element);
                    attr = xdoc.CreateAttribute("Key");
                    attr.Value = keyName;
                    element.SetAttributeNode(attr);
                    attrvalue = xdoc.CreateAttribute("KeyValue");
                    attrvalue.Value = valueContent;
                    element.SetAttributeNode(attrvalue);
                    xdoc.Save(_dataOperate.GetPath());
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "OptionXMLCommon");
            }
        }
        /// <summary>
        /// Changes the KeyValue attribute of an element found the same way as in CreateNode.
        /// </summary>
        public void UpdateNode(string nodeName, string keyName, string valueContent)
        {
            try
            {
                XmlDocument xdoc = new XmlDocument();
                if (!File.Exists(_dataOperate.GetPath()))
                {
                    //创建XML文件
                    XmlDocument newDoc = new XmlDocument();
                    XmlElement rootNode = newDoc.CreateElement("MyStyles");
                    newDoc.AppendChild(rootNode);
                    newDoc.Save(_dataOperate.GetPath());
                }
                xdoc.Load(_dataOperate.GetPath());
                XmlElement element = (XmlElement)xdoc.SelectSingleNode("//" + nodeName + "[@Key='" + keyName + "']");
                // A missing key is not created here, so nothing is written unless CreateNode has
                // added the element first.
                if (null != element)
                {
                    element.SetAttribute("KeyValue", valueContent);
                    // A failed save is logged by this inner catch, and the method returns without
                    // throwing.
                    try
                    {
                        xdoc.Save(_dataOperate.GetPath());
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "OptionXMLCommon");
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "OptionXMLCommon");
            }
        }
        public void CreateChildNode(string parentNode, string childNode, string childNodeValue)
        {
            try
            {
                XmlDocument xdoc = new XmlDocument();
                if (!File.Exists(_dataOperate.GetPath()))
                {
                    //创建XML文件
                    XmlDocument newDoc = new XmlDocument();
                    XmlElement rootNode = newDoc.CreateElement("MyStyles");
                    newDoc.AppendChild(rootNode);
                    newDoc.Save(_dataOperate.GetPath());
                }
                xdoc.Load(_dataOperate.GetPath());
                //声明父节点
                XmlNode root = xdoc.SelectSingleNode(parentNode);
                // Adds the child only when the parent has no matching child yet, so an existing
                // child's text is never overwritten.
                if (null == root.SelectSingleNode(childNode))
                {
                    //声明新节点
                    XmlElement element = xdoc.CreateElement(childNode);
                    //添加节点内容
                    element.InnerText = childNodeValue;
                    //添加节点到父节点下
                    root.AppendChild(element);
                    //保存
                    try
                    {
                        xdoc.Save(_dataOperate.GetPath());
                    }
                    catch (Exception ex)
                    {
                        CommonFunctions.WriteExceptionLog(ex, "OptionXMLCommon");
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "OptionXMLCommon");
            }
        }
        /// <summary>
        /// Returns the text of the first node matching the XPath, or string.Empty if the file or
        /// node is missing (the error is logged).
        /// </summary>
        public string GetXmlElementValue(string xmlElementPath)
        {
            string element = string.Empty;
            string xmlPath = _dataOperate.GetPath();
            try
            {
                XmlDocument xdoc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                // This reader is closed in the finally block even when loading fails; the document
                // itself loads directly from the path.
                XmlReader reader = XmlReader.Create(xmlPath, settings);
                try
                {
                    xdoc.Load(xmlPath);
                    // InnerText joins the text of all descendants, so a path to a container
                    // element returns its children's text run together.
                    element = xdoc.SelectSingleNode(xmlElementPath).InnerText;
                }
                finally
                {
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "获取select{" + xmlElementPath + "} Error");
            }
            return element;
        }
        /// <summary>
        /// 判断当前节点是否存在
        /// </summary>
        public bool GetContainsBool(string nodePath)
        {
            List<string> appName = new List<string>();
            appName.Add("WorkPlan");
            appName.Add("ProgressClassify");
            appName.Add("SecretLevel");
            bool isExit = false;
            // The loop keeps going after a match, but that does not change the result.
            foreach (var item in appName)
            {
                if(nodePath==item)
                {
                    isExit = true;
                }
            }
            
            return isExit;
        }
        public void CreateXmlFile(List<string> list)
        {
            // The resource string is appended to the base directory as is, with no separator
            // added.
            string path = AppDomain.CurrentDomain.BaseDirectory + Resources.Strings.DataBaseSetXmlPath;
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode node1 = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", "");
            xmlDoc.AppendChild(node1);
            XmlNode root = xmlDoc.CreateElement("MyStyles");
            xmlDoc.AppendChild(root);
            // Example: ["A","B"] gives two SerializationElement nodes, each holding one
            // CustomSettingName with text A or B. An empty list saves only the root, and an
            // existing file is overwritten.
            foreach (var item in list)
            {
                XmlNode node = xmlDoc.CreateNode(XmlNodeType.Element, "SerializationElement", null);
                CreateNode(xmlDoc, node, "CustomSettingName", item);
                root.AppendChild(node);
            }
            try
            {
                xmlDoc.Save(path);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SetDialog");
            }
        }

        /// <summary>
        /// Appends a new text element every time, with no duplicate check, unlike the key-based
        /// overload.
        /// </summary>
        public void CreateNode(XmlDocument xmlDoc, XmlNode parentNode, string name, string value)
        {
            XmlNode node;
            node = xmlDoc.CreateNode(XmlNodeType.Element, name, null);
            node.InnerText = value;
            parentNode.AppendChild(node);
        }

        public List<string> GetSuppliearCompany()
        {
            List<string> list = new List<string>();
            string path = AppDomain.CurrentDomain.BaseDirectory + Resources.Strings.DataBaseSetXmlPath;
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(path);
                // Matches the document element only when the root is named MyStyles, as
                // CreateXmlFile writes it.
                XmlNode root = xmlDoc.SelectSingleNode("MyStyles");
                if (null == root)
                {
                    return list;
                }
                // Collects the text of each grandchild of the root, so each CustomSettingName
                // value is read back in file order.
                foreach (XmlNode xn in root.ChildNodes)
                {
                    foreach(XmlNode xnF in xn)
                    {
                        list.Add(xnF.InnerText);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "SetDialog");
            }
            return list;
        }
    }
}
