using System.Windows;
using System.Windows.Controls;
using ETRIMP_Business.FD_WeighProcess.BizLogic;
using ETRIMP_Business.RiskControl.Bizlogic;
using ETRIMP_Business.SpecialOperation.BizLogic;
using ETRIMP_ControlLibrary.ResourceDic.ETRIMP_ControlRequire.MassageBox;
using ElraDor.ResourceDic.ETRIMP_ControlRequire.MassageBox;
using ElraDor.ResourceDic.Windows;
using ETRIMP_IntegrationPlatform_DataAccess.Common;
using ETRIMP_Parameter.Attachment;
using ETRIMP_IntegrationPlatWPF.BasicData.Modle;
using ETRIMP_IntegrationPlatWPF.InstrumentationControl.Modle;
using ETRIMP_IntegrationPlatWPF.RiskControl.Modle;
using ETRIMP_IntegrationPlatWPF.RiskControl.Work;
using ETRIMP_IntegrationPlatWPF.SpecialOperations.Work;
using ETRIMP_IntegrationPlatWPF.WorkPlat.View.SpecialOperations.DisposableMaterial;
using ETRIMP_log4netnet4_Common;
using ETRIMP_IntegrationPlatBizlogic.RiskControl.Bizlogic;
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
        }
    }
}
