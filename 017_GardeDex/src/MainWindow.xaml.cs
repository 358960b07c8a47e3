using MahApps.Metro.Controls;
using GardeDex.ViewModel;

namespace GardeDex
{
    /// <summary>
    /// The main window App.xaml's StartupUri names: hosts ServerManagerViewModel (users, customers, departments)
    /// and hands it on as ServerManagerViewModel.instance (the dialogs refresh it there); starts its tray icon.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = ServerManagerViewModel.instance = new ServerManagerViewModel();
            new NotifyIconServer(ServerManagerViewModel.instance, System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetEntryAssembly().Location), ETRIMP_Common.GlobalSystemParam.SysName).Start();
        }
    }
}
