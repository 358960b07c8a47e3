// What the check pages set on the main view model while a check runs (progress value and text, the overall
// result, the chosen declaration period and batch); no piece of IntegrationPlatViewModel declares them.
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        private double _progressValue;
        /// <summary>检测进度 (0-100)</summary>
        public double ProgressValue
        {
            get { return _progressValue; }
            set { _progressValue = value; RaisePropertyChanged("ProgressValue"); }
        }

        private string _progressMessage;
        /// <summary>检测进度说明</summary>
        public string ProgressMessage
        {
            get { return _progressMessage; }
            set { _progressMessage = value; RaisePropertyChanged("ProgressMessage"); }
        }

        private string _checkResult;
        /// <summary>校验结果 (校验通过 / 校验未通过 / 校验关闭)</summary>
        public string CheckResult
        {
            get { return _checkResult; }
            set { _checkResult = value; RaisePropertyChanged("CheckResult"); }
        }

        private string _dateOfIssue;
        /// <summary>所属期 (申报年月) chosen for the check</summary>
        public string DateOfIssue
        {
            get { return _dateOfIssue; }
            set { _dateOfIssue = value; RaisePropertyChanged("DateOfIssue"); }
        }

        private string _progressText;
        /// <summary>检测状态文字</summary>
        public string ProgressText
        {
            get { return _progressText; }
            set { _progressText = value; RaisePropertyChanged("ProgressText"); }
        }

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

        private string _btnIntegrationPlatContent;
        /// <summary>The check button's text after a run (重新检验 / 查看风险 / 开始检验).</summary>
        public string BtnIntegrationPlatContent
        {
            get { return _btnIntegrationPlatContent; }
            set { _btnIntegrationPlatContent = value; RaisePropertyChanged("BtnIntegrationPlatContent"); }
        }

        private string _batch;
        /// <summary>申报批次 chosen for the check</summary>
        public string Batch
        {
            get { return _batch; }
            set { _batch = value; RaisePropertyChanged("Batch"); }
        }
    }
}
