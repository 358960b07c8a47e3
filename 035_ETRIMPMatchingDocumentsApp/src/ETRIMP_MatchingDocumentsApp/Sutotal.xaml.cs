/*
 * Code-behind for a movable Metro dialog with a Cancel button that closes it. Its key handler
 * turns Enter into forward focus navigation and selects all text when the next control is a
 * textbox.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_MatchingDocumentsApp
{
    /// <summary>
    /// Interaction logic for Sutotal.xaml
    /// </summary>
    public partial class Subtotal : MetroWindow
    {
        public Subtotal()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
			// Keys other than Return skip this block and reach the base handler untouched.
			if ((e.Key == Key.Return))
			{
				UIElement element = Keyboard.FocusedElement as UIElement;
				TextBox t ;

				if (element != null)
				{
					// Focus can only move from an existing element, which is why the null check
					// comes first.
					element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

					t = Keyboard.FocusedElement as TextBox;

					if (t != null)
					{
						// A textbox reached this way has its whole content selected, ready to be
						// overwritten.
						t.SelectAll() ;
					}
				}

				e.Handled = true ;
			}

			base.OnKeyDown(e);
        }
    }
}
