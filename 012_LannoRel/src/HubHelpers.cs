// Written for the build: the logging, error-report, window and date helpers that the invoice hub,
// the export-invoice list and the invoice display call and that stand nowhere in the repository.
// Logging goes to the program's exception log (ETRIMP_Common.CommonFunctions.WriteExceptionLog);
// error reports show the caller's title with the exception's message.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using ElraDor.WPFWindow;

namespace LannoRel.ViewModel
{
    /// <summary>
    /// Every error report here is logged before it is shown, and the log entry carries the same
    /// title the user sees, so the two can be matched.
    /// </summary>
    internal static class ExceptionHelper
    {
        /// <summary>
        /// ex must not be null, because ex.Message is read for the box text. The text joins the
        /// title and the message with a full-width colon: title "Load" with message "Timeout" gives
        /// "Load：Timeout".
        /// </summary>
        internal static void ShowExceptionMessageBox(Exception ex, string title)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, title);
            ETRIMP_MessageBoxWPF.Show(null, title + "：" + ex.Message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error);
        }

        internal static void ShowException(Exception ex, string title)
        {
            ShowExceptionMessageBox(ex, title);
        }
    }

    internal static class ExceptionManager
    {
        /// <summary>
        /// Logs with an empty message and shows nothing to the user, so the caller carries on
        /// silently.
        /// </summary>
        internal static void Manage(Exception ex)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Empty);
        }
    }

    internal static class ExceptionLogExtensions
    {
        /// <summary>
        /// Logger with its default message, WriteLog, Log and ErrorLog all end in the same log
        /// call; they differ only in whether a message is passed.
        /// </summary>
        internal static void Logger(this Exception ex, string message = "")
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }

        internal static void WriteLog(this Exception ex)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Empty);
        }

        internal static void Log(this Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }

        internal static void ErrorLog(this Exception ex, string message)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }

        internal static void ShowExceptionMessageBox(this Exception ex, string title)
        {
            ExceptionHelper.ShowExceptionMessageBox(ex, title);
        }
    }

    internal sealed class LoggerHelper
    {
        /// <summary>
        /// Created once when the type is first used, and GetLog always hands back this same
        /// instance. It holds no state, so sharing it across callers changes nothing.
        /// </summary>
        private static readonly LoggerHelper log = new LoggerHelper();

        internal static LoggerHelper GetLog()
        {
            return log;
        }

        internal void Error(string message, Exception ex)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, message);
        }

        internal void Error(Exception ex)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, string.Empty);
        }
    }

    internal enum InvoiceProgram
    {
        INVOICEMATCH
    }

    internal static class Logs
    {
        internal static void LogException(Exception ex, InvoiceProgram program)
        {
            // The log message is the enum member's name, so INVOICEMATCH is logged as the text
            // "INVOICEMATCH".
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, program.ToString());
        }
    }

    internal static class CommonUtility
    {
        internal const string DeclarationWaysShow = "DeclarationWaysShow";
    }

    /// <summary>Logs the exception under the given program name when made.</summary>
    internal sealed class OtherException
    {
        /// <summary>
        /// The work happens in the constructor: building the object writes the log entry, and the
        /// object itself keeps nothing.
        /// </summary>
        internal OtherException(Exception ex, string appName)
        {
            ETRIMP_Common.CommonFunctions.WriteExceptionLog(ex, appName);
        }
    }

    /// <summary>The program's open windows (hidden ones included).</summary>
    internal static class GetHideWindow
    {
        internal static IEnumerable GetWindows()
        {
            // Needs a running WPF Application, because Application.Current is null outside one and
            // this line would then throw NullReferenceException.
            return Application.Current.Windows;
        }
    }

    /// <summary>Entity names of the guidance invoice export columns (XmlFile\EntityField.xml).</summary>
    internal static class Constants
    {
        internal const string FieldsCodeVoicePT = "ckbgd_fp";

        internal const string FieldsCodeVoiceZzFp = "ckbgd_fpzz";
    }

    internal static class Common
    {
        /// <summary>
        /// new DateTime throws ArgumentOutOfRangeException for a month outside 1 to 12. The time
        /// part of the result is midnight.
        /// </summary>
        internal static DateTime GetFirstDayOfMonth(int year, int month)
        {
            return new DateTime(year, month, 1);
        }

        internal static DateTime GetLastDayOfMonth(int year, int month)
        {
            // DaysInMonth gives the day number, for example 30 for month 4, or 29 for month 2 in a
            // leap year. The result is midnight at the start of that day.
            return new DateTime(year, month, DateTime.DaysInMonth(year, month));
        }

        internal static int MonthGetDate(int year, int month)
        {
            return DateTime.DaysInMonth(year, month);
        }
    }

    /// <summary>A small wait window with an endless progress bar while a list loads.</summary>
    internal static class ProgressShow
    {
        /// <summary>
        /// At most one wait window exists at a time, and this field is null whenever none is open.
        /// All calls must come from the UI thread, because a WPF window belongs to the thread that
        /// created it.
        /// </summary>
        private static Window window;

        internal static void Show()
        {
            // A second Show while the window is open does nothing, so nested loads share one
            // window and the first Close ends it.
            if (window != null) return;
            window = new Window
            {
                Width = 240,
                Height = 40,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                Topmost = true,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = new ProgressBar { IsIndeterminate = true }
            };
            // Window.Show is non-modal, so it returns at once and the caller's loading code keeps
            // running.
            window.Show();
        }

        internal static void Close()
        {
            if (window == null) return;
            window.Close();
            // Clearing the field lets the next Show build a new window; without this step, Show
            // would return early on a closed window.
            window = null;
        }
    }
}

namespace SolriRix
{
    /// <summary>Starts the declaration program named (or brings it forward when it runs).</summary>
    internal static class ClassC
    {
        internal static class DeclarationSysOpenHelper
        {
            internal static bool OpenDeclarationSystem(string appName, object[] param)
            {
                var helper = new DeclarationSystemHelper();
                // The || operator short-circuits. When IsProcessExist(appName) is true,
                // StartProcess is not called and the result is true. Otherwise the result is what
                // StartProcess returns, and only StartProcess receives param.
                return helper.IsProcessExist(appName) || helper.StartProcess(appName, param);
            }
        }
    }
}

namespace ETRIMP_Common
{
    internal static class LogHelper
    {
        internal static class Logger
        {
            internal static void WriteErr(Exception ex, string message)
            {
                CommonFunctions.WriteExceptionLog(ex, message);
            }
        }
    }
}
