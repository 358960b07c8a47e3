// Stand-in for the MahApps.Metro library, which no registry here serves: only the members this suite
// calls. ShowMessageAsync really asks the user: it shows a modal System.Windows.MessageBox owned by the
// window (on the window's UI thread) and hands back the button chosen.
using System.Threading.Tasks;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public static class DialogManager
    {
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative)
        {
            return ShowMessage(window, title, message, style);
        }

        /// <summary>Shows the message box owned by <paramref name="owner"/> (none when null).</summary>
        internal static Task<MessageDialogResult> ShowMessage(Window owner, string title, string message, MessageDialogStyle style)
        {
            System.Windows.Threading.Dispatcher dispatcher = owner != null ? owner.Dispatcher
                : (Application.Current != null ? Application.Current.Dispatcher : null);
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                return Task.FromResult(Ask(owner, title, message, style));
            }
            return dispatcher.InvokeAsync(() => Ask(owner, title, message, style)).Task;
        }

        private static MessageDialogResult Ask(Window owner, string title, string message, MessageDialogStyle style)
        {
            MessageBoxButton buttons = style == MessageDialogStyle.AffirmativeAndNegative ? MessageBoxButton.OKCancel : MessageBoxButton.OK;
            MessageBoxResult answer = owner != null && owner.IsLoaded
                ? MessageBox.Show(owner, message, title, buttons)
                : MessageBox.Show(message, title, buttons);
            return answer == MessageBoxResult.OK ? MessageDialogResult.Affirmative : MessageDialogResult.Negative;
        }
    }
}
