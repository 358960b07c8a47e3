using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MahApps.Metro.Controls;
using MahApps.Metro;
using MahApps.Metro.Controls.Dialogs;
using SyneTiaBizLogic;
using ETRIMP_Common;

namespace SyneTia
{
    /// <summary>
    /// WPF_DownloadTemplate.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WPF_DownloadTemplate : MetroWindow
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public WPF_DownloadTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 마우스 드레그
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets this window be moved by dragging its client area. The outer Grid
            // routes its left-button-down here; DragMove must only be called while the left button
            // is pressed, or it throws.
            this.DragMove();
        }
    }
}
