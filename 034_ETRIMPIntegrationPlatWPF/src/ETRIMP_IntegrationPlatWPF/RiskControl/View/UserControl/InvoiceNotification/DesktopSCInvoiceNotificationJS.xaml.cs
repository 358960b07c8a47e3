/*
 * Code-behind whose constructor only calls InitializeComponent to load the view's XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.ResourceDic.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// DesktopSCInvoiceNotificationJS.xaml 的交互逻辑 
    /// </summary>
    public partial class DesktopSCInvoiceNotificationJS
    {
        public DesktopSCInvoiceNotificationJS()
        {
            // Must run before any named control is used.
            InitializeComponent();
        }
         
    }
}
