// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.Image, a named part of ElraDor's
// message box (ETRIMP_MessageBoxWPF.PctIcon), which the options screen's save names, so that it loads under Mono.
namespace System.Windows.Controls
{
    public class Image
    {
    }
}
