// Stand-in for the MahApps.Metro library, which no registry here serves: only the members this suite
// calls. The button the user chose in a message dialog.
namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogResult
    {
        Negative,
        Affirmative
    }
}
