using System;
using System.Windows;

namespace LannoRel
{
    /// <summary>
    /// Written for the build: the start window (App's StartupUri) opens the invoice hub, makes it the
    /// main window and closes itself.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            var hub = new WPF_Invoice();
            Application.Current.MainWindow = hub;
            hub.Show();
            Dispatcher.BeginInvoke(new Action(Close));
        }
    }
}
