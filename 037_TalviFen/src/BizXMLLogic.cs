/*
 * Reads the entity description file XMLInfo/EntityInfo.xml from the application base directory and
 * turns it into nested dictionaries. Both readers pick the section of the file whose element name
 * matches the current version type, so they only see entries for that version. GetEntityProperty
 * builds the full map of every entity and its keyed child entries. GetEntityColums then pulls the
 * child map back out of one entity's entry. LoadEntitiesDictionary instead reads one table's
 * Column elements together with one language's text.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Xml;


namespace TalviFen
{
    public class BizXMLLogic
    {
        /// <summary>
        /// 是否数据库(服务器)版: true when the data lives on the server database, not in the local SQLite file
        /// </summary>
        public bool GetBySqlVer
        {
            get { return !ETRIMP_Common.GlobalSystemParam.isNotServers; }
        }

        /// <summary>
        /// Returns the last value in the entity's entry that is a nested string dictionary, or null
        /// if there is none. For maps built by GetEntityProperty, this is the child map stored
        /// under the entity's own element name. An entityName that is not in the map throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetEntityColums(Dictionary<string, Dictionary<string, object>> entityAttribute,
                                                                              string entityName)
        {
            Dictionary<string, Dictionary<string, string>> entityColumsAttribute = null;

            foreach (string key in entityAttribute[entityName].Keys)
            {
                if (entityAttribute[entityName][key] is Dictionary<string, Dictionary<string, string>>)
                {
                    entityColumsAttribute = entityAttribute[entityName][key] as Dictionary<string, Dictionary<string, string>>;
                }
            }
            return entityColumsAttribute;
        }

        public Dictionary<string, Dictionary<string, object>> GetEntityProperty()
        {
            Dictionary<string, Dictionary<string, object>> EntityInfoDictionary
                                                                    = new Dictionary<string, Dictionary<string, object>>();

            // Returns null if the file cannot be loaded; that path is built the same way in
            // LoadEntitiesDictionary.
            string strEntityInfoPath = AppDomain.CurrentDomain.BaseDirectory + "XMLInfo/EntityInfo.xml";

            XmlDocument EntityInfoDoc = new XmlDocument();

            XmlReaderSettings xmlreadersetting = new XmlReaderSettings();
            // The loops below cast every child node to XmlElement. Skipping comments keeps a
            // comment node from throwing InvalidCastException.
            xmlreadersetting.IgnoreComments = true;

            try
            {
                XmlReader xmlreader = XmlReader.Create(strEntityInfoPath, xmlreadersetting);
                EntityInfoDoc.Load(xmlreader);
            }
            catch
            {
                return null;
            }

            try
            {
                // Indexing by name returns the first child element named after the version type.
                // If none exists, rootNode is null and the loop throws, which surfaces through the
                // wrapping catch below.
                XmlElement rootNode = EntityInfoDoc.DocumentElement[ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString()];
                foreach (XmlElement node in rootNode.ChildNodes)
                {
                    Dictionary<string, object> headDictionary = new Dictionary<string, object>();

                    // Head values are the element's attribute strings. The child map is added
                    // later under the element name, so an attribute with that same name makes Add
                    // throw.
                    foreach (XmlAttribute attrib in node.Attributes)
                    {
                        headDictionary.Add(attrib.Name, attrib.Value);
                    }
                    Dictionary<string, Dictionary<string, string>> bodyDictionary = new Dictionary<string, Dictionary<string, string>>();
                    foreach (XmlElement bodynode in node)
                    {
                        Dictionary<string, string> entityInfoDictionary = new Dictionary<string, string>();
                        foreach (XmlAttribute attrib in bodynode.Attributes)
                        {
                            entityInfoDictionary.Add(attrib.Name, attrib.Value);
                        }
                        if (bodynode.SelectSingleNode("Description") != null)
                        {
                            entityInfoDictionary.Add("Description", bodynode.SelectSingleNode("Description").InnerText);
                        }

                        // Children are keyed by their Key attribute. A missing Key throws
                        // KeyNotFoundException, and a repeated Key throws ArgumentException; both
                        // are rethrown wrapped.
                        bodyDictionary.Add(entityInfoDictionary["Key"], entityInfoDictionary);
                    }

                    headDictionary.Add(node.Name, bodyDictionary);

                    // Two entity elements with the same name make this Add throw.
                    EntityInfoDictionary.Add(node.Name, headDictionary);
                }
                return EntityInfoDictionary;
            }

            catch (Exception ex)
            {
                // Any parse failure is rethrown with the full inner exception text as the message.
                // A load failure above instead yields null.
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// 从XML文件中加载实体数据语言包
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName)
        {
            Dictionary<string, Dictionary<string, string>> entityDictionary
                                                                    = new Dictionary<string, Dictionary<string, string>>();

            string strEntityInfoPath = AppDomain.CurrentDomain.BaseDirectory + "XMLInfo/EntityInfo.xml";

            XmlDocument EntityInfoDoc = new XmlDocument();
            EntityInfoDoc.XmlResolver = null;

            try
            {
                EntityInfoDoc.Load(strEntityInfoPath);
            }
            catch
            {
                return null;
            }

            try
            {
                XmlElement rootNode = EntityInfoDoc.DocumentElement;
                if (rootNode != null)
                {
                    // Unlike GetEntityProperty, this path requires the root element to be named
                    // Root. For example, entityName "Orders" selects
                    // /Root/{version}/table[@Table_Name='Orders']/Column.
                    XmlNodeList nodeList = rootNode.SelectNodes("/Root/"+ ETRIMP_Common.GlobalSystemParam.CurrentSBVersionType.ToString()
                                                                      + "/table[@Table_Name='" + entityName + "']" + "/Column");
                    if (nodeList != null)
                    {
                        foreach (XmlElement node in nodeList)
                        {
                            Dictionary<string, string> entityInfoDictionary
                                                             = node.Attributes.Cast<XmlAttribute>().ToDictionary(o => o.Name, o => o.Value);

                            // The child element named after languageName supplies the localized
                            // text, stored under that same name. If a column has an attribute with
                            // that name, Add throws.
                            if (node.SelectSingleNode(languageName) != null)
                            {
                                XmlNode descriptionNode = node.SelectSingleNode(languageName);
                                if (descriptionNode != null)
                                    entityInfoDictionary.Add(languageName, descriptionNode.InnerText);
                            }

                            // Columns are keyed by their Name attribute. A column without one
                            // throws NullReferenceException, and duplicate names throw
                            // ArgumentException, both wrapped below.
                            entityDictionary.Add(node.Attributes["Name"].Value, entityInfoDictionary);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
            // If no table matches, an empty dictionary is returned rather than null.
            return entityDictionary;
        }

    }
}
