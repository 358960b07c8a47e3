namespace DradaZo
{
    /// <summary>
    /// SQL text helper of the INSERT builders: the callers pass a value followed by its separator
    /// ("," between values, ");" after the last one) and get the value as a quoted SQL literal
    /// (single quotes doubled) followed by the same separator.
    /// </summary>
    internal static class Utility
    {
        internal static string SqlSafe(string valueWithSeparator)
        {
            string text = valueWithSeparator ?? string.Empty;
            string separator = string.Empty;
            if (text.EndsWith(");"))
                separator = ");";
            else if (text.EndsWith(","))
                separator = ",";
            string value = text.Substring(0, text.Length - separator.Length);
            return "'" + value.Replace("'", "''") + "'" + separator;
        }
    }
}
