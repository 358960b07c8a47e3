/*
 * Code-behind for a Metro-styled window that only loads its XAML-defined content and closes itself
 * when the close button's click handler runs.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace TelriRix
{
    /// <summary>
    /// ExportAgentProveDownload.xaml 的交互逻辑
    /// </summary>
    public partial class ExportAgentProveDownload : MetroWindow
    {
        public ExportAgentProveDownload()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
