/*
 * Code-behind for a server management window; closing it also closes the application's main
 * window.
 */
namespace ETRIMP_IntegrationPlatWPF.ServersControl.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using ETRIMP_IntegrationPlatWPF.Model;
    using Entities;
    public partial class ServerManager : MahApps.Metro.Controls.MetroWindow
    {
        public ServerManager()
        {
            this.InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Called after the base handler has raised this window's Closed event, so that event
            // fires first.
            App.Current.MainWindow.Close();
        }
    }
}
