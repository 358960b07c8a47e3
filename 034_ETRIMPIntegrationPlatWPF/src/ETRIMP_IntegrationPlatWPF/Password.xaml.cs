namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Written for the build (no window of this name stands in the first commit): the CA certificate password prompt (declaration, overdue declaration, customs download); hosts CaPasswordViewModel. The typed password is handed to the view model's CaPwd (a PasswordBox cannot bind).
    /// </summary>
    public partial class Password : System.Windows.Window
    {
        public Password()
        {
            InitializeComponent();
            DataContext = new ViewModel.CaPasswordViewModel();
        }

        private void pwd_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            ((ViewModel.CaPasswordViewModel)DataContext).CaPwd = pwd.Password;
        }
    }
}
