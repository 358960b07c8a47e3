/*
 * Formats the backup count between two string resources through FormatText, or returns empty text
 * when there are no backups.
 */
using System.Runtime.CompilerServices;

namespace DradaZo
{
    public partial class CloudBackupLogic
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatBackupCount()
        {
            if (GetBackupCount() > 0)
            {
                return FormatText(GetStringResource(210802), GetBackupCount(), GetStringResource(157674));
            }
            // A count of zero or less gives an empty label rather than a formatted zero.
            return "";
        }
    }
}
