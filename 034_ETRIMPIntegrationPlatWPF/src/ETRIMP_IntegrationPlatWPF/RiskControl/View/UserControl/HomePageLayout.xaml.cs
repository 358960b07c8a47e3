/*
 * Code-behind that only loads the XAML of a WPF user control.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
    /// <summary>
    /// HomePageLayout.xaml 的交互逻辑
    /// </summary>
    public partial class HomePageLayout : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Parameterless, so the control can be created from XAML markup.
        /// </summary>
        public HomePageLayout()
        {
            InitializeComponent();
        }
    }
}
