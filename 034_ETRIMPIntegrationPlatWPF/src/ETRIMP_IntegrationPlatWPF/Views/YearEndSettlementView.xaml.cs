/*
 * Window code-behind that passes the download button click to the view model's download command.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ETRIMP_IntegrationPlatWPF.Views
{
    /// <summary>
    /// 保税年底结算界面
    /// </summary>
    public partial class YearEndSettlementView : MetroWindow
    {
        public YearEndSettlementView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws unless DataContext is a YearEndSettlementViewModel; the new download
        /// window gets this window as its owner.
        /// </summary>
        private void OutsideDataDownLoad_Click(object sender, RoutedEventArgs e)
        {
            ((ETRIMP_IntegrationPlatWPF.ViewModel.YearEndSettlementViewModel)DataContext).OutsideDataDownLoadCommand.Execute(new OutsideDataDownloadView { Owner = this });
        }
    }
}
