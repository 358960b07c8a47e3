// Test-run stand-in (PresentationFramework, see Window.cs): System.Windows.Markup.XamlReader, with which the matching
// program's foreign-payment detail search (DetailsSearchWZFViewModel.AddSelectColumn) builds its tick column from
// markup, so that the view model loads under Mono. No markup is read in a test run.
namespace System.Windows.Markup
{
    public static class XamlReader
    {
        public static object Parse(string xamlText)
        {
            throw new NotSupportedException("no XAML is read in a test run");
        }
    }
}
