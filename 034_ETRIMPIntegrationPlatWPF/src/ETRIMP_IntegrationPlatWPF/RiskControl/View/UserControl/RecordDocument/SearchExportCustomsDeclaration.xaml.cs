/*
 * Code-behind for a WPF user control whose only behaviour is building its XAML-defined layout in
 * the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.RecordDocument
{
    /// <summary>
    /// 检索出口报关单
    /// </summary>
    public partial class SearchExportCustomsDeclaration : System.Windows.Controls.UserControl
    {
        public SearchExportCustomsDeclaration()
        {
            InitializeComponent();
        }
    }
}
