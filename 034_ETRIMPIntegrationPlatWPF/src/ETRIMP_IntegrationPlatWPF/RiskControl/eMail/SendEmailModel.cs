namespace ETRIMP_IntegrationPlatWPF.RiskControl.eMail
{
    /// <summary>
    /// One e-mail for SendEmailBusiness: recipients, copy recipients and attachments are string
    /// arrays, and khxx_ID ties the mail to the customer record whose
    /// send status is updated afterwards.
    /// </summary>
    public class SendEmailModel
    {
        public string khxx_ID { get; set; }

        public string[] EMailToUserName { get; set; }

        public string[] EMailToAddress { get; set; }

        public string[] EMailToCcAddress { get; set; }

        public string EMailTitle { get; set; }

        public string EMailBoby { get; set; }

        public string[] EMailAttachments { get; set; }
    }
}
