// What the self-run (外贸自营) check page's steps set on the main view model (ForeignTradeAutotrophyViewModel pieces):
// the failure and status texts, the check button's text, and the progress under their names.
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

        /// <summary>The check's progress (the progress bar's value, ProgressBarTag).</summary>
        public double CheckProgress
        {
            get { return ProgressBarTag; }
            set { ProgressBarTag = value; }
        }

        /// <summary>The check's status text (校验：未成功 ...): the status line (ProgressText).</summary>
        public string StatusText
        {
            get { return ProgressText; }
            set { ProgressText = value; }
        }

        /// <summary>Where a stopped check leaves the progress bar (ProgressBarTag).</summary>
        public double ProgressStopValue
        {
            get { return ProgressBarTag; }
            set { ProgressBarTag = value; }
        }

        /// <summary>The check's state text a stopped step sets (.5): the status line (ProgressText).</summary>
        public string CheckStatus
        {
            get { return ProgressText; }
            set { ProgressText = value; }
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
