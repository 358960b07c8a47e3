/*
 * User control whose code-behind does nothing beyond building the elements declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.HomePage
{
    /// <summary>
    /// CommodityCharts.xaml 的交互逻辑
    /// </summary>
    public partial class CommodityCharts : System.Windows.Controls.UserControl
    {
        public CommodityCharts()
        {
            InitializeComponent();
        }
    }
}
