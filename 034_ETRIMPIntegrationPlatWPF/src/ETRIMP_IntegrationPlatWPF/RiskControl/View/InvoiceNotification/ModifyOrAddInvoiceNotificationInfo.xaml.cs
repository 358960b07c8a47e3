using System.Windows;
using System.Windows.Controls;
using ElraDor.ResourceDic.Windows;
/**
 * 文件名：      ETRIMP_IntegrationPlatform/ETRIMP_IntegrationPlatWPF/RiskControl/View/InvoiceNotification/ModifyOrAddInvoiceNotificationInfo.xaml.cs 
 * 描述：        发票通知单-关联清单修改界面
 */
namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.InvoiceNotification
{
    /// <summary>
    /// ModifyOrAddInvoiceNotificationInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyOrAddInvoiceNotificationInfo : WinModification
    {
        /// <summary>
        /// Code-behind for the detail window: buyer, supplier, project contract and purchase
        /// contract fields, then the declaration grid and pager.
        /// </summary>
        public ModifyOrAddInvoiceNotificationInfo()
        {
            // Only builds the named controls from the XAML; this window reacts to no events of its
            // own, so its date is a plain TextBox.
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.InvoiceNotification.ModifyOrAddInvoiceNotificationInfoVM(); // the opener takes its view model from DataContext
        }
    }
}
