/*
 * Code-behind for a MahApps Metro window. The constructor loads the XAML and assigns a new view
 * model as the DataContext, and pressing the left mouse button anywhere on the window starts a
 * drag move.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    /// <summary>
    /// RCInitializationNew.xaml 的交互逻辑
    /// </summary>
    public partial class RCInitializationNew : MahApps.Metro.Controls.MetroWindow
    {
        public RCInitializationNew()
        {
            InitializeComponent();
            // 打开者（RCInitializationViewModel.QueryHistoryData）读取 DataContext 为 RCInitializationNewViewModel
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RCInitializationNewViewModel();
        }
        /// <summary>
        /// 支持鼠标拖动窗口
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Runs after the base handler, and DragMove blocks until the mouse button is released.
            this.DragMove();
        }
    }
}
