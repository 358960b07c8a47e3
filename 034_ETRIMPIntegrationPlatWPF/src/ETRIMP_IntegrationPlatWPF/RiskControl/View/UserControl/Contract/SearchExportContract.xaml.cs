/*
 * Code-behind for a user control that only loads its XAML layout in the constructor, with no
 * DataContext or event handling here.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Contract
{
    /// <summary>
    /// SearchExportContract.xaml 的交互逻辑
    /// </summary>
    public partial class SearchExportContract : System.Windows.Controls.UserControl
    {
        public SearchExportContract()
        {
            InitializeComponent();
        }
    }
}
