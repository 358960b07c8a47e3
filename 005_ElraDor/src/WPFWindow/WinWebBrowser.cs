/*
 * Hosts a Windows Forms WebBrowser, wbNavigator, inside a Metro window and navigates it whenever
 * the HTMLSource dependency property changes. HTMLSource is bound to the DataContext's HTMLSource.
 * LoadingImg picks which waiting overlay is shown, and a completed top-level document sets it back
 * to None. Browser new-window requests are raised again as a direct routed event that carries the
 * original cancel arguments. Unloading disposes the browser, which is why navigation first checks
 * IsDisposed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace ElraDor.WPFWindow
{
    /// <summary>
    /// WinWebBrowser.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WinWebBrowser : MahApps.Metro.Controls.MetroWindow
    {
        public static readonly DependencyProperty HTMLSourceProperty, LoadingImgProperty;

        static WinWebBrowser()
        {
            HTMLSourceProperty = DependencyProperty.Register("HTMLSource", typeof(string), typeof(WinWebBrowser), new UIPropertyMetadata(null, new PropertyChangedCallback(OnHTMLSourceChanged)));
            // WPF runs the callback only when the value changes, so the default PenWrite never
            // reaches OnLodingImgChanged and the first display depends on the elements' starting
            // visibility.
            LoadingImgProperty = DependencyProperty.Register("LoadingImg", typeof(LoadingImg), typeof(WinWebBrowser), new UIPropertyMetadata(LoadingImg.PenWrite, new PropertyChangedCallback(OnLodingImgChanged)));
            // With Direct routing, only handlers attached to this window receive NewWindow.
            NewWindowEvent = EventManager.RegisterRoutedEvent("NewWindow", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(WinWebBrowser));
        }

        public WinWebBrowser()
        {
            InitializeComponent();

            this.Unloaded += WinWebBrowser_Unloaded;

            #region Script Error Suppress

            this.wbNavigator.ScriptErrorsSuppressed = true;

            #endregion

            #region HTMLSource Binding

            // The binding has no explicit source, so it reads HTMLSource from the window's
            // DataContext, and every change there runs OnHTMLSourceChanged.
            this.SetBinding
                (
                    HTMLSourceProperty,
                    new Binding("HTMLSource")
                );

            #endregion

            this.wbNavigator.IsWebBrowserContextMenuEnabled = false;
            this.wbNavigator.WebBrowserShortcutsEnabled = false;

        }

        #region member methods - event procedure

        private void wbNavigator_NewWindow(object d, System.ComponentModel.CancelEventArgs e)
        {
            // The wrapper holds the browser's own CancelEventArgs object, so a NewWindow handler
            // that sets EventArgs.Cancel acts on the same instance the browser checks.
            CancelEventArgs args = new CancelEventArgs(NewWindowEvent, d, e);
    
            this.RaiseEvent(args);
        }

        private void WinWebBrowser_Unloaded(object d, RoutedEventArgs e)
        {
            if (null != this.wbNavigator)
            {
                // After disposal any later HTMLSource change is skipped through the IsDisposed
                // checks.
                this.wbNavigator.Dispose();
            }
        }

        #endregion

        #region Property Value

        public string HTMLSource
        {
            get { return (string)GetValue(HTMLSourceProperty); }
            set { SetValue(HTMLSourceProperty, value); }
        }

        private static void OnHTMLSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WinWebBrowser LanmetorBrowserControler = d as WinWebBrowser;

            // A null new value falls back to a fixed default address. A string that is not an
            // absolute URI throws UriFormatException here.
            Uri NewUri = new Uri(e.NewValue as String ?? "http://lanmetor.com/");

            // With no old value, the default address stands in as the previous one, so a first
            // value equal to that address does not navigate.
            if (null == e.OldValue)
            {
                Uri OldUri = new Uri("http://lanmetor.com/");

                if(NewUri != OldUri && !LanmetorBrowserControler.wbNavigator.IsDisposed)
                    LanmetorBrowserControler.wbNavigator.Navigate(NewUri);

                return;
            }
            else
            {
                // Uri's != compares by value, so reassigning the same address string does not
                // reload the page.
                Uri OldUri = new Uri(e.OldValue as String);

                if(NewUri != OldUri && !LanmetorBrowserControler.wbNavigator.IsDisposed)
                    LanmetorBrowserControler.wbNavigator.Navigate(NewUri);
            }
        }

        private void wbNavigator_DocumentCompleted(object d, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // DocumentCompleted can fire once for each frame, so only the event for the top-level
            // document URL hides the overlay.
            if (e.Url == this.wbNavigator.Document.Url)
            {
                this.LoadingImg = LoadingImg.None;
            }
        }

        #endregion

        #region Property Value - LoadingImg

        public LoadingImg LoadingImg
        {
            get { return (LoadingImg)GetValue(LoadingImgProperty); }
            set { SetValue(LoadingImgProperty, value); }
        }

        public static void OnLodingImgChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WinWebBrowser BeaitbrowserControler = (WinWebBrowser)d;

            LoadingImg CurrentDisplayImg = (LoadingImg)e.NewValue;

            switch (CurrentDisplayImg)
            {
                case LoadingImg.None:
                    // Only the container is collapsed and the children keep their visibility, so a
                    // later Ring or PenWrite shows the right child again.
                    BeaitbrowserControler.WaitingImg.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case LoadingImg.Ring:
                    BeaitbrowserControler.WaitingImg.Visibility = System.Windows.Visibility.Visible;
                    BeaitbrowserControler.PenWrite.Visibility = System.Windows.Visibility.Collapsed;
                    BeaitbrowserControler.Ring.Visibility = System.Windows.Visibility.Visible;
                    break;
                case LoadingImg.PenWrite:
                    BeaitbrowserControler.WaitingImg.Visibility = System.Windows.Visibility.Visible;
                    BeaitbrowserControler.PenWrite.Visibility = System.Windows.Visibility.Visible;
                    BeaitbrowserControler.Ring.Visibility = System.Windows.Visibility.Collapsed;
                    break;
            }
        }
        #endregion

        #region Property Value - NewWindow - RouteEvent

        public static readonly RoutedEvent NewWindowEvent;

        public event RoutedEventHandler NewWindow
        {
            add { this.AddHandler(NewWindowEvent, value); }
            remove { this.RemoveHandler(NewWindowEvent, value); }
        }

        #endregion

        private void MetroWindow_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, which holds inside this left-button-down
            // handler.
            this.DragMove();
        }
    }

    public partial class CancelEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Inside this namespace the name CancelEventArgs means this class, so the wrapped type
        /// must be fully qualified.
        /// </summary>
        private System.ComponentModel.CancelEventArgs _eventArgs;

        public CancelEventArgs(RoutedEvent routedEvent, object source, System.ComponentModel.CancelEventArgs eventArgs)
            : base(routedEvent, source)
        {
            _eventArgs = eventArgs;
        }

        public System.ComponentModel.CancelEventArgs EventArgs
        {
            get { return _eventArgs; }
            set { _eventArgs = value; }
        }
    }
}
