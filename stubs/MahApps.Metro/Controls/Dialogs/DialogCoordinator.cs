// Stand-in for the MahApps.Metro library, which no registry here serves: only the members this suite
// calls. The coordinator lets a view model show a message dialog: the dialog is owned by the open
// window whose DataContext is the given context (else the active window, else the main window).
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public interface IDialogCoordinator
    {
        Task<MessageDialogResult> ShowMessageAsync(object context, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative);
    }

    public class DialogCoordinator : IDialogCoordinator
    {
        public static readonly IDialogCoordinator Instance = new DialogCoordinator();

        public Task<MessageDialogResult> ShowMessageAsync(object context, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative)
        {
            Application application = Application.Current;
            if (application == null)
            {
                return DialogManager.ShowMessage(null, title, message, style);
            }
            if (!application.Dispatcher.CheckAccess())
            {
                return application.Dispatcher.InvokeAsync(() => ShowMessageAsync(context, title, message, style)).Task.Unwrap();
            }
            Window[] windows = application.Windows.Cast<Window>().ToArray();
            Window owner = windows.FirstOrDefault(w => ReferenceEquals(w.DataContext, context) || ReferenceEquals(w, context))
                ?? windows.FirstOrDefault(w => w.IsActive)
                ?? application.MainWindow;
            return DialogManager.ShowMessage(owner, title, message, style);
        }
    }
}
