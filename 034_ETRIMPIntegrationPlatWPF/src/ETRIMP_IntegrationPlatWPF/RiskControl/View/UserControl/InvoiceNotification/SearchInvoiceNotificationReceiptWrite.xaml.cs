/*
 * WPF user control code-behind whose constructor only loads the layout from its paired XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    public partial class SearchInvoiceNotificationReceiptWrite : System.Windows.Controls.UserControl
    {
        #region 初始化

        public SearchInvoiceNotificationReceiptWrite()
        {
            // Must run before any use of the markup's elements.
            InitializeComponent();

        }
        #endregion
    }
}
