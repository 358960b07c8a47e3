/*
 * Partial WPF UserControl that only calls InitializeComponent, leaving layout and content to its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl
{
    /// <summary>
    /// InvoiceNotificationLayout.xaml 的交互逻辑
    /// </summary>
    public partial class InvoiceNotificationLayout : System.Windows.Controls.UserControl
    {
        public InvoiceNotificationLayout()
        {
            // Any later setup in this constructor belongs after this call, which creates the child
            // elements.
            InitializeComponent();
        }
    }
}
