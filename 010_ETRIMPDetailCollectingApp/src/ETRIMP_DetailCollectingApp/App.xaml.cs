/*
 * Sets up the WPF application while it is constructed. It installs a handler that shows and logs
 * unhandled dispatcher exceptions and keeps the app running. It picks the declare system type from
 * a business-logic flag. It loads commodity code data on a background task into shared
 * GlobalSystemParam fields, which are set only when that task completes. It clones the thread
 * culture to force a yyyy-MM-dd short date pattern. On startup, it makes Enter in any DatePicker
 * move focus onward.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using System.Globalization;
using System.Threading;
using ETRIMP_Common;
using TorvoNix;
using ETRIMP_BusinessLogic;
using ElraDor.WPFWindow;
using Entities;

namespace ETRIMP_DetailCollectingApp
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public static string CurrentLanguage { get; set; }
        public App()
        {
            // Subscribed first, so exceptions raised on the dispatcher after construction reach
            // the handler below.
            this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);

            DataBizLogic dataBusinessBiz = new DataBizLogic();

            // Only "0" and "1" change CurrentSBVersionType; any other result leaves it as it was.
            string isMFT = dataBusinessBiz.IsManufacturingOrForeignTrade("");
            if (isMFT == "0")
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.报关;
            }
            else if (isMFT == "1")
            {
                GlobalSystemParam.CurrentSBVersionType = CommonEnum.DeclareSystemType.普通报关;
            }

            // The constructor does not wait for this task. The ContinueWith runs only if the task
            // faulted and logs its AggregateException.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                PlatformProcessing platformProcessing = new PlatformProcessing();
                platformProcessing.GetCollectionYwlx();

                // DTCmcodeInfo must be filled before the list below is built from it.
                GlobalSystemParam.DTCmcodeInfo = dataBusinessBiz.QueryTable(" SELECT [iID],[strHSCode],[strAmacode],[strCcompanycode],[strCHName],[strENName],[strCCategory],[strUnit],[iToleranceRate],[strHsName],   [strTemplate]  FROM [Cmcode] "
                       ).Tables[0];

                GlobalSystemParam.CollectionCmcodeInfo = new List<CommodityCode>(dataBusinessBiz.DataTableToList<CommodityCode>(GlobalSystemParam.DTCmcodeInfo));
            }).ContinueWith(t => CommonFunctions.WriteExceptionLog(t.Exception, " 商品编码加载异常"), TaskContinuationOptions.OnlyOnFaulted);

            // The clone is writable, so setting ShortDatePattern cannot fail on a read-only
            // culture; only the current thread is affected.
            Thread.CurrentThread.CurrentCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern = "yyyy-MM-dd";
        }

        void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ETRIMP_MessageBoxWPF.Show(null, "ERROR_CONTENT_001" + Environment.NewLine + "ERROR_CONTENT_002" + e.Exception.Message, ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
            
            CommonFunctions.WriteExceptionLog(e.Exception, " 主窗体DataContext异常处理");

            // Marking it handled stops WPF from ending the process after the message.
            e.Handled = true;
        }



        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // A class handler covers every DatePicker. Because PreviewKeyDown tunnels, Enter is
            // seen before the control's own text box handles it.
            EventManager.RegisterClassHandler(typeof(DatePicker),
                UIElement.PreviewKeyDownEvent, new KeyEventHandler(this.DatePicker_PreviewKeyDown));
        }

        private void DatePicker_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TraversalRequest request
                    = new TraversalRequest(FocusNavigationDirection.Next);
                UIElement focusedElement = Keyboard.FocusedElement as UIElement;
                if (focusedElement != null)
                {
                    focusedElement.MoveFocus(request);
                    // Focus is read again because MoveFocus has just changed
                    // Keyboard.FocusedElement.
                    UIElement nextElement = Keyboard.FocusedElement as UIElement;
                    if (nextElement is TextBox)
                    {
                        ((TextBox)nextElement).SelectAll();
                    }
                }
                // Only Return is swallowed; other keys pass through to the DatePicker.
                e.Handled = true;
            }
        }
    }
}
