/*
 * A MahApps window for downloading templates that binds its content to a new
 * DownloadTemplateViewModel and can be dragged with the left mouse button.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Forms;

namespace DalraRex
{
    /// <summary>
    /// 下载模板的窗口
    /// </summary>
    public partial class WPF_DownloadTemplate : MetroWindow
    {
        public WPF_DownloadTemplate()
        {
            InitializeComponent();
            DataContext = new ViewModel.DownloadTemplateViewModel();
        }

        /// <summary>
        /// 窗口移动
        /// </summary>
        private void gri_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is held, which this handler's event
            // ensures.
            this.DragMove();
        }
    }
}
