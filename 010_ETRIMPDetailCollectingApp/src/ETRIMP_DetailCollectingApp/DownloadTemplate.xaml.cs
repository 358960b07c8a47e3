/*
 * A borderless MahApps Metro window that loads its XAML layout and lets the user move it by
 * dragging a grid with the left mouse button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro;
using MahApps.Metro.Controls;
using ETRIMP_DetailCollectingApp.Model;
using ETRIMP_DetailCollectingApp.ViewModel;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// Logique d'interaction pour DownloadTemplate.xaml
    /// </summary>
    public partial class DownloadTemplate : MetroWindow
    {

        public DownloadTemplate()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts the window drag from the grid that was pressed.
            DragMove();
        }
    }
}
