/*
 * Code-behind for a user control that only loads its layout from XAML and has no state or logic of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using ETRIMP_IntegrationPlatWPF.Model;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// PageForeignTradeAgency.xaml 的交互逻辑
    /// </summary>
    public partial class PageForeignTradeAgency : UserControl
    {       

        public PageForeignTradeAgency()
        {
            InitializeComponent();

        }
  
    }
}
