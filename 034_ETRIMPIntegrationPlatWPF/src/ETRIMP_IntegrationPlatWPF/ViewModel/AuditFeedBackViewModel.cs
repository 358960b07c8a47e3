/*
 * View model that publishes itself through a static field when constructed and then hides a page
 * and clears the selected feedback item on the AuditingFeedbackViewModel instance. That instance
 * must already be set, or the constructor throws. Tab index, edit-button visibility and menu tip
 * text each raise a change notification under their own names so bound controls refresh. A command
 * asks IntegrationPlatViewModel to open the detail-collecting application.
 */
using ElraDor.Helper;

namespace ETRIMP_IntegrationPlatWPF.ViewModel
{
    /// <summary>
    /// 审核意见反馈管理VM
    /// </summary>
    public partial class AuditFeedBackViewModel : ObservableObject
    {
        /// <summary>
        /// Each new construction overwrites this, so it refers to the most recently created
        /// instance.
        /// </summary>
        public static AuditFeedBackViewModel instance;


        /// <summary>
        /// 构造函数
        /// </summary>
        public AuditFeedBackViewModel()
        {
            instance = this;
            AuditingFeedbackViewModel.instance.QksmPageVisibility = System.Windows.Visibility.Collapsed;
            AuditingFeedbackViewModel.instance.FeedBackDataSelectItem = null;
        }
        /// <summary>
        /// Defaults to 1 rather than 0; the setter notifies on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        private int _TabSelectedIndex = 1;
        /// <summary>
        /// 选中页签
        /// </summary>
        public int TabSelectedIndex
        {
            get { return _TabSelectedIndex; }
            set 
            {
                _TabSelectedIndex = value;
                RaisePropertyChanged("TabSelectedIndex");
            }
        }



        System.Windows.Visibility _BJVisibily;
        /// <summary>
        /// 编辑按钮是否可见
        /// </summary>
        public System.Windows.Visibility BJVisibily
        {
            get { return _BJVisibily; }
            set { _BJVisibily = value;
            RaisePropertyChanged("BJVisibily");
            }
        }


        private string _TipText = "";
        /// <summary>
        /// 右键菜单提示
        /// </summary>
        public string TipText
        {
            get { return _TipText; }
            set { _TipText = value;RaisePropertyChanged("TipText"); }
        }

        RelayCommand _OpenDetailCollectingCommand;
        /// <summary>
        /// 打开责任明细归集页面
        /// </summary>
        public RelayCommand OpenDetailCollectingCommand
        {
            get
            {
                // Built on first access and reused, so every binding shares one command instance.
                if (_OpenDetailCollectingCommand == null)
                {
                    _OpenDetailCollectingCommand = new RelayCommand(() => {
                        string typeName = ConstCompany.DetailCollecting;//归集界面
                        IntegrationPlatViewModel.instance.OpenApplication(typeName, null);
                    });
                }

                return _OpenDetailCollectingCommand;
            }
        }

    }
}
