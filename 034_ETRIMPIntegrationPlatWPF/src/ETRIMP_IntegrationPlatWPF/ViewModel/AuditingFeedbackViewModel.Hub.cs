// The audit-feedback page as the hub names it: its shared instance and the members the hub sets
// and calls (IntegrationPlatViewModel .11/.13, M .2, AuditFeedBackViewModel). The page's own pieces are not yet compiling;
// when they come in, delete the repeats here.
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        public static AuditingFeedbackViewModel instance = new AuditingFeedbackViewModel();

        private Visibility qksmPageVisibility;
        /// <summary>数据来源 预算管控或恢复正常管理 (set by AuditFeedBackViewModel)</summary>
        public Visibility QksmPageVisibility
        {
            get { return qksmPageVisibility; }
            set { qksmPageVisibility = value; RaisePropertyChanged("QksmPageVisibility"); }
        }

        private DetailEntities.SC.shyd_fk feedBackDataSelectItem;
        /// <summary>the selected feedback row (cleared by AuditFeedBackViewModel)</summary>
        public DetailEntities.SC.shyd_fk FeedBackDataSelectItem
        {
            get { return feedBackDataSelectItem; }
            set { feedBackDataSelectItem = value; RaisePropertyChanged("FeedBackDataSelectItem"); }
        }

        private string filePath;
        /// <summary>the feedback file the hub hands over</summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; RaisePropertyChanged("FilePath"); }
        }

        private bool isOpenSuccessFlyoutPanel;
        public bool IsOpenSuccessFlyoutPanel
        {
            get { return isOpenSuccessFlyoutPanel; }
            set { isOpenSuccessFlyoutPanel = value; RaisePropertyChanged("IsOpenSuccessFlyoutPanel"); }
        }

        private bool isSecuessReadInFlyoutPanel;
        public bool IsSecuessReadInFlyoutPanel
        {
            get { return isSecuessReadInFlyoutPanel; }
            set { isSecuessReadInFlyoutPanel = value; RaisePropertyChanged("IsSecuessReadInFlyoutPanel"); }
        }

        private bool isZsFeedBackOpenFlyoutPanel;
        public bool IsZsFeedBackOpenFlyoutPanel
        {
            get { return isZsFeedBackOpenFlyoutPanel; }
            set { isZsFeedBackOpenFlyoutPanel = value; RaisePropertyChanged("IsZsFeedBackOpenFlyoutPanel"); }
        }

        /// <summary>reads the feedback of FilePath through the hub</summary>
        public void ReadAuditDataList()
        {
            IntegrationPlatViewModel.instance.ReadAuditDataList(FilePath);
        }

        public void LoadData()
        {
            ReadAuditDataList();
        }

        public void Loadfeedback()
        {
            LoadData();
        }
    }
}
