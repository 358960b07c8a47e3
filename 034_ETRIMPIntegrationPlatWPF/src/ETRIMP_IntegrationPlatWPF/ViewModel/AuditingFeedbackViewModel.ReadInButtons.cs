// The read-in window's three buttons as the agency page (ForeignTradeComprehensiveService
// DBTSViewModel.4 ShowReadIn) sets them before it opens the window on this page: import, export and
// query enabled or not. No piece of the page declares them.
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
    }
}
