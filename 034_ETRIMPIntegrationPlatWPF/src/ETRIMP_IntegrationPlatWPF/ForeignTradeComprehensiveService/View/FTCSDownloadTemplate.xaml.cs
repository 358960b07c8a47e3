using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    /// <summary>
    /// FTCSDownloadTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class FTCSDownloadTemplate : MetroWindow
    {
        public FTCSDownloadTemplate()
        {
            // Builds the XAML-defined controls; handlers below need them loaded.
            InitializeComponent();
            DataContext = new ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.ViewModel.FTCSDownloadTemplateViewModel(); // the opener takes its view model from DataContext
        }

        /// <summary>
        /// 窗体拖动
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove must be called while the left button is down; the header grid stands in for
            // the hidden title bar.
            this.DragMove();
        }
    }
}
