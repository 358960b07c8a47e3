// Test-run stand-in (PresentationCore, see PresentationCoreStub.csproj): the text trimming the main grid's
// columns set on their cells (DetailCollectingViewModel.BuildGridColumns).
namespace System.Windows
{
    public enum TextTrimming
    {
        None,
        CharacterEllipsis,
        WordEllipsis
    }
}
