using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalraRex
{
    /// <summary>
    /// WPF_HGCodeSelection.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_HGCodeSelection : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_HGCodeSelection()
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
            // The OK button in the XAML uses this same handler, so confirming closes the window
            // exactly as the X button does.
            this.Close();
        }
        /// <summary>
        /// 拖动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button to be held down, which this handler guarantees
            // because it runs on the title row's MouseLeftButtonDown.
            this.DragMove();
        }
    }
}
