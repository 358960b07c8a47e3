// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.TreeViewItem, named in a signature of
// the risk-control list view models' base (RCBaseViewModel), so that those view models load under Mono.
namespace System.Windows.Controls
{
    public class TreeViewItem : Control
    {
    }
}
