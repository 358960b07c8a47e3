/*
 * Metro window that closes from its return button and moves when the grid is dragged with the left
 * mouse button.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;


namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// WinUpdateLog.xaml 的交互逻辑
    /// </summary>
    public partial class WinUpdateLog : MetroWindow
    {
        public WinUpdateLog()
        {
            InitializeComponent();
        }
        //返回
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        //可以拖拽
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, as it is in this handler.
            this.DragMove();
        }
    }
}
