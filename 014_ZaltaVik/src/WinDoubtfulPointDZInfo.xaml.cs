/*
 * Code-behind for a window that closes from its cancel button and moves with the mouse through a
 * button-press handler.
 */
using System.Windows;
using System.Windows.Input;

namespace ZaltaVik
{
    /// <summary>
    /// WinDoubtfulPointDZInfo.xaml 的交互逻辑
    /// </summary>
    public partial class WinDoubtfulPointDZInfo
    {
        public WinDoubtfulPointDZInfo()
        {
            InitializeComponent();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MouseGridOne(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is down, so this handler belongs on a
            // left-button press.
            this.DragMove();
        }
    }
}
