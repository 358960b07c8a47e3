/*
 * Code-behind for a user control with no behaviour of its own; its constructor only loads the
 * content declared in its markup.
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    
    /// <summary>
    /// SearchInvoiceNotificationCreate
    /// </summary>
    public partial class SearchInvoiceNotificationCreate : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// SearchInvoiceNotificationCreate Constructor
        /// </summary>
        public SearchInvoiceNotificationCreate()
        {
            // Until this call runs, the named elements from the markup do not exist.
            this.InitializeComponent();
        }
    }
}
