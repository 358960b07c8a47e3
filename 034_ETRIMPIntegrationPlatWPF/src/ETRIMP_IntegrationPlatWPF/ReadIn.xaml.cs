/*
 * Code-behind that lets the user drag this window with the left mouse button and close it from a
 * click handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    public partial class ReadIn
    {
        public ReadIn()
        {
            InitializeComponent();
        }
        private void GridPop_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be held down, which this handler's event
            // guarantees.
            this.DragMove();
        }
        private void Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
