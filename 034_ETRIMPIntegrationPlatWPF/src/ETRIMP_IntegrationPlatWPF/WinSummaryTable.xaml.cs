/*
 * A MahApps Metro window that closes from its OK button and can be dragged by a grid, and on load
 * puts the cursor in sb_ym with its text selected. Its keyboard overrides move focus to the next
 * element on Enter or Down and to the previous one on Up. When the new target is a TextBox, its
 * text is selected so typing replaces it. Key events that come from a DataGridCell return at once,
 * leaving the grid to handle its own keys.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using MahApps.Metro.Controls;
using ETRIMP_IntegrationPlatWPF;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// WinSummaryTable.xaml 的交互逻辑
    /// </summary>
    public partial class WinSummaryTable : MetroWindow
    {
        /// <summary>
        /// WinSummaryTable
        /// </summary>
        public WinSummaryTable()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window while the left button stays pressed, so it only works from
            // a left-button-down handler like this one.
            this.DragMove();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 初始化光标 设置光标位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            // Focus comes before SelectAll so the selection is made in the focused box and the
            // first keystroke overwrites the whole value.
            sb_ym.Focus();
            sb_ym.SelectAll();
        }

        /// <summary>
        /// 响应回车
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            TraversalRequest tRequest;
            // The check compares the exact type, so only a DataGridCell itself is skipped, not a
            // subclass, and such keys are neither marked handled nor passed to the base.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                return;
            }

            if (e.Key == Key.Return)
            {
                // Next follows the tab order, so Enter acts like Tab.
                tRequest = new TraversalRequest(FocusNavigationDirection.Next);

                var keyboardFocus = Keyboard.FocusedElement as UIElement;

                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(tRequest);
                    // FocusedElement is read again because MoveFocus changes it; if the move
                    // fails, the same element is read back.
                    var nextFocus = Keyboard.FocusedElement as UIElement;
                    if (nextFocus is TextBox)
                    {
                        ((TextBox)nextFocus).SelectAll();
                    }
                }
                // Enter is marked handled even when nothing had focus, so later handlers on the
                // route do not act on it.
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            //基础的上下左右
            TraversalRequest tRequest;

            //向上
            TraversalRequest tUpRequest;
            UIElement keyboardUpFocus;

            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                return;
            }

                //向下
                if (e.Key == Key.Down)
                {
                    // Down repeats the Enter behaviour but runs on key release.
                    tRequest = new TraversalRequest(FocusNavigationDirection.Next);

                    var keyboardFocus = Keyboard.FocusedElement as UIElement;
                    if (keyboardFocus != null)
                    {
                        keyboardFocus.MoveFocus(tRequest);
                        var nextFocus = Keyboard.FocusedElement as UIElement;
                        if (nextFocus is TextBox)
                        {
                            ((TextBox)nextFocus).SelectAll();
                        }
                    }
                    e.Handled = true;
                }
                else
                {
                    //向上
                    if (e.Key == Key.Up)
                    {
                        // Previous walks the tab order backwards, so Up acts like Shift+Tab.
                        tUpRequest = new TraversalRequest(FocusNavigationDirection.Previous);

                        keyboardUpFocus = Keyboard.FocusedElement as UIElement;

                        if (keyboardUpFocus != null)
                        {
                            keyboardUpFocus.MoveFocus(tUpRequest);
                            var previousFocus = Keyboard.FocusedElement as UIElement;
                            if (previousFocus is TextBox)
                            {
                                ((TextBox)previousFocus).SelectAll();
                            }
                        }
                        e.Handled = true;
                    }
                }

            base.OnKeyDown(e);
        }
    }
}
