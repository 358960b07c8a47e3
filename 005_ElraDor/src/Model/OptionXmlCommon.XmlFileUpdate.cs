/*
 * Stores the settings of one OptionInvoice element, whose type attribute equals the Supplementary
 * invoice type, in an XML file under the application base directory. UpdateXml loads the named
 * file, turns a numeric code into one attribute name on that element and saves the document back.
 * When the file has no such element, UpdateXml first replaces the loaded document with the default
 * one from CreateXmlFile. ReadConsoleMonitoring and ReadXmlpath read from a fixed file name and
 * return an attribute of the first matching element, or an empty string. CreateXmlFile only builds
 * the defaults in memory; they reach disk through UpdateXml's save.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ETRIMP_BusinessLogic;
using ETRIMP_Common;

namespace ElraDor.Model
{
    public partial class OptionXmlCommon
    {
        /// <summary>
        /// 写入配置文件
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <param name="value">写入值</param>
        /// <param name="attribute">属性编号，决定要修改的配置项</param>
        public static void UpdateXml(string filename, string value,int attribute)
        {
            // The path is built from the application base directory, the same directory the
            // readers below use.
            filename = AppDomain.CurrentDomain.BaseDirectory + "\\" + filename;
            // A missing file makes the whole method do nothing and no file is created, so the
            // defaults from CreateXmlFile are written only when an existing file lacks the
            // supplementary element.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            if (System.IO.File.Exists(filename))
            {
                // Load throws on malformed XML and nothing here catches it, so the exception
                // reaches the caller and the file is left as it was.
                doc.Load(filename);
                // GET Root Node
                System.Xml.XmlElement root = doc.DocumentElement;
                System.Xml.XmlNode InvoiceNode = root.SelectSingleNode("OptionInvoice");
                //判断是否存在补录方式节点
                bool hasSupplementNode = (from System.Xml.XmlElement e in root.SelectNodes("OptionInvoice")
                                          where e.GetAttribute("type").Equals(TaxControlDefine.InvoiceType.Supplementary.ToString())
                                          select true).FirstOrDefault();
                // hasSupplementNode is false when no direct child OptionInvoice of the root has a
                // type equal to Supplementary: FirstOrDefault on the empty sequence of true values
                // gives false, and GetAttribute returns an empty string for a missing type, so
                // such elements never match.
                if (!hasSupplementNode)
                {
                    // The loaded document is discarded rather than merged, so the later save
                    // writes only the default root with its single supplementary element plus the
                    // one attribute edited below; any other content the file held is not carried
                    // over.
                    doc = CreateXmlFile();
                    // root must be taken from the new document, otherwise the edit would go into
                    // the discarded one and the saved file would hold only the defaults.
                    root = doc.DocumentElement;
                    InvoiceNode = root.SelectSingleNode("OptionInvoice");
                }
                {
                    // Each code selects one attribute name, and the call gets the element name,
                    // the type attribute and Supplementary value that pick the element, the
                    // attribute to change and the new value. Codes 6 to 9, 21, 23, 24, 27 to 29,
                    // anything below 1 and anything above 37 match no case, and the document is
                    // still saved with no attribute edited.
                    switch (attribute)
                    {
                        case 1:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type",TaxControlDefine.InvoiceType.Supplementary.ToString(), "TickSwitch", value);
                            break;
                        case 2:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "FujianSize", value);
                            break;
                        case 3:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "SampleRate", value);
                            break;
                        case 4:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "Monitor", value);
                            break;
                        case 5:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "AutoControl", value);
                            break;
                        case 10:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "CompareCK", value);
                            break;
                        case 11:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "PollingStatus", value);
                            break;
                        case 12:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "PollingStatusTime", value);
                            break;
                        case 13:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "UploadByDay", value);
                            break;
                        case 14:///出口发票设置启用补录状态信息定时回写
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "UpdateJXSState", value);
                            break;
                        case 15:///出口发票设置补录销售方作废发票信息定时回写
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "UpdateJXSInvalidInvoice", value);
                            break;
                        case 16:///出口发票设置维护时间段
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "QA_KXFP_STOP", value);
                            break;
                        case 22:///出口发票设置默认补录日期选择
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "JxsDateChoose", value);
                            // Code 22 also updates the in-process flag, and only the exact string
                            // "2" turns it on: "2" gives true, while "1", "02" or " 2" all give
                            // false.
                            if (value=="2")
                            {
                                GlobalSystemParam.IsSynchronizeExportInvoiceDate = true;
                            }
                            else
                            {
                                GlobalSystemParam.IsSynchronizeExportInvoiceDate = false;
                            }                            
                            break;
                        case 17:
                            // Codes 17 to 20 write the unsuffixed mail attributes, 30 to 33 the
                            // FTCS-suffixed ones and 34 to 37 the RiskLevel-suffixed ones; codes
                            // 25 and 26 write the two mail format flags.
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailServerName", value);
                            break;
                        case 18:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailFromAddress", value);
                            break;
                        case 19:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailFromUserName", value);
                            break;
                        case 20:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailFromPassword", value);
                            break;
                        case 25:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailIsBaiWang", value);
                            break;
                        case 26:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailIsHangXin", value);
                            break;
                        case 30:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailServerNameFTCS", value);
                            break;
                        case 31:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailFromAddressFTCS", value);
                            break;
                        case 32:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailFromUserNameFTCS", value);
                            break;
                        case 33:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailFromPasswordFTCS", value);
                            break;
                        case 34:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailServerNameRiskLevel", value);
                            break;
                        case 35:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailFromAddressRiskLevel", value);
                            break;
                        case 36:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailFromUserNameRiskLevel", value);
                            break;
                        case 37:
                            XmlControl.EditNodeAttribute(ref root, "OptionInvoice", "type", TaxControlDefine.InvoiceType.Supplementary.ToString(), "EMailFromPasswordRiskLevel", value);
                            break;
                    }
                    // Save runs on every call that found the file, including unknown codes, and
                    // overwrites the file at the combined path.
                    doc.Save(filename);
                }
            }
        }

        /// <summary> 
        ///  点击监控选中控制台的   是否监控控制台连接到  中控表 
        /// </summary> 
        /// <returns>控制台连接中控表连接信息</returns> 
        public static string ReadConsoleMonitoring()
        {
            // Starting from an empty string means a missing file, no matching element and an
            // absent Monitor attribute all return empty rather than null; the default
            // CreateXmlFile writes is "false".
            string returnValue = string.Empty;
            // The file name is fixed here while UpdateXml takes one from its caller, so this sees
            // updated values only when UpdateXml was given this same name.
            string filename = AppDomain.CurrentDomain.BaseDirectory + "\\控制台软基础设置.XML";

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            if (System.IO.File.Exists(filename))
            {
                doc.Load(filename);
                // GET Root Node
                System.Xml.XmlElement root = doc.DocumentElement;
                System.Xml.XmlNode InvoiceNode = root.SelectSingleNode("OptionInvoice");
                {
                    // Only direct children of the root named OptionInvoice are scanned; with
                    // several supplementary elements the first in document order wins because of
                    // the break.
                    foreach (System.Xml.XmlElement e in root.SelectNodes("OptionInvoice"))
                    {
                        if (e.GetAttribute("type").Equals(TaxControlDefine.InvoiceType.Supplementary.ToString()))
                        {
                            returnValue = e.GetAttribute("Monitor");
                            break;
                        }
                    }
                }
            }
            return returnValue;
        }
        /// <summary> 
        ///  读取配置文件中补录节点的指定属性值
        /// </summary> 
        /// <param name="parm">属性名</param> 
        /// <returns>属性值</returns> 
        public static string ReadXmlpath(string parm)
        {
            // Same lookup as ReadConsoleMonitoring, but with the attribute name supplied, so
            // ReadXmlpath("Monitor") returns the same value.
            string returnValue = string.Empty;
            string filename = AppDomain.CurrentDomain.BaseDirectory + "\\控制台软基础设置.XML";

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            if (System.IO.File.Exists(filename))
            {
                doc.Load(filename);
                // GET Root Node
                System.Xml.XmlElement root = doc.DocumentElement;
                System.Xml.XmlNode InvoiceNode = root.SelectSingleNode("OptionInvoice");
                {
                    foreach (System.Xml.XmlElement e in root.SelectNodes("OptionInvoice"))
                    {
                        if (e.GetAttribute("type").Equals(TaxControlDefine.InvoiceType.Supplementary.ToString()))
                        {
                            // GetAttribute returns an empty string for an absent attribute, so a
                            // name the element does not carry yields empty, and callers cannot
                            // tell an unset attribute from one stored as empty.
                            returnValue = e.GetAttribute(parm);
                            break;
                        }
                    }
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Builds the default settings document in memory and returns it without saving: a root
        /// element named root holding one OptionInvoice element of Supplementary type with default
        /// values for the attributes set below.
        /// </summary>
        public static XmlDocument CreateXmlFile()
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

            System.Xml.XmlElement Root;
            Root = doc.CreateElement("root");
            // Boolean-like defaults below mix "false", "False" and "OFF"; Convert.ToBoolean, used
            // by the view models, accepts "false" and "False" alike but not "OFF".
            doc.AppendChild(Root);
            // WRITE OptionInvoice
            System.Xml.XmlNode InputNode = doc.CreateNode(System.Xml.XmlNodeType.Element, "OptionInvoice", null);
            ((System.Xml.XmlElement)InputNode).SetAttribute("type", TaxControlDefine.InvoiceType.Supplementary.ToString());
            ((System.Xml.XmlElement)InputNode).SetAttribute("TickSwitch", "OFF");
            ((System.Xml.XmlElement)InputNode).SetAttribute("FujianSize", "3");
            ((System.Xml.XmlElement)InputNode).SetAttribute("ZJLX", "开票计算机");
            ((System.Xml.XmlElement)InputNode).SetAttribute("CompareCK", "previous");
            ((System.Xml.XmlElement)InputNode).SetAttribute("UploadByDay", "all");
            ((System.Xml.XmlElement)InputNode).SetAttribute("SampleRate", "0.6");
            ((System.Xml.XmlElement)InputNode).SetAttribute("Monitor", "false");
            ((System.Xml.XmlElement)InputNode).SetAttribute("UpLoadXml", "");
            ((System.Xml.XmlElement)InputNode).SetAttribute("DownLoadXml", "");
            ((System.Xml.XmlElement)InputNode).SetAttribute("TailNoFlag", "单票");
            ((System.Xml.XmlElement)InputNode).SetAttribute("HeadNoFlag", "单票");
            ((System.Xml.XmlElement)InputNode).SetAttribute("AutoControl", "OFF");
            ((System.Xml.XmlElement)InputNode).SetAttribute("PollingStatus", "false");
            ((System.Xml.XmlElement)InputNode).SetAttribute("PollingStatusTime", "30");
            ((System.Xml.XmlElement)InputNode).SetAttribute("UpdateJXSState", "False");
            ((System.Xml.XmlElement)InputNode).SetAttribute("UpdateJXSInvalidInvoice", "False");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailServerName", "127.0.0.1");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailFromAddress", "notice@mailhost.example");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailFromUserName", "mailuser");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailFromPassword", "YOUR_PASSWORD");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailIsBaiWang", "False");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailIsHangXin", "False");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailServerNameFTCS", "127.0.0.1");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailFromAddressFTCS", "notice@mailhost.example");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailFromUserNameFTCS", "mailuser");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailFromPasswordFTCS", "YOUR_PASSWORD");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailServerNameRiskLevel", "127.0.0.1");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailFromAddressRiskLevel", "notice@mailhost.example");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailFromUserNameRiskLevel", "mailuser");
            ((System.Xml.XmlElement)InputNode).SetAttribute("EMailFromPasswordRiskLevel", "YOUR_PASSWORD");
            // Every attribute is set before the element is attached, and the order of the
            // SetAttribute calls fixes the attribute order in the saved file.
            Root.AppendChild(InputNode);
            // The caller owns the returned document; UpdateXml saves it under the file name it was
            // given.
            return doc;
        }
    }
}
