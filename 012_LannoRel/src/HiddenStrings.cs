// Hidden-string lookup providers named by the obfuscated pieces of this program (string tables looked up
// by number). The tables and their decoder are absent from the repository: every lookup returns
// string.Empty. Nothing is decoded here and no text stands in for a hidden one.
internal static class HiddenStringTables
{
    internal static class HiddenStrings
    {
        internal static string Get(int index) => string.Empty;
    }
}

// The same lookup under the name the supplier tab (InvoiceNotificationGhsViewModel.TabsAndQuery) calls: string.Empty, no decoder.
internal static class StringResourceHelper
{
    internal static string Get(int index) => string.Empty;
}
