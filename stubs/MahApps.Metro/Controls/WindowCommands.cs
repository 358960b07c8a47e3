// Stand-in for the MahApps.Metro library, which no registry here serves: only the members this suite
// calls. WindowCommands holds the elements a window shows beside its title (a plain row of items).
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class WindowCommands : ItemsControl
    {
        static WindowCommands()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WindowCommands), new FrameworkPropertyMetadata(typeof(WindowCommands)));
        }
    }
}
