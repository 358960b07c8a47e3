/*
 * Code-behind for a details MetroWindow that works the same way: it builds its XAML content, moves
 * with the mouse when the main grid is pressed, and closes from its button.
 */
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// Interaction logic for WinWUXXViewDetails.xaml
    /// </summary>
    public partial class WinWUXXViewDetails : MahApps.Metro.Controls.MetroWindow
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WinWUXXViewDetails()
        {
            InitializeComponent();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void grid_main_MouseLeftButtonDown(object b, MouseButtonEventArgs c) // 拖动
        {
            // Safe to call here because the left button is pressed during this event; DragMove
            // returns once the button is released.
            this.DragMove();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btn_close_Click(object b, RoutedEventArgs c) // 关闭
        {
            // Close runs the window's Closing and Closed events.
            this.Close();
        }
    }
}
