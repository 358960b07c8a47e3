// The read-in window's three buttons as the agency page (ForeignTradeComprehensiveService
// DBTSViewModel.FilterAndDeclare ShowReadIn) sets them before it opens the window on this page: import, export and
// query enabled or not. No piece of the page declares them. Also the read-in state the main menu resets.
namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel
    {
        private bool isImportEnable = true;
        public bool IsImportEnable
        {
            get { return isImportEnable; }
            set { isImportEnable = value; RaisePropertyChanged("IsImportEnable"); }
        }

        private bool isExportEnable = true;
        public bool IsExportEnable
        {
            get { return isExportEnable; }
            set { isExportEnable = value; RaisePropertyChanged("IsExportEnable"); }
        }

        private bool isQueryEnable = true;
        public bool IsQueryEnable
        {
            get { return isQueryEnable; }
            set { isQueryEnable = value; RaisePropertyChanged("IsQueryEnable"); }
        }

        // The read-in window's state as the main window's menu (IntegrationPlatViewModel.OpenWebPages declarePack)
        // resets it before each opening: the feedback text, submitted, loading and edited.
        private string feedbackContent;
        public string FeedbackContent
        {
            get { return feedbackContent; }
            set { feedbackContent = value; RaisePropertyChanged("FeedbackContent"); }
        }

        private bool isSubmitted;
        public bool IsSubmitted
        {
            get { return isSubmitted; }
            set { isSubmitted = value; RaisePropertyChanged("IsSubmitted"); }
        }

        private bool isLoading;
        public bool IsLoading
        {
            get { return isLoading; }
            set { isLoading = value; RaisePropertyChanged("IsLoading"); }
        }

        private bool isEdited;
        public bool IsEdited
        {
            get { return isEdited; }
            set { isEdited = value; RaisePropertyChanged("IsEdited"); }
        }
    }
}
