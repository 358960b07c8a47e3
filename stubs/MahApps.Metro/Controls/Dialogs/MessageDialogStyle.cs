// Stand-in for the MahApps.Metro library, which no registry here serves: only the members this suite
// calls. Which buttons a message dialog offers.
namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogStyle
    {
        /// <summary>An OK button only.</summary>
        Affirmative,
        /// <summary>OK and Cancel.</summary>
        AffirmativeAndNegative
    }
}
