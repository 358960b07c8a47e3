/*
 * Code-behind for a Metro-styled window that creates its view model at construction. It also lets
 * the user move the window by pressing the left mouse button on an element wired to the handler
 * below.
 */
using System.Windows;
using ETRIMP_BusinessLogic;
using System.Windows.Controls;
using System.Data.OleDb;
using System.Data.SqlClient;
using MahApps.Metro.Controls;
using ETRIMP_ControlLibrary;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.View
{
    public partial class DataImport : MetroWindow
    {
        public DataImport()
        {
            InitializeComponent();
            // DataContext is assigned after InitializeComponent, and XAML bindings re-evaluate
            // when DataContext changes.
            DataContext = new ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel.DataImportViewModel(); // the opener takes its view model from DataContext
        }

        private void gri_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws unless the left mouse button is down, which this MouseLeftButtonDown
            // handler ensures.
            this.DragMove();
        }
    }
}
