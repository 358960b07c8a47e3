namespace TelvaLin.Common.Public
{
    /// <summary>
    /// Constant AddUpdBaseBizLogic reads (written for the build). "00" is the two-digit group that
    /// is not valid after position 19 of a declaration number (BatchModifying.CheckInputData
    /// refuses the same "00" at the same place) nor as a month.
    /// </summary>
    internal static class Const
    {
        internal const string kHaiGuanRelationHead = "00";

        /// <summary>
        /// Prefix PlatformProcessing.DatedUpgradeScripts (CheckColumnIsExistFromTableEntityName) puts before a bare table
        /// name; "T_", the prefix every table that piece names carries (T_SCM_SYSCFG, T_IN_..., T_TGG_...).
        /// </summary>
        internal const string TABLE_FOOTS_HEAD = "T_";
    }
}
