/*
 * Code-behind for a registration user control: it copies the two PasswordBox values into the
 * UserCtrlNewRegisterVM found in DataContext, and turns Enter, Down and Up into focus moves
 * between fields. Enter is handled on key down and the arrows on key up. After each move, a
 * TextBox that gains focus has its text selected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.View.UserControl
{
    public partial class UserCtrlNewRegister
    {
        public UserCtrlNewRegister()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A PasswordBox cannot bind its Password: the typed passwords of the multi-user registration go to the view
        /// model's Password and CFPassWord, which .Buttons AuthenticationButton compares.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel.UserCtrlNewRegisterVM vm)
            {
                vm.Password = ((PasswordBox)sender).Password;
            }
        }

        private void CFPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Same copy for the confirmation box; when DataContext is not that view model type,
            // the typed value is dropped.
            if (DataContext is ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel.UserCtrlNewRegisterVM vm)
            {
                vm.CFPassWord = ((PasswordBox)sender).Password;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Keys from a DataGridCell return before any handling, so the grid keeps its own Enter
            // and arrow behaviour.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                return;
            }

            if (e.Key == Key.Return)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                // A focused element that is not a UIElement gives null, so nothing moves, but the
                // key is still marked handled.
                UIElement current = Keyboard.FocusedElement as UIElement;
                if (current != null)
                {
                    current.MoveFocus(request);
                    // Focus is read again because MoveFocus has changed it; selecting all lets
                    // typing replace the old text, while a PasswordBox is not a TextBox and is
                    // skipped.
                    UIElement focused = Keyboard.FocusedElement as UIElement;
                    if (focused is TextBox)
                    {
                        ((TextBox)focused).SelectAll();
                    }
                }
                // Marking Enter handled keeps later bubbling handlers from acting on it too.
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

            if (e.Key == Key.Down)
            {
                TraversalRequest nextRequest = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement current = Keyboard.FocusedElement as UIElement;
                if (current != null)
                {
                    current.MoveFocus(nextRequest);
                    UIElement focused = Keyboard.FocusedElement as UIElement;
                    if (focused is TextBox)
                    {
                        ((TextBox)focused).SelectAll();
                    }
                }
                e.Handled = true;
            }

            // Checked separately from Down, so each key release moves focus at most once.
            if (e.Key == Key.Up)
            {
                TraversalRequest previousRequest = new TraversalRequest(FocusNavigationDirection.Previous);
                UIElement current = Keyboard.FocusedElement as UIElement;
                if (current != null)
                {
                    current.MoveFocus(previousRequest);
                    UIElement focused = Keyboard.FocusedElement as UIElement;
                    if (focused is TextBox)
                    {
                        ((TextBox)focused).SelectAll();
                    }
                }
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }
    }
}
