using System.Windows;
using System.Windows.Controls;
using Common;
using ETRIMP_IntegrationPlatformWPF.DeclareForSP.Filter;
using Entities;
using DataAccessHelper;
using DataAccessHelper.MultipleDataAccessHelper;
using ElraDor.WPFControl;
using Facade.ETRIMPServiceFacade;
using ETRIMP_ControlLibrary;
using System.Windows.Threading;
using TALVILIO.Wpf.Control;
using SAOLibary;
using WindowControl.HandyControl;
using Entities.BusinessInterface;
using Entities.SearchModel;
using Entities.BusinessInterface.MC;
using SearchModel;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.InvoiceNotification
{
    /// <summary>
    /// DesktopInvoiceNotificationQuery.xaml 的交互逻辑
    /// </summary>
    public partial class DesktopInvoiceNotificationQuery : System.Windows.Controls.UserControl
    {
        public DesktopInvoiceNotificationQuery()
        {
            // InitializeComponent builds the toolbar, the read-only DataGridDeclaration and
            // PagingControl; fields named in XAML stay null until it has run.
            InitializeComponent();
        }
    }
}
