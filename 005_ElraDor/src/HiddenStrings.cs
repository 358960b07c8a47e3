namespace ElraDor
{
    /// <summary>
    /// Stand-in for the obfuscator's hidden-string table lookup that the callers name but the
    /// repository lacks. It holds no strings and no decoder: every lookup returns string.Empty.
    /// </summary>
    internal static class StringResources
    {
        internal static class HiddenStrings
        {
            internal static string Get(int id)
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Stand-in for the obfuscator's runtime initialiser that the callers name but the repository
    /// lacks; it has nothing to initialise.
    /// </summary>
    internal static class AppBootstrap
    {
        internal static class Bootstrapper
        {
            internal static void Initialize()
            {
            }
        }
    }

    /// <summary>
    /// Stand-in for the decryption of the hidden rule keys stored in the option file
    /// (ToEncryptDecrypt), which the callers name but the repository lacks. It holds no key and no
    /// decoder: every value gives string.Empty.
    /// </summary>
    internal static class HiddenStringExtensions
    {
        internal static string ToEncryptDecrypt(this string value)
        {
            return string.Empty;
        }
    }
}
