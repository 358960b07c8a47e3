// Table-name constants the record-filing checks (CheckBizLogic) name but that stand nowhere in the
// repository. Each holds its own name, which is the table's name in the declaration database.
namespace TalviFen
{
    internal static class TableNames
    {
        internal const string jlb_use = "jlb_use";
        internal const string library_use_transfer = "library_use_transfer";
        internal const string jlb_unfinished_use = "jlb_unfinished_use";
    }

    internal static class DataTableNames
    {
        internal const string FH_STORE = "fh_store";
    }
}
