/*
 * Code-behind for a borderless MahApps MetroWindow: it handles the window's drag, minimize,
 * maximize and close buttons, and steers keyboard focus between controls declared in XAML.
 * Dropdown lists are entered with the Down key. Enter moves through tb_Num, Fp_New and
 * SubmitButton. Clicking or selecting a grid row sends focus to InvoiceNumberBox or tb_Num. The
 * click handler for the save button disables it for one second, using a System.Timers.Timer whose
 * callback hands the re-enable back to the UI thread.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using ElraDor.WPFControl;
using System.Timers;
using ElraDor.ResourceDic.Combobox;
using System.Windows.Threading;

namespace ETRIMP_MatchingDocumentsApp
{
    /// <summary>
    /// WPF_MatchingDocuments.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_MatchingDocuments : MahApps.Metro.Controls.MetroWindow
    {
        /// <summary>
        /// 初始化页面工作
        /// </summary>
        public WPF_MatchingDocuments()
        {
            InitializeComponent();
        }


        /// <summary>
        /// DragMove needs the left button to be down, which holds inside this handler, so the whole
        /// window surface works as a drag handle.
        /// </summary>
        private void MetroWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }


        private void BtnMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void BtnMax_Click(object sender, RoutedEventArgs e)
        {
            // Only Normal maximizes; a Maximized or Minimized window goes back to Normal, and the
            // button image is replaced to match the new state.
            if (this.WindowState == System.Windows.WindowState.Normal)
            {
                this.WindowState = System.Windows.WindowState.Maximized;
                this.BtnMaxImg.Source = new BitmapImage(new Uri("/Resources/kn_w.png", UriKind.Relative));
            }
            else
            {
                this.WindowState = System.Windows.WindowState.Normal;
                this.BtnMaxImg.Source = new BitmapImage(new Uri("/Resources/kn_x.png", UriKind.Relative));
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TipTextBox_Error(object sender, ValidationErrorEventArgs e)
        {
        }

        #region 弹出层关闭后焦点
        private void Flyout_IsOpenChanged(object sender, RoutedEventArgs e)
        {
            // When a flyout closes, keyboard focus goes back to Bgd_New so typing can continue
            // without a mouse click.
            MahApps.Metro.Controls.Flyout flyout = sender as MahApps.Metro.Controls.Flyout;
            if (!flyout.IsOpen)
                this.Bgd_New.Focus();
        }

        private void ZdpdFlyout_IsOpenChanged(object sender, RoutedEventArgs e)
        {
            MahApps.Metro.Controls.Flyout flyout = sender as MahApps.Metro.Controls.Flyout;
            if (!flyout.IsOpen)
                this.tb_Sbny2.Focus();
        }
        #endregion

        #region 下拉列表键盘事件
        private void Bgd_New_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // The count check matters because FocusFirstItem reads Items[0] without checking
                // that the list has items.
                if (this.BgdPopup_New_dropdown.Items.Count > 0)
                    this.FocusFirstItem(this.BgdPopup_New_dropdown);
            }
        }

        private void Fp_New_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                if (this.FpPopup_New_dropdown.Items.Count > 0)
                    this.FocusFirstItem(this.FpPopup_New_dropdown);
            }
            else if (e.Key == Key.Enter)
            {
                // With zero or one suggestion, Enter skips the list and goes to SubmitButton;
                // with, say, three, the first item is focused and selected so the user picks with
                // the keyboard.
                if (this.FpPopup_New_dropdown.Items.Count <= 1)
                    this.SubmitButton.Focus();
                else
                    this.FocusFirstItem(this.FpPopup_New_dropdown);
            }
        }

        private void FpPopup_New_dropdown_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                this.SubmitButton.Focus();
        }

        /// <summary>
        /// The caller must make sure the list has at least one item. ScrollIntoView followed by
        /// UpdateLayout creates the item's container, so ContainerFromItem can return it under
        /// virtualization; if it is still null, only the selection is set.
        /// </summary>
        private void FocusFirstItem(ListBox listBox)
        {
            listBox.ScrollIntoView(listBox.Items[0]);
            listBox.UpdateLayout();
            ListBoxItem item = listBox.ItemContainerGenerator.ContainerFromItem(listBox.Items[0]) as ListBoxItem;
            if (item != null)
                item.Focus();
            listBox.SelectedIndex = 0;
        }
        #endregion

        #region 报关单列表焦点事件
        private void DataGridBgd_2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the clicked element. A Button is a descendant of its
            // row, so it is met before the DataGridRow and the walk stops, leaving in-row button
            // clicks alone; clicks elsewhere in a row move focus to an input box.
            DependencyObject dep = e.OriginalSource as DependencyObject;
            while (dep != null)
            {
                if (dep is DataGridRow)
                {
                    // InvoiceNumberBox wins when its panel is visible, and its text is selected so
                    // new input replaces it; otherwise tb_Num gets focus.
                    if (this.InvoiceNumberBox != null && this.InvoiceNumberPanel.Visibility == Visibility.Visible)
                    {
                        this.InvoiceNumberBox.Focus();
                        this.InvoiceNumberBox.SelectAll();
                        return;
                    }
                    if (this.tb_Num != null)
                    {
                        this.tb_Num.Focus();
                        return;
                    }
                }
                if (dep is Button)
                    return;
                dep = VisualTreeHelper.GetParent(dep);
            }
        }

        private void DataGridBgd_2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged carries no pointer data, so a hit test at the current mouse
            // position finds the element under the cursor. If the pointer is outside the grid, the
            // walk starts from OriginalSource instead.
            HitTestResult hit = VisualTreeHelper.HitTest((Visual)sender, Mouse.GetPosition((UIElement)sender));
            DependencyObject dep = null;
            if (hit != null)
                dep = hit.VisualHit;
            else
                dep = e.OriginalSource as DependencyObject;
            while (dep != null)
            {
                if (dep is Button)
                    return;
                dep = VisualTreeHelper.GetParent(dep);
            }
            if (this.InvoiceNumberBox != null && this.InvoiceNumberPanel.Visibility == Visibility.Visible)
            {
                this.InvoiceNumberBox.Focus();
                this.InvoiceNumberBox.SelectAll();
                return;
            }
            if (this.tb_Num != null)
                this.tb_Num.Focus();
        }
        #endregion

        #region 回车切换焦点
        private void DataGridFp_2_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter moves focus to the next tab stop, and setting Handled stops the DataGrid's
                // own Enter handling; a TextBox that receives focus has its text selected.
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement element = Keyboard.FocusedElement as UIElement;
                if (element != null)
                {
                    element.MoveFocus(request);
                    UIElement focused = Keyboard.FocusedElement as UIElement;
                    if (focused is TextBox)
                        ((TextBox)focused).SelectAll();
                }
                e.Handled = true;
            }
        }

        private void tb_Num_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // The event is not marked handled, so tb_Num still receives the Enter key after
                // focus has moved to Fp_New.
                this.Fp_New.Focus();
                this.Fp_New.SelectAll();
            }
        }

        private void InvoiceNumberBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (this.tb_Num != null)
                    this.tb_Num.Focus();
            }
        }
        #endregion

        #region 保存闪烁效果
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread, so the button cannot be touched there
            // directly; EnableButton sends the change back through the Dispatcher. The button
            // stays disabled for 1000 ms, which blocks repeated clicks.
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Interval = 1000;
            Button oButton = sender as Button;
            oButton.IsEnabled = false;
            WPF_MatchingDocuments oldrow = this;
            timer.Elapsed += (s1, e1) =>
            {
                oldrow.EnableButton(s1, oButton);
                // AutoReset is on by default, so the timer is stopped and disposed after its first
                // tick; otherwise it would fire every second.
                timer.Stop();
                timer.Dispose();
            };
            timer.Start();
        }

        private void EnableButton(object sender, Button oButton)
        {
            // Invoke blocks the timer thread until the UI thread has re-enabled the button.
            this.Dispatcher.Invoke(new Action(delegate
            {
                oButton.IsEnabled = true;
            }));
        }
        #endregion
    }
}
