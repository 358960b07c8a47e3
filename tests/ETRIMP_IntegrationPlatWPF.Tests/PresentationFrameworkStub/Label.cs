// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.Label, a named part of ElraDor's
// ListBoxItemClickWPF (whose Content the invoice hub's filter chips set), the item type of the risk-control list view
// models' filter list (RCBaseViewModel.ListBoxItems), so that those view models load under Mono.
namespace System.Windows.Controls
{
    public class Label : ContentControl
    {
    }
}
