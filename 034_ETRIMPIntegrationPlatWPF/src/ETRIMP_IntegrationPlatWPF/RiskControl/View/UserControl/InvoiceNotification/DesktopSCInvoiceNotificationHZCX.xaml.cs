/*
 * Code-behind for a WPF user control whose only work is loading its XAML layout when it is
 * constructed.
 */
using ElraDor.WPFControl;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// DesktopSCInvoiceNotificationHZCX.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopSCInvoiceNotificationHZCX : System.Windows.Controls.UserControl
    {
        public DesktopSCInvoiceNotificationHZCX()
        {
            // Any later constructor code can use named elements only after this call.
            InitializeComponent();
        }

    }
}
