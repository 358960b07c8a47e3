/*
 * Reads Export\ExportXmlConfig.xml under a given directory. GetRootList returns the names of the
 * root's child elements. GetEntityProperty takes one of those elements, or the one named after the
 * current version type when no name is given. It groups that element's Property grandchildren by
 * each parent's DCPCType attribute and keys each Property's attributes, plus its 数据源 child text,
 * by DisplayName. Both methods return null when the file can't be opened or parsed, and rethrow
 * any later error wrapped in a new Exception.
 */
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ElraDor.ViewModel
{
    public partial class ExportViewModelBase
    {
        /// <summary>
        /// 读写Xml方法
        /// </summary>
        public class XmlManager
        {
            /// <summary>
            /// 获取xml文件最外层的名字集合
            /// </summary>
            /// <param name="dir">xml文件目录</param>
            /// <returns>最外层节点名的集合</returns>
            public static List<string> GetRootList(string dir)
            {
                List<string> nameList = new List<string>();
                // The path is built by concatenation, so dir must end with a path separator.
                string filesPath = dir + @"Export\ExportXmlConfig.xml";

                XmlDocument xml = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                // Skipping comments keeps them out of ChildNodes. The loops cast every child to
                // XmlElement, and a comment node would make that cast throw.
                settings.IgnoreComments = true;//忽略文档里面的注释
                XmlReader reader;
                try
                {
                    reader = XmlReader.Create(filesPath, settings);
                    xml.Load(reader);
                }
                catch
                {
                    // A missing file or malformed xml gives null instead of an exception.
                    return null;
                }

                try
                {
                    GlobalSystemParam.CurrentSBVersionType.ToString();//获取机组规范
                    XmlElement root = xml.DocumentElement;
                    // Every child of the root becomes a name, in document order.
                    foreach (XmlElement node in root.ChildNodes)
                    {
                        nameList.Add(node.Name);
                    }
                    return nameList;
                }
                catch (Exception ex)
                {
                    // The new exception's message is the full text of the inner exception, stack
                    // trace included.
                    throw new Exception(ex.ToString(), ex);
                }
            }


            /// <summary>
            /// 获取实体属性
            /// </summary>
            /// <param name="dir">xml文件目录</param>
            /// <param name="rootNodeName">机组名称</param>
            /// <returns>按类型分组的属性集合</returns>
            public static Dictionary<string, Dictionary<string, Dictionary<string, string>>> GetEntityProperty(string dir,string rootNodeName = "")
            {
                Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
                string filesPath = dir + @"Export\ExportXmlConfig.xml";

                #region 读xml文件方式
                XmlDocument xml = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                XmlReader reader;
                try
                {
                    reader = XmlReader.Create(filesPath, settings);
                    xml.Load(reader);
                }
                catch
                {
                    return null;
                }

                try
                {
                    GlobalSystemParam.CurrentSBVersionType.ToString();//获取机组规范
                    XmlElement root;
                    // When the name is empty, the group named after the current version type is
                    // used. The indexer returns the first child element with that name, or null,
                    // which then throws here and is wrapped.
                    if (string.IsNullOrEmpty(rootNodeName))
                    {
                        root = xml.DocumentElement[GlobalSystemParam.CurrentSBVersionType.ToString()];
                    }
                    else
                    {
                        root = xml.DocumentElement[rootNodeName];
                    }
                    foreach (XmlElement node in root.ChildNodes)
                    {
                        // Property elements that sit directly under the group are skipped. Only
                        // the container elements are read.
                        if (node.Name != "Property")
                        {
                            string type = string.Empty;
                            // A container with no DCPCType attribute is grouped under the empty
                            // string.
                            foreach (XmlAttribute attr in node.Attributes)
                            {
                                if ("DCPCType".Equals(attr.Name))
                                    type = attr.Value;
                            }
                            Dictionary<string, Dictionary<string, string>> dicMsg = new Dictionary<string, Dictionary<string, string>>();
                            foreach (XmlNode item in node)
                            {
                                if (item.Name == "Property")
                                {
                                    Dictionary<string, string> dicItemMsg = new Dictionary<string, string>();
                                    foreach (XmlAttribute attr in item.Attributes)
                                    {
                                        // If a Property also has a 数据源 attribute, the Add below
                                        // throws because the key already exists.
                                        dicItemMsg.Add(attr.Name, attr.Value);
                                    }
                                    if (item.SelectSingleNode("数据源") != null)
                                    {
                                        dicItemMsg.Add("数据源", item.SelectSingleNode("数据源").InnerText);  //添加源数据的值
                                    }

                                    // Each Property needs a DisplayName attribute, and
                                    // DisplayNames must be unique within one container, or an
                                    // exception is thrown and then wrapped.
                                    dicMsg.Add(dicItemMsg["DisplayName"], dicItemMsg);
                                }
                            }

                            // The first container for a given DCPCType wins. Later ones with the
                            // same type, and containers with no Property children, are dropped.
                            if (!dic.Keys.Contains(type) && dicMsg.Count() > 0)
                            {
                                dic.Add(type, dicMsg);
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    throw new Exception(ex.ToString(), ex);
                }
                #endregion

                return dic;
            }
        }
    }
}
