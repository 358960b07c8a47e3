namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Names and flags of the declaration-message tables DeclarationDataBusinessLogic.ControlsAndXml reads
    /// (written for the build from those calls; values plain: each table constant is its table
    /// name, the codes their identifiers' letters).
    /// </summary>
    internal static class Commonfun
    {
        internal const string tr_sb_Head = "tr_sb_Head";
        internal const string tr_sb_exp_Head = "tr_sb_exp_Head";
        internal const string ty_sb_Head = "ty_sb_Head";
        internal const string ty_sb_exp_Head = "ty_sb_exp_Head";
        internal const string spgl_sb_mx = "spgl_sb_mx";
        /// <summary>
        /// Control-table type of export messages (compared with the numeric TypeEnum texts, so it
        /// differs from them).
        /// </summary>
        internal const string isExport = "isExport";
        internal const string ZCBLX_JK = "JK";
        internal const string ZCBLX_CK = "CK";

        internal enum TypeEnum
        {
            supplementaryNvoice
        }

        internal enum RepPortEnum
        {
            import,
            export
        }
    }
}

namespace ETRIMP_BusinessLogic
{
    /// <summary>
    /// Table names DeclarationDataBusinessLogic.ConditionsAndXmlWM (Get_SQL) reads (written for the build; plain value:
    /// the constant is its table name).
    /// </summary>
    internal static class SbTableName
    {
        internal const string SYS_CONTROLS = "SYS_CONTROLS";
    }
}
