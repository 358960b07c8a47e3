/*
 * Code-behind for a MahApps MetroWindow: it builds the XAML content and lets a left-button press
 * on a grid drag the window.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_MatchingDocumentsApp
{
    public partial class WPF_MatchingCommodity : MetroWindow
    {
        public WPF_MatchingCommodity()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs inside the left-button-down handler, while the button is held, which DragMove
            // requires.
            this.DragMove();
        }
    }
}
