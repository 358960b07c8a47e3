/*
 * Code-behind for a MetroWindow that loads its XAML, binds to a new PrintingOptionsVM and lets the
 * user drag the window by a grid.
 */
using DalraRex.Model;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalraRex
{
    /// <summary>
    /// WPF_Print.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_Print : MetroWindow
    {
        /// <summary>
        /// 窗体
        /// </summary>
        public WPF_Print()
        {
            this.InitializeComponent();
            // Each window gets its own view model, set after InitializeComponent has built the
            // XAML elements.
            DataContext = new ViewModel.PrintingOptionsVM();
        }

        private void Grid_MouseLeftButtonDown(object c, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, which this handler's event guarantees.
            this.DragMove();
        }
        private void Window_Closed(object c, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
