using System;
using System.Windows;

namespace DalraRex
{
    /// <summary>
    /// The small notice window the adjustment save shows (AdjustTwoViewModel): its text, shown until the caller closes it.
    /// </summary>
    public class WindowsNotification : Window
    {
        public WindowsNotification(string text)
        {
            Content = text;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }

    /// <summary>Notice texts of the adjustment save.</summary>
    public static class WindowsNotificationText
    {
        /// <summary>{0}: number of records saved, {1}: what was saved.</summary>
        public const string UploadSuccessForm = "{0}条{1}已保存";
    }

    /// <summary>Helpers the adjustment screens call.</summary>
    public static class CommonHelper
    {
        /// <summary>The name shown for a kind of data (the program's own wording: the name itself).</summary>
        public static string GetNomenclatureText(string name)
        {
            return name;
        }

        /// <summary>Runs the action once the window has loaded (at once if it already has).</summary>
        public static void WaitFormLoadAfterEventToDo(Window window, Action action)
        {
            if (window == null || window.IsLoaded)
            {
                action();
                return;
            }
            RoutedEventHandler handler = null;
            handler = (s, e) => { window.Loaded -= handler; action(); };
            window.Loaded += handler;
        }
    }
}
