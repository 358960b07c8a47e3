/*
 * Code-behind for the data import window: after building the XAML tree it sets a
 * DataImportViewModel as the data context for the window's bindings, and a left-button press on
 * the grid lets the user drag the window.
 */
using MahApps.Metro.Controls;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.SqlClient;
using System.Windows;
using MahApps.Metro;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.Data.Odbc;
using Entities;
using Entities.YCSBEntities;
using ElraDor;
using System.Runtime.CompilerServices;

namespace DalraRex
{
    /// <summary>
    /// Interaction logic for WPF_DataImport.xaml
    /// </summary>
    public partial class WPF_DataImport : MetroWindow
    {
        public WPF_DataImport()
        {
            InitializeComponent();
            DataContext = new ViewModel.DataImportViewModel();
        }

        private void gri_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Called from a left-button-down handler because DragMove needs that button held.
            this.DragMove();
        }
    }
}
