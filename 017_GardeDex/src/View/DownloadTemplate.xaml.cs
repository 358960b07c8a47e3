/*
 * Code-behind for a MetroWindow that only loads its markup and lets the user move the window by
 * pressing the left mouse button on a grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GardeDex.View
{
    /// <summary>
    /// DownloadTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadTemplate : MahApps.Metro.Controls.MetroWindow
    {
        #region 构造
        public DownloadTemplate()
        {
            InitializeComponent();
        }
        #endregion

        #region 拖动窗口
        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }
        #endregion
    }
}
