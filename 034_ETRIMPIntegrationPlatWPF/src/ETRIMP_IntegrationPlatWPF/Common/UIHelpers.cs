/*
 * Small static helpers for the WPF client: resource lookup in the running application, exception
 * logging to the common log, running an action as a task, and error or warning boxes that use the
 * system-prompt caption and an OK button.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ElraDor.WPFWindow;
using ETRIMP_Common;

namespace ETRIMP_IntegrationPlatWPF
{
    /// <summary>
    /// 界面资源：按键取应用程序资源字典中的文字（没有该键时为 null）
    /// </summary>
    public static class UIHelper
    {
        public static object GetResource(string key)
        {
            // Returns null when no Application object exists, for example outside a running WPF
            // app, instead of throwing.
            return Application.Current == null ? null : Application.Current.TryFindResource(key);
        }
    }

    /// <summary>
    /// 异常日志
    /// </summary>
    public static class ETRIMP_Utility
    {
        public static void Log(Exception ex, string title = "")
        {
            CommonFunctions.WriteExceptionLog(ex, title);
        }
    }

    /// <summary>
    /// 在后台线程执行耗时操作，界面线程不被占用
    /// </summary>
    public class SystemHelperWPF
    {
        /// <summary>
        /// One shared instance is exposed here, so callers do not create their own.
        /// </summary>
        public static readonly SystemHelperWPF Instence = new SystemHelperWPF();

        public Task Execute(Action action)
        {
            // Any exception thrown by the action is held in the returned task and is not raised to
            // the caller of Execute.
            return Task.Factory.StartNew(action);
        }
    }

    /// <summary>
    /// 提示框
    /// </summary>
    public static class MessageBoxHelper
    {
        public static void ShowError(string message)
        {
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Error, ETRIMP_MessageBoxButtons.OK);
        }

        public static void ShowWarning(string message)
        {
            ETRIMP_MessageBoxWPF.Show(null, message, ETRIMP_MessageBoxCaption.系统提示, ETRIMP_MessageBoxIcon.Warning, ETRIMP_MessageBoxButtons.OK);
        }
    }
}
