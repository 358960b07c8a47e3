namespace ETRIMP_IntegrationPlatWPF.ServersControl.View.UserControl
{
    /// <summary>
    /// The user list: the view of UserManageVM (session-written; the first commit has none).
    /// </summary>
    public partial class UserCtrlUserManage : System.Windows.Controls.UserControl
    {
        public UserCtrlUserManage()
        {
            InitializeComponent();
        }
    }
}
