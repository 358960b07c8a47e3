// Written for the build: the auto-sync option and the integration-platform calls the invoice hub
// makes (OptionXmlCommon.IsAutoSync, PlatformProcessing.InitPlatform / SyncPlatformData). The
// option is read from the program's option file; the integration platform is another program that
// is not part of this repository, so the platform calls are plain stand-ins that do nothing here.
using ElraDor.Model;
using ETRIMP_BusinessLogic;

namespace LannoRel.ViewModel
{
    internal static class PlatformHelpers
    {
        /// <summary>The IsAutoSync option of the online-declaration settings ("1"/"true" = on).</summary>
        internal static bool IsAutoSync(this OptionXmlCommon option)
        {
            string value = option.GetOnlineDeclarationOption("IsAutoSync");
            return value == "1" || string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Stand-in: the integration platform is not here, nothing is set up.</summary>
        internal static void InitPlatform(this PlatformProcessing platform)
        {
        }

        /// <summary>Stand-in: the integration platform is not here, nothing is pushed.</summary>
        internal static void SyncPlatformData(this PlatformProcessing platform, bool showMessage)
        {
        }
    }
}
