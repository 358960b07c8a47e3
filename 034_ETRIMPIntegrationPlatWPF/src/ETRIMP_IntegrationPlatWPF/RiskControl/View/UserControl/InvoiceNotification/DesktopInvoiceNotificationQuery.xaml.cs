/*
 * Code-behind for a WPF user control; all of its content comes from its XAML, which the
 * constructor loads.
 */
using System.Windows;
using System.Windows.Controls;
using Entities;
using ElraDor.WPFControl;
using ETRIMP_ControlLibrary;
using System.Windows.Threading;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// DesktopInvoiceNotificationQuery.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopInvoiceNotificationQuery : System.Windows.Controls.UserControl
    {
        public DesktopInvoiceNotificationQuery()
        {
            // This code assigns no DataContext, so bindings need one from the XAML or from a
            // parent.
            InitializeComponent();
        }
    }
}
