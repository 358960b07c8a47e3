/*
 * Reads settings from XML files: skin image paths from ExtendConfig/SkinConfig.xml, single values
 * from ExtendConfig/CommonConfigs.xml, entity and column descriptions from
 * ExtendConfig/EntirtyConfigSetting.ewt, and values from files the caller names or from the option
 * file. Every call loads its file again and the class keeps no fields, so the methods can be
 * called in any order. Most readers catch failures and return an empty string or null, while the
 * two loaders that walk the .ewt file wrap and rethrow errors raised while building their
 * dictionaries. GetValue and several path getters just forward to GetNodeOfficeValue or
 * GetExportPath, and GetEntityColums takes apart the result of GetEntityProperty.
 */
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace ETRIMP_Common
{
    public class CommonXmlManager
    {
        /// <summary>
        /// GetFormStyleSetting turns these member names into strings with ToString and uses them as
        /// attribute names on a FormImage element, so renaming a member changes which attribute is
        /// read.
        /// </summary>
        public enum imagestyle
        {
            image, leaveImage, moveImage
        }

        /// <summary>
        /// 获取皮肤图片路径
        /// </summary>
        /// <param name="skinStyle"></param>
        /// <param name="imageName"></param>
        /// <param name="imageStyle"></param>
        /// <returns></returns>
        public string GetFormStyleSetting(string skinStyle, string imageName, imagestyle imageStyle)
        {
            string xmlpath = AppDomain.CurrentDomain.BaseDirectory + "ExtendConfig/SkinConfig.xml";
            string setting = string.Empty;
            string styleName = imageStyle.ToString();
            // A missing skin file yields an empty string before any parsing is tried.
            if (!File.Exists(xmlpath))
                return string.Empty;
            // An exception from loading or from the XPath query is swallowed by the empty catch,
            // and the method then returns setting, which is still empty.
            try
            {

                XmlDocument imgDom = new XmlDocument();
                imgDom.XmlResolver = null;
                imgDom.Load(xmlpath);
                XmlElement rootElement = imgDom.DocumentElement;
                XmlNode targetNode = null;
                string path;
                // If skinStyle or imageName is null or empty, no query runs, targetNode stays null
                // and the result is an empty string.
                if (rootElement != null && !string.IsNullOrEmpty(skinStyle) && !string.IsNullOrEmpty(imageName) && !string.IsNullOrEmpty(styleName))
                {
                    // For skinStyle "Blue" and imageName "Close" this selects the first FormImage
                    // with id "Close" under the WindowForm with id "Blue", looking only at direct
                    // children of the root; the two values are inserted into the expression as
                    // they are.
                    targetNode = rootElement.SelectSingleNode("WindowForm[@id='" + skinStyle + "']/FormImage[@id='" + imageName + "']");
                }

                if (targetNode == null)
                    return string.Empty;
                // The attribute is named after the enum member, for example "leaveImage"; when it
                // is absent the result stays empty rather than throwing.
                if (targetNode.Attributes[styleName] == null)
                    path = string.Empty;
                else
                    path = targetNode.Attributes[styleName].Value;
                if (!string.IsNullOrEmpty(path))
                {
                    setting = path;
                }

            }
            catch (Exception)
            {
            }

            return setting;
        }

        /// <summary>
        /// 获取xml中实体属性的名值对
        /// </summary>
        /// <param name="entityName">实体名</param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetEntityExtensionalProperties(string path, string entityName, string languageName)
        {
            // Outer keys are the EntityColumn attribute of each EntityAttribute element, and each
            // inner dictionary maps every attribute name of that element to its value, plus the
            // text of a child named languageName when one exists.
            Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(path);//配置属性
            }
            catch
            {
                // An unreadable file gives null, not an empty dictionary, so callers must tell
                // null (bad file) apart from empty (no matching entity).
                return null;
            }
            XmlElement rootElement = doc.DocumentElement;
            // With entityName "Order" this selects root/EntityRelation/Order/EntityAttribute;
            // errors after this point are not caught and reach the caller.
            XmlNodeList nodelist = rootElement.SelectNodes("EntityRelation" + "/" + entityName + "/EntityAttribute");
            foreach (XmlElement node in nodelist)
            {
                Dictionary<string, string> dicColumn = new Dictionary<string, string>();
                foreach (XmlAttribute item in node.Attributes)
                {
                    dicColumn.Add(item.Name, item.Value);
                }
                if (node.SelectSingleNode(languageName) != null)//判断是否有LangName
                    dicColumn.Add(languageName, node.SelectSingleNode(languageName).InnerText);
                // An element without EntityColumn throws NullReferenceException, and two elements
                // with the same EntityColumn value make Add throw.
                dic.Add(node.Attributes["EntityColumn"].Value, dicColumn);
            }
            return dic;
        }
        /// <summary>
        ///  获取配置文件中的值(测试环境)
        /// </summary>
        /// <returns></returns>
        public string GetTestYcsbUrl(string path)
        {
            string filePath = string.Empty;
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null;

                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                // Creating the reader opens the file, so a missing path throws here, is logged
                // below, and the method returns an empty string.
                System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path, settings);
                try
                {
                    doc.Load(path);
                    if (doc.DocumentElement != null)
                    {
                        // InnerText of the document element joins the text of all its descendants,
                        // so the whole file's text comes back as a single string.
                        filePath = doc.DocumentElement.InnerText;
                    }
                }
                finally
                {
                    if (reader != null) reader.Close();
                }

                return filePath;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CommonXmlManager|GetTestYcsbUrl");
                return filePath;
            }
        }

        /// <summary>
        /// 获取到期提醒时间
        /// </summary>
        /// <returns></returns>
        public string GetExpirationReminderDays()
        {
            // A null return means failure (file unreadable or the root not named as expected),
            // while an empty ExpirationReminderDays element gives an empty string.
            string returnstr = String.Empty;
            string path = AppDomain.CurrentDomain.BaseDirectory + "ExtendConfig/CommonConfigs.xml";//配置文件路径
            try
            {
                XmlDocument doc = new XmlDocument();
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path, settings);
                try
                {
                    doc.Load(reader);//配置属性
                    // The absolute path "/ExpirationReminderDays" matches only when that element
                    // is the document root; otherwise SelectSingleNode returns null and InnerText
                    // throws, which the catch below turns into null.
                    returnstr = doc.SelectSingleNode("/ExpirationReminderDays").InnerText;
                }
                finally
                {
                    // Closing in finally releases the file handle even when Load or the lookup
                    // fails.
                    if (reader != null) reader.Close();
                }
                return returnstr;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GetExpirationReminderDays");
                return null;
            }
        }

        /// <summary>
        /// 获取RDP文件路径
        /// </summary>
        /// <returns></returns>
        public string GetExportPath()
        {
            string returnstr = String.Empty;
            string path = AppDomain.CurrentDomain.BaseDirectory + "ExtendConfig/CommonConfigs.xml";//配置文件路径
            try
            {
                XmlDocument doc = new XmlDocument();
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path, settings);
                try
                {
                    doc.Load(reader);//配置属性
                    // Same pattern as GetExpirationReminderDays, but the root element must be
                    // RDPFilePath.
                    returnstr = doc.SelectSingleNode("/RDPFilePath").InnerText;
                }
                finally
                {
                    if (reader != null) reader.Close();
                }
                return returnstr;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GetExpirationReminderDays");
                return null;
            }
        }

        /// <summary>
        /// 获取数据导出目录(即配置的导出路径)
        /// </summary>
        public string GetDataExportDirectory()
        {
            // This and the four getters below return GetExportPath unchanged, so each yields null
            // when the file or the RDPFilePath root cannot be read.
            return GetExportPath();
        }

        /// <summary>
        /// 获取数据导出路径(即配置的导出路径)
        /// </summary>
        public string GetLongDataExportPath()
        {
            return GetExportPath();
        }

        /// <summary>
        /// 查询数据导出路径(即配置的导出路径)
        /// </summary>
        public string selectDataExportPath()
        {
            return GetExportPath();
        }

        /// <summary>
        /// 获取数据导出默认路径(即配置的导出路径)
        /// </summary>
        public string GetDataExportDefaultPath()
        {
            return GetExportPath();
        }

        /// <summary>
        /// 获取数据路径(即配置的导出路径)
        /// </summary>
        public string GetDataPath()
        {
            return GetExportPath();
        }

        /// <summary>
        /// 读取配置文件中指定名称的路径
        /// </summary>
        public string ReadPath(string nodeName)
        {
            // Goes through GetValue, so nodeName is matched at any depth of CommonConfigs.xml, not
            // only under the root.
            return GetValue(nodeName);
        }

        /// <summary>
        /// YCSB反馈文件目录(Option.xml 的 SistersValue/YcsbFKPath，OptionXmlCommon.SaveYcsbFKPathValue 写入)
        /// </summary>
        public string FKPath
        {
            get
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // Reads the option file from GlobalSystemParam.OptionXmlFileName instead of
                    // CommonConfigs.xml, and loads it without the comment-skipping reader used
                    // elsewhere.
                    doc.Load(GlobalSystemParam.OptionXmlFileName);
                    XmlNode node = doc.SelectSingleNode(@"//SistersValue/YcsbFKPath");
                    // The first SistersValue/YcsbFKPath found anywhere in the document wins; a
                    // missing node gives an empty string, while a load failure is logged and gives
                    // null.
                    return node == null ? string.Empty : node.InnerText;
                }
                catch (Exception ex)
                {
                    CommonFunctions.WriteExceptionLog(ex, "FKPath");
                    return null;
                }
            }
        }

        /// <summary>
        /// 读取用户申报信息(配置文件的 UserDeclare 节点，无则空串)
        /// </summary>
        public string Declare_ReadUserDeclare_XMLData()
        {
            // Turning null into an empty string means a missing node, a missing file and an empty
            // node all look the same to the caller.
            return GetValue("UserDeclare") ?? string.Empty;
        }

        /// <summary>
        /// 舱单(Cmemp)XML目录：程序目录下的 CmempXML，不存在时创建
        /// </summary>
        public string InitCmempXMLPath()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CmempXML");
            // CreateDirectory does nothing when the folder exists, so repeated calls are harmless;
            // an error creating it is not caught here.
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// 获取配置文件中指定名称节点的值(未找到返回null)
        /// </summary>
        public string GetValue(string nodeName)
        {
            // For "UserDeclare" the query is "//UserDeclare", which takes the first element of
            // that name in document order at any depth.
            return GetNodeOfficeValue("//" + nodeName);
        }

        /// <summary>
        /// 根据节点的xPath路径来获取配置文件中节点的值
        /// </summary>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        public string GetNodeOfficeValue(string nodePath)
        {
            string returnstr = String.Empty;
            string path = AppDomain.CurrentDomain.BaseDirectory + "ExtendConfig/CommonConfigs.xml";//配置文件路径
            try
            {
                XmlDocument doc = new XmlDocument();
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path, settings);
                try
                {
                    doc.Load(reader);//配置属性
                    // A query that finds nothing returns null, so reading InnerText throws; the
                    // catch logs it and returns null, so a null result covers a missing node, a
                    // bad file and a bad expression alike.
                    returnstr = doc.SelectSingleNode(nodePath).InnerText;
                }
                finally
                {
                    if (reader != null) reader.Close();
                }
                return returnstr;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "GetExpirationReminderDays");
                return null;
            }
        }


        /// <summary>
        ///  获取配置文件中的值(测试环境)
        /// </summary>
        /// <returns></returns>
        public string GetTestYcsbZSUrl(string path, string nodeName)
        {
            string filePath = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path, settings);
                try
                {
                    doc.Load(reader);
                    if (doc.DocumentElement != null)
                    {
                        // Only direct children of the root are scanned; comments are dropped by
                        // the reader and whitespace is not kept by default, so normally only
                        // elements reach the XmlElement cast, but any text child there makes it
                        // throw and the result stays empty.
                        foreach (XmlElement xe in doc.DocumentElement.ChildNodes)
                        {
                            // The name match is case-sensitive and includes any prefix, and break
                            // keeps the first matching child.
                            if (xe.Name == nodeName)
                            {
                                filePath = xe.InnerText;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    if (reader != null) reader.Close();
                }
                return filePath;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CommonXmlManager|GetTestYcsbZSUrl");
                return filePath;
            }
        }
        /// <summary>
        /// Same scan as GetTestYcsbZSUrl: loads the file at path, returns the InnerText of the
        /// first direct child of the root named nodeName, and returns an empty string when nothing
        /// matches or an error is logged.
        /// </summary>
        public string GetTestXML(string path, string nodeName)
        {
            string filePath = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();

                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path, settings);

                try
                {
                    doc.Load(reader);
                    if (doc.DocumentElement != null)
                    {
                        foreach (System.Xml.XmlElement xe in doc.DocumentElement.ChildNodes)
                        {
                            if (xe.Name == nodeName)
                            {
                                filePath = xe.InnerText;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    if (reader != null) reader.Close();
                }
                return filePath;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "CommonXmlManager|GetTestXML");
                return filePath;
            }
        }

        /// <summary>
        /// 加载XMl配置字典文件.
        /// </summary>
        /// <param name="entityName">需要加载的实体</param>
        /// <param name="languageName">当前所使用语言</param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> LoadEntitiesDictionary(string entityName, string languageName)
        {
            // Gives the same shape as GetEntityExtensionalProperties, but always reads the fixed
            // ExtendConfig/EntirtyConfigSetting.ewt file.
            Dictionary<string, Dictionary<string, string>> dic = new Dictionary<string, Dictionary<string, string>>();

            string path = System.AppDomain.CurrentDomain.BaseDirectory + "ExtendConfig/EntirtyConfigSetting.ewt";
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(path);//配置属性
            }
            catch
            {
                // An unreadable or malformed file gives null instead of an exception.
                return null;
            }
            try
            {
                XmlElement rootElement = doc.DocumentElement;
                if (rootElement != null)
                {
                    XmlNodeList nodelist = rootElement.SelectNodes("EntityRelation" + "/" + entityName + "/EntityAttribute");
                    if (nodelist != null)
                    {
                        foreach (XmlElement node in nodelist)
                        {
                            // Attribute names within one element are unique in well-formed XML, so
                            // ToDictionary does not meet duplicate keys here.
                            var dicColumn = node.Attributes.Cast<XmlAttribute>().ToDictionary(a => a.Name, a => a.Value);
                            if (node.SelectSingleNode(languageName) != null)//判断是否有LangName
                            {
                                XmlNode selectSingleNode = node.SelectSingleNode(languageName);
                                if (selectSingleNode != null)
                                {
                                    dicColumn.Add(languageName, selectSingleNode.InnerText);
                                }
                            }
                            // A missing EntityColumn attribute or a repeated EntityColumn value
                            // throws, and the catch below rethrows it.
                            dic.Add(node.Attributes["EntityColumn"].Value, dicColumn);
                        }
                    }
                }
                return dic;
            }
            catch (Exception ex)
            {
                // The new exception's message is the full text of the original, including its
                // stack trace, and the original is kept as InnerException.
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// 获取XML里实体的信息以及字段信息
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, object>> GetEntityProperty()
        {
            // For <Order Table="T_ORDER"><EntityAttribute EntityColumn="Id"/></Order> the result
            // holds dicEntity["Order"] = { "Table": "T_ORDER", "Order": { "Id": { "EntityColumn":
            // "Id" } } }: the entity's own attributes plus one entry, keyed by the entity name,
            // holding its columns.
            Dictionary<string, Dictionary<string, object>> dicEntity = new Dictionary<string, Dictionary<string, object>>();
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "ExtendConfig/EntirtyConfigSetting.ewt";
            XmlDocument doc = new XmlDocument();
            System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
            settings.IgnoreComments = true;//忽略文档里面的注释
            try
            {
                System.Xml.XmlReader reader = System.Xml.XmlReader.Create(path, settings);
                doc.Load(reader);//配置文件load进来
            }
            catch
            {
                // A file that cannot be opened or parsed gives null.
                return null;
            }
            try
            {
                // Takes the first child of the root named EntityRelation; if there is none this is
                // null and the loop throws, which is wrapped below.
                XmlElement rootElement = doc.DocumentElement["EntityRelation"];
                foreach (XmlElement xnEntity in rootElement.ChildNodes)//读取节点
                {
                    Dictionary<string, object> entityAttr = new Dictionary<string, object>();


                    foreach (XmlAttribute xnEntityAttribute in xnEntity.Attributes)//读取节点属性
                    {
                        entityAttr.Add(xnEntityAttribute.Name, xnEntityAttribute.Value);
                    }


                    Dictionary<string, Dictionary<string, string>> entityAttributeInfo
                        = new Dictionary<string, Dictionary<string, string>>();
                    // Every child element of the entity is treated as a column, whatever its name,
                    // not only EntityAttribute elements.
                    foreach (XmlElement xnEntityAttribute in xnEntity)
                    {
                        Dictionary<string, string> dicColumn = new Dictionary<string, string>();
                        foreach (XmlAttribute xaEntityAttribute in xnEntityAttribute.Attributes)//读取节点属性
                        {
                            dicColumn.Add(xaEntityAttribute.Name, xaEntityAttribute.Value);
                        }
                        // The language child is always looked up as "LangName" here, unlike the
                        // languageName parameter used by the other entity loaders.
                        if (xnEntityAttribute.SelectSingleNode("LangName") != null)//判断是否有LangName
                            dicColumn.Add("LangName", xnEntityAttribute.SelectSingleNode("LangName").InnerText);

                        // Each column element must carry EntityColumn, or the indexer throws
                        // KeyNotFoundException; a repeated value makes Add throw.
                        entityAttributeInfo.Add(dicColumn["EntityColumn"], dicColumn);
                    }
                    // If the entity element has an attribute with its own element name, this Add
                    // throws, because that key is already taken.
                    entityAttr.Add(xnEntity.Name, entityAttributeInfo);
                    dicEntity.Add(xnEntity.Name, entityAttr);
                }

                return dicEntity;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.ToString(), ex);
            }
        }

        /// <summary>
        /// 返回实体对应的字段
        /// </summary>
        /// <param name="entityAttribute"></param>
        /// <param name="entityName"></param>
        /// <returns></returns>
        public Dictionary<string, Dictionary<string, string>> GetEntityColums(Dictionary<string, Dictionary<string, object>> entityAttribute,
            string entityName)
        {

            Dictionary<string, Dictionary<string, string>> returnDictionary = null;
            // A missing entityName throws KeyNotFoundException from the indexer.
            foreach (var item in entityAttribute[entityName].Keys)
            {
                // Attribute values are strings, so with input from GetEntityProperty only the
                // column entry passes this cast; if several entries passed, the last one would
                // win.
                var tempDic = entityAttribute[entityName][item] as Dictionary<string, Dictionary<string, string>>;
                if (tempDic != null)
                {
                    returnDictionary = tempDic;
                }

            }
            // Null when no entry has the column dictionary type; otherwise the same instance held
            // in the input dictionary is returned, not a copy.
            return returnDictionary;
        }

    }
}
