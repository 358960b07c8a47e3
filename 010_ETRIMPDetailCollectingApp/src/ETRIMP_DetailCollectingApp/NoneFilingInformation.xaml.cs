/*
 * Lets the window be dragged by its grid and makes Enter act like Tab: focus moves to the next
 * control, and a text box reached this way has its text selected. Keyboard focus starts on
 * firstKey once the window loads.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_DetailCollectingApp
{
	public partial class NoneFilingInformation : MetroWindow
	{
		public NoneFilingInformation()
		{
			NoneFilingInformation.InitializeWindow(this);
			this.InitializeComponent();
		}

		/// <summary>
		/// The obfuscated build's start hook for this window; its body stands nowhere in the
		/// repository, so it does nothing here.
		/// </summary>
		private static void InitializeWindow(Window window)
		{
		}

		private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
				UIElement focused = Keyboard.FocusedElement as UIElement;
				if (focused != null)
				{
					focused.MoveFocus(request);
					// Focus is read again after MoveFocus because it only changes if a next
					// control exists; otherwise the same element is checked.
					UIElement next = Keyboard.FocusedElement as UIElement;
					if (next is TextBox)
					{
						((TextBox)next).SelectAll();
					}
				}
				// Enter is marked handled, yet base.OnKeyDown still runs for every key.
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			Keyboard.Focus(this.firstKey);
		}
	}
}
