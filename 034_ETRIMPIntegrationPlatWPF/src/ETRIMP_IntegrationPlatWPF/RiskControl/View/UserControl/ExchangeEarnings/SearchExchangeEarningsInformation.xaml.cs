/*
 * Code-behind for a WPF UserControl whose only work is loading its XAML-declared content when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.ExchangeEarnings
{
    /// <summary>
    /// SearchExchangeEarningsInformation.xaml 的交互逻辑
    /// </summary>
    public partial class SearchExchangeEarningsInformation : System.Windows.Controls.UserControl
    {
        public SearchExchangeEarningsInformation()
        {
            // InitializeComponent parses the paired XAML and assigns named elements, so any code
            // touching those elements must run after it.
            InitializeComponent();
        }
    }
}
