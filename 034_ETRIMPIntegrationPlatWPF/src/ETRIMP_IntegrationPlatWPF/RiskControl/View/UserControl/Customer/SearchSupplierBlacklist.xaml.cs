/*
 * Code-behind for a WPF user control defined in XAML; it adds nothing beyond loading that markup.
 */
using System.Windows;
using System.Windows.Controls;
using ElraDor.WPFControl;
using ETRIMP_ControlLibrary;
using MahApps.Metro.Controls;
using Entities;
using System.Windows.Media.Animation;
using MahApps.Metro;
using System.Windows.Shell;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Customer
{
    /// <summary>
    /// SearchSupplierBlacklist.xaml 的交互逻辑
    /// </summary>
    public partial class SearchSupplierBlacklist : System.Windows.Controls.UserControl
    {
        public SearchSupplierBlacklist()
        {
            // Named elements from the XAML stay unset until this call returns.
            InitializeComponent();
        }
    }
}
