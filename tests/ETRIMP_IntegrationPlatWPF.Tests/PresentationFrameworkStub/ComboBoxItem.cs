// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.ComboBoxItem, the type of the
// processing-trade verification view model's search choice (016 PIMVerificationViewModel.SearchSelectedItem, whose Name
// its search reads), so that the view model loads under Mono.
namespace System.Windows.Controls
{
    public class ComboBoxItem : ContentControl
    {
    }
}
