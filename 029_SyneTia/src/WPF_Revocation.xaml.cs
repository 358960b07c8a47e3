/*
 * Loads its XAML, registers the "MyAccent" accent, lets the user drag the window with the left
 * mouse button, and closes it from the cancel button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using MahApps.Metro;
using System.Data.SqlClient;
using MahApps.Metro.Controls;
using ETRIMP_Common;
using EvmeBex;
using SyneTiaBizLogic;
using ETRIMP_ControlLibrary;
using System.Windows.Forms;
using ETRIMP_BusinessLogic;

namespace SyneTia
{
    /// <summary>
    /// WPF_Revocation.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_Revocation : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_Revocation()
        {
            InitializeComponent();
            // The accent is registered from the CynoRo assembly's pack URI each time this window
            // is constructed.
            ThemeManager.AddAccent("MyAccent", new Uri("pack://application:,,,/CynoRo;component/Themes/MyAccent.xaml"));
        }
	
	private void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, which the MouseLeftButtonDown event ensures.
            this.DragMove();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
