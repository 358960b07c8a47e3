/*
 * Window code-behind that lets the user drag the window by its grid and close it with a button.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Input;








namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    /// <summary>
    /// UpDownLoadLog.xaml 的交互逻辑
    /// </summary>
    public partial class UpDownLoadLog : MetroWindow
    {
        public UpDownLoadLog()
        {
            InitializeComponent();
        }

        private void gridMetroWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down, which this handler's event
            // ensures.
            this.DragMove();
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
