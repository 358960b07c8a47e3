using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The wizard directory the main window's wizard command opens (IntegrationPlatViewModel.9
    /// WizardDirectoryWiznrd); its XAML stands nowhere in the first commit: the plainest window.
    /// </summary>
    public partial class WizardDirectoryWindow : MetroWindow
    {
        public WizardDirectoryWindow()
        {
            InitializeComponent();
        }
    }
}
