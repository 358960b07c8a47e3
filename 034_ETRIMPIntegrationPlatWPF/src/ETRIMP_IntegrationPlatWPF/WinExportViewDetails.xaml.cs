/*
 * Code-behind for a details window: holding the left mouse button on its grid lets the user drag
 * the window, and its button closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// WinExportViewDetails.xaml 的交互逻辑
    /// </summary>
    public partial class WinExportViewDetails
    {
        public WinExportViewDetails()
        {
            InitializeComponent();
        }
        private void Grid_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
