/*
 * Code-behind for a MahApps Metro window; its constructor only builds the UI defined in the markup
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using System.Windows.Controls.Primitives;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    /// <summary>
    /// RCDisclaimer.xaml 的交互逻辑
    /// </summary>
    public partial class RCDisclaimer : MetroWindow
    {
        public RCDisclaimer()
        {
            InitializeComponent();
        }
    }
}
