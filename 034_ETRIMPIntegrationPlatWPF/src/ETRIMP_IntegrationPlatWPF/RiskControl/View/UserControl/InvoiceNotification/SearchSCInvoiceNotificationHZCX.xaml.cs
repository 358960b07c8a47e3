/*
 * Code-behind for a WPF user control that only loads its XAML layout when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    public partial class SearchSCInvoiceNotificationHZCX : System.Windows.Controls.UserControl
    {
        public SearchSCInvoiceNotificationHZCX()
        {
            InitializeComponent();
        }
    }
}
