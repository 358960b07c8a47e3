namespace ETRIMP_IntegrationPlatWPF.ServersControl.View.UserControl
{
    /// <summary>
    /// UserCtrlNewLogin.xaml 的交互逻辑
    /// </summary>
    public partial class UserCtrlNewLogin
    {
        public UserCtrlNewLogin()
        {
            // Creates the named IPPort, DataGrid and progressBar elements; code touching them must
            // run after this.
            InitializeComponent();
        }
    }
}
