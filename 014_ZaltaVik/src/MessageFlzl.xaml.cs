/*
 * Code-behind for a message window that closes when its cancel button is clicked and moves with
 * the mouse through a button-press handler.
 */
using System.Windows;
using System.Windows.Input;

namespace ZaltaVik
{
    /// <summary>
    /// MessageFlzl.xaml 的交互逻辑
    /// </summary>
    public partial class MessageFlzl
    {
        public MessageFlzl()
        {
            InitializeComponent();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MouseGridOne(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
