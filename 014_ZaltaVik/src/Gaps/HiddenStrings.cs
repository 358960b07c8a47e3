// Hidden-string lookup provider named by the callers (p2Ztdq4TU0D1imLCa66.jtn8ab4omtFGd8Q7H3r.WdmXGu4k0m(int))
// but absent from the repository. It holds no strings and no decoder: every lookup returns string.Empty.
namespace p2Ztdq4TU0D1imLCa66
{
    internal static class jtn8ab4omtFGd8Q7H3r
    {
        internal static string WdmXGu4k0m(int id)
        {
            return string.Empty;
        }
    }
}
