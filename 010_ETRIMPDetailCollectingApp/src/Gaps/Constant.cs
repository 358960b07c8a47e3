// The reply keys of PlatformProcessing.XtaiDownLoadMXToJaldaza (003) that XTAiDataConfirmViewModel
// reads as Constant.ERRO / Constant.SUCCESS and that stand nowhere: the keys that method writes.
namespace ETRIMP_DetailCollectingApp.ViewModel
{
    internal static class Constant
    {
        /// <summary>the platform's message when the pull failed</summary>
        public const string ERRO = "strMsg";

        /// <summary>the reply data when the pull succeeded</summary>
        public const string SUCCESS = "jaldazaReturnData";
    }
}
