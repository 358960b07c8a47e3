// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.UserControl, the base of
// ElraDor's PDFViewer, whose type 011's DeclarationDataLogic holds through its DeclareSignaturePDF field; the
// audit-feedback page's view model keeps a DeclarationDataLogic, so that class loads under Mono with it.
namespace System.Windows.Controls
{
    public class UserControl
    {
    }
}
