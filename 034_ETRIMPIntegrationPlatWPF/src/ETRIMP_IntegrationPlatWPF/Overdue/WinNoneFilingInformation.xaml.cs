/*
 * Code-behind for a window. Pressing the left mouse button on its grid lets the user drag the
 * window. Pressing Return moves keyboard focus to the next element, and selects all its text if
 * that element is a text box. Loading the window gives focus to firstKey.
 */
using ETRIMP_Common;
using ElraDor.Helper;
using DradaZo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.Overdue
{
    /// <summary>
    /// 补充未归档资料
    /// </summary>
    public partial class WinNoneFilingInformation
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public WinNoneFilingInformation()
        {
            InitializeComponent();
        }
        private void Grid_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is down, which this
            // MouseLeftButtonDown handler guarantees.
            this.DragMove();
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var keyward = Keyboard.FocusedElement as UIElement;
                var request = new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next);
                if (keyward != null)
                {
                    keyward.MoveFocus(request);
                    if (Keyboard.FocusedElement is TextBox)
                    {
                        (Keyboard.FocusedElement as TextBox).SelectAll();
                    }
                }
                // Return is marked handled even when no element had focus, so later handlers that
                // skip handled events never see it.
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(firstKey);
        }
    }
}
