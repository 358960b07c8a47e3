using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The start window (App.xaml StartupUri). It makes the main window WPF_IntegrationPlat, the application's main
    /// window, and hands over to it once loaded: the main window hosts the login (LockGrid / LoginContent, shown until
    /// the login is done) and whatever view the hub picks before it (registration on a first start, update, network
    /// check); the login reads its hub (IntegrationPlatViewModel.instance, MainWindow.DataContext). Its own login
    /// control shows the hub's LoginViewModel for the moment it is up.
    /// </summary>
    public partial class Login : MetroWindow
    {
        public Login()
        {
            InitializeComponent();
            WPF_IntegrationPlat main = new WPF_IntegrationPlat();
            System.Windows.Application.Current.MainWindow = main;
            DataContext = main.DataContext;
            Loaded += (s, e) => { main.Show(); Close(); };
            // closing the main window ends the program: the hidden windows (the preloaded browser's, the risk-control
            // window that hides on close) would keep it running, holding the single-instance lock
            main.Closed += (s, e) => System.Windows.Application.Current.Shutdown();
        }
    }
}
