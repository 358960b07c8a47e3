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

        /// <summary>
        /// A PasswordBox cannot bind its Password: the typed password goes to the view model's Password, which the login reads.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataContext is ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel.UserCtrlNewLoginVM vm)
            {
                vm.Password = ((System.Windows.Controls.PasswordBox)sender).Password;
            }
        }
    }
}
