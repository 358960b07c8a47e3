/*
 * Configures process-wide WPF behavior at startup. The constructor hooks an unhandled-exception
 * handler and sets the thread culture's short date pattern to yyyy-MM-dd. OnStartup then registers
 * class handlers for every DatePicker. With these handlers, pressing Return moves focus to the
 * next control instead of being handled by the picker. Text that fails validation is parsed again
 * with the same yyyy-MM-dd pattern, so typed dates and displayed dates use one format.
 */
using System.Globalization;
using System.Windows;
using ETRIMP_Common;
using ElraDor.WPFWindow;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System;

namespace GardeDex
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            DispatcherUnhandledException += OnDispatcherUnhandledException;

            // The current culture is replaced by a clone because the existing one may be
            // read-only, and the clone's DateTimeFormat can be modified below.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentCulture.Clone() as CultureInfo;

            #region 初始化全局配置参数

            var dtfi = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
            // Changing the cloned culture's pattern affects every date formatted or parsed with
            // the current culture on this thread, including DatePicker text.
            dtfi.ShortDatePattern = "yyyy-MM-dd";
            var date = DateTime.Now;
            var expireDate = date.Date;
            // Stores today's date, with the time part removed, as a yyyy-MM-dd string.
            GlobalSystemParam.ExpirationReminderDays = expireDate.ToString("yyyy-MM-dd");

            #endregion
        }

        private void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Logs the exception, shows a generic internal-error message box, then ends the
            // process with exit code 0.
            CommonFunctions.WriteExceptionLog(e.Exception, "未处理异常");
            ETRIMP_MessageBoxWPF.Show(null, Global.MSG_SYS_INTERIOR_ERR, ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);

            Environment.Exit(0);
            e.Handled = true;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Make sure that we always have valid date in datepicker.
            //### 解决在时间控件上按键盘Return键时，控件随之关闭的问题。
            EventManager.RegisterClassHandler(typeof(DatePicker), UIElement.PreviewKeyDownEvent, new KeyEventHandler(DatePicker_PreviewKeyDown));

            // Make sure textbox always contain valid date
            //### 使在日期控件中直接输入日期时，文本可以被同时修改
            EventManager.RegisterClassHandler(typeof(DatePicker), FrameworkElement.LoadedEvent, new RoutedEventHandler(DatePicker_Loaded));
        }

        private void DatePicker_Loaded(object sender, RoutedEventArgs e)
        {
            var datePicker = sender as DatePicker;
            // Subscribes per instance because DateValidationError is a plain CLR event, not a
            // routed event that a class handler could catch.
            datePicker.DateValidationError += DatePickerOnDateValidationError;
            datePicker.Loaded -= DatePicker_Loaded;
        }

        /// <summary>
        /// 日期控件校验失败时，按指定格式重新解析日期；
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatePickerOnDateValidationError(object sender, DatePickerDateValidationErrorEventArgs e)
        {
            var datePicker = sender as DatePicker;
            DateTime result;
            // Text that does not match yyyy-MM-dd exactly, such as a value written with slashes,
            // leaves SelectedDate unchanged. A match replaces the failed value with the parsed
            // date.
            if (DateTime.TryParseExact(e.Text, "yyyy-MM-dd", Thread.CurrentThread.CurrentCulture, DateTimeStyles.None, out result))
            {
                datePicker.SelectedDate = result;
            }
        }

        /// <summary>
        /// 日期控件中按回车键时，将焦点移至下一控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatePicker_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                // Focus moves from whichever element holds keyboard focus, which may be the
                // picker's inner text box rather than the DatePicker itself.
                UIElement element = Keyboard.FocusedElement as UIElement;

                if (null != element)
                {
                    element.MoveFocus(request);
                }

                // Marking the key handled in the preview phase keeps the DatePicker from acting on
                // Return, while other keys pass through untouched.
                e.Handled = true;
            }
        }
    }
}
