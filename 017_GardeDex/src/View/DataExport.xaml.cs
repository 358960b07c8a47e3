/*
 * Code-behind for a MetroWindow that loads its markup, lets the user move the window by pressing
 * on a grid, and closes when the cancel button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GardeDex.View
{
    /// <summary>
    /// DataExport.xaml 的交互逻辑
    /// </summary>
    public partial class DataExport : MahApps.Metro.Controls.MetroWindow
    {
        #region 构造
        public DataExport()
        {
            InitializeComponent();
        }
        #endregion

        #region 拖动窗口
        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button to be down, which holds inside this handler.
            DragMove();
        }
        #endregion

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
