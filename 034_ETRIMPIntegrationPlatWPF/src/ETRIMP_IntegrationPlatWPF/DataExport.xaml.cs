/*
 * Code-behind for the export Metro window: it sets the data-export view model as its data context,
 * and lets the user drag the window with the left mouse button.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using MahApps.Metro.Controls;
using Entities;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// DataExport.xaml 的交互逻辑
    /// </summary>
    public partial class DataExport : MetroWindow
    {
        public DataExport()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.ViewModel.MoreDataExportViewModel(); // its buttons run the view model's commands

        }



        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, which this handler guarantees.
            this.DragMove();

        }
    }
}
