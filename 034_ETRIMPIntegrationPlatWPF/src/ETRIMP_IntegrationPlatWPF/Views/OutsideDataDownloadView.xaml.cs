using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.Views
{
    /// <summary>
    /// OutsideDataDownloadView.xaml 的交互逻辑
    /// </summary>
    public partial class OutsideDataDownloadView : MetroWindow
    {
        public OutsideDataDownloadView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The Button inside this Grid marks its own mouse-down as handled, so clicking it
            // closes the window rather than starting a drag.
            this.DragMove();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The window closes without any result being set, so the caller sees no confirmation
            // value.
            this.Close();
        }
    }
}
