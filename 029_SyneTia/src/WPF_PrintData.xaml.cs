/*
 * Loads its XAML, registers the "MyAccent" theme accent, and reports cancellation through the
 * dialog result when the cancel button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MahApps.Metro;
using MahApps.Metro.Controls;
using System.Data.SqlClient;
using ThoughtWorks.QRCode.Codec;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_BusinessLogic;
using SyneTiaBizLogic;

namespace SyneTia
{
    /// <summary>
    /// WPF_PrintData.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_PrintData : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_PrintData()
        {
            InitializeComponent();
            ThemeManager.AddAccent("MyAccent", new Uri("pack://application:,,,/CynoRo;component/Themes/MyAccent.xaml"));
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // A false result tells a ShowDialog caller that the dialog was cancelled; setting it
            // throws if the window was not opened with ShowDialog.
            this.DialogResult = false;
            this.Close();
        }
    }
}
