// Stand-in for the obfuscator's hidden-string tables that SyneTia looks strings up in by number
// (KmdHBqlPgPCfjsVTL42.AlaSnFlaW22Mwc0jVUk.TlLuxoyhO5, YMebJhbwO5SeHRUctLW.UaHAWxdVIShK10JeV2N.piR0Lijqax,
// BJJCvIE1wZ7KcPGWnh.StringResources.pCQ95xCIM7). They hold no strings and no decoder: every lookup
// returns string.Empty.
namespace KmdHBqlPgPCfjsVTL42
{
    internal static class AlaSnFlaW22Mwc0jVUk
    {
        internal static string TlLuxoyhO5(int id)
        {
            return string.Empty;
        }
    }
}

namespace YMebJhbwO5SeHRUctLW
{
    internal static class UaHAWxdVIShK10JeV2N
    {
        internal static string piR0Lijqax(int id)
        {
            return string.Empty;
        }
    }
}

namespace BJJCvIE1wZ7KcPGWnh
{
    internal static class StringResources
    {
        internal static string pCQ95xCIM7(int id)
        {
            return string.Empty;
        }
    }
}

// Plain no-op stand-in for the obfuscator runtime's start-up call made by Program.InitializeRuntime.
namespace vMDyYVlmFHGgP7IiIJF
{
    internal static class EdL8pSlo1jL9bUWrK3K
    {
        internal static void QsyktULzxwbx6()
        {
        }
    }
}
