using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// The edition statement the main window's menu opens (IntegrationPlatViewModel ShowEditionStatement);
    /// its XAML stands nowhere in the first commit: the plainest window.
    /// </summary>
    public partial class EditionStatement : MetroWindow
    {
        public EditionStatement()
        {
            InitializeComponent();
        }
    }
}
