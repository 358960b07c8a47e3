// Test-run stand-in (PresentationCore, see Visibility.cs): the routed-event types ElraDor's entry-dialog base
// (AddUpdBaseVM.SaveCommandMethod) names when a saved form is cleared for the next entry, so that the dialogs'
// save loads under Mono. No event is raised in a test. UIElement derives from DependencyObject, as WPF's does,
// so that the elements the detail-collection view models make keep their values and bindings, and holds the
// Visibility that code sets on elements (declared here, where the programs' calls look for it).
namespace System.Windows
{
    public sealed class RoutedEvent
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public RoutedEventArgs()
        {
        }

        public RoutedEventArgs(RoutedEvent routedEvent, object source)
        {
        }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        public void RaiseEvent(RoutedEventArgs e)
        {
        }
    }
}
