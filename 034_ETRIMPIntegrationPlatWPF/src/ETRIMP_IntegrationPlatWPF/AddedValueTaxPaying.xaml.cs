/*
 * Window code-behind that lets the user drag the window by a grid and close it with a button. On
 * load it focuses the rmb_amt control and selects its text. It also makes Enter act like Tab,
 * moving focus to the next control, except for keystrokes that come from a DataGridCell.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// AddedValueTaxPaying.xaml 的交互逻辑
    /// </summary>
    public partial class AddedValueTaxPaying : MetroWindow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddedValueTaxPaying()
        {
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler's event guarantees.
            this.DragMove();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void VatWin_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting all the text lets the first keystroke replace the current value.
            this.rmb_amt.Focus();
            this.rmb_amt.SelectAll();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Keys from a DataGridCell return before the base OnKeyDown call, so the grid keeps
            // its own Enter handling.
            if (e.OriginalSource.GetType() == typeof(DataGridCell))
            {
                return;
            }
            if (e.Key == Key.Return)
            {
                TraversalRequest traversalRequest = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement uIElement = System.Windows.Input.Keyboard.FocusedElement as UIElement;
                if (uIElement != null)
                {
                    uIElement.MoveFocus(traversalRequest);
                    UIElement uIElement2 = System.Windows.Input.Keyboard.FocusedElement as UIElement;
                    // Focus has already moved, so this reads the new element; selecting its text
                    // lets typing overwrite it.
                    if (uIElement2 is TextBox)
                    {
                        ((TextBox)uIElement2).SelectAll();
                    }
                }
                // Marking Enter handled stops other handlers from acting on it once focus has
                // moved.
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
