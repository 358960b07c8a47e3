// What the produce check page's steps set on the main view model (ProduceAutotrophyViewModel.ExemptionAndVatCheck/.ConsistencyCheck): the progress
// bar's value (ProgressBarTag) and the progress caption; no piece of IntegrationPlatViewModel declares them.
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class IntegrationPlatViewModel : ObservableObject
    {
        /// <summary>Sets the check's progress bar (0 = reset).</summary>
        public void SetRates(double value)
        {
            ProgressBarTag = value;
        }

        private string _progressTitle;
        /// <summary>进度标题 (中止校验！ when a red step stops the run)</summary>
        public string ProgressTitle
        {
            get { return _progressTitle; }
            set { _progressTitle = value; RaisePropertyChanged("ProgressTitle"); }
        }
    }
}
