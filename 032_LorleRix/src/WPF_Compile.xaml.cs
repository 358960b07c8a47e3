/*
 * Code-behind for a borderless Metro window that binds to a CompileViewModel, drags the window on
 * a left-button press, and closes on Cancel. Return acts like Tab: it moves focus to the next
 * control and selects the text in a TextBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entities;
using LorleRix.Model;
using System.IO.Ports;
using MahApps.Metro.Controls;
using System.Windows.Controls.Primitives;
using MahApps.Metro.Controls.Dialogs;
using ElraDor.Helper;

namespace LorleRix
{
    public partial class WPF_Compile : MetroWindow {

        public WPF_Compile() {
            InitializeComponent(); 
            DataContext = new LorleRix.ViewModel.CompileViewModel();
        }

        #region ExitEvent
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.DragMove();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }
        #endregion
         


        protected override void OnKeyDown(KeyEventArgs e) {
            // The exact type is compared, so only keys whose source is exactly a DataGridCell
            // bypass the Return handling.
            var obj = e.OriginalSource.GetType();
            if (obj != typeof(DataGridCell)) {
                if (e.Key == Key.Return) {
                    TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                    UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                    if (keyboardFocus != null) {
                        keyboardFocus.MoveFocus(tRequest);
                    }
                    // Focus is read again after the move, because MoveFocus changes which element
                    // holds it.
                    UIElement keyboardFocus1 = Keyboard.FocusedElement as UIElement;
                    if (keyboardFocus1 is TextBox) {
                        ((TextBox)keyboardFocus1).SelectAll();
                    }
                    e.Handled = true;
                }
                // Base handling runs only for sources that are not a DataGridCell, so keys inside
                // grid cells never reach it.
                base.OnKeyDown(e);
            }
        }
    }
}
