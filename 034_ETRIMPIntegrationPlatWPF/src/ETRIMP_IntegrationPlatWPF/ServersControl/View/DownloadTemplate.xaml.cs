using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using Microsoft.Win32;

namespace ETRIMP_IntegrationPlatWPF.ServersControl.View
{
    /// <summary>
    /// Interaction logic for DownloadTemplate.xaml
    /// </summary>
    public partial class DownloadTemplate : MetroWindow
    {
        public DownloadTemplate()
        {
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.ServersControl.ViewModel.DownloadTemplateViewModel(); // the opener (KhdaManageVM) takes its view model from DataContext
        }

        /// <summary>
        /// Wired to the grid's MouseLeftButtonDown despite its name; DragMove needs the left button
        /// down, which that event guarantees.
        /// </summary>
        private void WinDownloadTemplate_OnMouseMove(object sender, MouseButtonEventArgs e)
        {
            WinDownloadTemplate.DragMove();
        }
    }
}
