/*
 * Code-behind for a MahApps MetroWindow. Its shown logic builds the XAML UI and handles a close
 * button. Clicking that button sets DialogResult to false, so a caller that opened the window with
 * ShowDialog gets false back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Reporting.WinForms;
using System.Windows.Threading;
using SyneTiaBizLogic;
using System.Windows.Media.Animation;
using System.Resources;
using DetailEntities;
using System.Drawing.Imaging;
using System.Windows.Controls.Primitives;
using MahApps.Metro.Controls;
using System.Net.NetworkInformation;
using System.Net.Sockets;



namespace SyneTia
{
    /// <summary>
    /// WPF_RearrangementOfItemNo.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_RearrangementOfItemNo : MetroWindow
    {
        public WPF_RearrangementOfItemNo()
        {
            // This loads the XAML markup and wires its named controls and event handlers, such as
            // btn_Close_Click, so it must run before any control is used.
            InitializeComponent();
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            // WPF allows DialogResult to be set only on a window opened with ShowDialog, and
            // throws InvalidOperationException otherwise.
            this.DialogResult = false;
            this.Close();
        }

    }
}
