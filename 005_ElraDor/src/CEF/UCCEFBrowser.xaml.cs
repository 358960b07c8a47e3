/*
 * Hosts a CefSharp WinForms ChromiumWebBrowser inside a WPF user control and exposes it through
 * bindable properties. The constructor creates the browser, places it in ChromiumHost and attaches
 * menu, request and life-span handlers. Setting Address then loads a page. Once LocalizationImp is
 * set, it supplies a new request handler and receives the frame-load and JavaScript events passed
 * on by the two private handlers.
 */
using CefSharp;
using CefSharp.WinForms;
using System.ComponentModel;
using System.Windows;

namespace ElraDor.CEF
{
    /// <summary>
    /// UCCEFBrowser.xaml 的交互逻辑
    /// </summary>
    public partial class UCCEFBrowser : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private LocalizationImpBase _localizationImp;

        public LocalizationImpBase LocalizationImp
        {
            get { return _localizationImp; }
            set
            {
                // browser is assigned in the constructor, so after construction this check passes
                // and the handler built from the new value replaces the default one set there.
                if (browser != null)
                {
                    browser.RequestHandler = new Handlers.RequestHandler(value);
                }
                _localizationImp = value;
            }
        }


        /// <summary>
        /// Changing Address calls browser.Load with the new string. The empty default does not run
        /// this callback, because it is not a change.
        /// </summary>
        public static readonly DependencyProperty AddressProperty =
         DependencyProperty.Register("Address", typeof(string), typeof(UCCEFBrowser),
             new PropertyMetadata(string.Empty, (obj, e) =>
             {
                 ((UCCEFBrowser)obj).browser.Load((string)e.NewValue);
             }));

        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }

        /// <summary>
        /// Assigned before InitializeComponent, so the Address callback and the property setters
        /// can use it as soon as the control exists.
        /// </summary>
        ChromiumWebBrowser browser;

        public IWebBrowser WebBrowser { get { return browser; } }




        /// <summary>
        /// 与WebBrowser之间的代码调用
        /// </summary>
        private object _callBackObject;

        public object CallBackObject
        {
            get { return _callBackObject; }
            set
            {
                _callBackObject = value;
                // Registers the stored value under the JavaScript name "CallBackObject" each time
                // the property is set.
                browser.RegisterJsObject("CallBackObject", CallBackObject, false);
            }
        }





        /// <summary>
        /// Defaults to true and binds two-way by default, so a value set here flows back to the
        /// bound source.
        /// </summary>
        public static readonly DependencyProperty IsBrowserLoadingProperty =
            DependencyProperty.Register("IsBrowserLoading", typeof(bool),
            typeof(UCCEFBrowser), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public bool IsBrowserLoading
        {
            get { return (bool)GetValue(IsBrowserLoadingProperty); }
            set { SetValue(IsBrowserLoadingProperty, value); }
        }


        private void Browser_FrameLoadEndEvent(object sender, FrameLoadEndEventArgs e)
        {
            // When no LocalizationImp has been set, the event is dropped.
            if (LocalizationImp != null)
            {
                LocalizationImp.Browser_FrameLoadEndEvent(sender, e);
            }
         }

        /// <summary>
        /// Used by CEFWindow's XAML, which gives the Address afterwards.
        /// </summary>
        public UCCEFBrowser() : this(string.Empty)
        {
        }

        public UCCEFBrowser(string address)
        {
            browser = new ChromiumWebBrowser(address);
            InitializeComponent();
            ChromiumHost.Child = browser;
            // Lets the control's own XAML bind to its properties, such as IsBrowserLoading.
            DataContext = this;
            browser.MenuHandler = new Handlers.MenuHandler();
            // Default handler with no localization; setting LocalizationImp replaces it.
            browser.RequestHandler = new Handlers.RequestHandler();
            browser.LifeSpanHandler = new Handlers.LifeSpanHandler();
        }

        private void Browser_JavascriptEventArrived(string arg1, object arg2)
        {
            if (LocalizationImp != null)
            {
                LocalizationImp.OnJavascriptEventArrived(arg1, arg2, WebBrowser);
            }
        }
    }
}
