namespace ETRIMP_IntegrationPlatWPF.Views.Declare
{
    /// <summary>
    /// The declare page: the view of DeclareViewModel (session-written; the first commit has none).
    /// </summary>
    public partial class UserCtrlDeclare : System.Windows.Controls.UserControl
    {
        public UserCtrlDeclare()
        {
            InitializeComponent();
        }
    }
}
