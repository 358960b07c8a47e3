// Stand-ins for the 41 numbered upgrade scripts that PlatformProcessing.ExecuteScript (PlatformProcessing.ExecuteScript.cs)
// calls and that stand nowhere in the repository. Each real script brought an older customer database up to the
// current schema (added a table, column, index or trigger, or rewrote data); their SQL is nowhere in the
// repository and cannot be known, so none is invented here. Every stand-in runs NOTHING against the database
// and returns 0 (no rows affected), so ExecuteScript and its callers build; the guarded probes around them in
// ExecuteScript stay as written. (The dated scripts that do stand, UpdateAllSql_0116 ... 0816, are in
// PlatformProcessing.DatedUpgradeScripts.cs and run as written.)

using EvmeBex;

namespace ETRIMP_BusinessLogic
{
    public partial class PlatformProcessing
    {
        /// <summary>Upgrade script [0831]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_0831()
        {
            return 0;
        }

        /// <summary>Upgrade script [0901]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_0901(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [0915]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_0915()
        {
            return 0;
        }

        /// <summary>Upgrade script [0930]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_0930()
        {
            return 0;
        }

        /// <summary>Upgrade script [0931]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_0931()
        {
            return 0;
        }

        /// <summary>Upgrade script [1030]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_1030()
        {
            return 0;
        }

        /// <summary>Upgrade script [1031]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_1031()
        {
            return 0;
        }

        /// <summary>Upgrade script [1032]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_1032()
        {
            return 0;
        }

        /// <summary>Upgrade script [1114]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_1114()
        {
            return 0;
        }

        /// <summary>Upgrade script [1115]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_1115(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [1130]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_1130()
        {
            return 0;
        }

        /// <summary>Upgrade script [1212]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_1212()
        {
            return 0;
        }

        /// <summary>Upgrade script [1226]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_1226()
        {
            return 0;
        }

        /// <summary>Upgrade script [180115]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180115()
        {
            return 0;
        }

        /// <summary>Upgrade script [180130]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180130(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [180201]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180201()
        {
            return 0;
        }

        /// <summary>Upgrade script [180228]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180228()
        {
            return 0;
        }

        /// <summary>Upgrade script [180230]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180230()
        {
            return 0;
        }

        /// <summary>Upgrade script [180318]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180318()
        {
            return 0;
        }

        /// <summary>Upgrade script [180321]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180321()
        {
            return 0;
        }

        /// <summary>Upgrade script [180326]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180326()
        {
            return 0;
        }

        /// <summary>Upgrade script [180401]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180401()
        {
            return 0;
        }

        /// <summary>Upgrade script [180501]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180501()
        {
            return 0;
        }

        /// <summary>Upgrade script [180515]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180515()
        {
            return 0;
        }

        /// <summary>Upgrade script [180601]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180601()
        {
            return 0;
        }

        /// <summary>Upgrade script [180602]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180602()
        {
            return 0;
        }

        /// <summary>Upgrade script [180603]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180603()
        {
            return 0;
        }

        /// <summary>Upgrade script [180611]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180611(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [180615]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180615()
        {
            return 0;
        }

        /// <summary>Upgrade script [180711]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180711(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [180730]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180730()
        {
            return 0;
        }

        /// <summary>Upgrade script [180815]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180815()
        {
            return 0;
        }

        /// <summary>Upgrade script [180830]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180830()
        {
            return 0;
        }

        /// <summary>Upgrade script [180831]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180831(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [180901]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180901(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [180904]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180904(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [180905]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180905(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [180907]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180907(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [180911]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180911(bool isWm)
        {
            return 0;
        }

        /// <summary>Upgrade script [180914]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180914()
        {
            return 0;
        }

        /// <summary>Upgrade script [180915]: stand-in, its SQL stands nowhere; runs nothing.</summary>
        public int UpdateAllSql_180915()
        {
            return 0;
        }

        /// <summary>
        /// Whether the stored-option data update (UpdateBgdDataSbzt) is still to run: the option file's
        /// UpdateBgdDocuments node is missing (008 OptionXMLManager.GetUpdateBgdDocuments).
        /// </summary>
        private bool IsOptionUpdateRequired(OptionXMLManager optionXMLManager)
        {
            return optionXMLManager.GetUpdateBgdDocuments();
        }

        /// <summary>
        /// Marks the stored-option data update done: writes the UpdateBgdDocuments node
        /// (008 OptionXMLManager.CreateUpdateBgdDocuments).
        /// </summary>
        private void MarkOptionUpdated(OptionXMLManager optionXMLManager)
        {
            optionXMLManager.CreateUpdateBgdDocuments();
        }
    }
}
