namespace ETRIMP_IntegrationPlatWPF.ServersControl.View.UserControl
{
    /// <summary>
    /// The company (customer-file) list: the view of KhdaManageVM (session-written; the first commit has none).
    /// </summary>
    public partial class UserCtrlKhdaManage : System.Windows.Controls.UserControl
    {
        public UserCtrlKhdaManage()
        {
            InitializeComponent();
        }
    }
}
