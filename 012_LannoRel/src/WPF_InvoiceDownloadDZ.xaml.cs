/*
 * Defines a MahApps Metro window whose only behaviour beyond loading its XAML is letting a mouse
 * press drag the window.
 */
using ElraDor.ResourceDic.DatePicker;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace LannoRel
{
    /// <summary>
    /// WPF_InvoiceDownloadDZ.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_InvoiceDownloadDZ : MetroWindow
    {
        public WPF_InvoiceDownloadDZ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 让窗体可以通过按下鼠标左键进行拖拽
        /// </summary>
        private void MetroWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window with the pointer until the left mouse button is released.
            this.DragMove();
        }
    }
}
