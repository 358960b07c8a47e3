/*
 * Code-behind for a Metro window that shows error-check information about zero-tax-rate items. It
 * sets no DataContext here, and its code only handles dragging the window and closing it.
 */
using MahApps.Metro.Controls;
using System.Windows;
using Entities;
using System.Windows.Controls;
using System.Windows.Input;
using DradaZo;
using ETRIMP_IntegrationPlatWPF.ViewModel;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// 包含零税率税目的错误检查信息
    /// </summary>
    public partial class WinZeroTaxRateErrorInfo : MetroWindow
    {
        public WinZeroTaxRateErrorInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 在子窗口中移动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_PreviewLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The window moves with the mouse until the left button is released, and DragMove
            // needs that button to be pressed.
            this.DragMove();
        }

        /// <summary>
        /// 直接关闭当前显示窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting a dialog result, so nothing in this code tells the opener why
            // the window closed.
            this.Close();
        }
    }
}
