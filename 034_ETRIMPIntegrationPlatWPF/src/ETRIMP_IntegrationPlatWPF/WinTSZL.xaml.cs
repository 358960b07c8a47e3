/*
 * Code-behind for a borderless WPF dialog that users drag by a grid and close with a button. On
 * load it focuses the dqck_num field. The keyboard overrides act as a form-entry helper: Enter on
 * key-down, and Down or Up on key-up, move focus to the next or previous control and select all
 * text in a TextBox that receives it.
 */
using ETRIMP_BusinessLogic;
using ETRIMP_Common;
using DradaZo;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ElraDor;
using Entities;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// WinTSZL.xaml 的交互逻辑
    /// </summary>
    public partial class WinTSZL
    {
        public WinTSZL()
        {
            InitializeComponent();
        }

        #region 按钮事件

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is held, which this
            // MouseLeftButtonDown handler ensures.
            DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting all text lets the first keystroke replace the existing value instead of
            // appending to it.
            dqck_num.Focus();
            dqck_num.SelectAll();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The exact type check leaves keys raised from a DataGridCell to the grid's own
            // navigation. It also skips the base call.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
                return;
            if (e.Key == Key.Enter)
            {
                // 回车跳到下一个控件
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement focused = Keyboard.FocusedElement as UIElement;
                if (focused != null)
                {
                    focused.MoveFocus(request);
                    // Focus is read again after MoveFocus because the earlier reference still
                    // points to the control that lost focus.
                    UIElement current = Keyboard.FocusedElement as UIElement;
                    if (current is TextBox)
                        ((TextBox)current).SelectAll();
                }
                // Enter is marked handled even when nothing had focus, so later handlers see it as
                // consumed.
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Same DataGridCell exclusion as key-down, so grid rows keep their arrow-key movement.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
                return;
            if (e.Key == Key.Down)
            {
                // 下键当前光标设置
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement focused = Keyboard.FocusedElement as UIElement;
                if (focused != null)
                {
                    focused.MoveFocus(request);
                    UIElement current = Keyboard.FocusedElement as UIElement;
                    if (current is TextBox)
                        ((TextBox)current).SelectAll();
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                // 上键当前光标设置
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Previous);
                UIElement focused = Keyboard.FocusedElement as UIElement;
                if (focused != null)
                {
                    focused.MoveFocus(request);
                    UIElement current = Keyboard.FocusedElement as UIElement;
                    if (current is TextBox)
                        ((TextBox)current).SelectAll();
                }
                // Up mirrors Down with Previous traversal, so the two arrows step through controls
                // in opposite directions.
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
