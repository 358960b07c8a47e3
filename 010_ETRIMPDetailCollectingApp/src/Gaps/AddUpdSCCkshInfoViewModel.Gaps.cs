// Gaps of the SC receipt (cksh_info) dialog AddUpdSCCkshInfoViewModel: the code tables it lists, named as the WM twin
// dialog (AddUpdCkshInfoViewModel) reads them.
namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>币制 code table of the receipt dialog</summary>
    public static class WMCkshInfoKeyEntity
    {
        public const string V_cksh_bicode = "sys_bicode";
    }

    /// <summary>结汇方式 code table of the receipt dialog</summary>
    public static class WMCkshInfoJhfsKeyEntity
    {
        public const string V_cksh_jhfscode = "sys_jhfs";
    }

    /// <summary>messages of the detail-collection dialogs</summary>
    public static class DataConst_DetailCollectingApp
    {
        public const string Msg_OperationFaild = "操作失败";
    }
}
