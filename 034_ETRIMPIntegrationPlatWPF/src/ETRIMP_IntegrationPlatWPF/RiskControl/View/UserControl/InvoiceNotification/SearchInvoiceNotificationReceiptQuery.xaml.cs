/*
 * Holds no logic beyond the constructor, which turns the control's XAML into its live element
 * tree.
 */
using ElraDor.WPFControl;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// SearchInvoiceNotificationReceiptQuery.xaml 的交互逻辑
    /// </summary>
    public partial class SearchInvoiceNotificationReceiptQuery : System.Windows.Controls.UserControl
    {
        public SearchInvoiceNotificationReceiptQuery()
        {
            // Without this call the control would show no content.
            InitializeComponent();
        }
    }
}
