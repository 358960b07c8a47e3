/*
 * Code-behind for a notification MetroWindow: the constructor builds the XAML-defined content, a
 * left press on the main grid drags the window, and the close button shuts it.
 */
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Interaction logic for WinNotifyMsg.xaml
    /// </summary>
    public partial class WinNotifyMsg : MahApps.Metro.Controls.MetroWindow
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WinNotifyMsg()
        {
            InitializeComponent();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void grid_main_MouseLeftButtonDown(object b, MouseButtonEventArgs c) // 拖动
        {
            // DragMove only works while the left mouse button is down, which this event ensures;
            // called at any other time it throws.
            this.DragMove();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btn_close_Click(object b, RoutedEventArgs c) // 关闭
        {
            this.Close();
        }
    }
}
