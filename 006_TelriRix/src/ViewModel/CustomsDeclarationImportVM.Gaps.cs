using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ElraDor.Interactivity;
using ElraDor.WPFControl;
using Entities.CustomsDeclaration;
using ETRIMP_Common;
using MiroMex;

namespace TelriRix.ViewModel
{
    /// <summary>
    /// Members the import tab calls and that stand nowhere, written from their uses and from the
    /// main view model's twin code (product queries pass "APP", the options window, the error boxes).
    /// </summary>
    public partial class CustomsDeclarationImportVM
    {
        private ListBoxItemClickWPF specialItemWPF = new ListBoxItemClickWPF();

        private Action optionAction;
        private static Action<Window> minimizeWindowAction;
        private static Func<Window, bool> isDataExportWindow;
        private static Func<Window, bool> isCustomsShowWindow;
        private static Func<Window, bool> isDownloadLogWindow;
        private static Action<ExCommandParameter> commandAction;

        /// <summary>Product queries read the customs state from the in/out table ("APP"), as the main view model's.</summary>
        private static class InquireStr
        {
            public const string Product = "APP";
        }

        /// <summary>The first query of the tab, on the worker the constructor starts.</summary>
        private void LoadInitialData()
        {
            sWhere = InputCollection();
            RunBackgroundQuery();
        }

        private static int CountImportRows(CustomerDeclarationQuery query, string condition)
        {
            return query.ImportSelectRowsCount(condition);
        }

        internal static object GetBgdNo(object item)
        {
            return ((CustomsDeclarationForImport)item).bgd_no;
        }

        internal static DateTime GetSbDate(object item)
        {
            return ((CustomsDeclarationForImport)item).sb_date;
        }

        internal static void SetSbDate(object item, DateTime value)
        {
            ((CustomsDeclarationForImport)item).sb_date = value;
        }

        internal static object GetShowText(object item)
        {
            return ((ListBoxItemClickWPF)item).ShowText;
        }

        private static bool IsReadInWindowMatch(object window)
        {
            return IsWindowActive(window);
        }

        private static void ProcessErr(Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex, "CustomsDeclarationImportVM");
        }

        internal static void LogException(Exception ex)
        {
            LogException(ex, "CustomsDeclarationImportVM");
        }

        /// <summary>The program options (ElraDor's shared options window), owned by the active window.</summary>
        private void ShowOptions()
        {
            ElraDor.WPFWindow.WPF_Options options = new ElraDor.WPFWindow.WPF_Options();
            options.Owner = Application.Current.Windows.Cast<Window>().FirstOrDefault(w => w.IsActive);
            options.ShowDialog();
        }

        private static class LogHelper
        {
            public static void Error(Exception ex)
            {
                ElraDor.LogTools.LogHelper.Error(ex, "CustomsDeclarationImportVM");
            }
        }

        /// <summary>Logs the exception and shows it in an error box (as CommonUtil.ShowSaveMessage).</summary>
        private static class XUiMessageBox
        {
            public static void ShowErr(Exception ex, string title = null)
            {
                CommonUtil.ShowSaveMessage(ex, string.IsNullOrEmpty(title) ? ex.Message : title + ": " + ex.Message);
            }
        }

        private static class MessageBoxHelper
        {
            public static void ShowErr(Exception ex)
            {
                CommonUtil.ShowSaveMessage(ex, ex.Message);
            }
        }
    }
}
