namespace ZaltaVik.ViewModel
{
    /// <summary>
    /// Keys of the result dictionaries the declaration logic hands back (written from their readers:
    /// QueryWebSingedData puts the signed-document list under "data").
    /// </summary>
    internal static class Constant
    {
        internal const string Success = "data";
    }
}
