/*
 * Drives keyboard-only entry in a borderless MetroWindow. On load the zzsxselj field takes focus
 * with its text selected. Enter on key down and the Down arrow on key up move focus forward, and
 * the Up arrow on key up moves it back. After each move, a newly focused TextBox has its text
 * selected, so typing replaces its value. Keys raised from a DataGridCell get none of this
 * navigation.
 */
namespace ETRIMP_IntegrationPlatWPF
{
    using MahApps.Metro.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class WinTaxSummaryCalculation : MetroWindow
    {
        public WinTaxSummaryCalculation()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Lets the user move the window by dragging the grid; DragMove works only while the left
        /// mouse button is held down.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Starting with zzsxselj focused and fully selected means the first keystrokes overwrite
        /// its value.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.zzsxselj.Focus();
            this.zzsxselj.SelectAll();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // A keystroke raised inside a DataGridCell returns before any focus change, so Enter
            // in the grid does not jump to the next field.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                return;
            }
            if (e.Key == Key.Return)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement element2 = Keyboard.FocusedElement as UIElement;
                if (element2 != null)
                {
                    element2.MoveFocus(request);
                    // Keyboard.FocusedElement is read again after MoveFocus, so when the move
                    // succeeds it is the new element; a target that is not a TextBox gets no
                    // selection.
                    TextBox name = Keyboard.FocusedElement as TextBox;
                    if (name != null)
                    {
                        name.SelectAll();
                    }
                }
                // Marking Enter handled keeps routed handlers that skip handled events from also
                // acting on it.
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                return;
            }
            // Arrow keys act on key up, so each release moves focus one step.
            if (e.Key == Key.Up)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Previous);
                UIElement focusedElement = Keyboard.FocusedElement as UIElement;
                if (focusedElement != null)
                {
                    focusedElement.MoveFocus(request);
                    TextBox name = Keyboard.FocusedElement as TextBox;
                    if (name != null)
                    {
                        name.SelectAll();
                    }
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                TraversalRequest request2 = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement element2 = Keyboard.FocusedElement as UIElement;
                if (element2 != null)
                {
                    element2.MoveFocus(request2);
                    TextBox box = Keyboard.FocusedElement as TextBox;
                    if (box != null)
                    {
                        box.SelectAll();
                    }
                }
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
