// What the self-run (外贸自营) check page's steps set on the main view model (ForeignTradeAutotrophyViewModel pieces):
// the failure and status texts, the check button's text.
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        private string _errorMessage;
        /// <summary>The failure text of a check that stopped the run (客服审单处理核查未通过 ...).</summary>
        public string errorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; RaisePropertyChanged("errorMessage"); }
        }

        private string _wmTestTextBlock;
        /// <summary>外贸 check status text (请输入批次号!, 自检未通过...).</summary>
        public string WmTestTextBlock
        {
            get { return _wmTestTextBlock; }
            set { _wmTestTextBlock = value; RaisePropertyChanged("WmTestTextBlock"); }
        }

        private string _btnIntegrationPlatContent;
        /// <summary>The check button's text after a run (重新检验 / 查看风险 / 开始检验).</summary>
        public string BtnIntegrationPlatContent
        {
            get { return _btnIntegrationPlatContent; }
            set { _btnIntegrationPlatContent = value; RaisePropertyChanged("BtnIntegrationPlatContent"); }
        }
    }
}
