/*
 * Code-behind for an auto-matching panel that steers keyboard focus between entry fields, two
 * popup dropdown lists, a flyout and a data grid. Each handler reacts to one key or event on a
 * control named in the XAML and moves focus or selection, so Enter and the Down arrow carry the
 * user through the form without the mouse. The handlers share no state of their own beyond those
 * named controls.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ETRIMP_MatchingDocumentsApp.Views.UserControls
{
    /// <summary>
    /// AutoMatching.xaml 的交互逻辑
    /// </summary>
    public partial class AutoMatching : UserControl
    {
        public AutoMatching()
        {
            InitializeComponent();
        }

        private void Validation_Error(object sender, ValidationErrorEventArgs e)
        {
            
        }
        /// <summary>
        /// Down in the dropdown hands focus to its first item so later arrow keys move within the
        /// list; an empty list ignores the key.
        /// </summary>
        private void FpPopup_New_dropdown_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                if (FpPopup_New_dropdown.Items.Count > 0)
                {
                    FpPopup_New_dropdown.ScrollIntoView(FpPopup_New_dropdown.Items[0]);
                    // Forcing layout after scrolling lets the container for the first item be
                    // generated, because a virtualized item may have none yet and
                    // ContainerFromItem would then return null; in that case focus stays put but
                    // the selection is still set.
                    FpPopup_New_dropdown.UpdateLayout();
                    ListBoxItem listBoxItem = FpPopup_New_dropdown.ItemContainerGenerator.ContainerFromItem(FpPopup_New_dropdown.Items[0]) as ListBoxItem;
                    if (listBoxItem != null)
                    {
                        listBoxItem.Focus();
                    }
                    FpPopup_New_dropdown.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Same Down-arrow handling as the other dropdown, applied to this list.
        /// </summary>
        private void BgdPopup_New_dropdown_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                if (BgdPopup_New_dropdown.Items.Count > 0)
                {
                    BgdPopup_New_dropdown.ScrollIntoView(BgdPopup_New_dropdown.Items[0]);
                    BgdPopup_New_dropdown.UpdateLayout();
                    ListBoxItem listBoxItem = BgdPopup_New_dropdown.ItemContainerGenerator.ContainerFromItem(BgdPopup_New_dropdown.Items[0]) as ListBoxItem;
                    if (listBoxItem != null)
                    {
                        listBoxItem.Focus();
                    }
                    BgdPopup_New_dropdown.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// After a selection change, focus goes to tb_Num unless the pointer is over a Button
        /// inside the list. For example, clicking a button within an item stops the climb at that
        /// Button and leaves focus alone.
        /// </summary>
        private void FpPopup_New_dropdown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            HitTestResult hitTestResult = VisualTreeHelper.HitTest((Visual)sender, Mouse.GetPosition((UIElement)sender));
            DependencyObject dependencyObject = null;
            // When the hit test finds nothing under the pointer, such as after a keyboard
            // selection, the event's original source is used as the starting element.
            if (hitTestResult == null)
            {
                dependencyObject = e.OriginalSource as DependencyObject;
            }
            else
            {
                dependencyObject = hitTestResult.VisualHit;
            }
               
            while (dependencyObject != null)
            {
                if (dependencyObject is Button)
                    return;
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }
            if (tb_Num != null)
            {
                tb_Num.Focus();
            }
        }
        /// <summary>
        /// Focuses Bgd_New1 only when the flyout is loaded while still closed.
        /// </summary>
        private void parentFlyout_Loaded(object sender, RoutedEventArgs e)
        {
            Flyout parentFlyoutControl = sender as Flyout;
            if (parentFlyoutControl != null && !parentFlyoutControl.IsOpen)
            {
                Bgd_New1.Focus();
            }
        }

        private void flyout_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                tijiao.Focus();
            }
        }
        /// <summary>
        /// Enter acts like Tab and moves focus to the next element. If that element is a TextBox,
        /// its text is selected so typing replaces it.
        /// </summary>
        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TraversalRequest traversalRequest = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement uielement = Keyboard.FocusedElement as UIElement;
                if (uielement != null)
                {
                    uielement.MoveFocus(traversalRequest);
                    TextBox nextTextBox = Keyboard.FocusedElement as TextBox;
                    if (nextTextBox != null)
                    {
                        nextTextBox.SelectAll();
                    }
                }
                // Marking the key handled keeps the grid's own Enter behaviour from also running.
                e.Handled = true;
            }
        }

        private void tb_Num_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return is handled; it moves focus to Fp_New with its text selected.
            switch (e.Key)
            {
                case Key.Return:

                    Fp_New.Focus();
                    Fp_New.SelectAll();

                    break;
            }
        }

    }
}
