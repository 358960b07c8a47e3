/*
 * Code-behind for the WPF_DeclareCheck MetroWindow. Its handlers only let the user move the window
 * by dragging with the mouse and close it with a button.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq.Expressions;
using MahApps.Metro.Controls;
using System.Windows.Controls.Primitives;

namespace DalraRex
{
    /// <summary>
    /// 窗体button操作事件
    /// </summary>
    public partial class WPF_DeclareCheck : MetroWindow
    {
        #region 窗体初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        public WPF_DeclareCheck()
        {
            // Must run first so the controls declared in XAML exist before any handler uses the
            // window.
            InitializeComponent();
        }
        #endregion

        #region button操作事件
        /// <summary>
        /// 移动获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private void MouseDownClick(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window with the pointer and returns once the mouse button is
            // released.
            this.DragMove();
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Closing and Closed, after which this window instance cannot be
            // reopened.
            this.Close();
        }
        #endregion
    }
}
