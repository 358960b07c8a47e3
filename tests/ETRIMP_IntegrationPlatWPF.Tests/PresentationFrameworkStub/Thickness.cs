// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Thickness, the type of the matching program's
// main view model's tab margin (MatchingDocumentsViewModel.TabItemMargin), which the manual-matching view model reaches
// through MatchingDocumentsViewModel.instance, of the produce check page's margin field
// (ProduceAutotrophyViewModel.theThickness), which the hub's switches over the check pages (IntegrationPlatViewModel.Commands)
// reach, and of the invoice hub view model's tab margin (InvoiceViewModel.Mar), so that those view models load under Mono.
namespace System.Windows
{
    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }
}
