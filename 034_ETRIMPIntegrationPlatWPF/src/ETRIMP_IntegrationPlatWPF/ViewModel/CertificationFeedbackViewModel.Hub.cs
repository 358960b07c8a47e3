// The two query texts the login sets on the certification-feedback page (CertificationFeedbackViewModel.Login.cs),
// as declared in the page's piece .ReportData, which stays out (other version, see the project file); and the page's
// progress bar and success flyout, which the audit-feedback page (AuditingFeedbackViewModel.FeedbackFileRead ProgressBarShow, called by no file) closes
// and no piece declares.
using System;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel
    {
        /// <summary>选择单证检索条件</summary>
        public String ConditionText { get; set; }

        /// <summary>输入的比较内容</summary>
        public String ContentText { get; set; }

        private Visibility progressBarVisibility = Visibility.Collapsed;
        /// <summary>the page's progress bar (the audit-feedback page collapses it before showing its own)</summary>
        public Visibility ProgressBarVisibility
        {
            get { return progressBarVisibility; }
            set { progressBarVisibility = value; RaisePropertyChanged("ProgressBarVisibility"); }
        }

        private bool isOpenSuccessFlyoutPanel;
        /// <summary>the page's success flyout (closed likewise)</summary>
        public bool IsOpenSuccessFlyoutPanel
        {
            get { return isOpenSuccessFlyoutPanel; }
            set { isOpenSuccessFlyoutPanel = value; RaisePropertyChanged("IsOpenSuccessFlyoutPanel"); }
        }
    }
}
