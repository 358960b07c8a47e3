using ETRIMP_IntegrationPlatDataAccessHelper;
using ETRIMP_IntegrationPlatEntities;

using ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Common;
using ETRIMP_IntegrationPlatBLL.BLL;
using ETRIMP_IntegrationPlatCommon;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.RiskControl.Lib.Common;
using ETRIMP_IntegrationPlatWPF.RiskControl.Lib.BusinessLogic.IntegrationPlatform.InvoiceNotificationModel;
using ETRIMP_IntegrationPlatWPF.RiskControl.Lib.BusinessLogic.Common.Net;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Windows.InvoiceNotification.SendOrAbroadInvoiceNotification;
using System.Windows;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Windows.InvoiceNotification.InvoiceSubmissionExchange.CheckData;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.Windows.EnterpriseInfo;
using ETRIMP_IntegrationPlatBLL.BLL.DataInitSet;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// FlyoutInvoiceNotificationCreate.xaml 的交互逻辑
    /// </summary>
    public partial class FlyoutInvoiceNotificationCreate : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The panel has no logic of its own; everything lives in the AddedValueTaxInvoice2 control
        /// named inv in the XAML, so behaviour changes belong there.
        /// </summary>
        public FlyoutInvoiceNotificationCreate()
        {
            // Must run before inv is touched, since the named field is only assigned during
            // InitializeComponent.
            InitializeComponent();     
        }
    }
}
