// Hidden-string lookup provider of this program's parts (string tables looked up by number), under the name
// the view models call. The tables and their decoder are absent from the repository: every lookup returns
// string.Empty. Nothing is decoded here and no text stands in for a hidden one.
internal static class StringResourceHelper
{
    internal static string Get(int index) => string.Empty;
}
