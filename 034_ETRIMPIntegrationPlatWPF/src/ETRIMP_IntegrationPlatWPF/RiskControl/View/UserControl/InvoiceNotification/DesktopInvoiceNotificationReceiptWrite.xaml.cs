/*
 * Code-behind for a WPF user control whose only logic is a constructor that builds the control
 * from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.WPFControl;
using ElraDor;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using ETRIMP_InterfaceClassLibraryLogic;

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
            // Named elements from the markup exist only after this call.
            InitializeComponent();
        }
        #endregion
    }
}
