/*
 * Builds a mail-settings screen model whose constructor reads the options file once and fills four
 * mail properties from the first OptionInvoice element typed as the Supplementary invoice type.
 * The four mail setters only store their value and reset DisplayName; they raise no
 * property-change notification, so values changed later in code are not pushed to a bound view.
 * The transfer and upload flags and the fTCS connection strings further down are ordinary
 * notifying properties that the constructor leaves at false or null.
 */
using ETRIMP_BusinessLogic;
using ElraDor.Model;
using System.Xml;
using ETRIMP_Common;
using Entities;
using EvmeBex;

namespace ElraDor.ViewModel
{
    /// <summary>
    /// Loads the audit-system mail account from the options file when constructed. It reads the
    /// names with the FTCS suffix into properties without the suffix.
    /// </summary>
    public class FTCSSettingsViewModel : ViewModelBase
    {
        #region 属性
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
                // made during loading.
                _EMailServerName = value;
                DisplayName = "稽核系统邮件设置";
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
                DisplayName = "稽核系统邮件设置";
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
                DisplayName = "稽核系统邮件设置";
            }
        }

        /// <summary>
        /// Holds the password text exactly as read from the attribute.
        /// </summary>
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
                DisplayName = "稽核系统邮件设置";
            }
        }        

        #endregion

        #region 构造函数
        public FTCSSettingsViewModel()
        {
            var xmlDoc = new XmlDocument();
            // Load throws if the options file is missing or cannot be parsed. The exception leaves
            // the constructor.
            xmlDoc.Load(GlobalSystemParam.OptionXmlFileName);
            // The // path matches OptionInvoice elements at any depth, in document order, so the
            // first qualifying element in the file is the one used.
            XmlNodeList xmlNodeOptionInvoiceList = xmlDoc.SelectNodes("//OptionInvoice");

            foreach (XmlNode xmlNodeInvoiceType in xmlNodeOptionInvoiceList)
            {
                // The cast always holds because the XPath selects only elements.
                var node = (XmlElement)xmlNodeInvoiceType;
                // GetAttribute returns empty text for a missing attribute, so nodes without type
                // never match; the comparison is exact and case-sensitive against the enum
                // member's name.
                if (node.GetAttribute("type") == TaxControlDefine.InvoiceType.Supplementary.ToString())
                {
                    // Each value comes from a child element of the FTCS name and its attribute of
                    // the same name. If the element or attribute is missing, the property stays
                    // null.
                    if (node.SelectSingleNode("EMailServerNameFTCS") != null
                        && node.SelectSingleNode("EMailServerNameFTCS").Attributes.Count != 0
                        && node.SelectSingleNode("EMailServerNameFTCS").Attributes["EMailServerNameFTCS"] != null)
                        EMailServerName = node.SelectSingleNode("EMailServerNameFTCS").Attributes["EMailServerNameFTCS"].Value;

                    // An attribute that is present but empty is copied as empty text, replacing
                    // the null default.
                    if (node.SelectSingleNode("EMailFromAddressFTCS") != null
                        && node.SelectSingleNode("EMailFromAddressFTCS").Attributes.Count != 0
                        && node.SelectSingleNode("EMailFromAddressFTCS").Attributes["EMailFromAddressFTCS"] != null)
                        EMailFromAddress = node.SelectSingleNode("EMailFromAddressFTCS").Attributes["EMailFromAddressFTCS"].Value;

                    // Each property is filled independently, so a file with only some of the four
                    // elements gives a partly filled screen with the rest null.
                    if (node.SelectSingleNode("EMailFromUserNameFTCS") != null
                        && node.SelectSingleNode("EMailFromUserNameFTCS").Attributes.Count != 0
                        && node.SelectSingleNode("EMailFromUserNameFTCS").Attributes["EMailFromUserNameFTCS"] != null)
                        EMailFromUserName = node.SelectSingleNode("EMailFromUserNameFTCS").Attributes["EMailFromUserNameFTCS"].Value;

                    // If no Supplementary element exists, the loop ends without a match and all
                    // four properties stay null; no error is raised.
                    if (node.SelectSingleNode("EMailFromPasswordFTCS") != null
                        && node.SelectSingleNode("EMailFromPasswordFTCS").Attributes.Count != 0
                        && node.SelectSingleNode("EMailFromPasswordFTCS").Attributes["EMailFromPasswordFTCS"] != null)
                        EMailFromPassword = node.SelectSingleNode("EMailFromPasswordFTCS").Attributes["EMailFromPasswordFTCS"].Value;

                    // Any further Supplementary nodes are ignored.
                    break;
                }
            }
        }

        #endregion
        /// <summary>
        /// From here on the properties follow the notifying pattern: set the field, then call
        /// RaisePropertyChanged with the literal name; the constructor sets none of them.
        /// </summary>
        private bool _IsTransferMark;
        public bool IsTransferMark
        {
            get { return _IsTransferMark; }
            set { _IsTransferMark = value; RaisePropertyChanged("IsTransferMark"); }
        }
        /// <summary>
        /// IsUploadFTCS and IsForwardFTCS are independent flags; nothing here keeps them from both
        /// being true.
        /// </summary>
        private bool _IsUploadFTCS;
        public bool IsUploadFTCS
        {
            get { return _IsUploadFTCS; }
            set { _IsUploadFTCS = value; RaisePropertyChanged("IsUploadFTCS"); }
        }
        private bool _IsForwardFTCS;
        public bool IsForwardFTCS
        {
            get { return _IsForwardFTCS; }
            set { _IsForwardFTCS = value; RaisePropertyChanged("IsForwardFTCS"); }
        }
        private bool _IsTransferPriceArgument;
        public bool IsTransferPriceArgument
        {
            get { return _IsTransferPriceArgument; }
            set { _IsTransferPriceArgument = value; RaisePropertyChanged("IsTransferPriceArgument"); }
        }
        /// <summary>
        /// The lower-case fTCS names stand as written, and the literal passed to
        /// RaisePropertyChanged repeats this exact casing.
        /// </summary>
        private string _fTCSurl;
        public string fTCSurl
        {
            get { return _fTCSurl; }
            set { _fTCSurl = value; RaisePropertyChanged("fTCSurl"); }
        }
        private string _fTCSuserid;
        public string fTCSuserid
        {
            get { return _fTCSuserid; }
            set { _fTCSuserid = value; RaisePropertyChanged("fTCSuserid"); }
        }
        /// <summary>
        /// Kept as plain text like the mail password above.
        /// </summary>
        private string _fTCSpwd;
        public string fTCSpwd
        {
            get { return _fTCSpwd; }
            set { _fTCSpwd = value; RaisePropertyChanged("fTCSpwd"); }
        }
        private string _fTCSbase_url;
        public string fTCSbase_url
        {
            get { return _fTCSbase_url; }
            set { _fTCSbase_url = value; RaisePropertyChanged("fTCSbase_url"); }
        }
        /// <summary>
        /// fTCSccid_pool is a single string; it is not split into several values here.
        /// </summary>
        private string _fTCSccid_pool;
        public string fTCSccid_pool
        {
            get { return _fTCSccid_pool; }
            set { _fTCSccid_pool = value; RaisePropertyChanged("fTCSccid_pool"); }
        }
        /// <summary>
        /// A timer setting held as text; nothing here parses it into a number or interval.
        /// </summary>
        private string _fTCStimer;
        public string fTCStimer
        {
            get { return _fTCStimer; }
            set { _fTCStimer = value; RaisePropertyChanged("fTCStimer"); }
        }
    }
}
