/*
 * Code-behind for the risk-info update window. It loads the markup and offers InitWindow to attach
 * an owning window.
 */
using System.Windows;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    /// <summary>
    /// 风险信息更新窗口（客户页“信息更新”打开，DataContext 为 RCUpdateRiskInfoViewModel）
    /// </summary>
    public partial class RCUpdateRiskInfo : MetroWindow
    {
        public RCUpdateRiskInfo()
        {
            InitializeComponent();
        }

        /// <summary>以调用窗口为所有者</summary>
        public void InitWindow(Window owner, Window self)
        {
            // Skips a null owner and the window itself, since a window cannot be its own owner.
            if (owner != null && !ReferenceEquals(owner, self))
                self.Owner = owner;
        }
    }
}
