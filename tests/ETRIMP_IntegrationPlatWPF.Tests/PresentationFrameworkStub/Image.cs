// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.Image, a named part of ElraDor's
// message box (ETRIMP_MessageBoxWPF.PctIcon), which the entry dialogs' save and the options screen's save name, so
// that they load under Mono.
namespace System.Windows.Controls
{
    public class Image : FrameworkElement
    {
        /// <summary>the message box's icon</summary>
        public Media.ImageSource Source { get; set; }
    }
}
