// Written for the build: the option.xml writes 034's audit-feedback XML read (ETRIMP_IntegrationPlatWPF AuditingFeedbackViewModel.ProcessAuditFeedback/.ReceiptXmlReread, MilaVik AuditingFeedbackViewModel.ReadProduceXml) calls
// with (true, ""): each sets its GlobalData node (flag false: nothing is written).
namespace EvmeBex
{
    public partial class OptionXMLManager
    {
        /// <summary>the oil API text node (OilAPI) after a 单证 result was read</summary>
        public bool Read_OilAPI_xmltxt(bool isOilAPI, string value)
        {
            return isOilAPI && SetOptionValue("OilAPI", value);
        }

        /// <summary>the audit state node (auditOK) after an audit-OK feedback</summary>
        public bool ChangeStateTOauditOK(bool auditOK, string value)
        {
            return auditOK && SetOptionValue("auditOK", value);
        }

        /// <summary>the feedback node (Fk) after a feedback was read</summary>
        public bool WriteOptionXML_Fk(bool isFk, string value)
        {
            return isFk && SetOptionValue("Fk", value);
        }
    }
}
