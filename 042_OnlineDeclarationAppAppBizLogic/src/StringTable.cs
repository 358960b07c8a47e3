// Hidden-string lookup provider named by the callers (StringResources.StringTable) but absent from the
// repository. It holds no strings and no decoder: every lookup returns string.Empty.
namespace StringResources
{
    internal static class StringTable
    {
        internal static string GetString(int id)
        {
            return string.Empty;
        }

        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}

// Hidden-string provider: the pieces read their texts from a resource table (Resources.Dcl_Sub*) that
// the repository lacks. It holds no strings and no decoder: every entry is string.Empty.
namespace OnlineDeclarationAppAppBizLogic
{
    internal static class Resources
    {
        internal static string Dcl_Sub { get { return string.Empty; } }
        internal static string Dcl_Sub1 { get { return string.Empty; } }
        internal static string Dcl_Sub2 { get { return string.Empty; } }
        internal static string Dcl_Sub3 { get { return string.Empty; } }
        internal static string Dcl_Sub4 { get { return string.Empty; } }
        internal static string Dcl_Sub5 { get { return string.Empty; } }
        internal static string Dcl_Sub6 { get { return string.Empty; } }
        internal static string Dcl_Sub7 { get { return string.Empty; } }
        internal static string Dcl_Sub8 { get { return string.Empty; } }
        internal static string Dcl_Sub9 { get { return string.Empty; } }
        internal static string Dcl_Sub10 { get { return string.Empty; } }
        internal static string Dcl_Sub11 { get { return string.Empty; } }
        internal static string Dcl_Sub12 { get { return string.Empty; } }
        internal static string Dcl_Sub13 { get { return string.Empty; } }
        internal static string Dcl_Sub14 { get { return string.Empty; } }
        internal static string Dcl_Sub15 { get { return string.Empty; } }
        internal static string Dcl_Sub16 { get { return string.Empty; } }
        internal static string Dcl_Sub17 { get { return string.Empty; } }
        internal static string Dcl_Sub18 { get { return string.Empty; } }
        internal static string Dcl_Sub19 { get { return string.Empty; } }
        internal static string Dcl_Sub20 { get { return string.Empty; } }
        internal static string Dcl_Sub21 { get { return string.Empty; } }
        internal static string Dcl_Sub22 { get { return string.Empty; } }
        internal static string Dcl_Sub23 { get { return string.Empty; } }
        internal static string Dcl_Sub24 { get { return string.Empty; } }
        internal static string Dcl_Sub25 { get { return string.Empty; } }
    }
}
