/*
 * Code-behind for a WPF user control; its constructor only builds the XAML layout and adds no
 * state or logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Customer
{
    /// <summary>
    /// SearchForeignMerchant.xaml 的交互逻辑
    /// </summary>
    public partial class SearchForeignMerchant : System.Windows.Controls.UserControl
    {
        public SearchForeignMerchant()
        {
            // Creates the controls declared in the XAML; named elements are null before this runs.
            InitializeComponent();
        }

    }
}
