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
using ys_user_db.BizLogic;
using ETRIMP_WorkFlowEngine;
using ETRIMP_Parameter.WorkFlow;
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
        }
    }
}
