/*
 * Supplies the constructor for a WPF UserControl so the control's XAML markup is loaded whenever
 * an instance is created.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// DesktopInvoiceNotificationCreate.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopInvoiceNotificationCreate : System.Windows.Controls.UserControl
    {
        public DesktopInvoiceNotificationCreate()
        {
            // Loads the markup compiled from the paired XAML; skipping this call would leave the
            // control empty with null named fields.
            InitializeComponent();
        }
    }
}
