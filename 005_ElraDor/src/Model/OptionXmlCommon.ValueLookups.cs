/*
 * Reads and writes settings in the XML option file found at GetServerXmlPath(). Every method
 * builds a fresh XmlDocument on each call, so nothing is cached and each call sees the file as it
 * is on disk at that moment. GetOneNodeInnertext and GetDLClientVersions take the XML from
 * _dataOperate instead of the file when the login status is DatabaseInformationErrorLogin. The
 * other methods always use the file. Reads log any exception and return a fallback value. Writers
 * load the document, change nodes, and save it back to the same path, returning false or nothing
 * on failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;

namespace ElraDor.Model
{
    public partial class OptionXmlCommon
    {
        /// <summary>
        /// Whether the option file's ProductMode node holds the given product code (the AI download
        /// shows its declaration check only in one product mode).
        /// </summary>
        public bool IsProductMode(string productCode)
        {
            // The comparison ignores case, so a stored "abc" matches a productCode of "ABC".
            return string.Equals(GetOneNodeInnertext("ProductMode"), productCode, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>true when the option file's "ShowTemplateColumn" node is true (the data check's template columns shown)</summary>
        public bool ReadXmlModel()
        {
            // bool.TryParse accepts "true" or "True", and surrounding whitespace. Any other text,
            // such as "yes" or "1", leaves show false, as does the fallback text returned on a
            // read error.
            bool show;
            bool.TryParse(GetOneNodeInnertext("ShowTemplateColumn"), out show);
            return show;
        }

        /// <summary>
        /// node is an XPath expression evaluated from the document node. A bare name such as
        /// "ProductMode" matches only a root element with that name, while a path starting with
        /// "//" searches the whole tree. isBool picks the fallback: "false" when set, otherwise an
        /// empty string.
        /// </summary>
        public String GetOneNodeInnertext(String node, bool isBool = false)
        {
            try
            {//解析server.xml
                XmlDocument doc = new XmlDocument();

                // In this login state the option XML comes as a string from the data layer rather
                // than from the file on disk.
                if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus == ETRIMP_Common.CommonEnum.LoginStatus.DatabaseInformationErrorLogin)
                {
                    string xmlStr = _dataOperate.GetOptionXmlStringByVersion();
                    doc.LoadXml(xmlStr);
                }
                else
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;//忽略文档里面的注释
                    using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings ))
                    {
                        doc.Load(reader);
                    }
                }
                // When nothing matches, SelectSingleNode returns null and reading InnerText
                // throws. The catch below turns that into the fallback value, so a missing node
                // and a broken file look the same to callers.
                return doc.SelectSingleNode(node).InnerText;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon");
                if (isBool)
                {
                    return "false";
                }
                return "";
            }
        }

        /// <summary>
        /// The option value stored under the given key (read as GetOneNodeInnertext reads a node; "false" when absent).
        /// </summary>
        public String GetValueByEntityID(String entityID)
        {
            // Passing true makes a missing or unreadable key come back as "false", so callers can
            // hand the result straight to bool.Parse.
            return GetOneNodeInnertext(entityID, true);
        }

        /// <summary>
        /// The option text stored under the given key ("" when absent).
        /// </summary>
        public String GetValue(String key)
        {
            return GetOneNodeInnertext(key);
        }

        /// <summary>
        ///读取获取报关单 单证版本号
        /// </summary>
        public String GetDLClientVersions()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // The same source switch as in GetOneNodeInnertext: in this login state the XML
                // string comes from the data layer.
                if (ETRIMP_Common.GlobalSystemParam.CurrentLoginStatus == ETRIMP_Common.CommonEnum.LoginStatus.DatabaseInformationErrorLogin)
                {
                    string xmlStr = _dataOperate.GetOptionXmlStringByVersion();
                    doc.LoadXml(xmlStr);
                }
                else
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;//忽略文档里面的注释
                    using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings))
                    {
                        doc.Load(reader);
                    }
                }
                // Reads the value attribute of the first ClientVersion element under a DLVersion
                // element anywhere in the tree. A missing node or attribute throws and yields an
                // empty string.
                return doc.SelectSingleNode("//DLVersion/ClientVersion").Attributes["value"].Value;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon");
                return "";
            }
        }

        /// <summary>
        ///读取获取报关单 单证版本号
        /// </summary>
        public String GetNormalClientVersions()
        {
            try
            {
                // Unlike GetDLClientVersions, this always reads the file, whatever the login
                // status.
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings))
                {
                    doc.Load(reader);
                }
                return doc.SelectSingleNode("//DLVersion/ClientVersion").Attributes["value"].Value;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon");
                return "";
            }
        }

        /// <summary>
        /// 取得是否关联单证是否显示确认排序选项
        /// </summary>
        /// <returns></returns>
        public bool GetAssociationNoOrderByWays()
        {
            // The starting value is true. If the node or attribute is missing, the exception path
            // also returns true. But bool.TryParse sets its out value to false when parsing fails,
            // so an unparsable attribute such as "Y" gives false, not true.
            bool IsOrderBy = true;
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings))
                {
                    doc.Load(reader);
                    bool.TryParse(doc.SelectSingleNode("//VoucherNo/OrderByWays").Attributes["value"].Value, out IsOrderBy);
                }

                return IsOrderBy;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon");
                return true;
            }
        }

        /// <summary>
        /// 获取在线申报XML配置数据
        /// </summary>
        /// <param name="key">要获取的数据key</param>
        /// <returns>值</returns>
        public String GetOnlineDeclarationOption(string key)
        {
            String keyValue = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings))
                {
                    doc.Load(reader);
                    // With comments ignored, every child of OnlineDeclaration can be cast to
                    // XmlElement in the foreach. A comment node there would throw an
                    // InvalidCastException.
                    XmlNodeList nodeIe527 = doc.SelectSingleNode("//OnlineDeclaration").ChildNodes;
                    foreach (XmlElement xmlChild in nodeIe527)
                    {
                        if (xmlChild.Name == @"Ke527Pwdpath")
                        {
                            // key names an attribute on the Ke527Pwdpath element. If several such
                            // elements exist, the last one wins. If the attribute is missing, the
                            // indexer returns null and the exception path returns whatever value
                            // was found before it.
                            keyValue = xmlChild.Attributes[key].Value;
                        }
                    }
                }
                return keyValue;
            }
            catch (Exception ex)
            {
                // The key is appended to the log source so the failing lookup can be identified in
                // the exception log.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon.GetOnlineDeclarationOption" + key);
                return keyValue;
            }
        }
        /// <summary>
        /// 设置YCSB从配文件目录地址
        /// </summary>
        /// <param name="value">地址</param>
        public bool SaveYcsbFKPathValue(bool isMDT, string value)
        {
            try
            {
                string employeeCode = "";
                // isMDT picks which section is updated: SistersSubValue when true, SistersValue
                // when false.
                if (isMDT)
                {
                    employeeCode = @"//SistersSubValue/YcsbFKPath";
                }
                else
                {
                    employeeCode = @"//SistersValue/YcsbFKPath";
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(GetServerXmlPath());
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                var textNode = doc.SelectSingleNode(employeeCode);
                // When the node exists, only its text is replaced and the file is saved. Other
                // settings in the file are written back as loaded.
                if (textNode != null)
                {
                    using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings))
                    {
                        doc.Load(GetServerXmlPath());
                        doc.SelectSingleNode(employeeCode).InnerText = value;
                    }
                    doc.Save(GetServerXmlPath());
                }
                else  //节点不存在创建节点
                {
                    // A new node goes under SistersSubValue or SistersValue. That section must
                    // exist, or AppendChild throws and false is returned.
                    XmlNode createNode = doc.SelectSingleNode(@"//SistersValue");
                    // createNode starts as the SistersValue section and is replaced by
                    // SistersSubValue for the MDT case. Either way, the new YcsbFKPath element is
                    // appended as the last child of that section.
                    if (isMDT)
                    {
                        createNode = doc.SelectSingleNode(@"//SistersSubValue");
                        XmlElement pathNode = doc.CreateElement(@"YcsbFKPath");
                        pathNode.InnerText = value;
                        createNode.AppendChild(pathNode);
                    }
                    else
                    {
                        XmlElement pathNode = doc.CreateElement(@"YcsbFKPath");
                        pathNode.InnerText = value;
                        createNode.AppendChild(pathNode);
                    }
                    doc.Save(GetServerXmlPath());
                }
                // true is returned only after a successful Save. Any exception, including a
                // missing section, returns false instead.
                return true;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon.SaveYcsbFKPathValue");
                return false;
            }
        }
        /// <summary>
        /// 取得税费退返记录保存时 商品中的行邮税号为空时是否允许通过
        /// </summary>
        /// <returns></returns>
        public List<string> GetIsTaxRebateByTdcodes()
        {
            List<string> values = new List<string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings))
                {
                    doc.Load(reader);
                    // When TaxArticleValue is missing, the list stays empty. When it exists, it
                    // holds the inner text of each child element in document order; for example,
                    // children "A" and "B" give ["A", "B"].
                    XmlNode node = doc.SelectSingleNode(@"//BackingTaxSetting/TaxArticleValue");
                    if (node != null)
                    {
                        XmlNodeList nodes = node.ChildNodes;
                        values.AddRange(nodes.Cast<XmlElement>().Select(item => item.InnerText));
                    }
                }

                return values;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon");
                // On an exception, the list returned holds whatever had been collected up to that
                // point, which is at most the items added before the failure.
                return values;
            }
        }
        public string GetRemoteDeclarationPath()
        {
            try
            {
                string AppUserName = "";
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings))
                {
                    doc.Load(GetServerXmlPath());
                    // A missing RemoteDeclaration/AppUserNamePath node or value attribute throws.
                    // The catch then returns null, not an empty string, so callers must check for
                    // null.
                    AppUserName = doc.SelectSingleNode(@"//RemoteDeclaration/AppUserNamePath").Attributes["value"].Value;
                }
                return AppUserName;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon.GetRemoteDeclarationPath");
                return null;
            }
        }

        public string GetKaPwdErrorCount()
        {
            String keyValue = string.Empty;
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings))
                {
                    doc.Load(reader);
                    // Scans every child of the first LogonSetting element. If several are named
                    // KaPwdErrorCount, the last one's value attribute wins, and the value is
                    // returned as text, not as a number.
                    XmlNodeList nodeIe527 = doc.SelectSingleNode("//LogonSetting").ChildNodes;
                    foreach (XmlElement xmlChild in nodeIe527)
                    {
                        if (xmlChild.Name == @"KaPwdErrorCount")
                        {
                            keyValue = xmlChild.Attributes["value"].Value;
                        }
                    }
                }
                return keyValue;
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon.GetKaPwdErrorCount");
                return keyValue;
            }
        }

        /// <summary>
        /// 设置发票号和关务发票号
        /// </summary>
        /// <param name="innerText">值</param>
        /// <param name="attributeValue">属性值</param>
        public void SetHtNoForInvNo(string innerText = "", string attributeValue = "")
        {
            // Both arguments must be non-blank for a value to be written. The default empty
            // arguments only make sure the InvNo node exists.
            XmlElement pwdPathNode;
            try
            {
                XmlDocument doc = new XmlDocument();
                // When the file is missing, a new document with a DLNum root is created and saved
                // at the option file path. The load that follows then finds DLNum.
                if (!File.Exists(GetServerXmlPath()))
                {
                    XmlElement rootNode = doc.CreateElement(@"DLNum");
                    doc.AppendChild(rootNode);
                    doc.Save(GetServerXmlPath());
                }

                doc.Load(GetServerXmlPath());
                XmlNode createNode = doc.SelectSingleNode(@"//DLNum");
                // If the file exists but has no DLNum element, the method returns without writing
                // anything.
                if (createNode == null)
                {
                    return;
                }

                XmlNode textNode = createNode.SelectSingleNode(@"InvNo");
                if (textNode != null)
                {
                    // Blank or whitespace in either argument leaves the existing InvNo untouched
                    // and skips the save.
                    if (!string.IsNullOrWhiteSpace(innerText) && !string.IsNullOrWhiteSpace(attributeValue))
                    {
                        textNode.InnerText = innerText;
                        textNode.Attributes["value"].Value = attributeValue;
                        doc.Save(GetServerXmlPath());
                    }
                }
                else  //节点不存在创建节点
                {
                    // A newly created InvNo always starts with empty text and an empty value
                    // attribute, even when arguments were passed. For example,
                    // SetHtNoForInvNo("A", "B") on a file without InvNo creates an empty node, and
                    // only a second identical call stores "A" and "B".
                    pwdPathNode = doc.CreateElement(@"InvNo");
                    pwdPathNode.InnerText = "";
                    pwdPathNode.SetAttribute("value", "");
                    createNode.AppendChild(pwdPathNode);
                    doc.Save(GetServerXmlPath());
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon");
            }
        }

        /// <summary>
        /// 邮箱配置信息
        /// </summary>
        /// <param name="dic"></param>
        public void EmailSettingSaveNode(Dictionary<string, string> dic)
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings))
                {
                    doc.Load(reader);
                    XmlNode nodes = doc.SelectSingleNode(@"//EmailSetting");
                    if (nodes != null)
                    {
                        XmlNodeList xnl = nodes.ChildNodes;
                        foreach (XmlElement node in xnl.Cast<XmlElement>())
                        {

                            if (node.Name == @"EmailServerConfig")
                            {
                                // dic must hold all four keys. A missing key throws
                                // KeyNotFoundException, which is caught and logged, and nothing is
                                // saved.
                                node.SetAttribute("EmailPasswor", dic["EmailPasswor"]);
                                node.SetAttribute("EmailAddress", dic["EmailAddress"]);
                                node.SetAttribute("EmailServerAddress", dic["EmailServerAddress"]);
                                node.SetAttribute("EmailPort", dic["EmailPort"]);
                            }
                            // The reader still has the file open inside the using block. Closing
                            // it first releases the file so that Save can write to the same path.
                            reader.Close();
                            doc.Save(GetServerXmlPath());
                            return;

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon.EmailSettingSaveNode");

            }
        }
        /// <summary>
        /// 取得 是否启用集中报关报检导出
        /// </summary>
        /// <returns></returns>
        public bool GetDetailCollectingImport()
        {
            // The same rule as GetAssociationNoOrderByWays applies. A missing ImpExpAutoMatch
            // element keeps the default true, an unparsable DetailCollection attribute gives
            // false, and an exception returns whatever value was set so far.
            bool DetailCollection = true;
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;//忽略文档里面的注释
                using (XmlReader reader = XmlReader.Create(GetServerXmlPath(), settings))
                {
                    doc.Load(reader);
                    XmlNodeList nodeIe527 = doc.SelectSingleNode("//ImpExpDeclareSetting").ChildNodes;
                    foreach (XmlElement xmlChild in nodeIe527)
                    {
                        if (xmlChild.Name == @"ImpExpAutoMatch")
                        {
                            bool.TryParse(xmlChild.Attributes["DetailCollection"].Value, out DetailCollection);
                        }
                    }

                }

                return DetailCollection;
            }
            catch (Exception ex)
            {
                // The log source names GetKaPwdErrorCount, so failures here are logged under that
                // method's name.
                ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "OptionXmlCommon.GetKaPwdErrorCount");
                return DetailCollection;
            }
        }

    }
}
