/*
 * Shows, focuses or closes the one window of a named application, finding its window type in
 * GlobalSystemParam.AppTypes by module name. Opening reuses an open window of that exact type or
 * creates one via reflection, then runs the optional callback either way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ETRIMP_Common;

namespace ElraDor.AppWindow
{
    public static class AppWindowLogic
    {
        public static void OpenApplicationWindow(string appName, Action ex = null)
        {
            // First throws if no registered type's module name equals appName.
            var type = GlobalSystemParam.AppTypes.First(a => a.Module.Name == appName);
            // Matches the exact runtime type, so a subclass window does not count as already open.
            var window = Application.Current.Windows.Cast<Window>().FirstOrDefault(d => d.GetType() == type);
            if (window == null)
            {
                Window othWindow = type.Assembly.CreateInstance(type.FullName) as Window;
                othWindow.Show();
            }
            else
            {
                // move the window to focus (brings it to the front of all windows)
                if (window.WindowState != WindowState.Maximized) window.WindowState = WindowState.Normal;
                window.Activate();
            }

            if (ex != null)
            {
                ex();
            }
        }

        public static void CloseApplicationWindow(string appName)
        {
            var type = GlobalSystemParam.AppTypes.First(a => a.Module.Name == appName);
            var window = Application.Current.Windows.Cast<Window>().FirstOrDefault(d => d.GetType() == type);
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
