// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Markup.XamlReader, with which the matching
// program's foreign-payment detail search (DetailsSearchWZFViewModel.AddSelectColumn) and the detail-collection view
// models (DBTSViewModel, TaxableServicesViewModel) build their tick columns' templates from markup, so that those view
// models load and build their columns under Mono; 006's data export (DataExportVM.SetGridColumn) parses its whole tick
// column.
namespace System.Windows.Markup
{
    public static class XamlReader
    {
        /// <summary>The markup the view models build is not rendered here: an empty column or template.</summary>
        public static object Parse(string xaml)
        {
            if (xaml.StartsWith("<DataGridTemplateColumn"))
                return new System.Windows.Controls.DataGridTemplateColumn();
            return new DataTemplate();
        }
    }
}
