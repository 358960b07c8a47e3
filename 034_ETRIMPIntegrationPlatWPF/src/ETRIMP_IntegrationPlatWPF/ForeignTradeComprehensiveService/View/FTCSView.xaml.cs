/*
 * Gives a Metro-styled window its own title-bar controls: it closes the window, minimizes it, lets
 * the user drag it from an element, and toggles between maximized and normal while swapping the
 * toggle button's icon to match the next action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.ServiceModel;
using System.Data.OleDb;
using System.Security;
using ElraDor.WPFControl;
using EvmeBex;

namespace ETRIMP_IntegrationPlatWPF.ForeignTradeComprehensiveService.View
{
    /// <summary>
    /// FTCSView.xaml 的交互逻辑
    /// </summary>
    public partial class FTCSView :MahApps.Metro.Controls.MetroWindow
    {
        public FTCSView()
        {
            this.InitializeComponent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void SV_btnMin_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void gri_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down, which a left-button-down
            // handler guarantees.
            this.DragMove();
        }

        private void BtnMax_Click(object sender, RoutedEventArgs e)
        {
            // Only Normal leads to maximizing; Maximized, and also Minimized, fall to the else
            // branch and restore to Normal.
            if (this.WindowState == WindowState.Normal)
            {
                this.WindowState = WindowState.Maximized;
                BtnMaxImg.Source = new BitmapImage(new Uri("images/SJTSMeta/比例缩放-还原-黑.png", UriKind.Relative));
            }
            else
            {
                this.WindowState = WindowState.Normal;
                BtnMaxImg.Source = new BitmapImage(new Uri("images/SJTSMeta/比例缩放-最大.png", UriKind.Relative));
            }
        }
    }
}
