/*
 * Defines a Metro-styled dialog whose code-behind only loads its XAML layout, moves the window
 * when a grid is dragged, and closes it from the cancel button.
 */
using ETRIMP_Common;
using Entities;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace TelriRix
{
    /// <summary>
    /// WPF_ImportPrintingOptions.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_ImportPrintingOptions : MetroWindow
    {
       
        /// <summary>
        /// 构造函数
        /// </summary>
        public WPF_ImportPrintingOptions()
        {
            InitializeComponent();
        }

        #region 顶上名称拖拽方法
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This runs on a left-button press, so the button is down as DragMove requires, and
            // the call returns once the button is released.
            this.DragMove();
        }
        #endregion

        #region 关闭窗体
        /// <summary>
        /// 关闭当前窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is not set first, so a caller that opened this window with ShowDialog
            // gets false back.
            this.Close();
        }
        #endregion
    }
}
