// The main window under the name the main view model's menu piece (IntegrationPlatViewModel.OpenWebPages) and the
// self-run check page call it by (MainWindow.instance / MainWindow.Instance): this program's main window
// is WPF_IntegrationPlat, the application's MainWindow once the start window has handed over to it.
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF
{
    public static class MainWindow
    {
        public static WPF_IntegrationPlat instance
        {
            get { return Application.Current.MainWindow as WPF_IntegrationPlat; }
        }

        public static WPF_IntegrationPlat Instance
        {
            get { return instance; }
        }
    }
}
