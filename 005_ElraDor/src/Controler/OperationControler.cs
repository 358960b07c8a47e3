namespace ElraDor.Controler
{
    /// <summary>
    /// Stand-in for the obfuscator's hidden message-key constants that the callers name but the
    /// repository lacks. It holds no strings: every key is string.Empty.
    /// </summary>
    public static class OperationControler
    {
        public static string DOWNLOADCONST_S()
        {
            return string.Empty;
        }
    }
}
