// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Markup.XamlReader, with which the matching
// program's foreign-payment detail search (DetailsSearchWZFViewModel.AddSelectColumn) and the detail-collection view
// models (DBTSViewModel, TaxableServicesViewModel) build their tick columns' templates from markup, so that those view
// models load and build their columns under Mono.
namespace System.Windows.Markup
{
    public static class XamlReader
    {
        /// <summary>The template markup the view models build is not rendered here: an empty template.</summary>
        public static object Parse(string xaml)
        {
            return new DataTemplate();
        }
    }
}
