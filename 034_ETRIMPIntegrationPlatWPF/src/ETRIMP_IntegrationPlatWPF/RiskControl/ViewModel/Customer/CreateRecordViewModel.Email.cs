using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.Customer
{
    /// <summary>
    /// 报送电子邮件: the first commit's mail flow is the end of 生成备案 (UploadDataToHG: title 授权委托书, body the
    /// report address from GetUrl, to the records whose filings were accepted), so the button runs that flow
    /// </summary>
    public partial class CreateRecordViewModel
    {
        private void BtnSendEmail(Window window)
        {
            BtnCreateBA(window);
        }
    }
}
