// Property-name constants the import error marks (Model/WMImportIsErrorEntity.cs) raise their change
// under: each is the exact name of the mark it belongs to, as the entity's comments require.
namespace ETRIMP_DetailCollectingApp.Model
{
    /// <summary>
    /// The values are the exact mark names, case included, so changing one breaks the change notice
    /// for its mark.
    /// </summary>
    internal static class TSJHStr
    {
        public const string TSJH_ID = "tsjh_ID";
        public const string LDLP_NO = "ldlp_no";
        public const string SZ = "sz";
        public const string DPCODE_ID = "dpcode_ID";
        public const string DPCODE = "dpcode";
        public const string DPNAME = "dpname";
        public const string SB_YM = "sb_ym";
        public const string SB_PC = "sb_pc";
        public const string SB_NO = "sb_no";
        public const string FPCODE_ID = "fpcode_ID";
        public const string FP_NO = "fp_no";
        public const string FP_DM = "fp_dm";
        public const string ZYFP_NO = "zyfp_no";
        public const string FP_FLAG = "fp_flag";
        public const string GHFNS_NO = "ghfns_no";
        public const string KPDATE = "kpdate";
        public const string CMCODE = "cmcode";
        public const string CMNAME = "cmname";
        public const string CMUNIT = "cmunit";
        public const string QNT = "qnt";
        public const string AMT = "amt";
        public const string SL = "sl";
        public const string ZSL = "zsl";
        public const string SE = "se";
        public const string TSL = "tsl";
        public const string TS_AMT = "ts_amt";
        public const string ZYSP_NO = "zysp_no";
        public const string YWLXCODE = "ywlxcode";
        public const string YWLX = "ywlx";
        public const string NOTE = "note";
        public const string ZH_FLAG = "zh_flag";
        public const string BY_FLAG = "by_flag";
        public const string SB_RSV = "sb_rsv";
        public const string FLAG = "flag";
        public const string SB_FLAG = "sb_flag";
        public const string TZ_FLAG = "tz_flag";
        public const string SH_FLAG = "sh_flag";
        public const string BSY = "bsy";
        /// <summary>
        /// ADDTIME and UPBOOL use mixed-case values, unlike the lower-case values around them.
        /// </summary>
        public const string ADDTIME = "AddTime";
        /// <summary>
        /// The value "sh_time" has an underscore that the constant's name does not.
        /// </summary>
        public const string SHTIME = "sh_time";
        public const string UPBOOL = "Upbool";
    }

    /// <summary>
    /// Str holds one constant, kept apart from the mark names in TSJHStr.
    /// </summary>
    internal static class Str
    {
        public const string YW_NO = "yw_no";
    }
}
