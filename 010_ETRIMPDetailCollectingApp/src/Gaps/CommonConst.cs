// Constants the detail-collection screen reads (DetailCollectingViewModel.RefreshAndCommands: serial renumbering,
// declaration-period columns, exception kinds) that stand nowhere else. Column and table names
// are those of the detail entities (002 DetailEntities); the rest are plain names chosen here.
namespace ETRIMP_DetailCollectingApp
{
    public static class CommonConst
    {
        /// <summary>申报年月 / 申报批次 columns of the detail tables</summary>
        public const string F_SBYM = "sb_ym";
        public const string F_SBPC = "sb_pc";

        /// <summary>申报序号 column renumbered by SCNOSort, and the number before the first one</summary>
        public const string TableName_SC_SCNO = "sb_no";
        public const string TableNameNew_0 = "0";
        /// <summary>sort keys for the option SCSerialNumber: by month, by serial, by month then serial</summary>
        public const string TableNameNew_1 = "sb_ym";
        public const string TableNameNew_2 = "sb_no";
        public const string TableNameNew_3 = "sb_ym,sb_no";
        /// <summary>batch column: when a table has it, rows are numbered within their batch first</summary>
        public const string TableName_SC = "sb_pc";
        public const string TableNameNew_Where = "sb_pc,";
        public const string TableNameNew_SCOrder = "sb_pc";
        public const string SortSeparator = ",";
        /// <summary>rows renumbered: those of the chosen declaration period ({0}: ColumnTemp.ToFilterString())</summary>
        public const string SCNOQueryWhere = "{0}";
        /// <summary>entity type name -> table name (the detail entities are named as their tables)</summary>
        public const string EntityTablePrefix = "";
        /// <summary>the table whose numbering order comes from the option QueryX_SC_SBNO_0OR1OR2OR3</summary>
        public const string TableName_SC_SBNO = "hwcksb_info";
        public const string QueryX_SC_SBNO_0OR1OR2OR3 = "QueryX_SC_SBNO_0OR1OR2OR3";

        /// <summary>tab tags and the tables whose rows carry declaration periods on those tabs ("|table|" each)</summary>
        public const string Tag_SoftFilingLedger = "SoftFilingLedger";
        public const string Tag_SoftFilingCredential = "SoftFilingCredential";
        public const string SoftFilingLedgerCarryyover = "|cmdy_info|lsjh_info|lsck_info|dbts_info|";
        public const string SoftFilingCredentialCarryyover = "|cksh_info|bnsh_info|cjsb_info|hdqk_info|qksm_info|";
        public const string SoftFilingAnnualProofSetEntityCarryover = "|shyd_fk|";
        public const string noSoftFilingLedgerCarryyover = "|cmdy_info|lsjh_info|lsck_info|dbts_info|";
        public const string noSoftFilingAnnualProofSetEntityCarryyover = "|shyd_fk|";
        /// <summary>the period column of rows with no declaration period (month 0000)</summary>
        public const string AC_YMNo_PC = "0000";
        /// <summary>the income-situation table, the only one the GHQY export serves</summary>
        public const string FilePath_IncomeSituationTable = "IncomeSituationTable";

        /// <summary>exception log kinds</summary>
        public const string ExceptionMessageKindUserField = "UserField";
        public const string ExceptionMessageKindCollectEntity = "CollectEntity";
        public const string ExceptionMessageKindUserOperHandler = "UserOperHandler";
    }

    /// <summary>
    /// 实体表名 (table names the screen compares with)
    /// </summary>
    public static class EntityTableNames
    {
        public const string SC_SBNO = "cmdy_info";
        public const string SoftFilingAnnualProofSetEntity = "SoftFilingAnnualProofSetEntity";
    }
}
