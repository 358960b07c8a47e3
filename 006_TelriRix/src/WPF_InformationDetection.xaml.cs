/*
 * Code-behind for a Metro-styled detail window that loads its XAML layout and lets the user move
 * it by dragging a grid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace TelriRix
{
    /// <summary>
    /// WPF_InformationDetection.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_InformationDetection : MetroWindow
    {
        public WPF_InformationDetection()
        {
            InitializeComponent();
        }
        #region 详细信息添加拖动事件
        private void gridMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button to be down, so it is only called from a
            // left-button-down handler.
            this.DragMove();
        }
        #endregion
    }
}
