/*
 * A Metro-styled window whose code-behind only builds its XAML content and lets the user move the
 * window by dragging it with the mouse.
 */
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ETRIMP_ControlLibrary;
using EvmeBex;
using MahApps.Metro.Controls;

namespace LannoRel
{
    /// <summary>
    /// WPF_InvoiceReadIn.xaml 的交互逻辑
    /// </summary>
    public partial class WPF_InvoiceReadIn : MetroWindow
    {
        public WPF_InvoiceReadIn()
        {
            InitializeComponent();
        }

        private void Dockpanel_drag(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is held down.
            this.DragMove();
        }
    }
}
