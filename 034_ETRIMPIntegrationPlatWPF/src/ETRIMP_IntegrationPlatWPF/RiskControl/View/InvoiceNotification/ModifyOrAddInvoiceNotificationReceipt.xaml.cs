/*
 * Code-behind for a WinModification window that only builds its XAML-defined content and assigns
 * no DataContext of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification
{
    /// <summary>
    /// ModifyOrAddInvoiceNotificationReceipt.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddInvoiceNotificationReceipt : ElraDor.ResourceDic.Windows.WinModification
    {
        public ModifyOrAddInvoiceNotificationReceipt()
        {
            InitializeComponent();
        }
    }
}
