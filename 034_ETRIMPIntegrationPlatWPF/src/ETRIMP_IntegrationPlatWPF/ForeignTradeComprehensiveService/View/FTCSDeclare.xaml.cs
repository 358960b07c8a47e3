/*
 * Code-behind for a MahApps Metro declaration window that only supports moving it by dragging and
 * closing it through the cancel button; the constructor just loads the XAML-defined content.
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
    /// FTCSDeclare.xaml 的交互逻辑
    /// </summary>
    public partial class FTCSDeclare : MetroWindow
    {
        public FTCSDeclare()
        {
            InitializeComponent();
        }

        #region 关闭窗口
        void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // WPF raises an exception from DragMove unless the left button is pressed, so it
            // belongs in this left-button-down handler.
            this.DragMove();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
