using System.Windows;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.Common;
using ElraDor.WPFControl;
using ElraDor;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using EvmeBex.XML;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_Common.Model.XMLModel.DC_DMSEntryDetail;
using ETRIMP_BusinessLogic.DC_DMSEntryDetail_BLL;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    public partial class DesktopInvoiceNotificationReceiptWrite : System.Windows.Controls.UserControl
    {
        #region 初始化

        /// <summary>
        /// 初始化
        /// </summary>
        public DesktopInvoiceNotificationReceiptWrite()
        {
            // DataGridDeclaration, DataGridDeclaration2 and both PagingControl fields stay null
            // until this call, so any code touching the tables or pagers must run after it.
            InitializeComponent();
        }
        #endregion
    }
}
