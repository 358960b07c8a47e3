using System.Windows;
using MahApps.Metro.Controls;
using ETRIMP_DetailCollectingApp.ViewModel;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// The start window App.xaml names (StartupUri="MainWindow.xaml"); the view models look for it as
    /// the owner of their dialogs. It hosts the detail-collection view model, as DetailCollecting does.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MWindow.DataContext = new DetailCollectingViewModel();
        }
    }
}
