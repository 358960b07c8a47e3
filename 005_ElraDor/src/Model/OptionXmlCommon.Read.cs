/*
 * Loads the application's option settings from the XML file at Common.OptionConfigPath and hands
 * them back as a fixed-order array of settings objects. Every settings object is created with its
 * defaults first. Each child element named "Other" under the document root is then copied field by
 * field into the object that owns that setting. Any exception during loading is logged rather than
 * thrown, so callers always get a populated array, even if some or all of the values are still
 * defaults.
 */
using ETRIMP_Common;
using ElraDor.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ElraDor.Model
{
    public partial class OptionXmlCommon
    {
        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <returns>配置集合</returns>
        public object[] ReadOptionXml()
        {
            // Nine slots, filled after parsing in the order general, custom, certification,
            // matching, detail, risk, recovery-directory list, guidebill, ftcs; callers index into
            // this array, so the positions must not change.
            object[] obj = new object[9];


            GeneralSettingsOptionModel general = new GeneralSettingsOptionModel();

            CustomsOptionXmlModel custom = new CustomsOptionXmlModel();

            CertificationOptionXmlModel certification = new CertificationOptionXmlModel();

            MatchingDocumentsOptionModel matching = new MatchingDocumentsOptionModel();

            DetailCollectionOptionModel detail = new DetailCollectionOptionModel();

            RiskControlSettingsViewModel risk = new RiskControlSettingsViewModel();

            GuideBillingSettingsViewModel guidebill = new GuideBillingSettingsViewModel();

            FTCSSettingsViewModel ftcs = new FTCSSettingsViewModel();


            // Returned in slot 6 alongside the settings objects.
            List<string> recoveryDirList = new List<string>();

            // Declared outside the try so the finally block can close it whether or not loading
            // succeeds.
            XmlReader xr = null;
            try
            {
                XmlDocument xmlDox = new XmlDocument();
                XmlReaderSettings xrs = new XmlReaderSettings();
                // Comments are skipped at read time, so they never appear among the root's child
                // nodes that the loop below casts to XmlElement.
                xrs.IgnoreComments = true; xr = XmlReader.Create(Common.OptionConfigPath, xrs);
                xmlDox.Load(xr);
                XmlDocument xml = new XmlDocument();

                if (xmlDox.DocumentElement != null)
                {
                    // Only children named "Other" are read; if several exist, a later one
                    // overwrites values set by an earlier one.
                    foreach (XmlElement ele in xmlDox.DocumentElement.ChildNodes)
                    {
                        if (ele.Name == "Other")
                        {
                            // The XmlElement indexer returns null for a missing child element, so
                            // a missing tag makes InnerText throw here. The catch below then stops
                            // the whole read, keeping values already assigned and leaving every
                            // later field at its default.
                            ftcs.IsTransferMark = ele["IsTransferMark"].InnerText.ConvertToBoolean();

                            risk.IsTransfer = ele["IsTransfer"].InnerText.ConvertToBoolean();

                            certification.IsSendMessage = ele["IsSendMessage"].InnerText.ConvertToBoolean();

                            certification.IsUseExternalMessageCenter = ele["IsUseExternalMessageCenter"].InnerText.ConvertToBoolean();

                            general.AutoDeclareTime = ele["AutoDeclareTime"].InnerText;

                            custom.RuleNameEntity = ele["RuleNameEntity"].InnerText;

                            // The three rule keys go through ToEncryptDecrypt before being stored,
                            // while their rule names are stored as read.
                            custom.RuleKeyEntity = ele["RuleKeyEntity"].InnerText.ToEncryptDecrypt();

                            custom.RuleNameTrade = ele["RuleNameTrade"].InnerText;

                            custom.RuleKeyTrade = ele["RuleKeyTrade"].InnerText.ToEncryptDecrypt();

                            custom.RuleNameSubmission = ele["RuleNameSubmission"].InnerText;

                            custom.RuleKeySubmission = ele["RuleKeySubmission"].InnerText.ToEncryptDecrypt();

                            certification.HttpPortCom = ele["HttpPortCom"].InnerText;

                            // The IsEnableDelegateEntrust element is read twice: here it is kept
                            // as raw text, and further down the same text is parsed with
                            // ToBoolTryParse into the detail model.
                            guidebill.IsEnableDelegateEntrust = ele["IsEnableDelegateEntrust"].InnerText;

                            matching.IsSendMatchMessage = ele["IsSendMatchMessage"].InnerText.ConvertToBoolean();

                            ftcs.IsUploadFTCS = ele["IsUploadFTCS"].InnerText.ConvertToBoolean();

                            risk.IsWaitForAction = ele["IsWaitForAction"].InnerText;

                            // From here on most flags use ToBoolTryParse instead of the
                            // ConvertToBoolean used by the earlier flags.
                            guidebill.IsGuideBillMSFileProcessFlow = ele["IsGuideBillMSFileProcessFlow"].InnerText.ToBoolTryParse();

                            certification.IsAutoFillMessage = ele["IsAutoFillMessage"].InnerText.ToBoolTryParse();

                            certification.IsDelete = ele["IsDelete"].InnerText.ToBoolTryParse();

                            matching.IsPrintBarcodeForSZ = ele["IsPrintBarcodeForSZ"].InnerText.ToBoolTryParse();

                            matching.IsPrintWithOutDoublePin = ele["IsPrintWithOutDoublePin"].InnerText.ToBoolTryParse();

                            detail.IsEnableDelegateEntrust = ele["IsEnableDelegateEntrust"].InnerText.ToBoolTryParse();

                            matching.IsPrintByDeclDeclNo = ele["IsPrintByDeclDeclNo"].InnerText.ToBoolTryParse();

                            risk.IsSignForHinaAfterRelease = ele["IsSignForHinaAfterRelease"].InnerText.ToBoolTryParse();

                            matching.IsPrintWithLandscape = ele["IsPrintWithLandscape"].InnerText.ToBoolTryParse();

                            ftcs.IsForwardFTCS = ele["IsForwardFTCS"].InnerText.ToBoolTryParse();

                            detail.AutoCreateDecl = ele["AutoCreateDecl"].InnerText.ToBoolTryParse();

                            ftcs.IsTransferPriceArgument = ele["IsTransferPriceArgument"].InnerText.ToBoolTryParse();

                            detail.SystemWay = ele["SystemWay"].InnerText;

                            detail.IsPrintHoming = ele["IsPrintHoming"].InnerText.ToBoolTryParse();

                            risk.IsTransferClearance = ele["IsTransferClearance"].InnerText.ToBoolTryParse();

                            risk.IsQueryLogisticNoFromSP = ele["IsQueryLogisticNoFromSP"].InnerText.ToBoolTryParse();

                            general.RecoveryDirEntity = ele["RecoveryDirEntity"].InnerText;

                            detail.IsAutoCreateMatching = ele["IsAutoCreateMatching"].InnerText.ToBoolTryParse();

                            matching.IsAutoIntegrationOriReport = ele["IsAutoIntegrationOriReport"].InnerText.ToBoolTryParse();

                            guidebill.DefaultExpLicenceType = ele["DefaultExpLicenceType"].InnerText;

                            risk.HeadLogisticsPlatformTypeFlag = ele["HeadLogisticsPlatformTypeFlag"].InnerText;

                            risk.NoHeadLogisticsPlatformTypeFlag = ele["NoHeadLogisticsPlatformTypeFlag"].InnerText;

                            general.OperationLogUploadDays = ele["OperationLogUploadDays"].InnerText;

                            guidebill.IsNotNeedApprovalTime = ele["IsNotNeedApprovalTime"].InnerText.ToBoolTryParse();

                            guidebill.IsNotNeedContractNo = ele["IsNotNeedContractNo"].InnerText.ToBoolTryParse();

                            matching.ChannelID = ele["ChannelID"].InnerText;

                            matching.CountyCode = ele["CountyCode"].InnerText;

                            matching.StationCode = ele["StationCode"].InnerText;

                            risk.LogisticsNoTextSubstr = ele["LogisticsNoTextSubstr"].InnerText;

                            risk.DataTransferStatus = ele["DataTransferStatus"].InnerText;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so a missing or malformed file still yields an array
                // of default-valued settings.
                NlogHelperForJava.LogInfo(ex.ToString());
            }
            finally
            {
                // xr stays null if XmlReader.Create threw, so the close is guarded.
                if (xr != null)
                {
                    xr.Close();
                }

            }

            // The array is filled after the try/catch, so it is returned even when loading failed
            // part way.
            obj[0] = general;
            obj[1] = custom;
            obj[2] = certification;
            obj[3] = matching;
            obj[4] = detail;
            obj[5] = risk;
            obj[6] = recoveryDirList;
            obj[7] = guidebill;
            obj[8] = ftcs;
            return obj;
        }
    }
}
