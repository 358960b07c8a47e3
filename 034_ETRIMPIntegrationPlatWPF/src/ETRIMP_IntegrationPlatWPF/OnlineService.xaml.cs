/*
 * Shows an online service page in a hosted WinForms WebBrowser inside a Metro window, covered by a
 * loading indicator until the page is ready. On load, the browser is pointed at the URL held by
 * the window's OnlineServiceViewModel data context. Closing, minimizing and dragging are handled
 * by hand.
 */
using ElraDor;
using ETRIMP_IntegrationPlatWPF.ViewModel;
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// OnlineService.xaml 的交互逻辑
    /// </summary>
    public partial class OnlineService : MetroWindow
    {
        public OnlineService()
        {
            InitializeComponent();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The completion handler is hooked before Url is set so the first load is not missed.
        /// DataContext must already be an OnlineServiceViewModel holding an absolute URL.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            (dd.Child as System.Windows.Forms.WebBrowser).DocumentCompleted += WebBrowser_DocumentCompleted;
            ((System.Windows.Forms.WebBrowser)dd.Child).Url = new Uri((this.DataContext as OnlineServiceViewModel).Url);
            ((System.Windows.Forms.WebBrowser)dd.Child).ScriptErrorsSuppressed = true;
        }

        private void BtnMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void WebBrowser_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // DocumentCompleted also fires for each frame. Only the event whose URL matches the
            // top document hides the loading indicator.
            if (e.Url != ((System.Windows.Forms.WebBrowser)dd.Child).Document.Url)
            {
                return;
            }
            Loading.Visibility = Visibility.Hidden;
        }
    }
}
