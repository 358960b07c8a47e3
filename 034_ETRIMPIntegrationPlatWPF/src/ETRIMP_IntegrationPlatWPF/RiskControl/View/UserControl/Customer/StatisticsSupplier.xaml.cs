/*
 * Code-behind for the supplier statistics user control; its constructor only loads the
 * XAML-defined layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.UserControl.Customer
{
    /// <summary>
    /// 供应商统计UserControl类
    /// </summary>
    public partial class StatisticsSupplier : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// 初始化统计类
        /// </summary>
        public StatisticsSupplier()
        {
            InitializeComponent();
        }
    }
}
