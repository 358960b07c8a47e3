/*
 * Code-behind for a MetroWindow used for data import, whose constructor builds the XAML and sets
 * DataContext to a new RCDataImportViewModel.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    /// <summary>
    /// RCDataImport.xaml 的交互逻辑
    /// </summary>
    public partial class RCDataImport : MetroWindow
    {
        public RCDataImport()
        {
            this.InitializeComponent();
            ElementInit();
        }

        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler guarantees, and lets a
            // grid press move the whole window.
            this.DragMove();
        }

        /// <summary>
        /// 导入窗口的 ViewModel（打开者从 DataContext 取得并初始化）
        /// </summary>
        private void ElementInit()
        {
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RCDataImportViewModel();
        }
    }
}
