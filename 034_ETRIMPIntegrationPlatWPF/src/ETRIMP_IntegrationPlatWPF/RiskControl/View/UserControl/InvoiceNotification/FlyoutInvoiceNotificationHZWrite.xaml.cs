/*
 * WPF user control whose layout comes from its XAML; its one piece of logic moves keyboard focus
 * to a nested element when the button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// FlyoutInvoiceNotificationHZWrite.xaml 的交互逻辑
    /// </summary>
    public partial class FlyoutInvoiceNotificationHZWrite : System.Windows.Controls.UserControl
    {

        public FlyoutInvoiceNotificationHZWrite()
        {
            // InitializeComponent builds the element tree from the XAML and sets named fields such
            // as avti, which Button_Click relies on.
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            avti.fp_dm.Focus();
        }
    }
}
