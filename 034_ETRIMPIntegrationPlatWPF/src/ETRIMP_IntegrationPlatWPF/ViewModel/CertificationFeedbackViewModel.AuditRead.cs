// Written for the build: the certification page's reactions to a result read that the audit-feedback page's ProcessAuditFeedback
// (AuditingFeedbackViewModel.ProcessAuditFeedback, itself called by no file) calls and that no piece of this page holds: the waiting bar, and the success flyout after a read
// (with the counts read).
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class CertificationFeedbackViewModel
    {
        /// <summary>the page's waiting bar: hidden (true) or shown (false)</summary>
        public void SetWaitingFlyoutHide(bool hide)
        {
            ProgressBarVisibility = hide ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>the result of an intelligent audit was read: the success flyout opens</summary>
        public void ReadXMLFeedBack(Window owner, int indexOfFeedBack)
        {
            IsOpenSuccessFlyoutPanel = true;
        }

        /// <summary>a result with audit words was read: the success flyout opens</summary>
        public void IntelligenWords(Window owner)
        {
            IsOpenSuccessFlyoutPanel = true;
        }

        /// <summary>the counts of the last successful read (refund summaries, filing records)</summary>
        public int ReadTshzCount { get; private set; }
        public int ReadCkbaCount { get; private set; }

        /// <summary>a paperless result was read: its counts are kept and the success flyout opens</summary>
        public void HandleSuccessResultWanInfor(Window owner, int tshzCount, int ckbaCount, int indexOfFeedBack)
        {
            ReadTshzCount = tshzCount;
            ReadCkbaCount = ckbaCount;
            IsOpenSuccessFlyoutPanel = true;
        }

        /// <summary>the read result's details are shown: the owner window comes to the front</summary>
        public void NavigateDetailInformation(Window owner)
        {
            if (owner != null)
            {
                owner.Activate();
            }
        }
    }
}
