using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// FetchFiling.xaml 的交互逻辑
    /// </summary>
    public partial class FetchFiling : MetroWindow
    {
        public FetchFiling()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Closes only this upload window.
            this.Close();
        }

        /// <summary>
        /// 添加鼠标按下事件，使用户能够访问手形拖动窗口。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TopBorderPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, so it is called only from the top bar's
            // MouseLeftButtonDown handler; the bar's transparent background lets clicks on empty
            // space start the drag.
            this.DragMove();
        }
    }
}
