using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Entities.WM.RiskControlEntities;
using ETRIMP_IntegrationPlatWPF.RiskControl.eMail;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// 报送电子邮件（报备资料）：给列表中每个有邮箱（ghs_yx，按供货商编号）的供货商发一封报备邮件，再回写发送状态
    /// </summary>
    public partial class CreateRecordViewModel
    {
        private void BtnSendEmail(Window window)
        {
            windowActive = window;
            List<ghs> list = DataCollection == null ? new List<ghs>() : DataCollection.ToList();
            if (list.Count == 0)
            {
                return;
            }
            Task.Factory.StartNew(() =>
            {
                try
                {
                    IList<ghs_yx> boxes = new DradaZo.RiskControlBizLogic().QueryYxDataList<ghs_yx>(list.Select(g => g.ghs_id).ToList());
                    List<SendEmailModel> mails = new List<SendEmailModel>();
                    foreach (ghs item in list)
                    {
                        ghs_yx box = boxes == null ? null : boxes.FirstOrDefault(b => b.ghs_bm == item.ghs_id);
                        if (box == null || string.IsNullOrEmpty(box.yjdz))
                        {
                            continue;
                        }
                        mails.Add(new SendEmailModel
                        {
                            khxx_ID = item.ghs_id,
                            EMailToAddress = new[] { box.yjdz },
                            EMailToUserName = new[] { box.lxr },
                            EMailTitle = "报备资料",
                            EMailBoby = item.ghs_name
                        });
                    }
                    SendEmails(mails, mails.Select(m => m.khxx_ID).ToList(), list);
                }
                catch (Exception ex)
                {
                    ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, "报送电子邮件");
                }
            });
        }
    }
}
