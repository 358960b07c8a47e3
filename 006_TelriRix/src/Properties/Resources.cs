// Written for the build: the program's string resources (Properties/Resources.resx is not in the
// repository). It holds no texts: every string is string.Empty.
namespace TelriRix.Properties
{
    internal static class Resources
    {
        internal static string CustomsDeclarationVMTip2 { get { return string.Empty; } }

        internal static string CustomsDeclarationVMTip3 { get { return string.Empty; } }

        internal static string CustomsDeclarationVMTip7 { get { return string.Empty; } }

        internal static string CustomsDeclarationVMTip14 { get { return string.Empty; } }

        internal static string CustomsDeclarationVMTip23 { get { return string.Empty; } }

        internal static string Customs_Declaration_CustomsDeclarationVM_Sort { get { return string.Empty; } }

        internal static string DataSynchronizationException { get { return string.Empty; } }

        internal static string Err_NoIm { get { return string.Empty; } }

        internal static string Err_SelectDC { get { return string.Empty; } }

        internal static string UploadExceptionWarning { get { return string.Empty; } }

        internal static string VM_CY_W_HGSHU_CY_TXT { get { return string.Empty; } }

        internal static string VM_CY_W_ZW_SHUJU_TXT { get { return string.Empty; } }

        internal static string VM_CY_Y_TIGONG_TXT1 { get { return string.Empty; } }

        internal static string VM_CY_Z_S_SHIBAI_TXT { get { return string.Empty; } }
    }
}

namespace TelriRix
{
    /// <summary>
    /// Written for the build: the user-message resources the callers name (UserResources.resx is not in
    /// the repository). It holds no texts: every string is string.Empty.
    /// </summary>
    internal static class UserResources
    {
        internal static string MsgFailLoadDtm { get { return string.Empty; } }
    }

    /// <summary>
    /// Written for the build: the warning texts the agent-certificate tab names (their source is not
    /// in the repository). It holds no texts: every string is string.Empty.
    /// </summary>
    internal static class GlobalMessage
    {
        internal static string CUST_WarnSelectDeclaration { get { return string.Empty; } }

        internal static string CUST_WarnSelectOne { get { return string.Empty; } }
    }
}
