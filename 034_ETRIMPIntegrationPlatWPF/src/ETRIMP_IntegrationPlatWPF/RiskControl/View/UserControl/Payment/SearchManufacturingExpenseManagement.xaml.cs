/*
 * Code-behind for a payment search user control; the constructor only loads its XAML markup
 * through InitializeComponent and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Payment
{
    /// <summary>
    /// SearchManufacturingExpenseManagement.xaml 的交互逻辑
    /// </summary>
    public partial class SearchManufacturingExpenseManagement : System.Windows.Controls.UserControl
    {
        public SearchManufacturingExpenseManagement()
        {
            InitializeComponent();
        }
    }
}
