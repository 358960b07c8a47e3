/*
 * Code-behind for a draggable Metro window whose bindings are driven by a download-template view
 * model created in the constructor.
 */
using MahApps.Metro.Controls;
using System;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace ETRIMP_MatchingDocumentsApp
{
    /// <summary>
    /// WPF_DownloadTemplate.xaml 的互動邏輯
    /// </summary>
    public partial class WPF_DownloadTemplate : MetroWindow
    {
        # region constructor
        public WPF_DownloadTemplate()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the bindings built from the markup pick it up
            // when the DataContext changes. Each window gets its own instance.
            DataContext = new ViewModel.DownloadTemplateViewModel();
        }

        # region EventHandler

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        # endregion
        # endregion

	}
}
