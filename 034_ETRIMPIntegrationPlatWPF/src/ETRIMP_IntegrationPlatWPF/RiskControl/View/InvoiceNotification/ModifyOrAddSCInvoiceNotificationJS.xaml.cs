/*
 * Code-behind for an edit window built on WinModification: the constructor loads the XAML, and one
 * handler moves keyboard focus to the gxht_no control when the KPTZDRQ date picker's calendar
 * closes.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.ResourceDic.Windows;
/**
 * 文件名：      ETRIMP_IntegrationPlatform/ETRIMP_IntegrationPlatWPF/RiskControl/View/InvoiceNotification/ModifyOrAddSCInvoiceNotificationJS.xaml.cs
 *
 * 类描述：生产/进料加工-发票通知单-关联清单界面
*/
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification
{
    /// <summary>
    /// ModifyOrAddSCInvoiceNotificationJS.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddSCInvoiceNotificationJS : WinModification
    {
        public ModifyOrAddSCInvoiceNotificationJS()
        {
            InitializeComponent();
        }
        private void KPTZDRQ_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // UIElement.Focus returns false and leaves focus where it was if gxht_no cannot take
            // focus.
            this.gxht_no.Focus();
        }
    }
}
