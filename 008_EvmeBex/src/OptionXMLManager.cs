/*
 * Reads and writes individual settings in an XML options file under the application's base
 * directory. Nearly every path starts at a GlobalData root element. Each method loads the file
 * from scratch, finds its node by XPath or tag name, and setters save the whole document back, so
 * no parsed state is kept between calls. The one shared member is the static DataOperate, which
 * supplies the options XML as a string when GlobalSystemParam reports an online login; two getters
 * read from it instead of the file. Failures are caught inside each method: getters fall back to
 * false, null, an empty string, an empty dictionary or -1, and bool setters return false, usually
 * after logging through CommonFunctions.WriteExceptionLog.
 */
using ETRIMP_Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace EvmeBex  //导出模块得数据访问层
{
    public partial class OptionXMLManager
    {

        /// <summary>
        /// Static, so one instance is shared by every OptionXMLManager. It is used only in the
        /// online branches of GetYcsbYZOption and GetDLClientNsrdj_no, where its ReadXML result is
        /// parsed as the whole options document.
        /// </summary>
        public static DataOperate _dataOperate = new DataOperate();

        /// <summary>
        /// 获取option.xml的路径
        /// </summary>
        /// <returns></returns>
        private string GetOptionXMLPath()
        {
            // Plain string concatenation with no separator added, so the relative part in
            // ProjectData._fileDirectoryProFilePath must join cleanly onto BaseDirectory. Every
            // method calls this again rather than caching the path.
            return System.AppDomain.CurrentDomain.BaseDirectory + ProjectData._fileDirectoryProFilePath;
        }

        #region 是否提示及是否改发票号

        /// <summary>
        /// 是否修改发票号
        /// </summary>
        /// <returns></returns>
        public void GetHtNoForInvNo(out bool isUpdateInvNo, out bool isRemind)
        {
            // Both outputs are set to false first, so every early return and every caught
            // exception leaves them in a defined state.
            isUpdateInvNo = false;
            isRemind = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(this.GetOptionXMLPath());
                XmlNode xn = doc.SelectSingleNode("GlobalData/HtNoForInvNo");
                // A missing HtNoForInvNo section or a missing htnoType child is not an error: both
                // outputs simply stay false.
                if (xn == null)
                {
                    return;
                }
                XmlNode htnoType = xn.SelectSingleNode("htnoType");
                bool htnoFlag = htnoType != null;
                if (!htnoFlag)
                {
                    return;
                }
                // The element text drives isUpdateInvNo and its "value" attribute drives isRemind.
                // bool.TryParse accepts "true"/"false" in any case and yields false for anything
                // else, e.g. "1" gives false.
                bool.TryParse(htnoType.InnerText, out isUpdateInvNo);
                // If the "value" attribute is absent, the indexer returns null and the dereference
                // throws. isUpdateInvNo keeps whatever was parsed on the line above, and isRemind
                // stays false.
                bool.TryParse(htnoType.Attributes["value"].Value, out isRemind);
            }
            catch (Exception ex)
            {
                // The log entry is tagged with the options file path rather than a method name.
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
            }
        }

        #endregion

        #region 增值税发票保存
        /// <summary>
        /// 专用发票算数
        /// </summary>
        /// <param name="DeclarationWays">专普类型</param>
        /// <param name="AreaCode">地区代码</param>
        /// <returns></returns>
        public bool SaveYcsbYZValue(string DeclarationWays, string AreaCode)
        {
            try
            {
                // Both setting paths hang under the YcsbYZ section. When that section exists, each
                // child must exist too, or SelectSingleNode returns null and the method ends in
                // the catch with false.
                string yzPath = "GlobalData/YcsbYZ/YZ";
                string areaCodePath = "GlobalData/YcsbYZ/areaCode";
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings xmlSetings = new XmlReaderSettings();
                xmlSetings.IgnoreComments = true;
                XmlReader reader = XmlReader.Create(this.GetOptionXMLPath(), xmlSetings);
                doc.Load(this.GetOptionXMLPath());
                if (doc.SelectSingleNode("GlobalData/YcsbYZ") != null)
                {
                    // Existing section: only the two children's text is overwritten, and nothing
                    // is added.
                    doc.SelectSingleNode(yzPath).InnerText = DeclarationWays;
                    doc.SelectSingleNode(areaCodePath).InnerText = AreaCode;
                }
                else
                {
                    // Missing section: builds YcsbYZ with YZ and areaCode children under
                    // GlobalData. For ("1", "4400") it appends
                    // <YcsbYZ><YZ>1</YZ><areaCode>4400</areaCode></YcsbYZ>. If GlobalData itself
                    // is absent, globalData is null and the call fails with false.
                    XmlNode globalData = doc.SelectSingleNode("GlobalData");
                    XmlElement _root = doc.CreateElement("YcsbYZ");
                    XmlElement yz = doc.CreateElement("YZ");
                    yz.InnerText = DeclarationWays;
                    XmlElement AreaCodeOption = doc.CreateElement("areaCode");
                    AreaCodeOption.InnerText = AreaCode;
                    _root.AppendChild(yz);
                    _root.AppendChild(AreaCodeOption);
                    globalData.AppendChild(_root);
                }
                // The reader still holds the same file open, so it is closed before Save rewrites
                // that file.
                reader.Close();
                doc.Save(this.GetOptionXMLPath());
                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "OptionXMLManager.SaveYcsbYZValue()");
                return false;
            }
        }
        /// <summary>
        /// 取YcsbYZ节点下指定子节点的值
        /// </summary>
        /// <param name="key">子节点名称</param>
        /// <returns></returns>
        public string GetYcsbYZOption(string key)
        {
            // strValue starts empty. A caught exception returns whatever had been found before the
            // failure, which is an empty string when nothing was found.
            string strValue = string.Empty;
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // Online logins read the options XML from DataOperate rather than from disk. Both
                // branches then use the same YcsbYZ lookup.
                if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus._ONLINE)
                {
                    string userId = _dataOperate.ReadXML();
                    // With XmlResolver set to null, LoadXml does not fetch any external resources
                    // the supplied string refers to.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.LoadXml(userId);
                    if (xmlDocument.DocumentElement != null)
                    {
                        // Walks only the root's direct children. If several are named YcsbYZ, the
                        // last one wins because strValue is overwritten without breaking out of
                        // the loop.
                        foreach (XmlElement s in xmlDocument.DocumentElement.ChildNodes)
                        {
                            if (s.Name == "YcsbYZ")
                            {
                                // key is an XPath relative to YcsbYZ, typically "YZ" or "areaCode"
                                // as written by SaveYcsbYZValue. A missing child returns null, the
                                // InnerText access throws, and the catch returns the current
                                // strValue.
                                strValue = s.SelectSingleNode(key).InnerText;
                            }
                        }
                    }
                }
                else
                {
                    XmlReaderSettings readerSet = new XmlReaderSettings();
                    readerSet.IgnoreComments = true;
                    using (XmlReader xmlReader = XmlReader.Create(this.GetOptionXMLPath(), readerSet))
                    {
                        // The document is loaded from the path, not from xmlReader. The using
                        // block only keeps the reader open and then disposes it.
                        xmlDocument.Load(this.GetOptionXMLPath());

                        if (xmlDocument.DocumentElement != null)
                        {
                            foreach (XmlElement s in xmlDocument.DocumentElement.ChildNodes)
                            {
                                if (s.Name == "YcsbYZ")
                                {
                                    strValue = s.SelectSingleNode(key).InnerText;
                                }
                            }
                        }
                    }
                }
                // Reached in both login modes. The result is empty when the root has no YcsbYZ
                // child.
                return strValue;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "OptionXMLManager.GetYcsbYZOption()：" + key);
                return strValue;
            }
        }
        #endregion
        #region 3年期加计抵减
        /// <summary>
        /// 更改指定节点的值（节点不存在时在父节点下创建）
        /// </summary>
        /// <param name="xmlElementPath"></param>
        /// <param name="xmlValue"></param>
        /// <returns></returns>
        public bool SaveXmlElementValue(string xmlElementPath, string xmlValue)
        {
            // Writes one value at an arbitrary XPath. If the target is missing but its parent
            // exists, a new child is created under that parent.
            XmlReaderSettings readerSet = new XmlReaderSettings();
            try
            {
                XmlDocument doc = new XmlDocument();
                readerSet.IgnoreComments = true;
                XmlReader xmlReader = XmlReader.Create(this.GetOptionXMLPath(), readerSet);
                doc.Load(this.GetOptionXMLPath());

                XmlNode node = doc.SelectSingleNode(xmlElementPath);
                if (node != null)
                {
                    // Existing node: only its text changes, so any attributes and child elements
                    // are replaced by the text.
                    node.InnerText = xmlValue;
                }
                else
                {
                    // Splits at the last slash to get parent and child names. For
                    // "GlobalData/A/B", num is 12, so the parent path is "GlobalData/A" and the
                    // new element is B.
                    int num = xmlElementPath.LastIndexOf("/");
                    // A path with no slash (num = -1) or a leading one (num = 0) has no usable
                    // parent. The method returns true without writing anything.
                    if (num <= 0)
                    {
                        xmlReader.Close();
                        return true;
                    }
                    XmlNode parentnode = doc.SelectSingleNode(xmlElementPath.Substring(0, num));
                    XmlElement childNode = doc.CreateElement(xmlElementPath.Substring(num + 1));
                    childNode.InnerText = xmlValue;
                    // Only one level is created. If the parent path also does not exist,
                    // parentnode is null and the method returns false from the catch.
                    parentnode.AppendChild(childNode);
                }
                // The reader is closed before Save, as in SaveYcsbYZValue, because it holds the
                // same file open.
                xmlReader.Close();
                doc.Save(this.GetOptionXMLPath());
                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "Option.xml配置节点 " + xmlElementPath + " 设置出错！");
                return false;
            }
        }

        #endregion

        #region 更改option.xml中MDT节点的值
        /// <summary>
        /// 更改MDT节点的值
        /// </summary>
        /// <param name="isMDT">是否MDT节点</param>
        /// <param name="value">要修改的值</param>
        public bool SaveYcsbFKValue(bool isMDT, string value)
        {
            XmlReaderSettings readerSet = new XmlReaderSettings();
            try
            {
                string xml = "";
                // With isMDT true, the XPath is "MDT". It is evaluated from the document node, so
                // it matches only when the root element itself is named MDT.
                if (isMDT)
                {
                    xml = "MDT";
                }
                else
                {
                    xml = "";
                }
                XmlDocument doc = new XmlDocument();
                readerSet.IgnoreComments = true;
                XmlReader xmlReader = XmlReader.Create(this.GetOptionXMLPath(), readerSet);

                doc.Load(this.GetOptionXMLPath());
                XmlNode node = doc.SelectSingleNode(xml);
                // No node is created here. A null result makes this line throw, and the method
                // returns false.
                node.InnerText = value;
                xmlReader.Close();
                doc.Save(this.GetOptionXMLPath());
                return true;
            }
            catch (Exception ex)
            {
                // The log tag names UpdateMDTOption, not this method's name.
                CommonFunctions.WriteExceptionLog(ex, "OptionXMLManager.UpdateMDTOption()");
                return false;
            }
        }

        #endregion
        #region 更改option.xml文件中密码错误次数
        /// <summary>
        /// 更改option.xml文件中密码错误次数
        /// </summary>
        /// <param name="value">修改的值</param>
        /// <returns>成功返回True失败返回False</returns>
        public bool SaveKaPwdErrorCount(string value)
        {
            XmlReaderSettings readerSet = new XmlReaderSettings();
            try
            {
                // This path is also evaluated from the document node, so it matches only a root
                // element named KaPwdErrorCount.
                string xml = "KaPwdErrorCount";
                XmlDocument doc = new XmlDocument();
                readerSet.IgnoreComments = true;

                doc.Load(this.GetOptionXMLPath());
                XmlNode node = doc.SelectSingleNode(xml);
                // When there is no match, a KaPwdErrorCount element holding value is appended
                // under GlobalData. If GlobalData is missing, objRootNode is null and the method
                // returns false.
                if (node == null)
                {
                    //本节点不存在
                    XmlNode objRootNode = doc.SelectSingleNode("GlobalData");
                    XmlElement oXmlNode = doc.CreateElement("KaPwdErrorCount");
                    oXmlNode.InnerText = value;
                    objRootNode.AppendChild(oXmlNode);
                }
                else
                {
                    //有该节点
                    XmlReader xmlReader = XmlReader.Create(this.GetOptionXMLPath(), readerSet);
                    node.InnerText = value;
                    xmlReader.Close();
                }
                // Save runs on both branches, so the file is rewritten even when only the text
                // changed.
                doc.Save(this.GetOptionXMLPath());
                return true;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "Option.xml文件中密码错误次数设置出错!");
                return false;
            }
        }

        #endregion
        #region 是否修改开票MDT
        /// <summary>
        /// 取MDT节值
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public bool GetBoolValueFromOption(string nodeName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(this.GetOptionXMLPath());
                // nodeName is appended directly to the prefix in GlobalConfigInfo._skRoot, with no
                // separator added here. The caller's name must complete that prefix into a valid
                // XPath.
                XmlNode node = doc.SelectSingleNode(GlobalConfigInfo._skRoot + nodeName);
                bool flag = false;

                // A missing node reads as false, the same result as a node whose text is not a
                // boolean.
                if (node == null)
                {
                    return flag;
                }
                bool.TryParse(node.InnerText, out flag);

                return flag;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
                return false;
            }
        }
        #endregion
        #region 取指定节点的值
        /// <summary>
        /// 取option.xml中第一个名为nodeName的节点的值, 没有该节点时返回null
        /// </summary>
        /// <param name="nodeName">节点名称</param>
        /// <returns></returns>
        public string FindNodeInnerText(string nodeName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(this.GetOptionXMLPath());
                // GetElementsByTagName searches the whole document at any depth in document order.
                // If two elements share the name, the first one in the file is used, wherever it
                // sits.
                XmlNodeList nodes = doc.GetElementsByTagName(nodeName);
                // Null means the element is absent. A present but empty element returns an empty
                // string, so callers can tell the two cases apart.
                return nodes.Count == 0 ? null : nodes[0].InnerText;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
                return null;
            }
        }
        #endregion
        #region 取EMAIL参数
        /// <summary>
        /// 取Email参数
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> EmailSettingGetNode()
        {
            // The dictionary is created outside the try, so a failure still returns a usable
            // instance: empty, or partly filled if an attribute was missing.
            Dictionary<string, string> dicemail = new Dictionary<string, string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                var readerSet = new XmlReaderSettings();
                // Ignoring comments matters here. Cast<XmlElement>() below would throw on a
                // comment child of EmailSetting.
                readerSet.IgnoreComments = true;
                using (var xmlReader = XmlReader.Create(this.GetOptionXMLPath(), readerSet))
                {
                    doc.Load(xmlReader);
                    XmlNode node = doc.SelectSingleNode("GlobalData/EmailSetting");

                    if (node != null)
                    {
                        // Only the first NormalInvoice child is used because of the break, so the
                        // four keys are added once and Add cannot hit a duplicate key.
                        foreach (XmlElement s in node.ChildNodes.Cast<XmlElement>())
                        {
                            if (s.Name == "NormalInvoice")
                            {
                                // Each attribute must be present. A missing one throws at its
                                // line, leaving the earlier keys in the returned dictionary; for
                                // example, without mailTitle only htmlFilePath is returned.
                                dicemail.Add("htmlFilePath", s.Attributes["htmlFilePath"].Value);
                                dicemail.Add("mailTitle", s.Attributes["mailTitle"].Value);
                                dicemail.Add("promptInfo", s.Attributes["promptInfo"].Value);
                                dicemail.Add("promptInfoCheck", s.Attributes["promptInfoCheck"].Value);
                                break;

                            }

                        }
                    }
                }

                return dicemail;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
                return dicemail;
            }
        }
        /// <summary>
        /// 代开电子票邮件配置节点取得
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> WZFEmailSettingGetNode()
        {
            // Same procedure as EmailSettingGetNode, but it reads the JBInvoice entry under
            // WZFEmailSetting. The result uses the same four keys.
            Dictionary<string, string> dicemail = new Dictionary<string, string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                var readerSet = new XmlReaderSettings();
                readerSet.IgnoreComments = true;
                using (var xmlReader = XmlReader.Create(this.GetOptionXMLPath(), readerSet))
                {
                    doc.Load(xmlReader);
                    XmlNode node = doc.SelectSingleNode("GlobalData/WZFEmailSetting");

                    if (node != null)
                    {
                        // Stops at the first JBInvoice child. A section with no such child returns
                        // an empty dictionary without logging.
                        foreach (XmlElement s in node.ChildNodes.Cast<XmlElement>())
                        {
                            if (s.Name == "JBInvoice")
                            {
                                // A missing attribute throws here. The caught exception returns
                                // the keys added before it.
                                dicemail.Add("htmlFilePath", s.Attributes["htmlFilePath"].Value);
                                dicemail.Add("mailTitle", s.Attributes["mailTitle"].Value);
                                dicemail.Add("promptInfo", s.Attributes["promptInfo"].Value);
                                dicemail.Add("promptInfoCheck", s.Attributes["promptInfoCheck"].Value);
                                break;

                            }

                        }
                    }
                }

                return dicemail;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
                return dicemail;
            }
        }
        /// <summary>
        /// 取代理邮件模板节点
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> ProEmailSettingGetNode()
        {
            // Same procedure again for the certificate entry under ProEmailSetting, so all three
            // email getters return dictionaries with identical keys.
            Dictionary<string, string> dicemail = new Dictionary<string, string>();
            try
            {
                XmlDocument doc = new XmlDocument();
                var readerSet = new XmlReaderSettings();
                readerSet.IgnoreComments = true;
                using (var xmlReader = XmlReader.Create(this.GetOptionXMLPath(), readerSet))
                {
                    doc.Load(xmlReader);
                    XmlNode node = doc.SelectSingleNode("GlobalData/ProEmailSetting");

                    if (node != null)
                    {
                        foreach (XmlElement s in node.ChildNodes.Cast<XmlElement>())
                        {
                            // Only the first certificate child is read. Other children are skipped
                            // and, because comments are ignored, do not break the cast.
                            if (s.Name == "certificate")
                            {
                                dicemail.Add("htmlFilePath", s.Attributes["htmlFilePath"].Value);
                                dicemail.Add("mailTitle", s.Attributes["mailTitle"].Value);
                                dicemail.Add("promptInfo", s.Attributes["promptInfo"].Value);
                                dicemail.Add("promptInfoCheck", s.Attributes["promptInfoCheck"].Value);
                                break;

                            }

                        }
                    }
                }

                return dicemail;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
                return dicemail;
            }
        }
        #endregion
        #region 判断NodePath是否包含指定的节点路径
        /// <summary>
        /// Plain substring test, ordinal and case-sensitive, against four fixed fragments.
        /// "GlobalData/YcsbYZ/YZ" matches through "YcsbYZ", and so does any longer path that
        /// contains one of the fragments; "globaldata/ycsbyz" does not match.
        /// </summary>
        public bool GetContainsBool(string nodePath)
        {
            List<string> EmailSuffixList = new List<string>();
            EmailSuffixList.Add("HtNoForInvNo/htnoType");
            EmailSuffixList.Add("KaPwdErrorCount");
            EmailSuffixList.Add("EmailSetting/mailSuffixList");
            EmailSuffixList.Add("YcsbYZ");
            foreach (string strItem in EmailSuffixList)
            {
                if (nodePath.Contains(strItem))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region 更改判断值（节点为空 创建）并修改属性值
        public bool TheFirstValidationUpdate(string Key, string Xvalue)
        {
            try
            {
                // When the options file does not exist, an empty file with just a GlobalData root
                // is written first, so the rest of the method always has a document to load.
                string node = this.GetOptionXMLPath();
                bool falg = File.Exists(node);
                XmlDocument doc;
                XmlElement root;
                if (!falg)
                {
                    XmlDocument newDoc = new XmlDocument();
                    XmlElement globalData = newDoc.CreateElement("GlobalData");
                    newDoc.AppendChild(globalData);
                    newDoc.Save(node);
                }
                doc = new XmlDocument();
                doc.Load(node);
                XmlNode objParent = doc.SelectSingleNode("GlobalData");
                // Entries are told apart by their Key attribute. Key is placed inside single
                // quotes in the XPath, so a Key containing a single quote makes the expression
                // invalid, and the catch returns false.
                XmlNode LoginModAddDOM = doc.SelectSingleNode("GlobalData/LoginModAdd[@Key='" + Key + "']");
                if (objParent == null)
                {
                    return false;
                }
                if (LoginModAddDOM == null)
                {
                    // New entry: for ("Tax", "true") this appends <LoginModAdd Key="Tax"
                    // Value="true"/> under GlobalData. GetTheFirstValidation reads it back.
                    root = doc.CreateElement("LoginModAdd");
                    XmlAttribute CompetenceName = doc.CreateAttribute("Key");
                    CompetenceName.InnerText = Key;
                    XmlAttribute CompetenceValue = doc.CreateAttribute("Value");
                    CompetenceValue.InnerText = Xvalue;
                    root.Attributes.Append(CompetenceName);
                    root.Attributes.Append(CompetenceValue);
                    objParent.AppendChild(root);
                }
                else
                {
                    XmlElement SaveXmlElement = (XmlElement)LoginModAddDOM;
                    // Existing entry: Key is set to the value it already matched, so in effect
                    // only Value changes.
                    SaveXmlElement.SetAttribute("Key", Key);
                    SaveXmlElement.SetAttribute("Value", Xvalue);
                }
                doc.Save(node);
                return true;

            }
            catch (Exception)
            {
                return false;
            }

        }
        #endregion

        #region 取值（是否第一次税源登记检查）
        /// <summary>
        /// 取值（是否第一次税源登记检查）
        /// </summary>
        /// <param name="Key">节点名称</param>
        /// <returns></returns>
        public bool GetTheFirstValidation(string Key)
        {
            // Reads the Value attribute that TheFirstValidationUpdate writes. A missing entry, a
            // missing attribute or non-boolean text all give false.
            bool isResult = false;
            string node = this.GetOptionXMLPath();
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings readerSet = new XmlReaderSettings();
                readerSet.IgnoreComments = true;
                using (XmlReader xmlReader = XmlReader.Create(node, readerSet))
                {
                    string strValue = string.Empty;
                    doc.Load(xmlReader);
                    XmlNode xnNode = doc.SelectSingleNode("GlobalData/LoginModAdd[@Key='" + Key + "']");
                    // Both checks are needed. An entry without a Value attribute leaves strValue
                    // empty, and TryParse of an empty string yields false.
                    if (xnNode != null && xnNode.Attributes["Value"] != null)
                    {
                        strValue = xnNode.Attributes["Value"].Value;
                    }
                    bool.TryParse(strValue, out isResult);
                }
                return isResult;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
                return isResult;
            }
        }
        #endregion


        #region   取得客户端can文件是否上传获取想对应的Value值
        /// <summary>
        /// 取得客户端can文件是否上传获取想对应的Value值
        /// </summary>
        /// <returns></returns>
        public bool GetFilingDocuments()
        {
            bool falg = false;
            string node = this.GetOptionXMLPath();
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings readerSet = new XmlReaderSettings();
                readerSet.IgnoreComments = true;
                using (XmlReader xmlReader = XmlReader.Create(node, readerSet))
                {
                    doc.Load(xmlReader);
                    // Reads the Value attribute of GlobalData/HySdaccj. If the node or the
                    // attribute is missing, the dereference throws, and the method logs and
                    // returns false.
                    bool.TryParse(doc.SelectSingleNode("GlobalData/HySdaccj").Attributes["Value"].Value, out falg);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
                return false;
            }
            return falg;
        }
        #endregion
        #region 判断（客户端持保存文件是否上传保存CAN）节点是否不存在
        /// <summary>
        /// 判断（客户端持保存文件是否上传保存CAN）节点是否不存在
        /// </summary>
        /// <returns></returns>
        public bool GetUpdateBgdDocuments()
        {
            String node = this.GetOptionXMLPath();
            try
            {
                // As in TheFirstValidationUpdate, a missing options file is created with an empty
                // GlobalData root before loading. This is a side effect of what otherwise reads as
                // a query.
                bool falg = File.Exists(node);
                if (!falg)
                {
                    XmlDocument newDoc = new XmlDocument();
                    XmlElement ob_element = newDoc.CreateElement("GlobalData");
                    newDoc.AppendChild(ob_element);
                    newDoc.Save(node);
                }
                XmlDocument doc = new XmlDocument();
                doc.Load(node);
                if (doc.SelectSingleNode("GlobalData/UpdateBgdDocuments/") != null)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
                return false;
            }
            return true;
        }
        #endregion
        #region 创建节点供（客户端持保存修改证件是否上传CAN）Value值
        /// <summary>
        /// 创建节点供（客户端持保存修改证件是否上传CAN）
        /// </summary>
        public void CreateUpdateBgdDocuments()
        {
            String node = this.GetOptionXMLPath();
            try
            {
                // Creates the file with an empty GlobalData root if needed, so the section below
                // has a parent to attach to.
                bool ety = File.Exists(node);
                if (!ety)
                {
                    XmlDocument newDoc = new XmlDocument();
                    XmlElement rootElement = newDoc.CreateElement("GlobalData");
                    newDoc.AppendChild(rootElement);
                    newDoc.Save(node);
                }
                XmlDocument doc = new XmlDocument();
                doc.Load(node);
                XmlNode GlobalData = doc.SelectSingleNode("GlobalData");
                ety = doc.SelectSingleNode("GlobalData/UpdateBgdDocuments/") != null;
                if (!ety)
                {
                    // The default entry is <UpdateBgdDocuments Key="tag" Value="false"/>. The file
                    // is saved only when this element is appended; otherwise it is left untouched.
                    XmlElement ob_element = doc.CreateElement("UpdateBgdDocuments");
                    XmlAttribute CompetenceName = doc.CreateAttribute("Key");
                    CompetenceName.InnerText = "tag";
                    XmlAttribute CompetenceValue = doc.CreateAttribute("Value");
                    CompetenceValue.InnerText = "false";
                    ob_element.Attributes.Append(CompetenceName);
                    ob_element.Attributes.Append(CompetenceValue);
                    GlobalData.AppendChild(ob_element);
                    doc.Save(node);
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
            }
        }
        #endregion

        #region 更改数据导出路径
        /// <summary>
        /// 保存数据备份的路径
        /// </summary>
        /// <param name="DeclarationWays"></param>
        /// <returns></returns>
        public bool SaveDataExportValue(string DeclarationWays)
        {
            String node = this.GetOptionXMLPath();
            try
            {
                // This path is evaluated from the document node, so it matches only when the root
                // element is named ExportSetting. If it does not match, the null dereference below
                // makes the method return false.
                String xml = "ExportSetting/Data";
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings readerSet = new XmlReaderSettings();
                readerSet.IgnoreComments = true;
                XmlReader reader = XmlReader.Create(node, readerSet);
                doc.Load(node);
                doc.SelectSingleNode(xml).InnerText = DeclarationWays;
                // The reader is closed before Save because it holds the same file open.
                reader.Close();
                doc.Save(node);
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, "OptionXMLManger.SaveDataExportValue()");
                return false;
            }
            return true;
        }
        #endregion

        #region 获取ETax国地拆分最大次数
        /// <summary>
        /// 获取ETax国地拆分最大次数
        /// </summary>
        public int GetETaxDetectMaxCount()
        {
            int result;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(this.GetOptionXMLPath());
                XmlNode Objparent = doc.SelectSingleNode("GlobalData");
                bool flag = null != Objparent;
                if (flag)
                {
                    XmlNode ObjNode = Objparent.SelectSingleNode("ETaxDetectMaxCount");
                    bool flag2 = null != ObjNode;
                    if (flag2)
                    {
                        // Convert.ToInt32 accepts an optionally signed integer in text, e.g. "5"
                        // gives 5. Empty or non-numeric text throws FormatException, and a value
                        // beyond the int range throws OverflowException; both end in the catch
                        // with -1.
                        result = Convert.ToInt32(ObjNode.InnerText);
                        return result;
                    }
                }
                // -1 marks "not configured". It covers both a missing GlobalData root and a
                // missing ETaxDetectMaxCount child.
                result = -1;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
                result = -1;
            }
            return result;
        }
        #endregion

        #region 获取税局本地客户端的纳税人识别号
        /// <summary>
        /// 获取税局本地客户端的纳税人识别号
        /// </summary>
        /// <returns></returns>
        public string GetDLClientNsrdj_no()
        {
            string result;
            try
            {
                XmlDocument doc = new XmlDocument();
                // The source depends on login state: online parses the string from DataOperate,
                // offline loads the file. Both then use the same lookup below.
                if (GlobalSystemParam.CurrentLoginStatus == CommonEnum.LoginStatus._ONLINE)
                {
                    string userId = _dataOperate.ReadXML();
                    doc.XmlResolver = null;
                    doc.LoadXml(userId);
                }
                else
                {
                    XmlReaderSettings readerSet = new XmlReaderSettings();
                    readerSet.IgnoreComments = true;
                    XmlReader xmlReader = XmlReader.Create(this.GetOptionXMLPath(), readerSet);
                    try
                    {
                        doc.Load(xmlReader);
                    }
                    finally
                    {
                        // The reader is closed in finally so the file handle is released even when
                        // parsing fails.
                        xmlReader.Close();
                    }
                }
                // A missing DLClientNsrdj_no node throws on the InnerText access, and the catch
                // returns an empty string. The log still names the file path, even in online mode.
                result = doc.SelectSingleNode("GlobalData/DLClientNsrdj_no").InnerText;
            }
            catch (Exception ex)
            {
                CommonFunctions.WriteExceptionLog(ex, this.GetOptionXMLPath());
                result = "";
            }
            return result;
        }
        #endregion
    }

}
