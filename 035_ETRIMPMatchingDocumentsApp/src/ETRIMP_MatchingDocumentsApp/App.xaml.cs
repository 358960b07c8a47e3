/*
 * Builds and shows the matching-documents main window, with a new view model as its data context,
 * when the WPF application starts.
 */
using System.Windows;
using ETRIMP_MatchingDocumentsApp.ViewModel;

namespace ETRIMP_MatchingDocumentsApp
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The view model is attached before Show, so the window's bindings already have their
            // data when it first appears.
            MainWindow = new WPF_MatchingDocuments { DataContext = new MatchingDocumentsViewModel() };
            MainWindow.Show();
        }
    }
}
