/*
 * Code-behind for a MetroWindow. The constructor builds the content defined in markup, one handler
 * lets the user drag the window with the left mouse button, and another closes it.
 */
using System.Windows;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    /// <summary>
    /// InformationDetection.xaml 的交互逻辑
    /// </summary>
    public partial class InformationDetection : MahApps.Metro.Controls.MetroWindow
    {
        public InformationDetection()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left mouse button is held down, which is why it is
            // called from a left-button-down handler.
            this.DragMove();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
