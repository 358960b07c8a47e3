// Test-run stand-in (PresentationCore, see Visibility.cs): System.Windows.TextTrimming, which the detail-collection
// screen's main grid columns set on their cells (DetailCollectingViewModel.BuildGridColumns).
namespace System.Windows
{
    public enum TextTrimming
    {
        None,
        CharacterEllipsis,
        WordEllipsis
    }
}
