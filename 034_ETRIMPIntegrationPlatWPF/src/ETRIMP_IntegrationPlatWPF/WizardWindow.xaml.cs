/*
 * Code-behind for a MahApps Metro wizard window whose constructor only loads its XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Interaction logic for WizardWindow.xaml
    /// </summary>
    public partial class WizardWindow : MahApps.Metro.Controls.MetroWindow
    {
        public WizardWindow()
        {
            InitializeComponent();
        }
    }
}
