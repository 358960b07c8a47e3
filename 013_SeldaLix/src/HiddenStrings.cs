// Stand-in for the obfuscator's hidden-string tables that SeldaLix looks strings up in by number
// (InvoiceDataLogic.LookupString, MessageResources.Lookup). It holds no strings and no decoder:
// every lookup returns string.Empty.
namespace SeldaLix
{
    public partial class InvoiceDataLogic
    {
        internal static object LookupString(int id)
        {
            return string.Empty;
        }
    }
}

namespace MessageResources
{
    internal static class Lookup
    {
        internal static string Get(int id)
        {
            return string.Empty;
        }
    }
}

// Plain no-op stand-in for the obfuscator runtime's start-up call (Bootstrap.Initializer.WarmUp)
// made by InvoiceDataLogic's helper types and ReflectionMemberBinder; it does nothing.
namespace Bootstrap
{
    internal static class Initializer
    {
        internal static void WarmUp()
        {
        }
    }
}
