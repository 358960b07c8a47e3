using System.Windows;
using System.Windows.Controls;
using ElraDor.WPFControl;
using ETRIMP_IntegrationPlatformWPF.BillingDeclaration.Declare;
using ETRIMP_IntegrationPlatformWPF.BillingDeclaration.Filter;
using ETRIMP_IntegrationPlatWPF.RiskControl.View.AddWindow;
using ETRIMP_ControlLibrary;
using MahApps.Metro.Controls;
using Common;
using Entities;
using Excel;
using System.Windows.Media.Animation;
using MahApps.Metro;
using System.Windows.Shell;
using AutoUpdater;
using Entities.BasicInformation;
using static ETRIMP_IntegrationPlatWPF.BasicInformation.View.UserControl.BlackAndWhite.SearchSupplierBlacklist;
using DataAccessHelper;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Customer
{
    /// <summary>
    /// SearchSupplierBlacklist.xaml 的交互逻辑
    /// </summary>
    public partial class SearchSupplierBlacklist : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// This class has the same name as the BlackAndWhite SearchSupplierBlacklist whose static
        /// members are imported above; use full namespaces when referring to either.
        /// </summary>
        public SearchSupplierBlacklist()
        {
            InitializeComponent();
        }
    }
}
