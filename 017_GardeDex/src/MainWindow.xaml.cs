using MahApps.Metro.Controls;
using GardeDex.ViewModel;

namespace GardeDex
{
    /// <summary>
    /// The main window App.xaml's StartupUri names: hosts ServerManagerViewModel (users, customers, departments).
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = ServerManagerViewModel.instance = new ServerManagerViewModel();
        }
    }
}
