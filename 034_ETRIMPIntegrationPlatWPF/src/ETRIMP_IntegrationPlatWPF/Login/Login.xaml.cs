using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The start window (App.xaml StartupUri): hosts the login screen UserCtrlNewLogin. The main window
    /// WPF_IntegrationPlat is made here, unshown, as the application's main window: the login reads its hub
    /// (IntegrationPlatViewModel.instance, MainWindow.DataContext) and, once done, shows it (SetMainWindow).
    /// The login control shows the hub's LoginViewModel, the same UserCtrlNewLoginVM the main window hosts.
    /// </summary>
    public partial class Login : MetroWindow
    {
        public Login()
        {
            InitializeComponent();
            System.Windows.Application.Current.MainWindow = new WPF_IntegrationPlat();
            // The hub of the main window: its LoginViewModel (the UserCtrlNewLoginVM the main window's LoginContent shows too) is the login control's DataContext.
            DataContext = System.Windows.Application.Current.MainWindow.DataContext;
        }
    }
}
