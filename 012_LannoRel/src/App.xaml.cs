using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using SeldaLix;
using MahApps.Metro.Controls;

namespace LannoRel
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public class App : Application
    {
        private bool _contentLoaded;

        public App()
        {
            CultureInfo culture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            culture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
            Thread.CurrentThread.CurrentCulture = culture;

            string sender = new InvoiceDataLogic().IsManufacturingOrForeignTrade("");
            if (sender == "2")//租赁
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.LeasingVersion;
            }
            if (sender == "3")//代理
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.ProxyVersion;
            }

            InvoiceDataLogic dbl = new InvoiceDataLogic();
            Task.Factory.StartNew(() =>
            {
                GlobalSystemParam.CollectionCmcodeInfo = new List<Entities.CommodityCode>(dbl.QueryEntityByColum<Entities.CommodityCode>("", nameof(Entities.CommodityCode.Status), "1"));
            });

            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            CommonFunctions.WriteExceptionLog(e.Exception, "");
            ETRIMP_MessageBoxWPF.Show((MetroWindow)null, ScreenResources.UnhandledException + Environment.NewLine + ScreenResources.ExceptionDetail + e.Exception.Message,
                    ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            EventManager.RegisterClassHandler(typeof(DatePicker), UIElement.PreviewKeyDownEvent,
                             new KeyEventHandler(OnPreviewKeyDownHandler));
        }

        private void OnPreviewKeyDownHandler(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return)
                return;

            TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
            UIElement uiItem = Keyboard.FocusedElement as UIElement;
            if (uiItem != null)
            {
                uiItem.MoveFocus(tRequest);

                UIElement UIElement = Keyboard.FocusedElement as UIElement;
                if (UIElement is TextBox)
                {
                    ((TextBox)UIElement).SelectAll();
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
            System.Uri resourceLocater = new System.Uri("/LannoRel;component/app.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.STAThreadAttribute()]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
