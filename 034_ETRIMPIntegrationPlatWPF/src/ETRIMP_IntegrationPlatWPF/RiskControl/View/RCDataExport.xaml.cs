using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    /// <summary>
    /// RCDataExport.xaml 的交互逻辑
    /// </summary>
    public partial class RCDataExport : MahApps.Metro.Controls.MetroWindow
    {
        public RCDataExport()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel.RCDataExportViewModel(); // the opener takes its view model from DataContext
        }

        /// <summary>
        /// 移动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgMoveListener(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left mouse button is down; the
            // handler is attached to MouseLeftButtonDown on the transparent top row, so that
            // always holds here.
            this.DragMove();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
