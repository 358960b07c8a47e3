/*
 * Code-behind for the SearchFTCS user control; its constructor only calls InitializeComponent to
 * build the XAML-defined view, with no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using ElraDor.Model;
using MahApps.Metro;
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Customer
{
    public partial class SearchFTCS : System.Windows.Controls.UserControl
    {
        public SearchFTCS()
        {
            InitializeComponent();
        }
    }
}
