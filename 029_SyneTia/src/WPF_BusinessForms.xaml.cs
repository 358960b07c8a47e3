/*
 * Loads the window's XAML, registers the "MyAccent" theme accent with MahApps, and lets the user
 * move the window by dragging with the left mouse button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.SqlClient;
using System.Windows.Media.Animation;
using MahApps.Metro;
using MahApps.Metro.Controls;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_BusinessLogic;
using SyneTiaBizLogic;

namespace SyneTia
{
    /// <summary>
    /// WPF_BusinessForms.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_BusinessForms : MahApps.Metro.Controls.MetroWindow
    {
        public WPF_BusinessForms()
        {
            InitializeComponent();
            ThemeManager.AddAccent("MyAccent", new Uri("pack://application:,,,/CynoRo;component/Themes/MyAccent.xaml"));
        }	
	private void gri_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be pressed, and raising it from
            // MouseLeftButtonDown meets that.
            this.DragMove();
        }
    }
}
