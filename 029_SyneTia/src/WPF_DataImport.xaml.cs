/*
 * Import window code-behind that builds its XAML content and lets the user drag the window by a
 * left-button press. It passes each non-null combo box selection to the command of the view model
 * set as DataContext, so the view model must be assigned before the user picks an item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Timers;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Data.Common;
using System.Data.SqlClient;
using MahApps.Metro.Controls;
using Microsoft.Win32;

namespace SyneTia
{
    public partial class WPF_DataImport : MetroWindow
    {
        public WPF_DataImport()
        {
            InitializeComponent();
        }

        private void Gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>导入类型: the chosen item goes to the view model's SelectionChangedCommand (it takes the item itself)</summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection gives a null SelectedItem, which is skipped; the cast throws
            // InvalidCastException unless DataContext is a DataImportViewModel.
            if (comboBox.SelectedItem != null)
                ((ViewModel.DataImportViewModel)DataContext).SelectionChangedCommand.Execute(comboBox.SelectedItem);
        }
    }
}
