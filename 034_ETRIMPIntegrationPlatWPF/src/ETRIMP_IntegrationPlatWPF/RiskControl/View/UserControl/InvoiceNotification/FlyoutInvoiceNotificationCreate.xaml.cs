
/*
 * User-control code-behind that adds no behaviour of its own; its constructor builds the control
 * tree declared in the accompanying XAML through InitializeComponent.
 */
using ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common;
using System.Windows.Controls;
using System.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// FlyoutInvoiceNotificationCreate.xaml 的交互逻辑
    /// </summary>
    public partial class FlyoutInvoiceNotificationCreate : System.Windows.Controls.UserControl
    {
        public FlyoutInvoiceNotificationCreate()
        {
            InitializeComponent();     
        }
    }
}
