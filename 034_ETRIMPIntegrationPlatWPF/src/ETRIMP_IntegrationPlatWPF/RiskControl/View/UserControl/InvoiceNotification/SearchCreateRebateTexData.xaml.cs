/*
 * Code-behind for a WPF user control that adds no logic beyond building the visual tree declared
 * in its XAML.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// SearchCreateRebateTexData.xaml 的交互逻辑
    /// </summary>
    public partial class SearchCreateRebateTexData : System.Windows.Controls.UserControl
    {
        public SearchCreateRebateTexData()
        {
            InitializeComponent();
        }
    }
}
