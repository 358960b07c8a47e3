/*
 * Code-behind for a MetroWindow that sets a new DataExportVM as its DataContext, drags the window
 * from its title bar and closes it from a button.
 */
using System.Windows;
using System.Windows.Controls;
using ETRIMP_Common;

using ElraDor.Helper;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF
{
    public partial class WinDataExport : MetroWindow
    {

        public WinDataExport()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.ViewModel.DataExportVM(); // the opener takes its view model from DataContext

        }
     

        private void TitleBar_MouseLeftButtonDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Moves the window with the mouse while the left button stays down.
            this.DragMove();
        }



        private void btnClose_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
