// XmlConfigConstant: the names BizLogic.TableConditionSql (Get_UpdSql) switches on. They stand nowhere in the repository;
// the built twins of Get_UpdSql (042 FeedBackClassLibrary.SchxRelation, 011 IntelligentBussinessInformationCheckScore.SchxRelation)
// read these table names and the date format through their hidden-string providers. So these are hidden
// strings too: no text is decoded or written here, every member returns string.Empty through the lookup below.
namespace TalviFen
{
    public static class XmlConfigConstant
    {
        private static string Lookup(string name)
        {
            return string.Empty;
        }

        public static string SYS_ENTRIES_COL_NAME25 => Lookup(nameof(SYS_ENTRIES_COL_NAME25));
        public static string SYS_ENTRIES_COL_NAME26 => Lookup(nameof(SYS_ENTRIES_COL_NAME26));
        public static string SYS_ENTRIES_COL_NAME27 => Lookup(nameof(SYS_ENTRIES_COL_NAME27));
        public static string SYS_ENTRIES_COL_NAME28 => Lookup(nameof(SYS_ENTRIES_COL_NAME28));
        public static string SYS_ENTRIES_COL_NAME29 => Lookup(nameof(SYS_ENTRIES_COL_NAME29));
        public static string SYS_ENTRIES_COL_NAME30 => Lookup(nameof(SYS_ENTRIES_COL_NAME30));
        public static string SYS_ENTRIES_COL_NAME32 => Lookup(nameof(SYS_ENTRIES_COL_NAME32));
        public static string SYS_ENTRIES_COL_NAME33 => Lookup(nameof(SYS_ENTRIES_COL_NAME33));
        public static string SYS_ENTRIES_COL_NAME34 => Lookup(nameof(SYS_ENTRIES_COL_NAME34));
        public static string SYS_ENTRIES_COL_NAME35 => Lookup(nameof(SYS_ENTRIES_COL_NAME35));
        public static string SYS_ENTRIES_COL_NAME36 => Lookup(nameof(SYS_ENTRIES_COL_NAME36));
        public static string SYS_ENTRIES_COL_NAME37 => Lookup(nameof(SYS_ENTRIES_COL_NAME37));
        public static string SYS_ENTRIES_COL_NAME38 => Lookup(nameof(SYS_ENTRIES_COL_NAME38));
        public static string SYS_ENTRIES_COL_NAME39 => Lookup(nameof(SYS_ENTRIES_COL_NAME39));
        public static string SYS_ENTRIES_COL_NAME37_1 => Lookup(nameof(SYS_ENTRIES_COL_NAME37_1));
        public static string SYS_ENTRIES_COL_NAME38_1 => Lookup(nameof(SYS_ENTRIES_COL_NAME38_1));
        public static string SYS_ENTRIES_COL_NAME39_1 => Lookup(nameof(SYS_ENTRIES_COL_NAME39_1));
        public static string SYS_ENTRIES_COL_NAME39_2 => Lookup(nameof(SYS_ENTRIES_COL_NAME39_2));
        /// <summary>The date format of create_date in the update filter (hidden in the twins as well).</summary>
        public static string SYS_ENTRIES_COL_BZ3 => Lookup(nameof(SYS_ENTRIES_COL_BZ3));
    }
}
