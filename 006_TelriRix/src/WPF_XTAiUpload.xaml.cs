/*
 * Code-behind for a Metro-styled window that loads its XAML layout and lets a left-button press on
 * a grid drag the window.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriRix
{
    /// <summary>
    /// WPF_XTAiUpload.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_XTAiUpload : MetroWindow
    {
        #region 构造函数
        public WPF_XTAiUpload()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// DragMove requires the left button to be held, which this event ensures.
        /// </summary>
        private void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 整个窗口拖动
            this.DragMove();
        }
    }
}
