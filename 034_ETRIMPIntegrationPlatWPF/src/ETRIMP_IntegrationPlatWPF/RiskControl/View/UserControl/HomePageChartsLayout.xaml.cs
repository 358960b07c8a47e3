/*
 * Code-behind for a user control whose layout is declared in its XAML. The constructor's only work
 * is to build that element tree, and the event handlers are attached from the markup.
 */
using System.Windows;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.HomePage;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
    /// <summary>
    /// HomePageChartsLayout.xaml 的交互逻辑
    /// </summary>
    public partial class HomePageChartsLayout : System.Windows.Controls.UserControl
    {
        public HomePageChartsLayout()
        {
            // InitializeComponent has to run before any element named in the XAML is used, because
            // it creates those elements and assigns their fields.
            InitializeComponent();
        }

        private void HomePageChartsLayout_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Rb_GHS_Checked(object sender, RoutedEventArgs e)
        {
        }
    }
}
