/*
 * Code-behind for a Metro-styled window that only loads its XAML, lets the user drag the window by
 * pressing the left mouse button on the wired element, and closes the window from the cancel
 * button.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Resources;
using System.Web;
using System.Media;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using System.Windows.Forms.Integration;

namespace ETRIMP_IntegrationPlatWPF.RiskControl.View.Customer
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

        private void gri_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is held down, which is the case inside a
            // left-button-down handler.
            this.DragMove();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
