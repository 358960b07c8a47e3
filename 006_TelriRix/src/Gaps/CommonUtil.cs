// Written for the build: helpers the view models call under these names, which stand nowhere in the
// repository. Each does only what its callers need.
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using ElraDor.WPFWindow;
using ETRIMP_Common;

namespace TelriRix
{
    /// <summary>
    /// Reads the program's system settings (appSettings of the program's config file).
    /// </summary>
    public static class ConfigurationBase
    {
        public static string ConfigSystem(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }

    public static class CommonUtil
    {
        /// <summary>
        /// Logs the failure and shows the message to the user.
        /// </summary>
        public static void ShowSaveMessage(Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.Error, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.Ok);
        }

        public static void ClearObs<T>(ObservableCollection<T> items)
        {
            items.Clear();
        }
    }

    /// <summary>
    /// Log of the tab view models (GlobalSetting.AddLogMessage(text, ex)): writes the exception log.
    /// </summary>
    public static class GlobalSetting
    {
        public static void AddLogMessage(string message, Exception ex)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>
    /// ex.WriteToTXT(text): writes the exception log, as GlobalSetting.AddLogMessage.
    /// </summary>
    public static class ExceptionLogExtensions
    {
        public static void WriteToTXT(this Exception ex, string message)
        {
            CommonFunctions.WriteExceptionLog(ex, message);
        }
    }

    /// <summary>
    /// Warning tip of the checklist tab (MetroMessageHelper.ShowWarnningTip(text)): the warning box.
    /// </summary>
    public static class MetroMessageHelper
    {
        public static void ShowWarnningTip(string message)
        {
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.Warning, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }
    }
}

namespace TelriRix
{
    /// <summary>Fits a window into the screen's working area (WPF_DownloadInfo calls it when loaded).</summary>
    internal static class AutoFitWindow
    {
        internal static void AutoFitOperation(System.Windows.Window window)
        {
            System.Windows.Rect area = System.Windows.SystemParameters.WorkArea;
            if (window.Width > area.Width) window.Width = area.Width;
            if (window.Height > area.Height) window.Height = area.Height;
        }
    }
}
