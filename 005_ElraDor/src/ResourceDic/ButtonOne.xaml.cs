/*
 * Handles clicks for a button defined in this resource dictionary by toggling whichever window
 * hosts it between maximized and normal.
 */
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.ResourceDic
{
    /// <summary>
    /// ButtonOne.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ButtonOne : ResourceDictionary
    {
        public void BtnMaxClick(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
            {
                return;
            }

            // A button not placed in a window yields null, and the click then does nothing.
            Window win = Window.GetWindow(button);
            if (win == null)
            {
                return;
            }

            // A minimized window matches neither branch and is left unchanged.
            if (win.WindowState == WindowState.Maximized)
            {
                win.SetCurrentValue(Window.WindowStateProperty, WindowState.Normal);
            }
            else if (win.WindowState == WindowState.Normal)
            {
                win.SetCurrentValue(Window.WindowStateProperty, WindowState.Maximized);
            }
        }

        public ButtonOne()
        {
            InitializeComponent();
        }
    }
}
