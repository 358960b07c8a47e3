/*
 * User control code-behind that only builds its XAML-defined layout; it holds no logic or
 * DataContext of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
    /// <summary>
    /// ExchangeEarningsLayout.xaml 的交互逻辑
    /// </summary>
    public partial class ExchangeEarningsLayout : System.Windows.Controls.UserControl
    {
        public ExchangeEarningsLayout()
        {
            InitializeComponent();
        }
    }
}
