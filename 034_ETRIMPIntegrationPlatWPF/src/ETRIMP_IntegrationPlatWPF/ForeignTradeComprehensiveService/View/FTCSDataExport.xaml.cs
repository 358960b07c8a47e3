/*
 * Code-behind for a MahApps Metro export window whose only behaviour is moving the window by
 * dragging and closing it from the cancel button; no handler is subscribed in this code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Web;
using System.Web.Security;
using System.Net.Mail;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using MahApps.Metro.Controls;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    /// <summary>
    /// FTCSDataExport.xaml 的交互逻辑
    /// </summary>
    public partial class FTCSDataExport : MetroWindow
    {
        public FTCSDataExport()
        {
            InitializeComponent();
        }

        #region 关闭窗口
        void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is held down, which the
            // left-button-down event ensures at this point.
            this.DragMove();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing ends the window without doing anything else first.
            this.Close();
        }
        #endregion
    }
}
