/*
 * WPF user control that only loads its XAML layout; it has no handlers or state of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    /// <summary>
    /// SearchRailwayBill.xaml 的交互逻辑
    /// </summary>
    public partial class SearchRailwayBill : System.Windows.Controls.UserControl
    {
        public SearchRailwayBill()
        {
            InitializeComponent();
        }
    }
}
