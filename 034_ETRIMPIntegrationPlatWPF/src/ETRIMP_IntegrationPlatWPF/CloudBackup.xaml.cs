using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The cloud backup window the main window's menu opens with the cloud backup view model as its
    /// DataContext (IntegrationPlatViewModel ShowCloudBackup); its XAML stands nowhere in the first
    /// commit: the plainest window.
    /// </summary>
    public partial class CloudBackup : MetroWindow
    {
        public CloudBackup()
        {
            InitializeComponent();
        }
    }
}
