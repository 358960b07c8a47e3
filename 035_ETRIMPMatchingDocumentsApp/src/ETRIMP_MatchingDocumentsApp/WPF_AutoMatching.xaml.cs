/*
 * Code-behind for a MetroWindow that can be dragged by its grid and that turns the Return key into
 * a move to the next focusable control, selecting all text when that control is a TextBox.
 */
using System.Windows;

using System.Windows.Controls;
using System.Windows.Input;



namespace ETRIMP_MatchingDocumentsApp
{
    /// <summary>
    /// WPF_AutoMatching.xaml 的互動邏輯
    /// </summary>
    public partial class WPF_AutoMatching : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_AutoMatching()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //視窗可拖曳移動
            DragMove();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                var traversalRequest = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement focusedControl = Keyboard.FocusedElement as UIElement;
                if (focusedControl != null)
                {
                    focusedControl.MoveFocus(traversalRequest);
                    // Focus is read again because MoveFocus has shifted it, so the old reference
                    // still points at the control that was left.
                    focusedControl = Keyboard.FocusedElement as UIElement;
                    if (focusedControl is TextBox)
                    {
                        var txb = focusedControl as TextBox;
                        txb.SelectAll();
                    }
                }
                // Marks Return as handled so later handlers that skip handled events ignore it,
                // while base.OnKeyDown still runs.
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

    }
}
