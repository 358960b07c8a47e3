/*
 * Builds the deduct screen and gives it a new DeductViewModel as its binding source.
 */
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;
using ETRIMP_DetailCollectingApp.Model;
using ETRIMP_DetailCollectingApp.ViewModel;
using TorvoNix;

namespace ETRIMP_DetailCollectingApp.UcContent
{
    /// <summary>
    /// DeductView.xaml 的交互逻辑
    /// 与报文无关的，限制的报文操作——这部分也是归类于导入系列的，所以也放在import文件夹里
    /// </summary>
    public partial class DeductView : UserControl
    {
        public DeductView()
        {
            // The XAML is built first, and the view model is then attached to it.
            InitializeComponent();
            // Each DeductView instance gets its own view model, so no selection state is shared
            // between instances.
            this.DataContext = new DeductViewModel();
        }
    }
}
