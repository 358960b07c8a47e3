/*
 * Reads and writes enterprise and business settings in an XML file under the application's base
 * directory. Each method loads the file fresh, changes the first matching element and saves it
 * back, so the static path is the only state the calls share. Enterprise fields live as attributes
 * on a "businessConfig" child of the root, and business values are children of "businessElement"
 * elements. The read returns null when anything is missing or empty. The setters catch every
 * exception and only print it, so callers get no sign of failure.
 */
using ETRIMP_IntegrationPlatWPF.Model;
using System;
using System.Linq;
using System.Xml.Linq;

namespace ETRIMP_IntegrationPlatWPF.Command
{
    /// <summary>
    /// 平台配置信息读取和存储
    /// </summary>
     public class PlatXmlConfigCommand
    {
        /// <summary>
        /// 配置信息xml地址，默认平台目录下
        /// </summary>
        static string path = AppDomain.CurrentDomain.BaseDirectory + "XmlConfig/PlatXmlConfig.xml";
        /// <summary>
        /// 读取企业信息
        /// </summary>
        /// <returns></returns>
        public EnterpriseInfoEntity ReadEnterpriseInfoEntity()
        {
            EnterpriseInfoEntity entity = new EnterpriseInfoEntity();
            try
            {
                // A missing or malformed file throws here, and the catch turns that into null.
                var xmlDocument = XElement.Load(path);
                // First throws when the root has no "businessConfig" child, which also ends in
                // null.
                var businessElement = xmlDocument.Elements("businessConfig").First();
                // Attribute returns null when the attribute is absent, so reading Value throws and
                // the method returns null.
                var attributes = businessElement.Attribute("enterpriseName");
                entity.EnterpriseName = attributes.Value;
                attributes = businessElement.Attribute("socialCreditCode");
                entity.SocialCreditCode = attributes.Value;
                attributes = businessElement.Attribute("dutyParagraph");
                entity.DutyParagraph = attributes.Value;
                attributes = businessElement.Attribute("customsCode");
                entity.CustomsCode = attributes.Value;
                attributes = businessElement.Attribute("typeOfEnterprise");
                entity.TypeOfEnterprise = attributes.Value;
                attributes = businessElement.Attribute("historicalDataImportPath");
                entity.HistoricalDataImportPath = attributes.Value;
                // All six fields must be non-empty. For example, customsCode="" returns null even
                // when the other five are filled.
                if(string.IsNullOrEmpty(entity.EnterpriseName))
                {
                    return null;
                }
                if (string.IsNullOrEmpty(entity.SocialCreditCode))
                {
                    return null;
                }
                if (string.IsNullOrEmpty(entity.DutyParagraph))
                {
                    return null;
                }
                if (string.IsNullOrEmpty(entity.CustomsCode))
                {
                    return null;
                }
                if (string.IsNullOrEmpty(entity.TypeOfEnterprise))
                {
                    return null;
                }
                if (string.IsNullOrEmpty(entity.HistoricalDataImportPath))
                {
                    return null;
                }
                return entity;
            }
            catch(Exception ex)
            {
                // The error is only written to the console. The caller cannot tell a missing file
                // from an incomplete one.
                Console.WriteLine(ex);
                return null;
            }
        }
        /// <summary>
        /// 设置企业信息
        /// </summary>
        /// <param name="paramEntity"></param>
        public void SetEnterpriseInfoEntity(EnterpriseInfoEntity paramEntity)
        {
            try
            {
                // The file is reloaded on each call, so edits saved by the other setters are kept.
                var xmlDocument = XElement.Load(path);
                var businessElement = xmlDocument.Elements("businessConfig").First();
                // Passing null to SetAttributeValue removes the attribute, so a null property
                // deletes it. A later read then returns null.
                businessElement.SetAttributeValue("enterpriseName", paramEntity.EnterpriseName);
                businessElement.SetAttributeValue("socialCreditCode", paramEntity.SocialCreditCode);
                businessElement.SetAttributeValue("dutyParagraph", paramEntity.DutyParagraph);
                businessElement.SetAttributeValue("customsCode", paramEntity.CustomsCode);
                businessElement.SetAttributeValue("typeOfEnterprise", paramEntity.TypeOfEnterprise);
                businessElement.SetAttributeValue("historicalDataImportPath", paramEntity.HistoricalDataImportPath);
                // Save overwrites the same file that was loaded.
                xmlDocument.Save(path);
            }
            catch(Exception ex)
            {
                // Any load, lookup or save failure is swallowed, and the file is left as it was.
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// 设置业务value数据
        /// </summary>
        /// <param name="elementName"></param>
        /// <param name="elementValue"></param>
        public void SetBusinessValue(string elementName,string elementValue)
        {
            try
            {
                var xmlDocument = XElement.Load(path);
                // Looks at the children named elementName under every "businessElement" child of
                // the root and edits only the first one found. If none exists, First throws and
                // nothing is saved.
                var element = xmlDocument.Elements("businessElement").Elements(elementName).First();
                // SetValue replaces the element's content with the text.
                element.SetValue(elementValue);
                xmlDocument.Save(path);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// 设置业务value和attribute数据
        /// </summary>
        /// <param name="elementName"></param>
        /// <param name="elementValue"></param>
        /// <param name="attributeName"></param>
        /// <param name="attributeValue"></param>
        public void SetBusinessValueAndAttribute(string elementName, string elementValue,string attributeName,string attributeValue)
        {
            try
            {
                var xmlDocument = XElement.Load(path);
                var element = xmlDocument.Elements("businessElement").Elements(elementName).First();
                element.SetAttributeValue(attributeName, attributeValue);
                // SetValue replaces only child nodes, not attributes, so the attribute set on the
                // line before is kept.
                element.SetValue(elementValue);
                xmlDocument.Save(path);
            }
            catch (Exception ex)
            {
                // Failures are only printed, and the file stays unchanged.
                Console.WriteLine(ex);
            }
        }
    }


}
