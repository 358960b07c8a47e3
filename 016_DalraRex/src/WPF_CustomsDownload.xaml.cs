/*
 * Code-behind for a MetroWindow that only loads its XAML layout in the constructor and closes
 * itself when Button_Click_Close runs; it keeps no state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using DalraRex.ViewModel;

namespace DalraRex
{
    /// <summary>
    /// WPF_CustomsDownload.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_CustomsDownload : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_CustomsDownload()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
