using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Xml;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// Loads the risk-warning mail account shown on its settings screen from the options file when
    /// constructed.
    /// </summary>
    public class RiskControlSettingsViewModel : ViewModelBase
    {

        private string _EMailServerName;
        /// <summary>
        ///服务器名称
        /// </summary>
        public string EMailServerName
        {
            get { return _EMailServerName; }
            set
            {
                // Every set also resets DisplayName to this screen's title, including the sets
                // made while loading in the constructor.
                _EMailServerName = value;
                DisplayName = "风控预警短信邮件设置";
            }
        }

        private string _EMailFromAddress;
        /// <summary>
        ///邮件地址
        /// </summary>
        public string EMailFromAddress
        {
            get { return _EMailFromAddress; }
            set
            {
                _EMailFromAddress = value;
                DisplayName = "风控预警短信邮件设置";
            }
        }

        private string _EMailFromUserName;
        /// <summary>
        /// 用户名
        /// </summary>
        public string EMailFromUserName
        {
            get { return _EMailFromUserName; }
            set
            {
                _EMailFromUserName = value;
                DisplayName = "风控预警短信邮件设置";
            }
        }

        private string _EMailFromPassword;
        /// <summary>
        /// 密码
        /// </summary>
        public string EMailFromPassword
        {
            get { return _EMailFromPassword; }
            set
            {
                _EMailFromPassword = value;
                DisplayName = "风控预警短信邮件设置";
            }
        }

        public RiskControlSettingsViewModel()
        {
            var xmlDoc = new XmlDocument();
            // Load throws if the options file is missing or malformed. Nothing here catches that,
            // so construction fails.
            xmlDoc.Load(GlobalSystemParam.OptionXmlFileName);
            XmlNodeList xmlNodeOptionInvoiceList = xmlDoc.SelectNodes("//OptionInvoice");

            foreach (XmlNode xmlNodeInvoiceType in xmlNodeOptionInvoiceList)
            {
                var node = (XmlElement)xmlNodeInvoiceType;
                if (node.GetAttribute("type") == TaxControlDefine.InvoiceType.Supplementary.ToString())
                {
                    // For each setting, this looks for a child element of the same name carrying
                    // an attribute of the same name. If the element or attribute is absent, the
                    // property keeps its default null.
                    if (node.SelectSingleNode("EMailServerName") != null
                        && node.SelectSingleNode("EMailServerName").Attributes.Count != 0
                        && node.SelectSingleNode("EMailServerName").Attributes["EMailServerName"] != null)
                        EMailServerName = node.SelectSingleNode("EMailServerName").Attributes["EMailServerName"].Value;

                    if (node.SelectSingleNode("EMailFromAddress") != null
                        && node.SelectSingleNode("EMailFromAddress").Attributes.Count != 0
                        && node.SelectSingleNode("EMailFromAddress").Attributes["EMailFromAddress"] != null)
                        EMailFromAddress = node.SelectSingleNode("EMailFromAddress").Attributes["EMailFromAddress"].Value;

                    if (node.SelectSingleNode("EMailFromUserName") != null
                        && node.SelectSingleNode("EMailFromUserName").Attributes.Count != 0
                        && node.SelectSingleNode("EMailFromUserName").Attributes["EMailFromUserName"] != null)
                        EMailFromUserName = node.SelectSingleNode("EMailFromUserName").Attributes["EMailFromUserName"].Value;

                    if (node.SelectSingleNode("EMailFromPassword") != null
                        && node.SelectSingleNode("EMailFromPassword").Attributes.Count != 0
                        && node.SelectSingleNode("EMailFromPassword").Attributes["EMailFromPassword"] != null)
                        EMailFromPassword = node.SelectSingleNode("EMailFromPassword").Attributes["EMailFromPassword"].Value;

                    // Only the first Supplementary node is read.
                    break;
                }
            }
        }

    }
}
