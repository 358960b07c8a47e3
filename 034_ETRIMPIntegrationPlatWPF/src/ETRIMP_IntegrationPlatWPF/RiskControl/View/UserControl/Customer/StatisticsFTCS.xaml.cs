/*
 * User control with no logic in its code-behind; its constructor only builds the elements declared
 * in its XAML.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Web;
using System.Resources;


namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Customer
{
    /// <summary>
    /// StatisticsFTCS.xaml 的交互逻辑
    /// </summary>
    public partial class StatisticsFTCS : System.Windows.Controls.UserControl
    {
        public StatisticsFTCS()
        {
            // Named elements from the XAML can be used from code only after this call has run.
            InitializeComponent();
        }
    }
}
