// Stand-in for the obfuscator's hidden-string table that CustomerDeclarationQuery looks strings up
// in by number (column names and display texts of the export). It holds no strings and no
// decoder: every lookup returns string.Empty.
namespace Resources
{
    internal static class StringLookup
    {
        internal static string Get(int index)
        {
            return string.Empty;
        }
    }
}
