// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Thickness, the type of the produce check
// page's margin field (ProduceAutotrophyViewModel.theThickness), so that the hub's switches over the check pages
// (IntegrationPlatViewModel.7) load under Mono.
namespace System.Windows
{
    public struct Thickness
    {
    }
}
