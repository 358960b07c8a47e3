using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyneTia
{
    /// <summary>
    /// CustomsDeclarationImport.xaml 的交互逻辑
    /// </summary>
    public partial class CustomsDeclarationImport
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomsDeclarationImport"/> class.
        /// </summary>
        public CustomsDeclarationImport()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Grids the mouse left button down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove must run while the left button is still down, which this handler
            // guarantees; it lets the borderless background act as a title bar for moving the
            // window.
            this.DragMove();
        }

        /// <summary>
        /// Buttons the cancel_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing discards the dialog without applying anything; nothing shown here reads its
            // fields afterwards.
            this.Close();
        }
    }
}
