// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Controls.UserControl, the base of
// ElraDor's PDFViewer, whose type 011's DeclarationDataLogic holds through its DeclareSignaturePDF field (the
// audit-feedback page's view model keeps a DeclarationDataLogic, so that class loads under Mono with it), of the
// invoice hub's filter chips (ElraDor.WPFControl.ListBoxItemClickWPF) and of the detail-collection pages; with its
// bases Control and ContentControl (the Content the chips and the detail-collection view models set).
namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : ContentControl
    {
    }

    /// <summary>the base of MahApps' FlyoutsControl and WindowCommands, which MetroWindow registers its properties with</summary>
    public class ItemsControl : Control
    {
    }
}
