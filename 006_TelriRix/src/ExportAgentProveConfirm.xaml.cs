/*
 * Code-behind for a Metro-styled window: the constructor loads its XAML content, and the close
 * button's handler closes the window.
 */
using System.Windows;
using System.Windows.Controls;

using ETRIMP_ControlLibrary;
using ETRIMP_Common;
using Entities;
using ElraDor;
using MahApps.Metro.Controls;

namespace TelriRix
{
    /// <summary>
    /// ExportAgentProveConfirm.xaml 的交互逻辑
    /// </summary>
    public partial class ExportAgentProveConfirm : MetroWindow
    {
        public ExportAgentProveConfirm()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }
    }
}
