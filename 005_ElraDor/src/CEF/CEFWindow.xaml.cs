/*
 * Code-behind for a window that hosts a browser control named cef. Each constructor loads the XAML
 * and then points cef at an address, taken either from the localization object's main URL or
 * passed in directly. Two button handlers either minimize the window or close it.
 */
using System;
using System.Windows;
using Entities;

namespace ElraDor.CEF
{
    public partial class CEFWindow
    {
        /// <summary>
        /// Defaults to Collapsed, and bindings to it are two-way unless they say otherwise, so a
        /// bound source sees changes made on the window.
        /// </summary>
        public static readonly DependencyProperty LoadingVisibilityProperty = DependencyProperty.Register("LoadingVisibility",
            typeof(Visibility), typeof(CEFWindow), new FrameworkPropertyMetadata(Visibility.Collapsed, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public Visibility LoadingVisibility
        {
            get { return (Visibility)GetValue(LoadingVisibilityProperty); }
            set { SetValue(LoadingVisibilityProperty, value); }
        }

        public CEFWindow(LocalizationImpBase localizationImp)
        {
            InitializeComponent();
            // The localization object is handed to cef before the address is set from that same
            // object.
            cef.LocalizationImp = localizationImp;
            cef.Address = localizationImp.CEFInfo.MainURL;
        }

        public CEFWindow(string address)
        {
            InitializeComponent();
            cef.Address = address;
        }

        private void bClose_Click(object sender, RoutedEventArgs e)
        {
            // This handler only minimizes the window; bCloseCEFWindow_Click is the one that closes
            // it.
            WindowState = WindowState.Minimized;
        }

        private void bCloseCEFWindow_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

    }
}
