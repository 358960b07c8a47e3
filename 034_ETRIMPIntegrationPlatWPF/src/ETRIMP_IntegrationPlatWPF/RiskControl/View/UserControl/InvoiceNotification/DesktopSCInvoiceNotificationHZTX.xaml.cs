/*
 * Plain code-behind for a WPF user control; construction only loads the layout declared in XAML.
 */
using ElraDor.WPFControl;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// DesktopSCInvoiceNotificationHZTX.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopSCInvoiceNotificationHZTX : System.Windows.Controls.UserControl
    {
        public DesktopSCInvoiceNotificationHZTX()
        {
            // This must come first because it creates the named controls that any later code would
            // use.
            InitializeComponent();
        }
    }
}
