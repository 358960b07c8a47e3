/*
 * Code-behind for the risk-control main window, with the shared RiskControlViewModel instance as
 * its DataContext. Tree menu selections go to the first workspace page's MenuCommand, and buttons
 * open the payment and warning popups. Custom title-bar handlers drag, minimize, maximize or
 * restore the window. Closing is intercepted so the window is hidden instead of destroyed, which
 * keeps the instance and its view-model state for reuse.
 */
using ETRIMP_IntegrationPlatWPF.RiskControl.ViewModel;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View
{
    /// <summary>
    /// RiskControl.xaml 的交互逻辑
    /// </summary>
    public partial class RiskControl : MetroWindow
    {
        public RiskControl()
        {
            InitializeComponent();
            // 风险管控页面的ViewModel（RiskControlViewModel.Instence，"提供视图使用"）
            DataContext = RiskControlViewModel.Instence;
        }

        /// <summary>
        /// 菜单选中结点：由首页（工作区第一页，其 MenuCommand 走 RCBaseViewModel 的打开菜单）打开结点对应的页面
        /// </summary>
        private void RCMenu_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            RiskControlViewModel vm = DataContext as RiskControlViewModel;
            TreeViewItem item = e.NewValue as TreeViewItem;
            // Forwards the selection only when the view model is set and a first workspace page
            // exists; any new value that is not a TreeViewItem is ignored.
            if (vm != null && item != null && vm.WorkSpaceItemsSource.Count > 0)
                vm.WorkSpaceItemsSource[0].MenuCommand.Execute(item);
        }

        void rect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is down, which is why it runs from
            // this handler.
            this.DragMove();
        }

        /// <summary>付款：数量统计之外打开其弹出面板</summary>
        private void BtnPayment_Click(object sender, RoutedEventArgs e)
        {
            PaymentPopup.IsOpen = true;
        }

        /// <summary>预警：打开预警弹出面板</summary>
        private void BtnWarnning_Click(object sender, RoutedEventArgs e)
        {
            WarnningPopup.IsOpen = true;
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MinBtn_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void MaxBtn_Click(object sender, RoutedEventArgs e)
        {
            // Any state other than Normal, including Minimized, goes to the else branch and
            // restores to Normal.
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                this.WindowState = System.Windows.WindowState.Maximized;
                BtnMaxImg.Source = new BitmapImage(new Uri("/Theme/Img/ico_restore.png", UriKind.Relative));

            }
            else
            {
                this.WindowState = System.Windows.WindowState.Normal;
                BtnMaxImg.Source = new BitmapImage(new Uri("/Theme/Img/ico_max.png", UriKind.Relative));
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            //重写OnCLosing方法
            // 添加窗口关闭事件，这里实现的效果是：不关闭窗口，而是隐藏窗口
            this.Hide();
            // Cancelling keeps WPF from disposing the window, so Close from CloseBtn_Click also
            // just hides it.
            e.Cancel = true;
        }
    }
}
