// Stand-in for the MahApps.Metro library, which no registry here serves: only the members this suite
// calls. TransitioningContentControl shows its content like a ContentControl (no transition animation).
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class TransitioningContentControl : ContentControl
    {
    }
}
