// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.TextBlock, named in a signature of
// the risk-control list view models' base (RCBaseViewModel), so that those view models load under Mono; with the
// properties the detail-collection screen's grid columns set on their cells (DetailCollectingViewModel.BuildGridColumns).
namespace System.Windows.Controls
{
    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock));
        public static readonly DependencyProperty TextTrimmingProperty = DependencyProperty.Register("TextTrimming", typeof(TextTrimming), typeof(TextBlock));

        /// <summary>the text ElraDor's message box shows (LbContent, TitalText)</summary>
        public string Text { get; set; }
    }
}
