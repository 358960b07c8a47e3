// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.FrameworkElement with the Loaded event that
// ElraDor's entry-dialog base (AddUpdBaseVM) raises again when a saved form is cleared, so that the dialogs' save
// loads under Mono.
namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        public static readonly RoutedEvent LoadedEvent = new RoutedEvent();

        /// <summary>the element's name (the options screen's save reads its rate check boxes' names)</summary>
        public string Name { get; set; }
    }
}
