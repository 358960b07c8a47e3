using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The wizard directory the main window's wizard command opens (IntegrationPlatViewModel.CmcodeAndMessages
    /// WizardDirectoryWiznrd); its XAML stands nowhere in the first commit: the plainest window, over the
    /// wizard download's view model WizardProcessVM (its shared instance), whose command opens the wizard.
    /// </summary>
    public partial class WizardDirectoryWindow : MetroWindow
    {
        public WizardDirectoryWindow()
        {
            InitializeComponent();
            DataContext = ViewModel.WizardProcessVM.Instance;
        }
    }
}
