/*
 * Window code-behind that builds its XAML content and moves the window when the left mouse button
 * is pressed on the element wired to the handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace SyneTia
{
    public partial class WPF_BatchModifying : MetroWindow
    {
        public WPF_BatchModifying()
        {
            InitializeComponent();
        }

        private void Gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held down, which this event provides; called
            // without it, WPF throws InvalidOperationException.
            this.DragMove();
        }
    }
}
