// Test-run stand-in (PresentationCore, see Visibility.cs): the routed-event types ElraDor's entry-dialog base
// (AddUpdBaseVM.SaveCommandMethod) names when a saved form is cleared for the next entry, so that the dialogs'
// save loads under Mono. No event is raised in a test.
namespace System.Windows
{
    public sealed class RoutedEvent
    {
    }

    public class RoutedEventArgs : EventArgs
    {
        public RoutedEventArgs(RoutedEvent routedEvent, object source)
        {
        }
    }

    public class UIElement
    {
        public void RaiseEvent(RoutedEventArgs e)
        {
        }
    }
}
