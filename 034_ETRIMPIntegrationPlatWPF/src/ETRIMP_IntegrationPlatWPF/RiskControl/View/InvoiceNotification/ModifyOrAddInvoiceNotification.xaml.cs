/*
 * Code-behind for the invoice notification entry window. It only loads the markup, and all
 * behaviour comes from the bound view model.
 */
using ElraDor.ResourceDic.Windows;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification
{
    /// <summary>
    /// 开票通知单录入窗口（其 XAML 不在首次提交中：最简的窗口，承载 ModifyOrAddInvoiceNotificationVM）
    /// </summary>
    public partial class ModifyOrAddInvoiceNotification : WinModification
    {
        public ModifyOrAddInvoiceNotification()
        {
            InitializeComponent();
        }
    }
}
