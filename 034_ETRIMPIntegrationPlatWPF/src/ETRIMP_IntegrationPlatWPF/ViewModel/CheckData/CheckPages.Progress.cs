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

        /// <summary>the same progress under the name the year-end runner and the self-run page reset it by</summary>
        public double ProgressBarValue
        {
            get { return ProgressValue; }
            set { ProgressValue = value; }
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

        private string _batch;
        /// <summary>申报批次 chosen for the check</summary>
        public string Batch
        {
            get { return _batch; }
            set { _batch = value; RaisePropertyChanged("Batch"); }
        }
    }
}
