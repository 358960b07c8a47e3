using System.Collections.Generic;
using System.Linq;
using System.Text;
using Entities;
using Entities.WM.RiskControlEntities;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.eMail
{
    /// <summary>
    /// What the invoice-notice page asks of the mail sender: the mail settings under the names it reads, and
    /// DoBusiness, which mails the selected notices to each supplier's mailbox.
    /// </summary>
    public partial class SendEmailBusiness
    {
        public string SmtpServer { get { return EMailServerName; } }
        public string SenderAddress { get { return EMailFromAddress; } }
        public string SenderPassword { get { return EMailFromPassword; } }
        /// <summary>The mail settings hold no port; the SMTP port 25 is used once a server is set.</summary>
        public string SmtpPort { get { return string.IsNullOrEmpty(EMailServerName) ? null : "25"; } }

        /// <summary>
        /// Mails the selected invoice notices: one mail per supplier mailbox (ghs_yx, by the notice's ghs_yx_id)
        /// listing its notice numbers, sent from Sender's settings; records that are not notices or whose
        /// supplier has no mailbox are skipped. Returns the mails built.
        /// </summary>
        public List<SendEmailModel> DoBusiness<T>(bool Isbatch, List<ParentClass> SelectedData, string FilePath, string Sender) where T : ParentClass
        {
            List<SendEmailModel> mails = new List<SendEmailModel>();
            List<kp_tzd> notices = SelectedData.OfType<T>().OfType<kp_tzd>().ToList();
            if (notices.Count == 0)
            {
                return mails;
            }
            IList<ghs_yx> boxes = new DradaZo.RiskControlBizLogic().QueryYxDataList<ghs_yx>(notices.Select(n => n.ghs_yx_id).Distinct().ToList());
            foreach (IGrouping<string, kp_tzd> group in notices.GroupBy(n => n.ghs_yx_id))
            {
                ghs_yx box = boxes == null ? null : boxes.FirstOrDefault(b => b.ghs_bm == group.Key);
                if (box == null || string.IsNullOrEmpty(box.yjdz))
                {
                    continue;
                }
                StringBuilder body = new StringBuilder();
                foreach (kp_tzd notice in group)
                {
                    body.AppendLine(notice.kp_tzd_no);
                }
                mails.Add(new SendEmailModel
                {
                    EMailToAddress = new[] { box.yjdz },
                    EMailToUserName = new[] { box.lxr },
                    EMailTitle = "销售发票",
                    EMailBoby = body.ToString()
                });
            }
            if (mails.Count > 0)
            {
                Send(mails, new StringBuilder());
            }
            return mails;
        }
    }
}
