/*
 * Writes the current option values from eight settings objects back into the option XML file, then
 * saves the file. It loads the file through an XmlReader and walks the root element's direct
 * children. For each section it recognizes by element name, it overwrites the text or attributes
 * of named child elements with the matching property values, and it leaves any other section as it
 * was. The reader is passed to MyReader before the document is saved over the same path it was
 * read from. The method returns true after saving, or logs the exception and returns false.
 */
using System;
using System.Xml;
using System.Xml.Schema;

namespace ElraDor.Model
{
    public partial class OptionXmlCommon
    {
        /// <summary>
        /// The caller must supply the objects at fixed positions 0 to 7 in the order cast below.
        /// All eight are read even when the file has no matching section.
        /// </summary>
        public bool SaveOptionXml(object[] obj)
        {
            // These casts run before the try block. A shorter array or a wrong type at any
            // position throws IndexOutOfRangeException or InvalidCastException to the caller
            // instead of being logged and turned into false.
            GeneralSettingsOptionModel generalSettings = (GeneralSettingsOptionModel)obj[0];
            CustomsOptionXmlModel customsOptionXml = (CustomsOptionXmlModel)obj[1];
            CertificationOptionXmlModel certificationOptionXml = (CertificationOptionXmlModel)obj[2];

            MatchingDocumentsOptionModel matchingDocumentOption = (MatchingDocumentsOptionModel)obj[3];
            DetailCollectionOptionModel detailCollectionOption = (DetailCollectionOptionModel)obj[4];
            ViewModel.RiskControlSettingsViewModel riskControlSettingsOption = (ViewModel.RiskControlSettingsViewModel)obj[5];
            ViewModel.GuideBillingSettingsViewModel guideBillingSettingsOption = (ViewModel.GuideBillingSettingsViewModel)obj[6];
            ViewModel.FTCSSettingsViewModel fTCSSettingsOption = (ViewModel.FTCSSettingsViewModel)obj[7];

            // Declared outside the try so the finally block can still reach the reader when
            // loading or editing throws.
            XmlReader reader = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReaderSettings settings = new XmlReaderSettings();
                // Comments are dropped on load, so no comment node shows up among the children
                // cast to XmlElement in the loop. The saved file therefore has no comments either.
                settings.IgnoreComments = true;
                // The file is read from and later written back to the same path, so the whole
                // document is held in memory between the two steps.
                reader = XmlReader.Create(Helper.PathHelper.OptionXmlPath, settings);
                doc.Load(reader);
                // An empty root skips all editing, but the document is still saved unchanged and
                // the method returns true.
                if (doc.DocumentElement != null)
                {
                    // Only the root's direct children are visited, and each one is cast to
                    // XmlElement. A child of another node kind, such as a processing instruction
                    // or text, would make this cast throw and end in the catch block.
                    foreach (XmlElement xmlElement in doc.DocumentElement.ChildNodes)
                    {
                        // Matching is on the exact, case-sensitive element name. If two sibling
                        // sections share a name, both receive the same values.
                        switch (xmlElement.Name)
                        {
                            case "generalSettings":
                                // The indexer returns the first child with that name, or null. A
                                // missing child throws NullReferenceException, which ends in the
                                // catch block, so the file is not saved at all.
                                xmlElement["maximumMatchingItems"].InnerText = generalSettings.MaximumMatchingItems.ToString();
                                xmlElement["maxNumData"].InnerText = generalSettings.MaxNumData.ToString();

                                xmlElement["imsSwitch"].InnerText = generalSettings.ImsSwitch.ToString();
                                xmlElement["imsIPAddress"].InnerText = generalSettings.ImsIPAddress;
                                xmlElement["imsPort"].InnerText = generalSettings.ImsPort;
                                xmlElement["imsUser"].InnerText = generalSettings.ImsUser;
                                xmlElement["imsPwd"].InnerText = generalSettings.ImsPwd;
                                xmlElement["imsApiUrl"].InnerText = generalSettings.ImsApiUrl;
                                xmlElement["tkmsSwitch"].InnerText = generalSettings.TkmsSwitch.ToString();
                                xmlElement["tkmsApiUrl"].InnerText = generalSettings.TkmsApiUrl;

                                xmlElement["traceStatus"].InnerText = generalSettings.TraceStatus.ToString();
                                xmlElement["selectedTrace"].InnerText = generalSettings.SelectTrace.ToString();

                                xmlElement["closingStatus"].InnerText = generalSettings.ClosingStatus.ToString();
                                xmlElement["closeTime"].InnerText = generalSettings.CloseTime;

                                xmlElement["importAndExportManagementButtonVisibility"].InnerText = generalSettings.ImportAndExportManagementButtonVisibility.ToString();

                                break;
                            case "customsOption":
                                // Non-string properties are written in their ToString form, so the
                                // text reflects .NET formatting, for example True or False for a
                                // bool.
                                xmlElement["openCustomsBlack"].InnerText = customsOptionXml.OpenCustomsBlack.ToString();
                                // This reaches two levels down, so both the ccidPool element and
                                // its serverUrl child must exist.
                                xmlElement["ccidPool"]["serverUrl"].InnerText = customsOptionXml.CcidPool.ServerUrl;
                                xmlElement["ccidPool"]["minPool"].InnerText = customsOptionXml.CcidPool.MinPool.ToString();
                                // This value comes from the general settings object, not from
                                // customsOptionXml, although it is written into the customs
                                // section.
                                xmlElement["can_notDeleteCompany"].InnerText = generalSettings.CanNotDeleteCompany;
                                break;
                            case "certificationOption":
                                xmlElement["contentURI"].InnerText = certificationOptionXml.ContentURI;
                                xmlElement["callbackURI"].InnerText = certificationOptionXml.CallbackURI;
                                xmlElement["apiHost"].InnerText = certificationOptionXml.ApiHost;
                                // Attributes["login"] returns null when the attribute is absent,
                                // so the attribute must already exist in the file for this
                                // assignment to succeed.
                                xmlElement["apiHost"].Attributes["login"].Value = certificationOptionXml.Login.ToString();
                                break;
                            case "matchingDocumentsOptional":
                                xmlElement["blnWithCustomOrder"].InnerText = matchingDocumentOption.BlnWithCustomOrder.ToString();
                                xmlElement["blnWithForwarderOrder"].InnerText = matchingDocumentOption.BlnWithForwarderOrder.ToString();
                                xmlElement["blnWithBookingNo"].InnerText = matchingDocumentOption.BlnWithBookingNo.ToString();
                                xmlElement["blnWithWCKY"].InnerText = matchingDocumentOption.BlnWithWCKY.ToString();
                                xmlElement["eCommerceTransShipment"].InnerText = matchingDocumentOption.ECommerceTransShipment.ToString();
                                xmlElement["NVOCC"].InnerText = matchingDocumentOption.NVOCC.ToString();
                                xmlElement["blnWithQty"].InnerText = matchingDocumentOption.BlnWithQty.ToString();
                                xmlElement["blnWithPack"].InnerText = matchingDocumentOption.BlnWithPack.ToString();
                                xmlElement["blnWithGW"].InnerText = matchingDocumentOption.BlnWithGW.ToString();
                                xmlElement["blnWithNW"].InnerText = matchingDocumentOption.BlnWithNW.ToString();
                                xmlElement["blnWithCBM"].InnerText = matchingDocumentOption.BlnWithCBM.ToString();
                                xmlElement["blnWithGWU"].InnerText = matchingDocumentOption.BlnWithGWU.ToString();
                                xmlElement["blnWithNWU"].InnerText = matchingDocumentOption.BlnWithNWU.ToString();
                                xmlElement["blnWithCBMU"].InnerText = matchingDocumentOption.BlnWithCBMU.ToString();
                                xmlElement["blnWithMOT"].InnerText = matchingDocumentOption.BlnWithMOT.ToString();
                                break;
                            case "detailCollectionOptional":
                                // Each write replaces the element's whole content with plain text,
                                // so any child elements inside these nodes are removed.
                                xmlElement["allReserved"].InnerText = detailCollectionOption.AllReserved.ToString();
                                xmlElement["dutyExempt"].InnerText = detailCollectionOption.DutyExempt.ToString();

                                xmlElement["iaAcListProcedureTime"].InnerText = detailCollectionOption.IaAcListProcedureTime.ToString();
                                break;
                            case "movablePackage":
                                // The movablePackage section takes its values from the detail
                                // collection object rather than from a separate settings object.
                                xmlElement["webApiIp"].InnerText = detailCollectionOption.WebApiIp;
                                xmlElement["webApiPort"].InnerText = detailCollectionOption.WebApiPort;
                                break;
                            case "riskControlSettings":
                                xmlElement["numberSetting"].InnerText = riskControlSettingsOption.NumberSetting;

                                // SetAttribute creates matching_enable if it is absent, unlike the
                                // Attributes indexer used for login above. Only the child element
                                // itself must exist.
                                xmlElement["matchingCriteria"]["ne"].SetAttribute("matching_enable", riskControlSettingsOption.NeMatchingEnable);
                                xmlElement["matchingCriteria"]["sh"].SetAttribute("matching_enable", riskControlSettingsOption.SHMatchingEnable);
                                xmlElement["matchingCriteria"]["0"].InnerText = riskControlSettingsOption.Sh0;
                                xmlElement["matchingCriteria"]["1"].InnerText = riskControlSettingsOption.Sh1;

                                // The three thresholds are written as strings taken directly from
                                // the view model, with no parsing or range check, so whatever text
                                // the view model holds ends up in the file.
                                xmlElement["criteriaForJudgingHighRiskRates"]["dutyLimit"].InnerText = riskControlSettingsOption.DutyLimit;
                                xmlElement["criteriaForJudgingHighRiskRates"]["customsRiskThreshold"].InnerText = riskControlSettingsOption.CustomsRiskThreshold;
                                xmlElement["criteriaForJudgingHighRiskRates"]["dataNumberLimit"].InnerText = riskControlSettingsOption.DataNumberLimit;

                                xmlElement["paymentLimitType"].InnerText = riskControlSettingsOption.PaymentLimitType;
                                xmlElement["paymentLimit"].InnerText = riskControlSettingsOption.PaymentLimit;
                                break;
                            case "guideBillingSettings":
                                // The guide billing properties are already strings and are written
                                // as they are. The element names here use the bl prefix, unlike
                                // the matching documents section.
                                xmlElement["blWithCustomOrdeR"].InnerText = guideBillingSettingsOption.BlnWithCustomOrder;
                                xmlElement["blWithForwarderOrder"].InnerText = guideBillingSettingsOption.BlnWithForwarderOrder;
                                xmlElement["blWithBookingNo"].InnerText = guideBillingSettingsOption.BlnWithBookingNo;
                                xmlElement["blWithWCKY"].InnerText = guideBillingSettingsOption.BlnWithWCKY;
                                xmlElement["blNVOCC"].InnerText = guideBillingSettingsOption.NVOCC;
                                xmlElement["blWithQty"].InnerText = guideBillingSettingsOption.BlnWithQty;
                                xmlElement["blWithPack"].InnerText = guideBillingSettingsOption.BlnWithPack;
                                xmlElement["blWithGW"].InnerText = guideBillingSettingsOption.BlnWithGW;
                                xmlElement["blWithNW"].InnerText = guideBillingSettingsOption.BlnWithNW;
                                xmlElement["blWithCBM"].InnerText = guideBillingSettingsOption.BlnWithCBM;
                                xmlElement["blWithGWU"].InnerText = guideBillingSettingsOption.BlnWithGWU;
                                xmlElement["blWithNWU"].InnerText = guideBillingSettingsOption.BlnWithNWU;
                                xmlElement["blWithCBMU"].InnerText = guideBillingSettingsOption.BlnWithCBMU;
                                xmlElement["blWithMOT"].InnerText = guideBillingSettingsOption.BlnWithMOT;
                                break;
                            case "3r_tkms":
                                // All six values come from the same view model and are copied as
                                // they are, including the password text, which is stored in plain
                                // form in the file.
                                xmlElement["url"].InnerText = fTCSSettingsOption.fTCSurl;
                                xmlElement["userid"].InnerText = fTCSSettingsOption.fTCSuserid;
                                xmlElement["pwd"].InnerText = fTCSSettingsOption.fTCSpwd;
                                xmlElement["base_url"].InnerText = fTCSSettingsOption.fTCSbase_url;
                                xmlElement["ccid_pool"].InnerText = fTCSSettingsOption.fTCSccid_pool;
                                xmlElement["timer"].InnerText = fTCSSettingsOption.fTCStimer;
                                break;
                            case "emailOption":
                                // The email section is filled from the general settings object
                                // passed at position 0.
                                xmlElement["switch"].InnerText = generalSettings.EmailOptionSwitch.ToString();
                                xmlElement["tls"].InnerText = generalSettings.EmailOptionTls.ToString();
                                break;
                        }
                    }
                }
                // The reader opened on the option file is handed to MyReader before doc.Save
                // writes to that same path.
                MyReader(ref reader);
                // Saving happens only after every section has been edited without error. An
                // exception anywhere above leaves the file on disk untouched.
                doc.Save(Helper.PathHelper.OptionXmlPath);
                return true;
            }
            catch (Exception ex)
            {
                // Every exception raised inside the try, including missing elements, XML parse
                // errors and file access errors on load or save, is logged here and reported to
                // the caller only as false.
                LogTools.LogHelper.WriteExceptionLog(ex, Common.StaticDataHelper.GetMessage(Controler.OperationControler.DOWNLOADCONST_S()));
                return false;
            }
            finally
            {
                // This runs on both the success and the failure paths, so MyReader can be reached
                // a second time after the call above. In that case it receives the reference as
                // that earlier call left it.
                if (reader != null)
                    MyReader(ref reader);
            }
        }
    }
}
