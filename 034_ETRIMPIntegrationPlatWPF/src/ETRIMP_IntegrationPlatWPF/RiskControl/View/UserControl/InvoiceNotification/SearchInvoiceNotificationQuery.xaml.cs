/*
 * Code-behind for an invoice-notification query user control; the constructor only builds the
 * XAML-defined content via InitializeComponent.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// SearchInvoiceNotificationQuery.xaml 的交互逻辑
    /// </summary>
    public partial class SearchInvoiceNotificationQuery
    {
        public SearchInvoiceNotificationQuery()
        {
            InitializeComponent();
        }
    }
}
