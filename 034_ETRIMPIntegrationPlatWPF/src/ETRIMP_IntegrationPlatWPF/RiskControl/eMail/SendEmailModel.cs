namespace ETRIMP_IntegrationPlatWPF.RiskControl.eMail
{
    /// <summary>
    /// One e-mail for SendEmailBusiness: recipients, copy recipients and attachments are string
    /// arrays (the sender casts them so), and khxx_ID ties the mail to the customer record whose
    /// send status is updated afterwards.
    /// </summary>
    public class SendEmailModel
    {
        public string khxx_ID { get; set; }

        public string EMailToUserName { get; set; }

        public object EMailToAddress { get; set; }

        public object EMailToCcAddress { get; set; }

        public string EMailTitle { get; set; }

        public string EMailBoby { get; set; }

        public object EMailAttachments { get; set; }
    }
}
