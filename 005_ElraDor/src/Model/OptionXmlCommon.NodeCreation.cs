/*
 * Ensures the options XML file at doc_path holds the nodes the settings code expects, reads and
 * updates a few of its values, and does all of this against the file on disk. Each Create method
 * follows the same sequence. If IsCreatedOptions reports no file, it writes an ETRIMP/Option
 * skeleton. It then loads the file, looks for its own node and, only when that node is absent,
 * appends defaults and saves. SetIsTaxRebateByTdcodes rewrites attributes of one entry under
 * EtlDeclare/AccordingTaxRebate, and GetIsMatchingDocumentsNewEdition reads a boolean flag under
 * Option. Exceptions raised in the method bodies are logged through ExceptionBLL.AddExceptionLog
 * and not rethrown, so callers see no failure.
 */
using EvmeBex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using Microsoft.Win32;
using CaldaNia;

namespace ElraDor.Model
{
    public partial class OptionXmlCommon
    {
        /// <summary>
        ///  考虑退税管理
        /// </summary>
        /// <param name="tdcode">tdcode</param>
        /// <param name="isTaxRebate">是否退 ? "是" : "否"</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIsTaxRebateByTdcodes(string tdcode, string isTaxRebate)
        {
            // Whitespace-only text nodes are dropped on load, so ChildNodes holds only markup. A
            // child that is not an element fails the XmlElement cast in the query below, and an
            // element without a tdcode attribute makes Attributes["tdcode"].Value throw. Either
            // case lands in the catch and leaves the file untouched.
            try
            {
                XmlDocument doc = new XmlDocument();
                var settings = new XmlReaderSettings
                {
                    IgnoreWhitespace = true
                };

                using (XmlReader reader = XmlReader.Create(doc_path, settings))
                {
                    doc.Load(reader);
                    // If the AccordingTaxRebate section is missing, or no child has the requested
                    // tdcode, the method ends without saving.
                    XmlNode managerNode = doc.SelectSingleNode("/ETRIMP/EtlDeclare/AccordingTaxRebate");
                    if (managerNode != null)
                    {
                        //查询Attribute="tdcode"的节点集合

                        var nodeCollection = from XmlElement node in managerNode.ChildNodes
                                             where node.Attributes["tdcode"].Value == tdcode
                                             select node;
                        foreach (XmlElement element in nodeCollection)
                        {
                            // Entries seeded as IsDefault="true" are flipped to "false" once a
                            // value is written here. IsTaxRebate takes the caller's string
                            // verbatim, with no validation.
                            element.SetAttribute("IsDefault", "false");
                            element.SetAttribute("IsTaxRebate", isTaxRebate);
                            // The reader still holds doc_path open, so it is disposed before
                            // doc.Save reopens the same path for writing. The later Dispose from
                            // the using block is then a repeated call.
                            reader.Dispose();
                            doc.Save(doc_path);
                            // Returning inside the loop means only the first element with a
                            // matching tdcode is changed, and any later duplicates keep their old
                            // attributes.
                            return;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionBLL.AddExceptionLog(ex, "SetIsTaxRebateByTdcodes");
            }

        }

        /// <summary>
        /// 创建：Option / OptionItems / Tdcodes
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateTdcodesNode()
        {
            XmlElement element = null;
            try
            {
                XmlDocument doc = new XmlDocument();

                // When IsCreatedOptions reports no options file, a file containing only an ETRIMP
                // root with an empty Option element is written before the load below.
                if (!IsCreatedOptions(doc_path))
                {
                    XmlDocument docNew = new XmlDocument();
                    XmlElement rootNew = docNew.CreateElement("ETRIMP");
                    XmlElement elementNew = docNew.CreateElement("Option");
                    rootNew.AppendChild(elementNew);
                    docNew.AppendChild(rootNew);
                    docNew.Save(doc_path);
                }
                // The document is always loaded from disk, so a skeleton just written above and an
                // existing file take the same path from here on.
                doc.Load(doc_path);

                // A file that exists but has no /ETRIMP/Option node gives a null option_node, so
                // the next call throws and is logged without any save.
                XmlNode option_node = doc.SelectSingleNode("/ETRIMP/Option");
                XmlNode optionItems_node = option_node.SelectSingleNode("OptionItems");
                //判断是否已经存在此节点
                if (optionItems_node == null)
                {
                    //创建节点OptionItems及OptionItems下的基础节点
                    XmlElement optionItems_element = doc.CreateElement("OptionItems");
                    // Each key is a column caption and each value the HeadBGcolor code stored with
                    // it, for example "数量" maps to "OD". Nine entries yield nine sel elements, and
                    // adding a duplicate key would throw before anything is saved.
                    Dictionary<string, string> tdcodeDict = new Dictionary<string, string>();
                    tdcodeDict.Add("代码", "OA");
                    tdcodeDict.Add("品名", "OB");
                    tdcodeDict.Add("规格型号", "OC");
                    tdcodeDict.Add("数量", "OD");
                    tdcodeDict.Add("单位", "OE");
                    tdcodeDict.Add("单价", "OF");
                    tdcodeDict.Add("总价", "OG");
                    tdcodeDict.Add("币制", "OH");
                    tdcodeDict.Add("经销单位", "OI");

                    // Each pair produces one element, for example <sel tdcode="数量"
                    // HeadBGcolor="OD" IsDefault="true" IsTaxRebate="false"/>, and a new element
                    // is created on every pass, even though the variable is reused.
                    foreach (KeyValuePair<string, string> pair in tdcodeDict)
                    {
                        element = doc.CreateElement("sel");
                        element.SetAttribute("tdcode", pair.Key);
                        element.SetAttribute("HeadBGcolor", pair.Value);
                        element.SetAttribute("IsDefault", "true");
                        element.SetAttribute("IsTaxRebate", "false");
                        optionItems_element.AppendChild(element);
                    }
                    // OptionItems is attached only after all of its children are built, and the
                    // file is saved once. A failure earlier in the block leaves the file as it
                    // was, apart from any skeleton already written.
                    option_node.AppendChild(optionItems_element);
                    doc.Save(doc_path);
                }
            }
            catch (Exception ex)
            {
                ExceptionBLL.AddExceptionLog(ex, "EmailSettingCreateNode");
            }
        }

        /// <summary>
        /// 邮箱设置配置xml
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EmailSettingCreateNode()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                if (!IsCreatedOptions(doc_path))
                {
                    XmlDocument docNew = new XmlDocument();
                    XmlElement rootNew = docNew.CreateElement("ETRIMP");
                    XmlElement elementNew = docNew.CreateElement("Option");
                    rootNew.AppendChild(elementNew);
                    docNew.AppendChild(rootNew);
                    docNew.Save(doc_path);
                }
                doc.Load(doc_path);

                XmlNode option_node = doc.SelectSingleNode("/ETRIMP/Option");
                // Only the presence of EmailSetting is checked, so an existing EmailSetting that
                // lacks EmailItems is left as it is.
                XmlNode emailSetting_node = option_node.SelectSingleNode("EmailSetting");
                //判断是否已经存在此节点
                if (emailSetting_node == null)
                {
                    //创建节点
                    XmlElement EmailSettingItems_element = doc.CreateElement("EmailSetting");
                    // The seeded result is <EmailSetting><EmailItems From="" STMPuser=""
                    // STMPPassword="" STMPPort=""/></EmailSetting>, with every value empty until
                    // settings are stored.
                    XmlElement element = doc.CreateElement("EmailItems");
                    element.SetAttribute("From", "");
                    element.SetAttribute("STMPuser", "");
                    element.SetAttribute("STMPPassword", "");
                    element.SetAttribute("STMPPort", "");
                    EmailSettingItems_element.AppendChild(element);
                    option_node.AppendChild(EmailSettingItems_element);
                    doc.Save(doc_path);
                }
            }
            catch (Exception ex)
            {
                ExceptionBLL.AddExceptionLog(ex, "EmailSettingCreateNode");
            }
        }

        /// <summary>
        /// 环网邮箱设置配置xml
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WZFEmailSettingCreateNode()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                if (!IsCreatedOptions(doc_path))
                {
                    XmlDocument docNew = new XmlDocument();
                    XmlElement rootNew = docNew.CreateElement("ETRIMP");
                    XmlElement elementNew = docNew.CreateElement("Option");
                    rootNew.AppendChild(elementNew);
                    docNew.AppendChild(rootNew);
                    docNew.Save(doc_path);
                }
                doc.Load(doc_path);

                XmlNode option_node = doc.SelectSingleNode("/ETRIMP/Option");
                // The lookup checks only the outer WZFEmailSetting. Once that element exists, this
                // method never changes the file again.
                XmlNode emailSetting_node = option_node.SelectSingleNode("WZFEmailSetting");
                //判断是否已经存在此节点
                if (emailSetting_node == null)
                {
                    //创建节点
                    XmlElement EmailSettingItems_element = doc.CreateElement("WZFEmailSetting");
                    // The inner element reuses the wrapper's name, producing
                    // <WZFEmailSetting><WZFEmailSetting From="" .../></WZFEmailSetting>, and
                    // readers must follow that two-level path.
                    XmlElement element = doc.CreateElement("WZFEmailSetting");
                    element.SetAttribute("From", "");
                    element.SetAttribute("STMPuser", "");
                    element.SetAttribute("STMPPassword", "");
                    element.SetAttribute("STMPPort", "");
                    EmailSettingItems_element.AppendChild(element);
                    option_node.AppendChild(EmailSettingItems_element);
                    doc.Save(doc_path);
                }
            }
            catch (Exception ex)
            {
                ExceptionBLL.AddExceptionLog(ex, "EmailSettingCreateNode");
            }
        }

        /// <summary>
        /// 跨境电商邮箱设置配置xml
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProEmailSettingCreateNode()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                if (!IsCreatedOptions(doc_path))
                {
                    XmlDocument docNew = new XmlDocument();
                    XmlElement rootNew = docNew.CreateElement("ETRIMP");
                    XmlElement elementNew = docNew.CreateElement("Option");
                    rootNew.AppendChild(elementNew);
                    docNew.AppendChild(rootNew);
                    docNew.Save(doc_path);
                }
                doc.Load(doc_path);
                XmlNode option_node = doc.SelectSingleNode("/ETRIMP/Option");
                // As with the WZF variant, only the outer ProductEmailSetting is checked.
                XmlNode emailSetting_node = option_node.SelectSingleNode("ProductEmailSetting");
                //判断是否已经存在此节点
                if (emailSetting_node == null)
                {
                    //创建节点
                    XmlElement EmailSettingItems_element = doc.CreateElement("ProductEmailSetting");
                    // The resulting structure nests ProductEmailSetting inside
                    // ProductEmailSetting, and the inner element carries the four empty
                    // attributes.
                    XmlElement element = doc.CreateElement("ProductEmailSetting");
                    element.SetAttribute("From", "");
                    element.SetAttribute("STMPuser", "");
                    element.SetAttribute("STMPPassword", "");
                    element.SetAttribute("STMPPort", "");
                    EmailSettingItems_element.AppendChild(element);
                    option_node.AppendChild(EmailSettingItems_element);
                    doc.Save(doc_path);
                }
            }
            catch (Exception ex)
            {
                ExceptionBLL.AddExceptionLog(ex, "EmailSettingCreateNode");
            }
        }

        /// <summary>
        /// 版本设置配置xml
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void VersionSettingCreateNode()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                if (!IsCreatedOptions(doc_path))
                {
                    XmlDocument docNew = new XmlDocument();
                    XmlElement rootNew = docNew.CreateElement("ETRIMP");
                    XmlElement elementNew = docNew.CreateElement("Option");
                    rootNew.AppendChild(elementNew);
                    docNew.AppendChild(rootNew);
                    docNew.Save(doc_path);
                }
                doc.Load(doc_path);
                XmlNode option_node = doc.SelectSingleNode("/ETRIMP/Option");
                // VersionSetting is not created here, so it must already exist under Option. If it
                // is missing, the next line throws on the null node, the exception is logged, and
                // nothing is saved.
                XmlNode emailSetting_node = option_node.SelectSingleNode("VersionSetting");
                XmlNode versionItems_node = emailSetting_node.SelectSingleNode("VersionItems");
                //判断是否已经存在此节点
                if (versionItems_node == null)
                {
                    XmlElement element = doc.CreateElement("VersionItems");
                    element.SetAttribute("Version", "");
                    element.SetAttribute("Update", "");
                    element.SetAttribute("IsFixedVersion", "");
                    // The new VersionItems element goes inside the existing VersionSetting,
                    // carrying empty Version, Update and IsFixedVersion attributes.
                    emailSetting_node.AppendChild(element);
                    doc.Save(doc_path);
                }
            }
            catch (Exception ex)
            {
                ExceptionBLL.AddExceptionLog(ex, "EmailSettingCreateNode");
            }
        }

        /// <summary>
        /// 导入设置配置xml
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateDetailCollectingImport()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                if (!IsCreatedOptions(doc_path))
                {
                    XmlDocument docNew = new XmlDocument();
                    XmlElement rootNew = docNew.CreateElement("ETRIMP");
                    XmlElement elementNew = docNew.CreateElement("Option");
                    rootNew.AppendChild(elementNew);
                    docNew.AppendChild(rootNew);
                    docNew.Save(doc_path);
                }
                doc.Load(doc_path);

                XmlNode option_node = doc.SelectSingleNode("/ETRIMP/Option");
                XmlNode import_node = option_node.SelectSingleNode("IsCheckDetailCollectingImport");
                //判断是否已经存在此节点
                if (import_node == null)
                {
                    XmlElement element = doc.CreateElement("IsCheckDetailCollectingImport");
                    // The flag is stored as element text rather than as an attribute, and "0" is
                    // the seeded default.
                    element.InnerText = "0";
                    option_node.AppendChild(element);
                    doc.Save(doc_path);
                }
            }
            catch (Exception ex)
            {
                ExceptionBLL.AddExceptionLog(ex, "EmailSettingCreateNode");
            }
        }

        /// <summary>
        /// 判断是否加载新版本的明细单匹配规则
        /// </summary>
        /// <returns>true新  false旧</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetIsMatchingDocumentsNewEdition()
        {
            // The initial true only survives if no TryParse runs. TryParse sets its out value to
            // false whenever parsing fails.
            bool RESULT = true;
            try
            {
                XmlDocument doc = new XmlDocument();
                var settings = new XmlReaderSettings
                {
                    IgnoreWhitespace = true
                };

                using (XmlReader reader = XmlReader.Create(doc_path, settings))
                {
                    doc.Load(reader);
                    // bool.TryParse accepts "true" or "false" in any letter case. Text such as "1"
                    // or "" yields false, while a missing node throws and the catch returns true.
                    bool.TryParse(doc.SelectSingleNode("/ETRIMP/Option/MatchingDocumentsNewEdition").InnerText, out RESULT);

                }

                // A read-only load is used, so nothing is written back and the reader is simply
                // closed by the using block.
                return RESULT;
            }
            catch (Exception ex)
            {
                ExceptionBLL.AddExceptionLog(ex, "EmailSettingCreateNode");
                // Any failure falls back to true, including a missing file or a missing
                // MatchingDocumentsNewEdition node.
                return true;
            }
        }
    }
}
