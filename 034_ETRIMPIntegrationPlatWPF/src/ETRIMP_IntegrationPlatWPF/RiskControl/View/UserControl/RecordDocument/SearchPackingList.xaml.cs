/*
 * Code-behind for a packing-list search user control whose only code builds its XAML-defined
 * elements.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using ElraDor.WPFControl;
using WelveLio;
using System.Web.UI;
using System.Windows;
using System.Windows.Controls;
using UserControl = System.Windows.Controls.UserControl;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    /// <summary>
    /// SearchPackingList.xaml 的交互逻辑
    /// </summary>
    public partial class SearchPackingList : System.Windows.Controls.UserControl
    {
        public SearchPackingList()
        {
            // Named elements from the XAML exist only after this call returns.
            InitializeComponent();
        }
    }
}
