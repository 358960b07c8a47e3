// Written for the build: what the audit-feedback page (AuditingFeedbackViewModel.cs/.WindowActions) sets and calls on its host
// and that no piece declares: the hint line above the feedback list and the missing-item explanation read.
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditFeedBackViewModel
    {
        private string _shfkText;
        public string shfkText
        {
            get { return _shfkText; }
            set { _shfkText = value; RaisePropertyChanged("shfkText"); }
        }

        private Visibility _shfkTextVisibility;
        public Visibility shfkTextVisibility
        {
            get { return _shfkTextVisibility; }
            set { _shfkTextVisibility = value; RaisePropertyChanged("shfkTextVisibility"); }
        }

        /// <summary>the page's tabs reload the missing-item explanations through the host: the page reads them</summary>
        public void ReadSCAuditingFeedbacK()
        {
            AuditingFeedbackViewModel.instance.ReadSCAuditingFeedbacK();
        }
    }
}
