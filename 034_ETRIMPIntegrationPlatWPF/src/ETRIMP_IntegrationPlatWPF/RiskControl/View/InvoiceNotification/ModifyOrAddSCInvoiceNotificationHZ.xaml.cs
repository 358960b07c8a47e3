using System.Windows;
using System.Windows.Controls;
using ElraDor.ResourceDic.Windows;
/**
 * 文件名：      ETRIMP_IntegrationPlatform/ETRIMP_IntegrationPlatWPF/RiskControl/View/InvoiceNotification/ModifyOrAddSCInvoiceNotificationHZ.xaml.cs
 * 描述：        发票通知单-关联清单[生产/进料加工（合作）]界面后台
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification
{
    /// <summary>
    /// ModifyOrAddSCInvoiceNotificationHZ.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddSCInvoiceNotificationHZ : WinModification
    {
        /// <summary>
        /// Code-behind for the cooperation variant; its XAML holds only an empty Grid, so no named
        /// controls exist here to reference.
        /// </summary>
        public ModifyOrAddSCInvoiceNotificationHZ()
        {
            // Loads that empty layout; any field access added here needs the controls declared in
            // the XAML first.
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification.ModifyOrAddSCInvoiceNotificationHZVM(); // the opener takes its view model from DataContext
        }
    }
}
