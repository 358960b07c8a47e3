/*
 * Reads and writes the attributes of the option.xml configuration file for the settings screens.
 * The private static OptionXmlLoadFile opens and parses the whole file for each attribute it is
 * asked for, and returns the first matching attribute value as a string, or null. Each Load method
 * casts an untyped model object, fills its properties from one element name (GeneralSetting,
 * CustomsSetting, CertificationSetting, MatchingDocuments, DetailCollectingSetting), and some also
 * copy a flag into GlobalSystemParam. Writes either go one attribute at a time through
 * UpdateGeneralSettingsOptionData, or load the whole document, change the root element and save it
 * back. getPortsSet looks up a per-structure setting in the shared dicports dictionary and falls
 * back to "+" or "-".
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using ElraDor.ViewModel;
using ETRIMP_Common;
using System.Collections.Generic;
using System;

namespace ElraDor.Model
{/// <summary>
    /// 配置文件option.xml
    /// </summary>
    public partial class OptionXmlCommon
    {
        #region option.xml文件操作

        /// <summary>
        /// 通用Option.xml文件读取
        /// </summary>
        /// <param name="Xml_NodeName">要读取的每一个节点的名称</param>
        /// <param name="Xml_AttributeName">节点下的属性名称</param>
        /// <returns>Object</returns>
        private static object OptionXmlLoadFile(string Xml_NodeName, string Xml_AttributeName)
        {
            // Declared outside the try so that the finally block can close the reader on every
            // path, including the early return of a found value and any exception thrown while
            // parsing.
            XmlReader xmlReader = null;
            try
            {
                //创建一个操作XML的对象
                var XmlDocument = new XmlDocument();
                //读取对应的option.xml文件
                 xmlReader = XmlReader.Create(CommonFunctions.GetConfigFilePath(ConfigFile.OptionXmlFile));
                // The file is loaded again on every call, so a Load method that reads eight
                // attributes opens and parses option.xml eight times.
                XmlDocument.Load(xmlReader);
                //获取xml_DateNode下的xml_NodeName节点
                XmlNodeList xmlNodeList = XmlDocument.GetElementsByTagName(Xml_NodeName);
                // GetElementsByTagName matches elements with this name anywhere in the document,
                // in document order. The search stops at the first element that has the attribute,
                // so later duplicates are ignored.
                foreach (XmlElement xmlElement in xmlNodeList)
                {
                    if (xmlElement.HasAttributes)
                    {
                        foreach (XmlAttribute xmlAttribute in xmlElement.Attributes)
                        {
                            if (xmlAttribute.Name == Xml_AttributeName)
                            {
                                // The return value is always a string or null, even though the
                                // declared type is object. Callers turn it into text with ToString
                                // or a cast.
                                return xmlAttribute.Value;
                            }
                        }
                    }
                }
                // Null is returned both when no element carries the attribute and, below, when
                // loading fails. Callers that call ToString on the result therefore need every
                // attribute they read to exist in a readable file.
                return null;
            }
            catch (Exception Ex)
            {
                // The exception is logged and swallowed, so a missing or malformed option.xml
                // shows up to callers only as a null value.
                CommonFunctions.WriteExceptionLog(Ex, "Error");
                return null;
            }
            finally
            {
                // Runs after the return inside the try as well, which releases the file handle
                // before the value reaches the caller.
                if(xmlReader!=null)
                {
                    xmlReader.Close();
                }
            }
        }

        /// <summary>
        /// 修改option.xml文件全局设置界面数据内容
        /// </summary>
        /// <param name="V_OptionXmlNode"> </param>
        /// <param name="V_OptionXmlAttrName"> </param>
        /// <param name="V_NewAttrValue"> </param>
        /// <returns></returns>
        public void UpdateGeneralSettingsOptionData(string V_OptionXmlNode, string V_OptionXmlAttrName,
            string V_NewAttrValue)
        {
            // Also closed explicitly once loading finishes, because XmlDocument.Save below writes
            // to the same path. The finally block covers the case where Load throws first.
            XmlReader xmlReader = null;
            try
            {
                //创建一个操作XML的对象
                var XmlDocument = new XmlDocument();
                //读取对应的option.xml文件
                xmlReader = XmlReader.Create(CommonFunctions.GetConfigFilePath(ConfigFile.OptionXmlFile));
                XmlDocument.Load(xmlReader);
                //读取完成后释放文件，以便保存
                xmlReader.Close();
                //获取xml_DateNode下的V_OptionXmlNode节点
                XmlNodeList xmlNodeList = XmlDocument.GetElementsByTagName(V_OptionXmlNode);
                // Unlike the reader above, every element with this name and every matching
                // attribute is updated. An attribute that does not exist is never created, so in
                // that case the file is saved unchanged.
                foreach (XmlElement xmlElement in xmlNodeList)
                {
                    if (xmlElement.HasAttributes)
                    {
                        foreach (XmlAttribute xmlAttribute in xmlElement.Attributes)
                        {
                            if (xmlAttribute.Name == V_OptionXmlAttrName)
                            {
                                xmlAttribute.Value = V_NewAttrValue;
                            }
                        }
                    }
                }

                //保存对option.xml文件的修改
                XmlDocument.Save(CommonFunctions.GetConfigFilePath(ConfigFile.OptionXmlFile));
            }
            catch (Exception Ex)
            {
                // Errors from loading or saving are logged and not rethrown, so callers cannot
                // tell whether the value was written.
                CommonFunctions.WriteExceptionLog(Ex, "Error");
            }
            finally
            {
                if(xmlReader!=null)
                {
                    xmlReader.Close();
                }
            }
        }

        #endregion option.xml文件操作

        #region 加载用户系统配置
        /// <summary>
        /// Fills a GeneralSettingsOptionModel passed as object. A null argument does nothing, and
        /// any other type makes the cast throw InvalidCastException.
        /// </summary>
        public void LoadUserSystemConfiguration(object obj)
        {
            if (obj == null)
            {
                return;
            }
            GeneralSettingsOptionModel generalSettingsOptionModel = (GeneralSettingsOptionModel)obj;
            generalSettingsOptionModel.LoginUsername = CommonFunctions.GetLocalUserName();
            // Each value read through ToString throws NullReferenceException if the attribute is
            // missing, and nothing in this method catches it.
            generalSettingsOptionModel.ExportPath = ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("GeneralSetting", "ExportPath").ToString();
            generalSettingsOptionModel.ExpirationReminderDays = ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("GeneralSetting", "ExpirationReminderDays").ToString();
            // Convert.ToBoolean on a string accepts only "True" or "False", in any letter case.
            // Any other text throws FormatException.
            generalSettingsOptionModel.CertifeicationList = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("GeneralSetting", "CertifeicationList").ToString());
            // The direct cast keeps a missing OfficeVersion as null instead of throwing, unlike
            // the ToString calls around it.
            generalSettingsOptionModel.OfficeVersion = (string)ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("GeneralSetting", "OfficeVersion");
            generalSettingsOptionModel.ErpAddress = ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("GeneralSetting", "ErpAddress").ToString();
            // Visibility comes from a CommonFunctions flag and not from option.xml.
            generalSettingsOptionModel.IsSDepartNumberVisibility = CommonFunctions.IsGhsoaReformVisibility == true ? Visibility.Visible : Visibility.Collapsed;
            generalSettingsOptionModel.IsSDepartNumberChoose = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("GeneralSetting", "IsSDepartNumber").ToString());
            // Copies the loaded choice into shared global state, so it must follow the assignment
            // above to pick up the new value.
            GlobalSystemParam.IsStartDepartNumber = generalSettingsOptionModel.IsSDepartNumberChoose;
        }

        /// <summary>
        /// 加载邮件用户服务配置
        /// </summary>
        /// <returns>object</returns>
        public object QueryEmailUserServerOperation(string batchNo)
        {
            // A new view model is created on each call, and the lookup is fully delegated to it.
            return new MailServiceSettingsViewModel().QueryMailServerUserConfig(batchNo);
        }
        #endregion 加载用户系统配置

        #region 加载海关业务配置
        public void LoadCustomsSystemConfiguration(object obj)
        {
            if (obj == null)
            {
                return;
            }
            // The attribute names read below do not always match the property names, for example
            // AutomaticDownload feeds IsAutomaticDownload and BgdDefaultOrderBy feeds
            // IsBgdDefaultOrderBy.
            CustomsOptionXmlModel customsOptionXmlModel = (CustomsOptionXmlModel)obj;
            //Customs_HtNoForInvNo:将合同号作为商业发票号
           
            customsOptionXmlModel.HtNoForInvNo = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "HtNoForInvNo").ToString());
            
            //Customs_PrintKzCmcode:将批准文号作为监管证件号
            customsOptionXmlModel.PrintKzCmcode = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "PrintKzCmcode").ToString());

            //商检单下载覆盖提示
            customsOptionXmlModel.DataDownCover = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "DataDownCover").ToString());

            //是否自动下载商检单
            customsOptionXmlModel.IsAutomaticDownload =
            Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting",
                "AutomaticDownload").ToString());

            //海关数据下载方式（0 六小时；1 按天；2 按周；3 按月；4 立即下载一次）
            customsOptionXmlModel.DownloadType = ETRIMP_Common.CommonFunctions.ToInt(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "DownloadType").ToString());

            // The three flags are read whatever DownloadType is. Only the interval numbers below
            // depend on it.
            customsOptionXmlModel.IsDays = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "IsDays").ToString());
            customsOptionXmlModel.IsMonth = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "IsMonth").ToString());
            customsOptionXmlModel.IsWeeks = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "IsWeeks").ToString());

            // Only one interval field is taken from the file, and the other two are zeroed. For
            // example, DownloadType 1 with Days "3" gives Days 3, Weeks 0 and Hours 0. For types
            // other than 0, 1 or 2, Days, Weeks and Hours keep whatever values the model already
            // held.
            if (customsOptionXmlModel.DownloadType == 0)
            {
                customsOptionXmlModel.Days = 0;
                customsOptionXmlModel.Weeks = 0;
                // With DownloadType 0, the Days and Weeks attributes are not read at all, so they
                // may be absent from the file for that type.
                customsOptionXmlModel.Hours = CommonFunctions.ToInt(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "Hours").ToString());
            }
            else if (customsOptionXmlModel.DownloadType == 1)
            {
                customsOptionXmlModel.Days = CommonFunctions.ToInt(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "Days").ToString());
                customsOptionXmlModel.Weeks = 0;
                customsOptionXmlModel.Hours = 0;

            }
            else if (customsOptionXmlModel.DownloadType == 2)
            {
                // The weekly case reads only Weeks, and the Days and Hours attributes are ignored.
                customsOptionXmlModel.Weeks = CommonFunctions.ToInt(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "Weeks").ToString());
                customsOptionXmlModel.Days = 0;
                customsOptionXmlModel.Hours = 0;
            }
            customsOptionXmlModel.IsBgdDefaultOrderBy = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CustomsSetting", "BgdDefaultOrderBy").ToString());
        }
        #endregion 加载海关业务配置

        #region 加载验核业务配置
        /// <summary>
        /// Fills a CertificationOptionXmlModel. Every value must be a boolean string in the
        /// CertificationSetting element.
        /// </summary>
        public void LoadCertificationSystemConfiguration(object obj)
        {
            if (obj == null)
            {
                return;
            }
            CertificationOptionXmlModel certificationOptionXmlModel = (CertificationOptionXmlModel)obj;

            // Each property reads the attribute of the same stem with an "Other" suffix, so
            // renaming a property does not change the attribute it reads.
            certificationOptionXmlModel.Lljg = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CertificationSetting", "LlJgOther").ToString());

            certificationOptionXmlModel.Lljghx = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CertificationSetting", "LlJgHxOther").ToString());

            certificationOptionXmlModel.Tgbs = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CertificationSetting", "TgbsOther").ToString());

            certificationOptionXmlModel.Wtck = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CertificationSetting", "WtckOther").ToString());

            certificationOptionXmlModel.Dlck = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CertificationSetting", "DlckOther").ToString());

            certificationOptionXmlModel.Ckznx = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CertificationSetting", "CkznxOther").ToString());

            certificationOptionXmlModel.Jyhx = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CertificationSetting", "JyhxOther").ToString());

            certificationOptionXmlModel.Zyjy = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("CertificationSetting", "ZyjyOther").ToString());
        }
        #endregion

        #region 加载单证业务配置
        public void LoadMatchingDocumentsSysConfiguration(object obj)
        {
            if (obj == null)
            {
                return;
            }
            // Fills a MatchingDocumentsOptionModel from the MatchingDocuments element and mirrors
            // one flag into GlobalSystemParam.
            MatchingDocumentsOptionModel matchingDocumentsOptionModel = (MatchingDocumentsOptionModel)obj;
            //是否启用了新版智能配单设置
            matchingDocumentsOptionModel.IsMatchingDocumentsNewEdition = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("MatchingDocuments", "IsMatchingDocumentsNewEdition").ToString());
            matchingDocumentsOptionModel.IsAssociationNoByGhs = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("MatchingDocuments", "IsAssociationNoByGhs").ToString());
            matchingDocumentsOptionModel.IsAssociationNoByOnlyOne = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("MatchingDocuments", "IsAssociationNoByOnlyOne").ToString());
            // This value is kept as raw text, not converted to a boolean, so any string in the
            // file is accepted.
            matchingDocumentsOptionModel.IsAssociationNoTdcodeTag = Convert.ToString(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("MatchingDocuments", "IsAssociationNoTdcodeTag").ToString());

            matchingDocumentsOptionModel.IsStartInvoiceVisibility = CommonFunctions.IsGhsoaReformVisibility == true ? Visibility.Visible : Visibility.Collapsed;
            // bool.Parse accepts the same "True"/"False" text as Convert.ToBoolean and throws
            // FormatException on anything else. The attribute is IsStartInvoiceInherit, not
            // IsStartInvoiceChoose.
            matchingDocumentsOptionModel.IsStartInvoiceChoose = bool.Parse(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("MatchingDocuments", "IsStartInvoiceInherit").ToString());

            // Must run after the line above so that the global flag reflects the value just
            // loaded.
            GlobalSystemParam.IsStartInvoiceInherit = matchingDocumentsOptionModel.IsStartInvoiceChoose;
            matchingDocumentsOptionModel.IsspxhConfigInvoiceNum = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("MatchingDocuments", "IsspxhConfigInvoiceNum").ToString());
        }
        #endregion

        #region 加载采集项目配置
        /// <summary>
        /// 从Option文件中加载采集项目设置
        /// </summary>
        /// <param name="obj"></param>
        public void LoadDocumentsCollectionProjectSysConfiguration(object obj)
        {
            if (obj == null)
            {
                return;
            }
            // Fills a DetailCollectionOptionModel. SerialNumber and SCPX stay strings, and the
            // rest must be boolean text.
            DetailCollectionOptionModel detailCollectionOptionModel = (DetailCollectionOptionModel)obj;
            detailCollectionOptionModel.SerialNumber = ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("DetailCollectingSetting", "SerialNumber").ToString();
            detailCollectionOptionModel.BsjlPrint = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("DetailCollectingSetting", "BsjlPrint").ToString());
            detailCollectionOptionModel.AssociationNo = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("DetailCollectingSetting", "AssociationNo").ToString());
            detailCollectionOptionModel.DetailCollectingImport = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("DetailCollectingSetting", "DetailCollectingImport").ToString());
            detailCollectionOptionModel.SCPX = ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("DetailCollectingSetting", "SCPX").ToString();
            detailCollectionOptionModel.XxbqForBgd = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("DetailCollectingSetting", "XxbqForBgd").ToString());

            detailCollectionOptionModel.DetailGhqyExport = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("DetailCollectingSetting", "DetailGhqyExport").ToString());

            detailCollectionOptionModel.JxsDateChoose = Convert.ToBoolean(ElraDor.Model.OptionXmlCommon.OptionXmlLoadFile("DetailCollectingSetting", "JxsDateChoose").ToString());

            // Like the other visibility properties, this one is driven by a CommonFunctions flag
            // rather than by option.xml.
            detailCollectionOptionModel.IsSCAVisibility = CommonFunctions.IsDetailCollectionOptionVisibility == true ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion 加载采集项目配置


        #region 保存风险平台业务配置数据至Xml文件中
        /// <summary>
        /// 保存风险平台业务配置数据至Xml文件中
        /// </summary>
        public void SaveRiskplatform(object obj)
        {
            // Returns without touching the file when no view model is given.
            if (obj == null)
            {
                return;
            }

            var doc = new XmlDocument();
            // Clearing the resolver stops Load from fetching external resources, such as a
            // referenced DTD, while parsing.
            doc.XmlResolver = null;

            string ListOptions = "Options";

            doc.Load(CommonFunctions.GetConfigFilePath(ConfigFile.OptionXmlFile));

            // The TaskButton attribute is set on the existing root element, so all other settings stay.
            XmlElement xmlNode = doc.DocumentElement;
            // The argument must be a RiskControlSettingsViewModel or the cast throws. SetAttribute
            // adds TaskButton if it is absent and overwrites it otherwise. Unlike
            // UpdateGeneralSettingsOptionData, errors here are not caught.
            xmlNode.SetAttribute("TaskButton", ((RiskControlSettingsViewModel)obj).TaskButton);

            // The document is written over option.xml with the updated root element.
            doc.Save(CommonFunctions.GetConfigFilePath(ConfigFile.OptionXmlFile));

        }

        /// <summary>
        /// 保存报验通自动审批配置数据至Xml文件中
        /// </summary>
        public void SaveRiskplatformAutoSet()
        {
            // Each call loads and saves option.xml separately, so this writes the file eight
            // times. Each attribute must already exist on a PreAutoSet element, because updates
            // never create attributes.
            UpdateGeneralSettingsOptionData("PreAutoSet", "ZliDate", CommonFunctions.ZliDate);
            UpdateGeneralSettingsOptionData("PreAutoSet", "ZliCount", Convert.ToString(CommonFunctions.ZliCount));
            UpdateGeneralSettingsOptionData("PreAutoSet", "Zlipc", Convert.ToString(CommonFunctions.Zlipc));
            // Convert.ToString on a bool yields "True" or "False", which Convert.ToBoolean reads
            // back.
            UpdateGeneralSettingsOptionData("PreAutoSet", "IsRobots", Convert.ToString(CommonFunctions.IsRobots));
            UpdateGeneralSettingsOptionData("PreAutoSet", "IsAutoSaveSj", Convert.ToString(CommonFunctions.IsAutoSaveSj));
            UpdateGeneralSettingsOptionData("PreAutoSet", "IsGatherSerial", Convert.ToString(CommonFunctions.IsGatherSerial));
            UpdateGeneralSettingsOptionData("PreAutoSet", "Jyshs", Convert.ToString(CommonFunctions.Jyshs));
            UpdateGeneralSettingsOptionData("PreAutoSet", "DelayTime", Convert.ToString(CommonFunctions.DelayTime));
        }

        #endregion 保存风险平台业务配置数据至Xml文件中

        #region 保存FTCS业务配置数据至Xml文件中
        /// <summary>
        /// 保存FTCS业务配置数据至Xml文件中
        /// </summary>
        public void SaveFtcsSet(object obj)
        {
            // A null argument leaves option.xml untouched.
            if (obj == null)
            {
                return;
            }

            var doc = new XmlDocument();
            // The resolver is cleared for the same reason as in SaveRiskplatform, before Load
            // parses the file.
            doc.XmlResolver = null;

            string ListOptions = "Options";

            doc.Load(CommonFunctions.GetConfigFilePath(ConfigFile.OptionXmlFile));

            // The existing root element and all its settings are kept as they are.
            XmlElement xmlNode = doc.DocumentElement;

            // The document is written back to the same path it was loaded from. Load and Save
            // errors propagate to the caller.
            doc.Save(CommonFunctions.GetConfigFilePath(ConfigFile.OptionXmlFile));

        }
        #endregion 保存FTCS业务配置数据至Xml文件中

        #region 代理报关
        /// <summary>
        /// 是是否开启报关海关查验业务
        /// 0：开启
        /// </summary>
        public string ports;
        /// <summary>
        /// 是是否开启报关海关查验业务
        /// 多个情况以","分割
        /// 针对用户组织结构最上级取
        /// “-”：开启，
        /// “+”：关闭
        /// “0”：本关
        /// </summary>
        public Dictionary<string, string> dicports = new Dictionary<string, string>();

        /// <summary>
        /// 读取下载海关查验业务的开启设置
        /// </summary>
        /// <param name="structrgid"></param>
        /// <returns></returns>
        public string getPortsSet(string structrgid)
        {
            // ContainsKey throws ArgumentNullException for a null structrgid.
            if (dicports.ContainsKey(structrgid))
            {
                return dicports[structrgid];
            }
            else
            {
                // The fallback returns the literal "+" and not the value stored under that key.
                // For example, with entries {"A":"0","+":"x"}, getPortsSet("B") returns "+", and
                // with only {"A":"0"} it returns "-".
                if (dicports.ContainsKey("+"))
                {
                    return "+";
                }
                else
                {
                    return "-";
                }
            }
        }
        #endregion 代理报关
    }
}
