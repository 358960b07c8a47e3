// Small helpers 042 names but that stand nowhere in the repository, written from their callers.
using System;
using System.Configuration;
using ETRIMP_Common;

namespace OnlineDeclarationAppAppBizLogic
{
    /// <summary>Error handling of the declaration jobs: the exception goes to the program's exception log.</summary>
    internal static class HandlerErrorInfo
    {
        internal static void HandleException(Exception ex, string source)
        {
            CommonFunctions.WriteExceptionLog(ex, source);
        }
    }

    /// <summary>Settings of the push service (个推), from the program's appSettings.</summary>
    internal static class GeTuiAppSettings
    {
        /// <summary>申报同步 validation text sent with TSJD_LIST (appSettings "SBTB"; "" when not set).</summary>
        internal static string SBTB
        {
            get { return ConfigurationManager.AppSettings["SBTB"] ?? string.Empty; }
        }
    }
}
