// What the check pages set on the main view model while a check runs (progress value and text, the overall
// result, the chosen declaration period under the pages' name); no piece of IntegrationPlatViewModel declares them.
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        /// <summary>检测进度 (0-100): the hub's progress bar value (ProgressBarTag) under the name the check pages set it by</summary>
        public double ProgressValue
        {
            get { return ProgressBarTag; }
            set { ProgressBarTag = value; }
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

        /// <summary>所属期 (申报年月) chosen for the check: the hub's Sbym under the name the check pages read it by</summary>
        public string DateOfIssue
        {
            get { return Sbym; }
            set { Sbym = value; }
        }

        private string _progressText;
        /// <summary>检测状态文字</summary>
        public string ProgressText
        {
            get { return _progressText; }
            set { _progressText = value; RaisePropertyChanged("ProgressText"); }
        }
    }
}
