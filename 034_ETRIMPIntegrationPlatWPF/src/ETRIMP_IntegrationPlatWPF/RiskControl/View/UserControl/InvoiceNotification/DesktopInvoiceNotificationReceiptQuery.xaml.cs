/*
 * Code-behind for a WPF user control that adds no behaviour of its own; constructing it only
 * builds the visual tree declared in XAML.
 */
using ElraDor.WPFControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.Integration;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// DesktopInvoiceNotificationReceiptQuery.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopInvoiceNotificationReceiptQuery : System.Windows.Controls.UserControl
    {
        public DesktopInvoiceNotificationReceiptQuery()
        {
            // Named elements declared in XAML stay null until this call returns.
            InitializeComponent();
        }

    }
}
