/*
 * Code-behind for a Metro window that binds a new WinDoubtHandingViewModel as its DataContext
 * after the XAML loads. Its own code only lets the user drag the window with the mouse and close
 * it with a button.
 */
using MahApps.Metro.Controls;
using Entities;
using System.Windows;
using DradaZo;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using WindowState = System.Windows.WindowState;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// WinDoubtHandling.xaml 的交互逻辑
    /// </summary>
    public partial class WinDoubtHandling : MetroWindow
    {
        public WinDoubtHandling()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so XAML bindings resolve against this view model
            // from this point on.
            DataContext = new WinDoubtHandingViewModel();
        }

        /// <summary>
        /// 鼠标按下时拖动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoginWindow_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is held down, and it returns when
            // the button is released.
            this.DragMove();

        }

        /// <summary>
        /// 关闭当前窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonClose_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
