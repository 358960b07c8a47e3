// Written for the build: the auto-sync option and the integration-platform calls the invoice hub
// makes (OptionXmlCommon.IsAutoSync, PlatformProcessing.InitPlatform / SyncPlatformData). The
// option is read from the program's option file; the set-up reads the platform type (InitPlatformData). The
// integration platform's sync, purchase-invoice upload and call-way view belong to another program that is
// not part of this repository and no client for them stands here, so those calls are plain stand-ins that
// do nothing: those jobs end there.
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

        /// <summary>The IsAutoUploadPurchaseInvoice option of the online-declaration settings ("1"/"true" = on).</summary>
        internal static bool IsAutoUploadPurchaseInvoice(this OptionXmlCommon option)
        {
            string value = option.GetOnlineDeclarationOption("IsAutoUploadPurchaseInvoice");
            return value == "1" || string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The IsNoticeDataImportVersion option of the online-declaration settings ("1"/"true" = on).</summary>
        internal static bool IsNoticeDataImportVersion(this OptionXmlCommon option)
        {
            string value = option.GetOnlineDeclarationOption("IsNoticeDataImportVersion");
            return value == "1" || string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Stand-in: the integration platform's call-way view is not here.</summary>
        internal static void CallView(this PlatformProcessing platform, bool showMessage)
        {
        }

        /// <summary>Stand-in: the integration platform is not here, nothing is uploaded.</summary>
        internal static void UploadPurchaseInvoice(this PlatformProcessing platform, bool showMessage)
        {
        }

        /// <summary>The hub's platform set-up: the platform's own start read (InitPlatformData, the platform type), as 016 calls it.</summary>
        internal static void InitPlatform(this PlatformProcessing platform)
        {
            platform.InitPlatformData();
        }

        /// <summary>Stand-in: the integration platform is not here, nothing is pushed.</summary>
        internal static void SyncPlatformData(this PlatformProcessing platform, bool showMessage)
        {
        }
    }
}

namespace LannoRel
{
    /// <summary>
    /// Written for the build: the one place the client-match window asks whether the matching
    /// document is the new edition (the option file) and has the platform refresh its matching data.
    /// </summary>
    internal static class PlatformProcessingFactory
    {
        private static readonly PlatformProcessingFacade instance = new PlatformProcessingFacade();

        internal static PlatformProcessingFacade GetInstance()
        {
            return instance;
        }
    }

    internal sealed class PlatformProcessingFacade
    {
        internal bool GetIsMatchingDocumentsNewEdition()
        {
            return new ElraDor.Model.OptionXmlCommon().GetIsMatchingDocumentsNewEdition();
        }

        internal void RefreshMatchingDocumentsData(bool isBgd)
        {
            new ETRIMP_BusinessLogic.PlatformProcessing().RefreshMatchingDocumentsData(isBgd);
        }
    }
}
