/*
 * Holds the mail and upload format settings for the guide billing settings screen and fills them
 * once, in the constructor, from the options XML file named by
 * GlobalSystemParam.OptionXmlFileName. The constructor takes the first OptionInvoice element of
 * Supplementary type and, for each setting, reads a child element that carries an attribute of the
 * same name. Settings whose element or attribute is missing keep their default. Each setter stores
 * its value and sets DisplayName to a fixed title.
 */
using System;
using ETRIMP_BusinessLogic;
using ElraDor.Model;
using System.Xml;
using ETRIMP_Common;
using Entities;
using EvmeBex;
using System.Windows;

namespace ElraDor.ViewModel
{
    public class GuideBillingSettingsViewModel : ViewModelBase
    {
        #region 属性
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
                // If the file supplies none of the six values, the constructor calls no setter and
                // this class never assigns DisplayName.
                DisplayName = "补录引导开票客户条件设置";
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
                DisplayName = "补录引导开票客户条件设置";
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
                DisplayName = "补录引导开票客户条件设置";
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
                DisplayName = "补录引导开票客户条件设置";
            }
        }

        private bool _IsBaiWang;
        /// <summary>
        /// IsBaiWang and IsHangXin are set independently and nothing here keeps them exclusive, so
        /// both are true when both stored values read "True".
        /// </summary>
        public bool IsBaiWang
        {
            get { return _IsBaiWang; }
            set
            {
                _IsBaiWang = value;
                // The two flags use a different title from the mail settings; because they are
                // read last, a file holding both mail values and EMailIsHangXin leaves DisplayName
                // at this title once the constructor ends.
                DisplayName = "上传客户格式选择";
            }
        }

        private bool _IsHangXin;
        public bool IsHangXin
        {
            get { return _IsHangXin; }
            set
            {
                _IsHangXin = value;
                DisplayName = "上传客户格式选择";
            }
        }
        #endregion

        #region 构造函数
        public GuideBillingSettingsViewModel()
        {
            var xmlDoc = new XmlDocument();
            // Load throws if the file is missing or malformed, so constructing the view model
            // fails instead of yielding empty settings.
            xmlDoc.Load(GlobalSystemParam.OptionXmlFileName);
            // The descendant path matches OptionInvoice at any depth, while OptionXmlCommon scans
            // only direct children of the root.
            XmlNodeList xmlNodeOptionInvoiceList = xmlDoc.SelectNodes("//OptionInvoice");

            foreach (XmlNode xmlNodeInvoiceType in xmlNodeOptionInvoiceList)
            {
                var node = (XmlElement)xmlNodeInvoiceType;
                // The type comparison is exact and case-sensitive; the first matching element is
                // used and the break below stops the scan.
                if (node.GetAttribute("type") == TaxControlDefine.InvoiceType.Supplementary.ToString())
                {
                    // The three checks cover a missing child element, one with no attributes and
                    // one without the named attribute; in each case the property keeps its initial
                    // null.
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

                    // Convert.ToBoolean accepts "true" or "false" in any casing, so "False" gives
                    // false, while other text such as "yes" throws a FormatException out of the
                    // constructor.
                    if (node.SelectSingleNode("EMailIsBaiWang") != null
                        && node.SelectSingleNode("EMailIsBaiWang").Attributes.Count != 0
                        && node.SelectSingleNode("EMailIsBaiWang").Attributes["EMailIsBaiWang"] != null)
                        IsBaiWang = Convert.ToBoolean(node.SelectSingleNode("EMailIsBaiWang").Attributes["EMailIsBaiWang"].Value);

                    if (node.SelectSingleNode("EMailIsHangXin") != null
                        && node.SelectSingleNode("EMailIsHangXin").Attributes.Count != 0
                        && node.SelectSingleNode("EMailIsHangXin").Attributes["EMailIsHangXin"] != null)
                        IsHangXin = Convert.ToBoolean(node.SelectSingleNode("EMailIsHangXin").Attributes["EMailIsHangXin"].Value);

                    break;
                }
            }
        }
        #endregion
    }
}
