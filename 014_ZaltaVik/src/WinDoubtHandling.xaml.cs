using MahApps.Metro;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZaltaVik
{
    /// <summary>
    /// WinDoubtHandling.xaml 的交互逻辑
    /// </summary>
    public partial class WinDoubtHandling : MetroWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public WinDoubtHandling()
        {
            // Loads the XAML and hooks up the header handler; the grid and its controls exist only
            // after this.
            this.InitializeComponent();
            // its opener (DoubtfulPointInfoViewModel.ShowDoubtHandling) reads the view model back from here
            DataContext = new ZaltaVik.ViewModel.WinDoubtHandingViewModel();
        }

        /// <summary>
        /// 鼠标左键按下的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler's event ensures.
            this.DragMove();
        }

        /// <summary>
        /// 点击关闭菜单按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonCloseMenu_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
