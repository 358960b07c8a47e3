/*
 * Holds the mail settings for the risk warning screen, together with a group of transfer, matching
 * and limit options, for data binding. The constructor loads the options XML file named by
 * GlobalSystemParam.OptionXmlFileName, picks the first OptionInvoice element of Supplementary type
 * and copies four mail values from the attributes of same-named child elements. The four mail
 * setters only store the value and set DisplayName to a fixed title. Every other property raises a
 * change notification under its own name, and the constructor does not fill them, so they start at
 * null or false.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using System.Xml;

namespace ElraDor.ViewModel
{
    public class RiskControlSettingsViewModel : ViewModelBase
    {

        private string _EMailServerName;
        /// <summary>
        ///服务器名称
        /// </summary>
        public string EMailServerName
        {
            get { return _EMailServerName; }
            // Every write sets DisplayName to the same title, even if the value is unchanged; this
            // setter raises no notification named after the property itself.
            set
            {
                _EMailServerName = value;
                // If the file supplies none of the four mail values, no setter runs during
                // construction and this class never assigns DisplayName.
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

        /// <summary>
        /// Only the four unsuffixed mail names are read here; every property declared after the
        /// constructor keeps its default until a caller sets it.
        /// </summary>
        public RiskControlSettingsViewModel()
        {
            var xmlDoc = new XmlDocument();
            // Load throws when the file is missing or malformed, so construction fails instead of
            // leaving the settings empty.
            xmlDoc.Load(GlobalSystemParam.OptionXmlFileName);
            // The descendant path finds OptionInvoice at any depth of the document, not only
            // directly under the root.
            XmlNodeList xmlNodeOptionInvoiceList = xmlDoc.SelectNodes("//OptionInvoice");

            foreach (XmlNode xmlNodeInvoiceType in xmlNodeOptionInvoiceList)
            {
                var node = (XmlElement)xmlNodeInvoiceType;
                // The type comparison is exact and case-sensitive, and the break below means only
                // the first matching element is read.
                if (node.GetAttribute("type") == TaxControlDefine.InvoiceType.Supplementary.ToString())
                {
                    // Each guard checks that the child element exists, that it has attributes and
                    // that the named attribute is present; if any check fails the property stays
                    // null. The element is looked up again in every clause, so each setting costs
                    // several XPath queries.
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

                    break;
                }
            }
        }

        /// <summary>
        /// From here on each setter stores the value and raises PropertyChanged with a string
        /// literal that must equal the property name; renaming a property without changing its
        /// literal would leave bound views without updates.
        /// </summary>
        private bool _IsTransfer;
        public bool IsTransfer
        {
            get { return _IsTransfer; }
            // The notification is raised on every assignment, including one that repeats the
            // current value.
            set { _IsTransfer = value; RaisePropertyChanged("IsTransfer"); }
        }
        /// <summary>
        /// IsWaitForAction holds text, unlike the bool Is properties around it, so any binding must
        /// supply a string.
        /// </summary>
        private string _IsWaitForAction;
        public string IsWaitForAction
        {
            get { return _IsWaitForAction; }
            set { _IsWaitForAction = value; RaisePropertyChanged("IsWaitForAction"); }
        }
        private bool _IsSignForHinaAfterRelease;
        public bool IsSignForHinaAfterRelease
        {
            get { return _IsSignForHinaAfterRelease; }
            set { _IsSignForHinaAfterRelease = value; RaisePropertyChanged("IsSignForHinaAfterRelease"); }
        }
        private bool _IsTransferClearance;
        public bool IsTransferClearance
        {
            get { return _IsTransferClearance; }
            set { _IsTransferClearance = value; RaisePropertyChanged("IsTransferClearance"); }
        }
        private bool _IsQueryLogisticNoFromSP;
        public bool IsQueryLogisticNoFromSP
        {
            get { return _IsQueryLogisticNoFromSP; }
            set { _IsQueryLogisticNoFromSP = value; RaisePropertyChanged("IsQueryLogisticNoFromSP"); }
        }
        /// <summary>
        /// The flag, matching and limit properties below are strings and are stored as given, with
        /// no parsing or range check, so null, empty or non-numeric text is accepted here and must
        /// be checked wherever the value is used.
        /// </summary>
        private string _HeadLogisticsPlatformTypeFlag;
        public string HeadLogisticsPlatformTypeFlag
        {
            get { return _HeadLogisticsPlatformTypeFlag; }
            set { _HeadLogisticsPlatformTypeFlag = value; RaisePropertyChanged("HeadLogisticsPlatformTypeFlag"); }
        }
        private string _NoHeadLogisticsPlatformTypeFlag;
        public string NoHeadLogisticsPlatformTypeFlag
        {
            get { return _NoHeadLogisticsPlatformTypeFlag; }
            set { _NoHeadLogisticsPlatformTypeFlag = value; RaisePropertyChanged("NoHeadLogisticsPlatformTypeFlag"); }
        }
        private string _LogisticsNoTextSubstr;
        public string LogisticsNoTextSubstr
        {
            get { return _LogisticsNoTextSubstr; }
            set { _LogisticsNoTextSubstr = value; RaisePropertyChanged("LogisticsNoTextSubstr"); }
        }
        private string _DataTransferStatus;
        public string DataTransferStatus
        {
            get { return _DataTransferStatus; }
            set { _DataTransferStatus = value; RaisePropertyChanged("DataTransferStatus"); }
        }
        private string _NumberSetting;
        public string NumberSetting
        {
            get { return _NumberSetting; }
            set { _NumberSetting = value; RaisePropertyChanged("NumberSetting"); }
        }
        private string _NeMatchingEnable;
        public string NeMatchingEnable
        {
            get { return _NeMatchingEnable; }
            set { _NeMatchingEnable = value; RaisePropertyChanged("NeMatchingEnable"); }
        }
        private string _SHMatchingEnable;
        public string SHMatchingEnable
        {
            get { return _SHMatchingEnable; }
            set { _SHMatchingEnable = value; RaisePropertyChanged("SHMatchingEnable"); }
        }
        private string _Sh0;
        public string Sh0
        {
            get { return _Sh0; }
            set { _Sh0 = value; RaisePropertyChanged("Sh0"); }
        }
        private string _Sh1;
        public string Sh1
        {
            get { return _Sh1; }
            set { _Sh1 = value; RaisePropertyChanged("Sh1"); }
        }
        private string _DutyLimit;
        public string DutyLimit
        {
            get { return _DutyLimit; }
            set { _DutyLimit = value; RaisePropertyChanged("DutyLimit"); }
        }
        private string _CustomsRiskThreshold;
        public string CustomsRiskThreshold
        {
            get { return _CustomsRiskThreshold; }
            set { _CustomsRiskThreshold = value; RaisePropertyChanged("CustomsRiskThreshold"); }
        }
        private string _DataNumberLimit;
        public string DataNumberLimit
        {
            get { return _DataNumberLimit; }
            set { _DataNumberLimit = value; RaisePropertyChanged("DataNumberLimit"); }
        }
        private string _PaymentLimitType;
        public string PaymentLimitType
        {
            get { return _PaymentLimitType; }
            set { _PaymentLimitType = value; RaisePropertyChanged("PaymentLimitType"); }
        }
        private string _PaymentLimit;
        public string PaymentLimit
        {
            get { return _PaymentLimit; }
            set { _PaymentLimit = value; RaisePropertyChanged("PaymentLimit"); }
        }
    }
}
