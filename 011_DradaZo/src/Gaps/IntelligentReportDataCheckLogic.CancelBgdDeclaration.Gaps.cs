// SQL texts and the database-type reader IntelligentReportDataCheckLogic.CancelBgdDeclaration uses; the classes stand nowhere in the
// repository. The statements read the tables the same piece queries by name (etrimp_bgdsjqdb: the declaration list with
// its status sbzt, etrimp_tssbmxb_lp: the ledger); {0} month and {1} batch are filled by the caller.
using EvmeBex;

namespace DradaZo
{
    public static class SqlCustom
    {
        /// <summary>Takes a batch's trade-list declarations back (status 0).</summary>
        public const string CancelBgdSbzt_WZF = "update etrimp_bgdsjqdb set sbzt='0' where sbym='{0}' and sbpc='{1}'";

        public const string Q_LEDGER_COUNT = "select count(*) as CNT from etrimp_tssbmxb_lp";

        public const string Q_LEDGER = "select * from etrimp_tssbmxb_lp";

        public const string Q_LEDGER_MATCHING = "select * from etrimp_bgdsjqdb";
    }

    public static class ConfigInvoker
    {
        /// <summary>The type of the database the data layer works on ("Sqlite" for the local database).</summary>
        public static string GetDBType()
        {
            return new DataOperate().DataBaseType.ToString();
        }
    }
}
