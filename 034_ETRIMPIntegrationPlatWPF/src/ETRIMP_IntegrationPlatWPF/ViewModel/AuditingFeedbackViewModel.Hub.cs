// The audit-feedback page: the members the hub sets and calls (IntegrationPlatViewModel .11/.13, M .2,
// AuditFeedBackViewModel) that its built piece (MilaVik/ViewModel/AuditingFeedbackViewModel.cs: instance, FilePath,
// FeedBackDataSelectItem, IsOpenSuccessFlyoutPanel) does not hold. The other pieces are not yet compiling;
// when they come in, delete the repeats here.
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    public partial class AuditingFeedbackViewModel : ElraDor.Helper.ObservableObject
    {
        /// <summary>the declaration-list panel (the built M piece's constructor decides it once; a plain auto-property, as its comment says)</summary>
        public Visibility BgdVisibility { get; set; }

        /// <summary>the 期刊说明 function buttons (likewise decided once at construction)</summary>
        public Visibility QksmCommandVisibility { get; set; }

        /// <summary>
        /// The constructor's load from the company's local database (when GlobalSystemParam.LocalBaseName exists):
        /// the audit feedback rows stored there (table shyd_fk) become the feedback list.
        /// </summary>
        private void LoadLocalBaseData()
        {
            System.Collections.Generic.IList<DetailEntities.SC.shyd_fk> rows = new EvmeBex.DataOperate().QueryData<DetailEntities.SC.shyd_fk>("select * from shyd_fk");
            shfkList = new System.Collections.ObjectModel.ObservableCollection<DetailEntities.SC.shyd_fk>(rows ?? new System.Collections.Generic.List<DetailEntities.SC.shyd_fk>());
        }

        private Visibility qksmPageVisibility;
        /// <summary>数据来源 预算管控或恢复正常管理 (set by AuditFeedBackViewModel)</summary>
        public Visibility QksmPageVisibility
        {
            get { return qksmPageVisibility; }
            set { qksmPageVisibility = value; RaisePropertyChanged("QksmPageVisibility"); }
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
